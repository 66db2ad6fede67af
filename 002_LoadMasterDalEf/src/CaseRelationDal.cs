/*
 * Reads and writes CaseRelation rows through CSLA's DbContextManager, which supplies the
 * BusinessEntities context named by DalFactory.BusinessEntityStr and releases it at the end of
 * each using block. Insert adds a pair only if it is absent, DeleteByUpcase removes every pair for
 * one upper case, and GetUpcaseNames turns a lower case into the names of its upper cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla.Data.EF6;
using LoadMaster.DataAccess;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LoadMaster.DalEf
{
    public class CaseRelationDal : LoadMaster.DataAccess.ICaseRelationDal
    {
        public void Insert(CaseRelationDto data)
        {
            using (var manager = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                // The composite key allows at most one match, so SingleOrDefault never meets two
                // rows. An existing pair makes Insert do nothing rather than hit a key violation.
                var oldr = manager.DbContext.CaseRelations.SingleOrDefault(r => r.UpcaseRef.Equals(data.UpcaseRef) && r.UndercaseRef.Equals(data.UndercaseRef));
                if (oldr == null)
                {
                    oldr = new CaseRelation() { UpcaseRef = data.UpcaseRef, UndercaseRef = data.UndercaseRef };
                    manager.DbContext.CaseRelations.Add(oldr);
                    manager.DbContext.SaveChanges();
                }            
            }
        }

        public void DeleteByUpcase(Guid upcaseRef)
        {
            using (var manager = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                // ToList loads the rows first, so removing them does not alter the query being
                // enumerated. If no rows match, SaveChanges writes nothing.
                foreach (CaseRelation item in manager.DbContext.CaseRelations.Where(r => r.UpcaseRef == upcaseRef).ToList())
                {
                    manager.DbContext.CaseRelations.Remove(item);
                }
                manager.DbContext.SaveChanges();
            }
        }

        public string[] GetUpcaseNames(Guid undercaseRef)
        {
            var list = new List<String>();
            using (var manager = DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr))
            {
                // Runs one GoodsTypes lookup per relation. Relations whose UpcaseRef matches no
                // goods type are skipped, and if nothing matches the result is an empty array.
                foreach (CaseRelation item in manager.DbContext.CaseRelations.Where(r => r.UndercaseRef == undercaseRef).ToList())
                {
                    var gt = manager.DbContext.GoodsTypes.FirstOrDefault(r => r.ID == item.UpcaseRef);
                    if (gt != null) { list.Add(gt.Name); }
                }
            }

            return list.ToArray();
        }
    }
}
