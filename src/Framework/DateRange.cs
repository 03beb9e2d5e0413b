/*
 * Models an inclusive span of calendar days as two mutable DateTime endpoints, with a set of
 * factory members for common reporting periods measured from DateTime.Today. Each static property
 * or method builds a new instance on every call, so a caller can change the returned range without
 * affecting later calls. Several factories start from another factory and then move or replace one
 * endpoint: WeekToDate, LastWeek, NextWeek, RemainderOfWeek and QuarterToDate. The week-based
 * factories share ThisWeek and the WeekEndDay helper, and their parameterless forms use Sunday as
 * the first day of the week. Instance members compare ranges, shift them, measure them and expand
 * them into a list of days.
 */
using System;
using System.Collections.Generic;

namespace TORSATRA.Framework {
    /// <summary>
    /// Neither constructor nor setter checks or reorders the endpoints, so EndDate can fall before
    /// StartDate; in that case GetAllDates returns an empty list and DurationDays is negative.
    /// </summary>
    internal sealed class DateRange {
        private DateTime startDate;
        private DateTime endDate;

        public DateRange(DateTime startDate, DateTime endDate) {
            this.startDate = startDate;
            this.endDate = endDate;
        }

        /// <summary>
        /// Counts the start day as one of the days, so new DateRange(d, 7) ends at d + 6 and days =
        /// 1 gives a single-day range.
        /// </summary>
        public DateRange(DateTime startDate, int days) {
            this.startDate = startDate;
            this.endDate = startDate.AddDays(days - 1);
        }

        /// <summary>
        /// The setters are public because WeekToDate and RemainderOfWeek replace one end of a range
        /// that ThisWeek has returned.
        /// </summary>
        public DateTime StartDate {
            get { return startDate; }
            set { startDate = value; }
        }

        public DateTime EndDate {
            get { return endDate; }
            set { endDate = value; }
        }

