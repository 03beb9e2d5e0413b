/*
 * Column descriptors for the DatabaseUpdateLog table, each built as a Field that carries the table
 * name, so CompoundName yields strings like "DatabaseUpdateLog.PrimaryKey".
 * TenderPersistence.Delete inserts TableName, PrimaryKey and IsDeleteAction rows into this table.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
    internal static class DatabaseUpdateLog
    {
        public const string DatabaseTableName = "DatabaseUpdateLog";

        /// <summary>
        /// The overload without a length leaves Length at 0. ID is the only primary key member, and
        /// no column here is marked as a foreign key member.
        /// </summary>
        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
        /// <summary>
        /// The length-taking overload sets 40 as the length for this non-nullable column.
        /// </summary>
        public static readonly Field TableName = new Field(DatabaseTableName, "TableName", SqlDbType.NVarChar, typeof(string), 40, false, false, false);
        public static readonly Field PrimaryKey = new Field(DatabaseTableName, "PrimaryKey", SqlDbType.Int, typeof(int), false, false, false);
        public static readonly Field DateUpdated = new Field(DatabaseTableName, "DateUpdated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field IsDeleteAction = new Field(DatabaseTableName, "IsDeleteAction", SqlDbType.Bit, typeof(bool), false, false, false);
        /// <summary>
        /// int.MaxValue is passed as the length. This column and NewRecordData are the only
        /// nullable data columns apart from LastUpdated.
        /// </summary>
        public static readonly Field OldRecordData = new Field(DatabaseTableName, "OldRecordData", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
        public static readonly Field NewRecordData = new Field(DatabaseTableName, "NewRecordData", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        /// <summary>
        /// A Timestamp column maps to byte[] on the CLR side.
        /// </summary>
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
