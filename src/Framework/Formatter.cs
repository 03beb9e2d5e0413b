using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Drawing;
using System.Globalization;

namespace TORSATRA.Framework
{
	/// <summary>
	/// Provides user interface formatting of base data types.
	/// </summary>
	internal static class Formatter
	{
		public enum FormatNameOptions
		{
			LastFirst,
			FirstLast,
		}

		private const string labelWeek       = "week";
		private const string labelWeeks      = "weeks";
		private const string labelDay        = "day";
		private const string labelDays      = "days";
		private const string labelHour      = "hour";
		private const string labelHours     = "hours";
		private const string labelMinute    = "minute";
		private const string labelMinutes   = "minutes";

		/// <summary>
		/// Converts name information to a string.
		/// </summary>
        public static string FormatName(string salutation, string firstName, string middleName, string lastName, string nameSuffix, FormatNameOptions options)
        {
            string text = String.Empty;
            string separator = String.Empty;

            if (options == FormatNameOptions.LastFirst)
            {
                if (lastName.Length > 0)
                {
                    text += separator + lastName;
                    separator = ", ";
                }

                if (salutation.Length > 0)
                {
                    text += separator + salutation;
                    separator = " ";
                }

                if (firstName.Length > 0)
                {
                    text += separator + firstName;
                    separator = " ";
                }

                if (middleName.Length > 0)
                {
                    text += separator + middleName;
                    separator = " ";
                }

                if (nameSuffix.Length > 0)
                {
                    text += separator + nameSuffix;
                    separator = " ";
                }
            }
            else if (options == FormatNameOptions.FirstLast)
            {
                if (salutation.Length > 0)
                {
                    text += separator + salutation;
                    separator = " ";
                }

                if (firstName.Length > 0)
                {
                    text += separator + firstName;
                    separator = " ";
                }

                if (middleName.Length > 0)
                {
                    text += separator + middleName;
                    separator = " ";
                }

                if (lastName.Length > 0)
                {
                    text += separator + lastName;
                    separator = " ";
                }

                if (nameSuffix.Length > 0)
                {
                    text += separator + nameSuffix;
                    separator = " ";
                }
            }

            return text.Trim();
        }

        public static string FormatName(string firstName, string lastName)
        {
            return FormatName(string.Empty, firstName, string.Empty, lastName, string.Empty, FormatNameOptions.LastFirst);
        }

		/// <summary>
		/// Converts address information to a string.
		/// </summary>
		public static string FormatAddress(string address, string city, string state, string postalCode, string countryCode)
		{
			string cityStateZip = city;
			if (cityStateZip.Length > 0)
				if (state.Length > 0)
					cityStateZip += ", " + state;
			if (cityStateZip.Length > 0)
				if (postalCode.Length > 0)
					cityStateZip += "  " + postalCode;

			string text = address;
			if (text.Length > 0 && cityStateZip.Length > 0)
				text += Environment.NewLine;
			text += cityStateZip;

			if (text.Length > 0 && countryCode.Length > 0)
                text += Environment.NewLine + countryCode;

			return text;
		}

        /// <summary>
        /// Converts a List of strings to a single string, separated by semicolons and spaces.
        /// </summary>
        public static string FormatList(List<string> items)
        {
            return FormatList(items.ToArray());
        }

		/// <summary>
		/// Converts a list of strings to a single string, separated by semicolons and spaces.
		/// </summary>
		public static string FormatList(params string[] items)
		{
			string str = "";
			for (int i = 0; i < items.Length; i++)
			{
				if (str.Length > 0 && items[i].Length > 0)
					str += "; ";
				str += items[i];
			}

			return str;
		}

		/// <summary>
		/// Converts a collection of strings to a single string, separated by semicolons and spaces.
		/// </summary>
		public static string FormatList(Collection<string> items)
		{
			string str = "";
			foreach (string item in items)
			{
				if (str.Length > 0 && item.Length > 0)
					str += "; ";
				str += item;
			}

			return str;
		}

