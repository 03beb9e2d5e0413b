/*
 * Describes the Contact table's columns as Field objects. Each field gives the table, the column,
 * the SQL type, the CLR type, a length for NVarChar columns and three flags.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	/// <summary>
	/// Represents the Schema for the Contact database entity, Contact.
	/// </summary>
	internal static class Contact
	{
		public const string DatabaseTableName = "Contact";
		
		/// <summary>
		/// In this table the last flag is set only on ID. The second-to-last flag is set on the
		/// columns that hold other rows' IDs.
		/// </summary>
		public static readonly Field ID = new Field("Contact", "ID", SqlDbType.Int, typeof(int), false, false, true);
		public static readonly Field IsActive = new Field("Contact", "IsActive", SqlDbType.Bit, typeof(bool), false, false, false);
		public static readonly Field Name = new Field("Contact", "Name", SqlDbType.NVarChar, typeof(string), 60, false, false, false);
		public static readonly Field ContactType_DefID = new Field("Contact", "ContactType_DefID", SqlDbType.Int, typeof(int), false, true, false);
		public static readonly Field ContactInfoID = new Field("Contact", "ContactInfoID", SqlDbType.Int, typeof(int), false, true, false);
		/// <summary>
		/// The first flag is set here and on Notes and LastUpdated, the same flag the Notes comment
		/// ties to a column that may be null.
		/// </summary>
		public static readonly Field CustomInfoID = new Field("Contact", "CustomInfoID", SqlDbType.Int, typeof(int), true, true, false);		
		/// <summary>
		/// Length int.MaxValue marks an NVarChar(max) column, and notes may be null.
		/// </summary>
		public static readonly Field Notes = new Field("Contact", "Notes", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
		public static readonly Field DateCreated = new Field("Contact", "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
		public static readonly Field LastUpdated = new Field("Contact", "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
		/// <summary>
		/// SqlDbType.Timestamp is SQL Server's rowversion, which the server maintains itself, so it
		/// maps to byte[].
		/// </summary>
		public static readonly Field DBRowVersion = new Field("Contact", "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
	}
}
