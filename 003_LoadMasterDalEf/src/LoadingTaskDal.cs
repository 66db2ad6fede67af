/*
 * Manages a subscriber's loading tasks in the Task table: list, name search, paged search with a
 * matching count, single fetch, existence checks, insert, update and delete. The list, search,
 * count and name-existence queries filter on SubscribeID, so their results are limited to the
 * given subscriber. Only FetchTask fills LastChanged in the DTO, and Update compares that value
 * with the stored row, so an edit should start from FetchTask rather than from a list result. The
 * paged Fetch and GetTotalCount apply the same subscriber and name filters, so a caller can size
 * the pages of one with the other.
 */
using System; 
using Csla; 
using Csla.Data; 
using System.Collections.Generic; 
using System.Linq;
namespace LoadMaster.DalEf { 
	public class LoadingTaskDal : Dal.ILoadingTaskDal 
	{
		public List<Dal.LoadingTaskDto> Fetch(Guid subscribeID) { 
			using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(Dal.DalFactory.BusinessEntityStr, Dal.DalFactory.UseDatabaseName)) { 
				return ctx.ObjectContext.Tasks.Where(r=>r.SubscribeID==subscribeID).Select(r => new Dal.LoadingTaskDto() { ID = r.ID, Name = r.Name, Description = r.Description, From = r.From, To = r.To, CreateBy = r.CreateBy, CreateTime = r.CreateTime, ShippingDate = r.ShippingDate, Type = r.Type, HasPaid = r.HasPaid }).ToList(); 
			}
		} 
		 
