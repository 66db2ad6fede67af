/*
 * Reads and writes container type rows of the BusinessEntities context, mapping each entity to a
 * ContainerTypeDto and back. Every method opens its own DbContextManager for the
 * DalFactory.BusinessEntityStr connection name, so when an outer manager for that name is already
 * open the calls share its context. Reads are scoped by SubscribeID, except Fetch(Guid), Update
 * and Delete, which find a row by ID alone. Insert and Update copy LastChanged back into the
 * caller's DTO, and Update compares it first so a stale DTO is refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.DataAccess;
using Csla.Data;
using Csla.Data.EF6;
using System.Data.SqlClient;
using System.Data.Entity.Validation;
using LoadMaster.Identity;

namespace LoadMaster.DalEf
{
    public class ContainerTypeDal : IContainerTypeDal
    {
        /// <summary>
        /// Returns the subscriber's rows whose Name equals any entry of names, sorted by name;
        /// names.Contains is translated into a SQL IN list, so the database does the matching.
        /// </summary>
        public List<ContainerTypeDto> FetchList(string[] names, Guid subscibeID)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                return (from cont in ctx.DbContext.ContainerTypes
                        where cont.SubscribeID == subscibeID && names.Contains(cont.Name)
                        orderby cont.Name
                        select new ContainerTypeDto
                        {
                            // Entity MaxLoad and MaxPackY land in DTO Maxload and MaxPackHeight;
                            // the other fields keep their names, and SubscribeID is not copied
                            // into the DTO.
                            Id = cont.ID,
                            Name = cont.Name,
                            Description = cont.Description,
                            Type = cont.Type,
                            OutX = cont.OutX,
                            OutY = cont.OutY,
                            OutZ = cont.OutZ,
                            Weight = cont.Weight,
                            Maxload = cont.MaxLoad,
                            InnerX = cont.InnerX,
                            InnerY = cont.InnerY,
                            InnerZ = cont.InnerZ,
                            DoorX = cont.DoorX,
                            DoorY = cont.DoorY,
                            CuboidX = cont.CuboidX,
                            CuboidY = cont.CuboidY,
                            CuboidZ = cont.CuboidZ,
                            ForkliftWays = cont.ForkliftWays,
                            ExtendX = cont.ExtendX,
                            ExtendZ = cont.ExtendZ,
                            MaxPackHeight = cont.MaxPackY,
                            HathY = cont.HathY,
                            HathZ = cont.HathZ,
                            LastChanged = cont.LastChanged
                        }).ToList();
            }
        }

        /// <summary>
        /// Returns every row of one subscriber ordered by Name, with no name filter and no paging.
        /// </summary>
        public List<ContainerTypeDto> FetchList(Guid subscribeID)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                return (from cont in ctx.DbContext.ContainerTypes
                        where cont.SubscribeID == subscribeID
                        orderby cont.Name
                        select new ContainerTypeDto
                        {
                            Id = cont.ID,
                            Name = cont.Name,
                            Description = cont.Description,
                            Type = cont.Type,
                            OutX = cont.OutX,
                            OutY = cont.OutY,
                            OutZ = cont.OutZ,
                            Weight = cont.Weight,
                            Maxload = cont.MaxLoad,
                            InnerX = cont.InnerX,
                            InnerY = cont.InnerY,
                            InnerZ = cont.InnerZ,
                            DoorX = cont.DoorX,
                            DoorY = cont.DoorY,
                            CuboidX = cont.CuboidX,
                            CuboidY = cont.CuboidY,
                            CuboidZ = cont.CuboidZ,
                            ForkliftWays = cont.ForkliftWays,
                            ExtendX = cont.ExtendX,
                            ExtendZ = cont.ExtendZ,
                            MaxPackHeight = cont.MaxPackY,
                            HathY = cont.HathY,
                            HathZ = cont.HathZ,
                            LastChanged = cont.LastChanged
                        }).ToList();
            }
        }

        /// <summary>
        /// Returns one page of the subscriber's rows ordered by Name, optionally narrowed to names
        /// containing nameFilter; the query stays an IQueryable until ToList, so filtering,
        /// counting and paging all run in the database.
        /// </summary>
        public List<ContainerTypeDto> FetchList(Guid subscribeID, string nameFilter, int currentPage, int pageSize)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var q = from cont in ctx.DbContext.ContainerTypes
                        where cont.SubscribeID == subscribeID
                        orderby cont.Name
                        select new ContainerTypeDto
                        {
                            Id = cont.ID,
                            Name = cont.Name,
                            Description = cont.Description,
                            Type = cont.Type,
                            OutX = cont.OutX,
                            OutY = cont.OutY,
                            OutZ = cont.OutZ,
                            Weight = cont.Weight,
                            Maxload = cont.MaxLoad,
                            InnerX = cont.InnerX,
                            InnerY = cont.InnerY,
                            InnerZ = cont.InnerZ,
                            DoorX = cont.DoorX,
                            DoorY = cont.DoorY,
                            CuboidX = cont.CuboidX,
                            CuboidY = cont.CuboidY,
                            CuboidZ = cont.CuboidZ,
                            ForkliftWays = cont.ForkliftWays,
                            ExtendX = cont.ExtendX,
                            ExtendZ = cont.ExtendZ,
                            MaxPackHeight = cont.MaxPackY,
                            HathZ = cont.HathZ,
                            HathY = cont.HathY,
                            LastChanged = cont.LastChanged
                        };

                // A null or empty nameFilter keeps all rows; otherwise Contains becomes a
                // substring match in SQL on the projected Name.
                if (!string.IsNullOrEmpty(nameFilter))
                {
                    q = q.Where(r => r.Name.Contains(nameFilter));
                }

                // Ceiling division: 25 rows with pageSize 10 gives (25 + 9) / 10 = 3 pages.
                // pageSize must be greater than zero here. This Count is a separate round trip
                // from the page fetch below.
                int pageCount = (q.Count() + pageSize - 1) / pageSize;
                // A page past the end falls back to the last page: with 3 pages, currentPage 5
                // becomes 2, so Skip(20).Take(10) returns rows 21 to 25.
                currentPage = Math.Min(currentPage, pageCount - 1);
                // With no matching rows pageCount is 0 and the line above yields -1; this check
                // also catches a negative currentPage, so both cases read page 0.
                if (currentPage < 0)
                    currentPage = 0;
                q = q.Skip(currentPage * pageSize).Take(pageSize);
                return q.ToList();
            }
        }

        /// <summary>
        /// Looks a row up by exact name within one subscriber; the query has no ordering, so if
        /// several rows share the name, whichever the database returns first is used.
        /// </summary>
        public ContainerTypeDto Fetch(string name, Guid subscibeID)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var item = (from cont in ctx.DbContext.ContainerTypes
                            where cont.SubscribeID == subscibeID && cont.Name == name
                            select new ContainerTypeDto
                            {
                                Id = cont.ID,
                                Name = cont.Name,
                                Description = cont.Description,
                                Type = cont.Type,
                                OutX = cont.OutX,
                                OutY = cont.OutY,
                                OutZ = cont.OutZ,
                                Weight = cont.Weight,
                                Maxload = cont.MaxLoad,
                                InnerX = cont.InnerX,
                                InnerY = cont.InnerY,
                                InnerZ = cont.InnerZ,
                                DoorX = cont.DoorX,
                                DoorY = cont.DoorY,
                                CuboidX = cont.CuboidX,
                                CuboidY = cont.CuboidY,
                                CuboidZ = cont.CuboidZ,
                                ForkliftWays = cont.ForkliftWays,
                                ExtendX = cont.ExtendX,
                                ExtendZ = cont.ExtendZ,
                                MaxPackHeight = cont.MaxPackY,
                                HathY = cont.HathY,
                                HathZ = cont.HathZ,
                                LastChanged = cont.LastChanged
                            }).FirstOrDefault();

                // A missing row is reported as DataNotFoundException instead of null, so callers
                // get either a DTO or an exception.
                if (item == null)
                {
                    throw new DataNotFoundException("ContainerType");
                }
                return item;
            }
        }

        /// <summary>
        /// Looks a row up by primary key with no subscriber check; a missing row throws the same
        /// way as the name lookup.
        /// </summary>
        public ContainerTypeDto Fetch(Guid id)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var item = (from cont in ctx.DbContext.ContainerTypes
                            where cont.ID == id
                            select new ContainerTypeDto
                            {
                                Id = cont.ID,
                                Name = cont.Name,
                                Description = cont.Description,
                                Type = cont.Type,
                                OutX = cont.OutX,
                                OutY = cont.OutY,
                                OutZ = cont.OutZ,
                                Weight = cont.Weight,
                                Maxload = cont.MaxLoad,
                                InnerX = cont.InnerX,
                                InnerY = cont.InnerY,
                                InnerZ = cont.InnerZ,
                                DoorX = cont.DoorX,
                                DoorY = cont.DoorY,
                                CuboidX = cont.CuboidX,
                                CuboidY = cont.CuboidY,
                                CuboidZ = cont.CuboidZ,
                                ForkliftWays = cont.ForkliftWays,
                                ExtendX = cont.ExtendX,
                                ExtendZ = cont.ExtendZ,
                                MaxPackHeight = cont.MaxPackY,
                                HathY = cont.HathY,
                                HathZ = cont.HathZ,
                                LastChanged = cont.LastChanged
                            }).FirstOrDefault();

                if (item == null)
                {
                    throw new DataNotFoundException("ContainerType");
                }
                return item;
            }
        }

        /// <summary>
        /// True when the subscriber already has a row with exactly this name; only a count is read,
        /// and no entity is materialized.
        /// </summary>
        public bool Exists(string name, Guid subscribeID)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                return (from cont in ctx.DbContext.ContainerTypes
                        where cont.SubscribeID == subscribeID && cont.Name == name
                        select cont.Name).Count() > 0;
            }
        }

        /// <summary>
        /// Same name test, but ignoring the row whose ID equals id, so a row keeping its own
        /// current name does not count as a clash with itself.
        /// </summary>
        public bool Exists(string name, Guid id, Guid subscribeID)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                return (from cont in ctx.DbContext.ContainerTypes
                        where cont.SubscribeID == subscribeID && cont.Name == name && cont.ID != id
                        select cont.Name).Count() > 0;
            }
        }

        /// <summary>
        /// Adds a new row from the DTO, keeping the caller's Id and SubscribeID exactly as given.
        /// </summary>
        public void Insert(ContainerTypeDto item)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {

                var itemDb = new ContainerType
                {
                    ID = item.Id,
                    Name = item.Name,
                    Description = item.Description,
                    Type = item.Type ,
                    OutX = item.OutX ,
                    OutY = item.OutY ,
                    OutZ = item.OutZ ,
                    Weight = item.Weight ,
                    MaxLoad = item.Maxload ,
                    InnerX = item.InnerX ,
                    InnerY = item.InnerY ,
                    InnerZ = item.InnerZ ,
                    DoorX = item.DoorX ,
                    DoorY = item.DoorY ,
                    CuboidX = item.CuboidX ,
                    CuboidY = item.CuboidY ,
                    CuboidZ = item.CuboidZ ,
                    ForkliftWays = item.ForkliftWays ,
                    ExtendZ = item.ExtendZ ,
                    ExtendX = item.ExtendX ,
                    MaxPackY = item.MaxPackHeight ,
                    HathZ = item.HathZ ,
                    HathY = item.HathY ,
                    LastChanged = item.LastChanged,
                    SubscribeID = item.SubscribeID
                };
                ctx.DbContext.ContainerTypes.Add(itemDb);
                // There is no catch here, so validation or database errors raised by SaveChanges
                // reach the caller.
                ctx.DbContext.SaveChanges();
                // After the save the entity's LastChanged is copied into the DTO, so a later
                // Update from this DTO compares against the value the save left on the entity.
                item.LastChanged = itemDb.LastChanged;
            }
        }

        /// <summary>
        /// Overwrites the stored row with the DTO's values, finding it by Id.
        /// </summary>
        public void Update(ContainerTypeDto item)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var itemDb = (from cont in ctx.DbContext.ContainerTypes
                              where cont.ID == item.Id
                              select cont).FirstOrDefault();
                // The row is loaded and tracked first, so its stored LastChanged can be compared
                // and only the properties assigned below are changed.
                if (itemDb == null)
                {
                    throw new DataNotFoundException("ContainerType");
                }
                // Optimistic check: if Matches reports the stored LastChanged differs from the
                // DTO's, ConcurrencyException is thrown before any property is touched, and
                // nothing is saved.
                if (!itemDb.LastChanged.Matches(item.LastChanged))
                {
                    throw new ConcurrencyException("ContainerType");
                }

                // ID, SubscribeID and LastChanged are not assigned, so an update cannot move a row
                // to another subscriber or set its own stamp.
                itemDb.Name = item.Name;
                itemDb.Description = item.Description;
                itemDb.Type = item.Type;
                itemDb.OutX = item.OutX;
                itemDb.OutY = item.OutY;
                itemDb.OutZ = item.OutZ;
                itemDb.Weight = item.Weight;
                itemDb.MaxLoad = item.Maxload;
                itemDb.InnerX = item.InnerX;
                itemDb.InnerY = item.InnerY;
                itemDb.InnerZ = item.InnerZ;
                itemDb.DoorX = item.DoorX;
                itemDb.DoorY = item.DoorY;
                itemDb.CuboidX = item.CuboidX;
                itemDb.CuboidY = item.CuboidY;
                itemDb.CuboidZ = item.CuboidZ;
                itemDb.ForkliftWays = item.ForkliftWays;
                itemDb.ExtendZ = item.ExtendZ;
                itemDb.ExtendX = item.ExtendX;
                itemDb.MaxPackY = item.MaxPackHeight;
                itemDb.HathY = item.HathY;
                itemDb.HathZ = item.HathZ;

                ctx.DbContext.SaveChanges();
                // Hands the entity's post-save LastChanged back, so the DTO carries the current
                // value for any later save.
                item.LastChanged = itemDb.LastChanged;
            }
        }

        /// <summary>
        /// Deletes by primary key; Single throws InvalidOperationException when no row, or more
        /// than one row, has this ID.
        /// </summary>
        public void Delete(Guid id)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var item = ctx.DbContext.ContainerTypes
                    .Single(r => r.ID == id);
                if (item != null)
                {
                    ctx.DbContext.ContainerTypes.Remove(item);
                    ctx.DbContext.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Counts the subscriber's rows with the same optional name filter as the paged FetchList,
        /// so both agree on how many rows match.
        /// </summary>
        public int GetTotalCount(string nameFilter, Guid subscribeID)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var q = ctx.DbContext.ContainerTypes
                    .Where(r => r.SubscribeID == subscribeID);
                if (!string.IsNullOrEmpty(nameFilter))
                {
                    q = q.Where(r => r.Name.Contains(nameFilter));
                }
                return q.Count();
            }
        }
    }
}
