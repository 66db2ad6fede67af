/*
 * Reads and writes tenant members, balances, consumption records and passwords through
 * SubscriptionEntities. Each public method gets its own context from ObjectContextManager, using
 * the DalFactory connection name and database-name flag. A member spans four sets: Users holds
 * credentials, MemberInTenants links the user to a subscription, UserProfiles holds display
 * settings, and UserInRoles holds one row per role. AddMember creates these rows and GetMemberList
 * joins them back into MemberDto objects. Password handling relies on Helper: a salt is generated
 * once per user, and later changes and checks re-encode with that stored salt.
 */
using Csla;
using Csla.Data;
using LoadMaster.Dal;
using LoadMaster.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Text;

namespace LoadMaster.DalEf
{
    public class TenantDal : ITenantDal
    {
        public float GetBalance(Guid subscribeID)
        {
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                Account account = ctx.ObjectContext.Accounts.FirstOrDefault(r => r.SubscribeID == subscribeID);

                if (account != null)
                {
                    return account.Balance;
                }

                // A subscription with no Account row reports 0, so callers see a missing account
                // and a zero balance the same way.
                return 0;
            }
        }
        
        public bool RemoveMember(String name)
        {
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                User u = ctx.ObjectContext.Users.FirstOrDefault(r => r.Username == name);
                // Only the user, its tenant link and its profile are marked for deletion here, and
                // all of them commit together in the single SaveChanges below.
                ctx.ObjectContext.DeleteObject(u);

                // u.ID is still readable after DeleteObject because a deleted entity keeps its
                // property values until the changes are saved.
                MemberInTenant miT = ctx.ObjectContext.MemberInTenants.FirstOrDefault(r => r.UserID == u.ID);

                if (miT != null)
                {
                    ctx.ObjectContext.MemberInTenants.DeleteObject(miT);
                }

                UserProfile profile = ctx.ObjectContext.UserProfiles.FirstOrDefault(r => r.UserID == u.ID);

                if (profile != null)
                {
                    ctx.ObjectContext.UserProfiles.DeleteObject(profile);
                }

                ctx.ObjectContext.SaveChanges();
            }

