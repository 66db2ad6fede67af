/*
 * Creates data access objects for LoadMaster interfaces by naming convention, and holds one
 * DbContextManager open for its own lifetime, so a provider that opens a manager for the same name
 * shares that context.
 */
using LoadMaster.DataAccess;
using LoadMaster.Identity;
using System;

namespace LoadMaster.DalEf
{
    /// <summary>
    /// Provider factory based on EF Code First
    /// </summary>
    public class DalManager : IDalManager, IDisposable
    {
        /// <summary>
        /// Resolves to this namespace plus a placeholder, LoadMaster.DalEf.{0}.
        /// </summary>
        private static string _typeMask = typeof(DalManager).FullName.Replace("DalManager", "{0}");

        /// <summary>
        /// IContainerTypeDal loses its first letter, giving LoadMaster.DalEf.ContainerTypeDal,
        /// which is built through its parameterless constructor; a name that resolves to no type
        /// throws NotImplementedException.
        /// </summary>
        public T GetProvider<T>() where T : class
        {
            // create a class instance of the primary data portal implementation
            string className = string.Format(_typeMask, typeof(T).Name.Substring(1));
            Type type = Type.GetType(className);

            if (type != null)
            {
                return Activator.CreateInstance(type) as T;
            }
            else
            {
                // you can't go any further!
                throw new NotImplementedException(className);
            }
        }

        public IDisposable ConnectionManager { get; private set; }

        /// <summary>
        /// conIndex 0 opens the business context; any other value opens the subscription context.
        /// </summary>
        public DalManager(int conIndex)
        {
            if (conIndex == 0)
            {
                ConnectionManager = Csla.Data.EF6.DbContextManager<BusinessEntities>.GetManager(DalFactory.BusinessEntityStr);
            }
            else
            {
                ConnectionManager = Csla.Data.EF6.DbContextManager<ApplicationDbContext>.GetManager(DalFactory.SubcriptionEntityStr);
            }
        }

        public void Dispose()
        {
            ConnectionManager.Dispose();
            ConnectionManager = null;
        }
    }
}
