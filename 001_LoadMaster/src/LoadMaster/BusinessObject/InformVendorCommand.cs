/*
 * Sends a message to the vendor through a CSLA command. Inform sends a title and details through
 * the data portal. On the server side, DataPortal_Execute uses the user provider on the MsSqlStar
 * source to find the signed-in user's subscription. It then hands the subscription, user name,
 * title and details to the inform-vendor provider.
 */
using System;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// Mails the vendor a message from the signed-in user, with the user's subscription.
    /// </summary>
    [Serializable()]
    public class InformVendorCommand : CommandBase<InformVendorCommand>
    {
        private string title;
        private string details;

        public InformVendorCommand() { }

        private InformVendorCommand(string title, string details)
        {
            this.title = title;
            this.details = details;
        }

        /// <summary>
        /// Nothing is returned; a failure on the server side reaches the caller as an exception
        /// from DataPortal.Execute.
        /// </summary>
        public static void Inform(string title, string details)
        {
            DataPortal.Execute(new InformVendorCommand(title, details));
        }

        protected override void DataPortal_Execute()
        {
            string username = ApplicationContext.User.Identity.Name;
            using (IDalManager dalManager = DalFactory.GetManager(DataSource.MsSqlStar))
            {
                Guid subscribeID = dalManager.GetProvider<IUserDal>().GetSubscribeID(username);
                dalManager.GetProvider<IInformVendorDal>().Inform(subscribeID, username, title, details);
            }
        }
    }
}
