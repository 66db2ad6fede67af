/*
 * Saves and loads the blocks of one packed unit in the PackedBlocks set, copying columns by hand
 * between the PackedBlock entity and LoadBlockDto. Blocks are read per unit through BoxRef in
 * BlockNo order and written one at a time by ID. Every method opens and releases its own context
 * through CSLA's DbContextManager under DalFactory.BusinessEntityStr. Writes copy the entity's
 * LastChanged back into the DTO, and Update compares that value first, so a DTO has to come from a
 * fetch or an earlier save before it can be updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla.Data.EF6;
using LoadMaster.DataAccess;

namespace LoadMaster.DalEf
{
    public class LoadBlockDal : ILoadBlockDal
    {
        /// <summary>
        /// The unitRef parameter is matched against BoxRef, and an unknown unit gives an empty list
        /// rather than an exception. Blocks come back ordered by BlockNo; blocks with equal numbers
        /// have no defined order between them.
        /// </summary>
        public List<LoadBlockDto> Fetch(Guid unitRef)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var query = from r in ctx.DbContext.PackedBlocks
                            where r.BoxRef == unitRef
                            orderby r.BlockNo
                            select new LoadBlockDto
                            {
                                // Entity and DTO use the same column names. The goods-type name
                                // and description and the UnitX, UnitY, UnitZ and UnitWeight
                                // values are stored on each block row and are not joined from
                                // GoodsTypes.
                                BoxRef = r.BoxRef,
                                ID = r.ID,
                                BlockNo = r.BlockNo,
                                LocType = r.LocType,
                                GShape = r.GShape,
                                XPos = r.XPos,
                                YPos = r.YPos,
                                ZPos = r.ZPos,
                                XNum = r.XNum,
                                YNum = r.YNum,
                                ZNum = r.ZNum,
                                XInterstice = r.XInterstice,
                                ZInterstice = r.ZInterstice,
                                YInterstice = r.YInterstice,
                                PackingGoodsID = r.PackingGoodsID,
                                NestPackedUnitRef = r.NestPackedUnitRef,
                                IsSimple = r.IsSimple,
                                GoodsTypeName = r.GoodsTypeName,
                                GoodsTypeDescription = r.GoodsTypeDescription,
                                UnitX = r.UnitX,
                                UnitY = r.UnitY,
                                UnitZ = r.UnitZ,
                                UnitWeight = r.UnitWeight,
                                Color = r.Color,
                                LastChanged = r.LastChanged
                            };

                return query.ToList();
            }
        }

        /// <summary>
        /// Inserts one block with the DTO's own ID and BoxRef. If SaveChanges fails, the exception
        /// propagates before LastChanged is copied back, so the DTO stays as it was.
        /// </summary>
        public void Insert(LoadBlockDto item)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var obj = new PackedBlock()
                {
                    BoxRef = item.BoxRef,
                    ID = item.ID,
                    BlockNo = item.BlockNo,
                    LocType = item.LocType,
                    GShape = item.GShape,
                    XPos = item.XPos,
                    YPos = item.YPos,
                    ZPos = item.ZPos,
                    XNum = item.XNum,
                    YNum = item.YNum,
                    ZNum = item.ZNum,
                    XInterstice = item.XInterstice,
                    ZInterstice = item.ZInterstice,
                    YInterstice = item.YInterstice,
                    PackingGoodsID = item.PackingGoodsID,
                    NestPackedUnitRef = item.NestPackedUnitRef,
                    IsSimple = item.IsSimple,
                    GoodsTypeName = item.GoodsTypeName,
                    GoodsTypeDescription = item.GoodsTypeDescription,
                    UnitX = item.UnitX,
                    UnitY = item.UnitY,
                    UnitZ = item.UnitZ,
                    UnitWeight = item.UnitWeight,
                    Color = item.Color,
                    LastChanged = item.LastChanged
                };

                ctx.DbContext.PackedBlocks.Add(obj);
                ctx.DbContext.SaveChanges();
                item.LastChanged = obj.LastChanged;
            }
        }

        /// <summary>
        /// Rewrites the block's position, counts, Interstice values, goods fields and Color. ID and
        /// BoxRef are never assigned, so Update cannot move a block to another unit.
        /// </summary>
        public void Update(LoadBlockDto item)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var obj = ctx.DbContext.PackedBlocks.Where(r => r.ID == item.ID).FirstOrDefault();
                if (obj == null)
                {
                    throw new DataNotFoundException("LoadBlock");
                }
                // Throws ConcurrencyException when the stored LastChanged does not match the DTO's
                // according to Matches. This happens before any property changes, so nothing from
                // a stale copy is saved.
                if (obj.LastChanged.Matches(item.LastChanged) == false)
                {
                    throw new ConcurrencyException("LoadBlock");
                }

                obj.BlockNo = item.BlockNo;
                obj.LocType = item.LocType;
                obj.XPos = item.XPos;
                obj.YPos = item.YPos;
                obj.ZPos = item.ZPos;
                obj.XNum = item.XNum;
                obj.YNum = item.YNum;
                obj.ZNum = item.ZNum;
                obj.XInterstice = item.XInterstice;
                obj.ZInterstice = item.ZInterstice;
                obj.YInterstice = item.YInterstice;
                obj.PackingGoodsID = item.PackingGoodsID;
                obj.NestPackedUnitRef = item.NestPackedUnitRef;
                obj.IsSimple = item.IsSimple;
                obj.GoodsTypeName = item.GoodsTypeName;
                obj.GoodsTypeDescription = item.GoodsTypeDescription;
                obj.GShape = item.GShape;
                obj.UnitX = item.UnitX;
                obj.UnitY = item.UnitY;
                obj.UnitZ = item.UnitZ;
                obj.UnitWeight = item.UnitWeight;
                obj.Color = item.Color;

                // SaveChanges writes the tracked changes, and copying LastChanged back lets the
                // same DTO pass the check on its next Update.
                ctx.DbContext.SaveChanges();

                item.LastChanged = obj.LastChanged;
            }
        }

        /// <summary>
        /// Deletes a single block by ID and leaves the other blocks of the unit untouched. A
        /// missing block is ignored, and no concurrency check is made.
        /// </summary>
        public void Delete(Guid id)
        {
            using (var ctx = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                var obj = ctx.DbContext.PackedBlocks.Where(r => r.ID == id).FirstOrDefault();
                if (obj != null)
                {
                    ctx.DbContext.PackedBlocks.Remove(obj);
                    ctx.DbContext.SaveChanges();
                }
            }
        }
    }
}
