/*
 * Registers a company with its first member through the CSLA data portal. DoRegister puts the four
 * inputs into a new command and passes it to DataPortal.Execute, which runs DataPortal_Execute.
 * That method opens a data-access manager for the company framework database, hands the inputs to
 * the register provider as a RegisterDto, and stores the provider's success flag and error texts
 * on the command. Callers must read Succeeded and Errors from the command that DoRegister returns,
 * because that is the object the portal hands back.
 */
using System;
using System.Collections.Generic;
using Csla;
using Csla.Core;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject.Security
{
    /// <summary>
    /// Registers a company with its first member, who becomes its administrator.
    /// </summary>
    [Serializable]
    public class RegisterCommand : CommandBase<RegisterCommand>
    {
        /// <summary>
        /// Each value is a registered CSLA property set through LoadProperty, so the data portal's
        /// serializer carries it to where the command runs and back again.
        /// </summary>
        public static readonly PropertyInfo<String> EmailProperty = RegisterProperty<String>(c => c.Email);
        public string Email
        {
            get { return ReadProperty(EmailProperty); }
            private set { LoadProperty(EmailProperty, value); }
        }

        public static readonly PropertyInfo<String> PasswordProperty = RegisterProperty<String>(c => c.Password);
        public string Password
        {
            get { return ReadProperty(PasswordProperty); }
            private set { LoadProperty(PasswordProperty, value); }
        }

        public static readonly PropertyInfo<String> CompanyNameProperty = RegisterProperty<String>(c => c.CompanyName);
        public string CompanyName
        {
            get { return ReadProperty(CompanyNameProperty); }
            private set { LoadProperty(CompanyNameProperty, value); }
        }

        public static readonly PropertyInfo<String> ContactProperty = RegisterProperty<String>(c => c.Contact);
        public string Contact
        {
            get { return ReadProperty(ContactProperty); }
            private set { LoadProperty(ContactProperty, value); }
        }

        public static readonly PropertyInfo<bool> SucceededProperty = RegisterProperty<bool>(c => c.Succeeded);
        public bool Succeeded
        {
            get { return ReadProperty(SucceededProperty); }
            private set { LoadProperty(SucceededProperty, value); }
        }

        /// <summary>
        /// Errors is a MobileList so that CSLA's serializer can carry the error texts back with the
        /// returned command.
        /// </summary>
        public static readonly PropertyInfo<MobileList<string>> ErrorsProperty = RegisterProperty<MobileList<string>>(c => c.Errors);
        public MobileList<string> Errors
        {
            get { return ReadProperty(ErrorsProperty); }
            private set { LoadProperty(ErrorsProperty, value); }
        }

        /// <summary>
        /// The data portal's serializer needs a public parameterless constructor to create the
        /// command before it loads the field values.
        /// </summary>
        public RegisterCommand() { }

        /// <summary>
        /// Private, so code outside the class can only fill the inputs by way of DoRegister.
        /// </summary>
        private RegisterCommand(string email, string password, string companyName, string contact)
        {
            Email = email;
            Password = password;
            CompanyName = companyName;
            Contact = contact;
        }

        public static RegisterCommand DoRegister(string email, string password, string companyName, string contact)
        {
            // The command passed in goes out to the portal; results are read from the returned
            // object.
            return DataPortal.Execute(new RegisterCommand(email, password, companyName, contact));
        }

        protected override void DataPortal_Execute()
        {
            // The manager is disposed when the registration call returns or throws.
            using (IDalManager dalManager = DalFactory.GetManager(DataAccess.Database.CompanyFrameWork))
            {
                List<string> errors;
                // Succeeded is whatever the provider returns, and the provider's out list gives
                // the reasons for a failure.
                Succeeded = dalManager.GetProvider<IRegisterDal>().RegisterUser(
                    new RegisterDto { Email = Email, Password = Password, CompanyName = CompanyName, Contact = Contact }, out errors);
                // The plain list is wrapped so it can travel back across the data portal.
                Errors = new MobileList<string>(errors);
            }
        }
    }
}
