/*
 * Describes the TimeLog table's columns as Field descriptors: the user and workstation, log-on and
 * log-off times and a rowversion.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	/// <summary>
	/// Represents the Schema for the TimeLog database entity, TimeLog.
	/// </summary>
	internal static class TimeLog
	{
		public const string DatabaseTableName = "TimeLog";
		
		public static readonly Field ID = new Field("TimeLog", "ID", SqlDbType.Int, typeof(int), false, false, true);
		public static readonly Field AppUserID = new Field("TimeLog", "AppUserID", SqlDbType.Int, typeof(int), false, true, false);
		/// <summary>
		/// 255 is the NVarChar length, in characters, allowed for the workstation name.
		/// </summary>
		public static readonly Field WorkstationName = new Field("TimeLog", "WorkstationName", SqlDbType.NVarChar, typeof(string), 255, false, false, false);
		/// <summary>
		/// LogOnTime and LogOffTime both have the first flag set, as LastUpdated does in the other
		/// schema classes.
		/// </summary>
		public static readonly Field LogOnTime = new Field("TimeLog", "LogOnTime", SqlDbType.DateTime, typeof(DateTime), true, false, false);
		public static readonly Field LogOffTime = new Field("TimeLog", "LogOffTime", SqlDbType.DateTime, typeof(DateTime), true, false, false);
		public static readonly Field DBRowVersion = new Field("TimeLog", "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
	}
}
