/*
 * Reads user accounts from the subscription database through a CSLA-managed Entity Framework
 * context. The password overload checks the credentials against the stored salted encoding and, on
 * a match, hands off to the username overload. That overload builds a UserDto from the user's
 * roles, optional profile and first tenant membership. Both overloads report failure as
 * DataNotFoundException.
 */
using System;
using Csla.Data;
using System.Linq;
using LoadMaster.Dal;

namespace LoadMaster.DalEf
{
    public class UserDal : IUserDal
    {
        public UserDto Fetch(string username, string password)
        {
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                var user = ctx.ObjectContext.Users.Where(r => r.Username == username).FirstOrDefault();
                if (user != null)
                {
                    // The stored salt is applied to the supplied password so that the result can
                    // be compared directly with the stored encoded password.
                    var salt = user.PasswordSalt;
                    string encodePassword = Helper.EncodePassword(password, salt);
                    if (!encodePassword.Equals(user.Password))
                    {
                        // A wrong password is handled like an unknown username, so both cases end
                        // in the same DataNotFoundException.
                        user = null;
                    }
                }
                if (user != null)
                {
                    return this.Fetch(username);
                }

                throw new Dal.DataNotFoundException("User");
            }
        }

        public UserDto Fetch(string username)
        {
            try
            {
                using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
                {
                    var user = ctx.ObjectContext.Users.Where(r => r.Username == username).FirstOrDefault();
                    // Roles holds every Role from this user's UserInRoles rows, or an empty array
                    // if there are none.
                    var dto = new UserDto()
                    {
                        Username = username,
                        Roles = ctx.ObjectContext.UserInRoles.Where(r => r.UserID == user.ID).Select(r => r.Role).ToArray()
                    };
                    var profile = ctx.ObjectContext.UserProfiles.Where(r => r.UserID == user.ID).FirstOrDefault();
                    // Without a profile row, the unit indexes and FriendlyName keep their UserDto
                    // defaults.
                    if (profile != null)
                    {
                        dto.SizeUnitIndex = profile.SizeUnitIndex;
                        dto.WeightUnitIndex = profile.WeightUnitIndex;
                        dto.FriendlyName = profile.FriendlyName;
                    }

                    // Only the first membership is used, and SubscribeID and FuncProfile are set
                    // only when both the membership and its subscription exist.
                    var memberInTenant = ctx.ObjectContext.MemberInTenants.Where(r => r.UserID == user.ID).FirstOrDefault();
                    if (memberInTenant != null)
                    {
                        var subcsribe = ctx.ObjectContext.Subscriptions.Where(r => r.Id == memberInTenant.SubscribeID).FirstOrDefault();
                        if (subcsribe != null)
                        {
                            dto.SubscribeID = subcsribe.Id;
                            dto.FuncProfile = subcsribe.SubscribeTo;
                        }
                    }

                    return dto;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the queries is wrapped, with the original kept as the inner
                // exception.
                throw new Dal.DataNotFoundException("User", ex);
            }
        }
    }
}
