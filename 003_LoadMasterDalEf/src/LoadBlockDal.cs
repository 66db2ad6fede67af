/*
 * Reads and writes packed-block rows for a packing unit, copying each row to and from LoadBlockDto
 * column by column. Each method opens its own context manager in a using block and runs its query
 * inside it. Fetch lists a unit's blocks by BoxRef in BlockNo order. Update checks that the row
 * exists and that LastChanged matches before copying fields, and both writes copy the entity's
 * LastChanged back to the DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Csla.Data;
using LoadMaster.Dal;

namespace LoadMaster.DalEf
{
  public class LoadBlockDal : ILoadBlockDal
  {
    /// <summary>
    /// Returns every block whose BoxRef equals unitRef, ordered by BlockNo. An unknown unit gives
    /// an empty list rather than an exception.
    /// </summary>
    public List<LoadBlockDto> Fetch(Guid unitRef)
    {
      using (ObjectContextManager<BusinessEntities> ctx =
        ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
      {
        var result =
          from r in ctx.ObjectContext.PackedBlocks
          where r.BoxRef == unitRef
          orderby r.BlockNo
          select new LoadBlockDto
          {
            BoxRef = r.BoxRef,
            ID = r.ID,
            BlockNo = r.BlockNo,
            LocType = r.LocType,
            XPos = r.XPos,
            YPos = r.YPos,
            ZPos = r.ZPos,
            XNum = r.XNum,
            YNum = r.YNum,
            ZNum = r.ZNum,
            XInterstice = r.XInterstice,
            ZInterstice = r.ZInterstice,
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

        return result.ToList();
      }
    }

    /// <summary>
    /// Inserts the block exactly as given, including its ID, BoxRef and LastChanged. Any error from
    /// SaveChanges reaches the caller.
    /// </summary>
    public void Insert(LoadBlockDto item)
    {
      using (ObjectContextManager<BusinessEntities> ctx = 
        ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
      {
        var obj = new PackedBlock
        {
          BoxRef = item.BoxRef,
          ID = item.ID,
          BlockNo = item.BlockNo,
          LocType = item.LocType,
          XPos = item.XPos,
          YPos = item.YPos,
          ZPos = item.ZPos,
          XNum = item.XNum,
          YNum = item.YNum,
          ZNum = item.ZNum,
          XInterstice = item.XInterstice,
          ZInterstice = item.ZInterstice,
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
          LastChanged = item.LastChanged,
        };

        ctx.ObjectContext.AddToPackedBlocks(obj);
        ctx.ObjectContext.SaveChanges();
        // A later Update of this DTO compares against the LastChanged the entity holds after
        // saving.
        item.LastChanged = obj.LastChanged;
      }
    }

    /// <summary>
    /// Finds the block by ID. BoxRef and ID are never assigned, so this method cannot move a block
    /// to another unit.
    /// </summary>
    public void Update(LoadBlockDto item)
    {
      using (ObjectContextManager<BusinessEntities> ctx = 
        ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
      {
        var obj = (from r in ctx.ObjectContext.PackedBlocks
                   where r.ID == item.ID
                   select r).FirstOrDefault();
        if (obj == null)
        {
          throw new DataNotFoundException("LoadBlock");
        }
        // Throws ConcurrencyException before any field is changed when the stored LastChanged does
        // not match the DTO's.
        if (!obj.LastChanged.Matches(item.LastChanged))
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
        obj.PackingGoodsID = item.PackingGoodsID;
        obj.NestPackedUnitRef = item.NestPackedUnitRef;
        obj.IsSimple = item.IsSimple;
        obj.GoodsTypeName = item.GoodsTypeName;
        obj.GoodsTypeDescription = item.GoodsTypeDescription;
        obj.UnitX = item.UnitX;
        obj.UnitY = item.UnitY;
        obj.UnitZ = item.UnitZ;
        obj.UnitWeight = item.UnitWeight;
        obj.Color = item.Color;

        // Zero saved entries is treated as a failed update, not as success.
        if (ctx.ObjectContext.SaveChanges() == 0)
        {
          throw new UpdateFailureException("LoadBlock");
        }
        item.LastChanged = obj.LastChanged;
      }
    }

    /// <summary>
    /// Removes the block with this ID, and does nothing when no row has that ID.
    /// </summary>
    public void Delete(Guid id)
    {
      using (ObjectContextManager<BusinessEntities> ctx = 
        ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
      {
        var result = (from r in ctx.ObjectContext.PackedBlocks
                      where r.ID == id
                      select r).FirstOrDefault();

        if (result != null)
        {
          ctx.ObjectContext.PackedBlocks.DeleteObject(result);
          ctx.ObjectContext.SaveChanges();
        }
      }
    }
  }
}
