/*
 * Checks a goods-type name for a clash as a CSLA command. The caller builds it with a goods type's
 * id and a name and runs it through the data portal. The server side finds the signed-in user's
 * subscription and passes name, id and subscription to the goods-type provider's three-argument
 * Exists. The answer comes back in Exist on the returned command. Unlike GoodsTypeExistsCommand,
 * which asks by name alone, the id travels with the name.
 */
using System;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// Whether another goods type of the signed-in member's company already has this name.
    /// </summary>
    [Serializable]
    public class CheckDuplicateGoodsTypeNameInDatabaseCommand : CommandBase<CheckDuplicateGoodsTypeNameInDatabaseCommand>
    {
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);
        public Guid Id
        {
            get { return ReadProperty(IdProperty); }
            private set { LoadProperty(IdProperty, value); }
        }

        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
        public string Name
        {
            get { return ReadProperty(NameProperty); }
            private set { LoadProperty(NameProperty, value); }
        }

        public static readonly PropertyInfo<bool> ExistProperty = RegisterProperty<bool>(c => c.Exist);
        public bool Exist
        {
            get { return ReadProperty(ExistProperty); }
            private set { LoadProperty(ExistProperty, value); }
        }

        /// <summary>
        /// The parameterless constructor is for the data portal, which has to create the object
        /// itself; callers use the constructor that takes the id and name.
        /// </summary>
        public CheckDuplicateGoodsTypeNameInDatabaseCommand() { }

        public CheckDuplicateGoodsTypeNameInDatabaseCommand(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        protected override void DataPortal_Execute()
        {
            Guid subscribeId = GetSubscribeIDCommand.GetSubscribeId(ApplicationContext.User.Identity.Name);
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                Exist = dalManager.GetProvider<IGoodsTypeDal>().Exists(Name, Id, subscribeId);
            }
        }
    }
}
