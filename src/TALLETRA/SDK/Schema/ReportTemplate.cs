/*
 * Describes each column of the ReportTemplate table as a static Field descriptor tied to
 * DatabaseTableName. Each descriptor gives the column's SQL type and CLR type, and the two text
 * columns also get a length, 30 for Name and 80 for Description.
 */
namespace TORSATRA.TALLETRA.SDK.Schema
{
	using System;
	using System.Data;

	using TORSATRA.Framework;
	using TORSATRA.Framework.Schema;

	internal static class ReportTemplate
    {
		public const string DatabaseTableName = "ReportTemplate";

		/// <summary>
		/// According to its comment, the trailing true marks the identity column.
		/// </summary>
		public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(System.Int32), false, false, true); //identity
		public static readonly Field Name = new Field(DatabaseTableName, "Name", SqlDbType.NVarChar, typeof(System.String), 30);
		public static readonly Field Description = new Field(DatabaseTableName, "Description", SqlDbType.NVarChar, typeof(System.String), 80);
		public static readonly Field TemplateType_DefID = new Field(DatabaseTableName, "TemplateType_DefID", SqlDbType.Int, typeof(System.Int32), false, true);
		public static readonly Field IsActive = new Field(DatabaseTableName, "IsActive", SqlDbType.Bit, typeof(System.Boolean));
		public static readonly Field IsDefault = new Field(DatabaseTableName, "IsDefault", SqlDbType.Bit, typeof(System.Boolean));
		/// <summary>
		/// Template file contents are stored as VarBinary and mapped to byte[]. According to their
		/// comments, both FileData and DefaultFileData are nullable.
		/// </summary>
		public static readonly Field FileData = new Field(DatabaseTableName, "FileData", SqlDbType.VarBinary, typeof(byte[]), true); //nullable
		public static readonly Field DefaultFileData = new Field(DatabaseTableName, "DefaultFileData", SqlDbType.VarBinary, typeof(byte[]), true); //nullable
		public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime));
		public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true); //nullable
		/// <summary>
		/// A Timestamp column mapped to byte[]; SQL Server changes its value each time the row is
		/// updated.
		/// </summary>
		public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]));

	}
}
