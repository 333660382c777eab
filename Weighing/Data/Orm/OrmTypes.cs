/*
 * Declares the enums and plain data holders the data layer passes around: database and column
 * types, query conditions, paging input and output, and connection settings. It also holds two
 * small thread-safe helpers, a per-key lazy cache and a lazily created singleton.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;

namespace Weighing
{
    /// <summary>
    /// 数据库类型。代码里的几种写法是同一值的别名。
    /// </summary>
    public enum DatabaseType
    {
        /// <summary>
        /// Aliases share the numeric value, so DbType set through any spelling matches the same
        /// case label; the DbContext switches treat values without their own case as SQLite.
        /// </summary>
        SQLite = 0,
        Sqlite = SQLite,
        SQLITE = SQLite,
        SQLServer = 1,
        SqlServer = SQLServer,
        Sqlserver = SQLServer,
        SQLSERVER = SQLServer,
        MsSql = SQLServer,
        MySQL = 2,
        MySql = MySQL,
        MYSQL = MySQL,
        Oracle = 3,
        PostgreSql = 4,
        DM = 5,
        Access = 6,
        SqlServer2008 = 7,
        ODBC_KDW = 8,
        ODBC_MYSQL = 9,
    }

    /// <summary>
    /// 字段类型。三种写法（String/Int…、NVarchar/Integer…、INT/NVARCHAR…）是别名。
    /// </summary>
    public enum ColumnType
    {
        /// <summary>
        /// String, NVarchar and NVARCHAR are the value 0, which is also the default in ColumnInfo
        /// and TableStruct; VARCHAR is a separate value, 9.
        /// </summary>
        String = 0,
        NVarchar = String,
        NVARCHAR = String,
        Int = 1,
        Integer = Int,
        INT = Int,
        Guid = 2,
        Decimal = 3,
        DateTime = 4,
        Boolean = 5,
        StringNText = 6,
        TEXT = StringNText,
        Byte = 7,
        Long = 8,
        VARCHAR = 9,
    }

    /// <summary>
    /// 表字段定义
    /// </summary>
    public class ColumnInfo
    {
        public string ColumnName { get; set; }
        public ColumnType ColumnType { get; set; } = ColumnType.NVarchar;
        public int Length { get; set; }
        public int Precision { get; set; }
        public object DefaultValue { get; set; }
        public string Description { get; set; }
        public bool IsPk { get; set; }
        public bool AutoIncrement { get; set; }
        public bool NotNull { get; set; }
    }

    /// <summary>
    /// 升级时追加的字段（VerDate 之后的版本才追加）
    /// </summary>
    public class TableStruct
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public ColumnType ColumnType { get; set; } = ColumnType.NVarchar;
        public DateTime VerDate { get; set; }
        public int Length { get; set; }
        public int Precision { get; set; }
        public object DefaultValue { get; set; }
        public bool NotNull { get; set; }
    }

    /// <summary>
    /// GetTables 的结果项
    /// </summary>
    public class TableModel
    {
        public string TableName { get; set; }
        public string TableType { get; set; }
    }

    /// <summary>
    /// 数据归档参数
    /// </summary>
    public class BackupModel
    {
        public string TableName { get; set; }
        public string KeyName { get; set; }
        public string DateField { get; set; }
    }

    public enum LogicEnum
    {
        And,
        Or
    }

    public enum OrderEnum
    {
        Asc,
        Desc
    }

    /// <summary>
    /// 查询操作符；Description 为 SQL 文本
    /// </summary>
    public enum OperatorEnum
    {
        [Description("=")]
        Equal,
        [Description("<>")]
        NotEqual,
        [Description("LIKE")]
        Like,
        [Description("NOT LIKE")]
        NotLike,
        [Description("BETWEEN")]
        Between,
        [Description("IN")]
        In,
        [Description("NOT IN")]
        NotIn,
        [Description(">")]
        Greater,
        [Description(">=")]
        GreaterEqual,
        [Description("<")]
        Less,
        [Description("<=")]
        LessEqual,
    }

    /// <summary>
    /// 查询条件（可经 JSON 往返）
    /// </summary>
    public class Where
    {
        public LogicEnum Logic { get; set; } = LogicEnum.And;
        public string Field { get; set; }
        public OperatorEnum Operator { get; set; } = OperatorEnum.Equal;
        public object Value { get; set; }
        /// <summary>
        /// Nested conditions, so a Where can hold a tree of further Where items.
        /// </summary>
        public List<Where> Rules { get; set; }
    }

    public class OrderBy
    {
        public string Field { get; set; }
        public string Sort { get; set; } = "ASC";
    }

    /// <summary>
    /// 分页参数
    /// </summary>
    public class Pagination
    {
        public int page { get; set; } = 1;
        public int rows { get; set; } = 20;
        public int records { get; set; }
        public int total
        {
            // Ceiling of records over rows: 45 records at 20 rows give (45+19)/20 = 3, and zero or
            // negative rows give 0 instead of dividing by zero.
            get { return rows > 0 ? (records + rows - 1) / rows : 0; }
        }
        public string sidx { get; set; }
        public string sord { get; set; }
        public string queryJson { get; set; }
        public object Datas { get; set; }
    }

    /// <summary>
    /// 分页结果
    /// </summary>
    public class Page<T>
    {
        public long CurrentPage { get; set; }
        public long TotalPages { get; set; }
        public long TotalItems { get; set; }
        public long ItemsPerPage { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null.
        /// </summary>
        public List<T> Items { get; set; } = new List<T>();
    }

    /// <summary>
    /// 线程安全的缓存
    /// </summary>
    public class SqlCache<TKey, TValue>
    {
        private readonly ConcurrentDictionary<TKey, Lazy<TValue>> _map = new ConcurrentDictionary<TKey, Lazy<TValue>>();

        public TValue Get(TKey key, Func<TValue> factory)
        {
            // Under contention GetOrAdd may build more than one Lazy for a key, but only the
            // stored one is evaluated, so factory runs once per key. If it throws, that Lazy keeps
            // the exception and rethrows it on later gets for the key.
            return _map.GetOrAdd(key, k => new Lazy<TValue>(factory)).Value;
        }
    }

    /// <summary>
    /// 泛型单例
    /// </summary>
    public static class Singleton<T> where T : class
    {
        /// <summary>
        /// Created on the first access to Instance; the true argument lets a non-public
        /// parameterless constructor be used.
        /// </summary>
        private static readonly Lazy<T> _instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true));

        public static T Instance
        {
            get { return _instance.Value; }
        }
    }

    /// <summary>
    /// 一个数据库连接的设置
    /// </summary>
    public class DbSet
    {
        /// <summary>
        /// Defaults to SQLite; DbContext reads these settings when it builds a connection string or
        /// a SQLite path.
        /// </summary>
        public DatabaseType DbType { get; set; } = DatabaseType.SQLite;
        /// <summary>SQLite 文件路径</summary>
        public string DbPath { get; set; }
        /// <summary>服务器地址</summary>
        public string DbUrl { get; set; }
        public string DbName { get; set; }
        public string DbUser { get; set; }
        public string DbPassword { get; set; }
        public int DbPort { get; set; }
        public bool IsConfig { get; set; }
        public string TableName { get; set; }
        public string TableSuffix { get; set; } = string.Empty;
        /// <summary>
        /// Appended to DbName for server databases, and to the file name when DbPath is a
        /// directory; it is empty by default, so names are used unchanged.
        /// </summary>
        public string DatabaseSuffix { get; set; } = string.Empty;
    }
}
