/*
 * Reads and writes the goods records of a packing task through the BusinessEntities context,
 * mapping the PackingGood entity (entity set PackingGoods) to and from PackingGoodsDto. Fetch
 * returns all goods rows of one task. Insert and Update copy the DTO's fields onto the entity and
 * save, including six parallel C0 to C5 groups of Allow, Support, MaxLayer and MaxNoSupportRatio
 * values. Both write the saved LastChanged back into the DTO. Update rejects a DTO whose
 * LastChanged no longer matches the stored row. Delete ignores IDs that have no row.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using Csla.Data;
using LoadMaster.Dal;

namespace LoadMaster.DalEf
{
    public class PackingGoodsDal : IPackingGoodsDal
    {
        /// <summary>
        /// Returns all goods of the task. The query has no orderby, so the list is not sorted by
        /// Sequence or Priority, and callers that need such an order must sort it themselves.
        /// </summary>
        public List<PackingGoodsDto> Fetch(Guid taskRef)
        {
            // The using scope ends only after ToList has executed the query, so the returned list
            // needs no open context.
            using (var obj = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                return (from r in obj.ObjectContext.PackingGoods
                            where r.TaskRef == taskRef

                            select new PackingGoodsDto
                            {
                                // Each column is copied one to one. The C0 to C5 groups share one
                                // four-field pattern, so a new field in that pattern has to be
                                // added six times here, in Insert and in Update.
                                TaskRef = r.TaskRef,
                                ID = r.ID,
                                GoodsName = r.GoodsName,
                                Description = r.Description,
                                Quantity = r.Quantity,
                                Sequence=r.Sequence,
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
                                LoadBearingLevel = r.LoadBearingLevel,
                                InnerNumber = r.InnerNumber,
                                NetWeight = r.NetWeight,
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

                            }).ToList();
            }
        }

        /// <summary>
        /// Inserts a goods row keyed by the DTO's ID and tied to its TaskRef.
        /// </summary>
        public void Insert(PackingGoodsDto item)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                // The entity type is PackingGood in the singular, though its set is PackingGoods.
                // LastChanged is not set here and is read back after the save.
                var data = new PackingGood
                {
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
                    LoadBearingLevel = item.LoadBearingLevel,
                    InnerNumber = item.InnerNumber,
                    NetWeight = item.NetWeight,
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
                // AddToPackingGoods only queues the entity, and SaveChanges on the next line
                // writes it.
                ctx.ObjectContext.AddToPackingGoods(data);
                ctx.ObjectContext.SaveChanges();
                // The DTO receives the post-save stamp, which a later Update must present.
                item.LastChanged = data.LastChanged;
            }
        }

        /// <summary>
        /// Overwrites a stored goods row after the concurrency check. TaskRef and ID are never
        /// changed.
        /// </summary>
        public void Update(PackingGoodsDto item)
        {
            using (var obj = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                // Loads the tracked entity so the assignments below become the changes that
                // SaveChanges writes.
                var data = (from r in obj.ObjectContext.PackingGoods
                            where r.ID == item.ID
                            select r).FirstOrDefault();
                // A missing ID raises DataNotFoundException, and a changed LastChanged raises
                // ConcurrencyException. Neither path saves anything.
                if (data == null)
                    throw new DataNotFoundException("PackingGoods");
                //检查时间戳
                if (!data.LastChanged.Matches(item.LastChanged))
                    throw new ConcurrencyException("PackingGoods");

                // From here on, every descriptive, size, weight and C0 to C5 field is overwritten,
                // including ones the caller did not change. The DTO must therefore be fully
                // populated, or unset fields replace stored values with their defaults.
                data.GoodsName = item.GoodsName;
                data.Description = item.Description;
                data.Quantity = item.Quantity;
                data.Sequence = item.Sequence;
                data.BottomOnly = item.BottomOnly;
                data.Cost = item.Cost;
                data.Priority = item.Priority;
                data.SuiteName = item.SuiteName;
                data.QuantityInSuite = item.QuantityInSuite;
                data.GroupName = item.GroupName;
                data.InterimCase = item.InterimCase;
                data.UpcaseName = item.UpcaseName;
                data.PreferUnitLoad = item.PreferUnitLoad;
                data.RemainderDeal = item.RemainderDeal;
                data.PointedContainerName = item.PointedContainerName;
                data.TypeRef = item.TypeRef;
                data.Shape = item.Shape;
                data.Length = item.Length;
                data.Width = item.Width;
                data.Height = item.Height;
                data.Weight = item.Weight;
                data.Color = item.Color;
                data.LoadBearingLevel = item.LoadBearingLevel;
                data.InnerNumber = item.InnerNumber;
                data.NetWeight = item.NetWeight;
                // The six C groups are assigned in the same order as in Fetch and Insert. Keep all
                // three aligned when editing one.
                data.C0Allow = item.C0Allow;
                data.C0Support = item.C0Support;
                data.C0MaxLayer = item.C0MaxLayer;
                data.C0MaxNoSupportRatio = item.C0MaxNoSupportRatio;
                data.C1Allow = item.C1Allow;
                data.C1Support = item.C1Support;
                data.C1MaxLayer = item.C1MaxLayer;
                data.C1MaxNoSupportRatio = item.C1MaxNoSupportRatio;
                data.C2Allow = item.C2Allow;
                data.C2Support = item.C2Support;
                data.C2MaxLayer = item.C2MaxLayer;
                data.C2MaxNoSupportRatio = item.C2MaxNoSupportRatio;
                data.C3Allow = item.C3Allow;
                data.C3Support = item.C3Support;
                data.C3MaxLayer = item.C3MaxLayer;
                data.C3MaxNoSupportRatio = item.C3MaxNoSupportRatio;
                data.C4Allow = item.C4Allow;
                data.C4Support = item.C4Support;
                data.C4MaxLayer = item.C4MaxLayer;
                data.C4MaxNoSupportRatio = item.C4MaxNoSupportRatio;
                data.C5Allow = item.C5Allow;
                data.C5Support = item.C5Support;
                data.C5MaxLayer = item.C5MaxLayer;
                data.C5MaxNoSupportRatio = item.C5MaxNoSupportRatio;
                // A save that writes zero entries is raised as UpdateFailureException.
                if (obj.ObjectContext.SaveChanges() == 0)
                    throw new UpdateFailureException("PackingGoods");
                // Copies the new stamp back to the caller for any further Update.
                item.LastChanged = data.LastChanged;
            }
        }

        /// <summary>
        /// Deletes one goods row by ID. An unknown ID does nothing.
        /// </summary>
        public void Delete(Guid id)
        {
            using (var obj = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                var data = (from r in obj.ObjectContext.PackingGoods
                            where r.ID == id
                            select r).FirstOrDefault();
                if (data != null)
                {
                    // The row is marked here and removed by the SaveChanges that follows.
                    obj.ObjectContext.PackingGoods.DeleteObject(data);
                    obj.ObjectContext.SaveChanges();
                }
            }
        }
    }
}