		/// <summary>
		/// Converts a string to an array of strings based on the "x; y" list convention.
		/// </summary>
		public static string[] StringToList(string text)
		{
			string[] delimiter = new string[] { "; " };
			return text.Split(delimiter, StringSplitOptions.None);
		}

		/// <summary>
		/// Converts a time span to a string.
		/// </summary>
		public static string FormatHours(TimeSpan duration)
		{
			return duration.TotalHours.ToString("0.00");
		}

		/// <summary>
		/// Converts a time span to a string.
		/// </summary>
		public static string FormatShortDuration(TimeSpan duration)
		{
			// Hours include whole days, so 1 day 2 h 5 min gives "26:05". Seconds and negative
			// spans get no special handling.
			return string.Format("{0:00}:{1:00}", (duration.Days * 24) + duration.Hours, duration.Minutes);
		}

		/// <summary>
		/// Converts a time span to a string.
		/// </summary>
		public static string FormatDuration(TimeSpan duration)
		{
			if (duration == TimeSpan.MinValue ||
				duration == TimeSpan.MaxValue)
				return String.Empty;

			string text = String.Empty;

			// Days beyond a week roll into weeks: 10 days gives "1 week 3 days". Seconds are
			// dropped.
			int weeks = duration.Days / 7;
			int days =  duration.Days % 7;

			// create a string
			if (weeks > 0)
				text += String.Format("{0}{1} {2}", text.Length > 0 ? " " : String.Empty, weeks, weeks == 1 ? labelWeek : labelWeeks);
			if (days > 0)
				text += String.Format("{0}{1} {2}", text.Length > 0 ? " " : String.Empty, days, days == 1 ? labelDay : labelDays);
			if (duration.Hours > 0)
				text += String.Format("{0}{1} {2}", text.Length > 0 ? " " : String.Empty, duration.Hours, duration.Hours == 1 ? labelHour : labelHours);
			// A zero or sub-minute duration still yields "0 minutes", so the result is never empty
			// for in-range input.
			if (duration.Minutes > 0 || text == String.Empty)
				text += String.Format("{0}{1} {2}", text.Length > 0 ? " " : String.Empty, duration.Minutes, duration.Minutes == 1 ? labelMinute : labelMinutes);

			return text;
		}

		/// <summary>
		/// Converts a string to a time span.
		/// </summary>
		public static TimeSpan StringToDuration(string text)
		{
			TimeSpan duration = TimeSpan.Zero;

			try
			{
				// parse the string
				string[] words = text.Split(' ');
				// Words are read in number/unit pairs, matching FormatDuration output such as "1
				// week 3 days". The labels must match exactly and are case-sensitive.
				for (int i = 0; i < words.Length; i += 2)
				{
					int number = 0;
					string increment = string.Empty;

					// A trailing number without a unit leaves the increment empty, which reaches
					// the default branch and is traced rather than added.
					if (words.Length >= i + 2)
					{
						// An unparsable number yields 0, so that pair adds nothing.
						StringToInteger(words[i], out number);
						increment = words[i + 1];
					}

					switch (increment)
					{
						case labelWeek:
						case labelWeeks:
							duration += new TimeSpan(number * 7, 0, 0, 0);
							break;
						case labelDay:
						case labelDays:
							duration += new TimeSpan(number, 0, 0, 0);
							break;
						case labelHour:
						case labelHours:
							duration += new TimeSpan(0, number, 0, 0);
							break;
						case labelMinute:
						case labelMinutes:
							duration += new TimeSpan(0, 0, number, 0);
							break;
						default:
							EventManager.TraceError(String.Format("Unexpected interval '{0}'.", increment));
							break;
					}
				}
			}
			catch (ArgumentOutOfRangeException x)
			{
                EventManager.LogException(x);
				duration = TimeSpan.Zero;
			}

			return duration;
		}

