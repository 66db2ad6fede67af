/*
 * Asks the data layer whether a packed unit with a given Guid is stored. IsExists puts the Guid
 * into a new command and sends it through the CSLA data portal. There DataPortal_Execute asks the
 * packed-unit provider and writes the answer into Exists.
 */
using System;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// Whether a packed unit with this id is stored.
    /// </summary>
    [Serializable]
    public class PackedUnitExistsCommand : CommandBase<PackedUnitExistsCommand>
    {
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);
        public Guid Id
        {
            get { return ReadProperty(IdProperty); }
            private set { LoadProperty(IdProperty, value); }
        }

        public static readonly PropertyInfo<bool> ExistsProperty = RegisterProperty<bool>(c => c.Exists);
        public bool Exists
        {
            get { return ReadProperty(ExistsProperty); }
            private set { LoadProperty(ExistsProperty, value); }
        }

        public PackedUnitExistsCommand() { }

        private PackedUnitExistsCommand(Guid id)
        {
            Id = id;
        }

        public static bool IsExists(Guid id)
        {
            // Execute returns the command as it came back from DataPortal_Execute, so Exists is
            // read from that returned object, not from the one built here.
            return DataPortal.Execute(new PackedUnitExistsCommand(id)).Exists;
        }

        protected override void DataPortal_Execute()
        {
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                Exists = dalManager.GetProvider<IPackedUnitDal>().Exists(Id);
            }
        }
    }
}
