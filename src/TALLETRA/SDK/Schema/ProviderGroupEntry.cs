/*
 * Describes the ProviderGroupEntry table's columns as Field descriptors: a keyed row with an
 * OrdinalValue, the IDs of its ProviderGroup and Provider, creation and update times and a
 * rowversion.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	/// <summary>
	/// Represents the Schema for the ProviderGroupEntry database entity, ProviderGroupEntry.
	/// </summary>
	internal static class ProviderGroupEntry
	{
		public const string DatabaseTableName = "ProviderGroupEntry";
		
		public static readonly Field ID = new Field("ProviderGroupEntry", "ID", SqlDbType.Int, typeof(int), false, false, true);
		/// <summary>
		/// OrdinalValue is a plain integer with no flags set, unlike the two ID columns after it,
		/// which carry the second-to-last flag.
		/// </summary>
		public static readonly Field OrdinalValue = new Field("ProviderGroupEntry", "OrdinalValue", SqlDbType.Int, typeof(int), false, false, false);
		public static readonly Field ProviderGroupID = new Field("ProviderGroupEntry", "ProviderGroupID", SqlDbType.Int, typeof(int), false, true, false);
		public static readonly Field ProviderID = new Field("ProviderGroupEntry", "ProviderID", SqlDbType.Int, typeof(int), false, true, false);
		public static readonly Field DateCreated = new Field("ProviderGroupEntry", "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
		public static readonly Field LastUpdated = new Field("ProviderGroupEntry", "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
		public static readonly Field DBRowVersion = new Field("ProviderGroupEntry", "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
	}
}
