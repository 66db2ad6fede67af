/*
 * Adds a login to the caller's company through a CSLA command. AddMember checks the member data's
 * rules on the calling side, then the data portal runs DataPortal_Execute. That method looks up
 * the signed-in user's subscription and asks the user data provider on the MsSqlStar source to
 * create the account with the member's name, password and roles. The outcome travels back on the
 * same command object, so callers read Succeeded and Errors. A refused add is not reported as an
 * exception.
 */
using System;
using System.Collections.Generic;
using Csla;
using Csla.Core;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// Adds a new member, with its roles, to the signed-in member's company.
    /// </summary>
    [Serializable]
    public class AddClientUserCommand : CommandBase<AddClientUserCommand>
    {
        public static readonly PropertyInfo<NewClientMemberData> MemberProperty = RegisterProperty<NewClientMemberData>(c => c.Member);
        public NewClientMemberData Member
        {
            get { return ReadProperty(MemberProperty); }
            private set { LoadProperty(MemberProperty, value); }
        }

        public static readonly PropertyInfo<bool> SucceededProperty = RegisterProperty<bool>(c => c.Succeeded);
        public bool Succeeded
        {
            get { return ReadProperty(SucceededProperty); }
            private set { LoadProperty(SucceededProperty, value); }
        }

        public static readonly PropertyInfo<MobileList<string>> ErrorsProperty = RegisterProperty<MobileList<string>>(c => c.Errors);
        public MobileList<string> Errors
        {
            get { return ReadProperty(ErrorsProperty); }
            private set { LoadProperty(ErrorsProperty, value); }
        }

        public AddClientUserCommand() { }

        private AddClientUserCommand(NewClientMemberData member)
        {
            Member = member;
        }

        public static AddClientUserCommand AddMember(NewClientMemberData member)
        {
            // Broken rules stop the call before any data portal trip, and the exception's message
            // is the text of the broken-rules collection.
            if (!member.IsValid)
                throw new Csla.Rules.ValidationException(member.BrokenRulesCollection.ToString());
            return DataPortal.Execute(new AddClientUserCommand(member));
        }

        protected override void DataPortal_Execute()
        {
            // The new member joins the company of whoever is signed in, not one named in the
            // member data.
            Guid subscribeId = GetSubscribeIDCommand.GetSubscribeId(ApplicationContext.User.Identity.Name);
            using (IDalManager dalManager = DalFactory.GetManager(DataSource.MsSqlStar))
            {
                List<string> errors;
                Succeeded = dalManager.GetProvider<IUserDal>().Add(Member.Username, Member.Password, Member.Roles.ToArray(), subscribeId, out errors);
                Errors = new MobileList<string>(errors);
            }
        }
    }
}
