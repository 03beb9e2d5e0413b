/*
 * Describes the columns of the Alert table as static Field objects, one per column. Each Field
 * carries the table name, the column name, the SqlDbType, the matching .NET type and further
 * constructor arguments. Persistence code passes fields like these to the Sql read and parameter
 * helpers, as BusinessInformationPersistence does with Schema.BusinessInformation, so column names
 * are not repeated as strings.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
    internal static class Alert
    {
        /// <summary>
        /// Declared const, so it already has its value when the static readonly fields below are
        /// initialized with it.
        /// </summary>
        public const string DatabaseTableName = "Alert";
        /// <summary>
        /// Type.GetType("System.Int32") resolves from the core library without an assembly name and
        /// gives the same type as typeof(int).
        /// </summary>
        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, Type.GetType("System.Int32"), false, false, true);
        public static readonly Field CustomerID = new Field(DatabaseTableName, "CustomerID", SqlDbType.Int, Type.GetType("System.Int32"), false, true, false);
        public static readonly Field StartDate = new Field(DatabaseTableName, "StartDate", SqlDbType.DateTime, Type.GetType("System.DateTime"), true, false, false);
        public static readonly Field EndDate = new Field(DatabaseTableName, "EndDate", SqlDbType.DateTime, Type.GetType("System.DateTime"), true, false, false);
        public static readonly Field SkipDate = new Field(DatabaseTableName, "SkipDate", SqlDbType.DateTime, Type.GetType("System.DateTime"), true, false, false);
        public static readonly Field Description = new Field(DatabaseTableName, "Description", SqlDbType.NVarChar, Type.GetType("System.String"), 60, true, false, false);
        public static readonly Field DisplayInAppointment = new Field(DatabaseTableName, "DisplayInAppointment", SqlDbType.Bit, Type.GetType("System.Boolean"), false, false, false);
        public static readonly Field IsActive = new Field(DatabaseTableName, "IsActive", SqlDbType.Bit, Type.GetType("System.Boolean"), false, false, false);
        /// <summary>
        /// Notes passes Int32.MaxValue as its length argument, where Description passes 60.
        /// </summary>
        public static readonly Field Notes = new Field(DatabaseTableName, "Notes", SqlDbType.NVarChar, Type.GetType("System.String"), Int32.MaxValue, true, false, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, Type.GetType("System.DateTime"), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, Type.GetType("System.DateTime"), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, Type.GetType("System.Byte[]"), false, false, false);
    }
}
