using System;

namespace TORSATRA.Framework
{
	/// <summary>
	/// This class defines a time range in the day.
	/// </summary>
	internal sealed class TimeRange
	{
		private TimeSpan startTime;
		private TimeSpan endTime;

		/// <summary>
		/// Constructor to initialize the start and end time.
		/// </summary>
		/// <param name="startTime">Start time.</param>
		/// <param name="endTime">End time.</param>
		public TimeRange(TimeSpan startTime, TimeSpan endTime)
		{
			this.startTime = startTime;
			this.endTime = endTime;
		}

		/// <summary>
		/// Gets or sets the start time of the range.
		/// </summary>
		public TimeSpan StartTime
		{
			get { return startTime; }
			set { startTime = value; }
		}

		/// <summary>
		/// Gets or sets the end time of the range.
		/// </summary>
		public TimeSpan EndTime
		{
			get { return endTime; }
			set { endTime = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the time is inside the range or not.
		/// </summary>
		/// <param name="time">Time to find.</param>
		/// <returns></returns>
		public bool Contains(TimeSpan time)
		{
			// The range is half-open: the start is included and the end excluded, so 17:00 is not
			// inside WorkDay.
			return time >= startTime && time < endTime;
		}

		/// <summary>
		/// Gets a value indicating whether the timeRange is inside the this range or not.
		/// </summary>
		/// <param name="timeRange">TimeRange to find.</param>
		/// <returns></returns>
		public bool Contains(TimeRange timeRange)
		{
			// The inner range must start before this range's end and finish no later than it. An
			// inner range with a zero length sitting exactly at the end is therefore not
			// contained.
			return timeRange.StartTime >= startTime
				&& timeRange.StartTime < endTime
				&& timeRange.EndTime >= startTime
				&& timeRange.endTime <= endTime;
		}
		
		/// <summary>
		/// Gets a value if this time range intersects with the other time range.
		/// </summary>
		/// <param name="b">Other time range</param>
		/// <returns>True or false</returns>
		public bool Intersects(TimeRange b)
		{
			// Touching ranges do not intersect. For example, 8:00–12:00 and 12:00–13:00 fail all
			// three tests.
			if (((startTime <= b.StartTime) && (endTime > b.StartTime))
				|| ((startTime < b.EndTime) && (endTime >= b.EndTime))
				|| ((startTime >= b.StartTime) && (endTime <= b.EndTime)))
				return true;
			else return false;
		}

		/// <summary>
		/// Gets the time range of the work day.
		/// </summary>
		public static TimeRange WorkDay
		{
			// Each call returns a new instance, because TimeRange is mutable; a shared instance
			// could be moved by Offset.
			get { return new TimeRange(new TimeSpan(8, 0, 0), new TimeSpan(17, 0, 0));}
		}

		public static TimeRange EarlyMorning
		{
			get { return new TimeRange(new TimeSpan(6, 0, 0), new TimeSpan(9, 0, 0));}
		}

		public static TimeRange Morning
		{
			get { return new TimeRange(new TimeSpan(7, 0, 0), new TimeSpan(12, 0, 0));}
		}

		public static TimeRange MidMorning
		{
			get { return new TimeRange(new TimeSpan(10, 0, 0), new TimeSpan(12, 0, 0));}
		}

		public static TimeRange Lunchtime
		{
			get { return new TimeRange(new TimeSpan(11, 0, 0), new TimeSpan(13, 0, 0));}
		}

		public static TimeRange Afternoon
		{
			get { return new TimeRange(new TimeSpan(12, 0, 0), new TimeSpan(17, 0, 0));}
		}

		public static TimeRange LateAfternoon
		{
			get { return new TimeRange(new TimeSpan(15, 0, 0), new TimeSpan(18, 0, 0));}
		}

		public static TimeRange Evening
		{
			get { return new TimeRange(new TimeSpan(18, 0, 0), new TimeSpan(21, 0, 0));}
		}
 
		/// <summary>
		/// Gets the minimum of the two timespans.
		/// </summary>
		/// <param name="a">First timespan.</param>
		/// <param name="b">Second timespan.</param>
		/// <returns></returns>
		public static TimeSpan Min(TimeSpan a, TimeSpan b)
		{
			if (a < b)
				return a;
			return b;
		}

		/// <summary>
		/// Gets the maximum of the two timespans.
		/// </summary>
		/// <param name="a">First timespan.</param>
		/// <param name="b">Second timespan.</param>
		/// <returns></returns>
		public static TimeSpan Max(TimeSpan a, TimeSpan b)
		{
			if (a > b)
				return a;
			return b;
		}

		public int DurationMinutes
		{
			get
			{
				// This truncates toward zero, so 90.5 minutes becomes 90. A range whose end is
				// before its start gives a negative result.
				return (int)endTime.Subtract(startTime).TotalMinutes;
			}
		}

		/// <summary>
		/// Both ends move by the same amount, so the length is kept. Nothing stops the times from
		/// going below zero or past 24 hours.
		/// </summary>
		public void Offset(TimeSpan timeSpan)
		{
			this.startTime = this.startTime.Add(timeSpan);
			this.endTime = this.endTime.Add(timeSpan);
		}
	}
}
