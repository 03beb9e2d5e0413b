/*
 * Names the columns of the CustomerAccountDetail database view as static Field descriptors.
 * CustomerAccountDetailPersistence.Populate passes these descriptors to the Sql read helpers to
 * pull each value out of a row. Each descriptor records the view name, the column name, the SQL
 * type and the CLR type, plus a length for text columns and an extra true flag on most columns.
 */
namespace TORSATRA.TALLETRA.SDK.Schema.View
{
	using System;
	using System.Data;
	using TORSATRA.Framework.Schema;

	/// <summary>
	/// Populate reads every field below. A column added here is loaded only once Populate has a
	/// matching line for it.
	/// </summary>
	internal static class CustomerAccountDetail
	{
		public const string DatabaseViewName = "CustomerAccountDetail";

		/// <summary>
		/// ID and CustomerID carry no extra flag; Populate puts ID into entity.ID and CustomerID
		/// into a new Customer.
		/// </summary>
		public static readonly Field ID = new Field(DatabaseViewName, "ID", SqlDbType.Int, typeof(System.Int32));
		public static readonly Field CustomerID = new Field(DatabaseViewName, "CustomerID", SqlDbType.Int, typeof(System.Int32));
		public static readonly Field CustomerCode = new Field(DatabaseViewName, "CustomerCode", SqlDbType.NVarChar, typeof(System.String), 20, true);
		public static readonly Field CustomerName = new Field(DatabaseViewName, "CustomerName", SqlDbType.NVarChar, typeof(System.String), 60, true);
		public static readonly Field JobDescription = new Field(DatabaseViewName, "JobDescription", SqlDbType.NVarChar, typeof(System.String), 80, true);
		/// <summary>
		/// IsVoided is an Int rather than a Bit, so Populate reads it with ReadInt.
		/// </summary>
		public static readonly Field IsVoided = new Field(DatabaseViewName, "IsVoided", SqlDbType.Int, typeof(System.Int32));
		public static readonly Field SourceTable = new Field(DatabaseViewName, "SourceTable", SqlDbType.NVarChar, typeof(System.String), 30, true);
		public static readonly Field ActivityCode = new Field(DatabaseViewName, "ActivityCode", SqlDbType.NVarChar, typeof(System.String), 30, true);
		public static readonly Field Activity = new Field(DatabaseViewName, "Activity", SqlDbType.NVarChar, typeof(System.String), 30, true);
		public static readonly Field Date = new Field(DatabaseViewName, "Date", SqlDbType.DateTime, typeof(System.DateTime));
		/// <summary>
		/// Date has no trailing flag, while DueDate passes true, the same flag that the LastUpdated
		/// columns in ItemCategory and ReportTemplate pass with a nullable comment.
		/// </summary>
		public static readonly Field DueDate = new Field(DatabaseViewName, "DueDate", SqlDbType.DateTime, typeof(System.DateTime), true);
		public static readonly Field DocumentNumber = new Field(DatabaseViewName, "DocumentNumber", SqlDbType.NVarChar, typeof(System.String), 30, true);
		/// <summary>
		/// Money columns map to decimal and are read with ReadDecimal; every one from here to
		/// RunningTotal passes the same trailing true.
		/// </summary>
		public static readonly Field InvoiceAmount = new Field(DatabaseViewName, "InvoiceAmount", SqlDbType.Money, typeof(System.Decimal), true);
		public static readonly Field InvoiceAmountPaid = new Field(DatabaseViewName, "InvoiceAmountPaid", SqlDbType.Money, typeof(System.Decimal), true);
		public static readonly Field InvoiceBalance = new Field(DatabaseViewName, "InvoiceBalance", SqlDbType.Money, typeof(System.Decimal), true);
		public static readonly Field CustomerPaymentAmount = new Field(DatabaseViewName, "CustomerPaymentAmount", SqlDbType.Money, typeof(System.Decimal), true);
		public static readonly Field CustomerPaymentAmountAppliedToInvoices = new Field(DatabaseViewName, "CustomerPaymentAmountAppliedToInvoices", SqlDbType.Money, typeof(System.Decimal), true);
		public static readonly Field CustomerPaymentBalance = new Field(DatabaseViewName, "CustomerPaymentBalance", SqlDbType.Money, typeof(System.Decimal), true);
		public static readonly Field AdjustmentAmount = new Field(DatabaseViewName, "AdjustmentAmount", SqlDbType.Money, typeof(System.Decimal), true);
		public static readonly Field Charge = new Field(DatabaseViewName, "Charge", SqlDbType.Money, typeof(System.Decimal), true);
		public static readonly Field Credit = new Field(DatabaseViewName, "Credit", SqlDbType.Money, typeof(System.Decimal), true);
		public static readonly Field Total = new Field(DatabaseViewName, "Total", SqlDbType.Money, typeof(System.Decimal), true);
		public static readonly Field Balance = new Field(DatabaseViewName, "Balance", SqlDbType.Money, typeof(System.Decimal), true);
		/// <summary>
		/// RunningTotal is taken from the view as it stands; Populate does not compute it.
		/// </summary>
		public static readonly Field RunningTotal = new Field(DatabaseViewName, "RunningTotal", SqlDbType.Money, typeof(System.Decimal), true);
	}//class CustomerAccountDetail

}//namespace
