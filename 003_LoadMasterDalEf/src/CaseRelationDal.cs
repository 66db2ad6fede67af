/*
 * Stores and reads links between two GUID references in the CaseRelations set, with each method
 * opening its own BusinessEntities context through ObjectContextManager. Insert writes one link,
 * DeleteByUpcase removes matching links in bulk, and GetUpcaseNames resolves each linked UpcaseRef
 * to a GoodsTypes name.
 */
using System;
using System.Linq;
using LoadMaster.Dal;
using Csla;
using Csla.Core;
using Csla.Data;

namespace LoadMaster.DalEf
{
    public class CaseRelationDal : ICaseRelationDal
    {
        public void Insert(CaseRelationDto data)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                var newItem = new CaseRelation()
                {
                    UpcaseRef = data.UpcaseRef,
                    UndercaseRef = data.UndercaseRef,
                };

                ctx.ObjectContext.CaseRelations.AddObject(newItem);
                ctx.ObjectContext.SaveChanges();
            }

        }

        public void DeleteByUpcase(Guid upcaseRef)
        {
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                //Delete these rows
                foreach (var cr in ctx.ObjectContext.CaseRelations.Where(r => r.UndercaseRef == upcaseRef).ToList())
                {
                    // ToList above fixes the matched set before any row is marked deleted; all of
                    // them are then removed by the single SaveChanges below.
                    ctx.ObjectContext.CaseRelations.DeleteObject(cr);
                }
                ctx.ObjectContext.SaveChanges();

            }
        }

        public MobileList<string> GetUpcaseNames(Guid undercaseRef)
        {
            var result = new MobileList<string>();
            using (var ctx = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName))
            {
                foreach (var item in ctx.ObjectContext.CaseRelations.Where(r => r.UndercaseRef == undercaseRef).ToList())
                {
                    // One GoodsTypes lookup runs per relation row. References with no matching
                    // GoodsTypes row are skipped, and repeated names are kept.
                    var upCase = ctx.ObjectContext.GoodsTypes.FirstOrDefault(r => r.ID == item.UpcaseRef);
                    if (upCase != null)
                    {
                        result.Add(upCase.Name);
                    }
                }
            }

            return result;
        }

    }
}
