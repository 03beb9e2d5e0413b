/*
 * Describes the SalesTaxGroupEntry table columns as Field descriptors. Each row pairs a sales tax
 * group ID with a sales tax ID, plus audit and row-version columns.
 */
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	static class SalesTaxGroupEntry
	{
		public const string DatabaseTableName = "SalesTaxGroupEntry";

		public static readonly Field ID						= new Field(DatabaseTableName, "ID",				SqlDbType.Int,		typeof(int),		false, false, true);
		/// <summary>
		/// Both link columns use the Int overload with false, true, the same form as
		/// SalesTaxEntry.SalesTaxID.
		/// </summary>
		public static readonly Field SalesTaxGroupID		= new Field(DatabaseTableName, "SalesTaxGroupID",	SqlDbType.Int,		typeof(int),		false, true);
		public static readonly Field SalesTaxID				= new Field(DatabaseTableName, "SalesTaxID",		SqlDbType.Int,		typeof(int),		false, true);
		public static readonly Field DateCreated			= new Field(DatabaseTableName, "DateCreated",		SqlDbType.DateTime,	typeof(System.DateTime));
		public static readonly Field LastUpdated			= new Field(DatabaseTableName, "LastUpdated",		SqlDbType.DateTime,	typeof(System.DateTime),	true);
		public static readonly Field DBRowVersion			= new Field(DatabaseTableName, "DBRowVersion",		SqlDbType.Timestamp,typeof (byte[]));
	}
}
