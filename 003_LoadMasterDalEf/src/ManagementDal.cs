/*
 * Reads, deletes and updates tenant data through Entity Framework object contexts that CSLA's
 * ObjectContextManager provides, using connection settings from DalFactory. Fetch turns each
 * subscription into a TenantDto. RemoveTenant works in two stages. It first deletes the tenant's
 * member links and their users, roles and profiles, then the subscription and any account, all in
 * the subscription store. It then deletes the tenant's tasks, container types and goods types in
 * the business store. AssignRole adds a role row for a user it looks up by username.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla.Data;
using LoadMaster.Dal;

namespace LoadMaster.DalEf
{
    public class ManagementDal : IManagementDal
    {
        public IEnumerable<TenantDto> Fetch()
        {
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                // ToList runs the query here, before the context is disposed at the end of the
                // using block.
                return ctx.ObjectContext.Subscriptions.Select(r => new TenantDto() { ID = r.Id, AdminMail = r.AdminMail }).ToList();
            }
        }

        public void RemoveTenant(Guid id)
        {
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                // ToList loads the members first, so the loop does not walk an open query while it
                // deletes objects.
                foreach (var member in ctx.ObjectContext.MemberInTenants.Where(r => r.SubscribeID == id).ToList())
                {
                    var user = ctx.ObjectContext.Users.Where(r => r.ID == member.UserID).FirstOrDefault();
                    ctx.ObjectContext.DeleteObject(user);

                    //remove roles
                    foreach (var role in ctx.ObjectContext.UserInRoles.Where(r => r.UserID == member.UserID).ToList())
                    {
                        ctx.ObjectContext.UserInRoles.DeleteObject(role);
                    }

                    //remove profile

                    var profile = ctx.ObjectContext.UserProfiles.Single(r => r.UserID == member.UserID);
                    ctx.ObjectContext.DeleteObject(profile);

                    ctx.ObjectContext.DeleteObject(member);
                }

                // Single throws when no subscription has this id, and that happens before
                // SaveChanges, so none of the deletions queued above are saved.
                var sub = ctx.ObjectContext.Subscriptions.Single(r => r.Id == id);
                ctx.ObjectContext.DeleteObject(sub);

                // An account is optional. SingleOrDefault returns null when there is none, but it
                // throws if there are two or more.
                var account = ctx.ObjectContext.Accounts.SingleOrDefault(r => r.SubscribeID == id);
                if (account != null)
                    ctx.ObjectContext.DeleteObject(account);
                // Saves all subscription-store deletions together. The business store is changed
                // later, in its own context with its own save, so a failure there leaves the
                // subscription side already removed.
                ctx.ObjectContext.SaveChanges();
            }
            //In Business Env
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName)) 
            {
                //Task
                foreach (var task in ctx.ObjectContext.Tasks.Where(r => r.SubscribeID == id))
                {
                    ctx.ObjectContext.Tasks.DeleteObject(task);
                }
                //ContainerType
                foreach (var c in ctx.ObjectContext.ContainerTypes.Where(r => r.SubscribeID == id))
                {
                    ctx.ObjectContext.ContainerTypes.DeleteObject(c);
                }
                //GoodsType
                foreach (var g in ctx.ObjectContext.GoodsTypes.Where(r => r.SubscribeID == id))
                {
                    ctx.ObjectContext.GoodsTypes.DeleteObject(g);
                }
                ctx.ObjectContext.SaveChanges();
            }
        }

        /// <summary>
        /// Returns false, with nothing written, when no user has this username. If several users
        /// match, the first is used.
        /// </summary>
        public bool AssignRole(string username, string roleName)
        {
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                var user = ctx.ObjectContext.Users.FirstOrDefault(r => r.Username == username);
                if (user == null)
                    return false;

                // Each call creates a row with a new Guid, and there is no check for an existing
                // assignment, so calling twice gives two rows.
                var role = new UserInRole
                               {
                                   ID = Guid.NewGuid(),
                                   UserID = user.ID,
                                   Role = roleName
                               };
                ctx.ObjectContext.UserInRoles.AddObject(role);

                ctx.ObjectContext.SaveChanges();

                return true;
            }

        }
    }
}
