/*
 * Wraps Dapper behind a PetaPoco-style API for SQLite, MySQL and SQL Server. Each call goes
 * through BuildParams, which rewrites the SQL for the dialect and turns positional, ? or named
 * placeholders plus argument values into a DynamicParameters object. It then goes through Run,
 * which executes on a fresh connection, or on the one shared connection and transaction between
 * BeginTrans and Commit/Rollback. Query, FirstOrDefault and Page first pass the SQL through
 * AutoSelect, so a bare condition becomes a full SELECT on the entity's table. PocoData supplies
 * table names and column-to-property maps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Dapper;

namespace Weighing
{
    /// <summary>
    /// 数据库访问（PetaPoco 风格的接口，底层为 Dapper）。
    /// 位置参数 @0、@1…；以 WHERE 开头（或不以 SELECT 开头）的查询自动补 SELECT * FROM 表。
    /// BeginTrans 返回同一实例并挂上事务，Commit/Rollback 结束。
    /// </summary>
    public partial class DbContext : IDisposable
    {
        private readonly DbSet _dbSet;
        private readonly ISqlAdapter _adapter;
        /// <summary>
        /// Non-null only from the outermost BeginTrans until the transaction ends; while it is set,
        /// Run sends every command through it instead of opening a new connection.
        /// </summary>
        private IDbConnection _sharedConnection;
        private IDbTransaction _transaction;
        /// <summary>
        /// Number of BeginTrans calls not yet ended; only the change from 0 to 1 opens the
        /// connection and the transaction.
        /// </summary>
        private int _transDepth;
        /// <summary>
        /// Serializes use of the shared connection and changes to the transaction state across
        /// threads.
        /// </summary>
        private readonly object _lock = new object();

        public DbContext(DbSet dbSet) : this(dbSet, true)
        {
        }

        /// <summary>
        /// ensureSchema：程序的配置库/业务库第一次使用时建表
        /// </summary>
        public DbContext(DbSet dbSet, bool ensureSchema)
        {
            // A null set is rejected here. The adapter is picked from DbType and given the
            // database name, and the schema step runs at construction when ensureSchema is true,
            // which the one-argument constructor passes.
            _dbSet = dbSet ?? throw new ArgumentNullException(nameof(dbSet));
            _adapter = SqlAdapterFactory.Create(dbSet.DbType);
            _adapter.DbName = dbSet.DbName;
            if (ensureSchema) SchemaBuilder.EnsureFor(dbSet);
        }

        public DbSet DbSet
        {
            get { return _dbSet; }
        }

        public ISqlAdapter Adapter
        {
            get { return _adapter; }
        }

        public DatabaseType DbType
        {
            get { return _dbSet.DbType; }
        }

        /// <summary>
        /// 命令超时（秒）
        /// </summary>
        public int CommandTimeout { get; set; } = 60;

        #region 连接

        /// <summary>
        /// 连接字符串
        /// </summary>
        public static string BuildConnectionString(DbSet set, bool withDatabase = true)
        {
            // An empty DbUrl falls back to the loopback host. With withDatabase=false or an empty
            // DbName, the database is left out of the string. DatabaseSuffix is appended to
            // DbName, so DbName weigh with suffix _b connects to weigh_b.
            switch (set.DbType)
            {
                case DatabaseType.MySQL:
                    {
                        var b = new MySqlConnector.MySqlConnectionStringBuilder();
                        b.Server = string.IsNullOrEmpty(set.DbUrl) ? "127.0.0.1" : set.DbUrl;
                        // A DbPort of 0 or less means the MySQL default port 3306.
                        b.Port = (uint)(set.DbPort > 0 ? set.DbPort : 3306);
                        if (withDatabase && !string.IsNullOrEmpty(set.DbName)) b.Database = set.DbName + (set.DatabaseSuffix ?? string.Empty);
                        b.UserID = set.DbUser ?? string.Empty;
                        b.Password = set.DbPassword ?? string.Empty;
                        b.CharacterSet = "utf8mb4";
                        b.AllowUserVariables = true;
                        b.SslMode = MySqlConnector.MySqlSslMode.None;
                        b.ConvertZeroDateTime = true;
                        return b.ConnectionString;
                    }
                case DatabaseType.SQLServer:
                case DatabaseType.SqlServer2008:
                    {
                        var b = new System.Data.SqlClient.SqlConnectionStringBuilder();
                        string server = string.IsNullOrEmpty(set.DbUrl) ? "127.0.0.1" : set.DbUrl;
                        // SQL Server takes the port after a comma: DbUrl db1 with DbPort 1433
                        // gives Data Source db1,1433, and with no port only the host is used.
                        b.DataSource = set.DbPort > 0 ? server + "," + set.DbPort : server;
                        if (withDatabase && !string.IsNullOrEmpty(set.DbName)) b.InitialCatalog = set.DbName + (set.DatabaseSuffix ?? string.Empty);
                        b.UserID = set.DbUser ?? string.Empty;
                        b.Password = set.DbPassword ?? string.Empty;
                        return b.ConnectionString;
                    }
                case DatabaseType.Oracle:
                    throw new NotSupportedException("Oracle 数据库无可用的驱动");
                // Every type without its own case, SQLite included, is treated as a SQLite file
                // path.
                default:
                    return "Data Source=" + SqlitePath(set) + ";Version=3;Default Timeout=30;";
            }
        }

        /// <summary>
        /// SQLite 文件路径：DbPath 为文件或目录（目录时文件名为 DbName.db）
        /// </summary>
        public static string SqlitePath(DbSet set)
        {
            // There are three cases. An empty DbPath gives <app base dir>/<DbName>.db, without
            // DatabaseSuffix. A DbPath that is an existing directory or ends in a slash gives
            // <DbPath>/<DbName><DatabaseSuffix>.db, so D:\db\ with DbName w and suffix _b becomes
            // D:/db/w_b.db. Any other DbPath is the file itself, and a null DbName becomes data.
            string path = set.DbPath;
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (set.DbName ?? "data") + ".db");
            }
            else if (Directory.Exists(path) || path.EndsWith("/") || path.EndsWith("\\"))
            {
                path = Path.Combine(path, (set.DbName ?? "data") + (set.DatabaseSuffix ?? string.Empty) + ".db");
            }
            // Backslashes become forward slashes before the directory is derived, and a missing
            // parent directory is created here.
            path = path.Replace('\\', '/');
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir)) Directory.CreateDirectory(dir);
            return path;
        }

        public static IDbConnection CreateConnection(DbSet set, bool withDatabase = true)
        {
            // Returns a new, unopened connection of the provider that matches DbType; the caller
            // opens and disposes it.
            string cs = BuildConnectionString(set, withDatabase);
            switch (set.DbType)
            {
                case DatabaseType.MySQL:
                    return new MySqlConnector.MySqlConnection(cs);
                case DatabaseType.SQLServer:
                case DatabaseType.SqlServer2008:
                    return new System.Data.SqlClient.SqlConnection(cs);
                default:
                    // Register is called before every SQLite connection is created, not once per
                    // context.
                    SqliteMySqlFunctions.Register();
                    return new Mono.Data.Sqlite.SqliteConnection(cs);
            }
        }

        /// <summary>
        /// 新建（未打开的）连接；调用方负责释放
        /// </summary>
        public IDbConnection GetConnection()
        {
            return CreateConnection(_dbSet);
        }

        /// <summary>
        /// 测试连接
        /// </summary>
        public bool CheckConnection(DbSet dbSet)
        {
            try
            {
                // A null argument tests this context's own settings. The probe connection is
                // disposed before returning, and any exception, including the Oracle
                // NotSupportedException, is logged and reported as false.
                using (var conn = CreateConnection(dbSet ?? _dbSet))
                {
                    conn.Open();
                    return conn.State == ConnectionState.Open;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("数据库连接失败：" + ex.Message);
                return false;
            }
        }

        private T Run<T>(Func<IDbConnection, IDbTransaction, T> action)
        {
            // Inside a transaction the command runs on the shared connection with its transaction,
            // under _lock, so concurrent callers do not interleave on it.
            if (_sharedConnection != null)
            {
                lock (_lock)
                {
                    return action(_sharedConnection, _transaction);
                }
            }
            // Outside a transaction each call opens its own connection and disposes it when the
            // action returns, so results must be fully read inside the action, as the callers here
            // do with ToList and DataTable.Load.
            using (var conn = GetConnection())
            {
                conn.Open();
                return action(conn, null);
            }
        }

        #endregion

        #region 事务

        /// <summary>
        /// 开启事务，返回本实例
        /// </summary>
        public DbContext BeginTrans()
        {
            lock (_lock)
            {
                // Only the outermost call opens a connection and begins the transaction; nested
                // calls just raise the depth, so Begin, Begin, Commit, Commit commits once, at the
                // last Commit.
                if (_transDepth++ == 0)
                {
                    _sharedConnection = GetConnection();
                    _sharedConnection.Open();
                    _transaction = _sharedConnection.BeginTransaction();
                }
            }
            return this;
        }

        public void Commit()
        {
            EndTrans(true);
        }

        public void Rollback()
        {
            EndTrans(false);
        }

        private void EndTrans(bool commit)
        {
            lock (_lock)
            {
                // Ending with no open transaction is ignored. With depth 2, Commit only lowers it
                // to 1 and returns. A Rollback at any depth falls through, sets the depth to 0 and
                // rolls back the whole transaction, so a later Commit from an outer caller finds
                // depth 0 and does nothing.
                if (_transDepth == 0) return;
                if (--_transDepth > 0 && commit) return;
                _transDepth = 0;
                try
                {
                    if (_transaction != null)
                    {
                        if (commit) _transaction.Commit(); else _transaction.Rollback();
                    }
                }
                finally
                {
                    // The transaction and the connection are released and cleared even when Commit
                    // or Rollback throws, so the next BeginTrans starts on a fresh connection.
                    _transaction?.Dispose();
                    _transaction = null;
                    _sharedConnection?.Dispose();
                    _sharedConnection = null;
                }
            }
        }

        public void Dispose()
        {
            // Only an open transaction needs releasing, since other calls dispose their own
            // connections; disposing mid-transaction rolls it back.
            if (_transDepth > 0) Rollback();
        }

        #endregion

        #region 参数

        private static readonly Regex rxPositional = new Regex(@"'(?:[^']|'')*'|(?<![@\w])@(\d+)(?!\w)|(?<![\w?])(\?)(?![\w?])", RegexOptions.Compiled);
        private static readonly Regex rxNamedAt = new Regex(@"(?<![@\w])@([A-Za-z_]\w*)", RegexOptions.Compiled);
        /// <summary>
        /// Matches only a whole statement of the create-if-missing form; group 1, the table name
        /// and column list, is reused verbatim.
        /// </summary>
        private static readonly Regex rxCreateIfMissing = new Regex(@"^\s*IF\s*\(\s*OBJECT_ID\s*\(\s*'[^']*'\s*\)\s*IS\s+NULL\s*\)\s*BEGIN\s+CREATE\s+TABLE\s+(.*?)\s*END\s*$", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);
        /// <summary>
        /// Here and in the next pattern the literal alternative comes first, so brackets or
        /// INTERVAL text inside quoted strings are returned unchanged.
        /// </summary>
        private static readonly Regex rxBracketName = new Regex(@"'(?:[^']|'')*'|\[(\w+)\]", RegexOptions.Compiled);
        private static readonly Regex rxInterval = new Regex(@"'(?:[^']|'')*'|\bINTERVAL\s+(\d+)\s+([A-Za-z]+)\b", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// SQL Server 写法在 SQLite/MySQL 上的等价形式：IF(OBJECT_ID('t') IS NULL) BEGIN CREATE TABLE … END 建表，MySQL 上 [名称] 为 `名称`；
        /// SQLite 上 MySQL 的 INTERVAL n UNIT 为文本 'n UNIT'（SqliteMySqlFunctions 的 DATE_SUB 读它）
        /// </summary>
        private string Dialect(string sql)
        {
            // Any other database type gets the SQL unchanged. Trace on SQLite: DATE_SUB(NOW(),
            // INTERVAL 7 DAY) becomes DATE_SUB(NOW(), '7 DAY'). On MySQL the INTERVAL is kept, and
            // only bracket names are rewritten.
            if (sql == null || (_dbSet.DbType != DatabaseType.SQLite && !IsMySql)) return sql;
            sql = rxCreateIfMissing.Replace(sql, "CREATE TABLE IF NOT EXISTS $1");
            return IsMySql ? rxBracketName.Replace(sql, m => m.Groups[1].Success ? "`" + m.Groups[1].Value + "`" : m.Value)
                : rxInterval.Replace(sql, m => m.Groups[1].Success ? $"'{m.Groups[1].Value} {m.Groups[2].Value}'" : m.Value);
        }

        /// <summary>
        /// 把位置参数 @n 和 ?（取前面最大序号加一，同 SQLite）改为 @pn，并生成 Dapper 参数；参数中的对象/字典提供 @名称 参数
        /// </summary>
        internal object BuildParams(ref string sql, object[] args)
        {
            // The dialect rewrite always runs, but with no args the placeholders stay as written
            // and null is returned, so no parameters are sent.
            sql = Dialect(sql);
            if (args == null || args.Length == 0) return null;
            var dp = new DynamicParameters();
            bool positional = false;
            int last = -1;
            // Trace for a=@0 AND b=? AND c=@0: the first @0 sets last to 0 and becomes @p0, the ?
            // takes last+1 and becomes @p1, and the second @0 reuses @p0. Any match sets
            // positional, which switches the loop below to binding by argument index.
            sql = rxPositional.Replace(sql, m =>
            {
                if (!m.Groups[1].Success && !m.Groups[2].Success) return m.Value;
                positional = true;
                last = m.Groups[1].Success ? Math.Max(last, int.Parse(m.Groups[1].Value)) : last + 1;
                return "@p" + (m.Groups[1].Success ? m.Groups[1].Value : last.ToString());
            });
            // 命名参数配简单值（如 "… updatedate=@updatedate WHERE serial_number = @serial_number", now, sn）：
            // 按名称在 SQL 中首次出现的顺序依次取值
            List<string> names = null;
            int next = 0;
            // Each argument is bound by its kind. Objects and dictionaries contribute @name
            // parameters through ToParams. In positional SQL, args[i] becomes p{i}, with complex
            // arguments counted in i. Otherwise simple values fill names in order of first
            // appearance, and values beyond the number of names are dropped.
            for (int i = 0; i < args.Length; i++)
            {
                object a = args[i];
                if (IsComplex(a))
                {
                    dp.AddDynamicParams(ToParams(a, sql));
                }
                else if (positional)
                {
                    dp.Add("p" + i, MapValue(a));
                }
                else if (next < (names ??= rxNamedAt.Matches(sql).Cast<Match>().Select(m => m.Groups[1].Value).Distinct(StringComparer.OrdinalIgnoreCase).ToList()).Count)
                {
                    dp.Add(names[next++], MapValue(a));
                }
            }
            return dp;
        }

        /// <summary>
        /// Scalars, strings, byte arrays and non-dictionary collections (lists for IN) are simple;
        /// string-keyed dictionaries and any other object are complex and read by name.
        /// </summary>
        private static bool IsComplex(object a)
        {
            if (a == null || a is DBNull || a is string || a is byte[]) return false;
            Type t = a.GetType();
            if (t.IsPrimitive || t.IsEnum || a is decimal || a is DateTime || a is Guid || a is DateTimeOffset || a is TimeSpan) return false;
            if (a is IEnumerable && !(a is IDictionary<string, object>)) return false;
            return true;
        }

        internal object MapValue(object v)
        {
            // Dapper 参数用 null 表示数据库空值
            if (v == null || v is DBNull) return null;
            // Each element is mapped recursively, so a list of enums or dates goes through the
            // adapter item by item.
            if (v is IEnumerable && !(v is string) && !(v is byte[]))
            {
                // IN (@0) 的列表参数交给 Dapper 展开
                return ((IEnumerable)v).Cast<object>().Select(x => MapValue(x)).ToList();
            }
            // The adapter may turn a value into DBNull, which is normalized back to null.
            v = _adapter.MapParameterValue(v);
            return v is DBNull ? null : v;
        }

        /// <summary>
        /// 以 WHERE 开头（或只有条件）时补上 SELECT * FROM 表
        /// </summary>
        internal string AutoSelect(Type t, string sql)
        {
            // Scalar, dictionary and struct result types keep the SQL as is. Trace for entity
            // table Bill: WHERE id=@0 gives SELECT * FROM <escaped Bill> WHERE id=@0, id=@0 gets
            // WHERE added, FROM x gets only SELECT * in front, and empty SQL selects the whole
            // table.
            if (t == null || !IsPocoType(t)) return sql;
            string s = (sql ?? string.Empty).TrimStart();
            // Statements that already start with a query keyword or a semicolon are returned
            // unchanged, with their original leading whitespace.
            if (Regex.IsMatch(s, @"^(SELECT|WITH|EXEC|EXECUTE|CALL|PRAGMA|SHOW|DESC)\b", RegexOptions.IgnoreCase) || s.StartsWith(";")) return sql;
            var pd = PocoData.ForType(t);
            string table = _adapter.EscapeTableName(pd.TableInfo.TableName);
            if (Regex.IsMatch(s, @"^FROM\b", RegexOptions.IgnoreCase)) return "SELECT * " + s;
            if (s.Length == 0) return "SELECT * FROM " + table;
            if (Regex.IsMatch(s, @"^(WHERE|ORDER\s+BY|GROUP\s+BY|LIMIT)\b", RegexOptions.IgnoreCase)) return "SELECT * FROM " + table + " " + s;
            return "SELECT * FROM " + table + " WHERE " + s;
        }

        private static bool IsPocoType(Type t)
        {
            // Nullable wrappers are unwrapped first; after that, any class other than string,
            // object or a dictionary counts, and structs do not.
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(Guid) || t == typeof(object)) return false;
            if (typeof(IDictionary).IsAssignableFrom(t)) return false;
            return t.IsClass;
        }

        #endregion

        #region 查询

        public int Execute(string sql, params object[] args)
        {
            // Parameters are built before Run, so the lambda captures the final rewritten SQL
            // text.
            object p = BuildParams(ref sql, args);
            return Run((c, tr) => c.Execute(sql, p, tr, CommandTimeout));
        }

        public int Execute(Sql sql)
        {
            return Execute(sql.SQL, sql.Arguments);
        }

        /// <summary>
        /// Dapper 方式执行；param 为集合时逐项执行
        /// </summary>
        public int ExecuteBySql(string sql, object param = null)
        {
            object p = param;
            // A collection that is not a string or dictionary means one execution per item, each
            // item reduced to the names the SQL uses; Dapper returns the summed row count.
            if (param is IEnumerable list && !(param is string) && !(param is IDictionary<string, object>))
            {
                var items = list.Cast<object>().Select(x => ToParams(x, sql)).ToList();
                // Without an outer transaction, several items run inside a private transaction on
                // a new connection; an exception disposes it uncommitted, so none of the rows are
                // kept. A single item, or an open outer transaction, goes through Run instead.
                if (_sharedConnection == null && items.Count > 1)
                {
                    // 多行放在一个事务里执行（SQLite 逐行提交很慢），出错全部回滚
                    using (var conn = GetConnection())
                    {
                        conn.Open();
                        using (var tr = conn.BeginTransaction())
                        {
                            int n = conn.Execute(sql, items, tr, CommandTimeout);
                            tr.Commit();
                            return n;
                        }
                    }
                }
                p = items;
            }
            else if (param != null)
            {
                p = ToParams(param, sql);
            }
            return Run((c, tr) => c.Execute(sql, p, tr, CommandTimeout));
        }

        private static readonly Regex rxNamed = new Regex(@"(?<![@\w])[@:?](\w+)", RegexOptions.Compiled);

        /// <summary>
        /// 对象/字典 → 参数，只取 SQL 中出现的 @名称
        /// </summary>
        private object ToParams(object obj, string sql)
        {
            if (obj == null || obj is DynamicParameters) return obj;
            // Names are taken after @, : or ? prefixes, case-insensitively, so only parameters the
            // SQL references are added and unreferenced keys or properties are dropped.
            var used = new HashSet<string>(rxNamed.Matches(sql ?? string.Empty).Cast<Match>().Select(m => m.Groups[1].Value), StringComparer.OrdinalIgnoreCase);
            var dp = new DynamicParameters();
            if (obj is IDictionary<string, object> dic)
            {
                foreach (var kv in dic) if (used.Contains(kv.Key)) dp.Add(kv.Key, MapValue(kv.Value));
                return dp;
            }
            var added = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var prop in obj.GetType().GetProperties())
            {
                // Properties come first. Indexers, write-only properties and unused names are
                // skipped. A non-null value of a non-scalar, non-collection type, such as a nested
                // entity, is left out, while a null value is still sent as null.
                if (prop.GetIndexParameters().Length > 0 || !prop.CanRead || !used.Contains(prop.Name) || added.Contains(prop.Name)) continue;
                var v = prop.GetValue(obj);
                if (v != null && !PocoData.IsMappable(prop.PropertyType) && !(v is IEnumerable)) continue;
                dp.Add(prop.Name, MapValue(v));
                added.Add(prop.Name);
            }
            // 实体参数也可按列名引用（如 @F_Option）
            foreach (var col in PocoData.ForType(obj.GetType()).Columns.Values)
            {
                // Mapped column names not already added are then bound from the column's property,
                // so a property Option mapped to F_Option answers to both @F_Option and @Option.
                if (!used.Contains(col.ColumnName) || added.Contains(col.ColumnName)) continue;
                dp.Add(col.ColumnName, MapValue(col.GetValue(obj)));
                added.Add(col.ColumnName);
            }
            return dp;
        }

        public T ExecuteScalar<T>(string sql, params object[] args)
        {
            object p = BuildParams(ref sql, args);
            object v = Run((c, tr) => c.ExecuteScalar(sql, p, tr, CommandTimeout));
            return ConvertScalar<T>(v);
        }

        public T ExecuteScalar<T>(Sql sql)
        {
            return ExecuteScalar<T>(sql.SQL, sql.Arguments);
        }

        internal static T ConvertScalar<T>(object v)
        {
            // Null and DBNull give default(T), and an exact type match is returned directly. Enums
            // go through Int64, and anything else uses Convert with the invariant culture, so a
            // long COUNT result read as int, or as int? (converted to int first), works.
            if (v == null || v is DBNull) return default(T);
            if (v is T t) return t;
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum) return (T)Enum.ToObject(target, Convert.ToInt64(v));
            return (T)Convert.ChangeType(v, target, System.Globalization.CultureInfo.InvariantCulture);
        }

        public IEnumerable<T> Query<T>(string sql, params object[] args)
        {
            // The Dapper type map is registered before querying, so columns bind by mapped column
            // name even if PocoData for T was never built.
            PocoData.RegisterTypeMap(typeof(T));
            sql = AutoSelect(typeof(T), sql);
            object p = BuildParams(ref sql, args);
            // The rows are buffered and copied to a list inside Run, so they are read before a
            // non-shared connection is closed.
            return Run((c, tr) => c.Query<T>(sql, p, tr, true, CommandTimeout).ToList());
        }

        public IEnumerable<T> Query<T>(Sql sql)
        {
            return Query<T>(sql.SQL, sql.Arguments);
        }

        /// <summary>
        /// Dapper 方式查询（命名参数对象）
        /// </summary>
        public IEnumerable<T> Query2<T>(string sql, object param = null)
        {
            PocoData.RegisterTypeMap(typeof(T));
            // No AutoSelect or placeholder rewriting happens here; only the SQL's own @names are
            // taken from param.
            object p = param == null ? null : ToParams(param, sql);
            return Run((c, tr) => c.Query<T>(sql, p, tr, true, CommandTimeout).ToList());
        }

        public List<T> Fetch<T>(string sql, params object[] args)
        {
            return Query<T>(sql, args).ToList();
        }

        public List<T> Fetch<T>(Sql sql)
        {
            return Query<T>(sql.SQL, sql.Arguments).ToList();
        }

        public T FirstOrDefault<T>(string sql, params object[] args)
        {
            PocoData.RegisterTypeMap(typeof(T));
            sql = AutoSelect(typeof(T), sql);
            object p = BuildParams(ref sql, args);
            return Run((c, tr) => c.QueryFirstOrDefault<T>(sql, p, tr, CommandTimeout));
        }

        public T FirstOrDefault<T>(Sql sql)
        {
            return FirstOrDefault<T>(sql.SQL, sql.Arguments);
        }

        public DataTable GetDataTable(string sql, params object[] args)
        {
            object p = BuildParams(ref sql, args);
            return Run((c, tr) =>
            {
                // The DataTable is loaded while the reader is still open, inside Run, before the
                // connection is released.
                using (var reader = c.ExecuteReader(sql, p, tr, CommandTimeout))
                {
                    var dt = new DataTable("QueryDataTable");
                    dt.Load(reader);
                    return dt;
                }
            });
        }

        public DataTable GetDataTable(Sql sql)
        {
            return GetDataTable(sql.SQL, sql.Arguments);
        }

        /// <summary>
        /// 按条件判断记录是否存在（条件可带或不带 WHERE）
        /// </summary>
        public bool Exists<T>(string condition, params object[] args)
        {
            var pd = PocoData.ForType(typeof(T));
            string table = _adapter.EscapeTableName(pd.TableInfo.TableName);
            // Condition id=@0 becomes WHERE id=@0, one already starting with WHERE is kept, and an
            // empty one counts every row. The count is read as long, so both SQLite and SQL Server
            // result types convert.
            string cond = (condition ?? string.Empty).Trim();
            if (cond.Length > 0 && !Regex.IsMatch(cond, @"^WHERE\b", RegexOptions.IgnoreCase)) cond = "WHERE " + cond;
            return ExecuteScalar<long>("SELECT COUNT(*) FROM " + table + " " + cond, args) > 0;
        }

        /// <summary>
        /// 按条件删除（空条件删除全部）
        /// </summary>
        public int Delete<T>(string condition, params object[] args)
        {
            var pd = PocoData.ForType(typeof(T));
            string table = _adapter.EscapeTableName(pd.TableInfo.TableName);
            // An empty or null condition deletes every row in the table.
            string cond = (condition ?? string.Empty).Trim();
            if (cond.Length > 0 && !Regex.IsMatch(cond, @"^WHERE\b", RegexOptions.IgnoreCase)) cond = "WHERE " + cond;
            return Execute("DELETE FROM " + table + " " + cond, args);
        }

        /// <summary>
        /// 分页查询：先取总数，再取当前页
        /// </summary>
        public Page<T> Page<T>(long page, long itemsPerPage, Sql sql)
        {
            return Page<T>(page, itemsPerPage, sql.SQL, sql.Arguments);
        }

        public Page<T> Page<T>(long page, long itemsPerPage, string sql, params object[] args)
        {
            // Out-of-range input is corrected: a page below 1 becomes 1, and a page size below 1
            // becomes 10.
            if (page < 1) page = 1;
            if (itemsPerPage < 1) itemsPerPage = 10;
            sql = AutoSelect(typeof(T), sql);
            // A trailing ORDER BY is cut from the count query. It is only recognized when its tail
            // has no parentheses or quotes; otherwise it stays inside the subquery.
            string body = Regex.Replace(sql, @"(?is)\s+order\s+by\s+[^()']*$", string.Empty);
            Match order = Regex.Match(sql, @"(?is)\s+order\s+by\s+[^()']*$");
            var result = new Page<T>();
            result.CurrentPage = page;
            result.ItemsPerPage = itemsPerPage;
            result.TotalItems = ExecuteScalar<long>("SELECT COUNT(*) FROM (" + body + ") page_count_t", args);
            // Ceiling division: 25 items at 10 per page give (25+9)/10 = 3 pages, and page 3 skips
            // (3-1)*10 = 20 rows.
            result.TotalPages = (result.TotalItems + itemsPerPage - 1) / itemsPerPage;
            long skip = (page - 1) * itemsPerPage;
            string pageSql;
            switch (_dbSet.DbType)
            {
                case DatabaseType.SQLServer:
                case DatabaseType.SqlServer2008:
                case DatabaseType.Oracle:
                    // OFFSET/FETCH needs an ORDER BY, so when none was found, ORDER BY (SELECT
                    // NULL) is added after the body.
                    pageSql = body + (order.Success ? order.Value : " ORDER BY (SELECT NULL)") + $" OFFSET {skip} ROWS FETCH NEXT {itemsPerPage} ROWS ONLY";
                    break;
                default:
                    // Other databases append LIMIT/OFFSET to the full SQL, trailing ORDER BY
                    // included.
                    pageSql = sql + $" LIMIT {itemsPerPage} OFFSET {skip}";
                    break;
            }
            // The same args feed both queries; each call rebuilds its own parameters from them.
            result.Items = Query<T>(pageSql, args).ToList();
            return result;
        }

        public PocoData GetPoco(Type type)
        {
            return PocoData.ForType(type);
        }

        #endregion
    }
}
