/*
 * Turns data row cells into strings, numbers and dates, treating null and DBNull as empty, zero or
 * DateTime.MinValue, and copies a row's cells into a new entity object. Text is parsed with the
 * invariant culture, and values that fail to convert become the default instead of throwing.
 */
using System;
using System.Data;
using System.Globalization;
using System.Reflection;

namespace Weighing
{
    /// <summary>
    /// Reads values out of data rows: DBNull and null give an empty string, 0 or DateTime.MinValue.
    /// </summary>
    public static class ConvertHelper
    {
        public static string GetString(object value)
        {
            if (value == null || value is DBNull) return string.Empty;
            // Dates are written as yyyy-MM-dd HH:mm:ss, so text read back from a cell has one
            // fixed format.
            if (value is DateTime dt) return dt.ToString("yyyy-MM-dd HH:mm:ss");
            return value.ToString();
        }

        public static double GetDouble(object value)
        {
            if (value == null || value is DBNull) return 0d;
            if (value is string s)
                return double.TryParse(s.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double r) ? r : 0d;
            try { return Convert.ToDouble(value, CultureInfo.InvariantCulture); } catch (Exception) { return 0d; }
        }

        /// <summary>Whole numbers; fractions are rounded to the nearest (0.5 away from zero).</summary>
        public static int GetInt(object value)
        {
            if (value == null || value is DBNull) return 0;
            if (value is int i) return i;
            if (value is string s)
            {
                s = s.Trim();
                if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r)) return r;
                // Fractional text goes on as a decimal and is rounded below: "2.5" gives 3 and
                // "-2.5" gives -3.
                if (!decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d)) return 0;
                value = d;
            }
            // Values outside the int range make Convert.ToInt32 throw, so they give 0.
            try { return Convert.ToInt32(Math.Round(Convert.ToDecimal(value, CultureInfo.InvariantCulture), MidpointRounding.AwayFromZero)); }
            catch (Exception) { return 0; }
        }

        public static DateTime GetDateTime(object value)
        {
            if (value == null || value is DBNull) return DateTime.MinValue;
            if (value is DateTime dt) return dt;
            return Utils.StrToDateTime(value.ToString(), DateTime.MinValue);
        }

        /// <summary>A new T whose writable properties are filled from the row's columns of the same name (case ignored).</summary>
        public static T ToEntity<T>(DataRow row) where T : new()
        {
            var entity = new T();
            if (row == null) return entity;
            foreach (DataColumn col in row.Table.Columns)
            {
                // Names are matched ignoring case, so a column "CarNumber" fills a property
                // carnumber.
                var prop = typeof(T).GetProperty(col.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (prop == null || !prop.CanWrite) continue;
                var value = row[col];
                // Null cells are skipped, so the property keeps the default the new T gave it.
                if (value == null || value is DBNull) continue;
                var type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                try
                {
                    // Enum properties are filled from an integer cell. For other types,
                    // Convert.ChangeType rounds a fraction to the nearest even number, so a
                    // decimal 2.5 put into an int property gives 2.
                    object v = type.IsEnum ? Enum.ToObject(type, Convert.ToInt32(value)) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                    prop.SetValue(entity, v, null);
                }
                catch (Exception)
                {
                    // a value that does not convert leaves the property at its default
                }
            }
            return entity;
        }
    }
}
