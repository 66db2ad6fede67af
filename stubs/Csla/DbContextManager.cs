// Stand-in for the CSLA .NET framework: Csla.Data.EF6.DbContextManager.
using System;
using System.Collections.Generic;
using System.Data.Entity;

namespace Csla.Data.EF6
{
    /// <summary>
    /// Shares one context of type C per connection string while managers for it are open on
    /// the thread; the context is disposed with the last manager.
    /// </summary>
    public class DbContextManager<C> : IDisposable where C : DbContext
    {
        [ThreadStatic]
        private static Dictionary<string, DbContextManager<C>> _open;

        private readonly string _key;
        private int _references;

        private DbContextManager(string key, string database)
        {
            _key = key;
            DbContext = (C)Activator.CreateInstance(typeof(C), database);
        }

        public C DbContext { get; }

        public static DbContextManager<C> GetManager(string database)
        {
            if (_open == null)
                _open = new Dictionary<string, DbContextManager<C>>();
            string key = typeof(C).FullName + "|" + database;
            if (!_open.TryGetValue(key, out var manager))
                _open[key] = manager = new DbContextManager<C>(key, database);
            manager._references++;
            return manager;
        }

        public void Dispose()
        {
            if (--_references == 0)
            {
                _open.Remove(_key);
                DbContext.Dispose();
            }
        }
    }
}
