/*
 * Returns Dal implementations found by naming convention and holds one context manager open for
 * its own lifetime. conIndex 0 selects BusinessEntities and any other value selects
 * SubscriptionEntities; Dispose releases that manager.
 */
using System;
using System.Data.Objects;
using Csla.Data;
using LoadMaster.Dal;

namespace LoadMaster.DalEf
{
    public class DalManager : IDalManager, IDisposable
    {
        public T GetProvider<T>() where T : class
        {
            //Find the type
            var mask = _typeMask;
            // Drops the first letter of the interface name, so ICaseRelationDal resolves to
            // LoadMaster.DalEf.CaseRelationDal. The class needs a public parameterless
            // constructor, and as T yields null if it does not implement T.
            var typeName = string.Format(mask, typeof(T).Name.Substring(1));
            var type = Type.GetType(typeName);
            if (type != null)
                return Activator.CreateInstance(type) as T;
            throw new NotImplementedException(typeName);
        }

        private static string _typeMask = typeof(DalManager).FullName.Replace("DalManager", "{0}");






        #region IDisposable 成員

        public DalManager(int conIndex)
        {
            if (conIndex == 0)
            {
                ConnectionManager = ObjectContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr, DalFactory.UseDatabaseName);
            }
            else
            {
                ConnectionManager = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName);
            }

        }

        public IDisposable ConnectionManager { get; private set; }

        public void Dispose()
        {
            ConnectionManager.Dispose();
            ConnectionManager = null;
        }

        #endregion
    }
}