            return true;
        }

        public IEnumerable<MemberDto> GetMemberList(Guid subscribeID)
        {
            List<MemberDto> dtoLst = new List<MemberDto>();

            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                // The query is deferred and runs when the foreach enumerates it; the user, role
                // and profile lookups inside the loop are separate queries per member.
                var miTs = from a in ctx.ObjectContext.MemberInTenants where a.SubscribeID == subscribeID select a;

                foreach (var miT in miTs)
                {
                    Guid userID = miT.UserID;
                    User u = ctx.ObjectContext.Users.FirstOrDefault(r => r.ID == userID);
                    // Tenant links whose user row is not found are skipped, so the result can hold
                    // fewer entries than there are links.
                    if (u != null)
                    {
                        string[] roles = ctx.ObjectContext.UserInRoles.Where(r=>r.UserID==userID).Select(p=>p.Role).ToArray();
                        UserProfile profile = ctx.ObjectContext.UserProfiles.FirstOrDefault(r => r.UserID == userID);
                        MemberDto dto = new MemberDto() { UserName = u.Username, Roles = roles };
                        // Without a profile row, FriendlyName keeps the MemberDto default.
                        if (profile != null)
                        {
                            dto.FriendlyName = profile.FriendlyName;
                        }
                        dtoLst.Add(dto);
                    }
                }
            }

            return dtoLst;
        }

        public int AddMember(MemberDto data, String password, Guid subscribeID)
        {
            // The salt is stored in PasswordSalt, and both ChangePassword overloads re-encode with
            // it, so a stored Password only matches input encoded with this same salt.
            String salt = Helper.GenerateSalt();
            String pwd = Helper.EncodePassword(password, salt);

            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                // The new Guid becomes the shared key: the tenant link, profile and role rows
                // below all take user.ID.
                User user = new User(){ID=Guid.NewGuid(), Username=data.UserName, Password=pwd, PasswordSalt=salt};

                ctx.ObjectContext.Users.AddObject(user);

                MemberInTenant miT = new MemberInTenant(){ UserID=user.ID, SubscribeID=subscribeID };
                ctx.ObjectContext.MemberInTenants.AddObject(miT);

                // New profiles start with both unit indexes at 1.
                UserProfile profile = new UserProfile() {UserID=user.ID, FriendlyName=data.FriendlyName, SizeUnitIndex=1, WeightUnitIndex=1 };
                ctx.ObjectContext.UserProfiles.AddObject(profile);

                // Each entry in data.Roles adds one row, with no check for repeated names, so a
                // duplicate role yields two rows.
                foreach (var role in data.Roles)
                {
                    UserInRole uiR = new UserInRole(){ ID=Guid.NewGuid(), UserID=user.ID, Role=role};
                    ctx.ObjectContext.UserInRoles.AddObject(uiR);
                }

                // All added rows are inserted in this one SaveChanges; an exception propagates to
                // the caller, and the 0 below is returned only after a successful save.
                ctx.ObjectContext.SaveChanges();
            }

            return 0;
        }

        public void UpdateRoles(MemberDto aUser)
        { 
            using(var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                User u = ctx.ObjectContext.Users.Where(r => r.Username == aUser.UserName).FirstOrDefault();

                // ToList loads the existing role rows before any are deleted, so the query is not
                // being enumerated while the context changes. The old set is then fully replaced
                // by aUser.Roles in one SaveChanges, and an empty Roles leaves the user with no
                // roles.
                foreach (var uiR in ctx.ObjectContext.UserInRoles.Where(r=>r.UserID==u.ID).ToList())
                {
                    ctx.ObjectContext.DeleteObject(uiR);
                }

                foreach (var role in aUser.Roles)
	            {
		            UserInRole uiR = new UserInRole(){ ID=Guid.NewGuid(), UserID=u.ID, Role=role};
                    ctx.ObjectContext.UserInRoles.AddObject(uiR);
	            }
                ctx.ObjectContext.SaveChanges();
            }
        }

        /// <summary>
        /// Sets the password without checking the old one. An unknown username gives GeneralError
        /// here, while the three-argument overload returns FindNoUser.
        /// </summary>
        public int ChangePassword(string username, string newPasswrd)
        {
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                User user = ctx.ObjectContext.Users.FirstOrDefault(r => r.Username == username);

                if (user != null)
                {
                    user.Password = Helper.EncodePassword(newPasswrd, user.PasswordSalt);
                    ctx.ObjectContext.SaveChanges();
                    return ServiceReturnValue.NoError;
                }
                else
                {
                    return ServiceReturnValue.GeneralError;
                }
            }
        }

        public int ResetPassword(string username)
        {
            return 1;
        }

        private void SendMail(String email, String newPw)
        {
            // Builds an HTML message from localized strings plus the address and new password,
            // each in its own paragraph.
            MailMessage msg = new MailMessage();
            msg.To.Add(email);
            msg.Subject = "LoadMaster--" + ApplicationStrings.PasswordReset;
            StringBuilder builder = new StringBuilder();
            builder.Append("<p>");
            builder.Append(ApplicationStrings.HelloPasswordResetMail);
            builder.Append("</p>");
            builder.Append("<p>");
            builder.Append(ApplicationStrings.RegisteredMail + " : ");
            builder.Append(email);
            builder.Append("</p>");
            builder.Append("<p>");
            builder.Append(ApplicationStrings.NewPassword);
            builder.Append(" : ");
            builder.Append(newPw);
            builder.Append("</p>");
            msg.Body = builder.ToString();
            msg.IsBodyHtml = true;
            // SmtpClient created without arguments takes its host and delivery settings from the
            // application configuration.
            SmtpClient smtp = new SmtpClient();
            try
            {
                smtp.Send(msg);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public IEnumerable<ConsumeRecordDto> GetConsumeRecordList(Guid subscribeID, int pageIndex)
        {
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                // Only records with a positive cost are listed, newest first, projected straight
                // into ConsumeRecordDto.
                var consumeRecordQueryable = from s in ctx.ObjectContext.ServiceRecords
                                          where s.SubscribeID == subscribeID && s.Cost > 0
                                          orderby s.ConsumeMoment descending
                                          select new ConsumeRecordDto(){ ID = s.Id, Username=s.UserName, Cost=s.Cost, ConsumeMoment = s.ConsumeMoment };

                Int32 cnt = consumeRecordQueryable.Count();
                int perPageCnt = 20;

                // This is ceiling division. For example, cnt 45 with 20 per page gives (45 + 19) /
                // 20 = 3 pages.
                int pageAmount = (cnt + perPageCnt - 1) / perPageCnt;
                // Requests past the end are clamped to the last page: pageIndex 7 with 3 pages
                // becomes 2, which skips 40 and returns the final 5 records. With no records,
                // pageAmount is 0, Min yields -1, and the check below resets it to 0.
                pageIndex = Math.Min(pageIndex, pageAmount - 1);
                if (pageIndex < 0)
                {
                    pageIndex = 0;
                }

                // ToList runs the query before the context manager is disposed at the end of the
                // using block.
                return consumeRecordQueryable.Skip(pageIndex * perPageCnt).Take(perPageCnt).ToList();
            }
        }

        public int GetTotalConsumeCount(Guid subscribeID)
        {
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                // Uses the same filter as GetConsumeRecordList, so this total matches the records
                // that method pages through.
                return  ctx.ObjectContext.ServiceRecords.Where(r => r.SubscribeID == subscribeID && r.Cost > 0).Count();
            }
        }

        public int ChangePassword(string username, string newPassword, string oldPassword)
        {
            using (ObjectContextManager<SubscriptionEntities> ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                User user = ctx.ObjectContext.Users.Where(r => r.Username == username).FirstOrDefault();

                if (user != null)
                {
                    String salt = user.PasswordSalt;

                    // The old password is encoded with the stored salt and compared to the stored
                    // hash. A mismatch returns PasswordError without changing anything.
                    if (Helper.EncodePassword(oldPassword, salt).Equals(user.Password))
                    {
                        user.Password = Helper.EncodePassword(newPassword, salt);
                        try
                        {
                            ctx.ObjectContext.SaveChanges();
                            return ServiceReturnValue.NoError;
                        }
                        catch
                        {
                            // A failed save is reported as GeneralError instead of throwing,
                            // unlike the other write methods here.
                            return ServiceReturnValue.GeneralError;
                        }
                    }
                    else
                    {
                        return ServiceReturnValue.PasswordError;
                    }
                }
                else
                {
                    return ServiceReturnValue.FindNoUser;
                }
            }
        }
    }
}
