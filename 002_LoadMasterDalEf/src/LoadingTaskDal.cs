/*
 * Provides database access for loading tasks that belong to a subscription, projecting Task
 * entities into LoadingTaskDto for list, search, paged and single fetches and mapping DTOs back
 * for insert and update. Each method gets its own context through CSLA's DbContextManager and
 * materializes its results before the context is released. The list fetches leave LastChanged and
 * SubscribeID unset; only FetchTask returns LastChanged, which Update compares for optimistic
 * concurrency, so an edit should start from FetchTask. GetTotalCount applies the same subscription
 * and name filter as the paged Fetch, so both agree on the row count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Csla.Data.EF6;
using LoadMaster.DataAccess;

namespace LoadMaster.DalEf
{
    /// <summary>
    /// Entity Framework 6 implementation of ILoadingTaskDal
    /// </summary>
    public class LoadingTaskDal : ILoadingTaskDal
    {
        /// <summary>
        /// Fetch tasks for a subscription
        /// </summary>
        /// <param name="subscribeID">id of the subscription</param>
        public List<LoadingTaskDto> Fetch(Guid subscribeID)
        {
                                           
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                // No ordering is applied, so tasks come back in whatever order the database
                // returns them.
                return ctx.DbContext.Tasks
                    .Where(r => r.SubscribeID == subscribeID)
                    .Select(r => new LoadingTaskDto
                    {
                        ID = r.ID,
                        Name = r.Name,
                        Description = r.Description,
                        From = r.From,
                        To = r.To,
                        CreateBy = r.CreateBy,
                        CreateTime = r.CreateTime,
                        ShippingDate = r.ShippingDate,
                        Type = r.Type,
                        HasPaid= r.HasPaid
                    }).ToList();
            }
        }
        /// <summary>
        /// Fetch tasks of a subscription whose name contains the given text
        /// </summary>
        /// <param name="name">text the task name must contain</param>
        public List<LoadingTaskDto> Fetch(string name, Guid subscribID)
        {
                                           
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                // The name test is a substring match joined with the subscription filter, so tasks
                // of other subscriptions never appear even when their names match.
                return ctx.DbContext.Tasks
                    .Where(r => r.Name.Contains(name) && r.SubscribeID == subscribID)
                    .Select(r => new LoadingTaskDto
                    {
                        ID = r.ID,
                        Name = r.Name,
                        Description = r.Description,
                        From = r.From,
                        To = r.To,
                        CreateBy = r.CreateBy,
                        CreateTime = r.CreateTime,
                        ShippingDate = r.ShippingDate,
                        Type = r.Type,
                        HasPaid= r.HasPaid
                    }).ToList();
            }
        }
        /// <summary>
        /// Looks up one task by ID alone, without a subscription filter. Unlike the list fetches,
        /// this projection includes LastChanged, which Update needs for its concurrency check.
        /// </summary>
        public LoadingTaskDto FetchTask(Guid id)
        {

            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var po = ctx.DbContext.Tasks
                    .Where(r => r.ID == id)
                    .Select(r => new LoadingTaskDto
                    {
                        ID = r.ID,
                        Name = r.Name,
                        Description = r.Description,
                        From = r.From,
                        To = r.To,
                        CreateBy = r.CreateBy,
                        CreateTime = r.CreateTime,
                        ShippingDate = r.ShippingDate,
                        Type = r.Type,
                        HasPaid= r.HasPaid,
                        LastChanged = r.LastChanged
                    }).FirstOrDefault();
                // A missing task raises DataNotFoundException instead of returning null.
                if (po == null)
                    throw new DataNotFoundException("LoadingTask");
                return po;

            }
        }
        /// <summary>
        /// Check object for existence
        /// </summary>
        /// <param name="id">id of item to check</param>
        public bool Exists(Guid id)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                return ctx.DbContext.Tasks.Where(r => r.ID == id).Select(r => r.ID).Count() > 0;
            }
        }

        /// <summary>
        /// Insert new object
        /// </summary>
        /// <param name="item">item to insert</param>
        public void Insert(LoadingTaskDto item)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                // LastChanged is not taken from the DTO; the caller keeps the value read back
                // after SaveChanges.
                var po = new Task()
                {
                    ID = item.ID,
                    Name = item.Name,
                    Description = item.Description,
                    From = item.From,
                    To = item.To,
                    Type = item.Type,
                    ShippingDate = item.ShippingDate,
                    SubscribeID = item.SubscribeID,
                    CreateBy = item.CreateBy,
                    CreateTime = item.CreateTime,
                    HasPaid = item.HasPaid
                };                
                ctx.DbContext.Tasks.Add(po);
                ctx.DbContext.SaveChanges();
                item.LastChanged = po.LastChanged;
              
            }
        }

        /// <summary>
        /// Update existing object
        /// </summary>
        /// <param name="item">item to update</param>
        public void Update(LoadingTaskDto item)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
              
                var po = ctx.DbContext.Tasks.Where(r => r.ID == item.ID).FirstOrDefault();
                if (po == null)
                    throw new DataNotFoundException("LoadingTask");

                // If the stored LastChanged does not match the caller's, ConcurrencyException is
                // raised and nothing is written.
                if (!po.LastChanged.Matches(item.LastChanged))
                    throw new ConcurrencyException("LoadingTask");

                // Only the descriptive fields change; SubscribeID, CreateBy and CreateTime keep
                // their stored values.
                po.Name = item.Name;
                po.Description = item.Description;
                po.From = item.From;
                po.To = item.To;
                po.Type = item.Type;
                po.ShippingDate = item.ShippingDate;
                po.HasPaid = item.HasPaid;

                ctx.DbContext.SaveChanges();
                item.LastChanged = po.LastChanged;
               
            }
        }

        /// <summary>
        /// Delete item based on id
        /// </summary>
        /// <param name="id">id of item to delete</param>
        public void Delete(Guid id)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var po = ctx.DbContext.Tasks.Where(r => r.ID == id).FirstOrDefault();
                // An unknown ID is ignored without error; SaveChanges runs only after an actual
                // removal.
                if (po != null)
                {
                    ctx.DbContext.Tasks.Remove(po);
                    ctx.DbContext.SaveChanges();
                }
            }
        }
        /// <summary>
        /// Returns one page of a subscription's tasks ordered by Name, optionally narrowed to names
        /// containing nameFilter. currentPage is zero-based and is clamped into range rather than
        /// rejected. pageSize must be positive, since zero divides by zero when the page count is
        /// computed.
        /// </summary>
        public List<LoadingTaskDto> Fetch(string nameFilter, int currentPage, int pageSize, Guid subscribeID)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                // The ordering by Name gives a stable page sequence, and EF6 needs an ordering
                // before Skip can be translated.
                var po = ctx.DbContext.Tasks.Where(r => r.SubscribeID == subscribeID)
                    .OrderBy(r => r.Name)
                    .Select(r => new LoadingTaskDto
                    {
                        ID = r.ID,
                        Name = r.Name,
                        Description = r.Description,
                        From = r.From,
                        To = r.To,
                        CreateBy = r.CreateBy,
                        CreateTime = r.CreateTime,
                        ShippingDate = r.ShippingDate,
                        Type = r.Type,
                        HasPaid= r.HasPaid
                    });

                if (!string.IsNullOrEmpty(nameFilter))
                {
                    po = po.Where(r => r.Name.Contains(nameFilter));
                }
                
                // Counts the filtered rows in a separate query before the page itself is read.
                int totalRow = po.Count();
                // Ceiling division: 23 rows with pageSize 10 gives (23 + 9) / 10 = 3 pages.
                int totalPage = (totalRow + pageSize - 1) / pageSize; //共有几页

                // Clamps to the last page: asking for page 5 of 3 pages becomes page 2, which
                // skips 20 rows and returns the last 3. With no rows totalPage is 0, the minimum
                // is -1, and the next check resets it to 0, giving an empty list; a negative
                // request also ends at 0.
                currentPage = Math.Min(currentPage, totalPage - 1);
                if (currentPage < 0)
                    currentPage = 0;

                po = po.Skip(currentPage * pageSize).Take(pageSize);
                return po.ToList();
            }
        }

        /// <summary>
        /// Counts exactly the rows the paged Fetch pages through, so a caller can work out the page
        /// count with the same ceiling division.
        /// </summary>
        public int GetTotalCount(string nameFilter, Guid subscribeID)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var po = ctx.DbContext.Tasks.Where(r=>r.SubscribeID == subscribeID);

                if (!string.IsNullOrEmpty(nameFilter))
                {
                    po = po.Where(r => r.Name.Contains(nameFilter));
                }

                return po.Count();
            }
        }
        /// <summary>
        /// Tests for an exact name within the subscription, unlike the substring matching of the
        /// fetches, so it can show whether a name is already taken there. The matching rows are
        /// loaded with ToList before they are counted.
        /// </summary>
        public bool Exists(string name, Guid subscribeID)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                return ctx.DbContext.Tasks.Where(r => r.SubscribeID == subscribeID && r.Name == name).ToList().Count > 0;
            }
        }

       
    }
}
