using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Weighing
{
    /// <summary>
    /// Text and number conversions with a default for text that does not parse, time stamps and
    /// splitting.
    /// </summary>
    public static class Utils
    {
        private static readonly string[] CompactDateFormats =
        {
            "yyyyMMddHHmmssfff", "yyyyMMddHHmmss", "yyyyMMddHHmm", "yyyyMMdd",
            "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss", "yyyy/MM/dd HH:mm:ss", "yyyy.MM.dd HH:mm:ss",
            "yyyy-MM-dd", "yyyy/MM/dd", "yyyy.MM.dd", "yyyy年MM月dd日 HH:mm:ss", "yyyy年M月d日", "yyyy-MM-ddTHH:mm:ss"
        };

        /// <summary>
        /// Reads a date and time from text: the program's own formats (also the compact
        /// yyyyMMdd[HHmmss] forms), then any form the invariant or current culture reads. Blank or
        /// unreadable text gives defValue.
        /// </summary>
        public static DateTime StrToDateTime(string str, DateTime defValue)
        {
            if (string.IsNullOrWhiteSpace(str))
                return defValue;
            str = str.Trim();
            if (DateTime.TryParseExact(str, CompactDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime dt))
                return dt;
            if (DateTime.TryParse(str, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
                return dt;
            if (DateTime.TryParse(str, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
                return dt;
            return defValue;
        }

        /// <summary>
        /// Reads a month-day-year date as weight_informationBLL.CheckDatetimeStr accepts it ('.', '-', '/' or no
        /// separators, a 2- or 4-digit year, an optional H:mm or H:mm:ss time), e.g. 12-14-2026 or 12.14.26 9:05.
        /// </summary>
        public static DateTime MonthDayYearToDateTime(string str)
        {
            var formats = new[] { "M-d-yyyy", "M-d-yy", "MMddyyyy", "MMddyy" }.SelectMany(d => new[] { d, d + " H:m", d + " H:m:s" }).ToArray();
            return DateTime.ParseExact(str.Trim().Replace('.', '-').Replace('/', '-'), formats, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        /// <summary>As <see cref="StrToDateTime(string, DateTime)"/> with the present time as the default.</summary>
        public static DateTime StrToDateTime(string str) => StrToDateTime(str, DateTime.Now);

        /// <summary>Date from any value (JToken, DateTime, text); DateTime.MinValue when there is none.</summary>
        public static DateTime ObjectToDateTime(object obj) => ObjectToDateTime(obj, DateTime.MinValue);

        public static DateTime ObjectToDateTime(object obj, DateTime defValue)
        {
            if (obj == null || obj is DBNull) return defValue;
            if (obj is DateTime d) return d;
            if (obj is Newtonsoft.Json.Linq.JValue jv)
            {
                if (jv.Value == null) return defValue;
                if (jv.Value is DateTime jd) return jd;
                return StrToDateTime(jv.Value.ToString(), defValue);
            }
            return StrToDateTime(obj.ToString(), defValue);
        }

        public static int StrToInt(string str, int defValue)
        {
            if (string.IsNullOrWhiteSpace(str)) return defValue;
            str = str.Trim();
            if (int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r)) return r;
            if (decimal.TryParse(str, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d) && d >= int.MinValue && d <= int.MaxValue)
                return (int)d;
            return defValue;
        }

        public static int ObjToInt(object obj, int defValue)
        {
            if (obj == null || obj is DBNull) return defValue;
            return StrToInt(obj.ToString(), defValue);
        }

        public static decimal StrToDecimal(string str, decimal defValue)
        {
            if (string.IsNullOrWhiteSpace(str)) return defValue;
            return decimal.TryParse(str.Trim(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out decimal r) ? r : defValue;
        }

        public static decimal ObjToDecimal(object obj, decimal defValue)
        {
            if (obj == null || obj is DBNull) return defValue;
            if (obj is decimal m) return m;
            return StrToDecimal(Convert.ToString(obj, CultureInfo.InvariantCulture), defValue);
        }

        public static float StrToFloat(string str, float defValue)
        {
            if (string.IsNullOrWhiteSpace(str)) return defValue;
            return float.TryParse(str.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float r) ? r : defValue;
        }

        /// <summary>Splits on the whole separator text; empty entries are dropped, a blank text gives no entries.</summary>
        public static string[] SplitString(string str, string separator)
        {
            if (string.IsNullOrEmpty(str)) return new string[0];
            if (string.IsNullOrEmpty(separator)) return new[] { str };
            return str.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Splits on commas.</summary>
        public static string[] SplitString(string str) => SplitString(str, ",");

        public static List<string> SplitToList(string str, string separator) => SplitString(str, separator).ToList();

        /// <summary>Unix time of now: milliseconds when millisecond is true, else seconds.</summary>
        public static long GetTimestamp(bool millisecond)
        {
            var offset = DateTimeOffset.Now;
            return millisecond ? offset.ToUnixTimeMilliseconds() : offset.ToUnixTimeSeconds();
        }

        /// <summary>Unix time of a local date in seconds (the period closings' timestamp, which the balance report compares with UNIX_TIMESTAMP).</summary>
        public static long GetTimestamp(DateTime time)
        {
            return new DateTimeOffset(time.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(time, DateTimeKind.Local) : time).ToUnixTimeSeconds();
        }

        /// <summary>The time as ISO 8601 with the local offset, e.g. 2024-01-02T03:04:05.000+08:00.</summary>
        public static string UtcTime(DateTime time)
        {
            var local = time.Kind == DateTimeKind.Utc ? time.ToLocalTime() : time;
            return new DateTimeOffset(DateTime.SpecifyKind(local, DateTimeKind.Local)).ToString("yyyy-MM-ddTHH:mm:ss.fffzzz", CultureInfo.InvariantCulture);
        }

        private static readonly Random random = new Random();
        private const string CheckCodeChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>A random code of digits and upper-case letters.</summary>
        public static string GetCheckCode(int length)
        {
            var sb = new StringBuilder(length);
            lock (random)
            {
                for (int i = 0; i < length; i++)
                    sb.Append(CheckCodeChars[random.Next(CheckCodeChars.Length)]);
            }
            return sb.ToString();
        }
    }
}
