/*
 * Lenient conversions from loosely typed values, such as data cells, JSON values and text, to
 * numbers, booleans, dates and enums, plus emptiness checks, a paired-sign text extractor and two
 * image helpers. Each converter first turns null and DBNull into its default. The numeric and
 * boolean ones then send typed values through Convert inside try/catch, and only after that trim
 * the text through Text and parse it with the invariant culture, so a dot is the decimal point
 * whatever the machine culture. Date text goes to Utils.StrToDateTime.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;

namespace Weighing
{
    /// <summary>
    /// Conversions on object and string used all over the host and the plug-ins. Every conversion
    /// is lenient: null, DBNull or text that does not parse gives the default value.
    /// </summary>
    public static class BaseTypeExt
    {
        /// <summary>
        /// True for null, DBNull, blank text (whitespace only counts as blank) and a collection (list,
        /// array, dictionary) without elements.
        /// </summary>
        public static bool IsEmpty(this object value)
        {
            if (value == null || value is DBNull)
                return true;
            if (value is string s)
                return string.IsNullOrWhiteSpace(s);
            // A JSON value is unwrapped and checked by its inner value, so a JValue holding null
            // or "  " counts as empty.
            if (value is Newtonsoft.Json.Linq.JValue jv)
                return IsEmpty(jv.Value);
            if (value is System.Collections.ICollection c)
                return c.Count == 0;
            // Any other object is empty when its ToString text is blank.
            return string.IsNullOrWhiteSpace(value.ToString());
        }

        public static bool IsNotEmpty(this object value) => !IsEmpty(value);

        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        public static bool IsNotNullOrEmpty(this string value) => !string.IsNullOrEmpty(value);

        public static string FormatWith(this string format, params object[] args)
        {
            // A null args array is replaced by one null argument, so "{0}" formats as an empty
            // string instead of throwing.
            return format == null ? null : string.Format(format, args ?? new object[] { null });
        }

        private static string Text(object value)
        {
            // Trimming here lets " 12 " parse in every converter that reads text.
            if (value == null || value is DBNull) return null;
            return value.ToString().Trim();
        }

        public static int ToInt32(this object value, int defaultValue = 0)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return defaultValue;
                case int i:
                    return i;
                case bool b:
                    return b ? 1 : 0;
                // Enums give their underlying number, for example a member declared as 3 gives 3.
                case Enum e:
                    return Convert.ToInt32(e);
                case double _:
                case float _:
                case decimal _:
                case long _:
                case short _:
                case byte _:
                case uint _:
                case ulong _:
                case ushort _:
                case sbyte _:
                    // Convert.ToInt32 rounds fractional values to the nearest even number, so 2.5
                    // gives 2 and 3.5 gives 4; values outside the int range throw and give the
                    // default.
                    try { return Convert.ToInt32(value); } catch (Exception) { return defaultValue; }
            }
            var s = Text(value);
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r))
                return r;
            // Text with a fraction is rounded away from zero instead, so "2.5" gives 3 while the
            // double 2.5 gives 2; "1,234" also parses here as 1234.
            if (decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d) && d >= int.MinValue && d <= int.MaxValue)
                return (int)Math.Round(d, MidpointRounding.AwayFromZero);
            return defaultValue;
        }

        public static long ToInt64(this object value, long defaultValue = 0)
        {
            if (value == null || value is DBNull) return defaultValue;
            // Typed values such as double or bool go through Convert; a type Convert cannot turn
            // into a number, such as DateTime, gives the default.
            if (value is IConvertible && !(value is string))
            {
                try { return Convert.ToInt64(value); } catch (Exception) { return defaultValue; }
            }
            // Only whole-number text parses, so "12.5" or "1,234" gives the default.
            return long.TryParse(Text(value), NumberStyles.Integer, CultureInfo.InvariantCulture, out long r) ? r : defaultValue;
        }

        public static decimal ToDecimal(this object value, decimal defaultValue = 0m)
        {
            if (value == null || value is DBNull) return defaultValue;
            if (value is decimal m) return m;
            if (value is IConvertible && !(value is string))
            {
                try { return Convert.ToDecimal(value); } catch (Exception) { return defaultValue; }
            }
            // AllowExponent accepts scientific text, for example "1e3" gives 1000.
            return decimal.TryParse(Text(value), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out decimal r) ? r : defaultValue;
        }

        public static double ToDouble(this object value, double defaultValue = 0d)
        {
            if (value == null || value is DBNull) return defaultValue;
            if (value is double db) return db;
            if (value is IConvertible && !(value is string))
            {
                try { return Convert.ToDouble(value); } catch (Exception) { return defaultValue; }
            }
            // With the invariant culture, "1,234.5" parses as 1234.5.
            return double.TryParse(Text(value), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double r) ? r : defaultValue;
        }

        /// <summary>The number, or null when the value is empty or no number.</summary>
        public static double? ToNullableDouble(this object value)
        {
            if (value.IsEmpty()) return null;
            if (value is double d) return d;
            // NaN serves as the failure marker, so text that does not parse gives null; the text
            // "NaN" itself also ends as null.
            double r = ToDouble(value, double.NaN);
            return double.IsNaN(r) ? (double?)null : r;
        }

        public static float ToSingle(this object value, float defaultValue = 0f)
        {
            // A double beyond the float range becomes infinity in the cast.
            return (float)ToDouble(value, defaultValue);
        }

        /// <summary>True for true/"true"/"1"/"yes"/"y"/"是" and non-zero numbers.</summary>
        public static bool ToBoolean(this object value, bool defaultValue = false)
        {
            if (value == null || value is DBNull) return defaultValue;
            if (value is bool b) return b;
            if (value is IConvertible && !(value is string))
            {
                // Any non-zero typed number is true, for example 0.5 or -1.
                try { return Convert.ToDecimal(value) != 0; } catch (Exception) { return defaultValue; }
            }
            var s = Text(value);
            if (string.IsNullOrEmpty(s)) return defaultValue;
            // bool.TryParse ignores case, so "True" and "FALSE" parse here.
            if (bool.TryParse(s, out bool r)) return r;
            switch (s.ToLowerInvariant())
            {
                case "1": case "yes": case "y": case "是": case "on": return true;
                case "0": case "no": case "n": case "否": case "off": return false;
            }
            // Remaining numeric text counts by value, so "2.5" is true and "0.00" is false.
            if (decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d)) return d != 0;
            return defaultValue;
        }

        public static bool ToBool(this object value, bool defaultValue = false) => ToBoolean(value, defaultValue);

        /// <summary>DateTime.MinValue (or the given default) when the value is no date.</summary>
        public static DateTime ToDateTime(this object value, DateTime defaultValue)
        {
            if (value == null || value is DBNull) return defaultValue;
            if (value is DateTime dt) return dt;
            // An offset time is converted to the machine's local time.
            if (value is DateTimeOffset dto) return dto.LocalDateTime;
            var s = Text(value);
            if (string.IsNullOrEmpty(s)) return defaultValue;
            return Utils.StrToDateTime(s, defaultValue);
        }

        public static DateTime ToDateTime(this object value) => ToDateTime(value, DateTime.MinValue);

        public static DateTime? ToDateTimeOrNull(this object value)
        {
            // A value that really is DateTime.MinValue also gives null, the same as text that is
            // no date.
            var d = ToDateTime(value, DateTime.MinValue);
            return d == DateTime.MinValue ? (DateTime?)null : d;
        }

        /// <summary>Parses by name (case ignored) or number; default(T) when it does not parse.</summary>
        public static T ToEnum<T>(this object value) where T : struct
        {
            if (value == null || value is DBNull) return default(T);
            if (value is T t) return t;
            var s = Text(value);
            // Enum.TryParse also accepts numeric text, including numbers that match no declared
            // member, for example "99" gives the value 99 cast to T.
            if (Enum.TryParse(s, true, out T r)) return r;
            return default(T);
        }

        public static int StrToInt(this string value, int defaultValue = 0) => Utils.StrToInt(value, defaultValue);

        public static decimal StrToDecimal(this string value, decimal defaultValue = 0m) => Utils.StrToDecimal(value, defaultValue);

        public static string[] SplitString(this string value, string separator = ",") => Utils.SplitString(value, separator);

        /// <summary>
        /// Every text enclosed by a pair of the given signs, in order, e.g. "[a]+[b]" with '[' and
        /// ']' gives "a", "b". Nested pairs are taken at the outer level; an unclosed sign is ignored.
        /// </summary>
        public static string[] ExtractPairSignWords(this string value, char open, char close)
        {
            var list = new List<string>();
            if (string.IsNullOrEmpty(value)) return list.ToArray();
            int depth = 0, start = -1;
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == open)
                {
                    // Only the outermost open sign records a start, so for "[a[b]]c]" the depth
                    // goes 1, 2, 1, 0 and the result is "a[b]".
                    if (depth == 0) start = i + 1;
                    depth++;
                }
                else if (c == close && depth > 0)
                {
                    depth--;
                    // The text between the outer signs is taken when depth returns to 0; an open
                    // sign that is never closed adds nothing.
                    if (depth == 0) list.Add(value.Substring(start, i - start));
                }
            }
            return list.ToArray();
        }

        /// <summary>A mirrored (left-right) copy of the image.</summary>
        public static Image FlipImage(this Image image)
        {
            if (image == null) return null;
            // The Bitmap copy is flipped, so the source image is left as it was; the caller owns
            // the returned bitmap.
            var copy = new Bitmap(image);
            copy.RotateFlip(RotateFlipType.RotateNoneFlipX);
            return copy;
        }

        /// <summary>The part of the image inside rect (clipped to the image).</summary>
        public static Image GetSubImage(this Image image, Rectangle rect)
        {
            if (image == null) return null;
            // Clipping keeps the rectangle inside the image: for a 100x80 image, (90, 70, 20, 20)
            // becomes (90, 70, 10, 10), and a rectangle wholly outside becomes empty and gives
            // null.
            rect.Intersect(new Rectangle(0, 0, image.Width, image.Height));
            if (rect.Width <= 0 || rect.Height <= 0) return null;
            var bmp = new Bitmap(rect.Width, rect.Height);
            using (var g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                // The source rectangle is drawn at the same size into a new bitmap, which the
                // caller must dispose.
                g.DrawImage(image, new Rectangle(0, 0, rect.Width, rect.Height), rect, GraphicsUnit.Pixel);
            }
            return bmp;
        }
    }

    /// <summary>Static forms of the checks for callers that do not use the extension syntax.</summary>
    public static class Extensions
    {
        public static bool IsEmpty(object value) => BaseTypeExt.IsEmpty(value);
    }
}
