// Stands in for SQL Server Compact and its EF6 provider: the EF6 provider services of the SQLite
// stand-in (manifest, commands, and creating, finding and deleting the database file).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerCeStandIn
{
    public sealed class SqliteProviderServices : DbProviderServices
    {
        /// <summary>The invariant name under which the App.config registers this provider.</summary>
        public const string ProviderInvariantName = "SqlServerCeStandIn.Sqlite";

        public static readonly SqliteProviderServices Instance = new SqliteProviderServices();

        private static readonly SqliteProviderManifest Manifest = new SqliteProviderManifest();

        private SqliteProviderServices()
        {
        }

        /// <summary>
        /// This stub's token is always "SQLite", where the SQL Server Compact provider gives "4.0".
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            if (!(connection is SqliteConnection))
                throw new ArgumentException("The SQLite stand-in needs a SqliteConnection.", nameof(connection));
            return SqliteProviderManifest.Token;
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => Manifest;

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            if (commandTree == null) throw new ArgumentNullException(nameof(commandTree));
            var generator = new SqlGenerator();
            var columnTypes = new List<Type>();
            string sql;
            switch (commandTree)
            {
                case DbQueryCommandTree query:
                    sql = generator.Query(query, columnTypes);
                    break;
                case DbInsertCommandTree insert:
                    sql = generator.Insert(insert, columnTypes);
                    break;
                case DbUpdateCommandTree update:
                    sql = generator.Update(update, columnTypes);
                    break;
                case DbDeleteCommandTree delete:
                    sql = generator.Delete(delete);
                    break;
                default:
                    throw new NotSupportedException("The SQLite stand-in cannot run a " + commandTree.CommandTreeKind + " command tree.");
            }
            return new SqliteCommandDefinition(sql, commandTree.Parameters.Select(p => p.Key).ToList(), generator.Parameters,
                generator.UsesStamp, columnTypes.ToArray());
        }

        /// <summary>Microsoft.Data.Sqlite wants DBNull, not null.</summary>
        protected override void SetDbParameterValue(DbParameter parameter, TypeUsage parameterType, object value)
        {
            parameter.Value = value ?? DBNull.Value;
        }

        // ------------------------------------------------------------------ the database file

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            var path = FilePath(connection);
            return path != null && File.Exists(path) && new FileInfo(path).Length > 0;
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            var path = FilePath(connection);
            var folder = path == null ? null : Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);

            var script = DbCreateDatabaseScript(SqliteProviderManifest.Token, storeItemCollection);
            var opened = connection.State != ConnectionState.Open;
            if (opened) connection.Open();
            try
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = script;
                    if (commandTimeout.HasValue) command.CommandTimeout = commandTimeout.Value;
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                if (opened) connection.Close();
            }
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            var path = FilePath(connection);
            if (connection.State == ConnectionState.Open) connection.Close();
            SqliteConnection.ClearAllPools();
            if (path != null && File.Exists(path)) File.Delete(path);
        }

        /// <summary>The Data Source as a full path; null for an in-memory database.</summary>
        private static string FilePath(DbConnection connection)
        {
            var source = new SqliteConnectionStringBuilder(connection.ConnectionString).DataSource;
            if (string.IsNullOrEmpty(source) || source == ":memory:") return null;
            return Path.GetFullPath(source);
        }

        /// <summary>
        /// CREATE TABLE for each entity set: columns with their store types and NOT NULL, the
        /// primary key (a single int identity key becomes INTEGER PRIMARY KEY AUTOINCREMENT) and a
        /// foreign key per referential constraint, cascading where the principal end says so.
        /// </summary>
        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            if (storeItemCollection == null) throw new ArgumentNullException(nameof(storeItemCollection));
            var containers = storeItemCollection.GetItems<EntityContainer>();
            var foreignKeys = new Dictionary<EntitySet, List<string>>();
            foreach (var associationSet in containers.SelectMany(c => c.BaseEntitySets.OfType<AssociationSet>()))
            {
                foreach (var constraint in associationSet.ElementType.ReferentialConstraints)
                {
                    var principal = associationSet.AssociationSetEnds[constraint.FromRole.Name].EntitySet;
                    var dependent = associationSet.AssociationSetEnds[constraint.ToRole.Name].EntitySet;
                    var clause = "FOREIGN KEY (" + string.Join(", ", constraint.ToProperties.Select(p => SqlGenerator.Quote(p.Name)))
                                 + ") REFERENCES " + SqlGenerator.Quote(SqlGenerator.TableName(principal))
                                 + " (" + string.Join(", ", constraint.FromProperties.Select(p => SqlGenerator.Quote(p.Name))) + ")";
                    if (constraint.FromRole.DeleteBehavior == OperationAction.Cascade) clause += " ON DELETE CASCADE";
                    if (!foreignKeys.TryGetValue(dependent, out var list)) foreignKeys[dependent] = list = new List<string>();
                    list.Add(clause);
                }
            }

            var script = new StringBuilder();
            foreach (var set in containers.SelectMany(c => c.BaseEntitySets.OfType<EntitySet>()))
            {
                var type = set.ElementType;
                var lines = new List<string>();
                var keyDone = false;
                foreach (var p in type.Properties)
                {
                    var storeType = p.TypeUsage.EdmType.Name;
                    if (type.KeyMembers.Count == 1 && type.KeyMembers[0] == p && p.IsStoreGeneratedIdentity
                        && (storeType == "int" || storeType == "integer" || storeType == "smallint" || storeType == "tinyint"))
                    {
                        lines.Add(SqlGenerator.Quote(p.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT");
                        keyDone = true;
                        continue;
                    }
                    lines.Add(SqlGenerator.Quote(p.Name) + " " + ColumnType(p.TypeUsage) + (p.Nullable ? "" : " NOT NULL"));
                }
                if (!keyDone && type.KeyMembers.Count > 0)
                    lines.Add("PRIMARY KEY (" + string.Join(", ", type.KeyMembers.Select(k => SqlGenerator.Quote(k.Name))) + ")");
                if (foreignKeys.TryGetValue(set, out var keys)) lines.AddRange(keys);
                script.Append("CREATE TABLE ").Append(SqlGenerator.Quote(SqlGenerator.TableName(set)))
                    .Append(" (\n    ").Append(string.Join(",\n    ", lines)).Append("\n);\n");
            }
            return script.ToString();
        }

        private static string ColumnType(TypeUsage type)
        {
            var name = type.EdmType.Name;
            if (name == "nvarchar" && type.Facets.TryGetValue("MaxLength", false, out var length) && !length.IsUnbounded && length.Value != null)
                return name + "(" + length.Value + ")";
            if (name == "decimal" && type.Facets.TryGetValue("Precision", false, out var precision) && precision.Value != null
                && type.Facets.TryGetValue("Scale", false, out var scale) && scale.Value != null)
                return name + "(" + precision.Value + ", " + scale.Value + ")";
            return name;
        }
    }
}