		/// <summary>
		/// Converts a DateTime to a string.
		/// </summary>
		public static string FormatSqlDateTime(DateTime dateTime)
		{
			// The SQL literal uses a fixed pattern with colon-separated milliseconds, written with
			// the invariant culture's separators and calendar, so it does not depend on the current
			// culture.
			return "'" + dateTime.ToString("yyyyMMdd HH:mm:ss:fff", CultureInfo.InvariantCulture) + "'";
		}

		/// <summary>
		/// Converts a time span to a string.
		/// </summary>
		public static string FormatTime(TimeSpan time)
		{
			if (time == TimeSpan.MinValue ||
				time == TimeSpan.MaxValue)
				return String.Empty;

			DateTime t = DateTime.Today;
			t = t.Add(time);
			return FormatTime(t);
		}

		/// <summary>
		/// Converts a time span to a short string.
		/// </summary>
		public static string FormatShortTime(TimeSpan time)
		{
			if (time == TimeSpan.MinValue ||
				time == TimeSpan.MaxValue)
				return String.Empty;
		
			DateTime t = DateTime.Today;
			t = t.Add(time);
			return FormatShortTime(t);
		}

		/// <summary>
		/// Converts a DateTime to a string.
		/// </summary>
		public static string FormatTime(DateTime time)
		{
            return time.ToLongTimeString();
		}

		/// <summary>
		/// Converts a DateTime to a string.
		/// </summary>
		public static string FormatShortTime(DateTime time)
		{
			return time.ToString(GetShortTimePattern());
		}

		/// <summary>
		/// Gets a format pattern for use in formatting a string.
		/// </summary>
		public static string GetShortTimePattern()
		{
			// Seconds are stripped from the culture's long time pattern, from the most specific
			// form to the least. Separator-prefixed forms go first so no stray separator is left
			// behind: "h:mm:ss tt" becomes "h:mm tt".
			string pattern = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
			pattern = pattern.Replace(string.Format("{0}ss", CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator), "");
			pattern = pattern.Replace(":ss", "");
			pattern = pattern.Replace(".ss", "");
			pattern = pattern.Replace("ss", "");
			pattern = pattern.Replace(string.Format("{0}s", CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator), "");
			pattern = pattern.Replace(":s", "");
			pattern = pattern.Replace(".s", "");
			// This removes every remaining 's' in the pattern, including literal text.
			pattern = pattern.Replace("s", "");

			return pattern;
		}

		/// <summary>
		/// Converts a DateTime to a string.
		/// </summary>
		public static string FormatDate(DateTime date)
		{
            return date.ToLongDateString();
		}

		/// <summary>
		/// Converts a DateTime to a string.
		/// </summary>
		public static string FormatDayOfWeek(DateTime date)
		{
			return date.ToString("dddd");
		}

		/// <summary>
		/// Converts a DayOfWeek to a string.
		/// </summary>
		public static string FormatDayOfWeek(DayOfWeek dayOfWeek)
		{
            return dayOfWeek.ToString("F");
		}

		/// <summary>
		/// Converts a DateTime to a string.
		/// </summary>
		public static string FormatShortDayOfWeek(DateTime date)
		{
			return date.ToString("ddd");
		}

		/// <summary>
		/// Converts a DayOfWeek to a string.
		/// </summary>
		public static string FormatShortDayOfWeek(DayOfWeek dayOfWeek)
		{
            return CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(dayOfWeek);
		}

		/// <summary>
		/// Converts a DateTime to a string.
		/// </summary>
		public static string FormatShortDayAndDate(DateTime date)
		{
            return FormatShortDayOfWeek(date) + " " + FormatShortDate(date);
		}

		/// <summary>
		/// Converts a DateTime to a string.
		/// </summary>
		public static string FormatShortDate(DateTime date)
		{
			// Final string has the format dd/MM/yyyy for regular cultures and mm/dd/yyyy for US
			return date.ToShortDateString();
		}

