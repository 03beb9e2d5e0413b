/*
 * Describes each column of the ItemCategory table as a static Field descriptor tied to
 * DatabaseTableName. Each descriptor records the column name, its SQL type and its CLR type, and
 * text columns also get a length.
 */
namespace TORSATRA.TALLETRA.SDK.Schema
{
    using System;
    using System.Data;

    using TORSATRA.Framework;
    using TORSATRA.Framework.Schema;

	internal static class ItemCategory
	{
		public const string DatabaseTableName = "ItemCategory";

		/// <summary>
		/// According to its comment, the trailing true marks the identity column.
		/// </summary>
		public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(System.Int32), false, false, true); //identity
		public static readonly Field IsActive = new Field(DatabaseTableName, "IsActive", SqlDbType.Bit, typeof(System.Boolean));
		/// <summary>
		/// Code is NVarChar with length 48.
		/// </summary>
		public static readonly Field Code = new Field(DatabaseTableName, "Code", SqlDbType.NVarChar, typeof(System.String), 48, true);
		public static readonly Field Description = new Field(DatabaseTableName, "Description", SqlDbType.NVarChar, typeof(System.String), 80);
		public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime));
		/// <summary>
		/// According to its comment this column is nullable; the single true after the type is the
		/// same flag that ReportTemplate's nullable columns pass.
		/// </summary>
		public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true); //nullable
		public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]));
	}
}
