/*
 * Reads and writes packed-unit rows for the EF6 `BusinessEntities` context and maps each row field
 * by field to and from `PackedUnitDto`. Every method gets its context from CSLA's
 * `DbContextManager` under the name `DalFactory.BusinessEntityStr` and releases it at the end of
 * its `using` block. `LastChanged` acts as the concurrency token. `Fetch`, `Insert` and `Update`
 * leave the current value on the DTO, and `Update` refuses to write when the DTO's value no longer
 * matches the stored one. So a unit must be fetched or inserted before it can be updated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Csla;
using Csla.Data.EF6;
using LoadMaster.DataAccess;

namespace LoadMaster.DalEf
{
  public class PackedUnitDal : IPackedUnitDal
  {
    /// <summary>
    /// Returns the units of one task at one load stage, ordered by `SequenceNumber`, or an empty
    /// list when none match. The projection into `PackedUnitDto` runs inside the query, so only the
    /// listed columns are read and no entity objects are created.
    /// </summary>
    public List<PackedUnitDto> Fetch(Guid taskRef, int loadStage)
    {
      // `ToList` must run inside this block, because disposing the manager can dispose the shared
      // context, and a query enumerated after that would fail.
      using (var ctxManager = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
      {
        return ctxManager.DbContext.PackedUnits
          .Where(r => r.TaskRef == taskRef && r.LoadStage == loadStage)
          .OrderBy(r => r.SequenceNumber)
          .Select(r => new PackedUnitDto
          {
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
          })
          .ToList();
      }
    }

    /// <summary>
    /// Returns null when no unit has this ID.
    /// </summary>
    public PackedUnitDto Fetch(Guid id)
    {
      using (var ctxManager = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
      {
        // `FirstOrDefault` takes the first row with this ID without checking for a second one.
        return ctxManager.DbContext.PackedUnits
          .Where(r => r.ID == id)
          .Select(r => new PackedUnitDto
          {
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
          })
          .FirstOrDefault();
      }
    }

    /// <summary>
    /// `SingleOrDefault` loads the whole entity to test for existence, and it throws
    /// `InvalidOperationException` if two rows share the ID.
    /// </summary>
    public bool Exists(Guid id)
    {
      using (var ctxManager = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
      {
        return ctxManager.DbContext.PackedUnits.SingleOrDefault(r => r.ID.Equals(id)) != null;
      }
    }

    /// <summary>
    /// Copies every DTO field onto a new entity, including `TaskRef`, `ID` and the DTO's own
    /// `LastChanged`, then saves it at once.
    /// </summary>
    public void Insert(PackedUnitDto item)
    {
      using (var ctxManager = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
      {
        var entity = new PackedUnit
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

        ctxManager.DbContext.PackedUnits.Add(entity);
        ctxManager.DbContext.SaveChanges();
        // Hands back whatever `LastChanged` the entity holds after `SaveChanges`. A following
        // `Update` of this same DTO compares that value with the stored row.
        item.LastChanged = entity.LastChanged;
      }
    }

    /// <summary>
    /// Loads the row by ID and then overwrites it from the DTO. It throws `DataNotFoundException`
    /// when the ID is absent. It throws `ConcurrencyException` when the stored `LastChanged` fails
    /// to match the DTO's value, so an update from a stale copy writes nothing.
    /// </summary>
    public void Update(PackedUnitDto item)
    {
      using (var ctxManager = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
      {
        var entity = ctxManager.DbContext.PackedUnits.Where(r => r.ID == item.ID).FirstOrDefault();
        if (entity == null) { throw new DataNotFoundException("PackedUnit"); }
        if (!entity.LastChanged.Matches(item.LastChanged)) { throw new ConcurrencyException("PackedUnit"); }

        // `TaskRef`, `ID` and `LastChanged` are not copied, so `Update` cannot move a unit to
        // another task or rename its key.
        entity.Name = item.Name;
        entity.Description = item.Description;
        entity.Quantity = item.Quantity;
        entity.SequenceNumber = item.SequenceNumber;
        entity.LoadStage = item.LoadStage;
        entity.OutX = item.OutX;
        entity.OutY = item.OutY;
        entity.OutZ = item.OutZ;
        entity.ContainerName = item.ContainerName;
        entity.Category = item.Category;
        entity.ContainerOutX = item.ContainerOutX;
        entity.ContainerOutY = item.ContainerOutY;
        entity.ContainerOutZ = item.ContainerOutZ;
        entity.ContainerWeight = item.ContainerWeight;
        entity.MaxLoad = item.MaxLoad;
        entity.InnerX = item.InnerX;
        entity.InnerY = item.InnerY;
        entity.InnerZ = item.InnerZ;
        entity.ExtendSizeX = item.ExtendSizeX;
        entity.ExtendSizeZ = item.ExtendSizeZ;
        entity.MaxPackHeight = item.MaxPackHeight;
        entity.ForkliftWays = item.ForkliftWays;
        entity.CornerX = item.CornerX;
        entity.CornerY = item.CornerY;
        entity.CornerZ = item.CornerZ;
        entity.DoorX = item.DoorX;
        entity.DoorY = item.DoorY;
        entity.HathY = item.HathY;
        entity.HathZ = item.HathZ;
        entity.PcID = item.PcID;

        ctxManager.DbContext.SaveChanges();
        // Refreshes the DTO's token so that it can be updated again without a fresh `Fetch`.
        item.LastChanged = entity.LastChanged;
      }
    }

    /// <summary>
    /// Deleting an ID that does not exist does nothing and raises no error. No `LastChanged` check
    /// is made, so any copy of the unit can remove it.
    /// </summary>
    public void Delete(Guid id)
    {
      using (var ctxManager = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
      {
        var entity = ctxManager.DbContext.PackedUnits
          .Where(r => r.ID == id)
          .FirstOrDefault();

        if (entity != null)
        {
          ctxManager.DbContext.PackedUnits.Remove(entity);
          ctxManager.DbContext.SaveChanges();
        }
      }
    }
  }
}
