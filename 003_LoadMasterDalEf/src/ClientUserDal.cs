/*
 * Reads and edits the users who belong to a subscription, working on a SubscriptionEntities
 * context obtained from the CSLA ObjectContextManager under the DalFactory connection settings.
 * Fetch builds one MemberDto per membership row from the user, role and profile tables. Update
 * replaces a user's whole role set. Delete removes a user together with one membership row and its
 * profile. Each writing method stages its changes and commits them with one SaveChanges at the
 * end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla.Data;
using LoadMaster.Dal;

namespace LoadMaster.DalEf
{
    public class ClientUserDal : IClientUserDal
    {
        #region Implementation of IClientUserDal

        public List<MemberDto> Fetch(Guid subscribeID)
        {
            var rs = new List<MemberDto>();
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                foreach (var member in ctx.ObjectContext.MemberInTenants.Where(r => r.SubscribeID == subscribeID))
                {
                    var id = member.UserID;
                    var user = ctx.ObjectContext.Users.FirstOrDefault(r => r.ID == id);
                    // A membership whose user row is missing yields no DTO, so the list can be
                    // shorter than the membership count.
                    if (user != null)
                    {
                        var roles = ctx.ObjectContext.UserInRoles.Where(r => r.UserID == id).Select(p => p.Role).ToArray();
                        var profile = ctx.ObjectContext.UserProfiles.FirstOrDefault(r => r.UserID == id);
                        var dto = new MemberDto
                                      {
                                          UserName = user.Username,
                                          Roles = roles
                                      };
                        // Without a profile row, FriendlyName keeps its default.
                        if (profile != null)
                            dto.FriendlyName = profile.FriendlyName;
                        rs.Add(dto);
                    }
                }
            }
            return rs;
        }

        public void Insert(MemberDto data)
        {
            // Adding members is not supported here, and callers get NotSupportedException.
            throw new NotSupportedException();
        }

        public void Update(MemberDto data)
        {
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                var user = ctx.ObjectContext.Users.Where(r => r.Username == data.UserName).FirstOrDefault();
                // ToList fixes the old roles before they are deleted, then every name in
                // data.Roles is added with a fresh ID; for example, old roles {A, B} and new roles
                // {B, C} end as rows B and C.
                foreach (var role in ctx.ObjectContext.UserInRoles.Where(r => r.UserID == user.ID).ToList())
                {
                    ctx.ObjectContext.DeleteObject(role);
                }
                foreach (var role in data.Roles)
                {
                    var dto = new UserInRole
                    {
                        ID = Guid.NewGuid(),
                        UserID = user.ID,
                        Role = role
                    };
                    ctx.ObjectContext.UserInRoles.AddObject(dto);
                }
                ctx.ObjectContext.SaveChanges();
            }
        }

        public void Delete(string username)
        {
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                // The first user matching on Username is removed, along with only that user's
                // first membership row.
                var user = ctx.ObjectContext.Users.FirstOrDefault(r => r.Username == username);
                ctx.ObjectContext.DeleteObject(user);
                var member = ctx.ObjectContext.MemberInTenants.FirstOrDefault(r => r.UserID == user.ID);
                if (member!=null)
                {
                    ctx.ObjectContext.MemberInTenants.DeleteObject(member);
                }
                var profile = ctx.ObjectContext.UserProfiles.FirstOrDefault(r => r.UserID == user.ID);
                if (profile != null)
                {
                    ctx.ObjectContext.UserProfiles.DeleteObject(profile);
                }
                // The user, membership and profile deletions are committed together here.
                ctx.ObjectContext.SaveChanges();
            }
        }

        #endregion
    }
}
