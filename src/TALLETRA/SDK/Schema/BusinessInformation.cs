/*
 * Describes the columns of the BusinessInformation table as static Field objects, each holding the
 * table name, column name, SQL type, CLR type and further arguments that Field interprets. Other
 * code refers to these fields instead of repeating column names and types.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	internal static class BusinessInformation
	{
		public const string DatabaseTableName = "BusinessInformation";

		/// <summary>
		/// ID is the only field here built with seven arguments; the extra final true sets it apart
		/// from the other columns.
		/// </summary>
		public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
		/// <summary>
		/// Text fields take an extra integer argument after the CLR type, 60 here, before their two
		/// boolean arguments.
		/// </summary>
		public static readonly Field Name = new Field(DatabaseTableName, "Name", SqlDbType.NVarChar, typeof(string), 60, false, false);
		public static readonly Field ContactInfoID = new Field(DatabaseTableName, "ContactInfoID", SqlDbType.Int, typeof(int), false, true);
		public static readonly Field FederalTaxIDNumber = new Field(DatabaseTableName, "FederalTaxIDNumber", SqlDbType.NVarChar, typeof(string), 15, true, false);
		public static readonly Field BankDepositNumber = new Field(DatabaseTableName, "BankDepositNumber", SqlDbType.NVarChar, typeof(string), 30, true, false);
		public static readonly Field DefaultAnnualInterestRate = new Field(DatabaseTableName, "DefaultAnnualInterestRate", SqlDbType.Float, typeof(double), false, false);
		public static readonly Field DefaultMinimumFinanceCharge = new Field(DatabaseTableName, "DefaultMinimumFinanceCharge", SqlDbType.Money, typeof(decimal), false, false);
		public static readonly Field DefaultGraceDays = new Field(DatabaseTableName, "DefaultGraceDays", SqlDbType.Int, typeof(int), false, false);
		/// <summary>
		/// This column name ends in _DefID, and its two boolean arguments are both true, unlike any
		/// other field in this table.
		/// </summary>
		public static readonly Field FinanceChargeCalculationMethod_DefID = new Field(DatabaseTableName, "FinanceChargeCalculationMethod_DefID", SqlDbType.Int, typeof(int), true, true);
		public static readonly Field VATRegistrationNumber = new Field(DatabaseTableName, "VATRegistrationNumber", SqlDbType.NVarChar, typeof(string), 20, true, false);
		public static readonly Field VATDetailInformation = new Field(DatabaseTableName, "VATDetailInformation", SqlDbType.NVarChar, typeof(string), 50, true, false);
		public static readonly Field IsVAT = new Field(DatabaseTableName, "IsVAT", SqlDbType.Bit, typeof(bool), false, false);
		public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false);
		public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false);
		/// <summary>
		/// SQL Server generates timestamp values, which arrive in .NET as byte arrays.
		/// </summary>
		public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false);
	}
}
