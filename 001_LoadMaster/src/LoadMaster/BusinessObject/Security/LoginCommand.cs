/*
 * Signs a user in as a CSLA command object. DoLogin puts the user name and password into a new
 * command and runs it through the data portal. DataPortal_Execute then opens a manager for the
 * company database and asks the user data provider to check the password. If the check returns
 * Success, it also loads the identity for that user name. The caller reads State and Identity from
 * the command that DoLogin returns.
 */
using System;
using LoadMaster.DataAccess;
using Csla;
using LoadMaster.BusinessObject;

namespace LoadMaster.BusinessObject.Security
{
    /// <summary>
    /// The data portal serializes command objects, so it can pass this one between client and
    /// server.
    /// </summary>
    [Serializable]
    public class LoginCommand
        : CommandBase<LoginCommand>
    {
        #region Registing Properties
        /// <summary>
        /// UserNameProperty
        /// </summary>
        public static readonly PropertyInfo<String> UserNameProperty = RegisterProperty<String>(c => c.UserName);

        /// <summary>
        /// PasswordProperty
        /// </summary>
        public static readonly PropertyInfo<String> PasswordProperty = RegisterProperty<String>(c => c.Password);

        /// <summary>
        /// IdentityProperty
        /// </summary>
        public static readonly PropertyInfo<PTIdentity> IdentityProperty = RegisterProperty<PTIdentity>(c => c.Identity);

        /// <summary>
        /// StateProperty
        /// </summary>
        public static readonly PropertyInfo<LoginState> StateProperty = RegisterProperty<LoginState>(c => c.State);
        #endregion

        #region Properties
        /// <summary>
        /// Get or Set UserName property
        /// </summary>
        public string UserName
        {
            get { return ReadProperty<String>(UserNameProperty); }
            // Every setter is private and uses LoadProperty, so values can only come from the
            // private constructor or from DataPortal_Execute.
            private set { LoadProperty<String>(UserNameProperty, value); }
        }

        /// <summary>
        /// Get or Set Password property
        /// </summary>
        public string Password
        {
            get { return ReadProperty<String>(PasswordProperty); }
            private set { LoadProperty<String>(PasswordProperty, value); }
        }

        /// <summary>
        /// Get or Set Identity property
        /// </summary>
        public PTIdentity Identity
        {
            get { return ReadProperty<PTIdentity>(IdentityProperty); }
            private set { LoadProperty<PTIdentity>(IdentityProperty, value); }
        }

        /// <summary>
        /// Get or Set State property
        /// </summary>
        public LoginState State
        {
            get { return ReadProperty<LoginState>(StateProperty); }
            private set { LoadProperty<LoginState>(StateProperty, value); }
        }
        #endregion
        
        #region Constructors

        public LoginCommand() { }

        private LoginCommand(String username, String password)
        {
            this.UserName = username;
            this.Password = password;
        }

        #endregion

        public static LoginCommand DoLogin(String username, String password)
        {
            // Use the returned instance, because the command that ran on the portal may be a
            // different copy from the one created here.
            return DataPortal.Execute<LoginCommand>(new LoginCommand(username, password));
        }

        protected override void DataPortal_Execute()
        {
            // connect to database manager
            using (IDalManager dalManager = DalFactory.GetManager(DataAccess.Database.CompanyFrameWork))
            {
                // try to sign in
                IUserDal dalProvider = dalManager.GetProvider<IUserDal>();
                // When the result is anything other than Success, Identity is left at its default
                // of null.
                this.State = dalProvider.PasswordSignIn(UserName, Password);
                if (State == LoginState.Success)
                {
                    // The identity is looked up by user name alone, after the password check has
                    // already passed.
                    this.Identity = PTIdentity.GetPTIdentity(this.UserName);
                }

            }
        }
    }
}
