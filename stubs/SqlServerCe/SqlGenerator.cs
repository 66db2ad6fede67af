// Stands in for SQL Server Compact and its EF6 provider: turns EF6 command trees (queries,
// inserts, updates, deletes) into SQLite SQL.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerCeStandIn
{
    /// <summary>
    /// The value of an expression in SQL: a scalar SQL expression, or a record (entity, row,
    /// join result) whose members are values in turn. Records are flattened into columns
    /// wherever a SELECT list is written.
    /// </summary>
    internal abstract class SqlValue
    {
    }

    internal sealed class SqlScalar : SqlValue
    {
        public SqlScalar(string sql) { Sql = sql; }
        public readonly string Sql;
    }

    internal sealed class SqlRecord : SqlValue
    {
        private readonly Dictionary<string, SqlValue> _members = new Dictionary<string, SqlValue>();

        public void Add(string name, SqlValue value) => _members[name] = value;

        public SqlValue this[string name] =>
            _members.TryGetValue(name, out var v) ? v : throw new NotSupportedException("The SQLite stand-in found no member " + name + ".");
    }

    /// <summary>
    /// A SELECT statement under construction. Each relational node of the tree adds its clause
    /// here while that keeps the meaning, and otherwise the statement so far becomes a subquery
    /// in the FROM clause of a new one.
    /// </summary>
    internal sealed class SelectStatement
    {
        public string From;                 // null: a single row without FROM
        public bool SingleSource;           // From is one table or subquery, not a join
        public SqlValue Element;            // the row, in terms of the FROM aliases
        public TypeUsage ElementType;
        public readonly List<string> Where = new List<string>();
        public List<string> GroupBy;        // set once grouped (empty: one group over all rows)
        public List<string> OrderBy = new List<string>();
        public string Limit;
        public string Offset;
        public bool Distinct;
        public bool Projected;              // Element holds expressions, not just columns

        public bool Plain => From != null && Where.Count == 0 && GroupBy == null && OrderBy.Count == 0
                             && Limit == null && Offset == null && !Distinct && !Projected;

        public bool Paged => Limit != null || Offset != null;
    }

    internal sealed class SqlGenerator
    {
        internal const string StampParameter = "stamp";

        private readonly Dictionary<string, SqlValue> _variables = new Dictionary<string, SqlValue>();
        private readonly HashSet<string> _aliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private bool _dml;

        /// <summary>Constants written as parameters: name (without @) and value.</summary>
        internal readonly List<KeyValuePair<string, object>> Parameters = new List<KeyValuePair<string, object>>();

        /// <summary>True when the statement sets a row-version column from the stamp parameter.</summary>
        internal bool UsesStamp { get; private set; }

        internal static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        internal static string TableName(EntitySetBase set) => string.IsNullOrEmpty(set.Table) ? set.Name : set.Table;

        internal static IEnumerable<EdmProperty> Columns(EntitySetBase set) => set.ElementType.Members.OfType<EdmProperty>();

        internal static bool IsRowVersion(EdmProperty property)
        {
            var name = property.TypeUsage.EdmType.Name;
            return string.Equals(name, "timestamp", StringComparison.OrdinalIgnoreCase)
                   || string.Equals(name, "rowversion", StringComparison.OrdinalIgnoreCase);
        }

        // ------------------------------------------------------------------ queries

        public string Query(DbQueryCommandTree tree, List<Type> columnTypes)
        {
            var select = Relation(tree.Query, "Query");
            return Render(select, columnTypes);
        }

        private SelectStatement Relation(DbExpression e, string hint)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                {
                    var set = ((DbScanExpression)e).Target;
                    var alias = NewAlias(hint);
                    var record = new SqlRecord();
                    foreach (var p in Columns(set))
                        record.Add(p.Name, new SqlScalar(Quote(alias) + "." + Quote(p.Name)));
                    return new SelectStatement
                    {
                        From = Quote(TableName(set)) + " AS " + Quote(alias),
                        SingleSource = true,
                        Element = record,
                        ElementType = ElementTypeOf(e)
                    };
                }
                case DbExpressionKind.Filter:
                {
                    var f = (DbFilterExpression)e;
                    var s = Input(f.Input, x => x.GroupBy == null && !x.Paged && !x.Distinct);
                    s.Where.Add(Scalar(f.Predicate));
                    return s;
                }
                case DbExpressionKind.Project:
                {
                    var p = (DbProjectExpression)e;
                    var s = Input(p.Input, x => !x.Distinct);
                    s.Element = Value(p.Projection);
                    s.ElementType = ElementTypeOf(e);
                    s.Projected = true;
                    return s;
                }
                case DbExpressionKind.Sort:
                {
                    var o = (DbSortExpression)e;
                    var s = Input(o.Input, x => !x.Paged && !x.Distinct);
                    s.OrderBy = SortKeys(o.SortOrder);
                    return s;
                }
                case DbExpressionKind.Skip:
                {
                    var k = (DbSkipExpression)e;
                    var s = Input(k.Input, x => !x.Paged && !x.Distinct);
                    s.OrderBy = SortKeys(k.SortOrder);
                    s.Offset = Scalar(k.Count);
                    return s;
                }
                case DbExpressionKind.Limit:
                {
                    var l = (DbLimitExpression)e;
                    var s = Relation(l.Argument, hint);
                    if (s.Limit != null) s = Wrap(s, hint);
                    s.Limit = Scalar(l.Limit);
                    return s;
                }
                case DbExpressionKind.Distinct:
                {
                    var s = Relation(((DbDistinctExpression)e).Argument, hint);
                    if (s.Paged || s.Distinct) s = Wrap(s, hint);
                    s.Distinct = true;
                    s.OrderBy.Clear();
                    return s;
                }
                case DbExpressionKind.GroupBy:
                    return GroupBy((DbGroupByExpression)e);
                case DbExpressionKind.InnerJoin:
                case DbExpressionKind.LeftOuterJoin:
                case DbExpressionKind.FullOuterJoin:
                {
                    var j = (DbJoinExpression)e;
                    var left = JoinInput(j.Left, true);
                    var right = JoinInput(j.Right, false);
                    var kind = e.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN "
                        : e.ExpressionKind == DbExpressionKind.LeftOuterJoin ? " LEFT OUTER JOIN " : " FULL OUTER JOIN ";
                    var record = new SqlRecord();
                    record.Add(j.Left.VariableName, left.Element);
                    record.Add(j.Right.VariableName, right.Element);
                    return new SelectStatement
                    {
                        From = left.From + kind + right.From + " ON " + Scalar(j.JoinCondition),
                        Element = record,
                        ElementType = ElementTypeOf(e)
                    };
                }
                case DbExpressionKind.CrossJoin:
                {
                    var c = (DbCrossJoinExpression)e;
                    var record = new SqlRecord();
                    var from = new List<string>();
                    for (var i = 0; i < c.Inputs.Count; i++)
                    {
                        var input = JoinInput(c.Inputs[i], i == 0);
                        record.Add(c.Inputs[i].VariableName, input.Element);
                        from.Add(input.From);
                    }
                    return new SelectStatement
                    {
                        From = string.Join(" CROSS JOIN ", from),
                        Element = record,
                        ElementType = ElementTypeOf(e)
                    };
                }
                case DbExpressionKind.UnionAll:
                {
                    var u = (DbUnionAllExpression)e;
                    var type = ElementTypeOf(e);
                    var left = Relation(u.Left, hint);
                    left.ElementType = type;
                    var right = Relation(u.Right, hint);
                    right.ElementType = type;
                    var sql = "SELECT * FROM (" + Render(left, null) + ") UNION ALL SELECT * FROM (" + Render(right, null) + ")";
                    return FromSubquery(sql, type, hint);
                }
                case DbExpressionKind.NewInstance:
                {
                    // A collection written out element by element, e.g. the single row that
                    // Any() and Count() at the top level are projected from.
                    var n = (DbNewInstanceExpression)e;
                    var type = ElementTypeOf(e);
                    if (n.Arguments.Count == 1)
                        return new SelectStatement { Element = Value(n.Arguments[0]), ElementType = type, Projected = true };
                    if (n.Arguments.Count == 0)
                    {
                        var empty = new SelectStatement { Element = Placeholder(type), ElementType = type, Projected = true };
                        empty.Where.Add("0");
                        return empty;
                    }
                    var parts = n.Arguments.Select(a => "SELECT * FROM (" + Render(new SelectStatement { Element = Value(a), ElementType = type }, null) + ")");
                    return FromSubquery(string.Join(" UNION ALL ", parts), type, hint);
                }
                default:
                    throw new NotSupportedException("The SQLite stand-in cannot translate a " + e.ExpressionKind + " expression as a row source"
                                                    + (e.ExpressionKind == DbExpressionKind.CrossApply || e.ExpressionKind == DbExpressionKind.OuterApply
                                                        ? " (SQLite has no APPLY)." : "."));
            }
        }

        /// <summary>The input of a node: extended in place when <paramref name="canExtend"/> allows, else wrapped; its variable is bound.</summary>
        private SelectStatement Input(DbExpressionBinding binding, Func<SelectStatement, bool> canExtend)
        {
            var s = Relation(binding.Expression, binding.VariableName);
            if (!canExtend(s)) s = Wrap(s, binding.VariableName);
            _variables[binding.VariableName] = s.Element;
            return s;
        }

        /// <summary>A join operand: a table, a join (on the left only) or a subquery.</summary>
        private SelectStatement JoinInput(DbExpressionBinding binding, bool leftmost)
        {
            var s = Relation(binding.Expression, binding.VariableName);
            if (!s.Plain || (!leftmost && !s.SingleSource)) s = Wrap(s, binding.VariableName);
            _variables[binding.VariableName] = s.Element;
            return s;
        }

        private SelectStatement GroupBy(DbGroupByExpression g)
        {
            var s = Relation(g.Input.Expression, g.Input.VariableName);
            if (s.GroupBy != null || s.Paged || s.Distinct) s = Wrap(s, g.Input.VariableName);
            s.OrderBy.Clear();
            _variables[g.Input.VariableName] = s.Element;
            _variables[g.Input.GroupVariableName] = s.Element;

            var type = ElementTypeOf(g);
            var names = ((RowType)type.EdmType).Properties.Select(p => p.Name).ToList();
            var record = new SqlRecord();
            var keys = new List<string>();
            var i = 0;
            foreach (var key in g.Keys)
            {
                var sql = Scalar(key);
                keys.Add(sql);
                record.Add(names[i++], new SqlScalar(sql));
            }
            foreach (var aggregate in g.Aggregates)
                record.Add(names[i++], new SqlScalar(Aggregate(aggregate)));

            s.GroupBy = keys;
            s.Element = record;
            s.ElementType = type;
            s.Projected = true;
            return s;
        }

        private string Aggregate(DbAggregate aggregate)
        {
            if (!(aggregate is DbFunctionAggregate f))
                throw new NotSupportedException("The SQLite stand-in cannot translate a group aggregate.");
            string name;
            switch (f.Function.Name)
            {
                case "Count":
                case "BigCount": name = "COUNT"; break;
                case "Sum": name = "SUM"; break;
                case "Min": name = "MIN"; break;
                case "Max": name = "MAX"; break;
                case "Avg": name = "AVG"; break;
                default: throw new NotSupportedException("The SQLite stand-in has no aggregate " + f.Function.FullName + ".");
            }
            return name + "(" + (f.Distinct ? "DISTINCT " : "") + Scalar(f.Arguments[0]) + ")";
        }

        private List<string> SortKeys(IEnumerable<DbSortClause> clauses) =>
            clauses.Where(c => c.Expression.ExpressionKind != DbExpressionKind.Constant)
                .Select(c => Position(Scalar(c.Expression)) + (c.Ascending ? " ASC" : " DESC"))
                .ToList();

        /// <summary>SQLite reads a bare integer in ORDER BY or GROUP BY as a column number.</summary>
        private static string Position(string sql) =>
            long.TryParse(sql, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out _) ? "CAST(" + sql + " AS INTEGER)" : sql;

        /// <summary>Makes the statement a subquery in the FROM clause of a new statement.</summary>
        private SelectStatement Wrap(SelectStatement s, string hint)
        {
            var alias = NewAlias(hint);
            var columns = new List<KeyValuePair<string, string>>();
            var element = Flatten(s.Element, s.ElementType, "C", columns, new HashSet<string>(StringComparer.OrdinalIgnoreCase), null, alias);
            return new SelectStatement
            {
                From = "(" + Write(s, columns) + ") AS " + Quote(alias),
                SingleSource = true,
                Element = element,
                ElementType = s.ElementType
            };
        }

        private SelectStatement FromSubquery(string sql, TypeUsage type, string hint)
        {
            var alias = NewAlias(hint);
            var columns = new List<KeyValuePair<string, string>>();
            var element = Flatten(Placeholder(type), type, "C", columns, new HashSet<string>(StringComparer.OrdinalIgnoreCase), null, alias);
            return new SelectStatement
            {
                From = "(" + sql + ") AS " + Quote(alias),
                SingleSource = true,
                Element = element,
                ElementType = type
            };
        }

        /// <summary>The statement as SQL, its row flattened into columns; their CLR types go to <paramref name="columnTypes"/>.</summary>
        private string Render(SelectStatement s, List<Type> columnTypes)
        {
            var columns = new List<KeyValuePair<string, string>>();
            Flatten(s.Element, s.ElementType, "C", columns, new HashSet<string>(StringComparer.OrdinalIgnoreCase), columnTypes, null);
            return Write(s, columns);
        }

        private static string Write(SelectStatement s, List<KeyValuePair<string, string>> columns)
        {
            var sb = new StringBuilder("SELECT ");
            if (s.Distinct) sb.Append("DISTINCT ");
            sb.Append(columns.Count == 0 ? "1 AS \"C\"" : string.Join(", ", columns.Select(c => c.Value + " AS " + Quote(c.Key))));
            if (s.From != null) sb.Append("\nFROM ").Append(s.From);
            if (s.Where.Count > 0) sb.Append("\nWHERE ").Append(string.Join(" AND ", s.Where));
            if (s.GroupBy != null && s.GroupBy.Count > 0) sb.Append("\nGROUP BY ").Append(string.Join(", ", s.GroupBy.Select(Position)));
            if (s.OrderBy.Count > 0) sb.Append("\nORDER BY ").Append(string.Join(", ", s.OrderBy));
            // In SQLite, LIMIT -1 stands for no limit, so an OFFSET alone still gets the LIMIT
            // clause that SQLite requires before it. SQL Server Compact has no LIMIT keyword and
            // pages with OFFSET and FETCH after ORDER BY instead.
            if (s.Paged) sb.Append("\nLIMIT ").Append(s.Limit ?? "-1");
            if (s.Offset != null) sb.Append(" OFFSET ").Append(s.Offset);
            return sb.ToString();
        }

        /// <summary>
        /// Walks the value along its type, adding one column per primitive member (name made
        /// unique); returns the same shape with each member read from <paramref name="alias"/>.
        /// </summary>
        private static SqlValue Flatten(SqlValue value, TypeUsage type, string name, List<KeyValuePair<string, string>> columns,
            HashSet<string> used, List<Type> columnTypes, string alias)
        {
            if (type.EdmType is StructuralType structural)
            {
                var record = value as SqlRecord ?? throw new NotSupportedException("The SQLite stand-in expected a row of " + type.EdmType.Name + ".");
                var result = new SqlRecord();
                foreach (var p in structural.Members.OfType<EdmProperty>())
                    result.Add(p.Name, Flatten(record[p.Name], p.TypeUsage, p.Name, columns, used, columnTypes, alias));
                return result;
            }
            if (!(type.EdmType is PrimitiveType primitive) || !(value is SqlScalar scalar))
                throw new NotSupportedException("The SQLite stand-in cannot put a " + type.EdmType.Name + " into a column.");
            var column = name;
            for (var n = 1; !used.Add(column); n++) column = name + n;
            columns.Add(new KeyValuePair<string, string>(column, scalar.Sql));
            columnTypes?.Add(primitive.ClrEquivalentType);
            return alias == null ? null : new SqlScalar(Quote(alias) + "." + Quote(column));
        }

        /// <summary>The shape of a row of the given type with NULL in every column.</summary>
        private static SqlValue Placeholder(TypeUsage type)
        {
            if (!(type.EdmType is StructuralType structural)) return new SqlScalar("NULL");
            var record = new SqlRecord();
            foreach (var p in structural.Members.OfType<EdmProperty>()) record.Add(p.Name, Placeholder(p.TypeUsage));
            return record;
        }

        private static TypeUsage ElementTypeOf(DbExpression e) => ((CollectionType)e.ResultType.EdmType).TypeUsage;

        private string NewAlias(string hint)
        {
            var name = string.IsNullOrEmpty(hint) ? "T" : hint;
            var alias = name;
            for (var n = 1; !_aliases.Add(alias); n++) alias = name + "_" + n;
            return alias;
        }

        // ------------------------------------------------------------------ scalar expressions

        private SqlValue Value(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.VariableReference:
                {
                    var name = ((DbVariableReferenceExpression)e).VariableName;
                    return _variables.TryGetValue(name, out var v) ? v : throw new NotSupportedException("The SQLite stand-in found no variable " + name + ".");
                }
                case DbExpressionKind.Property:
                {
                    var p = (DbPropertyExpression)e;
                    var instance = Value(p.Instance) as SqlRecord ?? throw new NotSupportedException("The SQLite stand-in expected a row for " + p.Property.Name + ".");
                    return instance[p.Property.Name];
                }
                case DbExpressionKind.NewInstance when e.ResultType.EdmType is StructuralType structural:
                {
                    var n = (DbNewInstanceExpression)e;
                    var record = new SqlRecord();
                    var members = structural.Members.OfType<EdmProperty>().ToList();
                    for (var i = 0; i < members.Count; i++) record.Add(members[i].Name, Value(n.Arguments[i]));
                    return record;
                }
                default:
                    return new SqlScalar(Scalar(e));
            }
        }

        private string Scalar(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Constant:
                    return Constant((DbConstantExpression)e);
                case DbExpressionKind.Null:
                    return "NULL";
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.VariableReference:
                case DbExpressionKind.Property:
                case DbExpressionKind.NewInstance:
                    return Value(e) is SqlScalar s ? s.Sql : throw new NotSupportedException("The SQLite stand-in cannot use a row as a single value.");
                case DbExpressionKind.Equals: return Binary(e, " = ");
                case DbExpressionKind.NotEquals: return Binary(e, " <> ");
                case DbExpressionKind.LessThan: return Binary(e, " < ");
                case DbExpressionKind.LessThanOrEquals: return Binary(e, " <= ");
                case DbExpressionKind.GreaterThan: return Binary(e, " > ");
                case DbExpressionKind.GreaterThanOrEquals: return Binary(e, " >= ");
                case DbExpressionKind.And: return Binary(e, " AND ");
                case DbExpressionKind.Or: return Binary(e, " OR ");
                case DbExpressionKind.Not:
                {
                    var argument = ((DbNotExpression)e).Argument;
                    if (argument.ExpressionKind == DbExpressionKind.IsEmpty)
                        return "EXISTS (" + Render(Relation(((DbIsEmptyExpression)argument).Argument, "Exists"), null) + ")";
                    return "(NOT " + Scalar(argument) + ")";
                }
                case DbExpressionKind.IsNull: return "(" + Scalar(((DbIsNullExpression)e).Argument) + " IS NULL)";
                case DbExpressionKind.Plus: return Arithmetic(e, " + ");
                case DbExpressionKind.Minus: return Arithmetic(e, " - ");
                case DbExpressionKind.Multiply: return Arithmetic(e, " * ");
                case DbExpressionKind.Divide: return Arithmetic(e, " / ");
                case DbExpressionKind.Modulo: return Arithmetic(e, " % ");
                case DbExpressionKind.UnaryMinus: return "(-" + Scalar(((DbArithmeticExpression)e).Arguments[0]) + ")";
                case DbExpressionKind.Case:
                {
                    var c = (DbCaseExpression)e;
                    var sb = new StringBuilder("CASE");
                    for (var i = 0; i < c.When.Count; i++)
                        sb.Append(" WHEN ").Append(Scalar(c.When[i])).Append(" THEN ").Append(Scalar(c.Then[i]));
                    return sb.Append(" ELSE ").Append(Scalar(c.Else)).Append(" END").ToString();
                }
                case DbExpressionKind.Cast:
                    return Cast(Scalar(((DbCastExpression)e).Argument), e.ResultType);
                case DbExpressionKind.Like:
                {
                    var l = (DbLikeExpression)e;
                    var sql = "(" + Scalar(l.Argument) + " LIKE " + Scalar(l.Pattern);
                    if (l.Escape.ExpressionKind != DbExpressionKind.Null) sql += " ESCAPE " + Scalar(l.Escape);
                    return sql + ")";
                }
                case DbExpressionKind.In:
                {
                    var n = (DbInExpression)e;
                    return n.List.Count == 0 ? "0" : "(" + Scalar(n.Item) + " IN (" + string.Join(", ", n.List.Select(Scalar)) + "))";
                }
                case DbExpressionKind.IsEmpty:
                    return "NOT EXISTS (" + Render(Relation(((DbIsEmptyExpression)e).Argument, "IsEmpty"), null) + ")";
                case DbExpressionKind.Element:
                    return "(" + Render(Relation(((DbElementExpression)e).Argument, "Element"), null) + ")";
                case DbExpressionKind.Function:
                    return Function((DbFunctionExpression)e);
                default:
                    throw new NotSupportedException("The SQLite stand-in cannot translate a " + e.ExpressionKind + " expression.");
            }
        }

        private string Binary(DbExpression e, string op)
        {
            var b = (DbBinaryExpression)e;
            return "(" + Scalar(b.Left) + op + Scalar(b.Right) + ")";
        }

        private string Arithmetic(DbExpression e, string op)
        {
            var a = (DbArithmeticExpression)e;
            var left = Scalar(a.Arguments[0]);
            // Decimal values may be stored as integers; divide them as reals.
            if (e.ExpressionKind == DbExpressionKind.Divide && Kind(e.ResultType) == PrimitiveTypeKind.Decimal)
                left = "CAST(" + left + " AS REAL)";
            return "(" + left + op + Scalar(a.Arguments[1]) + ")";
        }

        private static PrimitiveTypeKind? Kind(TypeUsage type) => (type.EdmType as PrimitiveType)?.PrimitiveTypeKind;

        private static string Cast(string sql, TypeUsage type)
        {
            switch (Kind(type))
            {
                case PrimitiveTypeKind.Boolean:
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16:
                case PrimitiveTypeKind.Int32:
                case PrimitiveTypeKind.Int64:
                    return "CAST(" + sql + " AS INTEGER)";
                case PrimitiveTypeKind.Single:
                case PrimitiveTypeKind.Double:
                    return "CAST(" + sql + " AS REAL)";
                case PrimitiveTypeKind.Decimal:
                    return "CAST(" + sql + " AS NUMERIC)";
                case PrimitiveTypeKind.String:
                    return "CAST(" + sql + " AS TEXT)";
                case PrimitiveTypeKind.Binary:
                    return "CAST(" + sql + " AS BLOB)";
                default:
                    // Guid (16-byte blob) and DateTime (text) keep their stored form.
                    return sql;
            }
        }

        private string Constant(DbConstantExpression c)
        {
            var value = c.Value;
            if (!_dml)
            {
                switch (value)
                {
                    case bool b: return b ? "1" : "0";
                    case byte _:
                    case sbyte _:
                    case short _:
                    case int _:
                    case long _:
                        return Convert.ToString(value, CultureInfo.InvariantCulture);
                    case string s when s.IndexOf('\0') < 0:
                        return "'" + s.Replace("'", "''") + "'";
                }
            }
            var name = (_dml ? "p" : "const") + Parameters.Count.ToString(CultureInfo.InvariantCulture);
            Parameters.Add(new KeyValuePair<string, object>(name, value));
            return "@" + name;
        }

        private string Function(DbFunctionExpression f)
        {
            var args = f.Arguments.Select(Scalar).ToList();
            if (f.Function.NamespaceName == "Edm")
            {
                switch (f.Function.Name)
                {
                    // In SQLite, instr and the = used by StartsWith and EndsWith compare text
                    // case-sensitively. SQL Server Compact compares text case-insensitively under
                    // its default collation, so here a match that differs only in letter case is
                    // not found.
                    case "Contains": return "(instr(" + args[0] + ", " + args[1] + ") > 0)";
                    case "StartsWith": return "(substr(" + args[0] + ", 1, length(" + args[1] + ")) = " + args[1] + ")";
                    case "EndsWith": return "(length(" + args[1] + ") = 0 OR substr(" + args[0] + ", -length(" + args[1] + ")) = " + args[1] + ")";
                    case "IndexOf": return "instr(" + args[1] + ", " + args[0] + ")";
                    case "Length": return "length(" + args[0] + ")";
                    case "Concat": return "(" + args[0] + " || " + args[1] + ")";
                    case "ToLower": return "lower(" + args[0] + ")";
                    case "ToUpper": return "upper(" + args[0] + ")";
                    case "Trim": return "trim(" + args[0] + ")";
                    case "Substring": return "substr(" + args[0] + ", " + args[1] + ", " + args[2] + ")";
                }
            }
            // Only the string functions listed above, in the Edm namespace, are translated here;
            // any other canonical function, such as Abs or Year, throws. The SQL Server Compact
            // provider maps many such functions to its own.
            throw new NotSupportedException("The SQLite stand-in has no function " + f.Function.FullName + ".");
        }

        // ------------------------------------------------------------------ inserts, updates, deletes

        /// <summary>
        /// INSERT, then (when EF wants server values back) a SELECT of the new row by its rowid.
        /// A row-version column is set from the stamp parameter.
        /// </summary>
        public string Insert(DbInsertCommandTree tree, List<Type> columnTypes)
        {
            _dml = true;
            var set = ((DbScanExpression)tree.Target.Expression).Target;
            var table = Quote(TableName(set));
            BindTarget(tree.Target, table, set);

            var columns = new List<string>();
            var values = new List<string>();
            foreach (DbSetClause clause in tree.SetClauses)
            {
                columns.Add(Quote(((DbPropertyExpression)clause.Property).Property.Name));
                values.Add(Scalar(clause.Value));
            }
            AddStamps(set, tree.SetClauses, p => { columns.Add(Quote(p.Name)); values.Add("@" + StampParameter); });

            var sql = columns.Count == 0
                ? "INSERT INTO " + table + " DEFAULT VALUES"
                : "INSERT INTO " + table + " (" + string.Join(", ", columns) + ")\nVALUES (" + string.Join(", ", values) + ")";
            // The new row is read back through SQLite's rowid and last_insert_rowid(), in the same
            // command text after a semicolon. SQL Server Compact has no rowid and runs only one
            // statement per command.
            if (tree.Returning != null)
                sql += ";\n" + Returning(tree.Returning, table, columnTypes) + "\nWHERE rowid = last_insert_rowid()";
            return sql;
        }

        /// <summary>
        /// UPDATE with EF's predicate (key and concurrency columns), then (when EF wants server
        /// values back) a SELECT of the row by its key, which finds nothing when the UPDATE
        /// changed no row, so that EF sees a concurrency conflict.
        /// </summary>
        public string Update(DbUpdateCommandTree tree, List<Type> columnTypes)
        {
            _dml = true;
            var set = ((DbScanExpression)tree.Target.Expression).Target;
            var table = Quote(TableName(set));
            BindTarget(tree.Target, table, set);

            var assignments = new List<string>();
            foreach (DbSetClause clause in tree.SetClauses)
                assignments.Add(Quote(((DbPropertyExpression)clause.Property).Property.Name) + " = " + Scalar(clause.Value));
            AddStamps(set, tree.SetClauses, p => assignments.Add(Quote(p.Name) + " = @" + StampParameter));
            if (assignments.Count == 0)
            {
                var key = Quote(set.ElementType.KeyMembers[0].Name);
                assignments.Add(key + " = " + key);
            }

            var sql = "UPDATE " + table + " SET " + string.Join(", ", assignments) + "\nWHERE " + Scalar(tree.Predicate);
            if (tree.Returning != null)
            {
                var keys = new List<string>();
                CollectKeyComparisons(tree.Predicate, tree.Target.VariableName, set.ElementType, keys);
                if (keys.Count != set.ElementType.KeyMembers.Count)
                    throw new NotSupportedException("The SQLite stand-in cannot find the key of " + set.Name + " in the update predicate.");
                sql += ";\n" + Returning(tree.Returning, table, columnTypes) + "\nWHERE changes() > 0 AND " + string.Join(" AND ", keys);
            }
            return sql;
        }

        public string Delete(DbDeleteCommandTree tree)
        {
            _dml = true;
            var set = ((DbScanExpression)tree.Target.Expression).Target;
            var table = Quote(TableName(set));
            BindTarget(tree.Target, table, set);
            return "DELETE FROM " + table + "\nWHERE " + Scalar(tree.Predicate);
        }

        private void BindTarget(DbExpressionBinding target, string table, EntitySetBase set)
        {
            var record = new SqlRecord();
            foreach (var p in Columns(set)) record.Add(p.Name, new SqlScalar(table + "." + Quote(p.Name)));
            _variables[target.VariableName] = record;
        }

        /// <summary>
        /// Each row-version column the clauses do not already assign gets the caller's stamp
        /// parameter, because SQLite fills no such column by itself. SQL Server Compact generates a
        /// new rowversion value itself on every insert and update.
        /// </summary>
        private void AddStamps(EntitySetBase set, IList<DbModificationClause> clauses, Action<EdmProperty> add)
        {
            var assigned = new HashSet<string>(clauses.OfType<DbSetClause>().Select(c => ((DbPropertyExpression)c.Property).Property.Name));
            foreach (var p in Columns(set).Where(IsRowVersion))
            {
                if (assigned.Contains(p.Name)) continue;
                add(p);
                UsesStamp = true;
            }
        }

        private string Returning(DbExpression returning, string table, List<Type> columnTypes)
        {
            var columns = new List<KeyValuePair<string, string>>();
            Flatten(Value(returning), returning.ResultType, "C", columns, new HashSet<string>(StringComparer.OrdinalIgnoreCase), columnTypes, null);
            return "SELECT " + string.Join(", ", columns.Select(c => c.Value + " AS " + Quote(c.Key))) + "\nFROM " + table;
        }

        private void CollectKeyComparisons(DbExpression predicate, string variable, EntityTypeBase type, List<string> keys)
        {
            if (predicate.ExpressionKind == DbExpressionKind.And)
            {
                var and = (DbAndExpression)predicate;
                CollectKeyComparisons(and.Left, variable, type, keys);
                CollectKeyComparisons(and.Right, variable, type, keys);
            }
            else if (predicate.ExpressionKind == DbExpressionKind.Equals)
            {
                var eq = (DbComparisonExpression)predicate;
                if (IsKeyOf(eq.Left, variable, type) || IsKeyOf(eq.Right, variable, type)) keys.Add(Scalar(eq));
            }
        }

        private static bool IsKeyOf(DbExpression e, string variable, EntityTypeBase type) =>
            e is DbPropertyExpression p
            && p.Instance is DbVariableReferenceExpression v && v.VariableName == variable
            && type.KeyMembers.Contains(p.Property.Name);
    }
}
