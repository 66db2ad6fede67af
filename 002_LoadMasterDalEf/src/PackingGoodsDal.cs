/*
 * Data access for packing-goods rows through Entity Framework 6, copying fields one by one between
 * PackingGoodsDto and the PackingGood entity. Each method gets its own context from the CSLA
 * DbContextManager, keyed by DalFactory.BusinessEntityStr, and releases it at the end of its using
 * block. LastChanged carries state from one call to the next: Fetch hands it out, Insert and
 * Update write the saved value back onto the DTO, and Update refuses to save unless the DTO's
 * value still matches the stored row. Fetch returns all goods for one task, while Exists, Update
 * and Delete each work on a single row by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.DataAccess;
using Csla.Data.EF6;
namespace LoadMaster.DalEf {
    /// <summary>
    /// Implements IPackingGoodsDal and holds no fields, so one instance can serve any number of
    /// calls.
    /// </summary>
    public class PackingGoodsDal : IPackingGoodsDal {
        /// <summary>
        /// Returns every goods row whose TaskRef equals taskRef, or an empty list when the task has
        /// none. The projection runs inside the query, so only the listed columns are read and no
        /// entities are tracked. LastChanged is copied out so the DTO can later pass Update's
        /// concurrency check.
        /// </summary>
        public List<PackingGoodsDto> Fetch(Guid taskRef) {
            // DbContextManager reuses one context for the same key while an outer manager is still
            // open, so a call made inside another DAL method's using block shares that context
            // instead of opening a second one.
            using(var ctx = Csla.Data.EF6.DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {return ctx.DbContext.PackingGoods.Where(r => r.TaskRef == taskRef).Select(r => new PackingGoodsDto {
            TaskRef = r.TaskRef,
            ID = r.ID,
            GoodsName = r.GoodsName,
            Description = r.Description,
            Quantity = r.Quantity,
            Sequence = r.Sequence,
            BottomOnly = r.BottomOnly,
            Cost = r.Cost,
            Priority = r.Priority,
            SuiteName = r.SuiteName,
            QuantityInSuite = r.QuantityInSuite,
            GroupName = r.GroupName,
            InterimCase = r.InterimCase,
            UpcaseName = r.UpcaseName,
            PreferUnitLoad = r.PreferUnitLoad,
            RemainderDeal = r.RemainderDeal,
            PointedContainerName = r.PointedContainerName,
            TypeRef = r.TypeRef,
            Shape = r.Shape,
            Length = r.Length,
            Width = r.Width,
            Height = r.Height,
            Weight = r.Weight,
            Color = r.Color,
            BearingLevel = r.BearingLevel,
            InnerNumber = r.InnerNumber,
            NetWeight = r.NetWeight,
            CaseType = r.CaseType,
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
            }).ToList();}
        }
        /// <summary>
        /// Reports whether any row has this ID. Any becomes an existence query, so no row is
        /// loaded.
        /// </summary>
        public bool Exists(Guid id) {
            using(var ctx = Csla.Data.EF6.DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                return ctx.DbContext.PackingGoods.Any(r => r.ID == id);
            }
        }
        /// <summary>
        /// Adds a new row from the DTO. The caller must supply ID and TaskRef because nothing here
        /// generates them, and the DTO's incoming LastChanged is not copied.
        /// </summary>
        public void Insert(PackingGoodsDto item) {
            using(var ctx = Csla.Data.EF6.DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr)) {
                PackingGood entity=new PackingGood{
                  TaskRef = item.TaskRef,
                  ID = item.ID,
                  GoodsName = item.GoodsName,
                  Description = item.Description,
                  Quantity = item.Quantity,
                  Sequence = item.Sequence,
                  BottomOnly = item.BottomOnly,
                  Cost = item.Cost,
                  Priority = item.Priority,
                  SuiteName = item.SuiteName,
                  QuantityInSuite = item.QuantityInSuite,
                  GroupName = item.GroupName,
                  InterimCase = item.InterimCase,
                  UpcaseName = item.UpcaseName,
                  PreferUnitLoad = item.PreferUnitLoad,
                  RemainderDeal = item.RemainderDeal,
                  PointedContainerName = item.PointedContainerName,
                  TypeRef = item.TypeRef,
                  Shape = item.Shape,
                  Length = item.Length,
                  Width = item.Width,
                  Height = item.Height,
                  Weight = item.Weight,
                  Color = item.Color,
                  BearingLevel = item.BearingLevel,
                  InnerNumber = item.InnerNumber,
                  NetWeight = item.NetWeight,
                  CaseType = item.CaseType,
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
                  C5MaxNoSupportRatio = item.C5MaxNoSupportRatio
                };
                // Add only marks the entity for insertion, and nothing reaches the database until
                // SaveChanges runs.
                ctx.DbContext.PackingGoods.Add(entity);
                ctx.DbContext.SaveChanges();
                // Copies the entity's LastChanged, as it stands after saving, back onto the DTO so
                // that a later Update with this DTO compares against the value now stored.
                item.LastChanged=entity.LastChanged;
            }
        }
        /// <summary>
        /// Overwrites a stored row with the DTO's values. ID selects the row and TaskRef is never
        /// copied, so an update cannot move goods to a different task.
        /// </summary>
        public void Update(PackingGoodsDto item) {
            using(var ctx = Csla.Data.EF6.DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr)) 
            { 
                // Loads a tracked entity so that EF can detect which of the assigned properties
                // actually changed and write only those.
                var existing= ctx.DbContext.PackingGoods.Where(r=>r.ID==item.ID).FirstOrDefault();
                // A missing row throws here, unlike Delete, which quietly ignores it.
                if (existing==null) throw new  DataNotFoundException("PackingGoods");
                // Optimistic concurrency: when Matches reports that the stored LastChanged differs
                // from the DTO's, the row has been saved since the DTO was read, and the method
                // throws before any field is assigned.
                if (existing.LastChanged.Matches(item.LastChanged)==false) throw new ConcurrencyException("PackingGoods");
                existing.GoodsName = item.GoodsName;
                existing.Description = item.Description;
                existing.Quantity = item.Quantity;
                existing.Sequence = item.Sequence;
                existing.BottomOnly = item.BottomOnly;
                existing.Cost = item.Cost;
                existing.Priority = item.Priority;
                existing.SuiteName = item.SuiteName;
                existing.QuantityInSuite = item.QuantityInSuite;
                existing.GroupName = item.GroupName;
                existing.InterimCase = item.InterimCase;
                existing.UpcaseName = item.UpcaseName;
                existing.PreferUnitLoad = item.PreferUnitLoad;
                existing.RemainderDeal = item.RemainderDeal;
                existing.PointedContainerName = item.PointedContainerName;
                existing.TypeRef = item.TypeRef;
                existing.Shape = item.Shape;
                existing.Length = item.Length;
                existing.Width = item.Width;
                existing.Height = item.Height;
                existing.Weight = item.Weight;
                existing.Color = item.Color;
                existing.BearingLevel = item.BearingLevel;
                existing.InnerNumber = item.InnerNumber;
                existing.NetWeight = item.NetWeight;
                existing.CaseType = item.CaseType;
                existing.StackCode = item.StackCode;
                existing.C0Allow = item.C0Allow;
                existing.C0Support = item.C0Support;
                existing.C0MaxLayer = item.C0MaxLayer;
                existing.C0MaxNoSupportRatio = item.C0MaxNoSupportRatio;
                existing.C1Allow = item.C1Allow;
                existing.C1Support = item.C1Support;
                existing.C1MaxLayer = item.C1MaxLayer;
                existing.C1MaxNoSupportRatio = item.C1MaxNoSupportRatio;
                existing.C2Allow = item.C2Allow;
                existing.C2Support = item.C2Support;
                existing.C2MaxLayer = item.C2MaxLayer;
                existing.C2MaxNoSupportRatio = item.C2MaxNoSupportRatio;
                existing.C3Allow = item.C3Allow;
                existing.C3Support = item.C3Support;
                existing.C3MaxLayer = item.C3MaxLayer;
                existing.C3MaxNoSupportRatio = item.C3MaxNoSupportRatio;
                existing.C4Allow = item.C4Allow;
                existing.C4Support = item.C4Support;
                existing.C4MaxLayer = item.C4MaxLayer;
                existing.C4MaxNoSupportRatio = item.C4MaxNoSupportRatio;
                existing.C5Allow = item.C5Allow;
                existing.C5Support = item.C5Support;
                existing.C5MaxLayer = item.C5MaxLayer;
                existing.C5MaxNoSupportRatio = item.C5MaxNoSupportRatio;


                ctx.DbContext.SaveChanges();
                // Hands the post-save LastChanged back to the caller so that a further Update with
                // the same DTO is checked against the value now stored.
                item.LastChanged=existing.LastChanged;
             }
        }
        /// <summary>
        /// Removes the row with this ID if it exists. An unknown ID does nothing, so a second
        /// Delete for the same ID does nothing either.
        /// </summary>
        public void Delete(Guid id) {
            using(var ctx = Csla.Data.EF6.DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {  var existing=ctx.DbContext.PackingGoods.Where(r=>r.ID==id).FirstOrDefault();
               if (existing!=null)
               {
                  // Remove only marks the entity for deletion, and SaveChanges then issues the
                  // delete.
                  ctx.DbContext.PackingGoods.Remove(existing);
                  ctx.DbContext.SaveChanges();
               }
            }
        }
    }
}