		/// <summary>
		/// Substring match on Name. The name is applied as given, with no empty-string check like
		/// the one in the paged Fetch.
		/// </summary>
		public List<Dal.LoadingTaskDto> Fetch(string name,Guid subscribID) { 
			using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(Dal.DalFactory.BusinessEntityStr, Dal.DalFactory.UseDatabaseName)) { 
				return ctx.ObjectContext.Tasks.Where(r =>  r.Name.Contains(name)&&r.SubscribeID==subscribID).Select(r => new Dal.LoadingTaskDto() { ID = r.ID, Name = r.Name, Description = r.Description, From = r.From, To = r.To, CreateBy = r.CreateBy, CreateTime = r.CreateTime, ShippingDate = r.ShippingDate, Type = r.Type, HasPaid = r.HasPaid }).ToList(); 
			}
		} 
		 
		/// <summary>
		/// Throws DataNotFoundException instead of returning null when no task has this ID;
		/// SubscribeID plays no part in the lookup.
		/// </summary>
		public Dal.LoadingTaskDto FetchTask(Guid id) { 
			using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(Dal.DalFactory.BusinessEntityStr, Dal.DalFactory.UseDatabaseName)) { 
				var obj = ctx.ObjectContext.Tasks.Where(r => r.ID == id).Select(r => new Dal.LoadingTaskDto() { ID = r.ID, Name = r.Name, Description = r.Description, From = r.From, To = r.To, CreateBy = r.CreateBy, CreateTime = r.CreateTime, ShippingDate = r.ShippingDate, Type = r.Type, HasPaid = r.HasPaid, LastChanged = r.LastChanged }).FirstOrDefault();
  
				if (obj == null) { 
					throw new Dal.DataNotFoundException("LoadingTask"); 
				} 
				return obj; 
			}
		} 
		 
		/// <summary>
		/// Checks the ID only, across all subscribers.
		/// </summary>
		public bool Exists(Guid id) { 
			using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(Dal.DalFactory.BusinessEntityStr, Dal.DalFactory.UseDatabaseName)) { 
				return ctx.ObjectContext.Tasks.Where(r => r.ID == id).Select(r => r.ID).Count() > 0; 
			}
		} 
		 
		public void Insert(Dal.LoadingTaskDto item) { 
			using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(Dal.DalFactory.BusinessEntityStr, Dal.DalFactory.UseDatabaseName)) { 
				// LastChanged is not taken from the DTO; the caller receives the entity's value
				// after the save below.
				var obj = new Task() { ID = item.ID, Name = item.Name, Description = item.Description, From = item.From, To = item.To, Type = item.Type, ShippingDate = item.ShippingDate,SubscribeID=item.SubscribeID,CreateBy=item.CreateBy,CreateTime=item.CreateTime,HasPaid=item.HasPaid }; 
				ctx.ObjectContext.AddToTasks(obj);
				ctx.ObjectContext.SaveChanges();
				item.LastChanged = obj.LastChanged; 
			}
		} 
		 
		public void Update(Dal.LoadingTaskDto item) { 
			using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(Dal.DalFactory.BusinessEntityStr, Dal.DalFactory.UseDatabaseName)) { 
				var obj = ctx.ObjectContext.Tasks.Where(r => r.ID == item.ID).FirstOrDefault();
  
				if (obj == null) { 
					throw new Dal.DataNotFoundException("LoadingTask"); 
				} 
				 
				// Optimistic concurrency check: a mismatch with the caller's LastChanged throws
				// ConcurrencyException before any field changes.
				if (!obj.LastChanged.Matches(item.LastChanged)) { 
					throw new Dal.ConcurrencyException("LoadingTask"); 
				} 
				 
				// Only these fields are updated. ID, SubscribeID, CreateBy and CreateTime keep the
				// values they were inserted with.
				obj.Name = item.Name; 
				obj.Description = item.Description; 
				obj.From = item.From; 
				obj.To = item.To; 
				obj.Type = item.Type; 
				obj.ShippingDate = item.ShippingDate; 
				obj.HasPaid = item.HasPaid;
				// Zero written entries is reported as UpdateFailureException.
				if (ctx.ObjectContext.SaveChanges() == 0) { 
					throw new Dal.UpdateFailureException("LoadingTask"); 
				} 
				item.LastChanged = obj.LastChanged;
			}
		} 
		 
		/// <summary>
		/// A missing ID is ignored without error.
		/// </summary>
		public void Delete(Guid id) { 
			using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(Dal.DalFactory.BusinessEntityStr, Dal.DalFactory.UseDatabaseName)) { 
			var obj = ctx.ObjectContext.Tasks.Where(r => r.ID == id).FirstOrDefault();
  
			if (obj != null) {  
				ctx.ObjectContext.Tasks.DeleteObject(obj);
				ctx.ObjectContext.SaveChanges();
			}
			}
		} 

        /// <summary>
        /// Returns one page of the subscriber's tasks ordered by Name. currentPage is zero-based,
        /// and pageSize must be above zero because it divides the row count.
        /// </summary>
        public List<Dal.LoadingTaskDto> Fetch(string nameFilter, int currentPage, int pageSize, Guid subscribeID) {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(Dal.DalFactory.BusinessEntityStr, Dal.DalFactory.UseDatabaseName)) {
                IQueryable<LoadMaster.Dal.LoadingTaskDto> results = ctx.ObjectContext.Tasks
                        .Where(t=>t.SubscribeID==subscribeID)
                        .OrderBy(t => t.Name)
                        .Select(r => new Dal.LoadingTaskDto() { ID = r.ID, Name = r.Name, Description = r.Description, From = r.From, To = r.To, CreateBy = r.CreateBy, CreateTime = r.CreateTime, ShippingDate = r.ShippingDate, Type = r.Type, HasPaid = r.HasPaid });

                if (!string.IsNullOrEmpty(nameFilter)) {
                    results = results.Where(r => r.Name.Contains(nameFilter) );
                }

                // Ceiling division: 25 matching tasks with pageSize 10 give (25 + 9) / 10 = 3
                // pages. A request for page 5 is cut to page 2, and Skip(20).Take(10) returns the
                // last 5 tasks.
                int totalPages = (results.Count() + pageSize - 1) / pageSize;
                currentPage = Math.Min(currentPage, totalPages-1);
                // With no matching tasks totalPages is 0 and the Min gives -1, which this resets
                // to 0, so an empty list is returned. A negative currentPage is also brought to 0.
                if (currentPage<0) {
                    currentPage = 0;
                }
                // Skip relies on the OrderBy above. LINQ to Entities supports Skip only on sorted
                // input, and the sort also keeps pages stable between calls.
                results = results.Skip(currentPage * pageSize).Take(pageSize);

                return results.ToList();

            }
        }

        /// <summary>
        /// Uses the same subscriber and name filters as the paged Fetch, so the two agree on the
        /// total.
        /// </summary>
        public int GetTotalCount(string nameFilter, Guid subscribeID) {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(Dal.DalFactory.BusinessEntityStr, Dal.DalFactory.UseDatabaseName)) {
                IQueryable<Task> results = ctx.ObjectContext.Tasks.Where(t=>t.SubscribeID==subscribeID);

                if (!string.IsNullOrEmpty(nameFilter)) {
                    results = results.Where(r => r.Name.Contains(nameFilter));
                }

                return results.Count();

            }
        }

        /// <summary>
        /// Exact whole-name match within one subscriber, unlike the Contains searches; the matching
        /// rows are loaded into a list before counting.
        /// </summary>
        public bool Exists(string name, Guid subscribeID) {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(Dal.DalFactory.BusinessEntityStr, Dal.DalFactory.UseDatabaseName)) {

                return ctx.ObjectContext.Tasks.Where(r => r.SubscribeID==subscribeID&&r.Name==name).ToList().Count > 0;
            }
        }
    } 
} 
