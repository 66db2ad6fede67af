/*
 * Reads and writes goods-type rows of the BusinessEntities object context, copying each row to and
 * from GoodsTypeDto field by field. Every method opens its own context manager in a using block,
 * runs one LINQ to Entities query and, for writes, one SaveChanges. List reads are limited to one
 * subscriber and sorted newest LastChanged first. Fetch pages that list and GetTotalCount counts
 * it under the same optional name filter, so the two agree. Update uses the caller's LastChanged
 * as a concurrency check, and both writes copy the entity's LastChanged back to the DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Csla.Data;
using LoadMaster.Dal;

namespace LoadMaster.DalEf
{
  public class GoodsTypeDal : IGoodsTypeDal
  {
    /// <summary>
    /// Returns one page of a subscriber's goods types, optionally filtered by a name substring.
    /// currentPage is zero-based and is clamped into range rather than rejected, so asking past the
    /// end returns the last page. pageSize must be positive, because zero makes the page-count
    /// division throw DivideByZeroException.
    /// </summary>
    public List<GoodsTypeDto> Fetch(Guid subscribeID, string nameFilter, int currentPage, int pageSize)
    {
      // The using block disposes the manager before the method returns, so each query has to be
      // run (Count, ToList, FirstOrDefault) inside it.
      using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
      {
        // Builds a deferred query; nothing is read until Count and ToList below. The descending
        // LastChanged order gives Skip a defined order, so pages are stable and newest first.
        var result =
          from r in ctx.ObjectContext.GoodsTypes
          where r.SubscribeID == subscribeID
          orderby r.LastChanged descending
          select new GoodsTypeDto
          {
            // Projecting into the DTO inside the query means only these columns are selected and
            // no tracked entity is returned. SubscribeID is filtered on but not copied.
            ID = r.ID,
            Name = r.Name,
            Description = r.Description,
            Shape = r.Shape,
            Length = r.Length,
            Width = r.Width,
            Height = r.Height,
            Weight = r.Weight,
            Color = r.Color,
            LoadBearingLevel = r.LoadBearingLevel,
            CaseLevel = r.CaseLevel,
            CaseType = r.CaseType,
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
            LastChanged = r.LastChanged,
          };

        // A null or empty filter leaves the query unfiltered. Otherwise Contains matches the name
        // anywhere, the same rule GetTotalCount applies.
        if (!string.IsNullOrEmpty(nameFilter))
        {
          result = result.Where(r => r.Name.Contains(nameFilter));
        }
        // Ceiling division: 25 matches with pageSize 10 give (25 + 10 - 1) / 10 = 3 pages. Count
        // runs as its own query before the page is read.
        int pageCount = (result.Count() + pageSize - 1) / pageSize;
        // An out-of-range page is pulled back to the last one, so currentPage 5 with 3 pages
        // becomes 2.
        currentPage = Math.Min(currentPage, pageCount - 1);
        // With no matches pageCount is 0 and the Min above yields -1. Resetting it to 0 keeps Skip
        // non-negative and returns an empty list. A negative currentPage passed by the caller ends
        // up here too.
        if (currentPage < 0)
        {
          currentPage = 0;
        }

        // Page 2 of size 10 skips 20 rows and takes at most 10, so the 25-row example returns the
        // last 5.
        result = result.Skip(currentPage * pageSize).Take(pageSize);

        return result.ToList();
      }
    }

    /// <summary>
    /// Returns all of the subscriber's goods types, newest first, with the same projection as Fetch
    /// but no filter or paging. An unknown subscriber gives an empty list.
    /// </summary>
    public List<GoodsTypeDto> FetchAll(Guid subscribeID)
    {
      using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
      {
        var result =
          from r in ctx.ObjectContext.GoodsTypes
          where r.SubscribeID == subscribeID
          orderby r.LastChanged descending
          select new GoodsTypeDto
          {
            ID = r.ID,
            Name = r.Name,
            Description = r.Description,
            Shape = r.Shape,
            Length = r.Length,
            Width = r.Width,
            Height = r.Height,
            Weight = r.Weight,
            Color = r.Color,
            LoadBearingLevel = r.LoadBearingLevel,
            CaseLevel = r.CaseLevel,
            CaseType = r.CaseType,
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
            LastChanged = r.LastChanged,
          };

        return result.ToList();
      }
    }

    /// <summary>
    /// Looks up one goods type by ID alone, with no subscriber condition. It throws
    /// DataNotFoundException rather than returning null when no row matches.
    /// </summary>
    public GoodsTypeDto Fetch(Guid id)
    {
      using (ObjectContextManager<BusinessEntities> ctx = 
        ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
      {
        var result =
          (from r in ctx.ObjectContext.GoodsTypes
           where r.ID == id
           select new GoodsTypeDto
           {
             ID = r.ID,
             Name = r.Name,
             Description = r.Description,
             Shape = r.Shape,
             Length = r.Length,
             Width = r.Width,
             Height = r.Height,
             Weight = r.Weight,
             Color = r.Color,
             LoadBearingLevel = r.LoadBearingLevel,
             CaseLevel = r.CaseLevel,
             CaseType = r.CaseType,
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
           }).FirstOrDefault();

        if (result == null)
        {
          throw new DataNotFoundException("GoodsType");
        }
        return result;
      }
    }

    /// <summary>
    /// True when any goods type of this subscriber has exactly this name. This is an equality test,
    /// not the substring match used by the list filter.
    /// </summary>
    public bool Exists(string name, Guid subscribeID)
    {
      using (ObjectContextManager<BusinessEntities> ctx =
        ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
      {
        var result =
          from r in ctx.ObjectContext.GoodsTypes
          where r.SubscribeID == subscribeID && r.Name == name
          select r.Name;

        return result.Count() > 0;
      }
    }

    /// <summary>
    /// Runs the same test but ignores the row with the given ID, so a record being edited is not
    /// reported as a duplicate of itself. Keeping row A's current name gives false, while giving A
    /// the name of row B gives true.
    /// </summary>
    public bool Exists(string name, Guid id, Guid subscribeID)
    {
      using (ObjectContextManager<BusinessEntities> ctx =
        ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
      {
        var result =
          from r in ctx.ObjectContext.GoodsTypes
          where r.SubscribeID == subscribeID && r.Name == name && r.ID != id
          select r.Name;

        return result.Count() > 0;
      }
    }

    /// <summary>
    /// ID and LastChanged are stored as the caller supplied them. SubscribeID is set only here,
    /// because Update never assigns it.
    /// </summary>
    public void Insert(GoodsTypeDto item)
    {
      using (ObjectContextManager<BusinessEntities> ctx = 
        ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
      {
        var obj = new GoodsType
        {
          ID = item.ID,
          Name = item.Name,
          Description = item.Description,
          Shape = item.Shape,
          Length = item.Length,
          Width = item.Width,
          Height = item.Height,
          Weight = item.Weight,
          Color = item.Color,
          LoadBearingLevel = item.LoadBearingLevel,
          CaseLevel = item.CaseLevel,
          CaseType = item.CaseType,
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
          C5MaxNoSupportRatio = item.C5MaxNoSupportRatio,
          SubscribeID = item.SubscribeID,
          LastChanged = item.LastChanged,
        };

        // AddToGoodsTypes only stages the entity. SaveChanges writes it, and any error it raises
        // reaches the caller.
        ctx.ObjectContext.AddToGoodsTypes(obj);
        ctx.ObjectContext.SaveChanges();

        // The DTO takes the entity's LastChanged after saving, so a later Update compares against
        // that value.
        item.LastChanged = obj.LastChanged;
      }
    }

    /// <summary>
    /// Overwrites the descriptive and stacking fields of an existing row, but only after checking
    /// that the row exists and that its LastChanged matches the DTO's. ID, SubscribeID and
    /// LastChanged are not assigned.
    /// </summary>
    public void Update(GoodsTypeDto item)
    {
      using (ObjectContextManager<BusinessEntities> ctx = 
        ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
      {
        var obj = (from r in ctx.ObjectContext.GoodsTypes
                   where r.ID == item.ID
                   select r).FirstOrDefault();
        if (obj == null)
        {
          throw new DataNotFoundException("GoodsType");
        }
        // Both checks run before any assignment, so a stale DTO is rejected before anything is
        // changed on the entity.
        if (!obj.LastChanged.Matches(item.LastChanged))
        {
          throw new ConcurrencyException("GoodsType");
        }

        obj.Name = item.Name;
        obj.Description = item.Description;
        obj.Shape = item.Shape;
        obj.Length = item.Length;
        obj.Width = item.Width;
        obj.Height = item.Height;
        obj.Weight = item.Weight;
        obj.Color = item.Color;
        obj.LoadBearingLevel = item.LoadBearingLevel;
        obj.CaseLevel = item.CaseLevel;
        obj.CaseType = item.CaseType;
        obj.InnerNumber = item.InnerNumber;
        obj.NetWeight = item.NetWeight;
        obj.C0Allow = item.C0Allow;
        obj.C0Support = item.C0Support;
        obj.C0MaxLayer = item.C0MaxLayer;
        obj.C0MaxNoSupportRatio = item.C0MaxNoSupportRatio;
        obj.C1Allow = item.C1Allow;
        obj.C1Support = item.C1Support;
        obj.C1MaxLayer = item.C1MaxLayer;
        obj.C1MaxNoSupportRatio = item.C1MaxNoSupportRatio;
        obj.C2Allow = item.C2Allow;
        obj.C2Support = item.C2Support;
        obj.C2MaxLayer = item.C2MaxLayer;
        obj.C2MaxNoSupportRatio = item.C2MaxNoSupportRatio;
        obj.C3Allow = item.C3Allow;
        obj.C3Support = item.C3Support;
        obj.C3MaxLayer = item.C3MaxLayer;
        obj.C3MaxNoSupportRatio = item.C3MaxNoSupportRatio;
        obj.C4Allow = item.C4Allow;
        obj.C4Support = item.C4Support;
        obj.C4MaxLayer = item.C4MaxLayer;
        obj.C4MaxNoSupportRatio = item.C4MaxNoSupportRatio;
        obj.C5Allow = item.C5Allow;
        obj.C5Support = item.C5Support;
        obj.C5MaxLayer = item.C5MaxLayer;
        obj.C5MaxNoSupportRatio = item.C5MaxNoSupportRatio;

        // SaveChanges returns the number of entries written. Zero is reported as
        // UpdateFailureException instead of being treated as success.
        if (ctx.ObjectContext.SaveChanges() == 0)
        {
          throw new UpdateFailureException("GoodsType");
        }

        // A second Update with the same DTO then compares against the LastChanged the entity now
        // holds.
        item.LastChanged = obj.LastChanged;
      }
    }

    /// <summary>
    /// An ID with no row is ignored silently, unlike Fetch(id) and Update, which throw
    /// DataNotFoundException.
    /// </summary>
    public void Delete(Guid id)
    {
      using (ObjectContextManager<BusinessEntities> ctx = 
        ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
      {
        var result = (from r in ctx.ObjectContext.GoodsTypes
                      where r.ID == id
                      select r).FirstOrDefault();

        if (result != null)
        {
          ctx.ObjectContext.GoodsTypes.DeleteObject(result);
          ctx.ObjectContext.SaveChanges();
        }
      }
    }

    /// <summary>
    /// Applies the same subscriber and name filter as Fetch, so a pager sized from this count
    /// matches the pages Fetch returns. nameFilter comes before subscribeID here, the reverse of
    /// Exists(name, subscribeID).
    /// </summary>
    public int GetTotalCount(string nameFilter, Guid subscribeID)
    {
      using (ObjectContextManager<BusinessEntities> ctx = 
        ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
      {
        var result =
          from r in ctx.ObjectContext.GoodsTypes
          where r.SubscribeID == subscribeID
          select r;

        if (!string.IsNullOrEmpty(nameFilter))
        {
          result = result.Where(r => r.Name.Contains(nameFilter));
        }

        return result.Count();
      }
    }
  }
}
