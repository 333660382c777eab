/*
 * Builds one SQL text and its positional argument list out of fragments. Each appended fragment's
 * @N placeholders are shifted by the number of arguments already held, so they point at the right
 * slot of the combined list. A space is put between two fragments when neither side has whitespace
 * at the join. OrderBy either starts an ORDER BY clause or extends one that already ends the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Weighing
{
    /// <summary>
    /// SQL 片段构建器，参数为位置参数 @0、@1…；Append 时自动重新编号
    /// </summary>
    public class Sql
    {
        private readonly StringBuilder _sql = new StringBuilder();
        private readonly List<object> _args = new List<object>();
        private static readonly Regex rxParam = new Regex(@"(?<![@\w])@(\d+)(?!\w)", RegexOptions.Compiled);

        public Sql()
        {
        }

        public Sql(string sql, params object[] args)
        {
            Append(sql, args);
        }

        public string SQL
        {
            get { return _sql.ToString(); }
        }

        public object[] Arguments
        {
            get { return _args.ToArray(); }
        }

        public Sql Append(Sql sql)
        {
            if (sql == null) return this;
            return Append(sql.SQL, sql.Arguments);
        }

        public Sql Append(string sql, params object[] args)
        {
            if (string.IsNullOrEmpty(sql)) return this;
            int offset = _args.Count;
            if (offset > 0)
            {
                // Example: with two arguments already held, the fragment "id = @0 OR id = @1"
                // becomes "id = @2 OR id = @3". Its own arguments are then added after the first
                // two.
                sql = rxParam.Replace(sql, m => "@" + (int.Parse(m.Groups[1].Value) + offset));
            }
            if (_sql.Length > 0 && !char.IsWhiteSpace(_sql[_sql.Length - 1]) && !char.IsWhiteSpace(sql[0]))
            {
                _sql.Append(' ');
            }
            _sql.Append(sql);
            if (args != null) _args.AddRange(args);
            return this;
        }

        public Sql OrderBy(params object[] columns)
        {
            string cols = string.Join(", ", columns.Select(c => c?.ToString()).Where(c => !string.IsNullOrWhiteSpace(c)));
            // 空字段（只剩 ASC/DESC）不加排序
            string bare = Regex.Replace(cols, @"(?i)\b(asc|desc)\b|[\[\]`"",\s]", "");
            if (bare.Length == 0) return this;
            // Extends an existing ORDER BY only when no parenthesis or quote follows it. An ORDER
            // BY inside a closed subquery or a string literal therefore gets a new clause rather
            // than a comma.
            if (Regex.IsMatch(SQL, @"(?is)\border\s+by\b[^()']*$"))
                return Append(", " + cols);
            return Append(" ORDER BY " + cols);
        }

        public override string ToString()
        {
            return SQL;
        }
    }
}
