/*
 * Writes entities and column-to-value dictionaries to the database as parameterized INSERT and
 * UPDATE statements. The insert and update entry points first turn their input into a
 * case-insensitive column-to-value dictionary, using PocoData's mapped columns for objects. They
 * then pass it to InsertCore or to the full Update overload. Those two build the SQL with the
 * adapter's escaping and pass the values as positional @0, @1… parameters. Each insert decides per
 * row whether the key is left to the database, and for MySQL, SQL Server and SQLite it reads the
 * new id back in the same command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;

namespace Weighing
{
    public partial class DbContext
    {
        #region 插入

        /// <summary>
        /// 插入实体；自增主键时返回新 id 并写回实体，否则返回影响行数
        /// </summary>
        public int Insert(object poco)
        {
            // Any collection except a string or a dictionary is treated as a batch. The empty
            // table name makes each item use its own mapped table, and the result is the number of
            // items inserted, not an id.
            if (poco is IEnumerable && !(poco is string) && !(poco is IDictionary<string, object>))
            {
                return Insert(((IEnumerable)poco).Cast<object>(), string.Empty);
            }
            var pd = PocoData.ForObject(poco);
            return Insert(pd.TableInfo.TableName, pd.TableInfo.PrimaryKey, pd.TableInfo.AutoIncrement, poco);
        }

        /// <summary>
        /// Only reorders the arguments for the main overload below.
        /// </summary>
        public int Insert(string tableName, string primaryKeyName, object poco, bool autoIncrement)
        {
            return Insert(tableName, primaryKeyName, autoIncrement, poco);
        }

        public int Insert(string tableName, string primaryKeyName, bool autoIncrement, object poco, bool ignoreNull = false)
        {
            // A dictionary has no mapped columns, so it is inserted by its own keys.
            if (poco is IDictionary<string, object> dict)
            {
                return Insert(dict, tableName, primaryKeyName, autoIncrement, ignoreNull);
            }
            var pd = PocoData.ForObject(poco);
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var col in pd.Columns.Values)
            {
                values[col.ColumnName] = col.GetValue(poco);
            }
            // The key is left to the database only when the table is auto-increment and the
            // entity's key is unset, so an explicit key such as 42 is inserted as given.
            bool auto = autoIncrement && IsDefaultKey(values, primaryKeyName);
            object id = InsertCore(tableName, primaryKeyName, auto, values, ignoreNull);
            // The generated id is copied into the entity's key property. A failing setter is
            // ignored and the id is still returned.
            if (auto && id != null && pd.Columns.TryGetValue(primaryKeyName ?? string.Empty, out var pkCol))
            {
                try { pkCol.SetValue(poco, id); } catch (Exception) { }
                return Convert.ToInt32(id);
            }
            // Without a generated id this is the Execute result, or 0.
            return Convert.ToInt32(id ?? 0);
        }

        /// <summary>
        /// 以 字段-值 字典插入；ignoreNull 时跳过空值
        /// </summary>
        public int Insert(Dictionary<string, object> values, string tableName, string primaryKeyName, bool autoIncrement = true, bool ignoreNull = false)
        {
            return Insert((IDictionary<string, object>)values, tableName, primaryKeyName, autoIncrement, ignoreNull);
        }

        private int Insert(IDictionary<string, object> values, string tableName, string primaryKeyName, bool autoIncrement, bool ignoreNull)
        {
            // The case-insensitive copy lets an "ID" key match a primary key named "Id".
            // InsertCore then reads this copy rather than the caller's dictionary.
            var copy = new Dictionary<string, object>(values, StringComparer.OrdinalIgnoreCase);
            bool auto = autoIncrement && IsDefaultKey(copy, primaryKeyName);
            object id = InsertCore(tableName, primaryKeyName, auto, copy, ignoreNull);
            return Convert.ToInt32(id ?? 0);
        }

        /// <summary>
        /// 批量插入（表名为空时用实体的表），返回插入条数
        /// </summary>
        public int Insert<T>(IEnumerable<T> list, string tableName)
        {
            int num = 0;
            if (list == null) return 0;
            foreach (var item in list)
            {
                if (item == null) continue;
                // Strings and primitives have no columns to map, so they are skipped and not
                // counted.
                if (item is string || item.GetType().IsPrimitive) continue;
                var pd = PocoData.ForObject(item);
                string table = string.IsNullOrEmpty(tableName) ? pd.TableInfo.TableName : tableName;
                var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (var col in pd.Columns.Values) values[col.ColumnName] = col.GetValue(item);
                // Each item decides on auto-increment separately. Generated ids are not written
                // back to the items here.
                bool auto = pd.TableInfo.AutoIncrement && IsDefaultKey(values, pd.TableInfo.PrimaryKey);
                InsertCore(table, pd.TableInfo.PrimaryKey, auto, values, false);
                num++;
            }
            return num;
        }

        /// <summary>
        /// Returns true when the key counts as unset: no key name, key absent, null, DBNull, empty
        /// string, or a number equal to 0. For example, 0 gives true and 5 gives false. A value
        /// Convert.ToInt64 cannot handle, such as a Guid, counts as set.
        /// </summary>
        private static bool IsDefaultKey(IDictionary<string, object> values, string pk)
        {
            if (string.IsNullOrEmpty(pk) || !values.TryGetValue(pk, out object v)) return true;
            if (v == null || v is DBNull) return true;
            if (v is string s) return s.Length == 0;
            try { return Convert.ToInt64(v) == 0; } catch (Exception) { return false; }
        }

        /// <summary>
        /// 自增时返回新 id，否则返回影响行数
        /// </summary>
        private object InsertCore(string tableName, string pk, bool autoIncrement, IDictionary<string, object> values, bool ignoreNull)
        {
            var names = new List<string>();
            var ps = new List<object>();
            foreach (var kv in values)
            {
                // With a generated key, the key column is left out so the database assigns it.
                if (autoIncrement && kv.Key.Equals(pk, StringComparison.OrdinalIgnoreCase)) continue;
                if (ignoreNull && (kv.Value == null || kv.Value is DBNull)) continue;
                names.Add(_adapter.EscapeSqlIdentifier(kv.Key));
                ps.Add(kv.Value);
            }
            string table = _adapter.EscapeTableName(tableName);
            // With no columns left, for example only an auto key, a default-values insert is
            // issued; MySQL writes it as "() VALUES ()". Otherwise, for Name and Qty it reads
            // "INSERT INTO t (Name,Qty) VALUES (@0,@1)".
            string sql = names.Count == 0
                ? (_dbSet.DbType == DatabaseType.MySQL ? $"INSERT INTO {table} () VALUES ()" : $"INSERT INTO {table} DEFAULT VALUES")
                : $"INSERT INTO {table} ({string.Join(",", names)}) VALUES ({string.Join(",", Enumerable.Range(0, names.Count).Select(i => "@" + i))})";
            if (!autoIncrement)
            {
                return Execute(sql, ps.ToArray());
            }
            // The identity query is appended so the insert and the id read run as one command. Any
            // database type not listed falls to SQLite's last_insert_rowid().
            switch (_dbSet.DbType)
            {
                case DatabaseType.MySQL:
                    sql += "; SELECT LAST_INSERT_ID();";
                    break;
                case DatabaseType.SQLServer:
                case DatabaseType.SqlServer2008:
                    sql += "; SELECT SCOPE_IDENTITY();";
                    break;
                case DatabaseType.Oracle:
                    return Execute(sql, ps.ToArray());
                default:
                    sql += "; SELECT last_insert_rowid();";
                    break;
            }
            object[] args = ps.ToArray();
            // BuildParams takes the SQL by reference together with the positional values and
            // yields the parameter object that is passed to Dapper.
            object p = BuildParams(ref sql, args);
            object id = Run((c, tr) => c.ExecuteScalar(sql, p, tr, CommandTimeout));
            // A database null becomes C# null. Otherwise the id is widened to long so callers get
            // one type whatever the provider returns.
            return (id == null || id is DBNull) ? (object)null : Convert.ToInt64(id);
        }

        #endregion

        #region 更新

        /// <summary>
        /// 按实体主键更新全部字段
        /// </summary>
        public int Update(object poco)
        {
            var pd = PocoData.ForObject(poco);
            return Update(pd.TableInfo.TableName, pd.TableInfo.PrimaryKey, poco, null, null);
        }

        public int Update(object poco, object primaryKeyValue)
        {
            var pd = PocoData.ForObject(poco);
            return Update(pd.TableInfo.TableName, pd.TableInfo.PrimaryKey, poco, primaryKeyValue, null);
        }

        public int Update(object poco, object primaryKeyValue, IEnumerable<string> columns)
        {
            var pd = PocoData.ForObject(poco);
            return Update(pd.TableInfo.TableName, pd.TableInfo.PrimaryKey, poco, primaryKeyValue, columns);
        }

        public int Update(string tableName, string primaryKeyName, object poco, IEnumerable<string> columns)
        {
            return Update(tableName, primaryKeyName, poco, null, columns);
        }

        /// <summary>
        /// 更新：columns 为空时更新全部映射字段（主键除外）；primaryKeyValue 为空时取实体主键值
        /// </summary>
        public int Update(string tableName, string primaryKeyName, object poco, object primaryKeyValue, IEnumerable<string> columns = null)
        {
            // Both branches produce a case-insensitive column-to-value map, so the key and the
            // column filter below match regardless of case.
            IDictionary<string, object> values;
            if (poco is IDictionary<string, object> d)
            {
                values = new Dictionary<string, object>(d, StringComparer.OrdinalIgnoreCase);
            }
            else
            {
                var pd = PocoData.ForObject(poco);
                values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (var col in pd.Columns.Values) values[col.ColumnName] = col.GetValue(poco);
            }
            if (primaryKeyValue == null)
            {
                // If the key column is absent from the values, primaryKeyValue stays null.
                values.TryGetValue(primaryKeyName ?? string.Empty, out primaryKeyValue);
            }
            HashSet<string> only = columns == null ? null : new HashSet<string>(columns, StringComparer.OrdinalIgnoreCase);
            var sets = new List<string>();
            var ps = new List<object>();
            foreach (var kv in values)
            {
                // The key is never in the SET list. With values {Id:7, Name:"x", Qty:3}, columns
                // ["Qty"] and key Id, this yields "SET Qty=@0 WHERE Id=@1" with parameters [3, 7].
                if (kv.Key.Equals(primaryKeyName, StringComparison.OrdinalIgnoreCase)) continue;
                if (only != null && !only.Contains(kv.Key)) continue;
                sets.Add(_adapter.EscapeSqlIdentifier(kv.Key) + "=@" + ps.Count);
                ps.Add(kv.Value);
            }
            // When no column qualifies, nothing is executed and 0 is returned.
            if (sets.Count == 0) return 0;
            string sql = $"UPDATE {_adapter.EscapeTableName(tableName)} SET {string.Join(",", sets)} WHERE {_adapter.EscapeSqlIdentifier(primaryKeyName)}=@{ps.Count}";
            ps.Add(primaryKeyValue);
            return Execute(sql, ps.ToArray());
        }

        /// <summary>
        /// 实体中有值（非 null）的映射字段名，主键除外；用于只更新赋过值的字段
        /// </summary>
        public List<string> GetColumns(object poco)
        {
            var pd = PocoData.ForObject(poco);
            // Only null values are dropped, so value-type properties always count. An int column
            // holding 0 is still listed and would be written back.
            return pd.Columns.Values
                .Where(c => !c.ColumnName.Equals(pd.TableInfo.PrimaryKey, StringComparison.OrdinalIgnoreCase) && c.GetValue(poco) != null)
                .Select(c => c.ColumnName).ToList();
        }

        #endregion
    }
}
