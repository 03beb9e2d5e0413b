/*
 * Lists the Task table's columns as Field objects. Apart from ID, every integer column ending in
 * ID sets the second flag. Every column except ID, AppUserID, IsActive, DateCreated and
 * DBRowVersion sets the first flag.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema {
    internal static class Task  {

        public const string DatabaseTableName = "Task";
        public static readonly Field ID  = new Field("Task", "ID", SqlDbType.Int, typeof(Int32), false, false, true); 

        /// <summary>
        /// TaskType_DefID and TaskStatus_DefID carry the same flags as CustomerID: first and second
        /// set, third clear.
        /// </summary>
        public static readonly Field TaskType_DefID  = new Field("Task", "TaskType_DefID", SqlDbType.Int, typeof(Int32), true, true, false); 

        public static readonly Field TaskStatus_DefID  = new Field("Task", "TaskStatus_DefID", SqlDbType.Int, typeof(Int32), true, true, false); 

        public static readonly Field CustomerID  = new Field("Task", "CustomerID", SqlDbType.Int, typeof(Int32), true, true, false); 

        public static readonly Field AppUserID  = new Field("Task", "AppUserID", SqlDbType.Int, typeof(Int32), false, true, false); 

        public static readonly Field Description  = new Field("Task", "Description", SqlDbType.NVarChar, typeof(String), 60, true, false, false); 

        /// <summary>
        /// Notes passes Int32.MaxValue where the other NVarChar column passes a small number, 60
        /// for Description.
        /// </summary>
        public static readonly Field Notes  = new Field("Task", "Notes", SqlDbType.NVarChar, typeof(String), Int32.MaxValue, true, false, false); 

        public static readonly Field DateDue  = new Field("Task", "DateDue", SqlDbType.DateTime, typeof(DateTime), true, false, false); 

        public static readonly Field IsActive  = new Field("Task", "IsActive", SqlDbType.Bit, typeof(Boolean), false, false, false); 

        /// <summary>
        /// DateCompleted and CompletedAppUserID have the first flag set, unlike DateCreated and
        /// AppUserID.
        /// </summary>
        public static readonly Field DateCompleted  = new Field("Task", "DateCompleted", SqlDbType.DateTime, typeof(DateTime), true, false, false); 

        public static readonly Field CompletedAppUserID  = new Field("Task", "CompletedAppUserID", SqlDbType.Int, typeof(Int32), true, true, false); 

        public static readonly Field DateCreated  = new Field("Task", "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false); 

        public static readonly Field LastUpdated  = new Field("Task", "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false); 

        public static readonly Field DBRowVersion  = new Field("Task", "DBRowVersion", SqlDbType.Timestamp, typeof(Byte[]), false, false, false); 
    }
}
