/*
 * Column descriptors for the AppointmentTemplateAttendee table, one static Field per column built
 * from the table name, column name, SqlDbType, CLR type and three flags.
 */
using System;
using System.Data;

using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	internal static class AppointmentTemplateAttendee
	{
		public const string DatabaseTableName = "AppointmentTemplateAttendee";

		public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(Int32), false, false, true);
		/// <summary>
		/// The three ID-suffixed columns other than ID set their middle flag. CustomerID and
		/// ContactID differ from AppointmentTemplateID only by also setting the first flag.
		/// </summary>
		public static readonly Field AppointmentTemplateID = new Field(DatabaseTableName, "AppointmentTemplateID", SqlDbType.Int, typeof(Int32), false, true, false);
		public static readonly Field OrdinalValue = new Field(DatabaseTableName, "OrdinalValue", SqlDbType.Int, typeof(Int32), false, false, false);
		public static readonly Field CustomerID = new Field(DatabaseTableName, "CustomerID", SqlDbType.Int, typeof(Int32), true, true, false);
		public static readonly Field ContactID = new Field(DatabaseTableName, "ContactID", SqlDbType.Int, typeof(Int32), true, true, false);
		public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
		/// <summary>
		/// LastUpdated is the only column without an ID suffix that sets the first flag.
		/// </summary>
		public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
		public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(Byte[]), false, false, false);
	}
}
