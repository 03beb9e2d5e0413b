/*
 * Lists the Invoice table's columns as Field descriptors. Each gives the table and column name,
 * the SQL type, the CLR type, a length for NVarChar columns and three flags, in the same layout
 * the other schema classes use.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	/// <summary>
	/// Represents the Schema for the Invoice database entity, Invoice.
	/// </summary>
	internal static class Invoice
	{
		public const string DatabaseTableName = "Invoice";
		
		/// <summary>
		/// ID is the only field here with the last flag set.
		/// </summary>
		public static readonly Field ID = new Field("Invoice", "ID", SqlDbType.Int, typeof(int), false, false, true);
		/// <summary>
		/// NVarChar lengths count characters: 20 here and 80 for Reference.
		/// </summary>
		public static readonly Field InvoiceNumber = new Field("Invoice", "InvoiceNumber", SqlDbType.NVarChar, typeof(string), 20, false, false, false);
		/// <summary>
		/// From here to SalesTaxGroupID, every field ending in ID carries the second-to-last flag.
		/// JobID, PaymentTermID and SalesTaxGroupID also have the first flag set, as do Reference
		/// and DueDate.
		/// </summary>
		public static readonly Field InvoiceType_DefID = new Field("Invoice", "InvoiceType_DefID", SqlDbType.Int, typeof(int), false, true, false);
		public static readonly Field QuoteStatus_DefID = new Field("Invoice", "QuoteStatus_DefID", SqlDbType.Int, typeof(int), false, true, false);
		public static readonly Field Reference = new Field("Invoice", "Reference", SqlDbType.NVarChar, typeof(string), 80, true, false, false);
		public static readonly Field CustomerID = new Field("Invoice", "CustomerID", SqlDbType.Int, typeof(int), false, true, false);		
		public static readonly Field ContactInfoID = new Field("Invoice", "ContactInfoID", SqlDbType.Int, typeof(int), false, true, false);
		public static readonly Field ReportTemplateID = new Field("Invoice", "ReportTemplateID", SqlDbType.Int, typeof(int), false, true, false);
		public static readonly Field JobID = new Field("Invoice", "JobID", SqlDbType.Int, typeof(int), true, true, false);		
		public static readonly Field AppUserID = new Field("Invoice", "AppUserID", SqlDbType.Int, typeof(int), false, true, false);
		public static readonly Field InvoiceDate = new Field("Invoice", "InvoiceDate", SqlDbType.DateTime, typeof(DateTime), false, false, false);
		public static readonly Field DueDate = new Field("Invoice", "DueDate", SqlDbType.DateTime, typeof(DateTime), true, false, false);
		public static readonly Field PaymentTermID = new Field("Invoice", "PaymentTermID", SqlDbType.Int, typeof(int), true, true, false);		
		public static readonly Field SalesTaxGroupID = new Field("Invoice", "SalesTaxGroupID", SqlDbType.Int, typeof(int), true, true, false);		
		public static readonly Field IsVoided = new Field("Invoice", "IsVoided", SqlDbType.Bit, typeof(bool), false, false, false);
		/// <summary>
		/// Length int.MaxValue marks an NVarChar(max) column.
		/// </summary>
		public static readonly Field Notes = new Field("Invoice", "Notes", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
		public static readonly Field DateCreated = new Field("Invoice", "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
		public static readonly Field LastUpdated = new Field("Invoice", "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
		/// <summary>
		/// Timestamp is SQL Server's rowversion, which the server maintains itself, so it is read
		/// as a byte array.
		/// </summary>
		public static readonly Field DBRowVersion = new Field("Invoice", "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
	}
}
