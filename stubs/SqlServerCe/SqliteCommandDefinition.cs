// Stands in for SQL Server Compact and its EF6 provider: the commands the SQLite stand-in hands
// to EF, and the reader that gives back each column as the CLR type EF expects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerCeStandIn
{
    /// <summary>
    /// SQL, the parameters (those of the tree, without values, and constants with theirs) and the
    /// result column types. Each command made from it gets a fresh row-version stamp.
    /// </summary>
    internal sealed class SqliteCommandDefinition : DbCommandDefinition
    {
        private readonly string _sql;
        private readonly IList<string> _treeParameters;
        private readonly IList<KeyValuePair<string, object>> _constants;
        private readonly bool _usesStamp;
        private readonly Type[] _columnTypes;

        public SqliteCommandDefinition(string sql, IList<string> treeParameters, IList<KeyValuePair<string, object>> constants,
            bool usesStamp, Type[] columnTypes)
        {
            _sql = sql;
            _treeParameters = treeParameters;
            _constants = constants;
            _usesStamp = usesStamp;
            _columnTypes = columnTypes;
        }

        public override DbCommand CreateCommand()
        {
            var command = new SqliteCommand(_sql);
            foreach (var name in _treeParameters) command.Parameters.Add(new SqliteParameter(name, DBNull.Value));
            foreach (var constant in _constants) command.Parameters.Add(new SqliteParameter(constant.Key, constant.Value ?? DBNull.Value));
            // SQL Server Compact assigns rowversion values itself each time a row is inserted or
            // updated, but here the stamp is computed on the client when the command is created
            // and passed in as a parameter, so executing the same command object again writes the
            // same stamp rather than a new one.
            if (_usesStamp) command.Parameters.Add(new SqliteParameter(SqlGenerator.StampParameter, RowVersion.Next()));
            return new SqliteStandInCommand(command, _columnTypes);
        }
    }

    /// <summary>
    /// Row versions: a process-wide counter seeded from the clock (never behind it), written as
    /// 8 big-endian bytes so that later stamps also compare greater byte by byte.
    /// </summary>
    internal static class RowVersion
    {
        private static long _last = DateTime.UtcNow.Ticks;

        public static byte[] Next()
        {
            long last, next;
            do
            {
                last = Interlocked.Read(ref _last);
                next = Math.Max(last + 1, DateTime.UtcNow.Ticks);
            } while (Interlocked.CompareExchange(ref _last, next, last) != last);
            var bytes = BitConverter.GetBytes(next);
            if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
            return bytes;
        }
    }

    /// <summary>A SqliteCommand whose readers convert the columns to the types of the command tree's result.</summary>
    internal sealed class SqliteStandInCommand : DbCommand
    {
        private readonly SqliteCommand _inner;
        private readonly Type[] _columnTypes;

        public SqliteStandInCommand(SqliteCommand inner, Type[] columnTypes)
        {
            _inner = inner;
            _columnTypes = columnTypes;
        }

        public override string CommandText { get => _inner.CommandText; set => _inner.CommandText = value; }
        public override int CommandTimeout { get => _inner.CommandTimeout; set => _inner.CommandTimeout = value; }
        public override CommandType CommandType { get => _inner.CommandType; set => _inner.CommandType = value; }
        public override UpdateRowSource UpdatedRowSource { get => _inner.UpdatedRowSource; set => _inner.UpdatedRowSource = value; }
        public override bool DesignTimeVisible { get => _inner.DesignTimeVisible; set => _inner.DesignTimeVisible = value; }
        protected override DbConnection DbConnection { get => _inner.Connection; set => _inner.Connection = (SqliteConnection)value; }
        protected override DbParameterCollection DbParameterCollection => _inner.Parameters;
        protected override DbTransaction DbTransaction { get => _inner.Transaction; set => _inner.Transaction = (SqliteTransaction)value; }

        public override void Cancel() => _inner.Cancel();
        public override int ExecuteNonQuery() => _inner.ExecuteNonQuery();
        public override object ExecuteScalar() => _inner.ExecuteScalar();
        public override void Prepare() => _inner.Prepare();
        protected override DbParameter CreateDbParameter() => _inner.CreateParameter();

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) =>
            new SqliteStandInDataReader(_inner.ExecuteReader(behavior), _columnTypes);

        protected override void Dispose(bool disposing)
        {
            if (disposing) _inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// SQLite gives back Int64, Double, String and byte[]; this reader turns each column of the
    /// first result into the CLR type of the tree's result (Int32, Boolean, Single, Guid,
    /// DateTime, ...), through GetValue as through the typed getters.
    /// </summary>
    internal sealed class SqliteStandInDataReader : DbDataReader
    {
        private readonly SqliteDataReader _inner;
        private Type[] _columnTypes;

        public SqliteStandInDataReader(SqliteDataReader inner, Type[] columnTypes)
        {
            _inner = inner;
            _columnTypes = columnTypes;
        }

        private Type TypeOf(int ordinal) =>
            _columnTypes != null && ordinal < _columnTypes.Length ? _columnTypes[ordinal] : null;

        public override object GetValue(int ordinal)
        {
            if (_inner.IsDBNull(ordinal)) return DBNull.Value;
            var type = TypeOf(ordinal);
            return type == null ? _inner.GetValue(ordinal) : Read(ordinal, type);
        }

        private object Read(int ordinal, Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return _inner.GetBoolean(ordinal);
                case TypeCode.Byte: return _inner.GetByte(ordinal);
                case TypeCode.SByte: return (sbyte)_inner.GetInt64(ordinal);
                case TypeCode.Int16: return _inner.GetInt16(ordinal);
                case TypeCode.Int32: return _inner.GetInt32(ordinal);
                case TypeCode.Int64: return _inner.GetInt64(ordinal);
                case TypeCode.Single: return _inner.GetFloat(ordinal);
                case TypeCode.Double: return _inner.GetDouble(ordinal);
                case TypeCode.Decimal: return _inner.GetDecimal(ordinal);
                case TypeCode.DateTime: return _inner.GetDateTime(ordinal);
                case TypeCode.String: return _inner.GetString(ordinal);
            }
            if (type == typeof(Guid)) return _inner.GetGuid(ordinal);
            if (type == typeof(byte[])) return _inner.GetFieldValue<byte[]>(ordinal);
            if (type == typeof(DateTimeOffset)) return _inner.GetDateTimeOffset(ordinal);
            if (type == typeof(TimeSpan)) return _inner.GetTimeSpan(ordinal);
            return _inner.GetValue(ordinal);
        }

        public override T GetFieldValue<T>(int ordinal)
        {
            if (typeof(T) == typeof(object)) return (T)GetValue(ordinal);
            return (T)Read(ordinal, typeof(T));
        }

        public override Type GetFieldType(int ordinal) => TypeOf(ordinal) ?? _inner.GetFieldType(ordinal);

        public override int GetValues(object[] values)
        {
            var n = Math.Min(values.Length, FieldCount);
            for (var i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public override bool GetBoolean(int ordinal) => _inner.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => _inner.GetByte(ordinal);
        public override char GetChar(int ordinal) => _inner.GetChar(ordinal);
        public override DateTime GetDateTime(int ordinal) => _inner.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => _inner.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => _inner.GetDouble(ordinal);
        public override float GetFloat(int ordinal) => _inner.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => _inner.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => _inner.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => _inner.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => _inner.GetInt64(ordinal);
        public override string GetString(int ordinal) => _inner.GetString(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) =>
            _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) =>
            _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override bool IsDBNull(int ordinal) => _inner.IsDBNull(ordinal);
        public override string GetName(int ordinal) => _inner.GetName(ordinal);
        public override int GetOrdinal(string name) => _inner.GetOrdinal(name);
        public override string GetDataTypeName(int ordinal) => _inner.GetDataTypeName(ordinal);
        public override DataTable GetSchemaTable() => _inner.GetSchemaTable();

        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public override int FieldCount => _inner.FieldCount;
        public override bool HasRows => _inner.HasRows;
        public override bool IsClosed => _inner.IsClosed;
        public override int RecordsAffected => _inner.RecordsAffected;
        public override int Depth => _inner.Depth;

        public override bool Read() => _inner.Read();

        public override bool NextResult()
        {
            // The column types describe the first result only.
            _columnTypes = null;
            return _inner.NextResult();
        }

        public override void Close() => _inner.Close();
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);

        protected override void Dispose(bool disposing)
        {
            if (disposing) _inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
