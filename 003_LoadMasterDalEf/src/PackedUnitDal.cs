/*
 * Reads and writes packed-unit rows through the Entity Framework BusinessEntities context,
 * translating between the PackedUnit entity and the PackedUnitDto used by callers. Each method
 * except Exists opens its own ObjectContextManager scope from the DalFactory settings, does its
 * work inside it, and lets the using block release the context. Reads project columns into DTOs
 * inside the query. Writes copy DTO fields onto an entity and call SaveChanges. Update treats
 * LastChanged as a concurrency stamp: the DTO must carry the value it was read with, and Insert
 * and Update both hand the saved value back into the DTO for the next call.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using Csla.Data;
using LoadMaster.Dal;

namespace LoadMaster.DalEf
{
    public class PackedUnitDal : IPackedUnitDal
    {
        /// <summary>
        /// Returns every unit of one task at one load stage, sorted by SequenceNumber ascending. An
        /// unknown task or stage gives an empty list, not null.
        /// </summary>
        public List<PackedUnitDto> Fetch(Guid taskRef,int loadStage)
        {
            // GetManager hands out a reference-counted context keyed by the database name. A
            // nested call made while this scope is open reuses the same context, and only the
            // outermost using disposes it.
            using (var obj = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                // ToList runs the query before the using block ends. Returning the bare query
                // would defer execution until the context had been disposed, so enumerating it
                // would fail.
                return (from r in obj.ObjectContext.PackedUnits
                        where r.TaskRef == taskRef && r.LoadStage==loadStage
                        orderby r.SequenceNumber
                        select new PackedUnitDto
                        {
                            // The projection is translated into the SQL select, so only these
                            // columns are read and no tracked entity is created.
                            TaskRef = r.TaskRef,
                            ID = r.ID,
                            Name = r.Name,
                            Description = r.Description,
                            Quantity = r.Quantity,
                            SequenceNumber = r.SequenceNumber,
                            LoadStage = r.LoadStage,
                            OutX = r.OutX,
                            OutY = r.OutY,
                            OutZ = r.OutZ,
                            ContainerName = r.ContainerName,
                            Category = r.Category,
                            ContainerOutX = r.ContainerOutX,
                            ContainerOutY = r.ContainerOutY,
                            ContainerOutZ = r.ContainerOutZ,
                            ContainerWeight = r.ContainerWeight,
                            MaxLoad = r.MaxLoad,
                            InnerX = r.InnerX,
                            InnerY = r.InnerY,
                            InnerZ = r.InnerZ,
                            ExtendSizeX = r.ExtendSizeX,
                            ExtendSizeZ = r.ExtendSizeZ,
                            MaxPackHeight = r.MaxPackHeight,
                            ForkliftWays = r.ForkliftWays,
                            CornerX = r.CornerX,
                            CornerY = r.CornerY,
                            CornerZ = r.CornerZ,
                            DoorX = r.DoorX,
                            DoorY = r.DoorY,
                            HathY = r.HathY,
                            HathZ = r.HathZ,
                            PcID= r.PcID,
                            LastChanged = r.LastChanged
                        }).ToList();
            }
        }

        /// <summary>
        /// Looks up one unit by ID. FirstOrDefault makes a missing ID return null instead of
        /// throwing, so callers must check for null.
        /// </summary>
        public PackedUnitDto Fetch(Guid id)
        {
            using (var obj = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                return (from r in obj.ObjectContext.PackedUnits
                        where r.ID == id
                        select new PackedUnitDto
                        {
                            // This column list matches the staged overload. A field added to
                            // PackedUnitDto has to be added to both projections, to Insert and to
                            // Update.
                            TaskRef = r.TaskRef,
                            ID = r.ID,
                            Name = r.Name,
                            Description = r.Description,
                            Quantity = r.Quantity,
                            SequenceNumber = r.SequenceNumber,
                            LoadStage = r.LoadStage,
                            OutX = r.OutX,
                            OutY = r.OutY,
                            OutZ = r.OutZ,
                            ContainerName = r.ContainerName,
                            Category = r.Category,
                            ContainerOutX = r.ContainerOutX,
                            ContainerOutY = r.ContainerOutY,
                            ContainerOutZ = r.ContainerOutZ,
                            ContainerWeight = r.ContainerWeight,
                            MaxLoad = r.MaxLoad,
                            InnerX = r.InnerX,
                            InnerY = r.InnerY,
                            InnerZ = r.InnerZ,
                            ExtendSizeX = r.ExtendSizeX,
                            ExtendSizeZ = r.ExtendSizeZ,
                            MaxPackHeight = r.MaxPackHeight,
                            ForkliftWays = r.ForkliftWays,
                            CornerX = r.CornerX,
                            CornerY = r.CornerY,
                            CornerZ = r.CornerZ,
                            DoorX = r.DoorX,
                            DoorY = r.DoorY,
                            HathY = r.HathY,
                            HathZ = r.HathZ,
                            PcID = r.PcID,
                            LastChanged = r.LastChanged
                        }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Not use
        /// </summary>
        public bool Exists(Guid id)
        {
            // No query is run, and every id answers false.
            return false;
        }

        /// <summary>
        /// Adds a new row built from the DTO, taking ID and TaskRef as the caller supplies them.
        /// </summary>
        public void Insert(PackedUnitDto item)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                // LastChanged is copied in with the other fields, and the value the entity holds
                // after the save is read back below.
                var data = new PackedUnit
                {
                    TaskRef = item.TaskRef,
                    ID = item.ID,
                    Name = item.Name,
                    Description = item.Description,
                    Quantity = item.Quantity,
                    SequenceNumber = item.SequenceNumber,
                    LoadStage = item.LoadStage,
                    OutX = item.OutX,
                    OutY = item.OutY,
                    OutZ = item.OutZ,
                    ContainerName = item.ContainerName,
                    Category = item.Category,
                    ContainerOutX = item.ContainerOutX,
                    ContainerOutY = item.ContainerOutY,
                    ContainerOutZ = item.ContainerOutZ,
                    ContainerWeight = item.ContainerWeight,
                    MaxLoad = item.MaxLoad,
                    InnerX = item.InnerX,
                    InnerY = item.InnerY,
                    InnerZ = item.InnerZ,
                    ExtendSizeX = item.ExtendSizeX,
                    ExtendSizeZ = item.ExtendSizeZ,
                    MaxPackHeight = item.MaxPackHeight,
                    ForkliftWays = item.ForkliftWays,
                    CornerX = item.CornerX,
                    CornerY = item.CornerY,
                    CornerZ = item.CornerZ,
                    DoorX = item.DoorX,
                    DoorY = item.DoorY,
                    HathY = item.HathY,
                    HathZ = item.HathZ,
                    PcID = item.PcID,
                    LastChanged = item.LastChanged
                };
                // AddToPackedUnits only marks the entity as added. Nothing reaches the database
                // until the SaveChanges that follows.
                ctx.ObjectContext.AddToPackedUnits(data);
                ctx.ObjectContext.SaveChanges();
                // Copies the post-save stamp into the DTO so the same DTO can pass the concurrency
                // check in a later Update.
                item.LastChanged = data.LastChanged;
            }
        }

        /// <summary>
        /// Overwrites an existing unit with the DTO's values, but only if the stored stamp still
        /// matches the one the DTO was read with.
        /// </summary>
        public void Update(PackedUnitDto item)
        {
            using (var obj = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                // The entity is loaded and tracked, so the property assignments below become the
                // changes written at SaveChanges.
                var data = (from r in obj.ObjectContext.PackedUnits
                    where r.ID == item.ID
                    select r).FirstOrDefault();
                // A missing row raises DataNotFoundException, and a stamp mismatch raises
                // ConcurrencyException. Either way nothing is written.
                if (data == null)
                    throw new DataNotFoundException("PackedUnit");
                //检查时间戳
                if (!data.LastChanged.Matches(item.LastChanged))
                    throw new ConcurrencyException("PackedUnit");
                // TaskRef, ID and LastChanged are never assigned here, so the unit keeps its task
                // and key. The stamp is only read back after saving.
                data.Name = item.Name;
                data.Description = item.Description;
                data.Quantity = item.Quantity;
                data.SequenceNumber = item.SequenceNumber;
                data.LoadStage = item.LoadStage;
                data.OutX = item.OutX;
                data.OutY = item.OutY;
                data.OutZ = item.OutZ;
                data.ContainerName = item.ContainerName;
                data.Category = item.Category;
                data.ContainerOutX = item.ContainerOutX;
                data.ContainerOutY = item.ContainerOutY;
                data.ContainerOutZ = item.ContainerOutZ;
                data.ContainerWeight = item.ContainerWeight;
                data.MaxLoad = item.MaxLoad;
                data.InnerX = item.InnerX;
                data.InnerY = item.InnerY;
                data.InnerZ = item.InnerZ;
                data.ExtendSizeX = item.ExtendSizeX;
                data.ExtendSizeZ = item.ExtendSizeZ;
                data.MaxPackHeight = item.MaxPackHeight;
                data.ForkliftWays = item.ForkliftWays;
                data.CornerX = item.CornerX;
                data.CornerY = item.CornerY;
                data.CornerZ = item.CornerZ;
                data.DoorX = item.DoorX;
                data.DoorY = item.DoorY;
                data.HathY = item.HathY;
                data.HathZ = item.HathZ;
                data.PcID = item.PcID;
                // SaveChanges returns the number of entries it wrote. Zero is treated as a failed
                // update and raised as UpdateFailureException.
                if (obj.ObjectContext.SaveChanges() == 0)
                    throw new UpdateFailureException("PackedUnit");
                // Hands the post-save stamp back to the caller, who needs it for any further
                // Update of this unit.
                item.LastChanged = data.LastChanged;
            }
        }

        /// <summary>
        /// Removes the unit with this ID. An ID with no row is skipped without error, so a second
        /// delete of the same ID does nothing.
        /// </summary>
        public void Delete(Guid id)
        {
            using (var obj = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                var data = (from r in obj.ObjectContext.PackedUnits
                    where r.ID == id
                    select r).FirstOrDefault();
                if (data != null)
                {
                    // DeleteObject only marks the tracked entity. The row is removed by the
                    // SaveChanges on the next line.
                    obj.ObjectContext.PackedUnits.DeleteObject(data);
                    obj.ObjectContext.SaveChanges();
                }
            }
        }
    }
}
