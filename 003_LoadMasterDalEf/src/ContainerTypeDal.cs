/*
 * Reads and writes container type rows in the ContainerTypes set, scoped by subscription ID, and
 * maps between ContainerType entities and ContainerTypeDto objects. Each method gets a
 * BusinessEntities context through ObjectContextManager and releases it at the end of its using
 * block. The list fetches order by Name. The paged fetch pairs with GetTotalCount, which applies
 * the same subscription and name filter. Insert and Update copy the entity's LastChanged back onto
 * the DTO, and Update compares LastChanged before writing to detect concurrent edits. Several
 * columns map under different names, such as DoorWidth to DoorX.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.Dal;
using Csla.Data;
using Csla.Core;

namespace LoadMaster.DalEf
{
    public class ContainerTypeDal : IContainerTypeDal
    {

        /// <summary>
        /// Returns only the subscription's rows whose Name appears in names, ordered by Name. The
        /// query provider turns names.Contains into a membership test run on the server, so an
        /// empty list yields an empty result. The returned DTOs do not carry SubscribeID, because
        /// the projection never sets it.
        /// </summary>
        public List<ContainerTypeDto> FetchList(MobileList<string> names, Guid subscibeID)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                List<ContainerTypeDto> dtoList = (from r in ctx.ObjectContext.ContainerTypes
                                                  where r.SubscribeID == subscibeID && names.Contains(r.Name)
                                                  orderby r.Name
                                                  select new ContainerTypeDto
                                                      {
                                                          // The projection runs inside the query, so only the
                                                          // mapped columns are read. Note the renames:
                                                          // DoorWidth and DoorHeight become DoorX and DoorY,
                                                          // ExtendSizeWidthwize and ExtendSizeLengthwize
                                                          // become ExtendSizeXwize and ExtendSizeZwize, and
                                                          // HathLength and HathHeight become HathpaceLength
                                                          // and HathpaceHeight.
                                                          Id = r.ID,
                                                          Name = r.Name,
                                                          Description = r.Description,
                                                          Type = r.Type,
                                                          OutX = r.OutX,
                                                          OutY = r.OutY,
                                                          OutZ = r.OutZ,
                                                          Weight = r.Weight,
                                                          Maxload = r.MaxLoad,
                                                          InnerX = r.InnerX,
                                                          InnerY = r.InnerY,
                                                          InnerZ = r.InnerZ,
                                                          DoorX = r.DoorWidth,
                                                          DoorY = r.DoorHeight,
                                                          CornerCuboidXSize = r.CornerCuboidXSize,
                                                          CornerCuboidYSize = r.CornerCuboidYSize,
                                                          CornerCuboidZSize = r.CornerCuboidZSize,
                                                          ForkliftWays = r.ForkliftWays,
                                                          ExtendSizeXwize = r.ExtendSizeWidthwize,
                                                          ExtendSizeZwize = r.ExtendSizeLengthwize,
                                                          MaxPackHeight = r.MaxPackHeight,
                                                          HathpaceHeight = r.HathHeight,
                                                          HathpaceLength = r.HathLength,
                                                          LastChanged = r.LastChanged
                                                      }).ToList();
                // ToList has already run the query, so the list is filled before the using block
                // releases the context.
                return dtoList;
            }
        }

        /// <summary>
        /// Uses the same projection as the name-list overload, without the name filter. It returns
        /// every container type of the subscription, ordered by Name.
        /// </summary>
        public List<ContainerTypeDto> FetchList(Guid subscribeID)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                List<ContainerTypeDto> dtoList = (from r in ctx.ObjectContext.ContainerTypes
                                                  where r.SubscribeID == subscribeID
                                                  orderby r.Name
                                                  select new ContainerTypeDto
                                                  {
                                                      Id = r.ID,
                                                      Name = r.Name,
                                                      Description = r.Description,
                                                      Type = r.Type,
                                                      OutX = r.OutX,
                                                      OutY = r.OutY,
                                                      OutZ = r.OutZ,
                                                      Weight = r.Weight,
                                                      Maxload = r.MaxLoad,
                                                      InnerX = r.InnerX,
                                                      InnerY = r.InnerY,
                                                      InnerZ = r.InnerZ,
                                                      DoorX = r.DoorWidth,
                                                      DoorY = r.DoorHeight,
                                                      CornerCuboidXSize = r.CornerCuboidXSize,
                                                      CornerCuboidYSize = r.CornerCuboidYSize,
                                                      CornerCuboidZSize = r.CornerCuboidZSize,
                                                      ForkliftWays = r.ForkliftWays,
                                                      ExtendSizeXwize = r.ExtendSizeWidthwize,
                                                      ExtendSizeZwize = r.ExtendSizeLengthwize,
                                                      MaxPackHeight = r.MaxPackHeight,
                                                      HathpaceHeight = r.HathHeight,
                                                      HathpaceLength = r.HathLength,
                                                      LastChanged = r.LastChanged
                                                  }).ToList();
                return dtoList;
            }
        }

        /// <summary>
        /// Returns one zero-based page of the subscription's container types, ordered by Name and
        /// optionally narrowed to names containing nameFilter. A currentPage past the end is
        /// clamped to the last page, or to page 0 when nothing matches.
        /// </summary>
        public List<ContainerTypeDto> FetchList(Guid subscribeID , string nameFilter, int currentPage, int pageSize)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                // The query stays deferred. The filter, Count and Skip/Take below are composed
                // onto it, and Count and the final ToList each run as a separate database query.
                var query = (from r in ctx.ObjectContext.ContainerTypes
                                                  where r.SubscribeID == subscribeID
                                                  orderby r.Name
                                                  select new ContainerTypeDto
                                                  {
                                                      Id = r.ID,
                                                      Name = r.Name,
                                                      Description = r.Description,
                                                      Type = r.Type,
                                                      OutX = r.OutX,
                                                      OutY = r.OutY,
                                                      OutZ = r.OutZ,
                                                      Weight = r.Weight,
                                                      Maxload = r.MaxLoad,
                                                      InnerX = r.InnerX,
                                                      InnerY = r.InnerY,
                                                      InnerZ = r.InnerZ,
                                                      DoorX = r.DoorWidth,
                                                      DoorY = r.DoorHeight,
                                                      CornerCuboidXSize = r.CornerCuboidXSize,
                                                      CornerCuboidYSize = r.CornerCuboidYSize,
                                                      CornerCuboidZSize = r.CornerCuboidZSize,
                                                      ForkliftWays = r.ForkliftWays,
                                                      ExtendSizeXwize = r.ExtendSizeWidthwize,
                                                      ExtendSizeZwize = r.ExtendSizeLengthwize,
                                                      MaxPackHeight = r.MaxPackHeight,
                                                      HathpaceLength = r.HathLength,
                                                      HathpaceHeight = r.HathHeight,
                                                      LastChanged = r.LastChanged
                                                  });

                // A null or empty nameFilter means no filtering. Otherwise Contains matches a
                // substring of the DTO Name, which the provider maps back to the entity's Name
                // column.
                if (!string.IsNullOrEmpty(nameFilter))
                {
                    query = query.Where(r => r.Name.Contains(nameFilter));
                }


                // Ceiling division: 25 matching rows with pageSize 10 give (25 + 9) / 10 = 3
                // pages. pageSize must be nonzero because it is the divisor.
                int pageCount = (query.Count() + pageSize - 1) / pageSize;
                // Clamps to the last page index. With 3 pages, a request for page 5 becomes 2, so
                // Skip(20).Take(10) returns the last 5 rows.
                currentPage = Math.Min(currentPage, pageCount - 1);
                // With no matching rows pageCount is 0 and the Min above gives -1, so this reset
                // to 0 yields an empty page. It also catches a negative currentPage passed in.
                if (currentPage < 0)
                {
                    currentPage = 0;
                }
                // Skip depends on the orderby in the query, because LINQ to Entities only accepts
                // Skip on an ordered source.
                query = query.Skip(currentPage * pageSize).Take(pageSize);

                return query.ToList();

            }
        }

        /// <summary>
        /// Looks up a row by name within a subscription. If names repeat, FirstOrDefault takes one
        /// match, and a missing row raises DataNotFoundException instead of returning null.
        /// </summary>
        public ContainerTypeDto Fetch(string name, Guid subscibeID)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                var dto = ctx.ObjectContext.ContainerTypes.Where(r => r.SubscribeID == subscibeID && r.Name == name).Select(r => new ContainerTypeDto
                {
                    Id = r.ID,
                    Name = r.Name,
                    Description = r.Description,
                    Type = r.Type,
                    OutX = r.OutX,
                    OutY = r.OutY,
                    OutZ = r.OutZ,
                    Weight = r.Weight,
                    Maxload = r.MaxLoad,
                    InnerX = r.InnerX,
                    InnerY = r.InnerY,
                    InnerZ = r.InnerZ,
                    DoorX = r.DoorWidth,
                    DoorY = r.DoorHeight,
                    CornerCuboidXSize = r.CornerCuboidXSize,
                    CornerCuboidYSize = r.CornerCuboidYSize,
                    CornerCuboidZSize = r.CornerCuboidZSize,
                    ForkliftWays = r.ForkliftWays,
                    ExtendSizeXwize = r.ExtendSizeWidthwize,
                    ExtendSizeZwize = r.ExtendSizeLengthwize,
                    MaxPackHeight = r.MaxPackHeight,
                    HathpaceHeight = r.HathHeight,
                    HathpaceLength = r.HathLength,
                    LastChanged = r.LastChanged
                }).FirstOrDefault();
                if (dto == null)
                {
                    throw new DataNotFoundException("ContainerType");
                }
                return dto;

            }
        }

        /// <summary>
        /// Looks up by primary key regardless of subscription. A missing id raises
        /// DataNotFoundException.
        /// </summary>
        public ContainerTypeDto Fetch(Guid id)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                var dto = ctx.ObjectContext.ContainerTypes.Where(r => r.ID == id).Select(r => new ContainerTypeDto
                {
                    Id = r.ID,
                    Name = r.Name,
                    Description = r.Description,
                    Type = r.Type,
                    OutX = r.OutX,
                    OutY = r.OutY,
                    OutZ = r.OutZ,
                    Weight = r.Weight,
                    Maxload = r.MaxLoad,
                    InnerX = r.InnerX,
                    InnerY = r.InnerY,
                    InnerZ = r.InnerZ,
                    DoorX = r.DoorWidth,
                    DoorY = r.DoorHeight,
                    CornerCuboidXSize = r.CornerCuboidXSize,
                    CornerCuboidYSize = r.CornerCuboidYSize,
                    CornerCuboidZSize = r.CornerCuboidZSize,
                    ForkliftWays = r.ForkliftWays,
                    ExtendSizeXwize = r.ExtendSizeWidthwize,
                    ExtendSizeZwize = r.ExtendSizeLengthwize,
                    MaxPackHeight = r.MaxPackHeight,
                    HathpaceHeight = r.HathHeight,
                    HathpaceLength = r.HathLength,
                    LastChanged = r.LastChanged
                }).FirstOrDefault();


                if (dto == null)
                {
                    throw new DataNotFoundException("ContainerType");
                }
                return dto;
            }
        }

        public bool Exists(string name, Guid subscribeID)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                // Only the Name column is selected, and the Count below runs on the server.
                var result = ctx.ObjectContext.ContainerTypes.Where(r => r.SubscribeID == subscribeID && r.Name == name).Select(r => r.Name);
                return result.Count() > 0;

            }

        }



        /// <summary>
        /// Same check as the overload above, but the row with the given id is ignored. A row that
        /// keeps its own name therefore does not count as a duplicate of itself.
        /// </summary>
        public bool Exists(string name, Guid id, Guid subscribeID)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                var result = ctx.ObjectContext.ContainerTypes.Where(r => r.SubscribeID == subscribeID && r.Name == name && r.ID != id).Select(r => r.Name);
                return result.Count() > 0;

            }
        }



        public void Insert(ContainerTypeDto item)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                // Every DTO field is copied, including the Id and SubscribeID supplied by the
                // caller; no key is generated here.
                var newItem = new ContainerType
                    {
                        ID = item.Id,
                        Name = item.Name,
                        Description = item.Description,
                        Type = item.Type,
                        OutX = item.OutX,
                        OutY = item.OutY,
                        OutZ = item.OutZ,
                        Weight = item.Weight,
                        MaxLoad = item.Maxload,
                        InnerX = item.InnerX,
                        InnerY = item.InnerY,
                        InnerZ = item.InnerZ,
                        DoorWidth = item.DoorX,
                        DoorHeight = item.DoorY,
                        CornerCuboidXSize = item.CornerCuboidXSize,
                        CornerCuboidYSize = item.CornerCuboidYSize,
                        CornerCuboidZSize = item.CornerCuboidZSize,
                        ForkliftWays = item.ForkliftWays,
                        ExtendSizeLengthwize = item.ExtendSizeZwize,
                        ExtendSizeWidthwize = item.ExtendSizeXwize,
                        MaxPackHeight = item.MaxPackHeight,
                        HathLength = item.HathpaceLength,
                        HathHeight = item.HathpaceHeight,
                        LastChanged = item.LastChanged,
                        SubscribeID = item.SubscribeID
                    };
                ctx.ObjectContext.AddToContainerTypes(newItem);
                // SaveChanges writes the new row immediately within this context.
                ctx.ObjectContext.SaveChanges();
                // Copies the LastChanged value the entity holds after saving back onto the DTO, so
                // a later Update compares against it.
                item.LastChanged = newItem.LastChanged;
            }
        }

        public void Update(ContainerTypeDto item)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                // Update loads the row by Id, checks for a concurrent change, then overwrites the
                // editable columns. Id, SubscribeID and LastChanged are never copied from the DTO.
                var existingItem = ctx.ObjectContext.ContainerTypes.Where(r => r.ID == item.Id).FirstOrDefault();
                if (existingItem == null)
                {
                    // A row that is gone since the DTO was read surfaces here as
                    // DataNotFoundException.
                    throw new DataNotFoundException("ContainerType");
                }
                else if (!existingItem.LastChanged.Matches(item.LastChanged))
                {
                    // Raised when Matches reports that the stored LastChanged does not agree with
                    // the DTO's. No column is assigned and nothing is saved.
                    throw new ConcurrencyException("ContainerType");
                }
                else
                {
                    // Field mapping mirrors Insert, with the same renamed columns, such as
                    // ExtendSizeZwize to ExtendSizeLengthwize.
                    existingItem.Name = item.Name;
                    existingItem.Description = item.Description;
                    existingItem.Type = item.Type;
                    existingItem.OutX = item.OutX;
                    existingItem.OutY = item.OutY;
                    existingItem.OutZ = item.OutZ;
                    existingItem.Weight = item.Weight;
                    existingItem.MaxLoad = item.Maxload;
                    existingItem.InnerX = item.InnerX;
                    existingItem.InnerY = item.InnerY;
                    existingItem.InnerZ = item.InnerZ;
                    existingItem.DoorWidth = item.DoorX;
                    existingItem.DoorHeight = item.DoorY;
                    existingItem.CornerCuboidXSize = item.CornerCuboidXSize;
                    existingItem.CornerCuboidYSize = item.CornerCuboidYSize;
                    existingItem.CornerCuboidZSize = item.CornerCuboidZSize;
                    existingItem.ForkliftWays = item.ForkliftWays;
                    existingItem.ExtendSizeLengthwize = item.ExtendSizeZwize;
                    existingItem.ExtendSizeWidthwize = item.ExtendSizeXwize;
                    existingItem.MaxPackHeight = item.MaxPackHeight;
                    existingItem.HathHeight = item.HathpaceHeight;
                    existingItem.HathLength = item.HathpaceLength;
                    // SaveChanges returns the number of entries written. A result of 0 means
                    // nothing was persisted and is reported as UpdateFailureException.
                    if (ctx.ObjectContext.SaveChanges() == 0)
                    {
                        throw new UpdateFailureException("ContainerType");
                    }
                    // Hands the LastChanged value the entity holds after saving back to the
                    // caller, as Insert does.
                    item.LastChanged = existingItem.LastChanged;
                }


            }
        }

        public void Delete(Guid id)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                // Single throws when no row, or more than one row, has this id, so a missing id
                // ends here with an exception.
                var existingItem = ctx.ObjectContext.ContainerTypes.Single(r => r.ID == id);
                if (existingItem != null)
                {
                    ctx.ObjectContext.ContainerTypes.DeleteObject(existingItem);
                    ctx.ObjectContext.SaveChanges();
                }

            }
        }

        /// <summary>
        /// Counts the rows that the paged FetchList divides into pages, using the same subscription
        /// scope and name-substring filter; the two filters must stay in step.
        /// </summary>
        public int GetTotalCount(string nameFilter, Guid subscribeID)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                var query = ctx.ObjectContext.ContainerTypes.Where(r => r.SubscribeID == subscribeID);
                if (!string.IsNullOrEmpty(nameFilter))
                {
                    query = query.Where(r => r.Name.Contains(nameFilter));
                }


                return query.Count();

            }
        }


    }
}
