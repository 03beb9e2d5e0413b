/*
 * Holds the column metadata for the Appointment table as static Field descriptors, one per column.
 * Each descriptor carries the table name, the column name, the SqlDbType, the matching CLR type
 * and three flags; the NVarChar columns use an overload that also takes a length. Persistence code
 * passes such descriptors to the Sql read and parameter helpers, as the sales-tax persistence
 * classes do with their own schema classes.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
    
    internal static class Appointment
    {
    #region Table Meta-Data
        
        /// <summary>
        /// Every Field below repeats this table name as its first argument, so renaming the table
        /// means changing all of them.
        /// </summary>
        public const string DatabaseTableName = "Appointment";
        
        /// <summary>
        /// ID is the only field whose last flag is true.
        /// </summary>
        public static readonly Field ID = new Field("Appointment", "ID", SqlDbType.Int, typeof(System.Int32), false, false, true);        
        /// <summary>
        /// The middle flag is true on each column that names another record by an ID or _DefID
        /// suffix (AppointmentSeriesID, CustomerID, the five status _DefID columns, AppUserID and
        /// CustomInfoID), and false on ID itself.
        /// </summary>
        public static readonly Field AppointmentSeriesID = new Field("Appointment", "AppointmentSeriesID", SqlDbType.Int, typeof(System.Int32), true, true, false);        
        public static readonly Field CustomerID = new Field("Appointment", "CustomerID", SqlDbType.Int, typeof(System.Int32), true, true, false);        
        /// <summary>
        /// Description has a declared length of 60; AdditionalInformation and Notes pass
        /// int.MaxValue instead of a fixed length.
        /// </summary>
        public static readonly Field Description = new Field("Appointment", "Description", SqlDbType.NVarChar, typeof(System.String), 60, true, false, false);        
        /// <summary>
        /// AppointmentStatus_DefID is the only _DefID column whose first flag is false; the four
        /// status-detail columns below set it to true.
        /// </summary>
        public static readonly Field AppointmentStatus_DefID = new Field("Appointment", "AppointmentStatus_DefID", SqlDbType.Int, typeof(System.Int32), false, true, false);        
        public static readonly Field TentativeAppointmentStatusDetail_DefID = new Field("Appointment", "TentativeAppointmentStatusDetail_DefID", SqlDbType.Int, typeof(System.Int32), true, true, false);        
        public static readonly Field ScheduledAppointmentStatusDetail_DefID = new Field("Appointment", "ScheduledAppointmentStatusDetail_DefID", SqlDbType.Int, typeof(System.Int32), true, true, false);        
        public static readonly Field NoShowAppointmentStatusDetail_DefID = new Field("Appointment", "NoShowAppointmentStatusDetail_DefID", SqlDbType.Int, typeof(System.Int32), true, true, false);        
        public static readonly Field BlockedAppointmentStatusDetail_DefID = new Field("Appointment", "BlockedAppointmentStatusDetail_DefID", SqlDbType.Int, typeof(System.Int32), true, true, false);        
        public static readonly Field AppointmentTime = new Field("Appointment", "AppointmentTime", SqlDbType.DateTime, typeof(System.DateTime), true, false, false);        
        public static readonly Field ElapsedTime = new Field("Appointment", "ElapsedTime", SqlDbType.Int, typeof(System.Int32), true, false, false);        
        public static readonly Field IsAllDay = new Field("Appointment", "IsAllDay", SqlDbType.Bit, typeof(System.Boolean), false, false, false);        
        public static readonly Field IsReminderSet = new Field("Appointment", "IsReminderSet", SqlDbType.Bit, typeof(System.Boolean), false, false, false);        
        public static readonly Field ReminderMinutes = new Field("Appointment", "ReminderMinutes", SqlDbType.Int, typeof(System.Int32), false, false, false);        
        public static readonly Field DateTentative = new Field("Appointment", "DateTentative", SqlDbType.DateTime, typeof(System.DateTime), true, false, false);        
        public static readonly Field AdditionalInformation = new Field("Appointment", "AdditionalInformation", SqlDbType.NVarChar, typeof(System.String), int.MaxValue, true, false, false);        
        public static readonly Field AppUserID = new Field("Appointment", "AppUserID", SqlDbType.Int, typeof(System.Int32), true, true, false);        
        public static readonly Field Notes = new Field("Appointment", "Notes", SqlDbType.NVarChar, typeof(System.String), int.MaxValue, true, false, false);        
        public static readonly Field CustomInfoID = new Field("Appointment", "CustomInfoID", SqlDbType.Int, typeof(System.Int32), true, true, false);        
        /// <summary>
        /// DateCreated has its first flag false while LastUpdated has it true; the persistence
        /// classes fill both columns with the server's getdate().
        /// </summary>
        public static readonly Field DateCreated = new Field("Appointment", "DateCreated", SqlDbType.DateTime, typeof(System.DateTime), false, false, false);        
        public static readonly Field LastUpdated = new Field("Appointment", "LastUpdated", SqlDbType.DateTime, typeof(System.DateTime), true, false, false);        
        /// <summary>
        /// The Timestamp column maps to byte[]; the persistence classes read their DBRowVersion
        /// columns with Sql.ReadBinary.
        /// </summary>
        public static readonly Field DBRowVersion = new Field("Appointment", "DBRowVersion", SqlDbType.Timestamp, typeof(System.Byte[]), false, false, false);        
        
    #endregion
    }
    
}
