// Stands in for SQL Server Compact and its EF6 provider: the default connection factory of the
// SQLite stand-in (as SqlCeConnectionFactory was for SQL Server Compact).
using System;
using System.Data.Common;
using System.Data.Entity.Infrastructure;
using System.IO;
using Microsoft.Data.Sqlite;

namespace SqlServerCeStandIn
{
    /// <summary>
    /// Makes a SqliteConnection from a connection string (or, given a bare name, for the file
    /// name.db in the program's folder). Backslashes in the Data Source become the platform's
    /// directory separator, and foreign keys are switched on unless the string says otherwise,
    /// so that ON DELETE CASCADE works.
    /// </summary>
    public sealed class SqliteConnectionFactory : IDbConnectionFactory
    {
        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            if (string.IsNullOrWhiteSpace(nameOrConnectionString))
                throw new ArgumentException("A connection string or database name is needed.", nameof(nameOrConnectionString));
            var builder = nameOrConnectionString.IndexOf('=') >= 0
                ? new SqliteConnectionStringBuilder(nameOrConnectionString)
                : new SqliteConnectionStringBuilder
                {
                    DataSource = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, nameOrConnectionString + ".db")
                };
            builder.DataSource = builder.DataSource.Replace('\\', Path.DirectorySeparatorChar);
            if (builder.ForeignKeys == null) builder.ForeignKeys = true;
            return new SqliteConnection(builder.ToString());
        }
    }
}
