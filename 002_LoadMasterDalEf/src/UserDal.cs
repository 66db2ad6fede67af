/*
 * Manages user accounts through an Entity Framework context obtained from the Csla
 * DbContextManager keyed by DalFactory.SubcriptionEntityStr. Each method opens its own manager in
 * a using block, finds users by exact user name, and calls SaveChanges at most once. Add creates a
 * user tied to an existing subscription, with a default profile, a hashed password and named
 * roles. ChangePassword and PasswordSignIn check stored hashes through Crypto, and Delete removes
 * the profile together with the user. Fetch, FetchList and GetSubscribeID map entities to UserDto
 * values or IDs, and Update makes the user's role set match the DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla.Data.EF6;
using LoadMaster.DataAccess;
using LoadMaster.Identity;
using LoadMaster.Localization;

namespace LoadMaster.DalEf
{
    public class UserDal : IUserDal
    {
        /// <summary>
        /// Returns true only when SaveChanges reports at least one written entry. A duplicate name
        /// returns false with a localized message, and an exception from SaveChanges is caught and
        /// its message added to errors. The subscription and each role are looked up with Single,
        /// so an unknown subscription ID or role name throws out of the method instead of landing
        /// in errors.
        /// </summary>
        public bool Add(string username, string password, string[] roles, Guid subscribeID, out List<string> errors)
        {
            var status = 0;
            errors = new List<string>();
            using (var mgr = DbContextManager<ApplicationDbContext>.GetManager(DalFactory.SubcriptionEntityStr))
            {
                var user = mgr.DbContext.Users.FirstOrDefault(r => r.UserName.Equals(username));
                if (user != null)
                {
                    errors.Add(ErrorResources.CreateUserStatusDuplicateUserName);
                    return false;
                }
                // The key is a fresh GUID stored as a string, and the profile below reuses it as
                // its UserID.
                user = new User() {Id = Guid.NewGuid().ToString(), UserName = username};

                var subscription = mgr.DbContext.Subscriptions.Single((r => r.ID.Equals(subscribeID)));
                user.Subscription = subscription;
                // Both navigation sides of the subscription-user association are set, so the new
                // user is tracked through the subscription as well.
                subscription.Users.Add(user);

                // Every new user starts with the same profile: culture "zh-CN", size and weight
                // indexes 1, and the fixed theme name.
                user.Profile = new Profile() {UserID = user.Id, Cultrue = "zh-CN", SizeIndex = 1, weightIndex = 1, Theme = "Control Default"};

                user.PasswordHash = Crypto.HashPassword(password);

                foreach (var role in roles)
                {
                    var r = mgr.DbContext.Roles.Single(r1 => r1.Name.Equals(role));
                    r.Users.Add(user);
                    user.Roles.Add(r);
                }
                try
                {
                    status = mgr.DbContext.SaveChanges();
                }
                catch (Exception e)
                {
                    errors.Add(e.Message);
                }
                return status > 0;
            }
        }

        /// <summary>
        /// Returns 1 when the old password does not verify against the stored hash, leaving the
        /// hash unchanged, and returns 0 after saving the new hash. A user name with no match makes
        /// Single throw.
        /// </summary>
        public int ChangePassword(string username, string newPassword, string oldPassword)
        {
            using (var mgr = DbContextManager<ApplicationDbContext>.GetManager(DalFactory.SubcriptionEntityStr))
            {
                var user = mgr.DbContext.Users.Single(r => r.UserName.Equals(username));
                if (!Crypto.VerifyHashedPassword(user.PasswordHash, oldPassword))
                    return 1;
                user.PasswordHash = Crypto.HashPassword(newPassword);
                mgr.DbContext.SaveChanges();
                return 0;
            }
        }

        /// <summary>
        /// An unknown name is ignored. The profile row is removed explicitly along with the user,
        /// and both deletions go out in one SaveChanges.
        /// </summary>
        public void Delete(string username)
        {
            using (var mgr = DbContextManager<ApplicationDbContext>.GetManager(DalFactory.SubcriptionEntityStr))
            {
                var user = mgr.DbContext.Users.SingleOrDefault(r => r.UserName.Equals(username));
                if (user != null)
                {
                    var profile = mgr.DbContext.Profiles.SingleOrDefault(r => r.UserID==user.Id);
                    if (profile != null)
                    {
                        mgr.DbContext.Profiles.Remove(profile);
                    }
                    mgr.DbContext.Users.Remove(user);
                    mgr.DbContext.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Returns null when no user has the name. Role names are read through the Roles navigation
        /// while the context is still open, and SubscribeID is not set in the returned DTO.
        /// </summary>
        public UserDto Fetch(string username)
        {
            using (var mgr = DbContextManager<ApplicationDbContext>.GetManager(DalFactory.SubcriptionEntityStr))
            {
                var user = mgr.DbContext.Users.FirstOrDefault(r => r.UserName.Equals(username));
                if (user != null)
                {
                    return new UserDto()
                    {
                        ID = user.Id,
                        Username = user.UserName,
                        Roles = user.Roles.Select(r => r.Name).ToArray()
                    };
                }
                return null;
            }
        }

        public List<UserDto> FetchList(Guid subscribeID)
        {
            using (var mgr = DbContextManager<ApplicationDbContext>.GetManager(DalFactory.SubcriptionEntityStr))
            {
                // Include("Roles") loads the role rows with the users, so the role names can be
                // mapped after ToList without a separate lookup per user.
                var result = mgr.DbContext.Users.Include("Roles").Where(r => r.SubscriptionID.Equals(subscribeID)).ToList();
                return result.Select(r => new UserDto()
                {
                    ID = r.Id,
                    Username = r.UserName,
                    SubscribeID = r.SubscriptionID,
                    Roles = r.Roles.Select(p => p.Name).ToArray()
                }).ToList();
            }
        }

        /// <summary>
        /// Returns Guid.Empty, the default Guid, when no user has the name.
        /// </summary>
        public Guid GetSubscribeID(string username)
        {
            using (var mgr = DbContextManager<ApplicationDbContext>.GetManager(DalFactory.SubcriptionEntityStr))
            {
                var subscribeIDs = mgr.DbContext.Users.Where(r => r.UserName.Equals(username)).Select(r => r.SubscriptionID);
                return subscribeIDs.FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns Success only when the user exists and the password verifies; an unknown name and
        /// a wrong password both give LoginState.NameError.
        /// </summary>
        public LoginState PasswordSignIn(string username, string password)
        {
            using (var mgr = DbContextManager<ApplicationDbContext>.GetManager(DalFactory.SubcriptionEntityStr))
            {
                var user = mgr.DbContext.Users.FirstOrDefault(r => r.UserName.Equals(username));
                if (user == null)
                    return LoginState.NameError;
                if (Crypto.VerifyHashedPassword(user.PasswordHash, password))
                    return LoginState.Success;
                else
                    return LoginState.NameError;
            }
        }

        /// <summary>
        /// Does nothing for an unknown user name. Otherwise it removes roles missing from
        /// userData.Roles, adds listed roles the user lacks, and saves once. A listed name with no
        /// matching Role throws from Single. Only roles are written; other DTO fields are ignored.
        /// </summary>
        public void Update(UserDto userData)
        {
            using (var mgr = DbContextManager<ApplicationDbContext>.GetManager(DalFactory.SubcriptionEntityStr))
            {
                var user = mgr.DbContext.Users.SingleOrDefault(r => r.UserName.Equals(userData.Username));
                //update role
                if (user != null)
                {
                    // Roles to drop are collected first because removing from user.Roles while
                    // enumerating it would invalidate the enumerator.
                    var roles = new List<Role>();
                    foreach (var role in user.Roles)
                    {
                        if (!userData.Roles.Contains(role.Name))
                        {
                            roles.Add(role);
                        }
                    }
                    foreach (var role in roles)
                    {
                        role.Users.Remove(user);
                        user.Roles.Remove(role);
                    }
                    foreach (var roleName in userData.Roles)
                    {
                        // Example: the user holds A and B and the DTO lists B and C; A was dropped
                        // above, C is added here, and B is left untouched.
                        if (!user.Roles.Any(r => r.Name.Equals(roleName)))
                        {
                            var role = mgr.DbContext.Roles.Single(r => r.Name.Equals(roleName));
                            role.Users.Add(user);
                            user.Roles.Add(role);
                        }

                    }
                    mgr.DbContext.SaveChanges();
                }


            }
        }

    }
}
