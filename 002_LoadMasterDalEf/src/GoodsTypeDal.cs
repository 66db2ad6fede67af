/*
 * Reads and writes goods-type rows of the GoodsTypes set through Entity Framework, copying each
 * column by hand between the GoodsType entity and GoodsTypeDto. Every method opens its own context
 * through CSLA's DbContextManager under the name DalFactory.BusinessEntityStr and releases it at
 * the end of its using block. List reads are limited to one subscriber and return the newest
 * LastChanged first. The paged Fetch and GetTotalCount apply the same subscriber and name filter,
 * so a caller can pair them to show one page next to a total. Insert and Update write LastChanged
 * back into the DTO after saving, and Update rejects a DTO whose LastChanged no longer matches the
 * stored row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Csla.Data.EF6;
using LoadMaster.DataAccess;

namespace LoadMaster.DalEf
{
    /// <summary>
    /// Holds no fields, so every call stands alone and one instance can serve any number of calls.
    /// </summary>
    public class GoodsTypeDal : IGoodsTypeDal
    {
        /// <summary>
        /// Returns one page of the subscriber's goods types, newest LastChanged first, optionally
        /// narrowed to names containing nameFilter. A null or empty filter means no name filter. A
        /// page number past the end is pulled back to the last page instead of giving an empty
        /// list.
        /// </summary>
        public List<GoodsTypeDto> Fetch(Guid subscribeID, string nameFilter, int currentPage, int pageSize)
        {
            // The manager is disposed when the using block ends, so each query has to be
            // materialized with ToList or Count inside it.
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                // Projecting straight into the DTO lets EF select only the mapped columns, and the
                // resulting objects are not tracked by the context.
                var query = from r in ctx.DbContext.GoodsTypes
                        where (r.SubscribeID == subscribeID)
                        orderby r.LastChanged descending
                        select new GoodsTypeDto
                        {
                            // Columns map one to one by name, except the entity's BearingLevel,
                            // which is LoadBearingLevel on the DTO. SubscribeID is not copied into
                            // the DTO.
                            ID = r.ID,
                            Name = r.Name,
                            Description = r.Description,
                            Shape = r.Shape,
                            Length = r.Length,
                            Width = r.Width,
                            Height = r.Height,
                            Weight = r.Weight,
                            Color = r.Color,
                            LoadBearingLevel = r.BearingLevel,
                            CaseLevel = r.CaseLevel,
                            CaseType = r.CaseType,
                            InnerNumber = r.InnerNumber,
                            NetWeight = r.NetWeight,
                            BottomOnly = r.BottomOnly,
                            StackCode = r.StackCode,
                            C0Allow = r.C0Allow,
                            C0Support = r.C0Support,
                            C0MaxLayer = r.C0MaxLayer,
                            C0MaxNoSupportRatio = r.C0MaxNoSupportRatio,
                            C1Allow = r.C1Allow,
                            C1Support = r.C1Support,
                            C1MaxLayer = r.C1MaxLayer,
                            C1MaxNoSupportRatio = r.C1MaxNoSupportRatio,
                            C2Allow = r.C2Allow,
                            C2Support = r.C2Support,
                            C2MaxLayer = r.C2MaxLayer,
                            C2MaxNoSupportRatio = r.C2MaxNoSupportRatio,
                            C3Allow = r.C3Allow,
                            C3Support = r.C3Support,
                            C3MaxLayer = r.C3MaxLayer,
                            C3MaxNoSupportRatio = r.C3MaxNoSupportRatio,
                            C4Allow = r.C4Allow,
                            C4Support = r.C4Support,
                            C4MaxLayer = r.C4MaxLayer,
                            C4MaxNoSupportRatio = r.C4MaxNoSupportRatio,
                            C5Allow = r.C5Allow,
                            C5Support = r.C5Support,
                            C5MaxLayer = r.C5MaxLayer,
                            C5MaxNoSupportRatio = r.C5MaxNoSupportRatio,
                            LastChanged = r.LastChanged
                        };

                // The filter is added after the orderby and the projection, so it tests the DTO's
                // Name, which EF still turns into a condition on the Name column in SQL.
                if (!(string.IsNullOrEmpty(nameFilter)))
                {
                    // Contains matches a substring anywhere in the name; for example, the filter
                    // "box" matches both "big box" and "boxes".
                    query = query.Where(r => r.Name.Contains(nameFilter));
                }
                // 用于分页
                int totalPages = (query.Count() + pageSize - 1) / pageSize;
                // 当前页数，需要小于总页数
                currentPage = Math.Min(currentPage, totalPages - 1);
                // 当前页数不能小于0
                if (currentPage < 0) { currentPage = 0; }

                // Paging uses the filtered row count from a separate Count query. With 25 rows and
                // pageSize 10, totalPages is (25 + 9) / 10 = 3, so a requested page 5 becomes
                // min(5, 2) = 2, and Skip(20).Take(10) returns the last 5 rows. With no rows,
                // totalPages is 0 and the page becomes -1, which is clamped to 0 and gives an
                // empty list. A negative request is also clamped to page 0.
                query = query.Skip(currentPage * pageSize).Take(pageSize);

                // ToList runs the paged query here, while the context is still open.
                return query.ToList();
            }
        }

        /// <summary>
        /// Returns every goods type of the subscriber, newest LastChanged first, with no name
        /// filter and no paging. A subscriber with no rows yields an empty list.
        /// </summary>
        public List<GoodsTypeDto> FetchAll(Guid subscribeID)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var query = from r in ctx.DbContext.GoodsTypes
                            where (r.SubscribeID == subscribeID)
                            orderby r.LastChanged descending
                            select new GoodsTypeDto
                            {
                                // Uses the same column mapping as the paged Fetch. A column added
                                // to the entity has to be added to all three projections as well
                                // as to Insert and Update.
                                ID = r.ID,
                                Name = r.Name,
                                Description = r.Description,
                                Shape = r.Shape,
                                Length = r.Length,
                                Width = r.Width,
                                Height = r.Height,
                                Weight = r.Weight,
                                Color = r.Color,
                                LoadBearingLevel = r.BearingLevel,
                                CaseLevel = r.CaseLevel,
                                CaseType = r.CaseType,
                                InnerNumber = r.InnerNumber,
                                NetWeight = r.NetWeight,
                                BottomOnly = r.BottomOnly,
                                StackCode = r.StackCode,
                                C0Allow = r.C0Allow,
                                C0Support = r.C0Support,
                                C0MaxLayer = r.C0MaxLayer,
                                C0MaxNoSupportRatio = r.C0MaxNoSupportRatio,
                                C1Allow = r.C1Allow,
                                C1Support = r.C1Support,
                                C1MaxLayer = r.C1MaxLayer,
                                C1MaxNoSupportRatio = r.C1MaxNoSupportRatio,
                                C2Allow = r.C2Allow,
                                C2Support = r.C2Support,
                                C2MaxLayer = r.C2MaxLayer,
                                C2MaxNoSupportRatio = r.C2MaxNoSupportRatio,
                                C3Allow = r.C3Allow,
                                C3Support = r.C3Support,
                                C3MaxLayer = r.C3MaxLayer,
                                C3MaxNoSupportRatio = r.C3MaxNoSupportRatio,
                                C4Allow = r.C4Allow,
                                C4Support = r.C4Support,
                                C4MaxLayer = r.C4MaxLayer,
                                C4MaxNoSupportRatio = r.C4MaxNoSupportRatio,
                                C5Allow = r.C5Allow,
                                C5Support = r.C5Support,
                                C5MaxLayer = r.C5MaxLayer,
                                C5MaxNoSupportRatio = r.C5MaxNoSupportRatio,
                                LastChanged = r.LastChanged
                            };

                return query.ToList();
            }
        }

        /// <summary>
        /// Looks up one goods type by ID alone, without a subscriber check. When no row has that ID
        /// it throws DataNotFoundException instead of returning null.
        /// </summary>
        public GoodsTypeDto Fetch(Guid id)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var query = from r in ctx.DbContext.GoodsTypes
                            where (r.ID == id)
                            select new GoodsTypeDto
                            {
                                ID = r.ID,
                                Name = r.Name,
                                Description = r.Description,
                                Shape = r.Shape,
                                Length = r.Length,
                                Width = r.Width,
                                Height = r.Height,
                                Weight = r.Weight,
                                Color = r.Color,
                                LoadBearingLevel = r.BearingLevel,
                                CaseLevel = r.CaseLevel,
                                CaseType = r.CaseType,
                                InnerNumber = r.InnerNumber,
                                NetWeight = r.NetWeight,
                                BottomOnly = r.BottomOnly,
                                StackCode = r.StackCode,
                                C0Allow = r.C0Allow,
                                C0Support = r.C0Support,
                                C0MaxLayer = r.C0MaxLayer,
                                C0MaxNoSupportRatio = r.C0MaxNoSupportRatio,
                                C1Allow = r.C1Allow,
                                C1Support = r.C1Support,
                                C1MaxLayer = r.C1MaxLayer,
                                C1MaxNoSupportRatio = r.C1MaxNoSupportRatio,
                                C2Allow = r.C2Allow,
                                C2Support = r.C2Support,
                                C2MaxLayer = r.C2MaxLayer,
                                C2MaxNoSupportRatio = r.C2MaxNoSupportRatio,
                                C3Allow = r.C3Allow,
                                C3Support = r.C3Support,
                                C3MaxLayer = r.C3MaxLayer,
                                C3MaxNoSupportRatio = r.C3MaxNoSupportRatio,
                                C4Allow = r.C4Allow,
                                C4Support = r.C4Support,
                                C4MaxLayer = r.C4MaxLayer,
                                C4MaxNoSupportRatio = r.C4MaxNoSupportRatio,
                                C5Allow = r.C5Allow,
                                C5Support = r.C5Support,
                                C5MaxLayer = r.C5MaxLayer,
                                C5MaxNoSupportRatio = r.C5MaxNoSupportRatio,
                                LastChanged = r.LastChanged
                            };

                // FirstOrDefault gives null when nothing matches, and the check below turns that
                // null into the exception.
                var result = query.FirstOrDefault();
                if (result == null)
                {
                    throw new DataNotFoundException("GoodsType");
                }

                return result;
            }
        }

        /// <summary>
        /// Reports whether the subscriber already has a goods type with exactly this name. Rows of
        /// other subscribers with the same name do not count. Matching here is equality, not the
        /// substring test used by the name filter.
        /// </summary>
        public bool Exists(string name, Guid subscribeID)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var query = from r in ctx.DbContext.GoodsTypes
                            where r.SubscribeID == subscribeID && r.Name == name
                            select r.Name;

                // Any count above zero gives true, including a count above one when duplicate
                // names already exist.
                var result = query.Count();
                return result > 0;
            }
        }

        /// <summary>
        /// Works like the two-argument Exists but skips the row whose ID is id, so a row that keeps
        /// its own name is not reported as clashing with itself. An id that matches no row makes it
        /// behave exactly like the two-argument form.
        /// </summary>
        public bool Exists(string name, Guid id, Guid subscribeID)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var query = from r in ctx.DbContext.GoodsTypes
                            where r.SubscribeID == subscribeID && r.Name == name && r.ID != id
                            select r.Name;

                var result = query.Count();
                return result > 0;
            }
        }

        /// <summary>
        /// Adds a new row built from every DTO field, including ID, SubscribeID and LastChanged;
        /// the ID comes from the DTO and is not generated here. After saving, the entity's
        /// LastChanged is copied back into the DTO, which gives the value the next Update compares
        /// against.
        /// </summary>
        public void Insert(GoodsTypeDto item)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var obj = new GoodsType()
                {
                    ID = item.ID,
                    Name = item.Name,
                    Description = item.Description,
                    Shape = item.Shape,
                    Length = item.Length,
                    Width = item.Width,
                    Height = item.Height,
                    Weight = item.Weight,
                    Color = item.Color,
                    BearingLevel = item.LoadBearingLevel,
                    CaseLevel = item.CaseLevel,
                    CaseType = item.CaseType,
                    InnerNumber = item.InnerNumber,
                    NetWeight = item.NetWeight,
                    BottomOnly = item.BottomOnly,
                    StackCode = item.StackCode,
                    C0Allow = item.C0Allow,
                    C0Support = item.C0Support,
                    C0MaxLayer = item.C0MaxLayer,
                    C0MaxNoSupportRatio = item.C0MaxNoSupportRatio,
                    C1Allow = item.C1Allow,
                    C1Support = item.C1Support,
                    C1MaxLayer = item.C1MaxLayer,
                    C1MaxNoSupportRatio = item.C1MaxNoSupportRatio,
                    C2Allow = item.C2Allow,
                    C2Support = item.C2Support,
                    C2MaxLayer = item.C2MaxLayer,
                    C2MaxNoSupportRatio = item.C2MaxNoSupportRatio,
                    C3Allow = item.C3Allow,
                    C3Support = item.C3Support,
                    C3MaxLayer = item.C3MaxLayer,
                    C3MaxNoSupportRatio = item.C3MaxNoSupportRatio,
                    C4Allow = item.C4Allow,
                    C4Support = item.C4Support,
                    C4MaxLayer = item.C4MaxLayer,
                    C4MaxNoSupportRatio = item.C4MaxNoSupportRatio,
                    C5Allow = item.C5Allow,
                    C5Support = item.C5Support,
                    C5MaxLayer = item.C5MaxLayer,
                    C5MaxNoSupportRatio = item.C5MaxNoSupportRatio,
                    SubscribeID = item.SubscribeID,
                    LastChanged = item.LastChanged
                };

                // Add only stages the entity, and SaveChanges issues the insert. If SaveChanges
                // fails, the exception reaches the caller before LastChanged is copied back, so
                // the DTO stays as it was.
                ctx.DbContext.GoodsTypes.Add(obj);
                ctx.DbContext.SaveChanges();

                item.LastChanged = obj.LastChanged;
            }
        }

        /// <summary>
        /// Overwrites the editable columns of an existing row. ID, SubscribeID and LastChanged are
        /// never assigned here, so an update cannot move a row to another subscriber.
        /// </summary>
        public void Update(GoodsTypeDto item)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                // The row is loaded as a tracked entity, so the property assignments below are
                // detected and saved by SaveChanges.
                var obj = ctx.DbContext.GoodsTypes.Where(r => r.ID == item.ID).FirstOrDefault();
                if (obj == null)
                {
                    throw new DataNotFoundException("GoodsType");
                }
                // The DTO's LastChanged must match the stored value according to Matches.
                // Otherwise ConcurrencyException is thrown before any field is touched, so a stale
                // copy cannot overwrite a newer save.
                if (obj.LastChanged.Matches(item.LastChanged) == false)
                {
                    throw new ConcurrencyException("GoodsType");
                }

                obj.Name = item.Name;
                obj.Description = item.Description;
                obj.Shape = item.Shape;
                obj.Length = item.Length;
                obj.Width = item.Width;
                obj.Height = item.Height;
                obj.Weight = item.Weight;
                obj.Color = item.Color;
                obj.BearingLevel = item.LoadBearingLevel;
                obj.CaseLevel = item.CaseLevel;
                obj.CaseType = item.CaseType;
                obj.InnerNumber = item.InnerNumber;
                obj.NetWeight = item.NetWeight;
                obj.BottomOnly = item.BottomOnly;
                obj.StackCode = item.StackCode;
                obj.C0Allow = item.C0Allow;
                obj.C0Support = item.C0Support;
                obj.C0MaxLayer = item.C0MaxLayer;
                obj.C0MaxNoSupportRatio = item.C0MaxNoSupportRatio;
                obj.C1Allow = item.C1Allow;
                obj.C1Support = item.C1Support;
                obj.C1MaxLayer = item.C1MaxLayer;
                obj.C1MaxNoSupportRatio = item.C1MaxNoSupportRatio;
                obj.C2Allow = item.C2Allow;
                obj.C2Support = item.C2Support;
                obj.C2MaxLayer = item.C2MaxLayer;
                obj.C2MaxNoSupportRatio = item.C2MaxNoSupportRatio;
                obj.C3Allow = item.C3Allow;
                obj.C3Support = item.C3Support;
                obj.C3MaxLayer = item.C3MaxLayer;
                obj.C3MaxNoSupportRatio = item.C3MaxNoSupportRatio;
                obj.C4Allow = item.C4Allow;
                obj.C4Support = item.C4Support;
                obj.C4MaxLayer = item.C4MaxLayer;
                obj.C4MaxNoSupportRatio = item.C4MaxNoSupportRatio;
                obj.C5Allow = item.C5Allow;
                obj.C5Support = item.C5Support;
                obj.C5MaxLayer = item.C5MaxLayer;
                obj.C5MaxNoSupportRatio = item.C5MaxNoSupportRatio;

                // SaveChanges writes the tracked changes. The entity's LastChanged is then copied
                // back so that the same DTO can pass the check on a further Update.
                ctx.DbContext.SaveChanges();

                item.LastChanged = obj.LastChanged;
            }
        }

        /// <summary>
        /// Removes the row with this ID if one exists. A missing ID is silently ignored, and no
        /// LastChanged check is made before deleting.
        /// </summary>
        public void Delete(Guid id)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var obj = ctx.DbContext.GoodsTypes.Where(r => r.ID == id).FirstOrDefault();
                if (obj != null)
                {
                    ctx.DbContext.GoodsTypes.Remove(obj);
                    ctx.DbContext.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Counts the subscriber's goods types that pass the same optional name filter as the paged
        /// Fetch, so the result equals the number of rows that Fetch pages over. Note that the
        /// parameter order here is the name filter first and the subscriber second, the reverse of
        /// Exists.
        /// </summary>
        public int GetTotalCount(string nameFilter, Guid subscribeID)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var query = from r in ctx.DbContext.GoodsTypes
                            where r.SubscribeID == subscribeID
                            select r;

                // A null or empty filter counts all of the subscriber's rows.
                if (!string.IsNullOrEmpty(nameFilter))
                {
                    query = query.Where(r => r.Name.Contains(nameFilter));
                }

                return query.Count();
            }
        }
    }
}
