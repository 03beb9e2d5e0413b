/*
 * Column descriptors for the Job table, with the SQL type, CLR type, length, nullability and key
 * membership of each column. Only ID is marked as a primary key member, and three columns are
 * marked as foreign key members.
 */
using System;
using System.Data;

using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
    internal static class Job
    {
        public const string DatabaseTableName = "Job";

        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
        /// <summary>
        /// Code and Description are nullable, with lengths 20 and 80.
        /// </summary>
        public static readonly Field Code = new Field(DatabaseTableName, "Code", SqlDbType.NVarChar, typeof(string), 20, true, false, false);
        public static readonly Field Description = new Field(DatabaseTableName, "Description", SqlDbType.NVarChar, typeof(string), 80, true, false, false);
        /// <summary>
        /// A non-nullable foreign key member, like JobStatus_DefID.
        /// </summary>
        public static readonly Field CustomerID = new Field(DatabaseTableName, "CustomerID", SqlDbType.Int, typeof(int), false, true, false);
        public static readonly Field JobStatus_DefID = new Field(DatabaseTableName, "JobStatus_DefID", SqlDbType.Int, typeof(int), false, true, false);
        /// <summary>
        /// The only nullable column among the foreign key members.
        /// </summary>
        public static readonly Field CustomInfoID = new Field(DatabaseTableName, "CustomInfoID", SqlDbType.Int, typeof(int), true, true, false);
        /// <summary>
        /// int.MaxValue is passed as the length of this nullable text column.
        /// </summary>
        public static readonly Field Notes = new Field(DatabaseTableName, "Notes", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
