/*
 * Lists the ItemGroupEntry table's columns as static Field objects, each naming the table, the
 * column, its SqlDbType and its CLR type, followed by flags.
 */
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	/// <summary>
	/// Column descriptions for the link table between item groups and items.
	/// </summary>
	static class ItemGroupEntry
	{
		public const string DatabaseTableName = "ItemGroupEntry";

		/// <summary>
		/// Only ID passes a third flag, set to true; ItemID and ItemGroupID differ from the date
		/// and version columns in their second flag.
		/// </summary>
		public static readonly Field ID						= new Field(DatabaseTableName, "ID",				SqlDbType.Int,		typeof(int),		false, false, true);
		public static readonly Field ItemID					= new Field(DatabaseTableName, "ItemID",			SqlDbType.Int,		typeof(int),		false, true);
		public static readonly Field ItemGroupID			= new Field(DatabaseTableName, "ItemGroupID",		SqlDbType.Int,		typeof(int),		false, true);
		public static readonly Field DateCreated			= new Field(DatabaseTableName, "DateCreated",		SqlDbType.DateTime,	typeof(System.DateTime),	false, false);
		public static readonly Field LastUpdated			= new Field(DatabaseTableName, "LastUpdated",		SqlDbType.DateTime,	typeof(System.DateTime),	true, false);
		public static readonly Field DBRowVersion			= new Field(DatabaseTableName, "DBRowVersion",		SqlDbType.Timestamp,typeof (byte[]),		false, false);
	}
}
