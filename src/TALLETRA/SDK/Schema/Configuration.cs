/*
 * Describes the columns of the Configuration table as static Field descriptors. Each one pairs the
 * shared table name with a column name, a SqlDbType and a CLR type, and some add a size and
 * boolean flags. The entries use several overloads, so the position of each argument depends on
 * how many are given.
 */
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	/// <summary>
	/// No access modifier on a top-level class means internal, so these descriptors are visible
	/// only inside this assembly.
	/// </summary>
	static class Configuration
	{
		/// <summary>
		/// Every field below takes its table name from this constant, so changing it renames the
		/// table for all of them at once.
		/// </summary>
		public const string DatabaseTableName = "Configuration";

		/// <summary>
		/// The ID column uses the three-flag overload that each ID in these schema classes uses.
		/// </summary>
		public static readonly Field ID						= new Field(DatabaseTableName, "ID",						SqlDbType.Int,		typeof(int),		false, false, true);
		/// <summary>
		/// int.MaxValue gives an NVarChar(max) column for the options XML.
		/// </summary>
		public static readonly Field AppointmentOptionsXML	= new Field(DatabaseTableName, "AppointmentOptionsXML",		SqlDbType.NVarChar,	typeof(string),		int.MaxValue,	true);
		/// <summary>
		/// Last-used numbers and codes are stored as NVarChar strings of up to 20 characters, not
		/// as Int columns.
		/// </summary>
		public static readonly Field LastInvoiceNumber		= new Field(DatabaseTableName, "LastInvoiceNumber",			SqlDbType.NVarChar,	typeof(string),		20);
		public static readonly Field LastQuoteNumber			= new Field(DatabaseTableName, "LastQuoteNumber",			SqlDbType.NVarChar,	typeof(string),		20);
		public static readonly Field LastFinanceChargeNumber = new Field(DatabaseTableName, "LastFinanceChargeNumber",	SqlDbType.NVarChar,	typeof(string),		20);
		public static readonly Field LastCashSaleNumber      = new Field(DatabaseTableName, "LastCashSaleNumber",		SqlDbType.NVarChar,	typeof(string),		20);
		public static readonly Field LastCustomerPaymentNumber = new Field(DatabaseTableName, "LastCustomerPaymentNumber",	SqlDbType.NVarChar,	typeof(string),		20);
		public static readonly Field LastCustomerCode		= new Field(DatabaseTableName, "LastCustomerCode",			SqlDbType.NVarChar,	typeof(string),		20);
		/// <summary>
		/// LastItemCode allows 48 characters, unlike the 20 used by the other last-code columns.
		/// </summary>
		public static readonly Field LastItemCode			= new Field(DatabaseTableName, "LastItemCode",				SqlDbType.NVarChar,	typeof(string),		48);
		/// <summary>
		/// The four report template ID columns, and EmailScheduleTemplate_DefID below, share the
		/// Int overload with two true flags.
		/// </summary>
		public static readonly Field LastInvoiceReportTemplateID = new Field(DatabaseTableName, "LastInvoiceReportTemplateID", SqlDbType.Int,		typeof(int),		true,		true);
		public static readonly Field LastQuoteReportTemplateID = new Field(DatabaseTableName, "LastQuoteReportTemplateID",	SqlDbType.Int,		typeof(int),		true,		true);
		public static readonly Field LastFinanceChargeReportTemplateID = new Field(DatabaseTableName, "LastFinanceChargeReportTemplateID",	SqlDbType.Int,		typeof(int),		true,		true);
		public static readonly Field LastCashSaleReportTemplateID = new Field(DatabaseTableName, "LastCashSaleReportTemplateID",	SqlDbType.Int,		typeof(int),		true,		true);
		/// <summary>
		/// The sender and SMTP text columns pass a length plus a trailing true flag. This is the
		/// same overload as AppointmentOptionsXML, with sizes of 50 or 80 characters.
		/// </summary>
		public static readonly Field FromName				= new Field(DatabaseTableName, "FromName",            SqlDbType.NVarChar,	typeof(string), 50,		true);
		public static readonly Field FromEmailAddress		= new Field(DatabaseTableName, "FromEmailAddress",    SqlDbType.NVarChar,	typeof(string), 80,		true);
		public static readonly Field SmtpHost				= new Field(DatabaseTableName, "SmtpHost",            SqlDbType.NVarChar,	typeof(string), 80,		true);
		/// <summary>
		/// SmtpPort and the two Bit columns pass no size or flags.
		/// </summary>
		public static readonly Field SmtpPort				= new Field(DatabaseTableName, "SmtpPort",            SqlDbType.Int,		typeof(int));
		public static readonly Field SmtpUseCredentials		= new Field(DatabaseTableName, "SmtpUseCredentials",  SqlDbType.Bit,		typeof(bool));
		public static readonly Field SmtpUseSsl				= new Field(DatabaseTableName, "SmtpUseSsl",          SqlDbType.Bit,		typeof(bool));
		public static readonly Field SmtpUserName			= new Field(DatabaseTableName, "SmtpUserName",        SqlDbType.NVarChar,	typeof(string), 50,		true);
		public static readonly Field SmtpPassword			= new Field(DatabaseTableName, "SmtpPassword",        SqlDbType.NVarChar,	typeof(string), 50,		true);
		public static readonly Field EmailScheduleTemplate_DefID = new Field(DatabaseTableName, "EmailScheduleTemplate_DefID",	SqlDbType.Int,		typeof(int),		true,		true);
		/// <summary>
		/// DateCreated and LastUpdated differ only by the trailing true flag on LastUpdated. The
		/// same pairing appears in each schema class here.
		/// </summary>
		public static readonly Field DateCreated			= new Field(DatabaseTableName, "DateCreated",			SqlDbType.DateTime,	typeof(System.DateTime));
		public static readonly Field LastUpdated			= new Field(DatabaseTableName, "LastUpdated",			SqlDbType.DateTime,	typeof(System.DateTime),	true);
		/// <summary>
		/// A SQL Server timestamp (rowversion) column is filled in by the server and read as
		/// byte[], matching the byte[] DBRowVersion properties on entity classes.
		/// </summary>
		public static readonly Field DBRowVersion			= new Field(DatabaseTableName, "DBRowVersion",			SqlDbType.Timestamp,typeof (byte[]));
	}
}
