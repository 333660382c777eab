/*
 * Database dialects for the builders in Builders.cs. Each adapter quotes table and column names
 * with its own character pair and converts .NET parameter values into forms its database stores.
 * SqlAdapterBase does the shared quoting and value mapping. Subclasses supply Open/Close and, for
 * MySQL, Oracle and SQLite, extra conversions. SqlAdapterFactory picks the adapter from a
 * DatabaseType. The builders call EscapeTableName, EscapeSqlIdentifier, GetParameterPrefix and
 * MapParameterValue on whichever adapter they were given.
 */
using System;

namespace Weighing
{
    /// <summary>
    /// 数据库方言
    /// </summary>
    public interface ISqlAdapter
    {
        string DbName { get; set; }

        /// <summary>
        /// suffix is appended before quoting, e.g. ("car_plan", "_09") gives [car_plan_09] on SQL
        /// Server and `car_plan_09` on MySQL.
        /// </summary>
        string EscapeTableName(string tableName, string suffix = "");

        string EscapeSqlIdentifier(string name);

        string GetParameterPrefix();

        object MapParameterValue(object value);
    }

    public abstract class SqlAdapterBase : ISqlAdapter
    {
        public string DbName { get; set; }

        protected abstract string Open { get; }

        protected abstract string Close { get; }

        public virtual string EscapeTableName(string tableName, string suffix = "")
        {
            // A null table name or suffix counts as empty, so (null, null) yields "", which the
            // next check returns unquoted.
            string name = (tableName ?? string.Empty) + (suffix ?? string.Empty);
            // 已带引号或含空格/点号（子查询、库名.表名）的原样返回
            if (name.Length == 0 || name.IndexOfAny(new[] { '.', ' ', '(', '[', '`', '"' }) >= 0) return name;
            // Plain names get wrapped, e.g. weight_information becomes "weight_information" under
            // OracleAdapter, in the case given.
            return Open + name + Close;
        }

        public virtual string EscapeSqlIdentifier(string name)
        {
            // A blank name gives an empty string rather than an empty quoted pair.
            if (string.IsNullOrWhiteSpace(name)) return string.Empty;
            name = name.Trim();
            // Unlike EscapeTableName, this trims first and also passes '*' through, so "*",
            // "t.col" or an already quoted name stays as given.
            if (name.IndexOfAny(new[] { '.', ' ', '(', '[', '`', '"', '*' }) >= 0) return name;
            return Open + name + Close;
        }

        public virtual string GetParameterPrefix()
        {
            // No adapter in this file overrides this, so placeholders read @0, @1, and so on
            // everywhere.
            return "@";
        }

        public virtual object MapParameterValue(object value)
        {
            // null becomes DBNull.Value, which providers send as SQL NULL.
            if (value == null) return DBNull.Value;
            // Enums go as their int value. Convert.ToInt32 throws OverflowException if a member's
            // value exceeds the int range.
            if (value is Enum) return Convert.ToInt32(value);
            // A Guid goes as its string form, the same hyphenated text car_planEntity.Create
            // stores in KeyId.
            if (value is Guid) return value.ToString();
            return value;
        }
    }

    public class SqlServerAdapter : SqlAdapterBase
    {
        protected override string Open => "[";
        protected override string Close => "]";
    }

    public class MySqlAdapter : SqlAdapterBase
    {
        protected override string Open => "`";
        protected override string Close => "`";

        public override object MapParameterValue(object value)
        {
            // bool becomes 1/0 before the base mapping. SqlServerAdapter has no override, so it
            // keeps true/false.
            if (value is bool b) return b ? 1 : 0;
            return base.MapParameterValue(value);
        }
    }

    public class OracleAdapter : SqlAdapterBase
    {
        protected override string Open => "\"";
        protected override string Close => "\"";

        public override string EscapeSqlIdentifier(string name)
        {
            // Quoted Oracle names are case-sensitive, so uppercasing first turns car_number into
            // "CAR_NUMBER". EscapeTableName is not overridden, so table names keep their case. A
            // null name stays null and the base returns "".
            return base.EscapeSqlIdentifier(name?.ToUpperInvariant());
        }

        public override object MapParameterValue(object value)
        {
            if (value is bool b) return b ? 1 : 0;
            return base.MapParameterValue(value);
        }
    }

    public class SqliteAdapter : SqlAdapterBase
    {
        protected override string Open => "[";
        protected override string Close => "]";

        /// <summary>
        /// SQLite 无布尔和日期类型：布尔存 1/0，日期存 yyyy-MM-dd HH:mm:ss 文本
        /// </summary>
        public override object MapParameterValue(object value)
        {
            if (value is bool b) return b ? 1 : 0;
            // Fractional seconds are dropped, e.g. 12:00:00.750 is stored as "… 12:00:00".
            if (value is DateTime dt) return dt.ToString("yyyy-MM-dd HH:mm:ss");
            return base.MapParameterValue(value);
        }
    }

    public static class SqlAdapterFactory
    {
        public static ISqlAdapter Create(DatabaseType type)
        {
            // Each call returns a new adapter, so a DbName set on one is not seen by another.
            // SqlServer2008 shares the SQL Server adapter, and any DatabaseType not listed here
            // gets SqliteAdapter.
            switch (type)
            {
                case DatabaseType.SQLServer:
                case DatabaseType.SqlServer2008:
                    return new SqlServerAdapter();
                case DatabaseType.MySQL:
                    return new MySqlAdapter();
                case DatabaseType.Oracle:
                    return new OracleAdapter();
                default:
                    return new SqliteAdapter();
            }
        }
    }
}