		/// <summary>
		/// Converts a DateTime to a string that is always in English US format.
		/// </summary>
		public static string FormatSystemDate(DateTime date)
		{
			DateTimeFormatInfo dtfi = new CultureInfo("en-US", false).DateTimeFormat;
			return date.ToString(dtfi);
		}
		
		/// <summary>
		/// Converts a DateTime to a string.
		/// </summary>
		public static string FormatShortShortDate(DateTime date)
		{
			string spattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			spattern = spattern.Replace("yyyy", "yy");
			return date.ToString(spattern);
		}

		/// <summary>
		/// Converts a DateTime to a string.
		/// </summary>
		public static string FormatMonthAndDay(DateTime date)
		{
			string spattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			// Only a "/yyyy" suffix is removed. Patterns that put the year first or use another
			// separator keep the year.
			spattern = spattern.Replace("/yyyy", "");
			return date.ToString(spattern);
		}

		/// <summary>
		/// Converts a DateTime to a string.
		/// </summary>
		public static string FormatDay(DateTime date)
		{
			return date.ToString("dd");
		}

		/// <summary>
		/// Converts a DateTime to a string.
		/// </summary>
		public static string FormatDateTime(DateTime dateTime)
		{
			return dateTime.ToString();
		}

		/// <summary>
		/// Converts a DateTime to a string.
		/// </summary>
		public static string FormatLongDateTime(DateTime dateTime)
		{
			return dateTime.ToLongDateString() + " " + dateTime.ToLongTimeString();
		}

		/// <summary>
		/// Converts a DateTime to a string.
		/// </summary>
		public static string FormatLongDate(DateTime dateTime)
		{
			return dateTime.ToLongDateString();
		}

		/// <summary>
		/// Converts a string to a time span.
		/// </summary>
		public static TimeSpan StringToTimeSpan(string text)
		{
			DateTime dateTime = DateTime.Today;
			// On parse failure TryParse sets the out value to DateTime.MinValue and not to the
			// prior value, so unparsable text gives a zero time of day.
			DateTime.TryParse(text, null /*current*/, DateTimeStyles.AssumeLocal, out dateTime);
			return dateTime.TimeOfDay;
		}

		/// <summary>
		/// Converts a string to a DateTime.
		/// </summary>
		public static DateTime StringToDate(string text)
		{
			return StringToDate(text, DateTime.Today);
		}

		/// <summary>
		/// Converts a string to a DateTime.
		/// </summary>
		public static DateTime StringToDate(string text, DateTime defaultDate)
		{
			DateTime date = defaultDate;
			// TryParse overwrites the out value with DateTime.MinValue on failure, so defaultDate
			// is put back for bad text.
			if (!DateTime.TryParse(text, null /*current*/, DateTimeStyles.AssumeLocal, out date))
				date = defaultDate;
			return date;
		}

		/// <summary>
		/// Converts a string to a DateTime.
		/// </summary>
		public static DateTime StringToSystemDate(string text)
		{
			DateTimeFormatInfo dtfi = new CultureInfo("en-US", false).DateTimeFormat;
			DateTime date = DateTime.Today;
			if (!DateTime.TryParse(text, dtfi, DateTimeStyles.AssumeLocal, out date))
				date = DateTime.Today;
			return date;
		}
		
		/// <summary>
		/// Converts a string to a double.
		/// </summary>
		public static double StringToSystemDouble(string text)
		{
			NumberFormatInfo dtfi = new CultureInfo("en-US", false).NumberFormat;
			double value = 0;
			double.TryParse(text, NumberStyles.Any, dtfi, out value);
			return value;
		}

		/// <summary>
		/// Converts a decimal to a whole monetary based string.
		/// </summary>
		public static string FormatDecimal(decimal value)
		{
			return value.ToString("C");
		}

