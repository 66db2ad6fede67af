/*
 * Registers a new customer in one unit of work. The password is salted and hashed. Then a user,
 * its Administrator role, a subscription, an account, the user-subscription link and a profile are
 * staged on one SubscriptionEntities context and written by a single SaveChanges.
 */
using System;
using LoadMaster.Dal;
using Csla.Data;

namespace LoadMaster.DalEf
{
    public class RegisterDal : IRegisterDal
    {
        #region Implementation of IRigesterDal

        public int RegisterUser(RegisterDto registerDto)
        {
            // A fresh salt is made for each registration, and both the salt and the hash are
            // stored on the user.
            var salt = Helper.GenerateSalt();
            var pass = Helper.EncodePassword(registerDto.Password, salt);
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                //fist create user with admin role
                var user = new User
                {
                    ID = Guid.NewGuid(),
                    Username = registerDto.Email,
                    Password = pass,
                    PasswordSalt = salt
                };
                ctx.ObjectContext.Users.AddObject(user);

                // user.ID was set in its initializer, so the role, membership and profile can
                // refer to it before anything is saved.
                var userInRole = new UserInRole()
                                     {
                                         ID = Guid.NewGuid(),
                                         UserID = user.ID,
                                         Role = "Administrator"
                                     };
                ctx.ObjectContext.UserInRoles.AddObject(userInRole);

                //Create subscription
                var id = Guid.NewGuid();
                // id ties the subscription, account and membership together. ExpireDate is local
                // time plus 30 days, so registering at 10:00 gives an expiry at 10:00 thirty days
                // later.
                var sub =new Subscription
                             {
                                 Id = id,
                                 CompanyName = registerDto.CompanyName,
                                 AdminMail = registerDto.Email,
                                 Contact = registerDto.Contact,
                                 Phone = registerDto.Phone,
                                 SubscribeTo = 7,
                                 ExpireDate = DateTime.Now.AddDays(30)
                             };
                ctx.ObjectContext.AddToSubscriptions(sub);

                //Create Account
                var account = new Account
                                  {
                                      SubscribeID = id,
                                      Balance = 1000
                                  };
                ctx.ObjectContext.AddToAccounts(account);
                //link account and user
                var member = new MemberInTenant()
                {
                    UserID = user.ID,
                    SubscribeID = id
                };
                ctx.ObjectContext.AddToMemberInTenants(member);

                //create profile
                var profile = new UserProfile
                                  {
                                      UserID = user.ID,
                                      SizeUnitIndex = 1,
                                      WeightUnitIndex = 1,
                                      FriendlyName = registerDto.FriendlyName
                                  };
                ctx.ObjectContext.AddToUserProfiles(profile);

                // Nothing reaches the database until here, and if saving fails, none of the staged
                // rows are written.
                ctx.ObjectContext.SaveChanges();
            }
            // The result is 0 whatever was registered.
            return 0;
        }

        #endregion
    }
}
