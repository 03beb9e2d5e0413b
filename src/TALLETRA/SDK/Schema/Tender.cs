/*
 * Describes the columns of the Tender table as static Field objects for the shared Sql helpers, in
 * the same layout as the other schema classes.
 */
namespace TORSATRA.TALLETRA.SDK.Schema {
    using System;
    using System.Data;
    using TORSATRA.Framework.Schema;

    internal static class Tender {

        // table name constant
        public const string DatabaseTableName = "Tender";

        // field constants
        public static readonly Field ID = 
            new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(Int32), false, false, true);

        /// <summary>
        /// Text columns use a Field overload that takes a length argument before the three flags:
        /// 20 characters for Code and 30 for Description.
        /// </summary>
        public static readonly Field Code = 
            new Field(DatabaseTableName, "Code", SqlDbType.NVarChar, typeof(String), 20, true, false, false);

        public static readonly Field DisplayOrder = 
            new Field(DatabaseTableName, "DisplayOrder", SqlDbType.Int, typeof(Int32), false, false, false);

        public static readonly Field Description = 
            new Field(DatabaseTableName, "Description", SqlDbType.NVarChar, typeof(String), 30, false, false, false);

        public static readonly Field TenderType_DefID = 
            new Field(DatabaseTableName, "TenderType_DefID", SqlDbType.Int, typeof(Int32), false, true, false);

        /// <summary>
        /// Bit columns map to Boolean on the .NET side.
        /// </summary>
        public static readonly Field IsEDCVerificationRequired = 
            new Field(DatabaseTableName, "IsEDCVerificationRequired", SqlDbType.Bit, typeof(Boolean), false, false, false);

        public static readonly Field IsActive = 
            new Field(DatabaseTableName, "IsActive", SqlDbType.Bit, typeof(Boolean), false, false, false);

        /// <summary>
        /// The length int.MaxValue is the size used here for a Notes column with no
        /// fixed limit.
        /// </summary>
        public static readonly Field Notes = 
            new Field(DatabaseTableName, "Notes", SqlDbType.NVarChar, typeof(String), int.MaxValue, true, false, false);

        /// <summary>
        /// DateCreated and LastUpdated are both DateTime columns, and their Field definitions
        /// differ only in the first flag.
        /// </summary>
        public static readonly Field DateCreated = 
            new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);

        public static readonly Field LastUpdated = 
            new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);

        /// <summary>
        /// As in PrintArchive, this timestamp column is handled as a byte array.
        /// </summary>
        public static readonly Field DBRowVersion = 
            new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(System.Byte[]), false, false, false);
    }
}
