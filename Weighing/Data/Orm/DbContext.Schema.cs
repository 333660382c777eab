using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Dapper;

namespace Weighing
{
    public partial class DbContext
    {
        private bool IsSqlServer => _dbSet.DbType == DatabaseType.SQLServer || _dbSet.DbType == DatabaseType.SqlServer2008;

        private bool IsMySql => _dbSet.DbType == DatabaseType.MySQL;

        #region 判断

        public bool ExistTable(string tableName)
        {
            if (string.IsNullOrEmpty(tableName)) return false;
            if (IsMySql)
                return ExecuteScalar<long>("SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA=DATABASE() AND TABLE_NAME=@0 AND TABLE_TYPE='BASE TABLE'", tableName) > 0;
            if (IsSqlServer)
                return ExecuteScalar<long>("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME=@0 AND TABLE_TYPE='BASE TABLE'", tableName) > 0;
            // COLLATE NOCASE makes the SQLite name match case-insensitive.
            return ExecuteScalar<long>("SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name=@0 COLLATE NOCASE", tableName) > 0;
        }

        public bool ExistView(string viewName)
        {
            if (string.IsNullOrEmpty(viewName)) return false;
            if (IsMySql)
                return ExecuteScalar<long>("SELECT COUNT(*) FROM information_schema.VIEWS WHERE TABLE_SCHEMA=DATABASE() AND TABLE_NAME=@0", viewName) > 0;
            if (IsSqlServer)
                return ExecuteScalar<long>("SELECT COUNT(*) FROM INFORMATION_SCHEMA.VIEWS WHERE TABLE_NAME=@0", viewName) > 0;
            return ExecuteScalar<long>("SELECT COUNT(*) FROM sqlite_master WHERE type='view' AND name=@0 COLLATE NOCASE", viewName) > 0;
        }

