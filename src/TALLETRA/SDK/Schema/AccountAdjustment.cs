/*
 * Describes the columns of the AccountAdjustment table as Field objects, each tied to the table
 * through DatabaseTableName and pairing a SQL Server type with the .NET type used for it, such as
 * Money with Decimal and Timestamp with byte[]. Persistence code such as
 * AppointmentItemPersistence reads and binds columns through fields like these instead of writing
 * column names inline.
 */
using System;
using System.Data;

using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
    static class AccountAdjustment
    {
        public const string DatabaseTableName = "AccountAdjustment";

        /// <summary>
        /// ID is the only field here whose last flag is true.
        /// </summary>
        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(Int32), false, false, true);
        public static readonly Field CustomerID = new Field(DatabaseTableName, "CustomerID", SqlDbType.Int, typeof(Int32), false, true, false);
        public static readonly Field Date = new Field(DatabaseTableName, "Date", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field Amount = new Field(DatabaseTableName, "Amount", SqlDbType.Money, typeof(Decimal), false, false, false);
        public static readonly Field AppUserID = new Field(DatabaseTableName, "AppUserID", SqlDbType.Int, typeof(Int32), false, true, false);
        public static readonly Field AdjustmentReason_DefID = new Field(DatabaseTableName, "AdjustmentReason_DefID", SqlDbType.Int, typeof(Int32), true, true, false);        
        /// <summary>
        /// Notes uses the overload with a size argument and passes Int32.MaxValue instead of a
        /// fixed length.
        /// </summary>
        public static readonly Field Notes = new Field(DatabaseTableName, "Notes", SqlDbType.NVarChar, typeof(String), Int32.MaxValue, true, false, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
