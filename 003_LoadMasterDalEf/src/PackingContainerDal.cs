/*
 * Reads and writes the packing-container rows of a task through the BusinessEntities context,
 * mapping the PackingContainer entity to and from PackingContainerDto. Both Fetch overloads filter
 * by task, and the second also filters by load stage. Both project into DTOs inside the query with
 * no orderby, so list order is left to the database. Insert and Update copy DTO fields onto an
 * entity, save, and write the resulting LastChanged back into the DTO. Update refuses to save when
 * the stored LastChanged no longer matches the DTO's. Every method opens and closes its own
 * ObjectContextManager scope.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using Csla.Data;
using LoadMaster.Dal;

namespace LoadMaster.DalEf
{
    public class PackingContainerDal : IPackingContainerDal
    {
        /// <summary>
        /// Returns the task's containers across all load stages. An unknown task gives an empty
        /// list.
        /// </summary>
        public List<PackingContainerDto> Fetch(Guid taskRef)
        {
            // ToList materializes the results inside the using block, before the context is
            // released.
            using (var obj = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                return (from r in obj.ObjectContext.PackingContainers
                        where r.TaskRef == taskRef
                        select new PackingContainerDto
                        {
                            // This mapping must stay in step with the staged overload, Insert and
                            // Update whenever PackingContainerDto gains a field.
                            ID = r.ID,
                            LoadStage = r.LoadStage,
                            ContainerName = r.ContainerName,
                            Description = r.Description,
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
                            LastChanged = r.LastChanged

                        }).ToList();
            }
        }

        /// <summary>
        /// Narrows the result to one load stage. Stage is compared only for equality, so no value
        /// acts as a wildcard or range.
        /// </summary>
        public List<PackingContainerDto> Fetch(Guid taskRef, int stage)
        {
            using (var obj = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                return (from r in obj.ObjectContext.PackingContainers
                    where r.TaskRef == taskRef && r.LoadStage==stage
                    select new PackingContainerDto
                    {
                        ID = r.ID,
                        LoadStage = r.LoadStage,
                        ContainerName = r.ContainerName,
                        Description = r.Description,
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
                        LastChanged = r.LastChanged

                    }).ToList();
            }
        }

        /// <summary>
        /// Creates a container row from the DTO, taking TaskRef and ID from the caller.
        /// </summary>
        public void Insert(PackingContainerDto item)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                // LastChanged is not set here. Its value after the save is read back below.
                var data = new PackingContainer
                {
                    TaskRef = item.TaskRef,
                    LoadStage = item.LoadStage,
                    ID = item.ID,
                    ContainerName = item.ContainerName,
                    Description = item.Description,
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
                };
                // The entity is only queued as added until SaveChanges writes it.
                ctx.ObjectContext.AddToPackingContainers(data);
                ctx.ObjectContext.SaveChanges();
                // The DTO receives the post-save stamp, which Update will compare against.
                item.LastChanged = data.LastChanged;
            }
        }

        /// <summary>
        /// Rewrites every column except TaskRef and ID, so a container can move to another load
        /// stage but not to another task.
        /// </summary>
        public void Update(PackingContainerDto item)
        {
            using (var obj = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                // Loads the tracked entity so the assignments below are detected as changes.
                var data = (from r in obj.ObjectContext.PackingContainers
                            where r.ID == item.ID
                            select r).FirstOrDefault();
                // A missing row raises DataNotFoundException, and a stamp mismatch raises
                // ConcurrencyException. In both cases nothing is saved.
                if (data == null)
                    throw new DataNotFoundException("PackingContainer");
                //检查时间戳
                if (!data.LastChanged.Matches(item.LastChanged))
                    throw new ConcurrencyException("PackingContainer");

                // LoadStage is rewritten too, which changes which staged Fetch call returns this
                // container.
                data.LoadStage = item.LoadStage;
                data.ContainerName = item.ContainerName;
                data.Description = item.Description;
                data.XSave = item.XSave;
                data.YSave = item.YSave;
                data.ZSave = item.ZSave;
                data.Category = item.Category;
                data.OutX = item.OutX;
                data.OutY = item.OutY;
                data.OutZ = item.OutZ;
                data.Weight = item.Weight;
                data.MaxLoad = item.MaxLoad;
                data.InnerX = item.InnerX;
                data.InnerY = item.InnerY;
                data.InnerZ = item.InnerZ;
                data.DoorX = item.DoorX;
                data.DoorY = item.DoorY;
                data.CornerCuboidXSize = item.CornerCuboidXSize;
                data.CornerCuboidYSize = item.CornerCuboidYSize;
                data.CornerCuboidZSize = item.CornerCuboidZSize;
                data.ForkliftWays = item.ForkliftWays;
                data.ExtendSizeX = item.ExtendSizeX;
                data.ExtendSizeZ = item.ExtendSizeZ;
                data.MaxPackHeight = item.MaxPackHeight;
                data.HathZ = item.HathZ;
                data.HathY = item.HathY;
                // A save that writes zero entries is raised as UpdateFailureException.
                if (obj.ObjectContext.SaveChanges() == 0)
                    throw new UpdateFailureException("PackingContainer");
                // Returns the new stamp to the caller for its next Update.
                item.LastChanged = data.LastChanged;
            }
        }

        /// <summary>
        /// Deletes by ID. An ID with no row is skipped without error.
        /// </summary>
        public void Delete(Guid id)
        {
            using (var obj = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                var data = (from r in obj.ObjectContext.PackingContainers
                            where r.ID == id
                            select r).FirstOrDefault();
                if (data != null)
                {
                    // The entity is marked for deletion here and removed by the SaveChanges on the
                    // next line.
                    obj.ObjectContext.PackingContainers.DeleteObject(data);
                    obj.ObjectContext.SaveChanges();
                }
            }
        }
    }
}