        public bool ExistColumn(string tableName, string columnName)
        {
            if (IsMySql)
                return ExecuteScalar<long>("SELECT COUNT(*) FROM information_schema.COLUMNS WHERE TABLE_SCHEMA=DATABASE() AND TABLE_NAME=@0 AND COLUMN_NAME=@1", tableName, columnName) > 0;
            if (IsSqlServer)
                return ExecuteScalar<long>("SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME=@0 AND COLUMN_NAME=@1", tableName, columnName) > 0;
            return SqliteColumns(tableName).Any(c => string.Equals(c.name, columnName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// 字段是否为自增列
        /// </summary>
        public bool ExistIdentity(string tableName, string columnName)
        {
            if (IsMySql)
                return ExecuteScalar<long>("SELECT COUNT(*) FROM information_schema.COLUMNS WHERE TABLE_SCHEMA=DATABASE() AND TABLE_NAME=@0 AND COLUMN_NAME=@1 AND EXTRA LIKE '%auto_increment%'", tableName, columnName) > 0;
            if (IsSqlServer)
                return ExecuteScalar<long>("SELECT COUNT(*) FROM sys.columns WHERE object_id=OBJECT_ID(@0) AND name=@1 AND is_identity=1", tableName, columnName) > 0;
            var col = SqliteColumns(tableName).FirstOrDefault(c => string.Equals(c.name, columnName, StringComparison.OrdinalIgnoreCase));
            // In SQLite only a column declared INTEGER and part of the primary key counts as an
            // identity, since that is the rowid alias.
            return col != null && col.pk > 0 && string.Equals(col.type, "INTEGER", StringComparison.OrdinalIgnoreCase);
        }

        internal class SqliteColumn
        {
            public long cid { get; set; }
            public string name { get; set; }
            public string type { get; set; }
            public long notnull { get; set; }
            public string dflt_value { get; set; }
            public long pk { get; set; }
        }

        internal List<SqliteColumn> SqliteColumns(string tableName)
        {
            return Run((c, tr) => c.Query<SqliteColumn>("PRAGMA table_info(" + _adapter.EscapeTableName(tableName) + ")", null, tr).ToList());
        }

        #endregion

        #region 查询结构

        public List<TableModel> GetTables(string dbName = null)
        {
            string sql;
            if (IsMySql) sql = "SELECT TABLE_NAME AS TableName, TABLE_TYPE AS TableType FROM information_schema.TABLES WHERE TABLE_SCHEMA=DATABASE() AND TABLE_TYPE='BASE TABLE'";
            else if (IsSqlServer) sql = "SELECT TABLE_NAME AS TableName, TABLE_TYPE AS TableType FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE='BASE TABLE'";
            else sql = "SELECT name AS TableName, type AS TableType FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%'";
            return Query<TableModel>(sql).ToList();
        }

        public List<string> GetViews(string dbName = null)
        {
            string sql;
            if (IsMySql) sql = "SELECT TABLE_NAME FROM information_schema.VIEWS WHERE TABLE_SCHEMA=DATABASE()";
            else if (IsSqlServer) sql = "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.VIEWS";
            else sql = "SELECT name FROM sqlite_master WHERE type='view'";
            return Query<string>(sql).ToList();
        }

        /// <summary>
        /// 表字段：COLUMN_NAME、DATA_TYPE，SQL Server 另有 is_identity（"0"/"1"）
        /// </summary>
        public DataTable GetColumns(string tableName, string dbName)
        {
            if (IsMySql)
                return GetDataTable("SELECT COLUMN_NAME, DATA_TYPE FROM information_schema.COLUMNS WHERE TABLE_SCHEMA=DATABASE() AND TABLE_NAME=@0 ORDER BY ORDINAL_POSITION", tableName);
            if (IsSqlServer)
                return GetDataTable("SELECT c.name AS COLUMN_NAME, t.name AS DATA_TYPE, CAST(c.is_identity AS varchar(1)) AS is_identity FROM sys.columns c JOIN sys.types t ON c.user_type_id=t.user_type_id WHERE c.object_id=OBJECT_ID(@0) ORDER BY c.column_id", tableName);
            // The SQLite result is built by hand with the same COLUMN_NAME and DATA_TYPE columns
            // as the other dialects, so callers such as SyncStruct read every dialect the same
            // way.
            var dt = new DataTable(tableName);
            dt.Columns.Add("COLUMN_NAME", typeof(string));
            dt.Columns.Add("DATA_TYPE", typeof(string));
            foreach (var c in SqliteColumns(tableName)) dt.Rows.Add(c.name, c.type);
            return dt;
        }

        #endregion

        #region 修改结构

        /// <summary>
        /// 字段类型的 SQL 写法
        /// </summary>
        public string GetSqlType(ColumnInfo col)
        {
            // Unset sizes fall back to 50 characters and a scale of 2. Precision is used as the
            // decimal scale: Precision 0 gives DECIMAL(18,2) and 4 gives DECIMAL(18,4).
            int len = col.Length > 0 ? col.Length : 50;
            int prec = col.Precision > 0 ? col.Precision : 2;
            switch (col.ColumnType)
            {
                case ColumnType.Int:
                    return IsSqlServer || IsMySql ? "INT" : "INTEGER";
                case ColumnType.Long:
                    return "BIGINT";
                case ColumnType.Byte:
                    return IsMySql ? "TINYINT UNSIGNED" : "TINYINT";
                case ColumnType.Decimal:
                    return $"DECIMAL(18,{prec})";
                case ColumnType.DateTime:
                    // SQLite 中日期按文本存放
                    return IsSqlServer || IsMySql ? "DATETIME" : "TEXT";
                case ColumnType.Boolean:
                    return IsMySql ? "TINYINT(1)" : "BIT";
                case ColumnType.Guid:
                    return "VARCHAR(50)";
                case ColumnType.StringNText:
                    return IsSqlServer ? "NVARCHAR(MAX)" : IsMySql ? "LONGTEXT" : "TEXT";
                case ColumnType.VARCHAR:
                    // With no length, SQL Server gets VARCHAR(MAX) and the others VARCHAR(255). A
                    // length of 20 gives VARCHAR(20) everywhere.
                    return col.Length > 0 || !IsSqlServer ? $"VARCHAR({(col.Length > 0 ? col.Length : 255)})" : "VARCHAR(MAX)";
                default:
                    // Any other column type, such as a plain string, becomes VARCHAR on MySQL and
                    // NVARCHAR elsewhere, 50 characters by default.
                    return IsMySql ? $"VARCHAR({len})" : $"NVARCHAR({len})";
            }
        }

        private string DefaultClause(ColumnInfo col)
        {
            if (col.DefaultValue == null) return string.Empty;
            // LONGTEXT columns on MySQL are emitted without a DEFAULT clause.
            if (IsMySql && (col.ColumnType == ColumnType.StringNText)) return string.Empty;
            object v = col.DefaultValue;
            string text;
            // Booleans become 1/0 and enums their integer value. Strings are quoted with embedded
            // quotes doubled, so O'Neil becomes 'O''Neil'. Other values use the invariant culture,
            // so 1.5 is written as 1.5 and never 1,5.
            if (v is bool b) text = b ? "1" : "0";
            else if (v is string s) text = "'" + s.Replace("'", "''") + "'";
            else if (v is DateTime dt) text = "'" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "'";
            else if (v is Enum) text = Convert.ToInt32(v).ToString();
            else text = Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
            return " DEFAULT " + text;
        }

        public string ColumnDefinition(ColumnInfo col, bool inCreate)
        {
            var sb = new StringBuilder();
            sb.Append(_adapter.EscapeSqlIdentifier(col.ColumnName)).Append(' ');
            // An auto-increment column in CREATE gets a fixed integer type with an inline primary
            // key, ignoring length and default. In ALTER it is treated as an ordinary column.
            if (col.AutoIncrement && inCreate)
            {
                if (IsMySql) return sb.Append(col.ColumnType == ColumnType.Long ? "BIGINT" : "INT").Append(" NOT NULL AUTO_INCREMENT PRIMARY KEY").ToString();
                if (IsSqlServer) return sb.Append(col.ColumnType == ColumnType.Long ? "BIGINT" : "INT").Append(" IDENTITY(1,1) PRIMARY KEY").ToString();
                return sb.Append("INTEGER PRIMARY KEY AUTOINCREMENT").ToString();
            }
            sb.Append(GetSqlType(col));
            if (col.IsPk && inCreate) sb.Append(" NOT NULL PRIMARY KEY");
            else if (col.NotNull && (inCreate || col.DefaultValue != null)) sb.Append(" NOT NULL");
            sb.Append(DefaultClause(col));
            return sb.ToString();
        }

        /// <summary>
        /// 建表（已存在则跳过）
        /// </summary>
        public bool CreateTable(string tableName, List<ColumnInfo> columns)
        {
            if (string.IsNullOrEmpty(tableName) || columns == null || columns.Count == 0) return false;
            if (ExistTable(tableName)) return false;
            // Duplicate names, compared ignoring case, keep only their first definition.
            var cols = columns.GroupBy(c => c.ColumnName, StringComparer.OrdinalIgnoreCase).Select(g => g.First()).ToList();
            int pks = cols.Count(c => c.IsPk || c.AutoIncrement);
            var defs = new List<string>();
            foreach (var c in cols)
            {
                // With more than one key column, each plain key column is redefined as NOT NULL
                // without an inline PRIMARY KEY. The copy leaves IsPk unset, so a table-level
                // constraint can hold them all.
                if (pks > 1 && (c.IsPk && !c.AutoIncrement))
                {
                    var copy = new ColumnInfo { ColumnName = c.ColumnName, ColumnType = c.ColumnType, Length = c.Length, Precision = c.Precision, DefaultValue = c.DefaultValue, NotNull = true };
                    defs.Add(ColumnDefinition(copy, true));
                }
                else defs.Add(ColumnDefinition(c, true));
            }
            // For key columns Id and Code this appends "PRIMARY KEY (Id,Code)". If an
            // auto-increment column exists, it already carries the inline primary key, and the
            // other key columns stay only NOT NULL.
            if (pks > 1 && !cols.Any(c => c.AutoIncrement))
            {
                defs.Add("PRIMARY KEY (" + string.Join(",", cols.Where(c => c.IsPk).Select(c => _adapter.EscapeSqlIdentifier(c.ColumnName))) + ")");
            }
            string sql = $"CREATE TABLE {_adapter.EscapeTableName(tableName)} ({string.Join(", ", defs)})";
            if (IsMySql) sql += " DEFAULT CHARSET=utf8mb4";
            Execute(sql);
            return true;
        }

        /// <summary>
        /// 加字段（已存在则跳过）
        /// </summary>
        public bool AddColumn(string tableName, ColumnInfo column)
        {
            if (!ExistTable(tableName) || ExistColumn(tableName, column.ColumnName)) return false;
            // SQL Server's ALTER TABLE syntax takes ADD without the COLUMN keyword.
            string sql = IsSqlServer
                ? $"ALTER TABLE {_adapter.EscapeTableName(tableName)} ADD {ColumnDefinition(column, false)}"
                : $"ALTER TABLE {_adapter.EscapeTableName(tableName)} ADD COLUMN {ColumnDefinition(column, false)}";
            Execute(sql);
            return true;
        }

        /// <summary>
        /// 追加版本 sinceVer 之后新增的字段，返回新增个数
        /// </summary>
        public int AddColumn(List<TableStruct> columns, DateTime sinceVer)
        {
            int n = 0;
            if (columns == null) return 0;
            // Only columns whose VerDate is later than sinceVer are applied. A failure is logged
            // and skipped so later columns are still tried, and columns that already exist are not
            // counted.
            foreach (var ts in columns.Where(c => c.VerDate > sinceVer))
            {
                try
                {
                    if (AddColumn(ts.TableName, new ColumnInfo { ColumnName = ts.ColumnName, ColumnType = ts.ColumnType, Length = ts.Length, Precision = ts.Precision, DefaultValue = ts.DefaultValue, NotNull = ts.NotNull }))
                        n++;
                }
                catch (Exception ex)
                {
                    LogHelper.Error($"添加字段 {ts.TableName}.{ts.ColumnName} 失败：" + ex.Message);
                }
            }
            return n;
        }

        /// <summary>
        /// 修改字段类型（SQLite 不支持，返回 false）
        /// </summary>
        public bool AlterColumn(string tableName, ColumnInfo column)
        {
            if (!ExistColumn(tableName, column.ColumnName)) return false;
            if (IsMySql)
            {
                // MySQL MODIFY replaces the whole definition. An auto-increment column is
                // therefore restated as INT NOT NULL AUTO_INCREMENT rather than through
                // ColumnDefinition.
                string def = column.AutoIncrement
                    ? $"{_adapter.EscapeSqlIdentifier(column.ColumnName)} INT NOT NULL AUTO_INCREMENT"
                    : ColumnDefinition(column, false);
                Execute($"ALTER TABLE {_adapter.EscapeTableName(tableName)} MODIFY COLUMN {def}");
                return true;
            }
            if (IsSqlServer)
            {
                if (column.AutoIncrement) return false;
                // SQL Server changes only the type here, without nullability or default. Identity
                // columns are refused because ALTER COLUMN cannot change them.
                Execute($"ALTER TABLE {_adapter.EscapeTableName(tableName)} ALTER COLUMN {_adapter.EscapeSqlIdentifier(column.ColumnName)} {GetSqlType(column)}");
                return true;
            }
            return false;
        }

        /// <summary>
        /// 按源表结构复制一张空表
        /// </summary>
        public bool CopyTable(string srcTable, string destTable)
        {
            if (!ExistTable(srcTable) || ExistTable(destTable)) return false;
            if (IsMySql)
            {
                Execute($"CREATE TABLE {_adapter.EscapeTableName(destTable)} LIKE {_adapter.EscapeTableName(srcTable)}");
            }
            else if (IsSqlServer)
            {
                // The WHERE 1=0 filter makes SELECT INTO copy the column layout with no rows.
                Execute($"SELECT * INTO {_adapter.EscapeTableName(destTable)} FROM {_adapter.EscapeTableName(srcTable)} WHERE 1=0");
            }
            else
            {
                // SQLite stores each table's original CREATE statement. Everything from its first
                // '(' (columns and constraints) is reused under the new name, so "CREATE TABLE t
                // (a INTEGER, b TEXT)" yields "CREATE TABLE dest (a INTEGER, b TEXT)".
                string create = ExecuteScalar<string>("SELECT sql FROM sqlite_master WHERE type='table' AND name=@0 COLLATE NOCASE", srcTable);
                int p = create.IndexOf('(');
                Execute($"CREATE TABLE {_adapter.EscapeTableName(destTable)} " + create.Substring(p));
            }
            return true;
        }

        /// <summary>
        /// 把源表有而目标表没有的字段加到目标表
        /// </summary>
        public int SyncStruct(string srcTable, string destTable)
        {
            int n = 0;
            if (!ExistTable(srcTable) || !ExistTable(destTable)) return 0;
            // The existing destination column names, compared ignoring case, decide which source
            // columns are missing.
            var dest = new HashSet<string>(GetColumns(destTable, _dbSet.DbName).AsEnumerable().Select(r => r.Field<string>("COLUMN_NAME")), StringComparer.OrdinalIgnoreCase);
            if (IsMySql)
            {
                var rows = GetDataTable("SELECT COLUMN_NAME, COLUMN_TYPE FROM information_schema.COLUMNS WHERE TABLE_SCHEMA=DATABASE() AND TABLE_NAME=@0 ORDER BY ORDINAL_POSITION", srcTable);
                foreach (DataRow r in rows.Rows)
                {
                    string name = r["COLUMN_NAME"].ToString();
                    if (dest.Contains(name)) continue;
                    // COLUMN_TYPE already holds the full MySQL type, such as varchar(20). Added
                    // columns are nullable so existing rows stay valid.
                    Execute($"ALTER TABLE {_adapter.EscapeTableName(destTable)} ADD COLUMN {_adapter.EscapeSqlIdentifier(name)} {r["COLUMN_TYPE"]} NULL");
                    n++;
                }
            }
            else if (IsSqlServer)
            {
                var rows = GetDataTable("SELECT COLUMN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME=@0", srcTable);
                foreach (DataRow r in rows.Rows)
                {
                    string name = r["COLUMN_NAME"].ToString();
                    if (dest.Contains(name)) continue;
                    string type = r["DATA_TYPE"].ToString();
                    // The type text is rebuilt from the catalog. A length of -1 means MAX, so
                    // nvarchar with -1 gives nvarchar(MAX) and with 20 gives nvarchar(20). decimal
                    // with precision 18 and scale 2 gives decimal(18,2).
                    if (r["CHARACTER_MAXIMUM_LENGTH"] != DBNull.Value) type += "(" + (Convert.ToInt32(r["CHARACTER_MAXIMUM_LENGTH"]) < 0 ? "MAX" : r["CHARACTER_MAXIMUM_LENGTH"].ToString()) + ")";
                    else if (type == "decimal" || type == "numeric") type += $"({r["NUMERIC_PRECISION"]},{r["NUMERIC_SCALE"]})";
                    Execute($"ALTER TABLE {_adapter.EscapeTableName(destTable)} ADD {_adapter.EscapeSqlIdentifier(name)} {type} NULL");
                    n++;
                }
            }
            else
            {
                foreach (var c in SqliteColumns(srcTable))
                {
                    if (dest.Contains(c.name)) continue;
                    Execute($"ALTER TABLE {_adapter.EscapeTableName(destTable)} ADD COLUMN {_adapter.EscapeSqlIdentifier(c.name)} {c.type}");
                    n++;
                }
            }
            return n;
        }

        /// <summary>
        /// 在一个事务中分批执行多条语句（batchSize 条一批）；出错回滚并返回 false
        /// </summary>
        public bool ExecuteSql(DbSet dbSet, List<string> sqls, int batchSize)
        {
            if (sqls == null || sqls.Count == 0) return true;
            // An empty list returns true without connecting, and a non-positive batch size falls
            // back to 1000.
            if (batchSize <= 0) batchSize = 1000;
            using (var conn = CreateConnection(dbSet ?? _dbSet))
            {
                conn.Open();
                using (var tr = conn.BeginTransaction())
                {
                    try
                    {
                        for (int i = 0; i < sqls.Count; i += batchSize)
                        {
                            // Each statement gets a trailing semicolon before joining. For 2500
                            // statements and batchSize 1000, three commands of 1000, 1000 and 500
                            // statements run.
                            string batch = string.Join(Environment.NewLine, sqls.Skip(i).Take(batchSize).Select(s => s.TrimEnd().EndsWith(";") ? s : s + ";"));
                            conn.Execute(batch, null, tr, CommandTimeout);
                        }
                        tr.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // All batches share one transaction, so a failure in any of them rolls
                        // back the earlier batches too.
                        tr.Rollback();
                        LogHelper.Error("批量执行SQL失败：" + ex.Message);
                        return false;
                    }
                }
            }
        }

        #endregion
    }
}
