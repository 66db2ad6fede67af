/*
 * Looks up the subscription Guid for a user name by running a CSLA command through the data
 * portal. The static method builds the command with the name and executes it. DataPortal_Execute
 * then asks the user provider on the MsSqlStar source and stores the Guid for the caller to read
 * from the returned command.
 */
using System;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    [Serializable()]
    public class GetSubscribeIDCommand : CommandBase<GetSubscribeIDCommand>
    {
        #region Property
        public static readonly PropertyInfo<string> UsernameProperty = RegisterProperty<string>(c => c.Username);
        public string Username
        {
            get { return ReadProperty(UsernameProperty); }
            private set { LoadProperty(UsernameProperty, value); }
        }

        public static readonly PropertyInfo<Guid> SubscribeIdProperty = RegisterProperty<Guid>(c => c.SubscribeId);
        public Guid SubscribeId
        {
            get { return ReadProperty(SubscribeIdProperty); }
            private set { LoadProperty(SubscribeIdProperty, value); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The parameterless constructor leaves Username unset, and the factory method always uses
        /// the overload that takes a name.
        /// </summary>
        public GetSubscribeIDCommand() { }

        public GetSubscribeIDCommand(string username)
        {
            this.Username = username;
        }
        #endregion

        #region Business Method

        #endregion

        #region Factory Method
        public static Guid GetSubscribeId(string username)
        {
            var cmd = DataPortal.Execute(new GetSubscribeIDCommand(username));
            return cmd.SubscribeId;
        }

        #endregion

        #region Data Access
        protected override void DataPortal_Execute()
        {
            // Unlike the configuration check, this names its data source explicitly instead of
            // taking the factory default.
            using (IDalManager dalManager = DalFactory.GetManager(DataSource.MsSqlStar))
            {
                IUserDal dal = dalManager.GetProvider<IUserDal>();
                SubscribeId = dal.GetSubscribeID(Username);
            }
        }

        #endregion
    }
}
