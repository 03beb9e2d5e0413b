/*
 * Describes the columns of the LaborRate table as static Field objects that hold the name, SQL
 * type, CLR type and further arguments for each one.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	internal static class LaborRate
	{
		public const string DatabaseTableName = "LaborRate";

		public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
		public static readonly Field Code = new Field(DatabaseTableName, "Code", SqlDbType.NVarChar, typeof(string), 20, true, false);
		public static readonly Field IsActive = new Field(DatabaseTableName, "IsActive", SqlDbType.Bit, typeof(bool), false, false);
		public static readonly Field Description = new Field(DatabaseTableName, "Description", SqlDbType.NVarChar, typeof(string), 80, false, false);
		public static readonly Field HourlyRate = new Field(DatabaseTableName, "HourlyRate", SqlDbType.Money, typeof(decimal), false, false);
		/// <summary>
		/// Notes passes int.MaxValue where the other text fields pass 20 or 80.
		/// </summary>
		public static readonly Field Notes = new Field(DatabaseTableName, "Notes", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false);
		public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false);
		public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false);
		/// <summary>
		/// A server-generated timestamp column, read into .NET as a byte array.
		/// </summary>
		public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false);
	}
}
