/*
 * Describes the SalesTaxEntry table columns as Field descriptors. Each row links to a sales tax by
 * ID and carries a rate with its effective date.
 */
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	static class SalesTaxEntry
	{
		public const string DatabaseTableName = "SalesTaxEntry";

		public static readonly Field ID						= new Field(DatabaseTableName, "ID",			SqlDbType.Int,		typeof(int),		false, false, true);
		/// <summary>
		/// SalesTaxID uses the two-flag overload with false, true, the same form as the ID columns
		/// in SalesTaxGroupEntry.
		/// </summary>
		public static readonly Field SalesTaxID				= new Field(DatabaseTableName, "SalesTaxID",	SqlDbType.Int,		typeof(int),		false, true);
		/// <summary>
		/// SQL Server float is an 8-byte floating-point type, which is why it maps to double.
		/// </summary>
		public static readonly Field TaxRate				= new Field(DatabaseTableName, "TaxRate",		SqlDbType.Float,	typeof(double));
		public static readonly Field EffectiveDate			= new Field(DatabaseTableName, "EffectiveDate",	SqlDbType.DateTime,	typeof(System.DateTime));
		public static readonly Field DateCreated			= new Field(DatabaseTableName, "DateCreated",	SqlDbType.DateTime,	typeof(System.DateTime));
		public static readonly Field LastUpdated			= new Field(DatabaseTableName, "LastUpdated",	SqlDbType.DateTime,	typeof(System.DateTime),	true);
		public static readonly Field DBRowVersion			= new Field(DatabaseTableName, "DBRowVersion",	SqlDbType.Timestamp,typeof (byte[]));
	}
}
