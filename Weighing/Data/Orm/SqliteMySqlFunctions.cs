using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace Weighing
{
    /// <summary>
    /// The MySQL functions the given SQL of the cloud upload, the balance report and calbedor's retry pass uses (NOW(),
    /// DATE_FORMAT(d, '%Y-%m-%d'), IF(c, a, b), UNIX_TIMESTAMP(d), DATE_SUB(d, INTERVAL n HOUR)) made available on SQLite, so the same statements run on both databases. Registered once,
    /// before the first SQLite connection is opened.
    /// </summary>
    internal static class SqliteMySqlFunctions
    {
        private static bool registered;

        public static void Register()
        {
            if (registered) return;
            registered = true;
            SqliteFunction.RegisterFunction(typeof(Now));
            SqliteFunction.RegisterFunction(typeof(DateFormat));
            SqliteFunction.RegisterFunction(typeof(If));
            SqliteFunction.RegisterFunction(typeof(UnixTimestamp));
            SqliteFunction.RegisterFunction(typeof(DateSub));
        }

        /// <summary>NOW(): the local time as text, like the program writes its time columns.</summary>
        [SqliteFunction(Name = "NOW", Arguments = 0, FuncType = FunctionType.Scalar)]
        private class Now : SqliteFunction
        {
            public override object Invoke(object[] args) => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>DATE_FORMAT(time, format) with the MySQL codes %Y %m %d %H %i %s.</summary>
        [SqliteFunction(Name = "DATE_FORMAT", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class DateFormat : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] == null || args[0] is DBNull || args[1] == null) return null;
                var text = Convert.ToString(args[0], CultureInfo.InvariantCulture);
                if (!DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var time)) return null;
                return Convert.ToString(args[1], CultureInfo.InvariantCulture)
                    .Replace("%Y", time.ToString("yyyy")).Replace("%m", time.ToString("MM")).Replace("%d", time.ToString("dd"))
                    .Replace("%H", time.ToString("HH")).Replace("%i", time.ToString("mm")).Replace("%s", time.ToString("ss"));
            }
        }

        /// <summary>IF(condition, then, else): a true condition is a non-zero number.</summary>
        [SqliteFunction(Name = "IF", Arguments = 3, FuncType = FunctionType.Scalar)]
        private class If : SqliteFunction
        {
            public override object Invoke(object[] args) => args[0] != null && !(args[0] is DBNull) && Convert.ToDouble(args[0], CultureInfo.InvariantCulture) != 0 ? args[1] : args[2];
        }

        /// <summary>UNIX_TIMESTAMP(time): the seconds since 1970 of a local time given as text.</summary>
        [SqliteFunction(Name = "UNIX_TIMESTAMP", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class UnixTimestamp : SqliteFunction
        {
            public override object Invoke(object[] args) => DateTime.TryParse(Convert.ToString(args[0], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var time)
                ? new DateTimeOffset(time).ToUnixTimeSeconds() : (object)null;
        }

        /// <summary>
        /// DATE_SUB(time, INTERVAL n unit) with the units SECOND, MINUTE, HOUR and DAY, as text like NOW(); the data layer
        /// hands the interval over as the text 'n unit'.
        /// </summary>
        [SqliteFunction(Name = "DATE_SUB", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class DateSub : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                var interval = Convert.ToString(args[1], CultureInfo.InvariantCulture).Split(' ');
                if (!DateTime.TryParse(Convert.ToString(args[0], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out var time)
                    || interval.Length != 2 || !double.TryParse(interval[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var n)) return null;
                TimeSpan? span = interval[1].ToUpperInvariant() switch
                {
                    "SECOND" => TimeSpan.FromSeconds(n),
                    "MINUTE" => TimeSpan.FromMinutes(n),
                    "HOUR" => TimeSpan.FromHours(n),
                    "DAY" => TimeSpan.FromDays(n),
                    _ => null
                };
                return span.HasValue ? (time - span.Value).ToString("yyyy-MM-dd HH:mm:ss") : null;
            }
        }
    }
}
