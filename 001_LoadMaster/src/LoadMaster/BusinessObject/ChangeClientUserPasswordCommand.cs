/*
 * Changes a user's password through the CSLA data portal. BeginExcute builds a command carrying
 * the username, old password and new password, then sends it for asynchronous execution.
 * DataPortal_Execute asks the IUserDal provider to make the change and stores the integer it
 * returns in Result. The callback receives the executed command, so callers read Result from
 * there.
 */
using System;
using System.Data.SqlClient;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    [Serializable]
    public class ChangeClientUserPasswordCommand : CommandBase<ChangeClientUserPasswordCommand>
    {
        /// <summary>
        /// These registered properties are the command's state and travel with it through the data
        /// portal; the private setters use LoadProperty, so only the constructor and execution set
        /// them.
        /// </summary>
        public static readonly PropertyInfo<string> UsernameProperty = RegisterProperty<string>(c => c.Username);
        public static readonly PropertyInfo<string> OldPasswordProperty = RegisterProperty<string>(c => c.OldPassword);
        public static readonly PropertyInfo<string> NewPasswordProperty = RegisterProperty<string>(c => c.NewPassword);
        public static readonly PropertyInfo<Int32> ResultProperty = RegisterProperty<Int32>(c => c.Result);

        public String Username
        {
            get { return ReadProperty(UsernameProperty); }
            private set { LoadProperty(UsernameProperty, value); }
        }

        public String OldPassword
        {
            get { return ReadProperty(OldPasswordProperty); }
            private set { LoadProperty(OldPasswordProperty, value); }
        }

        public String NewPassword
        {
            get { return ReadProperty(NewPasswordProperty); }
            private set { LoadProperty(NewPasswordProperty, value); }
        }

        public Int32 Result
        {
            get { return ReadProperty(ResultProperty); }
            private set { LoadProperty(ResultProperty, value); }
        }

        /// <summary>
        /// The data portal needs a parameterless constructor to create instances.
        /// </summary>
        public ChangeClientUserPasswordCommand() { }

        public ChangeClientUserPasswordCommand(String username, String oldP, String newP)
        {
            this.Username = username;
            this.OldPassword = oldP;
            this.NewPassword = newP;
        }

        public static void BeginExcute(String username, String oldP, String newP, EventHandler<DataPortalResult<ChangeClientUserPasswordCommand>> callback)
        {
            DataPortal.BeginExecute<ChangeClientUserPasswordCommand>(new ChangeClientUserPasswordCommand(username, oldP, newP), callback);
        }

        protected override void DataPortal_Execute()
        {
            // The using block disposes the manager after the call, releasing the provider.
            using (var dalManager = DalFactory.GetManager(1))
            {
                var dal = dalManager.GetProvider<IUserDal>();
                // The new password is passed before the old one.
                this.Result = dal.ChangePassword(this.Username, this.NewPassword, this.OldPassword);
                return;
            }
        }

    }
}
