/*
 * Describes the SynchronizationLogEntry table as static Field definitions. Each row belongs to a
 * synchronization log and is keyed by entity type and action ids, then records the same set of
 * values for a local and a remote side: key, description, last-updated ticks and database
 * timestamp, with RemoteGuid only on the remote side.
 */
using System;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	internal static class SynchronizationLogEntry 
	{	
		public const string DatabaseTableName = "SynchronizationLogEntry";

        public static readonly Field ID = new Field("SynchronizationLogEntry", "ID", SqlDbType.Int, typeof(int), false, false, true); // Identity - Not Updateable
        /// <summary>
        /// These three ids are the only columns here with the second flag set, as with
        /// AppointmentID and ItemID in the AppointmentItem schema.
        /// </summary>
        public static readonly Field SynchronizationLogID = new Field("SynchronizationLogEntry", "SynchronizationLogID", SqlDbType.Int, typeof(int), false, true, false);
        public static readonly Field SynchronizationEntityType_DefID = new Field("SynchronizationLogEntry", "SynchronizationEntityType_DefID", SqlDbType.Int, typeof(int), false, true, false);
        public static readonly Field SynchronizationAction_DefID = new Field("SynchronizationLogEntry", "SynchronizationAction_DefID", SqlDbType.Int, typeof(int), false, true, false);
        /// <summary>
        /// Local and remote columns set the first flag, as LastUpdated does, unlike the identity
        /// and the three ids above.
        /// </summary>
        public static readonly Field LocalKey = new Field("SynchronizationLogEntry", "LocalKey", SqlDbType.Int, typeof(int), true, false, false);
        public static readonly Field LocalDescription = new Field("SynchronizationLogEntry", "LocalDescription", SqlDbType.NVarChar, typeof(string), 60, true, false, false);
        /// <summary>
        /// Ticks are kept as BigInt mapped to long rather than as a DateTime column.
        /// </summary>
        public static readonly Field LocalLastUpdatedTicks = new Field("SynchronizationLogEntry", "LocalLastUpdatedTicks", SqlDbType.BigInt, typeof(long), true, false, false);
        /// <summary>
        /// Declared Binary, not Timestamp like DBRowVersion, so SQL Server does not generate it;
        /// the row holds whatever bytes are written.
        /// </summary>
        public static readonly Field LocalDBTimestamp = new Field("SynchronizationLogEntry", "LocalDBTimestamp", SqlDbType.Binary, typeof(byte[]), true, false, false);
        public static readonly Field RemoteKey = new Field("SynchronizationLogEntry", "RemoteKey", SqlDbType.Int, typeof(int), true, false, false);
        /// <summary>
        /// Held as an NVarChar mapped to string, not as a uniqueidentifier column.
        /// </summary>
        public static readonly Field RemoteGuid = new Field("SynchronizationLogEntry", "RemoteGuid", SqlDbType.NVarChar, typeof(string), 256, true, false, false);
        public static readonly Field RemoteDescription = new Field("SynchronizationLogEntry", "RemoteDescription", SqlDbType.NVarChar, typeof(string), 60, true, false, false);
        public static readonly Field RemoteLastUpdatedTicks = new Field("SynchronizationLogEntry", "RemoteLastUpdatedTicks", SqlDbType.BigInt, typeof(long), true, false, false);
        public static readonly Field RemoteDBTimestamp = new Field("SynchronizationLogEntry", "RemoteDBTimestamp", SqlDbType.Binary, typeof(byte[]), true, false, false);
        public static readonly Field DateCreated = new Field("SynchronizationLogEntry", "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field("SynchronizationLogEntry", "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field("SynchronizationLogEntry", "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
