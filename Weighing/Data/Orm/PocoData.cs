/*
 * Reflects an entity type once into its table name, primary key and case-insensitive column map,
 * and caches the result per type for the life of the process. The same column map backs Dapper's
 * custom type map, so result columns bind to properties by mapped column name. PocoColumn reads
 * and writes values, converting for nullable, enum and mismatched numeric types.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dapper;
using Weighing.Comm;

namespace Weighing
{
    public class TableInfo
    {
        public string TableName { get; set; }
        public string PrimaryKey { get; set; }
        public bool AutoIncrement { get; set; }
    }

    public class PocoColumn
    {
        public string ColumnName { get; set; }
        public PropertyInfo PropertyInfo { get; set; }

        public object GetValue(object target)
        {
            return PropertyInfo.GetValue(target);
        }

        public void SetValue(object target, object value)
        {
            // Read-only properties are skipped silently.
            if (!PropertyInfo.CanWrite) return;
            Type t = Nullable.GetUnderlyingType(PropertyInfo.PropertyType) ?? PropertyInfo.PropertyType;
            // Null or DBNull clears reference and Nullable properties; a plain value-type property
            // keeps its current value.
            if (value == null || value is DBNull)
            {
                if (!PropertyInfo.PropertyType.IsValueType || Nullable.GetUnderlyingType(PropertyInfo.PropertyType) != null)
                    PropertyInfo.SetValue(target, null);
                return;
            }
            // Mismatched values are converted to the underlying type: a long 1 written to an int?
            // property becomes int 1, and a number written to an enum property goes through Int64.
            if (!t.IsInstanceOfType(value))
            {
                value = t.IsEnum ? Enum.ToObject(t, Convert.ToInt64(value)) : Convert.ChangeType(value, t);
            }
            PropertyInfo.SetValue(target, value);
        }
    }

    /// <summary>
    /// 实体映射信息（按类型缓存）：表名、主键、字段
    /// </summary>
    public class PocoData
    {
        private static readonly ConcurrentDictionary<Type, PocoData> _cache = new ConcurrentDictionary<Type, PocoData>();

        public Type Type { get; private set; }

        public TableInfo TableInfo { get; private set; }

        /// <summary>
        /// 列名 → 字段（不区分大小写）
        /// </summary>
        public Dictionary<string, PocoColumn> Columns { get; private set; }

        public static PocoData ForType(Type type)
        {
            return _cache.GetOrAdd(type, t => new PocoData(t));
        }

        public static PocoData ForObject(object poco)
        {
            return ForType(poco.GetType());
        }

        private PocoData(Type type)
        {
            Type = type;
            TableInfo = new TableInfo();
            // Table name order: the local TableAttribute, then the DataAnnotations one, then the
            // class name.
            var tableAttr = type.GetCustomAttribute<TableAttribute>(true);
            var tableAttr2 = type.GetCustomAttribute<System.ComponentModel.DataAnnotations.Schema.TableAttribute>(true);
            TableInfo.TableName = tableAttr?.Name ?? tableAttr2?.Name ?? type.Name;
            var pkAttr = type.GetCustomAttribute<PrimaryKeyAttribute>(true);
            bool explicitColumns = type.IsDefined(typeof(ExplicitColumnsAttribute), true);

            Columns = new Dictionary<string, PocoColumn>(StringComparer.OrdinalIgnoreCase);
            // A property becomes a column only if it is public, readable and not an indexer, not
            // excluded by NotMap or NotMapped, marked with Column when the type has
            // ExplicitColumns, and of a type accepted by IsMappable.
            foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.GetIndexParameters().Length > 0 || !p.CanRead) continue;
                if (p.IsDefined(typeof(NotMapAttribute), true)) continue;
                if (p.IsDefined(typeof(System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute), true)) continue;
                var colAttr = p.GetCustomAttribute<ColumnAttribute>(true);
                if (explicitColumns && colAttr == null) continue;
                if (!IsMappable(p.PropertyType)) continue;
                var infoAttr = p.GetCustomAttribute<ColumnInfoAttribute>(true);
                // Column name order: Column.Name, then a non-empty ColumnInfo.ColumnName, then the
                // property name. When two properties map to the same name ignoring case, the first
                // one reflection returns keeps it.
                string name = colAttr?.Name ?? (string.IsNullOrEmpty(infoAttr?.ColumnName) ? null : infoAttr.ColumnName) ?? p.Name;
                if (Columns.ContainsKey(name)) continue;
                Columns[name] = new PocoColumn { ColumnName = name, PropertyInfo = p };
            }

            string pk = pkAttr?.Name;
            // Primary key order: PrimaryKey.Name, then the mapped column name of the first
            // property marked Key or ColumnInfo IsPk, then a column named ID in any case,
            // otherwise the literal ID.
            if (string.IsNullOrEmpty(pk))
            {
                var keyProp = type.GetProperties().FirstOrDefault(p => p.IsDefined(typeof(System.ComponentModel.DataAnnotations.KeyAttribute), true)
                    || (p.GetCustomAttribute<ColumnInfoAttribute>(true)?.IsPk ?? false));
                if (keyProp != null)
                {
                    pk = Columns.Values.FirstOrDefault(c => c.PropertyInfo.Name == keyProp.Name)?.ColumnName ?? keyProp.Name;
                }
                else
                {
                    pk = Columns.Keys.FirstOrDefault(k => k.Equals("ID", StringComparison.OrdinalIgnoreCase)) ?? "ID";
                }
            }
            TableInfo.PrimaryKey = pk;
            PocoColumn pkCol;
            // AutoIncrement needs the key to be a mapped integer column, and it is on unless
            // PrimaryKey says otherwise. An int Id with no attributes gives key Id with
            // auto-increment true; a string key gives false.
            bool numericPk = Columns.TryGetValue(pk, out pkCol) && IsInteger(pkCol.PropertyInfo.PropertyType);
            TableInfo.AutoIncrement = numericPk && (pkAttr?.AutoIncrement ?? true);

            // This runs during construction inside GetOrAdd, before this instance is cached, so
            // the map's lookup resolves PocoData on first use.
            RegisterTypeMap(type);
        }

        public PocoColumn GetColumnByProperty(string propertyName)
        {
            // An exact-case property name match wins over a case-insensitive one.
            return Columns.Values.FirstOrDefault(c => c.PropertyInfo.Name == propertyName)
                ?? Columns.Values.FirstOrDefault(c => c.PropertyInfo.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// 列名 → 属性名 的 Dapper 映射，使 [Column("x")] 生效
        /// </summary>
        private static readonly ConcurrentDictionary<Type, bool> _mapped = new ConcurrentDictionary<Type, bool>();

        public static void RegisterTypeMap(Type type)
        {
            // Value types, strings and object are skipped, and each class is registered with
            // Dapper at most once per process, even though Query calls this every time.
            if (type.IsPrimitive || type == typeof(string) || type == typeof(object) || type.IsValueType) return;
            if (!_mapped.TryAdd(type, true)) return;
            var pd = _cache.TryGetValue(type, out var p) ? p : null;
            SqlMapper.SetTypeMap(type, new CustomPropertyTypeMap(type, (t, column) =>
            {
                // Lookup order per result column: the mapped column name with a writable property,
                // then a writable, non-NotMap property of exactly that name, then the same
                // ignoring case; the result is null when nothing matches.
                var data = pd ?? ForType(t);
                if (data.Columns.TryGetValue(column, out var c) && c.PropertyInfo.CanWrite) return c.PropertyInfo;
                var props = t.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                return props.FirstOrDefault(x => x.Name == column && x.CanWrite && !x.IsDefined(typeof(NotMapAttribute), true))
                    ?? props.FirstOrDefault(x => x.Name.Equals(column, StringComparison.OrdinalIgnoreCase) && x.CanWrite && !x.IsDefined(typeof(NotMapAttribute), true));
            }));
        }

        internal static bool IsInteger(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            // Only int, long, short, uint and ulong, or their nullables, count; byte and ushort
            // keys are therefore never auto-increment.
            return t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(uint) || t == typeof(ulong);
        }

        internal static bool IsMappable(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            // Primitive covers bool, char, float and double as well as the integer types; other
            // classes, and collections other than byte[], are not mappable.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime)
                || t == typeof(Guid) || t == typeof(byte[]) || t == typeof(DateTimeOffset) || t == typeof(TimeSpan);
        }
    }
}
