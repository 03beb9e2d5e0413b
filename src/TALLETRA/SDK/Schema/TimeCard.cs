/*
 * Describes the TimeCard table's columns as Field objects, in the same way
 * Schema.ResourceGroupEntry is used by ResourceGroupEntryPersistence for reading rows and binding
 * parameters. Each Field gives the table name, column name, SQL type and CLR type, followed by
 * three boolean flags. The two NVarChar columns also carry a number before those flags.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	internal static class TimeCard
    {
        #region Table and Field information
        public const string DatabaseTableName = "TimeCard";

        /// <summary>
        /// ID is the only field here whose last flag is true.
        /// </summary>
        public static readonly TORSATRA.Framework.Schema.Field ID = new TORSATRA.Framework.Schema.Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(System.Int32), false, false, true);

        /// <summary>
        /// AppUserID is the only field here whose middle flag is true.
        /// </summary>
        public static readonly TORSATRA.Framework.Schema.Field AppUserID = new TORSATRA.Framework.Schema.Field(DatabaseTableName, "AppUserID", SqlDbType.Int, typeof(System.Int32), false, true, false);

        /// <summary>
        /// The extra number, 255 here and 1 for PunchOutReason, sits before the flags and matches
        /// an NVarChar column length.
        /// </summary>
        public static readonly TORSATRA.Framework.Schema.Field WorkstationName = new TORSATRA.Framework.Schema.Field(DatabaseTableName, "WorkstationName", SqlDbType.NVarChar, typeof(System.String), 255, false, false, false);

        public static readonly TORSATRA.Framework.Schema.Field TimeIn = new TORSATRA.Framework.Schema.Field(DatabaseTableName, "TimeIn", SqlDbType.DateTime, typeof(System.DateTime), false, false, false);

        /// <summary>
        /// TimeOut and Hours are the only fields whose first flag is true.
        /// </summary>
        public static readonly TORSATRA.Framework.Schema.Field TimeOut = new TORSATRA.Framework.Schema.Field(DatabaseTableName, "TimeOut", SqlDbType.DateTime, typeof(System.DateTime), true, false, false);

        public static readonly TORSATRA.Framework.Schema.Field PunchOutReason = new TORSATRA.Framework.Schema.Field(DatabaseTableName, "PunchOutReason", SqlDbType.NVarChar, typeof(System.String), 1, false, false, false);

        public static readonly TORSATRA.Framework.Schema.Field Hours = new TORSATRA.Framework.Schema.Field(DatabaseTableName, "Hours", SqlDbType.Float, typeof(System.Double), true, false, false);

        /// <summary>
        /// The Timestamp column maps to a byte array, which is how ResourceGroupEntryPersistence
        /// reads its own DBRowVersion, through Sql.ReadBinary.
        /// </summary>
        public static readonly TORSATRA.Framework.Schema.Field DBRowVersion = new TORSATRA.Framework.Schema.Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(System.Byte[]), false, false, false);

        #endregion
    }
}
