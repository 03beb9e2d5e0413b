/*
 * Describes the PaymentTerm table columns as Field descriptors for an ID, a code, a description
 * and a grace-day count, plus the usual audit and row-version columns.
 */
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	static class PaymentTerm
	{
		public const string DatabaseTableName = "PaymentTerm";

		public static readonly Field ID					= new Field(DatabaseTableName, "ID",					SqlDbType.Int,		typeof(int),		false, false,	true);
		/// <summary>
		/// Code allows 20 characters and Description allows 80.
		/// </summary>
		public static readonly Field Code				= new Field(DatabaseTableName, "Code",					SqlDbType.NVarChar,	typeof(string), 20);
		public static readonly Field Description			= new Field(DatabaseTableName, "Description",		SqlDbType.NVarChar,	typeof(string), 80);
		/// <summary>
		/// GraceDays is a plain Int with no size or flags.
		/// </summary>
		public static readonly Field GraceDays			= new Field(DatabaseTableName, "GraceDays",				SqlDbType.Int,		typeof(int));
		public static readonly Field DateCreated			= new Field(DatabaseTableName, "DateCreated",			SqlDbType.DateTime,	typeof(System.DateTime));
		public static readonly Field LastUpdated			= new Field(DatabaseTableName, "LastUpdated",			SqlDbType.DateTime,	typeof(System.DateTime),	true);
		public static readonly Field DBRowVersion		= new Field(DatabaseTableName, "DBRowVersion",			SqlDbType.Timestamp,typeof (byte[]));
	}
}
