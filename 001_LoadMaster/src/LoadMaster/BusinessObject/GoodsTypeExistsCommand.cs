/*
 * Reports whether a goods-type name is taken, as a CSLA command run through the data portal. The
 * caller builds it with a name, and the server side finds the signed-in user's subscription and
 * asks the goods-type provider whether that name is taken there. The answer comes back in
 * GoodsTypeExists on the returned command.
 */
using System;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// Whether the signed-in member's company already has a goods type of this name.
    /// </summary>
    [Serializable]
    public class GoodsTypeExistsCommand : CommandBase<GoodsTypeExistsCommand>
    {
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
        public string Name
        {
            get { return ReadProperty(NameProperty); }
            private set { LoadProperty(NameProperty, value); }
        }

        public static readonly PropertyInfo<bool> GoodsTypeExistsProperty = RegisterProperty<bool>(c => c.GoodsTypeExists);
        public bool GoodsTypeExists
        {
            get { return ReadProperty(GoodsTypeExistsProperty); }
            private set { LoadProperty(GoodsTypeExistsProperty, value); }
        }

        public GoodsTypeExistsCommand() { }

        /// <summary>
        /// No id goes with the name, so the provider's two-argument Exists is asked by name and
        /// subscription alone, and a goods type's own row would count as a match.
        /// </summary>
        public GoodsTypeExistsCommand(string name)
        {
            Name = name;
        }

        protected override void DataPortal_Execute()
        {
            Guid subscribeId = GetSubscribeIDCommand.GetSubscribeId(ApplicationContext.User.Identity.Name);
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                GoodsTypeExists = dalManager.GetProvider<IGoodsTypeDal>().Exists(Name, subscribeId);
            }
        }
    }
}
