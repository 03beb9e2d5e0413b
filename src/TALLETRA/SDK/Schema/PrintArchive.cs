/*
 * Describes the columns of the PrintArchive table as static Field objects, each tagged with the
 * table name, its SQL type and the matching .NET type, for use by the shared Sql helpers.
 */
namespace TORSATRA.TALLETRA.SDK.Schema {
    using System;
    using System.Data;
    using TORSATRA.Framework.Schema;

    internal static class PrintArchive {

		//table name constant
		public const string DatabaseTableName = "PrintArchive";



		//field constants
		public static readonly Field ID = 
			new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(Int32), false, false, true);
			
		public static readonly Field PrintArchiveType_DefID = 
			new Field(DatabaseTableName, "PrintArchiveType_DefID", SqlDbType.Int, typeof(Int32), false, true, false);
			
		public static readonly Field ReferenceRecordIdentifier = 
			new Field(DatabaseTableName, "ReferenceRecordIdentifier", SqlDbType.Int, typeof(Int32), false, false, false);
			
		public static readonly Field AppUserID = 
			new Field(DatabaseTableName, "AppUserID", SqlDbType.Int, typeof(Int32), false, true, false);
			
		/// <summary>
		/// The stored image is a variable-length binary column, read and written as byte[].
		/// </summary>
		public static readonly Field ImageCopy = 
			new Field(DatabaseTableName, "ImageCopy", SqlDbType.VarBinary, typeof(System.Byte[]), true, false, false);
			
		public static readonly Field DateCreated = 
			new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
			
		public static readonly Field LastUpdated = 
			new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
			
		/// <summary>
		/// The row version is a SQL Server timestamp, so it surfaces as byte[] rather than as a
		/// date.
		/// </summary>
		public static readonly Field DBRowVersion = 
			new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(System.Byte[]), false, false, false);
    }
}
