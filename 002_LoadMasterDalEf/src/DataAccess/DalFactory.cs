using System;
using LoadMaster.DalEf;

namespace LoadMaster.DataAccess
{
    /// <summary>
    /// Opens the data layer: a manager whose providers (I…Dal) work on the business database or
    /// on the subscription (users and companies) database.
    /// </summary>
    public static class DalFactory
    {
        /// <summary>
        /// Connection string of the business database.
        /// </summary>
        public static string BusinessEntityStr { get; set; }

        /// <summary>
        /// Connection string of the subscription database.
        /// </summary>
        public static string SubcriptionEntityStr { get; set; }

        /// <summary>
        /// Whether the strings above are database names rather than connection strings.
        /// </summary>
        public static bool UseDatabaseName { get; set; }

        /// <summary>
        /// A manager on the business database.
        /// </summary>
        public static IDalManager GetManager()
        {
            return GetManager(0);
        }

        /// <summary>
        /// 0 gives the business database, any other index the subscription database.
        /// </summary>
        public static IDalManager GetManager(int conIndex)
        {
            return new DalManager(conIndex);
        }

        public static IDalManager GetManager(Database database)
        {
            return GetManager(1);
        }

        public static IDalManager GetManager(DataSource dataSource)
        {
            return GetManager(1);
        }
    }

    /// <summary>
    /// Holds the database open while its providers work.
    /// </summary>
    public interface IDalManager : IDisposable
    {
        T GetProvider<T>() where T : class;
    }

    /// <summary>
    /// The subscription database, by name.
    /// </summary>
    public enum Database
    {
        CompanyFrameWork
    }

    /// <summary>
    /// The subscription database, by source.
    /// </summary>
    public enum DataSource
    {
        MsSqlStar
    }

    /// <summary>
    /// The row asked for is not in the database.
    /// </summary>
    public class DataNotFoundException : Exception
    {
        public DataNotFoundException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The row was changed by someone else since it was read.
    /// </summary>
    public class ConcurrencyException : Exception
    {
        public ConcurrencyException(string message) : base(message)
        {
        }
    }

    public static class ByteArrayExtensions
    {
        /// <summary>
        /// True when both stamps hold the same bytes, or both are null.
        /// </summary>
        public static bool Matches(this byte[] value, byte[] other)
        {
            if (value == null || other == null)
                return value == other;
            if (value.Length != other.Length)
                return false;
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] != other[i])
                    return false;
            }
            return true;
        }
    }
}

namespace LoadMaster.Dto
{
    /// <summary>
    /// The transfer objects live in LoadMaster.DataAccess; this namespace is kept for the files
    /// that import it.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace LoadMaster.Dal
{
    /// <summary>
    /// The data contracts live in LoadMaster.DataAccess; this namespace is kept for the files
    /// that import it.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
