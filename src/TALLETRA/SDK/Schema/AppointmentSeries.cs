/*
 * Column descriptors for the AppointmentSeries table: one static Field per column, each built from
 * the table name, column name, SqlDbType, CLR type and three flags, with Notes taking an extra
 * integer before its flags. ID is the only field with its last flag set, and DBRowVersion pairs
 * SqlDbType.Timestamp with byte[].
 */
using System;
using System.Data;

using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	internal static class AppointmentSeries
	{
		public const string DatabaseTableName = "AppointmentSeries";

		public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(Int32), false, false, true);
		public static readonly Field Notes = new Field(DatabaseTableName, "Notes", SqlDbType.NVarChar, typeof(String), Int32.MaxValue, true, false, false);
		public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
		public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
		public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(Byte[]), false, false, false);
	}
}