		/// <summary>
		/// Converts a decimal to an extended money based whole monetary based string.
		/// </summary>
		public static string FormatDecimalLong(decimal value)
		{
			// The currency symbol is literal and does not follow the culture. This shows 2 to 4
			// decimals: 1234.5 gives "$1,234.50" and 1.23456 gives "$1.2346".
			return value.ToString("$#,##0.00##");
		}

		/// <summary>
		/// Converts a string to a bit field.
		/// </summary>
		public static bool StringToNumberRange(string text, out int value)
		{
			value = 0;
			bool result = true;

			// Terms are 1-based and inclusive, so "1-3,5" sets bits 0, 1, 2 and 4. A term with
			// more than one '-' leaves min and max at 0 and sets nothing.
			string[] terms = text.Split(',');
			foreach (string term in terms)
			{
				string[] limits = term.Split('-');

				int min = 0;
				int max = 0;
				if (limits.Length == 1)
				{
					result &= StringToInteger(limits[0], out min);
					result &= StringToInteger(limits[0], out max);
				}
				else if (limits.Length == 2)
				{
					result &= StringToInteger(limits[0], out min);
					result &= StringToInteger(limits[1], out max);
				}

				// Bit index is number minus 1.
				for (int i = min - 1; i < max; i++)
				{
					result &= MathUtility.SetBit(ref value, i);
				}
			}

			return result;
		}

		/// <summary>
		/// Converts a the specified bits of a bit field to a string, accepting only the values 0...32.
		/// </summary>
		public static string FormatNumberRange(int bitField)
		{
			string text = String.Empty;
			string separator = String.Empty;
			int count = 0;

			// A run is closed when a clear bit follows it or the field ends. Its end is shown only
			// for runs of two or more: bits 0-2 and 4 give "1-3,5".
			for (int i = 0; i < 32; i++)
			{
				if (MathUtility.TestBit(bitField, i))
				{
					if (count == 0)
					{
						text += separator + (i + 1).ToString();
						separator = ",";
					}
					count++;
				}
				else
				{
					if (count > 1)
					{
						text += "-" + (i).ToString();
					}
					count = 0;
				}
			}

			if (count > 1)
			{
				text += "-32";
			}

			return text;
		}

		/// <summary>
		/// Converts a string to a bit field.
		/// </summary>
		public static bool StringToLetterRange(string text, out int value)
		{
			value = 0;
			bool result = true;

			string[] terms = text.Split(',');
			foreach (string term in terms)
			{
				string[] limits = term.Split('-');

				int min = 0;
				int max = 0;
				if (limits.Length == 1)
				{
					// Letters map to 1-based positions offset from 'A', so 'A' gives min 1 and sets
					// bit 0.
					result &= CharStringToInteger(limits[0], out min);
					result &= CharStringToInteger(limits[0], out max);
				}
				else if (limits.Length == 2)
				{
					result &= CharStringToInteger(limits[0], out min);
					result &= CharStringToInteger(limits[1], out max);
				}

				for (int i = min - 1; i < max; i++)
				{
					result &= MathUtility.SetBit(ref value, i);
				}
			}

			return result;
		}

		/// <summary>
		/// Converts a the specified bits of a bit field to a string, accepting only the characters 'A'...'Z'.
		/// </summary>
		public static string FormatLetterRange(int bitField)
		{
			string text = String.Empty;
			string separator = String.Empty;
			int count = 0;

			for (int i = 0; i < 32; i++)
			{
				if (MathUtility.TestBit(bitField, i))
				{
					if (count == 0)
					{
						text += separator + ((char) ('A' + i)).ToString();
						separator = ",";
					}
					count++;
				}
				else
				{
					if (count > 1)
					{
						text += "-" + ((char) ('A' + i - 1)).ToString();
					}
					count = 0;
				}
			}

			return text;
		}

