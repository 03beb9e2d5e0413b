/*
 * Column descriptors for the AppointmentTemplateRecurrence table, one static Field per column
 * built from the table name, column name, SqlDbType, CLR type and three flags. ID alone has the
 * last flag set, and DBRowVersion pairs SqlDbType.Timestamp with byte[].
 */
using System;
using System.Data;

using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	internal static class AppointmentTemplateRecurrence
	{
		public const string DatabaseTableName = "AppointmentTemplateRecurrence";

		public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(Int32), false, false, true);
		/// <summary>
		/// AppointmentTemplateID and RecurrenceRuleType_DefID set only the middle flag, the same
		/// pattern AppointmentTemplateAttendee uses for its AppointmentTemplateID.
		/// </summary>
		public static readonly Field AppointmentTemplateID = new Field(DatabaseTableName, "AppointmentTemplateID", SqlDbType.Int, typeof(Int32), false, true, false);
		public static readonly Field RecurrenceRuleType_DefID = new Field(DatabaseTableName, "RecurrenceRuleType_DefID", SqlDbType.Int, typeof(Int32), false, true, false);
		/// <summary>
		/// StartDate and EndDate, unlike LastUpdated, leave the first flag clear.
		/// </summary>
		public static readonly Field StartDate = new Field(DatabaseTableName, "StartDate", SqlDbType.DateTime, typeof(DateTime), false, false, false);
		public static readonly Field EndDate = new Field(DatabaseTableName, "EndDate", SqlDbType.DateTime, typeof(DateTime), false, false, false);
		/// <summary>
		/// The five integer columns from DaysOfWeek to RecursEvery share one descriptor shape:
		/// SqlDbType.Int, Int32 and all three flags clear.
		/// </summary>
		public static readonly Field DaysOfWeek = new Field(DatabaseTableName, "DaysOfWeek", SqlDbType.Int, typeof(Int32), false, false, false);
		public static readonly Field WeeksOfMonth = new Field(DatabaseTableName, "WeeksOfMonth", SqlDbType.Int, typeof(Int32), false, false, false);
		public static readonly Field MonthsOfYear = new Field(DatabaseTableName, "MonthsOfYear", SqlDbType.Int, typeof(Int32), false, false, false);
		public static readonly Field DaysOfMonth = new Field(DatabaseTableName, "DaysOfMonth", SqlDbType.Int, typeof(Int32), false, false, false);
		public static readonly Field RecursEvery = new Field(DatabaseTableName, "RecursEvery", SqlDbType.Int, typeof(Int32), false, false, false);
		public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
		public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
		public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(Byte[]), false, false, false);
	}
}
