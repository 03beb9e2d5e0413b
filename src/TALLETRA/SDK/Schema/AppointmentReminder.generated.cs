/*
 * Describes the AppointmentReminder table's columns as Field objects. Each one gives the table
 * name, column name, SQL type and CLR type, followed by three flags. These are the kind of Field
 * that persistence code passes to Sql.ReadInt and Sql.SetParameter.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema {
    internal static class AppointmentReminder  {

        public const string DatabaseTableName = "AppointmentReminder";
        /// <summary>
        /// ID is the only field here whose last flag is true; AppointmentID and ProviderID are the
        /// ones with the second flag set.
        /// </summary>
        public static readonly Field ID  = new Field("AppointmentReminder", "ID", SqlDbType.Int, typeof(Int32), false, false, true); 

        public static readonly Field AppointmentID  = new Field("AppointmentReminder", "AppointmentID", SqlDbType.Int, typeof(Int32), false, true, false); 

        public static readonly Field ProviderID  = new Field("AppointmentReminder", "ProviderID", SqlDbType.Int, typeof(Int32), true, true, false); 

        public static readonly Field ReminderMinutes  = new Field("AppointmentReminder", "ReminderMinutes", SqlDbType.Int, typeof(Int32), false, false, false); 

        public static readonly Field DateCreated  = new Field("AppointmentReminder", "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false); 

        public static readonly Field LastUpdated  = new Field("AppointmentReminder", "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false); 

        /// <summary>
        /// SqlDbType.Timestamp is a SQL Server rowversion, which the server sets on each write and
        /// which is read as a byte array.
        /// </summary>
        public static readonly Field DBRowVersion  = new Field("AppointmentReminder", "DBRowVersion", SqlDbType.Timestamp, typeof(Byte[]), false, false, false); 
    }
}