		/// <summary>
		/// Converts a string to a range of teeth, stored in 2 bit fields.  1-32 usually refer to permanent teeth and A-Z refer to primary teeth
		/// </summary>
		public static bool StringToToothRange(string text, out long value)
		{
			value = 0;
			bool result = true;

			string[] terms = text.Split(',');
			foreach (string term in terms)
			{
				string[] limits = term.Split('-');

				int min = 0;
				int max = 0;
				if (limits.Length == 1)
				{
					if (StringToInteger(limits[0], out min))
					{
						result &= true;
					}
					else if (CharStringToInteger(limits[0], out min))
					{
						// Letters are shifted by 32 so primary teeth fall in the high 32 bits of
						// the long, above the permanent teeth 1-32.
						min += 32;
						result &= true;
					}
					else
					{
						result &= false;
					}
					max = min;

				}
				else if (limits.Length == 2)
				{
					// A mixed range such as "1-C" matches neither branch, so nothing is set for
					// that term.
					if (StringToInteger(limits[0], out min) && StringToInteger(limits[1], out max))
					{
						result &= true;
					}
					else if (CharStringToInteger(limits[0], out min) && CharStringToInteger(limits[1], out max))
					{
						min += 32;
						max += 32;
						result &= true;
					}
					else
					{
						result &= false;
					}
				}

				for (int i = min - 1; i < max; i++)
				{
					result &= MathUtility.SetBit(ref value, i);
				}
			}

			return result;
		}

		/// <summary>
		/// Converts a the specified bits (two bit fields) of a tooth range to a string, accepting only the characters 'A'...'Z' and numbers 1...32.
		/// </summary>
		public static string FormatToothRange(long toothRange)
		{
			// The low 32 bits hold permanent teeth and the high 32 bits hold primary teeth, which
			// FormatLetterRange renders as letters.
			int permanentTeeth = (int) (toothRange & 0xFFFFFFFF);
			string strPermanent = FormatNumberRange(permanentTeeth);

			int primaryTeeth = (int) ((toothRange >> 32) & 0xFFFFFFFF);
			string strPrimary = FormatLetterRange(primaryTeeth);

			if (strPrimary.Length > 0 && strPermanent.Length > 0)
				return strPrimary + "," + strPermanent;
			
			if (strPrimary.Length > 0)
				return strPrimary;

			return strPermanent;
		}

		/// <summary>
		/// Converts a string to a decimal.
		/// </summary>
		public static bool StringToDecimal(string text, out decimal value)
		{
			// Only an exactly empty string counts as zero. Whitespace goes on to TryParse.
			if (text == string.Empty)
			{
				value = new decimal(0);
				return true;
			}

			return decimal.TryParse(text, NumberStyles.Currency, null, out value);
		}

		/// <summary>
		/// Converts a double to a string.
		/// </summary>
		public static string FormatDouble(double value)
		{
			return value.ToString();
		}

		/// <summary>
		/// Converts a double to a string with the given number of decimal places.
		/// </summary>
		public static string FormatDouble(double value, int precision)
		{
			// "0." padded to precision+2 gives, for precision 2, "0.00". Precision 0 gives "0.",
			// which prints no decimals.
			return value.ToString("0.".PadRight(precision + 2, '0'));
		}

		/// <summary>
		/// Converts a string to a double.
		/// </summary>
		public static bool StringToDouble(string text, out double value)
		{
			return double.TryParse(text, NumberStyles.Number, null, out value);
		}
		
		/// <summary>
		/// Converts a double to a percentage.
		/// </summary>
		public static string FormatPercent(double value)
		{
			return value.ToString("P");
		}

		/// <summary>
		/// Converts a double to a percentage.
		/// </summary>
		public static string FormatShortPercent(double value)
		{
			return value.ToString("0%");
		}

		/// <summary>
		/// Converts a string to a double.
		/// </summary>
		public static bool StringToPercent(string text, out double value)
		{
			string replacedText = text.Replace("%", "");
            bool retVal = double.TryParse(replacedText, NumberStyles.Number, null, out value);
			// This divides even after a failed parse, where value is already 0. "15%" gives 0.15.
			value = value/100;
            return retVal;
		}

