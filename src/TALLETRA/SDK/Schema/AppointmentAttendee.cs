/*
 * Lists the AppointmentAttendee table's columns as Field descriptors that match the properties of
 * the AppointmentAttendee entity, with Customer and Contact stored as the integer columns
 * CustomerID and ContactID.
 */
using System;
using System.Data;

using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
    internal static class AppointmentAttendee
    {
        public const string DatabaseTableName = "AppointmentAttendee";

        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(Int32), false, false, true);
        public static readonly Field AppointmentID = new Field(DatabaseTableName, "AppointmentID", SqlDbType.Int, typeof(Int32), false, true, false);
        public static readonly Field OrdinalValue = new Field(DatabaseTableName, "OrdinalValue", SqlDbType.Int, typeof(Int32), false, false, false);
        /// <summary>
        /// Unlike AppointmentID, CustomerID and ContactID pass true as the first flag, the same
        /// value LastUpdated uses.
        /// </summary>
        public static readonly Field CustomerID = new Field(DatabaseTableName, "CustomerID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field ContactID = new Field(DatabaseTableName, "ContactID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        /// <summary>
        /// Timestamp pairs with byte[], the type of the entity's DBRowVersion property.
        /// </summary>
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
