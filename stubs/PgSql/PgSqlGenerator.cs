// A stand-in for SQL Server's EF6 provider over PostgreSQL: writes PostgreSQL for EF's command trees
// (queries, inserts with RETURNING, updates, deletes, function calls). Identifiers are folded to lower
// case and double-quoted, since SQL Server matches names without regard to case.
namespace MelnoLio.Stubs.PgSql
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity.Core.Common.CommandTrees;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Npgsql;
    using NpgsqlTypes;

    /// <summary>
    /// Translates one command tree. Every relational node becomes a SELECT under construction
    /// (<see cref="Sel"/>); a node merges into its input's SELECT where SQL allows, else wraps it as a
    /// subquery. Row values are tracked as shapes: a string is one SQL scalar, a <see cref="Rec"/> a
    /// row of named shapes.
    /// </summary>
    internal sealed class PgSqlGenerator
    {
        private readonly List<NpgsqlParameter> parameters;
        private readonly Dictionary<string, object> vars = new Dictionary<string, object>();
        private bool dml;
        private int aliases;

        private PgSqlGenerator(List<NpgsqlParameter> parameters)
        {
            this.parameters = parameters;
        }

        /// <summary>
        /// Writes the SQL of a tree. Constants of data-changing trees become parameters, added to the list.
        /// </summary>
        internal static string Generate(DbCommandTree tree, List<NpgsqlParameter> parameters)
        {
            var g = new PgSqlGenerator(parameters);
            if (tree is DbQueryCommandTree)
            {
                var query = ((DbQueryCommandTree)tree).Query;
                if (!(query.ResultType.EdmType is CollectionType))
                {
                    return "SELECT " + g.Scalar(query) + " AS \"c\"";
                }
                return g.Sql(g.Materialize(g.Relation(query)));
            }
            g.dml = true;
            if (tree is DbInsertCommandTree)
            {
                var t = (DbInsertCommandTree)tree;
                var target = g.Target(t.Target);
                var sets = t.SetClauses.Cast<DbSetClause>().ToList();
                return "INSERT INTO " + target
                    + (sets.Count == 0 ? " DEFAULT VALUES" : " (" + string.Join(", ", sets.Select(s => Quote(((DbPropertyExpression)s.Property).Property.Name)))
                        + ") VALUES (" + string.Join(", ", sets.Select(s => g.Scalar(s.Value))) + ")")
                    + g.Returning(t.Returning);
            }
            if (tree is DbUpdateCommandTree)
            {
                var t = (DbUpdateCommandTree)tree;
                var target = g.Target(t.Target);
                var sets = t.SetClauses.Cast<DbSetClause>().Select(s => Quote(((DbPropertyExpression)s.Property).Property.Name) + " = " + g.Scalar(s.Value)).ToList();
                if (sets.Count == 0)
                {
                    // Nothing to set (the update only reads back generated values): a no-op
                    // assignment still reports the matched row.
                    string key = Quote(((DbScanExpression)t.Target.Expression).Target.ElementType.KeyMembers[0].Name);
                    sets.Add(key + " = " + key);
                }
                return "UPDATE " + target + " SET " + string.Join(", ", sets) + " WHERE " + g.Scalar(t.Predicate) + g.Returning(t.Returning);
            }
            if (tree is DbDeleteCommandTree)
            {
                var t = (DbDeleteCommandTree)tree;
                return "DELETE FROM " + g.Target(t.Target) + " WHERE " + g.Scalar(t.Predicate);
            }
            if (tree is DbFunctionCommandTree)
            {
                var f = ((DbFunctionCommandTree)tree).EdmFunction;
                if (f.CommandTextAttribute != null)
                {
                    return TSqlCommandInterceptor.Rewrite(f.CommandTextAttribute);
                }
                var args = f.Parameters.Where(p => p.Mode == ParameterMode.In || p.Mode == ParameterMode.InOut).Select(p => "@" + p.Name);
                // A function import runs as a set-returning function inside a SELECT, whereas SQL
                // Server's provider runs it as a stored procedure. In and InOut parameters are
                // passed by name, and Out parameters get no argument.
                return "SELECT * FROM " + FunctionName(f) + "(" + string.Join(", ", args) + ")";
            }
            throw new NotSupportedException("Command tree " + tree.GetType().Name);
        }

        // ---- names and types ----

        internal static string Quote(string name)
        {
            return "\"" + name.ToLowerInvariant().Replace("\"", "\"\"") + "\"";
        }

        private static string FunctionName(EdmFunction f)
        {
            return Quote(f.Schema ?? "dbo") + "." + Quote(f.StoreFunctionNameAttribute ?? f.Name);
        }

        /// <summary>
        /// The PostgreSQL type for a SQL Server store type (or an EDM primitive type).
        /// </summary>
        internal static string PgType(TypeUsage type)
        {
            switch (type.EdmType.Name.ToLowerInvariant())
            {
                case "int": return "integer";
                case "bigint": return "bigint";
                // tinyint becomes smallint, so negatives and values above 255 are accepted, which
                // SQL Server's tinyint (0 to 255) rejects.
                case "smallint": case "tinyint": return "smallint";
                case "bit": return "boolean";
                case "decimal": case "numeric": case "money": case "smallmoney": return "numeric";
                case "float": return "double precision";
                case "real": return "real";
                // datetime and smalldatetime become timestamp with microsecond precision. SQL
                // Server rounds datetime to steps of 1/300 s and smalldatetime to the minute,
                // which does not happen here.
                case "datetime": case "datetime2": case "smalldatetime": return "timestamp";
                case "date": return "date";
                case "time": return "time";
                // timestamptz keeps the instant but not its offset. A value stored as 10:00 +02:00
                // reads back in the session's time zone, while SQL Server's datetimeoffset returns
                // +02:00.
                case "datetimeoffset": return "timestamptz";
                case "uniqueidentifier": return "uuid";
                case "binary": case "varbinary": case "varbinary(max)": case "image": case "rowversion": case "timestamp": return "bytea";
            }
            var primitive = type.EdmType as PrimitiveType;
            switch (primitive == null ? PrimitiveTypeKind.String : primitive.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: return "boolean";
                case PrimitiveTypeKind.Byte: case PrimitiveTypeKind.SByte: case PrimitiveTypeKind.Int16: return "smallint";
                case PrimitiveTypeKind.Int32: return "integer";
                case PrimitiveTypeKind.Int64: return "bigint";
                case PrimitiveTypeKind.Decimal: return "numeric";
                case PrimitiveTypeKind.Double: return "double precision";
                case PrimitiveTypeKind.Single: return "real";
                case PrimitiveTypeKind.DateTime: return "timestamp";
                case PrimitiveTypeKind.Time: return "time";
                case PrimitiveTypeKind.DateTimeOffset: return "timestamptz";
                case PrimitiveTypeKind.Guid: return "uuid";
                case PrimitiveTypeKind.Binary: return "bytea";
                default: return "text";
            }
        }

        internal static NpgsqlDbType NpgsqlTypeOf(TypeUsage type)
        {
            switch (PgType(type))
            {
                case "integer": return NpgsqlDbType.Integer;
                case "bigint": return NpgsqlDbType.Bigint;
                case "smallint": return NpgsqlDbType.Smallint;
                case "boolean": return NpgsqlDbType.Boolean;
                case "numeric": return NpgsqlDbType.Numeric;
                case "double precision": return NpgsqlDbType.Double;
                case "real": return NpgsqlDbType.Real;
                case "timestamp": return NpgsqlDbType.Timestamp;
                case "date": return NpgsqlDbType.Date;
                case "time": return NpgsqlDbType.Time;
                case "timestamptz": return NpgsqlDbType.TimestampTz;
                case "uuid": return NpgsqlDbType.Uuid;
                case "bytea": return NpgsqlDbType.Bytea;
                default: return NpgsqlDbType.Text;
            }
        }

        private static string Cast(string sql, TypeUsage type)
        {
            return "CAST(" + sql + " AS " + PgType(type) + ")";
        }

        // ---- shapes ----

        /// <summary>
        /// A row: named members in the order of the row's type, each a SQL scalar (string) or a Rec.
        /// </summary>
        private sealed class Rec : List<KeyValuePair<string, object>>
        {
            internal object Get(string name)
            {
                foreach (var m in this)
                {
                    if (m.Key == name)
                    {
                        return m.Value;
                    }
                }
                throw new InvalidOperationException("No member " + name);
            }
        }

        /// <summary>
        /// A SELECT under construction. A Source is a table or function not yet given an alias
        /// (Out holds its column names). Otherwise From holds the aliased FROM clause and Shape the
        /// current row over it, until Select is set; then Out holds the output column names.
        /// </summary>
        private sealed class Sel
        {
            internal string Source;
            internal bool SourceIsTable;
            internal string From;
            internal bool IsJoin;
            internal object Shape;
            internal object Out;
            internal List<string> Select;
            internal readonly List<string> Where = new List<string>();
            internal string GroupBy, OrderBy, Limit, Offset, SetOp;
            internal bool Distinct, WithTies;

            internal bool Plain
            {
                get { return Select == null && GroupBy == null && Limit == null && Offset == null && !Distinct && SetOp == null; }
            }
        }

        private string NewAlias()
        {
            return "t" + (++aliases).ToString(CultureInfo.InvariantCulture);
        }

        private static object Qualify(object shape, string alias)
        {
            var rec = shape as Rec;
            if (rec == null)
            {
                return alias + "." + shape;
            }
            var result = new Rec();
            result.AddRange(rec.Select(m => new KeyValuePair<string, object>(m.Key, Qualify(m.Value, alias))));
            return result;
        }

        private static object Flatten(object shape, string name, List<string> select, HashSet<string> used)
        {
            var rec = shape as Rec;
            if (rec != null)
            {
                var result = new Rec();
                result.AddRange(rec.Select(m => new KeyValuePair<string, object>(m.Key, Flatten(m.Value, m.Key, select, used))));
                return result;
            }
            string alias = name.ToLowerInvariant();
            for (int i = 1; !used.Add(alias); i++)
            {
                alias = name.ToLowerInvariant() + i.ToString(CultureInfo.InvariantCulture);
            }
            alias = "\"" + alias.Replace("\"", "\"\"") + "\"";
            select.Add(shape + " AS " + alias);
            return alias;
        }

        private T With<T>(string variable, object shape, Func<T> body)
        {
            object saved;
            bool had = vars.TryGetValue(variable, out saved);
            vars[variable] = shape;
            try
            {
                return body();
            }
            finally
            {
                if (had)
                {
                    vars[variable] = saved;
                }
                else
                {
                    vars.Remove(variable);
                }
            }
        }

        private Sel Statement(Sel s)
        {
            if (s.Source == null)
            {
                return s;
            }
            string alias = NewAlias();
            return new Sel { From = s.Source + " AS " + alias, Shape = Qualify(s.Out, alias) };
        }

        private Sel Wrap(Sel s)
        {
            s = Materialize(s);
            string alias = NewAlias();
            return new Sel { From = "(" + Sql(s) + ") AS " + alias, Shape = Qualify(s.Out, alias) };
        }

        private Sel Materialize(Sel s)
        {
            s = Statement(s);
            if (s.Select == null)
            {
                s.Select = new List<string>();
                s.Out = Flatten(s.Shape, "c", s.Select, new HashSet<string>());
            }
            return s;
        }

        private string Sql(Sel s)
        {
            if (s.SetOp != null)
            {
                return s.SetOp;
            }
            var sb = new StringBuilder("SELECT ");
            if (s.Distinct)
            {
                sb.Append("DISTINCT ");
            }
            sb.Append(s.Select.Count == 0 ? "1 AS \"c\"" : string.Join(", ", s.Select));
            if (s.From != null)
            {
                sb.Append(" FROM ").Append(s.From);
            }
            if (s.Where.Count > 0)
            {
                sb.Append(" WHERE ").Append(string.Join(" AND ", s.Where));
            }
            if (s.GroupBy != null)
            {
                sb.Append(" GROUP BY ").Append(s.GroupBy);
            }
            if (s.OrderBy != null)
            {
                sb.Append(" ORDER BY ").Append(s.OrderBy);
            }
            if (s.Limit != null)
            {
                sb.Append(s.WithTies ? " FETCH FIRST (" + s.Limit + ") ROWS WITH TIES" : " LIMIT " + s.Limit);
            }
            if (s.Offset != null)
            {
                sb.Append(" OFFSET ").Append(s.Offset);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A relation as an item of a FROM clause, with the shape of its rows there.
        /// </summary>
        private string FromItem(Sel s, bool right, bool lateral, out object shape)
        {
            string alias;
            if (s.Source != null)
            {
                alias = NewAlias();
                shape = Qualify(s.Out, alias);
                return (lateral && !s.SourceIsTable ? "LATERAL " : "") + s.Source + " AS " + alias;
            }
            if (!lateral && s.IsJoin && s.Plain && s.Where.Count == 0 && s.OrderBy == null)
            {
                shape = s.Shape;
                return right ? "(" + s.From + ")" : s.From;
            }
            s = Materialize(s);
            alias = NewAlias();
            shape = Qualify(s.Out, alias);
            return (lateral ? "LATERAL (" : "(") + Sql(s) + ") AS " + alias;
        }

        private string Target(DbExpressionBinding target)
        {
            var set = ((DbScanExpression)target.Expression).Target;
            vars[target.VariableName] = Columns(set);
            return Quote(set.Schema ?? "dbo") + "." + Quote(set.Table ?? set.Name);
        }

        private static Rec Columns(EntitySetBase set)
        {
            var columns = new Rec();
            columns.AddRange(set.ElementType.Members.OfType<EdmProperty>().Select(p => new KeyValuePair<string, object>(p.Name, Quote(p.Name))));
            return columns;
        }

        private string Returning(DbExpression returning)
        {
            if (returning == null)
            {
                return "";
            }
            // EF reads the values back by column name, so the names keep their model spelling.
            var rec = (Rec)ShapeOf(returning);
            return " RETURNING " + string.Join(", ", rec.Select(m => m.Value + " AS \"" + m.Key.Replace("\"", "\"\"") + "\""));
        }

        // ---- relations ----

        private Sel Relation(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                {
                    var set = ((DbScanExpression)e).Target;
                    var columns = Columns(set);
                    string definingQuery = set.DefiningQuery;
                    return new Sel
                    {
                        Source = definingQuery != null ? "(" + TSqlCommandInterceptor.Rewrite(definingQuery) + ")" : Quote(set.Schema ?? "dbo") + "." + Quote(set.Table ?? set.Name),
                        SourceIsTable = true,
                        Out = columns
                    };
                }
                case DbExpressionKind.Filter:
                {
                    var f = (DbFilterExpression)e;
                    var s = Input(f.Input.Expression, x => x.Plain);
                    s.Where.Add(With(f.Input.VariableName, s.Shape, () => Scalar(f.Predicate)));
                    return s;
                }
                case DbExpressionKind.Project:
                {
                    var p = (DbProjectExpression)e;
                    var s = Input(p.Input.Expression, x => x.Select == null && x.SetOp == null);
                    var shape = With(p.Input.VariableName, s.Shape, () => ShapeOf(p.Projection));
                    s.Select = new List<string>();
                    s.Out = Flatten(shape, "c", s.Select, new HashSet<string>());
                    return s;
                }
                case DbExpressionKind.Sort:
                {
                    var o = (DbSortExpression)e;
                    var s = Input(o.Input.Expression, x => x.Plain);
                    s.OrderBy = With(o.Input.VariableName, s.Shape, () => Order(o.SortOrder));
                    return s;
                }
                case DbExpressionKind.Skip:
                {
                    var k = (DbSkipExpression)e;
                    var s = Input(k.Input.Expression, x => x.Plain);
                    s.OrderBy = With(k.Input.VariableName, s.Shape, () => Order(k.SortOrder));
                    s.Offset = Scalar(k.Count);
                    return s;
                }
                case DbExpressionKind.Limit:
                {
                    var l = (DbLimitExpression)e;
                    var s = Statement(Relation(l.Argument));
                    if (s.Limit != null || s.SetOp != null || (l.WithTies && s.OrderBy == null))
                    {
                        s = Wrap(s);
                    }
                    s.Limit = Scalar(l.Limit);
                    s.WithTies = l.WithTies && s.OrderBy != null;
                    return s;
                }
                case DbExpressionKind.Distinct:
                {
                    var s = Statement(Relation(((DbDistinctExpression)e).Argument));
                    if (s.Limit != null || s.Offset != null || s.OrderBy != null || s.Distinct || s.SetOp != null)
                    {
                        s = Wrap(s);
                    }
                    s = Materialize(s);
                    s.Distinct = true;
                    return s;
                }
                case DbExpressionKind.GroupBy:
                    return GroupBy((DbGroupByExpression)e);
                case DbExpressionKind.InnerJoin:
                case DbExpressionKind.LeftOuterJoin:
                case DbExpressionKind.FullOuterJoin:
                {
                    var j = (DbJoinExpression)e;
                    object left, right;
                    string l = FromItem(Relation(j.Left.Expression), false, false, out left);
                    string r = FromItem(Relation(j.Right.Expression), true, false, out right);
                    string on = With(j.Left.VariableName, left, () => With(j.Right.VariableName, right, () => Scalar(j.JoinCondition)));
                    string kind = e.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN " : e.ExpressionKind == DbExpressionKind.LeftOuterJoin ? " LEFT JOIN " : " FULL JOIN ";
                    return new Sel { From = l + kind + r + " ON " + on, IsJoin = true, Shape = new Rec { Member(j.Left.VariableName, left), Member(j.Right.VariableName, right) } };
                }
                case DbExpressionKind.CrossJoin:
                {
                    var c = (DbCrossJoinExpression)e;
                    var shape = new Rec();
                    var items = new List<string>();
                    foreach (var input in c.Inputs)
                    {
                        object s;
                        items.Add(FromItem(Relation(input.Expression), items.Count > 0, false, out s));
                        shape.Add(Member(input.VariableName, s));
                    }
                    return new Sel { From = string.Join(" CROSS JOIN ", items), IsJoin = true, Shape = shape };
                }
                case DbExpressionKind.CrossApply:
                case DbExpressionKind.OuterApply:
                {
                    var a = (DbApplyExpression)e;
                    object left, right = null;
                    string l = FromItem(Relation(a.Input.Expression), false, false, out left);
                    string r = With(a.Input.VariableName, left, () => { object s; string item = FromItem(Relation(a.Apply.Expression), true, true, out s); right = s; return item; });
                    string from = e.ExpressionKind == DbExpressionKind.CrossApply ? l + " CROSS JOIN " + r : l + " LEFT JOIN " + r + " ON TRUE";
                    return new Sel { From = from, IsJoin = true, Shape = new Rec { Member(a.Input.VariableName, left), Member(a.Apply.VariableName, right) } };
                }
                case DbExpressionKind.UnionAll:
                case DbExpressionKind.Intersect:
                case DbExpressionKind.Except:
                {
                    var b = (DbBinaryExpression)e;
                    var l = Materialize(Relation(b.Left));
                    var r = Materialize(Relation(b.Right));
                    string op = e.ExpressionKind == DbExpressionKind.UnionAll ? " UNION ALL " : e.ExpressionKind == DbExpressionKind.Intersect ? " INTERSECT " : " EXCEPT ";
                    return new Sel { SetOp = "(" + Sql(l) + ")" + op + "(" + Sql(r) + ")", Select = l.Select, Out = l.Out };
                }
                case DbExpressionKind.NewInstance:
                {
                    // A collection written out: one SELECT without FROM per element.
                    var n = (DbNewInstanceExpression)e;
                    var rows = new List<Sel>();
                    foreach (var element in n.Arguments)
                    {
                        var row = new Sel { Select = new List<string>() };
                        row.Out = Flatten(ShapeOf(element), "c", row.Select, new HashSet<string>());
                        rows.Add(row);
                    }
                    if (rows.Count == 0)
                    {
                        var empty = new Sel { Select = new List<string>() };
                        empty.Out = Flatten(NullShape(((CollectionType)e.ResultType.EdmType).TypeUsage), "c", empty.Select, new HashSet<string>());
                        empty.Where.Add("FALSE");
                        return empty;
                    }
                    return rows.Count == 1 ? rows[0] : new Sel { SetOp = string.Join(" UNION ALL ", rows.Select(x => "(" + Sql(x) + ")")), Select = rows[0].Select, Out = rows[0].Out };
                }
                case DbExpressionKind.Function:
                {
                    // A table-valued function of the store model.
                    var f = (DbFunctionExpression)e;
                    var columns = new Rec();
                    var row = ((CollectionType)e.ResultType.EdmType).TypeUsage.EdmType as RowType;
                    if (row == null)
                    {
                        break;
                    }
                    columns.AddRange(row.Properties.Select(p => new KeyValuePair<string, object>(p.Name, Quote(p.Name))));
                    return new Sel { Source = FunctionName(f.Function) + "(" + string.Join(", ", f.Arguments.Select(Scalar)) + ")", Out = columns };
                }
            }
            throw new NotSupportedException("Relational expression " + e.ExpressionKind);
        }

        private static KeyValuePair<string, object> Member(string name, object shape)
        {
            return new KeyValuePair<string, object>(name, shape);
        }

        private Sel Input(DbExpression input, Func<Sel, bool> canMerge)
        {
            var s = Statement(Relation(input));
            return canMerge(s) ? s : Wrap(s);
        }

        private Sel GroupBy(DbGroupByExpression g)
        {
            var s = Input(g.Input.Expression, x => x.Plain);
            s.OrderBy = null;
            var row = (RowType)((CollectionType)g.ResultType.EdmType).TypeUsage.EdmType;
            var values = With(g.Input.VariableName, s.Shape, () => With(g.Input.GroupVariableName, s.Shape, () =>
            {
                var keys = g.Keys.Select(Scalar).ToList();
                // A bare integer in GROUP BY would name a select-list position.
                var groupKeys = g.Keys.Select((k, i) => k.ExpressionKind == DbExpressionKind.Constant ? Cast(keys[i], k.ResultType) : keys[i]).ToList();
                s.GroupBy = groupKeys.Count == 0 ? null : string.Join(", ", groupKeys);
                return keys.Concat(g.Aggregates.Select(Aggregate)).ToList();
            }));
            var shape = new Rec();
            for (int i = 0; i < values.Count; i++)
            {
                shape.Add(Member(row.Properties[i].Name, values[i]));
            }
            s.Select = new List<string>();
            s.Out = Flatten(shape, "c", s.Select, new HashSet<string>());
            return s;
        }

        private string Aggregate(DbAggregate aggregate)
        {
            var a = aggregate as DbFunctionAggregate;
            if (a == null)
            {
                throw new NotSupportedException("Group aggregates");
            }
            string argument = a.Arguments.Count == 0 ? "*" : (a.Distinct ? "DISTINCT " : "") + Scalar(a.Arguments[0]);
            // When the result type is an integer, PostgreSQL's avg returns numeric and the CAST
            // rounds it. For 1 and 2 this gives 2 (from 1.5), where SQL Server's AVG over int
            // divides as integers and gives 1.
            return Cast(AggregateName(a.Function.Name) + "(" + argument + ")", a.ResultType);
        }

        private static string AggregateName(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "BIGCOUNT": case "COUNT_BIG": return "count";
                case "STDEV": return "stddev_samp";
                case "STDEVP": return "stddev_pop";
                case "VAR": return "var_samp";
                case "VARP": return "var_pop";
                case "AVERAGE": return "avg";
                default: return name.ToLowerInvariant();
            }
        }

        private string Order(IList<DbSortClause> keys)
        {
            // SQL Server puts NULLs first when ascending, PostgreSQL last: keep SQL Server's order.
            var items = keys.Where(k => k.Expression.ExpressionKind != DbExpressionKind.Constant)
                .Select(k => Scalar(k.Expression) + (k.Ascending ? " ASC NULLS FIRST" : " DESC NULLS LAST")).ToList();
            return items.Count == 0 ? null : string.Join(", ", items);
        }

        // ---- scalars ----

        private object ShapeOf(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.VariableReference:
                    return vars[((DbVariableReferenceExpression)e).VariableName];
                case DbExpressionKind.Property:
                {
                    var p = (DbPropertyExpression)e;
                    var instance = ShapeOf(p.Instance) as Rec;
                    if (instance == null)
                    {
                        throw new NotSupportedException("Property " + p.Property.Name + " of a scalar");
                    }
                    return instance.Get(p.Property.Name);
                }
                case DbExpressionKind.NewInstance:
                    if (!(e.ResultType.EdmType is CollectionType) && !(e.ResultType.EdmType is PrimitiveType))
                    {
                        var n = (DbNewInstanceExpression)e;
                        var names = Members(e.ResultType);
                        var rec = new Rec();
                        for (int i = 0; i < n.Arguments.Count; i++)
                        {
                            rec.Add(Member(names[i], ShapeOf(n.Arguments[i])));
                        }
                        return rec;
                    }
                    break;
                case DbExpressionKind.Null:
                    if (!(e.ResultType.EdmType is PrimitiveType))
                    {
                        return NullShape(e.ResultType);
                    }
                    break;
            }
            return Scalar(e);
        }

        private static List<string> Members(TypeUsage type)
        {
            var row = type.EdmType as RowType;
            return row != null ? row.Properties.Select(p => p.Name).ToList() : ((StructuralType)type.EdmType).Members.Select(m => m.Name).ToList();
        }

        private object NullShape(TypeUsage type)
        {
            if (type.EdmType is PrimitiveType)
            {
                return Cast("NULL", type);
            }
            var rec = new Rec();
            foreach (var m in ((StructuralType)type.EdmType).Members)
            {
                rec.Add(Member(m.Name, NullShape(m.TypeUsage)));
            }
            return rec;
        }

        private string Scalar(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Constant:
                    return Constant((DbConstantExpression)e);
                case DbExpressionKind.Null:
                    return Cast("NULL", e.ResultType);
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.VariableReference:
                case DbExpressionKind.Property:
                {
                    var shape = ShapeOf(e) as string;
                    if (shape == null)
                    {
                        throw new NotSupportedException("A row where a scalar is expected");
                    }
                    return shape;
                }
                // On text and varchar values, = here is case-sensitive and counts trailing spaces,
                // so 'A' = 'a' and 'a' = 'a ' are both false. SQL Server, with a case-insensitive
                // collation (its default) and its trailing-space padding rule, finds both true.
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
                    {
                        return "EXISTS (" + Sql(Materialize(Relation(((DbIsEmptyExpression)argument).Argument))) + ")";
                    }
                    return "(NOT " + Scalar(argument) + ")";
                }
                case DbExpressionKind.IsEmpty:
                    return "(NOT EXISTS (" + Sql(Materialize(Relation(((DbIsEmptyExpression)e).Argument))) + "))";
                case DbExpressionKind.IsNull:
                    return "(" + Scalar(((DbIsNullExpression)e).Argument) + " IS NULL)";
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
                    for (int i = 0; i < c.When.Count; i++)
                    {
                        sb.Append(" WHEN ").Append(Scalar(c.When[i])).Append(" THEN ").Append(Scalar(c.Then[i]));
                    }
                    return sb.Append(" ELSE ").Append(Scalar(c.Else)).Append(" END").ToString();
                }
                case DbExpressionKind.Cast:
                    return Cast(Scalar(((DbCastExpression)e).Argument), e.ResultType);
                case DbExpressionKind.Like:
                {
                    // Without ESCAPE, PostgreSQL would take a backslash as escape; SQL Server has none.
                    var l = (DbLikeExpression)e;
                    // PostgreSQL's LIKE is case-sensitive, so 'Abc' LIKE 'a%' does not match here,
                    // while SQL Server under a case-insensitive collation matches it.
                    return "(" + Scalar(l.Argument) + " LIKE " + Scalar(l.Pattern) + " ESCAPE "
                        + (l.Escape.ExpressionKind == DbExpressionKind.Null ? "''" : Scalar(l.Escape)) + ")";
                }
                case DbExpressionKind.In:
                {
                    var i = (DbInExpression)e;
                    return i.List.Count == 0 ? "FALSE" : "(" + Scalar(i.Item) + " IN (" + string.Join(", ", i.List.Select(Scalar)) + "))";
                }
                case DbExpressionKind.Element:
                {
                    var s = Materialize(Relation(((DbElementExpression)e).Argument));
                    var rec = s.Out as Rec;
                    if (rec != null && rec.Count != 1)
                    {
                        throw new NotSupportedException("Element of a row");
                    }
                    return "(" + Sql(s) + ")";
                }
                case DbExpressionKind.Any:
                case DbExpressionKind.All:
                {
                    var q = (DbQuantifierExpression)e;
                    var s = Input(q.Input.Expression, x => x.Plain);
                    string predicate = With(q.Input.VariableName, s.Shape, () => Scalar(q.Predicate));
                    s.Where.Add(e.ExpressionKind == DbExpressionKind.Any ? predicate : "(NOT " + predicate + " OR " + predicate + " IS NULL)");
                    s.Select = new List<string>();
                    return (e.ExpressionKind == DbExpressionKind.Any ? "EXISTS (" : "(NOT EXISTS (") + Sql(s) + (e.ExpressionKind == DbExpressionKind.Any ? ")" : "))");
                }
                case DbExpressionKind.Function:
                    return Function((DbFunctionExpression)e);
            }
            throw new NotSupportedException("Expression " + e.ExpressionKind);
        }

        private string Binary(DbExpression e, string op)
        {
            var b = (DbBinaryExpression)e;
            return "(" + Scalar(b.Left) + op + Scalar(b.Right) + ")";
        }

        private string Arithmetic(DbExpression e, string op)
        {
            var a = ((DbArithmeticExpression)e).Arguments;
            return "(" + Scalar(a[0]) + op + Scalar(a[1]) + ")";
        }

        private string Constant(DbConstantExpression c)
        {
            if (dml)
            {
                var p = new NpgsqlParameter("p" + parameters.Count.ToString(CultureInfo.InvariantCulture), NpgsqlTypeOf(c.ResultType)) { Value = c.Value };
                parameters.Add(p);
                return "@" + p.ParameterName;
            }
            var v = c.Value;
            string type = PgType(c.ResultType);
            if (v is bool)
            {
                return (bool)v ? "TRUE" : "FALSE";
            }
            if (v is string)
            {
                return "'" + ((string)v).Replace("'", "''") + "'";
            }
            if (v is int)
            {
                int i = (int)v;
                return i < 0 ? "(" + i.ToString(CultureInfo.InvariantCulture) + ")" : i.ToString(CultureInfo.InvariantCulture);
            }
            if (v is DateTime)
            {
                var d = (DateTime)v;
                return type == "date" ? "DATE '" + d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'"
                    : "TIMESTAMP '" + d.ToString("yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture) + "'";
            }
            if (v is TimeSpan)
            {
                // Outside data-changing commands, where constants are written inline, six
                // fractional digits are kept. The seventh digit (100 ns) of a TimeSpan, DateTime
                // or DateTimeOffset is dropped, which SQL Server's time(7) and datetime2(7) would
                // keep.
                return "TIME '" + ((TimeSpan)v).ToString("hh\\:mm\\:ss\\.ffffff", CultureInfo.InvariantCulture) + "'";
            }
            if (v is DateTimeOffset)
            {
                return "TIMESTAMPTZ '" + ((DateTimeOffset)v).ToString("yyyy-MM-dd HH:mm:ss.ffffffzzz", CultureInfo.InvariantCulture) + "'";
            }
            if (v is byte[])
            {
                return "DECODE('" + string.Concat(((byte[])v).Select(b => b.ToString("x2", CultureInfo.InvariantCulture))) + "', 'hex')";
            }
            if (v is double || v is float)
            {
                return "CAST('" + Convert.ToDouble(v, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture) + "' AS " + type + ")";
            }
            if (v is Guid)
            {
                return "CAST('" + v + "' AS uuid)";
            }
            return "CAST(" + Convert.ToString(v, CultureInfo.InvariantCulture) + " AS " + type + ")";
        }

        // ---- functions ----

        private string Function(DbFunctionExpression f)
        {
            var fn = f.Function;
            var a = f.Arguments;
            if (fn.AggregateAttribute && a.Count == 1 && a[0].ResultType.EdmType is CollectionType)
            {
                var s = Materialize(Relation(a[0]));
                string alias = NewAlias();
                return "(SELECT " + Cast(AggregateName(fn.Name) + "(" + Qualify(s.Out is Rec ? ((Rec)s.Out)[0].Value : s.Out, alias) + ")", f.ResultType)
                    + " FROM (" + Sql(s) + ") AS " + alias + ")";
            }
            if (fn.NamespaceName == "Edm")
            {
                return Canonical(fn.Name, a, f.ResultType);
            }
            if (fn.BuiltInAttribute && fn.NamespaceName == "SqlServer")
            {
                return Store(fn.Name.ToUpperInvariant(), a, f.ResultType);
            }
            return FunctionName(fn) + "(" + string.Join(", ", a.Select(Scalar)) + ")";
        }

        private string Canonical(string name, IList<DbExpression> a, TypeUsage type)
        {
            switch (name)
            {
                case "Abs": case "Ceiling": case "Floor": case "Power": case "Left": case "Right": case "Length":
                case "LTrim": case "RTrim": case "Replace": case "Reverse":
                    return Call(name.ToLowerInvariant(), a);
                // With one argument, round() on double precision breaks ties by the platform's
                // rule, most often to even, so 2.5 gives 2, while SQL Server rounds halves away
                // from zero and gives 3. The two-argument form casts to numeric, whose ties go
                // away from zero.
                case "Round":
                    return a.Count == 1 ? Call("round", a) : Cast("round(CAST(" + Scalar(a[0]) + " AS numeric), " + Scalar(a[1]) + ")", type);
                case "Truncate":
                    return Cast("trunc(CAST(" + Scalar(a[0]) + " AS numeric), " + Scalar(a[1]) + ")", type);
                case "Trim": return Call("btrim", a);
                case "Substring": return Call("substr", a);
                case "ToLower": return Call("lower", a);
                case "ToUpper": return Call("upper", a);
                case "Concat": return "(CAST(" + Scalar(a[0]) + " AS text) || CAST(" + Scalar(a[1]) + " AS text))";
                // strpos compares case-sensitively, so Contains, StartsWith, EndsWith, IndexOf and
                // CHARINDEX here tell 'A' from 'a'. SQL Server does not under a case-insensitive
                // collation, its default.
                case "Contains": return "(strpos(" + Scalar(a[0]) + ", " + Scalar(a[1]) + ") > 0)";
                case "StartsWith": return "(strpos(" + Scalar(a[0]) + ", " + Scalar(a[1]) + ") = 1)";
                case "EndsWith": return "(right(" + Scalar(a[0]) + ", length(" + Scalar(a[1]) + ")) = " + Scalar(a[1]) + ")";
                case "IndexOf": return "strpos(" + Scalar(a[1]) + ", " + Scalar(a[0]) + ")";
                // LOCALTIMESTAMP and now() give the start time of the current transaction, the
                // same for every statement in it. SQL Server's GETDATE and SYSDATETIME read the
                // clock at each statement, and GETDATE has 1/300 s rather than microsecond
                // precision.
                case "CurrentDateTime": return "LOCALTIMESTAMP";
                case "CurrentUtcDateTime": return "(now() AT TIME ZONE 'UTC')";
                case "CurrentDateTimeOffset": return "now()";
                case "TruncateTime": return "date_trunc('day', CAST(" + Scalar(a[0]) + " AS timestamp))";
                case "CreateDateTime": return "make_timestamp(" + string.Join(", ", a.Select(Scalar)) + ")";
                case "CreateTime": return "make_time(" + string.Join(", ", a.Select(Scalar)) + ")";
                case "Year": case "Month": case "Day": case "Hour": case "Minute": case "Second": case "Millisecond": case "DayOfYear":
                    return DatePart(name.ToLowerInvariant(), Scalar(a[0]));
                case "NewGuid": return "gen_random_uuid()";
                case "BitwiseAnd": return "(" + Scalar(a[0]) + " & " + Scalar(a[1]) + ")";
                case "BitwiseOr": return "(" + Scalar(a[0]) + " | " + Scalar(a[1]) + ")";
                case "BitwiseXor": return "(" + Scalar(a[0]) + " # " + Scalar(a[1]) + ")";
                case "BitwiseNot": return "(~" + Scalar(a[0]) + ")";
            }
            if (name.StartsWith("Add", StringComparison.Ordinal))
            {
                return DateAdd(Unit(name.Substring(3)), Scalar(a[1]), Scalar(a[0]));
            }
            if (name.StartsWith("Diff", StringComparison.Ordinal))
            {
                return DateDiff(Unit(name.Substring(4)), AsTimestamp(a[0]), AsTimestamp(a[1]));
            }
            throw new NotSupportedException("Canonical function " + name);
        }

        private string Store(string name, IList<DbExpression> a, TypeUsage type)
        {
            switch (name)
            {
                case "DATEPART": return DatePart(Unit(UnitArgument(a[0])), Scalar(a[1]));
                case "DATENAME":
                {
                    string unit = Unit(UnitArgument(a[0]));
                    // to_char's FMDay and FMMonth give English names whatever the settings, while
                    // SQL Server's DATENAME follows the session language.
                    return unit == "weekday" ? "to_char(" + Scalar(a[1]) + ", 'FMDay')"
                        : unit == "month" ? "to_char(" + Scalar(a[1]) + ", 'FMMonth')"
                        : "CAST(" + DatePart(unit, Scalar(a[1])) + " AS text)";
                }
                case "DATEADD": return DateAdd(Unit(UnitArgument(a[0])), Scalar(a[1]), Scalar(a[2]));
                case "DATEDIFF": return DateDiff(Unit(UnitArgument(a[0])), AsTimestamp(a[1]), AsTimestamp(a[2]));
                case "GETDATE": case "SYSDATETIME": case "CURRENT_TIMESTAMP": return "LOCALTIMESTAMP";
                case "GETUTCDATE": case "SYSUTCDATETIME": return "(now() AT TIME ZONE 'UTC')";
                case "LEN": return "length(rtrim(" + Scalar(a[0]) + "))";
                // octet_length counts the bytes of the text in the database's encoding; in UTF-8
                // that is 1 for 'a' and 2 for 'é'. SQL Server's DATALENGTH of an nvarchar counts 2
                // bytes per UTF-16 unit.
                case "DATALENGTH": return "octet_length(" + Scalar(a[0]) + ")";
                case "SUBSTRING": return Call("substr", a);
                // coalesce takes a type that fits all its arguments, while SQL Server's ISNULL
                // returns the first argument's type. ISNULL on a varchar(3) column with 'abcdef'
                // as the fallback gives 'abc' there and 'abcdef' here.
                case "ISNULL": return Call("coalesce", a);
                case "LOG": return a.Count == 1 ? Call("ln", a) : "log(" + Scalar(a[1]) + ", " + Scalar(a[0]) + ")";
                case "LOG10": return Call("log", a);
                case "NEWID": return "gen_random_uuid()";
                case "CHARINDEX":
                {
                    if (a.Count == 2)
                    {
                        return "strpos(" + Scalar(a[1]) + ", " + Scalar(a[0]) + ")";
                    }
                    string start = "greatest(" + Scalar(a[2]) + ", 1)";
                    string found = "strpos(substr(" + Scalar(a[1]) + ", " + start + "), " + Scalar(a[0]) + ")";
                    return "(CASE WHEN " + found + " = 0 THEN 0 ELSE " + found + " + " + start + " - 1 END)";
                }
            }
            return Call(name.ToLowerInvariant(), a);
        }

        private string Call(string name, IList<DbExpression> a)
        {
            return name + "(" + string.Join(", ", a.Select(Scalar)) + ")";
        }

        private static string UnitArgument(DbExpression e)
        {
            var c = e as DbConstantExpression;
            if (c == null || !(c.Value is string))
            {
                throw new NotSupportedException("A date part that is not a constant");
            }
            return (string)c.Value;
        }

        /// <summary>
        /// A SQL Server date part (or its abbreviation, or a canonical function's unit) as one name.
        /// </summary>
        private static string Unit(string part)
        {
            switch (part.ToLowerInvariant())
            {
                case "year": case "years": case "yy": case "yyyy": return "year";
                case "quarter": case "qq": case "q": return "quarter";
                case "month": case "months": case "mm": case "m": return "month";
                case "dayofyear": case "dy": case "y": return "dayofyear";
                case "day": case "days": case "dd": case "d": return "day";
                case "week": case "wk": case "ww": return "week";
                case "weekday": case "dw": case "w": return "weekday";
                case "hour": case "hours": case "hh": return "hour";
                case "minute": case "minutes": case "mi": case "n": return "minute";
                case "second": case "seconds": case "ss": case "s": return "second";
                case "millisecond": case "milliseconds": case "ms": return "millisecond";
                case "microsecond": case "microseconds": case "mcs": return "microsecond";
                case "nanosecond": case "nanoseconds": case "ns": return "nanosecond";
            }
            throw new NotSupportedException("Date part " + part);
        }

        private static string DatePart(string unit, string x)
        {
            switch (unit)
            {
                case "dayofyear": return "CAST(date_part('doy', " + x + ") AS integer)";
                // SQL Server's default: Sunday is day 1.
                case "weekday": return "(CAST(date_part('dow', " + x + ") AS integer) + 1)";
                // SQL Server's week: week 1 holds January 1st, weeks start on Sunday.
                case "week": return "(CAST(floor((date_part('doy', " + x + ") + date_part('dow', date_trunc('year', " + x + ")) - 1) / 7) AS integer) + 1)";
                case "second": return "CAST(floor(date_part('second', " + x + ")) AS integer)";
                case "millisecond": return "(CAST(floor(date_part('milliseconds', " + x + ")) AS integer) % 1000)";
                case "microsecond": return "(CAST(floor(date_part('microseconds', " + x + ")) AS integer) % 1000000)";
                // PostgreSQL keeps only microseconds, so the last three digits of this nanosecond
                // value are always 0, while SQL Server's datetime2 reports it in steps of 100.
                case "nanosecond": return "((CAST(floor(date_part('microseconds', " + x + ")) AS integer) % 1000000) * 1000)";
                default: return "CAST(date_part('" + unit + "', " + x + ") AS integer)";
            }
        }

        private static string DateAdd(string unit, string n, string x)
        {
            string step;
            switch (unit)
            {
                case "quarter": step = "INTERVAL '3 months'"; break;
                case "dayofyear": case "weekday": step = "INTERVAL '1 day'"; break;
                case "week": step = "INTERVAL '7 days'"; break;
                case "nanosecond": step = "INTERVAL '0.001 microseconds'"; break;
                default: step = "INTERVAL '1 " + unit + "'"; break;
            }
            return "(" + x + " + " + n + " * " + step + ")";
        }

        /// <summary>
        /// SQL Server's DATEDIFF: the number of unit boundaries crossed from a to b.
        /// </summary>
        private static string DateDiff(string unit, string a, string b)
        {
            Func<string, string, string> part = (u, x) => "date_part('" + u + "', " + x + ")";
            switch (unit)
            {
                case "year": return "CAST(" + part("year", b) + " - " + part("year", a) + " AS integer)";
                case "quarter": return "CAST((" + part("year", b) + " - " + part("year", a) + ") * 4 + " + part("quarter", b) + " - " + part("quarter", a) + " AS integer)";
                case "month": return "CAST((" + part("year", b) + " - " + part("year", a) + ") * 12 + " + part("month", b) + " - " + part("month", a) + " AS integer)";
                case "day": case "dayofyear": case "weekday": return "(CAST(" + b + " AS date) - CAST(" + a + " AS date))";
                case "week":
                    return "(((CAST(" + b + " AS date) - CAST(" + part("dow", b) + " AS integer)) - (CAST(" + a + " AS date) - CAST(" + part("dow", a) + " AS integer))) / 7)";
            }
            string trunc = unit == "nanosecond" ? "microseconds" : unit + "s";
            string factor = unit == "hour" ? " / 3600" : unit == "minute" ? " / 60" : unit == "second" ? "" : unit == "millisecond" ? " * 1000" : unit == "microsecond" ? " * 1000000" : " * 1000000000";
            return "CAST(round(date_part('epoch', date_trunc('" + trunc + "', " + b + ") - date_trunc('" + trunc + "', " + a + "))" + factor + ") AS integer)";
        }

        /// <summary>
        /// A time of day put on a fixed date, so that date arithmetic works on it as on a timestamp.
        /// </summary>
        private string AsTimestamp(DbExpression e)
        {
            return PgType(e.ResultType) == "time" ? "(DATE '1900-01-01' + " + Scalar(e) + ")" : Scalar(e);
        }
    }
}
