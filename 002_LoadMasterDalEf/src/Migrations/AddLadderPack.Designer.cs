using System.CodeDom.Compiler;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace LoadMaster.DalEf.Migrations {
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddLadderPack : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddLadderPack));

        string IMigrationMetadata.Id {
            get { return "201608260332265_AddLadderPack"; }
        }

        string IMigrationMetadata.Source {
            get { return null; }
        }

        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
