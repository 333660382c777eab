/*
 * Turns typed lambdas into SQL text plus an ordered argument array. ExpressionToSql walks a
 * predicate, appends each literal to an argument list, and names it by the adapter's prefix and
 * its index in that list. QueryBuilder, UpdateBuilder and DeleteBuilder each own one such list and
 * hand it to every ExpressionToSql they create, so placeholder numbers keep counting across Set
 * and repeated Where calls. Build then joins the collected SET, WHERE and ORDER BY pieces. Tables
 * default to PocoData's name for T and can be replaced with From. Columns use PocoData's mapping
 * for a property, falling back to the property name, and every identifier goes through the
 * adapter's escaping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace Weighing
{
    /// <summary>
    /// lambda 条件 → SQL（参数 @0、@1…）
    /// 支持 ==、!=、比较、&amp;&amp;、||、!、布尔字段、null 判断、
    /// string.Contains/StartsWith/EndsWith（LIKE）、集合.Contains（IN）；不含实体参数的子表达式先求值。
    /// </summary>
    public class ExpressionToSql
    {
        private readonly ISqlAdapter _adapter;
        private readonly PocoData _poco;
        /// <summary>
        /// Shared with the owning builder. Each placeholder is an index into this list, so entries
        /// must stay in the order they were added.
        /// </summary>
        private readonly List<object> _args;

        public ExpressionToSql(ISqlAdapter adapter, Type entityType, List<object> args)
        {
            _adapter = adapter;
            _poco = PocoData.ForType(entityType);
            _args = args;
        }

        public string Translate(Expression e)
        {
            // The result is always treated as a condition, so x => x.is_upload becomes is_upload =
            // @n rather than a bare column.
            return VisitPredicate(StripQuote(e));
        }

        /// <summary>
        /// Builders pass Expression&lt;Func&lt;T,bool&gt;&gt;, whose body is reached here. A quoted
        /// lambda nested as an argument is unwrapped the same way.
        /// </summary>
        private static Expression StripQuote(Expression e)
        {
            while (e.NodeType == ExpressionType.Quote) e = ((UnaryExpression)e).Operand;
            if (e is LambdaExpression l) return l.Body;
            return e;
        }

        /// <summary>
        /// Removes compiler-inserted casts, e.g. comparing an int? column with 5 lifts the operands
        /// to Nullable&lt;int&gt;, so the member underneath is still recognised as a column.
        /// </summary>
        private static Expression StripConvert(Expression e)
        {
            while (e.NodeType == ExpressionType.Convert || e.NodeType == ExpressionType.ConvertChecked) e = ((UnaryExpression)e).Operand;
            return e;
        }

        private string Param(object value)
        {
            // Enum values become ints first. The placeholder is the prefix plus the new index,
            // e.g. with two arguments already present this adds a third and returns @2.
            if (value != null && value.GetType().IsEnum) value = Convert.ToInt32(value);
            _args.Add(value == null ? (object)DBNull.Value : _adapter.MapParameterValue(value));
            return _adapter.GetParameterPrefix() + (_args.Count - 1);
        }

        private bool IsColumn(Expression e)
        {
            e = StripConvert(e);
            // Only a member read directly off the lambda parameter counts. x.car_number is a
            // column, while x.car_number.Length (parent is a member) and a captured local (no
            // parameter) are not.
            return e is MemberExpression m && m.Expression != null && StripConvert(m.Expression).NodeType == ExpressionType.Parameter;
        }

        private string Column(Expression e)
        {
            var m = (MemberExpression)StripConvert(e);
            // Uses the column name PocoData maps for the property, e.g. completed_quantity is
            // mapped via its Column attribute. When PocoData returns null, the property name is
            // used.
            var col = _poco.GetColumnByProperty(m.Member.Name);
            return _adapter.EscapeSqlIdentifier(col?.ColumnName ?? m.Member.Name);
        }

        private static bool HasParameter(Expression e)
        {
            // Looks for a parameter node anywhere in the subtree. Subtrees without one are
            // computed in memory instead of translated.
            var finder = new ParamFinder();
            finder.Visit(e);
            return finder.Found;
        }

        private class ParamFinder : ExpressionVisitor
        {
            public bool Found;

            protected override Expression VisitParameter(ParameterExpression node)
            {
                Found = true;
                return node;
            }
        }

        private static object Evaluate(Expression e)
        {
            // Constants are read directly. Anything else, e.g. a captured variable or
            // DateTime.Now.AddDays(-1), is compiled and run once here, and exceptions it throws
            // arrive wrapped in TargetInvocationException.
            if (e is ConstantExpression c) return c.Value;
            return Expression.Lambda(e).Compile().DynamicInvoke();
        }

        private string Visit(Expression e)
        {
            // A parameter-free subtree collapses to one value. A bool becomes the literal 1=1 or
            // 1=0 so it can stand alone as a condition; any other value becomes a placeholder.
            if (!HasParameter(e))
            {
                object v = Evaluate(e);
                if (v is bool b) return b ? "1=1" : "1=0";
                return Param(v);
            }
            switch (e.NodeType)
            {
                case ExpressionType.AndAlso:
                case ExpressionType.And:
                    {
                        var be = (BinaryExpression)e;
                        // Both sides go through VisitPredicate, so a bare bool column on either
                        // side still gets "= @n". The parentheses keep grouping, e.g. a && (b ||
                        // c) gives (A AND (B OR C)).
                        return "(" + VisitPredicate(be.Left) + " AND " + VisitPredicate(be.Right) + ")";
                    }
                case ExpressionType.OrElse:
                case ExpressionType.Or:
                    {
                        var be = (BinaryExpression)e;
                        return "(" + VisitPredicate(be.Left) + " OR " + VisitPredicate(be.Right) + ")";
                    }
                case ExpressionType.Not:
                    // The operand is translated as a condition and negated whole, e.g. !(x.a == 1)
                    // gives NOT (a = @n).
                    return "NOT (" + VisitPredicate(((UnaryExpression)e).Operand) + ")";
                case ExpressionType.Equal:
                case ExpressionType.NotEqual:
                case ExpressionType.GreaterThan:
                case ExpressionType.GreaterThanOrEqual:
                case ExpressionType.LessThan:
                case ExpressionType.LessThanOrEqual:
                    return Compare((BinaryExpression)e);
                case ExpressionType.Convert:
                case ExpressionType.ConvertChecked:
                    // A cast around a parameter-dependent node adds nothing to the SQL.
                    return Visit(((UnaryExpression)e).Operand);
                case ExpressionType.MemberAccess:
                    // A member that is not a direct column, e.g. x.car_number.Length, falls
                    // through to the exception.
                    if (IsColumn(e)) return Column(e);
                    break;
                case ExpressionType.Call:
                    return Call((MethodCallExpression)e);
                case ExpressionType.Conditional:
                    break;
            }
            // Anything else that depends on the parameter ends here, e.g. arithmetic such as x.a +
            // 1 or a ternary.
            throw new NotSupportedException("不支持的查询表达式：" + e);
        }

        /// <summary>
        /// 作为条件使用的表达式：布尔字段写成 字段=1
        /// </summary>
        private string VisitPredicate(Expression e)
        {
            var s = StripConvert(e);
            // A bool or bool? column becomes col = @n with true. The adapter maps true to 1 on
            // MySQL, Oracle and SQLite and keeps true on SQL Server.
            if (IsColumn(s) && (Nullable.GetUnderlyingType(s.Type) ?? s.Type) == typeof(bool))
            {
                return Column(s) + " = " + Param(true);
            }
            // !x.flag becomes flag = @n with false. Under SQL comparison rules, a row whose flag
            // is NULL matches neither this nor the positive form.
            if (s.NodeType == ExpressionType.Not && IsColumn(((UnaryExpression)s).Operand))
            {
                return Column(((UnaryExpression)s).Operand) + " = " + Param(false);
            }
            return Visit(e);
        }

        private string Compare(BinaryExpression be)
        {
            Expression left = be.Left, right = be.Right;
            var type = be.NodeType;
            // string.Compare(a, b) > 0 之类
            if (!HasParameter(left) && HasParameter(right))
            {
                // Moves the column side to the left and mirrors the operator, e.g. 5 < x.id
                // becomes id > @n. Equal and NotEqual pass through Flip unchanged.
                var t = left; left = right; right = t;
                type = Flip(type);
            }
            // Compare(a, b) > 0 or a.CompareTo(b) > 0 against a literal 0 becomes a > b. For
            // static Compare the operands are Arguments[0] and [1]; for the instance form they are
            // Object and Arguments[0].
            if (StripConvert(left) is MethodCallExpression mc && (mc.Method.Name == "Compare" || mc.Method.Name == "CompareTo") && !HasParameter(right) && Convert.ToInt32(Evaluate(right)) == 0)
            {
                Expression a = mc.Object ?? mc.Arguments[0];
                Expression b = mc.Object == null ? mc.Arguments[1] : mc.Arguments[0];
                return Binary(a, b, type);
            }
            return Binary(left, right, type);
        }

        private string Binary(Expression left, Expression right, ExpressionType type)
        {
            // A parameter-free right side is evaluated once and sent as one placeholder.
            if (!HasParameter(right))
            {
                object v = Evaluate(right);
                if (v == null)
                {
                    // Only == and != against a null value are turned into IS NULL / IS NOT NULL.
                    if (type == ExpressionType.Equal) return Visit(left) + " IS NULL";
                    if (type == ExpressionType.NotEqual) return Visit(left) + " IS NOT NULL";
                }
                var l = StripConvert(left);
                if (v is bool bv && IsColumn(l))
                {
                    v = bv;
                }
                // 枚举字段与枚举常量比较
                return Visit(left) + " " + Op(type) + " " + Param(v);
            }
            // Both sides depend on the parameter, e.g. x.gross_weight > x.tare_weight gives
            // gross_weight > tare_weight with no arguments added.
            return Visit(left) + " " + Op(type) + " " + Visit(right);
        }

        private static ExpressionType Flip(ExpressionType t)
        {
            switch (t)
            {
                case ExpressionType.GreaterThan: return ExpressionType.LessThan;
                case ExpressionType.GreaterThanOrEqual: return ExpressionType.LessThanOrEqual;
                case ExpressionType.LessThan: return ExpressionType.GreaterThan;
                case ExpressionType.LessThanOrEqual: return ExpressionType.GreaterThanOrEqual;
                default: return t;
            }
        }

        private static string Op(ExpressionType t)
        {
            switch (t)
            {
                case ExpressionType.Equal: return "=";
                case ExpressionType.NotEqual: return "<>";
                case ExpressionType.GreaterThan: return ">";
                case ExpressionType.GreaterThanOrEqual: return ">=";
                case ExpressionType.LessThan: return "<";
                case ExpressionType.LessThanOrEqual: return "<=";
            }
            // Compare passes only the six comparison types, so other node types cannot reach this
            // from there.
            throw new NotSupportedException(t.ToString());
        }

        private string Call(MethodCallExpression mc)
        {
            string name = mc.Method.Name;
            // 字段.Contains("x") / StartsWith / EndsWith
            if (mc.Object != null && mc.Object.Type == typeof(string) && HasParameter(mc.Object) && mc.Arguments.Count >= 1 && !HasParameter(mc.Arguments[0]))
            {
                // Convert.ToString(null) yields "", so Contains(null) becomes LIKE '%%', which
                // matches every non-null value.
                string v = Convert.ToString(Evaluate(mc.Arguments[0]));
                switch (name)
                {
                    // e.g. x.car_number.Contains("A1") becomes car_number LIKE @n with the
                    // argument %A1%.
                    case "Contains": return Visit(mc.Object) + " LIKE " + Param("%" + v + "%");
                    case "StartsWith": return Visit(mc.Object) + " LIKE " + Param(v + "%");
                    case "EndsWith": return Visit(mc.Object) + " LIKE " + Param("%" + v);
                    case "Equals": return Visit(mc.Object) + " = " + Param(v);
                }
            }
            // 字段.Equals(x)
            if (name == "Equals" && mc.Object != null && mc.Arguments.Count == 1 && HasParameter(mc.Object) && !HasParameter(mc.Arguments[0]))
            {
                // Any other type's Equals with a literal, e.g. x.id.Equals(5), becomes id = @n.
                return Visit(mc.Object) + " = " + Param(Evaluate(mc.Arguments[0]));
            }
            // list.Contains(字段) / Enumerable.Contains(list, 字段)
            if (name == "Contains")
            {
                // The instance form (list.Contains(x.col)) and the static Enumerable form
                // (Contains(list, x.col)) are both recognised.
                Expression coll = null, item = null;
                if (mc.Object != null && mc.Arguments.Count == 1) { coll = mc.Object; item = mc.Arguments[0]; }
                else if (mc.Object == null && mc.Arguments.Count == 2) { coll = mc.Arguments[0]; item = mc.Arguments[1]; }
                if (coll != null && !HasParameter(coll) && HasParameter(item))
                {
                    // A null collection is treated as empty.
                    var values = ((IEnumerable)Evaluate(coll))?.Cast<object>().ToList() ?? new List<object>();
                    // An empty list cannot form IN (), so the condition becomes the always-false
                    // 1=0.
                    if (values.Count == 0) return "1=0";
                    // Each element gets its own placeholder, e.g. { "A", "B" } after three earlier
                    // arguments gives col IN (@3,@4).
                    return Visit(item) + " IN (" + string.Join(",", values.Select(Param)) + ")";
                }
            }
            // string.IsNullOrEmpty(字段)
            if ((name == "IsNullOrEmpty" || name == "IsNullOrWhiteSpace") && mc.Object == null && mc.Arguments.Count == 1 && HasParameter(mc.Arguments[0]))
            {
                // IsNullOrWhiteSpace produces the same SQL as IsNullOrEmpty. Visiting a column
                // adds no argument, so repeating col in the text leaves the placeholder count
                // unchanged.
                string col = Visit(mc.Arguments[0]);
                return "(" + col + " IS NULL OR " + col + " = '')";
            }
            // 字段.Trim() 等按字段本身处理
            if ((name == "Trim" || name == "ToString") && mc.Object != null && IsColumn(mc.Object) && mc.Arguments.Count == 0)
            {
                // The call is dropped, so x.car_number.Trim() == "A" compares the stored,
                // untrimmed column.
                return Column(mc.Object);
            }
            throw new NotSupportedException("不支持的查询方法：" + mc);
        }
    }

    /// <summary>
    /// 查询构建
    /// </summary>
    public class QueryBuilder<T>
    {
        private readonly ISqlAdapter _adapter;
        private string _table;
        private readonly List<string> _wheres = new List<string>();
        private readonly List<string> _orders = new List<string>();
        private readonly List<object> _args = new List<object>();
        /// <summary>
        /// Handed to callers through GetPage; Build does not read it.
        /// </summary>
        private readonly Pagination _page = new Pagination();

        public QueryBuilder(ISqlAdapter adapter)
        {
            _adapter = adapter;
            _table = PocoData.ForType(typeof(T)).TableInfo.TableName;
        }

        public QueryBuilder<T> From(string table)
        {
            // A null or empty name keeps the default. EscapeTableName leaves names containing '.',
            // ' ' or '(' unquoted, so a qualified name or subquery can be passed.
            if (!string.IsNullOrEmpty(table)) _table = table;
            return this;
        }

        public QueryBuilder<T> Where(Expression<Func<T, bool>> where)
        {
            // Every Where shares _args and is joined with AND in Build, e.g. Where(a == 1).Where(b
            // == 2) gives a = @0 AND b = @1.
            if (where != null) _wheres.Add(new ExpressionToSql(_adapter, typeof(T), _args).Translate(where));
            return this;
        }

        public QueryBuilder<T> OrderByDescing<TKey>(Expression<Func<T, TKey>> key)
        {
            // Call order sets sort priority; the first call is the primary key of the sort.
            _orders.Add(OrderColumn(key) + " DESC");
            return this;
        }

        public QueryBuilder<T> OrderBy(Dictionary<OrderEnum, LambdaExpression> orders)
        {
            if (orders == null) return this;
            foreach (var kv in orders)
            {
                // The dictionary is keyed by OrderEnum, so it can hold at most one column per
                // direction.
                _orders.Add(OrderColumn(kv.Value) + (kv.Key == OrderEnum.Desc ? " DESC" : " ASC"));
            }
            return this;
        }

        /// <summary>
        /// Key selectors typed to object wrap value types in a Convert, which the loop removes so x
        /// =&gt; (object)x.id still yields id.
        /// </summary>
        private string OrderColumn(LambdaExpression key)
        {
            Expression body = key.Body;
            while (body.NodeType == ExpressionType.Convert) body = ((UnaryExpression)body).Operand;
            if (body is MemberExpression m)
            {
                var col = PocoData.ForType(typeof(T)).GetColumnByProperty(m.Member.Name);
                return _adapter.EscapeSqlIdentifier(col?.ColumnName ?? m.Member.Name);
            }
            // Computed keys such as x.a + x.b are rejected.
            throw new NotSupportedException("排序只支持字段：" + key);
        }

        public Pagination GetPage()
        {
            return _page;
        }

        public Sql Build()
        {
            var sb = new StringBuilder("SELECT * FROM ");
            sb.Append(_adapter.EscapeTableName(_table));
            // With no Where the statement selects every row of the table.
            if (_wheres.Count > 0) sb.Append(" WHERE ").Append(string.Join(" AND ", _wheres));
            if (_orders.Count > 0) sb.Append(" ORDER BY ").Append(string.Join(",", _orders));
            // The argument list is copied into the Sql at this point, in placeholder order.
            return new Sql(sb.ToString(), _args.ToArray());
        }
    }

    /// <summary>
    /// 更新构建
    /// </summary>
    public class UpdateBuilder<T>
    {
        private readonly ISqlAdapter _adapter;
        private string _table;
        private readonly List<string> _sets = new List<string>();
        private readonly List<string> _wheres = new List<string>();
        private readonly List<object> _args = new List<object>();

        public UpdateBuilder(ISqlAdapter adapter)
        {
            _adapter = adapter;
            _table = PocoData.ForType(typeof(T)).TableInfo.TableName;
        }

        public UpdateBuilder<T> From(string table)
        {
            if (!string.IsNullOrEmpty(table)) _table = table;
            return this;
        }

        /// <summary>
        /// Keys are used as column names directly, without PocoData's property mapping, so a mapped
        /// property needs its column name, e.g. "CompletedQuantity" rather than
        /// "completed_quantity".
        /// </summary>
        public UpdateBuilder<T> Set(Dictionary<string, object> fields)
        {
            if (fields == null) return this;
            foreach (var kv in fields)
            {
                object v = kv.Value;
                // Values are numbered in the same list as Where arguments, so placeholders follow
                // call order whether Set comes before or after Where.
                _args.Add(v == null ? (object)DBNull.Value : _adapter.MapParameterValue(v));
                _sets.Add(_adapter.EscapeSqlIdentifier(kv.Key) + "=" + _adapter.GetParameterPrefix() + (_args.Count - 1));
            }
            return this;
        }

        public UpdateBuilder<T> Where(Expression<Func<T, bool>> where)
        {
            if (where != null) _wheres.Add(new ExpressionToSql(_adapter, typeof(T), _args).Translate(where));
            return this;
        }

        public Sql Build()
        {
            // An UPDATE needs at least one SET item, so an empty or null field set throws here.
            if (_sets.Count == 0) throw new InvalidOperationException("没有要更新的字段");
            string sql = "UPDATE " + _adapter.EscapeTableName(_table) + " SET " + string.Join(",", _sets);
            // Without a Where the statement has no WHERE clause and applies to every row of the
            // table.
            if (_wheres.Count > 0) sql += " WHERE " + string.Join(" AND ", _wheres);
            return new Sql(sql, _args.ToArray());
        }
    }

    /// <summary>
    /// 删除构建
    /// </summary>
    public class DeleteBuilder<T>
    {
        private readonly ISqlAdapter _adapter;
        private string _table;
        private readonly List<string> _wheres = new List<string>();
        private readonly List<object> _args = new List<object>();

        public DeleteBuilder(ISqlAdapter adapter)
        {
            _adapter = adapter;
            _table = PocoData.ForType(typeof(T)).TableInfo.TableName;
        }

        public DeleteBuilder<T> From(string table)
        {
            if (!string.IsNullOrEmpty(table)) _table = table;
            return this;
        }

        public DeleteBuilder<T> Where(Expression<Func<T, bool>> where)
        {
            if (where != null) _wheres.Add(new ExpressionToSql(_adapter, typeof(T), _args).Translate(where));
            return this;
        }

        public Sql Build()
        {
            string sql = "DELETE FROM " + _adapter.EscapeTableName(_table);
            // As with UpdateBuilder, no Where means every row of the table is deleted.
            if (_wheres.Count > 0) sql += " WHERE " + string.Join(" AND ", _wheres);
            return new Sql(sql, _args.ToArray());
        }
    }
}
