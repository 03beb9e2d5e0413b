/*
 * Column descriptors for the SynchronizationLog table, one static Field per column built from the
 * table name, column name, SqlDbType, CLR type and three flags, with an extra integer for each
 * NVarChar column. ID alone sets the last flag.
 */
using System;
using System.Data;

using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	internal static class SynchronizationLog
	{
		public const string DatabaseTableName = "SynchronizationLog";

		public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(Int32), false, false, true);
		/// <summary>
		/// Description, CPUIdHash and RemoteName pass 80 as the extra integer, while
		/// ExternalOptions passes Int32.MaxValue.
		/// </summary>
		public static readonly Field Description = new Field(DatabaseTableName, "Description", SqlDbType.NVarChar, typeof(String), 80, false, false, false);
		public static readonly Field CPUIdHash = new Field(DatabaseTableName, "CPUIdHash", SqlDbType.NVarChar, typeof(String), 80, false, false, false);
		public static readonly Field AutoSynchMinutes = new Field(DatabaseTableName, "AutoSynchMinutes", SqlDbType.Int, typeof(Int32), false, false, false);
		/// <summary>
		/// ExternalSourceType_DefID is the only column here with the middle flag set.
		/// </summary>
		public static readonly Field ExternalSourceType_DefID = new Field(DatabaseTableName, "ExternalSourceType_DefID", SqlDbType.Int, typeof(Int32), false, true, false);
		public static readonly Field ExternalOptions = new Field(DatabaseTableName, "ExternalOptions", SqlDbType.NVarChar, typeof(String), Int32.MaxValue, true, false, false);
		/// <summary>
		/// The first flag is set for ExternalOptions, LastSynchronized, RemoteName,
		/// RemoteCreationDate and LastUpdated, and clear for the remaining columns.
		/// </summary>
		public static readonly Field LastSynchronized = new Field(DatabaseTableName, "LastSynchronized", SqlDbType.DateTime, typeof(DateTime), true, false, false);
		public static readonly Field RemoteName = new Field(DatabaseTableName, "RemoteName", SqlDbType.NVarChar, typeof(String), 80, true, false, false);
		public static readonly Field RemoteCreationDate = new Field(DatabaseTableName, "RemoteCreationDate", SqlDbType.DateTime, typeof(DateTime), true, false, false);
		public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
		public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
		public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(Byte[]), false, false, false);
	}
}
