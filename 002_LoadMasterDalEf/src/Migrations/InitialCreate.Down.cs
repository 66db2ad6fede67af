/*
 * Reverses the initial schema. Down first removes the foreign keys and indexes that point at Tasks
 * and PackedUnits, then drops all ten tables, with each dependent table dropped before the table
 * it references. The explicitly implemented IMigrationMetadata members give Entity Framework this
 * migration's identifier, a null source model and a target model read from resources.
 */
namespace LoadMaster.DalEf.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class InitialCreate : DbMigration, IMigrationMetadata
    {
        public override void Down()
        {
            // Constraints must go before their tables, because the database will not drop a table
            // that a foreign key still references.
            DropForeignKey("dbo.PackingGoods", "TaskRef", "dbo.Tasks");
            DropForeignKey("dbo.PackingContainers", "TaskRef", "dbo.Tasks");
            DropForeignKey("dbo.PackedUnits", "TaskRef", "dbo.Tasks");
            DropForeignKey("dbo.PackedBlocks", "BoxRef", "dbo.PackedUnits");
            DropForeignKey("dbo.LoadOptions", "TaskRef", "dbo.Tasks");
            DropIndex("dbo.PackingGoods", new[] { "TaskRef" });
            DropIndex("dbo.PackingContainers", new[] { "TaskRef" });
            DropIndex("dbo.PackedBlocks", new[] { "BoxRef" });
            DropIndex("dbo.PackedUnits", new[] { "TaskRef" });
            DropIndex("dbo.LoadOptions", new[] { "TaskRef" });
            DropTable("dbo.SysConfigs");
            DropTable("dbo.PackingGoods");
            DropTable("dbo.PackingContainers");
            // PackedBlocks is dropped before PackedUnits and Tasks, because it references
            // PackedUnits.
            DropTable("dbo.PackedBlocks");
            DropTable("dbo.PackedUnits");
            DropTable("dbo.Tasks");
            DropTable("dbo.LoadOptions");
            DropTable("dbo.GoodsTypes");
            DropTable("dbo.ContainerTypes");
            DropTable("dbo.CaseRelations");
        }
        
        string IMigrationMetadata.Id
        {
            // Entity Framework matches this identifier against its migration history table.
            get { return "201608210139133_InitialCreate"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        /// <summary>
        /// Looks up resources by this type, so the "Target" entry comes from this class's own
        /// resource file.
        /// </summary>
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(InitialCreate));
    }
}
