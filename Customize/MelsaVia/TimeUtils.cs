/*
 * Turns camera pass times, or Unix seconds as a fallback, into "yyyy-MM-dd HH:mm:ss" text. It also
 * gives the current local time in that form and in the compact 17-digit pass-time form.
 */
using System;
using System.Globalization;

namespace Customize.MelsaVia
{
    public static class TimeUtils
    {
        public const string OutputFormat = "yyyy-MM-dd HH:mm:ss";

        public static string ResolveCheckTime(string passTime, long? utcSeconds)
        {
            if (!string.IsNullOrWhiteSpace(passTime))
            {
                var raw = passTime.Trim();
                try
                {
                    // In a 17- or 18-digit value, the first 14 digits are the date and time and
                    // the last three are milliseconds. With 18 digits, the 15th digit is dropped.
                    if (raw.Length == 17 || raw.Length == 18)
                    {
                        if (IsDigits(raw))
                        {
                            var shortDt = DateTime.ParseExact(raw.Substring(0, 14) + raw.Substring(raw.Length - 3), "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                            // The milliseconds are parsed but left out of the output.
                            return shortDt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                        }
                    }

                    // A 14-digit value has no milliseconds and is parsed as is.
                    if (raw.Length == 14 && IsDigits(raw))
                    {
                        return DateTime.ParseExact(raw, "yyyyMMddHHmmss", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                    }
                }
                catch (FormatException)
                {
                }
                catch (ArgumentOutOfRangeException)
                {
                }
            }

            if (utcSeconds.HasValue)
            {
                // Always shifts to UTC+8 whatever the machine's time zone, while the Now methods
                // use local time.
                var dt = DateTimeOffset.FromUnixTimeSeconds(utcSeconds.Value).ToOffset(TimeSpan.FromHours(8));
                return dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }

            // Null when the pass time is unusable and no seconds are given.
            return null;
        }

        public static string NowCheckTime()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static string NowPassTime()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
        }

        private static bool IsDigits(string value)
        {
            for (var i = 0; i < value.Length; i++)
            {
                // char.IsDigit also accepts non-ASCII digits, and ParseExact then rejects them,
                // which the catch above handles.
                if (!char.IsDigit(value[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