        /// <summary>
        /// Returns true when either endpoint of this range lies strictly inside the other range, or
        /// when one range contains the other. Example: days 1–10 against days 5–15 is true because
        /// EndDate 10 is greater than 5 and less than 15.
        /// </summary>
        public bool Intersects(DateRange dateRange) {
            if (((StartDate > dateRange.StartDate && StartDate < dateRange.EndDate) ||
                    (EndDate > dateRange.StartDate && EndDate < dateRange.EndDate)) ||
                    (Contains(dateRange)) ||
                    (dateRange.Contains(this))) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both ends are inclusive, so a range contains itself and any range that has the same
        /// start or end.
        /// </summary>
        public bool Contains(DateRange dateRange) {
            return StartDate <= dateRange.StartDate &&
                endDate >= dateRange.EndDate;
        }

        /// <summary>
        /// The comparison includes the time of day. DateTime.Today.AddHours(1) is not inside
        /// DateRange.Today, because that range ends at today's midnight.
        /// </summary>
        public bool Contains(DateTime date) {
            return StartDate <= date && endDate >= date;
        }

        /// <summary>
        /// Moves both ends by the same amount, so the length is kept; LastWeek and NextWeek pass -7
        /// and 7.
        /// </summary>
        public void OffsetDays(int days) {
            startDate = startDate.AddDays(days);
            endDate = endDate.AddDays(days);
        }

        /// <summary>
        /// Measures whole days between the endpoints, not the number of dates: 1 Jan to 7 Jan gives
        /// 6, while GetAllDates returns 7 entries for the same range.
        /// </summary>
        public int DurationDays() {
            return endDate.Subtract(startDate).Days;
        }

        #region Static Properties
        public static DateRange Today {
            get { return new DateRange(DateTime.Today, DateTime.Today); }
        }

        public static DateRange Tomorrow {
            get {
                return new DateRange(
                    DateTime.Today.AddDays(1),
                    DateTime.Today.AddDays(1));
            }
        }
        #endregion

        #region Static Helper Methods
        /// <summary>
        /// DayOfWeek numbers Sunday as 0, so the day before Sunday must be wrapped to Saturday by
        /// hand; for any other start day, one is subtracted, so Monday (1) gives Sunday (0).
        /// </summary>
        private static DayOfWeek WeekEndDay(DayOfWeek weekStartDay) {
            if (weekStartDay == DayOfWeek.Sunday) {
                return DayOfWeek.Saturday;
            }
            return weekStartDay - 1;
        }
        public static DateRange ThisWeek() {
            return ThisWeek(DayOfWeek.Sunday);
        }

        /// <summary>
        /// Example with a Monday start when today is Sunday (0): 0 - 1 = -1, which wraps to 6 days
        /// back. The end day is WeekEndDay(Monday), which is Sunday (0), so it is 0 days forward.
        /// The result runs from the previous Monday to today.
        /// </summary>
        public static DateRange ThisWeek(DayOfWeek weekStartDay) {
            int startDaysBack, endDaysForward;

            startDaysBack = DateTime.Today.DayOfWeek - weekStartDay;
            if (startDaysBack < 0) { startDaysBack += 7; }

            endDaysForward = WeekEndDay(weekStartDay) - DateTime.Today.DayOfWeek;
            if (endDaysForward < 0) { endDaysForward += 7; }

            return new DateRange(
                DateTime.Today.AddDays(-startDaysBack),
                DateTime.Today.AddDays(endDaysForward));

        }

        /// <summary>
        /// Adding 1 - Day steps back to the 1st of the month; adding one month and subtracting one
        /// day gives the last day. For 15 Feb 2024: start 1 Feb, then 1 Mar, then 29 Feb.
        /// </summary>
        public static DateRange ThisMonth {
            get {
                return new DateRange(
                    DateTime.Today.AddDays(1 - DateTime.Today.Day),
                    DateTime.Today.AddDays(1 - DateTime.Today.Day).
                    AddMonths(1).AddDays(-1));
            }
        }

        /// <summary>
        /// The last day comes from DaysInMonth, so the June quarter ends on 30 June and the
        /// December quarter on 31 December.
        /// </summary>
        public static DateRange ThisQuarter {
            get {
                int startMonth, endMonth;
                if (DateTime.Today.Month <= 3) {
                    startMonth = 1; endMonth = 3;
                } else if (DateTime.Today.Month <= 6) {
                    startMonth = 4; endMonth = 6;
                } else if (DateTime.Today.Month <= 9) {
                    startMonth = 7; endMonth = 9;
                } else {
                    startMonth = 10; endMonth = 12;
                }

                return new DateRange(
                    new DateTime(DateTime.Today.Year, startMonth, 1),
                    new DateTime(DateTime.Today.Year, endMonth,
                    DateTime.DaysInMonth(DateTime.Today.Year, endMonth)));
            }
        }

        public static DateRange ThisYear {
            get {
                return new DateRange(
                    new DateTime(DateTime.Today.Year, 1, 1),
                    new DateTime(DateTime.Today.Year, 12, 31));
            }
        }

        public static DateRange Yesterday {
            get {
                return new DateRange(
                    DateTime.Today.AddDays(-1),
                    DateTime.Today.AddDays(-1));
            }
        }

        public static DateRange WeekToDate() {
            return WeekToDate(DayOfWeek.Sunday);
        }

        /// <summary>
        /// Keeps the start of the current week from ThisWeek and cuts the end back to today.
        /// </summary>
        public static DateRange WeekToDate(DayOfWeek weekStartDay) {
            DateRange dateRange = ThisWeek(weekStartDay);
            dateRange.EndDate = DateTime.Today;
            return dateRange;
        }

        /// <summary>
        /// Today.AddDays(1 - Day) is the 1st of the current month; for the 20th it steps back 19
        /// days.
        /// </summary>
        public static DateRange MonthToDate {
            get {
                return new DateRange(
                    DateTime.Today.AddDays(1 - DateTime.Today.Day),
                    DateTime.Today);
            }
        }

        /// <summary>
        /// Works the same way with DayOfYear. 10 Feb is day 41, so the range starts 40 days back,
        /// on 1 Jan.
        /// </summary>
        public static DateRange YearToDate {
            get {
                return new DateRange(
                    DateTime.Today.AddDays(1 - DateTime.Today.DayOfYear),
                    DateTime.Today);
            }
        }

        public static DateRange LastWeek() {
            return LastWeek(DayOfWeek.Sunday);
        }

        public static DateRange LastWeek(DayOfWeek weekStartDay) {
            DateRange dateRange = ThisWeek(weekStartDay);
            dateRange.OffsetDays(-7);
            return dateRange;
        }

        /// <summary>
        /// January is handled on its own because the previous month lies in the prior year.
        /// Otherwise only the month number is taken from AddMonths(-1), and the range is rebuilt
        /// from day 1 to DaysInMonth of that month.
        /// </summary>
        public static DateRange LastMonth {
            get {
                int month, year;
                if (DateTime.Today.Month == 1) {
                    month = 12;
                    year = DateTime.Today.Year - 1;
                } else {
                    month = DateTime.Today.AddMonths(-1).Month;
                    year = DateTime.Today.Year;
                }
                return new DateRange(
                    new DateTime(year, month, 1),
                    new DateTime(year, month, DateTime.DaysInMonth(year, month)));
            }
        }

        /// <summary>
        /// A date in January to March maps to October to December of the previous year; every other
        /// quarter stays in the current year.
        /// </summary>
        public static DateRange LastQuarter {
            get {
                int year, startMonth, endMonth;
                if (DateTime.Today.Month <= 3) {
                    year = DateTime.Today.Year - 1;
                    startMonth = 10; endMonth = 12;
                } else if (DateTime.Today.Month <= 6) {
                    year = DateTime.Today.Year;
                    startMonth = 1; endMonth = 3;
                } else if (DateTime.Today.Month <= 9) {
                    year = DateTime.Today.Year;
                    startMonth = 4; endMonth = 6;
                } else {
                    year = DateTime.Today.Year;
                    startMonth = 7; endMonth = 9;
                }

                return new DateRange(
                    new DateTime(year, startMonth, 1),
                    new DateTime(year, endMonth, DateTime.DaysInMonth(year, endMonth)));
            }
        }

        public static DateRange LastYear {
            get {
                return new DateRange(
                    new DateTime(DateTime.Today.Year - 1, 1, 1),
                    new DateTime(DateTime.Today.Year - 1, 12, 31));
            }
        }

        /// <summary>
        /// The start is 30 days before today and both ends are included, so GetAllDates yields 31
        /// dates; the 45, 60 and 90 day variants follow the same pattern.
        /// </summary>
        public static DateRange Last30Days {
            get {
                return new DateRange(DateTime.Today.AddDays(-30), DateTime.Today);
            }
        }

        public static DateRange Last45Days {
            get {
                return new DateRange(DateTime.Today.AddDays(-45), DateTime.Today);
            }
        }

        public static DateRange Last60Days {
            get {
                return new DateRange(DateTime.Today.AddDays(-60), DateTime.Today);
            }
        }

        public static DateRange Last90Days {
            get {
                return new DateRange(DateTime.Today.AddDays(-90), DateTime.Today);
            }
        }

        /// <summary>
        /// Begins with MonthToDate and moves the start back to the first month of its quarter.
        /// Month % 3 is 1 for January, April, July and October, so those months stay; a remainder
        /// of 2 steps back one month (May becomes 1 Apr), and 0 steps back two (June becomes 1
        /// Apr).
        /// </summary>
        public static DateRange QuarterToDate {
            get {
                DateRange dateRange = MonthToDate;
                switch (dateRange.StartDate.Month % 3) {
                    case 2: dateRange.StartDate = dateRange.StartDate.AddMonths(-1); break;
                    case 0: dateRange.StartDate = dateRange.StartDate.AddMonths(-2); break;
                }
                return dateRange;
            }
        }

        /// <summary>
        /// Runs from today through today + 7, so GetAllDates yields eight dates.
        /// </summary>
        public static DateRange Next7Days {
            get {
                return new DateRange(DateTime.Today, DateTime.Today.AddDays(7));
            }
        }

        public static DateRange NextWeek() {
            return NextWeek(DayOfWeek.Sunday);
        }

        public static DateRange NextWeek(DayOfWeek weekStartDay) {
            DateRange dateRange = ThisWeek(weekStartDay);
            dateRange.OffsetDays(7);
            return dateRange;
        }
        /// <summary>
        /// December rolls over to January of the next year; otherwise the range covers the
        /// following month, from its 1st to its last day.
        /// </summary>
        public static DateRange NextMonth {
            get {
                int month, year;
                if (DateTime.Today.Month == 12) {
                    month = 1;
                    year = DateTime.Today.Year + 1;
                } else {
                    month = DateTime.Today.AddMonths(1).Month;
                    year = DateTime.Today.Year;
                }
                return new DateRange(
                    new DateTime(year, month, 1),
                    new DateTime(year, month, DateTime.DaysInMonth(year, month)));
            }
        }

        public static DateRange RemainderOfWeek() {
            return RemainderOfWeek(DayOfWeek.Sunday);
        }

        public static DateRange RemainderOfWeek(DayOfWeek weekStartDay) {
            DateRange dateRange = ThisWeek(weekStartDay);
            dateRange.StartDate = DateTime.Today;
            return dateRange;
        }

        /// <summary>
        /// Adding a month and then subtracting that date's day number lands on the last day of the
        /// current month. 15 Jan becomes 15 Feb, minus 15 days, which is 31 Jan; 31 Jan becomes 28
        /// or 29 Feb (AddMonths clamps the day), minus that many days, which is again 31 Jan.
        /// </summary>
        public static DateRange RemainderOfMonth {
            get {
                DateTime lastDay = DateTime.Today.AddMonths(1);
                return new DateRange(DateTime.Today, lastDay.AddDays(-lastDay.Day));
            }
        }

        /// <summary>
        /// Each quarter's last month has a fixed length, so the end dates can be written out
        /// without DaysInMonth.
        /// </summary>
        public static DateRange RemainderOfQuarter {
            get {
                DateTime endDate;
                if (DateTime.Today.Month <= 3) {
                    endDate = new DateTime(DateTime.Today.Year, 3, 31);
                } else if (DateTime.Today.Month <= 6) {
                    endDate = new DateTime(DateTime.Today.Year, 6, 30);
                } else if (DateTime.Today.Month <= 9) {
                    endDate = new DateTime(DateTime.Today.Year, 9, 30);
                } else {
                    endDate = new DateTime(DateTime.Today.Year, 12, 31);
                }

                return new DateRange(DateTime.Today, endDate);
            }
        }

        public static DateRange RemainderOfYear {
            get {
                return new DateRange(
                    DateTime.Today,
                    new DateTime(DateTime.Today.Year, 12, 31));
            }
        }

        /// <summary>
        /// Returns a date 1 to 7 days after today, never today itself. Example: today Wednesday (3)
        /// and day Friday: WeekEndDay is Thursday (4), 4 - 3 = 1, plus 1 gives Friday. Asking for
        /// Wednesday: WeekEndDay is Tuesday (2), 2 - 3 wraps to 6, plus 1 gives the Wednesday a
        /// week later.
        /// </summary>
        public static DateTime Next(DayOfWeek day) {
            int daysForward = WeekEndDay(day) - DateTime.Today.DayOfWeek;
            if (daysForward < 0) { daysForward += 7; }

            return DateTime.Today.AddDays(daysForward + 1);
        }
        #endregion

        #region Instance Helper Methods
        /// <summary>
        /// Steps one day at a time from startDate while the date is not later than endDate, keeping
        /// startDate's time of day. The list is empty when endDate is before startDate.
        /// </summary>
        public List<DateTime> GetAllDates() {
            List<DateTime> alldates = new List<DateTime>();
            for (DateTime date = this.startDate; date <= this.endDate; date = date.AddDays(1)) {
                alldates.Add(date);
            }
            return alldates;
        }

        #endregion
    }
}
