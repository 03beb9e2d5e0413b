// Stand-in for SQL Server 2005's built-in T-SQL functions (getdate, YEAR, MONTH, DAY, DATEADD,
// DATEDIFF) and its timestamp (rowversion) values, as SQLite functions; see README.md beside this file.
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    /// <summary>
    /// Registers the functions below with Mono.Data.Sqlite, which binds them to every connection
    /// opened afterwards. Dates travel as text in SqlServerHost.DateFormat.
    /// </summary>
    internal static class TSqlFunctions
    {
        private static readonly object sync = new object();
        private static long lastRowVersion;

        public static void Register()
        {
            SqliteFunction.RegisterFunction(typeof(GetDateFunction));
            SqliteFunction.RegisterFunction(typeof(YearFunction));
            SqliteFunction.RegisterFunction(typeof(MonthFunction));
            SqliteFunction.RegisterFunction(typeof(DayFunction));
            SqliteFunction.RegisterFunction(typeof(DateAddFunction));
            SqliteFunction.RegisterFunction(typeof(DateDiffFunction));
            SqliteFunction.RegisterFunction(typeof(RowVersionFunction));
        }

        /// <summary>
        /// A date from text, or from a number of days after 1900-01-01 as SQL Server reads one.
        /// </summary>
        public static bool TryDate(object value, out DateTime date)
        {
            date = DateTime.MinValue;
            if (value is string)
                return DateTime.TryParse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date);
            if (value is DateTime)
                date = (DateTime)value;
            else if (value is long || value is double)
                date = new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(value));
            else
                return false;
            return true;
        }

        /// <summary>
        /// The number of datepart boundaries from 0001-01-01 to the date; weeks start on Sunday.
        /// </summary>
        public static long Boundaries(string part, DateTime d)
        {
            switch (part.ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return d.Year;
                case "quarter": case "qq": case "q": return d.Year * 4L + (d.Month - 1) / 3;
                case "month": case "mm": case "m": return d.Year * 12L + d.Month - 1;
                case "week": case "wk": case "ww": return (d.Ticks / TimeSpan.TicksPerDay + 1) / 7;
                case "hour": case "hh": return d.Ticks / TimeSpan.TicksPerHour;
                case "minute": case "mi": case "n": return d.Ticks / TimeSpan.TicksPerMinute;
                case "second": case "ss": case "s": return d.Ticks / TimeSpan.TicksPerSecond;
                case "millisecond": case "ms": return d.Ticks / TimeSpan.TicksPerMillisecond;
                // A datepart not named above counts days here, as it does in Add below, where SQL
                // Server rejects a datepart it does not recognize with an error.
                default: return d.Ticks / TimeSpan.TicksPerDay;
            }
        }

        public static DateTime Add(string part, long n, DateTime d)
        {
            switch (part.ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return d.AddYears((int)n);
                case "quarter": case "qq": case "q": return d.AddMonths((int)n * 3);
                case "month": case "mm": case "m": return d.AddMonths((int)n);
                case "week": case "wk": case "ww": return d.AddDays(n * 7);
                case "hour": case "hh": return d.AddHours(n);
                case "minute": case "mi": case "n": return d.AddMinutes(n);
                case "second": case "ss": case "s": return d.AddSeconds(n);
                case "millisecond": case "ms": return d.AddMilliseconds(n);
                default: return d.AddDays(n);
            }
        }

        /// <summary>
        /// The next rowversion: 8 bytes, big-endian, rising on every call in this process and
        /// across runs (it starts from the clock).
        /// </summary>
        public static byte[] NextRowVersion()
        {
            long value;
            lock (sync)
            {
                lastRowVersion = Math.Max(DateTime.UtcNow.Ticks, lastRowVersion + 1);
                value = lastRowVersion;
            }
            byte[] bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return bytes;
        }
    }

    [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal class GetDateFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            // SQL Server rounds datetime values to .000, .003 or .007 seconds, but this text keeps
            // the exact millisecond, so a getdate() value may end in .005.
            return SqlServerHost.FormatDate(DateTime.Now);
        }
    }

    [SqliteFunction(Name = "year", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class YearFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime d;
            // Text that does not parse as a date gives NULL here, and in month and day below,
            // where SQL Server raises a conversion error.
            return TSqlFunctions.TryDate(args[0], out d) ? (object)d.Year : null;
        }
    }

    [SqliteFunction(Name = "month", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class MonthFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime d;
            return TSqlFunctions.TryDate(args[0], out d) ? (object)d.Month : null;
        }
    }

    [SqliteFunction(Name = "day", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class DayFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime d;
            return TSqlFunctions.TryDate(args[0], out d) ? (object)d.Day : null;
        }
    }

    [SqliteFunction(Name = "dateadd", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class DateAddFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime d;
            if (args[1] is DBNull || !TSqlFunctions.TryDate(args[2], out d))
                return null;
            return SqlServerHost.FormatDate(TSqlFunctions.Add(Convert.ToString(args[0]), Convert.ToInt64(args[1]), d));
        }
    }

    [SqliteFunction(Name = "datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class DateDiffFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime start, end;
            if (!TSqlFunctions.TryDate(args[1], out start) || !TSqlFunctions.TryDate(args[2], out end))
                return null;
            string part = Convert.ToString(args[0]);
            return TSqlFunctions.Boundaries(part, end) - TSqlFunctions.Boundaries(part, start);
        }
    }

    [SqliteFunction(Name = "rowversion", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal class RowVersionFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return TSqlFunctions.NextRowVersion();
        }
    }
}