		/// <summary>
		/// Converts a string to an int.
		/// </summary>
		public static bool StringToInteger(string text, out int value)
		{
			return int.TryParse(text, NumberStyles.Integer, null, out value);
		}

		/// <summary>
		/// Converts a int to a character string.
		/// </summary>
		public static string FormatCharString(int value)
		{
			return ((char) ('A' + value)).ToString();
		}

		/// <summary>
		/// Converts a string to an int.
		/// </summary>
		public static bool CharStringToInteger(string text, out int value)
		{
			value = 0;
			if (text.Length > 0)
			{
				// Only the first character is used, and any character gives success: 'A' gives 1,
				// and lowercase or digits give values outside 1-26.
				value = (int) text.ToCharArray()[0] - 'A' + 1;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Converts a duration (minutes) to an hours duration.
		/// </summary>
		public static double DurationToHours(int duration)
		{
			return duration/60.0;
		}

		/// <summary>
		/// Converts an hours duration to a (integer) minute duration.
		/// </summary>
		public static int HoursToDuration(double hours)
		{
			// Truncates toward zero: 1.999 hours gives 119 minutes.
			return (int) (hours * 60.0);
		}

		/// <summary>
		/// Converts a duration (minutes) to an TimeSpan.
		/// </summary>
		public static TimeSpan DurationToTimeSpan(int duration)
		{
			return new TimeSpan(0, duration, 0);
		}

		/// <summary>
		/// Converts a TimeSpan to a (integer) minute duration.
		/// </summary>
		public static int TimeSpanToDuration(TimeSpan timeSpan)
		{
			return (int) timeSpan.TotalMinutes;
		}

		/// <summary>
		/// Converts an (integer) to a day of the week.
		/// </summary>
		public static DayOfWeek IntegerToDayOfWeek(int workWeekStartDay)
		{
			// 1 is Sunday through 7 is Saturday, the reverse of DayOfWeekToInteger. Out-of-range
			// values fall back to Sunday.
			switch (workWeekStartDay)
			{
				case 1:
					return DayOfWeek.Sunday;
				case 2:
					return DayOfWeek.Monday;
				case 3:
					return DayOfWeek.Tuesday;
				case 4:
					return DayOfWeek.Wednesday;
				case 5:
					return DayOfWeek.Thursday;
				case 6:
					return DayOfWeek.Friday;
				case 7:
					return DayOfWeek.Saturday;
				default:
					return DayOfWeek.Sunday;
			}
		}

		/// <summary>
		/// Converts a day of the week to an (integer).
		/// </summary>
		public static int DayOfWeekToInteger(DayOfWeek workWeekStartDay)
		{
			switch (workWeekStartDay)
			{
				case DayOfWeek.Sunday:
					return 1;
				case DayOfWeek.Monday:
					return 2;
				case DayOfWeek.Tuesday:
					return 3;
				case DayOfWeek.Wednesday:
					return 4;
				case DayOfWeek.Thursday:
					return 5;
				case DayOfWeek.Friday:
					return 6;
				case DayOfWeek.Saturday:
					return 7;
				default:
					return 1;
			}
		}

		/// <summary>
		/// Converts an integer to a string.
		/// </summary>
		public static string FormatInteger(int value)
		{
			return value.ToString();
		}

		/// <summary>
		/// Returns a copy of this instance cropped or appended on the left.
		/// </summary>
		public static string EnsureLengthLeft(string text, int length)
		{
			// Pads with spaces on the left, or keeps only the first length characters when the
			// text is longer.
			return text.PadLeft(length).Substring(0, length);
		}

		/// <summary>
		/// Returns a copy of this instance cropped or appended on the right.
		/// </summary>
		public static string EnsureLengthRight(string text, int length)
		{
			return text.PadRight(length).Substring(0, length);
		}

		/// <summary>
		/// Converts a color to an HTML color code.
		/// </summary>
		public static string FormatHTMLColor(Color color)
		{
			return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
		}
	}
}
