/*
 * Describes each SalesTaxGroup column as a static Field tied to the DatabaseTableName constant,
 * with its SqlDbType and CLR type.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	/// <summary>
	/// Column descriptions for the SalesTaxGroup table, laid out like SalesTax: Code and
	/// Description are limited to 20 and 80 characters.
	/// </summary>
	internal static class SalesTaxGroup
	{
		public const string DatabaseTableName = "SalesTaxGroup";

		/// <summary>
		/// ID is the only field here with a third flag; it is true, as for ID in ItemGroupEntry and
		/// Resource.
		/// </summary>
		public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
		/// <summary>
		/// Code and Description pass their length ahead of the flags; the other fields have no
		/// length argument.
		/// </summary>
		public static readonly Field Code = new Field(DatabaseTableName, "Code", SqlDbType.NVarChar, typeof(string), 20, true, false);
		public static readonly Field Description = new Field(DatabaseTableName, "Description", SqlDbType.NVarChar, typeof(string), 80, false, false);
		public static readonly Field IsActive = new Field(DatabaseTableName, "IsActive", SqlDbType.Bit, typeof(bool), false, false);
		public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false);
		public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false);
		public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false);
	}
}
