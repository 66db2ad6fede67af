/*
 * Creates a user account together with a new subscription, a default profile and the Admin role,
 * and stores them all with a single save through the identity context. The email doubles as the
 * user name and is checked for duplicates first. Failures come back to the caller as messages in
 * errors and a false result, not as exceptions thrown from the save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.DataAccess;
using Csla.Data.EF6;
using Crypto = LoadMaster.Identity.Crypto;
using LoadMaster.Localization;
namespace LoadMaster.DalEf {
    public class RegisterDal : IRegisterDal {
        public bool RegisterUser(RegisterDto registerDto, out List<string> errors) {
            int result = 0;
            // errors is assigned before any other work, so callers always get a list back, even on
            // success.
            errors = new List<string>();
            using(var ctx = Csla.Data.EF6.DbContextManager<Identity.ApplicationDbContext>.GetManager(DalFactory.SubcriptionEntityStr)) {
                Identity.User user = ctx.DbContext.Users.FirstOrDefault(r => r.UserName.Equals(registerDto.Email));
                if (user != null) {
                    errors.Add(ErrorResources.CreateUserStatusDuplicateUserName);
                    return false;
                }
                user = new Identity.User();
                user.Id = Guid.NewGuid().ToString();
                user.UserName = registerDto.Email;
                user.Subscription = new Identity.Subscription() {
                    ID = Guid.NewGuid(),
                    AdminMail = "admin@mail.example",
                    CompanyName = registerDto.CompanyName,
                    Contact = registerDto.Contact
                };
                user.Profile = new Identity.Profile() {
                    UserID = user.Id,
                    Cultrue = "zh-CN",
                    SizeIndex = 1,
                    weightIndex = 1,
                    Theme = "Control Default"
                };
                user.PasswordHash = Crypto.HashPassword(registerDto.Password);
                // The Admin role is looked up by name and created the first time it is needed, and
                // every newly registered user is added to it.
                Identity.Role role = ctx.DbContext.Roles.FirstOrDefault(r => r.Name==RoleTypes.Admin.ToString());
                if (role==null) {
                    role = new Identity.Role{Id=Guid.NewGuid().ToString(), Name=RoleTypes.Admin.ToString()};
                    ctx.DbContext.Roles.Add(role);
                }
                // Both ends of the many-to-many link are set so that the in-memory graph is
                // consistent before saving.
                role.Users.Add(user);
                user.Roles.Add(role);
                try {
                    result = ctx.DbContext.SaveChanges();
                } catch (Exception ex) {
                    errors.Add(ex.Message);
                }
            }
            // SaveChanges reports every written entry (user, company, profile, role links), so any
            // count above zero is success.
            return result > 0;
        }
    }
}
