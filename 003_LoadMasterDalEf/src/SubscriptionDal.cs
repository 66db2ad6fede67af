/*
 * Reads and updates subscription records through a separate SubscriptionEntities context, chosen
 * by DalFactory.SubcriptionEntityStr rather than the business-entity connection used by the other
 * data classes. Fetch projects one record by Id into a SubscriptionDto and returns null when none
 * exists.
 */
using System;
using Csla.Data;
using LoadMaster.Dal;
using System.Linq;

namespace LoadMaster.DalEf
{
	public class SubscriptionDal : ISubscriptionDal
    {
        public SubscriptionDto Fetch(Guid id)
        {
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(
                                 DalFactory.SubcriptionEntityStr,
                                 DalFactory.UseDatabaseName)) 
            {
                return (from r in ctx.ObjectContext.Subscriptions
                    where r.Id == id
                    select new SubscriptionDto()
                    {
                        CompanyName = r.CompanyName,
                        AdminMail = r.AdminMail,
                        Contact = r.Contact,
                        Phone = r.Phone,
                        SubscribeTo = r.SubscribeTo,
                        ExpireDate = r.ExpireDate
                    }).FirstOrDefault();
            }

        }

       
        /// <summary>
        /// Overwrites the company, contact and subscription fields of the record with data.ID. No
        /// stamp is compared, so a later save simply replaces an earlier one.
        /// </summary>
        public void Update(SubscriptionDto data)
        {
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(
                                 DalFactory.SubcriptionEntityStr,
                                 DalFactory.UseDatabaseName)) 
            {
                var variable =   (from r in ctx.ObjectContext.Subscriptions
                        where r.Id == data.ID
                        select r).FirstOrDefault();
                // A missing record raises DataNotFoundException, and a save that writes no entries
                // raises UpdateFailureException.
                if (variable == null)
                    throw new DataNotFoundException("Subscription");
                    variable.CompanyName = data.CompanyName;
                    variable.AdminMail = data.AdminMail;
                    variable.Contact = data.Contact;
                    variable.Phone = data.Phone;
                    variable.SubscribeTo = data.SubscribeTo;
                    variable.ExpireDate = data.ExpireDate;
                if (ctx.ObjectContext.SaveChanges() == 0)
                    throw new UpdateFailureException("Subscription");
            }
        }
    }
}
