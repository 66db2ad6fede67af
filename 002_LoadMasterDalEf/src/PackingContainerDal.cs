/*
 * Reads and writes packing-container rows for the EF6 `BusinessEntities` context and maps them
 * field by field to `PackingContainerDto`, including the entity's `Quanity` to the DTO's
 * `Quantity`. Each method opens the context through CSLA's `DbContextManager` and finishes all
 * database work before the `using` block releases it. The rows' `LastChanged` is a
 * database-generated row version: `Fetch` returns it, `Insert` and `Update` copy the new value
 * back onto the DTO, and `Update` compares it first. The DTO passed to `Update` must therefore
 * carry the token from an earlier fetch or save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla.Data.EF6;
using LoadMaster.DataAccess;

namespace LoadMaster.DalEf
{
  public class PackingContainerDal : IPackingContainerDal
  {
    /// <summary>
    /// Returns the containers of a task across all load stages, or an empty list. The query has no
    /// `OrderBy`, so the row order is whatever the database returns.
    /// </summary>
    public List<PackingContainerDto> Fetch(Guid taskRef)
    {
      using (var ctxManager = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
      {
        return ctxManager.DbContext.PackingContainers
          .Where(r => r.TaskRef == taskRef)
          .Select(r => new PackingContainerDto
          {
            ID = r.ID,
            LoadStage = r.LoadStage,
            ContainerName = r.ContainerName,
            Description = r.Description,
            Quantity = r.Quanity,
            XSave = r.XSave,
            YSave = r.YSave,
            ZSave = r.ZSave,
            Category = r.Category,
            OutX = r.OutX,
            OutY = r.OutY,
            OutZ = r.OutZ,
            Weight = r.Weight,
            MaxLoad = r.MaxLoad,
            InnerX = r.InnerX,
            InnerY = r.InnerY,
            InnerZ = r.InnerZ,
            DoorX = r.DoorX,
            DoorY = r.DoorY,
            CornerCuboidXSize = r.CornerCuboidXSize,
            CornerCuboidYSize = r.CornerCuboidYSize,
            CornerCuboidZSize = r.CornerCuboidZSize,
            ForkliftWays = r.ForkliftWays,
            ExtendSizeX = r.ExtendSizeX,
            ExtendSizeZ = r.ExtendSizeZ,
            MaxPackHeight = r.MaxPackHeight,
            HathZ = r.HathZ,
            HathY = r.HathY,
            Cost = r.Cost,
            LastChanged = r.LastChanged
          })
          .ToList();
      }
    }

    /// <summary>
    /// Same projection as the task-wide `Fetch`, narrowed to a single load stage. With stage 2, for
    /// example, only rows whose `LoadStage` equals 2 are returned.
    /// </summary>
    public List<PackingContainerDto> Fetch(Guid taskRef, int stage)
    {
      using (var ctxManager = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
      {
        return ctxManager.DbContext.PackingContainers
          .Where(r => r.TaskRef == taskRef && r.LoadStage == stage)
          .Select(r => new PackingContainerDto
          {
            ID = r.ID,
            LoadStage = r.LoadStage,
            ContainerName = r.ContainerName,
            Description = r.Description,
            Quantity = r.Quanity,
            XSave = r.XSave,
            YSave = r.YSave,
            ZSave = r.ZSave,
            Category = r.Category,
            OutX = r.OutX,
            OutY = r.OutY,
            OutZ = r.OutZ,
            Weight = r.Weight,
            MaxLoad = r.MaxLoad,
            InnerX = r.InnerX,
            InnerY = r.InnerY,
            InnerZ = r.InnerZ,
            DoorX = r.DoorX,
            DoorY = r.DoorY,
            CornerCuboidXSize = r.CornerCuboidXSize,
            CornerCuboidYSize = r.CornerCuboidYSize,
            CornerCuboidZSize = r.CornerCuboidZSize,
            ForkliftWays = r.ForkliftWays,
            ExtendSizeX = r.ExtendSizeX,
            ExtendSizeZ = r.ExtendSizeZ,
            MaxPackHeight = r.MaxPackHeight,
            HathZ = r.HathZ,
            HathY = r.HathY,
            Cost = r.Cost,
            LastChanged = r.LastChanged
          })
          .ToList();
      }
    }

    public bool Exists(Guid id)
    {
      using (var ctxManager = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
      {
        // `Any` asks the database only whether a matching row exists, without loading an entity.
        return ctxManager.DbContext.PackingContainers.Any(r => r.ID == id);
      }
    }

    public void Insert(PackingContainerDto item)
    {
      using (var ctxManager = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
      {
        // `LastChanged` is left unset because the `[Timestamp]` column is generated by the
        // database on insert.
        var entity = new PackingContainer
        {
          TaskRef = item.TaskRef,
          LoadStage = item.LoadStage,
          ID = item.ID,
          ContainerName = item.ContainerName,
          Description = item.Description,
          Quanity = item.Quantity,
          XSave = item.XSave,
          YSave = item.YSave,
          ZSave = item.ZSave,
          Category = item.Category,
          OutX = item.OutX,
          OutY = item.OutY,
          OutZ = item.OutZ,
          Weight = item.Weight,
          MaxLoad = item.MaxLoad,
          InnerX = item.InnerX,
          InnerY = item.InnerY,
          InnerZ = item.InnerZ,
          DoorX = item.DoorX,
          DoorY = item.DoorY,
          CornerCuboidXSize = item.CornerCuboidXSize,
          CornerCuboidYSize = item.CornerCuboidYSize,
          CornerCuboidZSize = item.CornerCuboidZSize,
          ForkliftWays = item.ForkliftWays,
          ExtendSizeX = item.ExtendSizeX,
          ExtendSizeZ = item.ExtendSizeZ,
          MaxPackHeight = item.MaxPackHeight,
          HathZ = item.HathZ,
          HathY = item.HathY,
          Cost = item.Cost
        };

        ctxManager.DbContext.PackingContainers.Add(entity);
        ctxManager.DbContext.SaveChanges();
        // After `SaveChanges`, EF has read the generated row version into the entity, and this
        // hands it to the DTO for the next `Update`.
        item.LastChanged = entity.LastChanged;
      }
    }

    /// <summary>
    /// Throws `DataNotFoundException` when no row has the DTO's ID. It throws
    /// `ConcurrencyException` when the loaded row's `LastChanged` does not match the DTO's. A
    /// concurrent change after the load but before the save is caught by EF itself, because the
    /// timestamp is part of the `UPDATE` condition.
    /// </summary>
    public void Update(PackingContainerDto item)
    {
      using (var ctxManager = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
      {
        var entity = ctxManager.DbContext.PackingContainers
          .Where(r => r.ID == item.ID)
          .FirstOrDefault();

        if (entity == null) { throw new DataNotFoundException("PackingContainer"); }
        if (!entity.LastChanged.Matches(item.LastChanged)) { throw new ConcurrencyException("PackingContainer"); }

        // `TaskRef` and `ID` are not copied, so the container stays attached to its original task.
        // `LoadStage` is copied and can move the container between stages.
        entity.LoadStage = item.LoadStage;
        entity.ContainerName = item.ContainerName;
        entity.Description = item.Description;
        entity.Quanity = item.Quantity;
        entity.XSave = item.XSave;
        entity.YSave = item.YSave;
        entity.ZSave = item.ZSave;
        entity.Category = item.Category;
        entity.OutX = item.OutX;
        entity.OutY = item.OutY;
        entity.OutZ = item.OutZ;
        entity.Weight = item.Weight;
        entity.MaxLoad = item.MaxLoad;
        entity.InnerX = item.InnerX;
        entity.InnerY = item.InnerY;
        entity.InnerZ = item.InnerZ;
        entity.DoorX = item.DoorX;
        entity.DoorY = item.DoorY;
        entity.CornerCuboidXSize = item.CornerCuboidXSize;
        entity.CornerCuboidYSize = item.CornerCuboidYSize;
        entity.CornerCuboidZSize = item.CornerCuboidZSize;
        entity.ForkliftWays = item.ForkliftWays;
        entity.ExtendSizeX = item.ExtendSizeX;
        entity.ExtendSizeZ = item.ExtendSizeZ;
        entity.MaxPackHeight = item.MaxPackHeight;
        entity.HathZ = item.HathZ;
        entity.HathY = item.HathY;
        entity.Cost = item.Cost;

        // If another writer changed the row after it was loaded here, the timestamp condition
        // matches no row and EF throws `DbUpdateConcurrencyException` instead of saving.
        ctxManager.DbContext.SaveChanges();
        item.LastChanged = entity.LastChanged;
      }
    }

    /// <summary>
    /// A missing ID is ignored, and no `LastChanged` check is made before removing the row.
    /// </summary>
    public void Delete(Guid id)
    {
      using (var ctxManager = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
      {
        var entity = ctxManager.DbContext.PackingContainers
          .Where(r => r.ID == id)
          .FirstOrDefault();

        if (entity != null)
        {
          ctxManager.DbContext.PackingContainers.Remove(entity);
          ctxManager.DbContext.SaveChanges();
        }
      }
    }
  }
}
