/*
 * Charges a subscriber for a calculation run in two steps against the subscription database. Fetch
 * decides before the run whether it is free or billable. PostProcess, after the run, records the
 * service and deducts the cost from the account balance, retrying when the balance update hits a
 * concurrency conflict.
 */
using System; 
using Csla; 
using Csla.Data; 
using System.Data;
using System.Linq;
using LoadMaster.Dal; 
namespace LoadMaster.DalEf { 
	public class OptTokenDal : Dal.IOptTokenDal 
	{
		public OptTokenDto Fetch(Guid subscibeID, int cost, bool isFree) {
			OptTokenDto dto = new OptTokenDto();
			// A free run never touches the database and gets Type 0 and Cost 0. Otherwise only the
			// presence of an Account row for the subscriber is checked, and a missing row throws a
			// plain Exception. The cost is not compared with the balance here.
			if (isFree == true) { 
				dto.Type = 0;
				dto.Cost = 0;
			} else {
                using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(Dal.DalFactory.SubcriptionEntityStr, Dal.DalFactory.UseDatabaseName)) {
					if (ctx.ObjectContext.Accounts.FirstOrDefault(r => r.SubscribeID == subscibeID) == null) {
                        throw new Exception("余额不足！请充值！");
					} else {
						dto.Type = 1;
						dto.Cost = cost; 
					}
				}
			}
			return dto;
		} 
		 
        /// <summary>
        /// After calculation is completed, insert into the service records table and subtract client's balance
        /// </summary>
		public float PostProcess(Guid subscribeID, string username, int cost) {
            float balance = 0f;
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(Dal.DalFactory.SubcriptionEntityStr, Dal.DalFactory.UseDatabaseName)) {
                ServiceRecord record = new ServiceRecord() {
                    Id = System.Guid.NewGuid(),
                    SubscribeID = subscribeID,
                    UserName = username,
                    Cost = cost,
                    ConsumeMoment = System.DateTime.Now
                };

                ctx.ObjectContext.ServiceRecords.AddObject(record);
                ctx.ObjectContext.SaveChanges();

				// On OptimisticConcurrencyException the account is refreshed with StoreWins, which
				// discards the local subtraction. The loop then re-reads the account and subtracts
				// the cost again from the stored balance. The service record was already saved
				// above, so only the balance step repeats. With no Account row nothing is
				// subtracted and 0 is returned.
				while(true){ 
					Account account = ctx.ObjectContext.Accounts.SingleOrDefault(r => r.SubscribeID == subscribeID);
					if (account != null) {
						account.Balance -= cost; 
						balance = account.Balance;
					}
					try {
						ctx.ObjectContext.SaveChanges();break;
					} catch (System.Data.OptimisticConcurrencyException) {
						ctx.ObjectContext.Refresh(System.Data.Objects.RefreshMode.StoreWins, account);
					}
				}
                return balance;
            }
		} 
	} 
} 
