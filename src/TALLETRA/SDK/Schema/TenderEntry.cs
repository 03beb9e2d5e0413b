using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema 
{
	/// <summary>
	/// Defines the field definitions for the TenderEntry table.
	/// </summary>
	internal static class TenderEntry
	{
		/// <summary>
		/// The DataBaseTableName.
		/// </summary>
public const string DatabaseTableName = "TenderEntry";

		/// <summary>
		/// Defines the ID field.
		/// </summary>
		public static readonly Field ID = new Field(
			DatabaseTableName,
			"ID",
			SqlDbType.Int,
			typeof(int),
			false,
			false,
			true);

		/// <summary>
		/// Defines the Description field.
		/// </summary>
		public static readonly Field Description = new Field(
			DatabaseTableName,
			"Description",
			SqlDbType.NVarChar,
			typeof(string),
			30,
			false,
			false,
			false);

		/// <summary>
		/// Defines the TenderID field.
		/// </summary>
		public static readonly Field TenderID = new Field(
			DatabaseTableName,
			"TenderID",
			SqlDbType.Int,
			typeof(int),
			false,
			true,
			false);

		/// <summary>
		/// Defines the CustomerPaymentID field.
		/// </summary>
		public static readonly Field CustomerPaymentID = new Field(
			DatabaseTableName,
			"CustomerPaymentID",
			SqlDbType.Int,
			typeof(int),
			true,
			true,
			false);

		/// <summary>
		/// Defines the CashSalePaymentID field.
		/// </summary>
		public static readonly Field CashSalePaymentID = new Field(
			DatabaseTableName,
			"CashSalePaymentID",
			SqlDbType.Int,
			typeof(int),
			true,
			true,
			false);

		/// <summary>
		/// Defines the Amount field.
		/// </summary>
		public static readonly Field Amount = new Field(
			DatabaseTableName,
			"Amount",
			SqlDbType.Money,
			typeof(decimal),
			false,
			false,
			false);

		/// <summary>
		/// Defines the CardNumber field.
		/// </summary>
		public static readonly Field CardNumber = new Field(
			DatabaseTableName,
			"CardNumber",
			SqlDbType.NVarChar,
			typeof(string),
			25,
			true,
			false,
			false);

		/// <summary>
		/// Defines the CardHolderName field.
		/// </summary>
		public static readonly Field CardHolderName = new Field(
			DatabaseTableName,
			"CardHolderName",
			SqlDbType.NVarChar,
			typeof(string),
			40,
			true,
			false,
			false);

		/// <summary>
		/// Defines the CardExpiration field.
		/// </summary>
		public static readonly Field CardExpiration = new Field(
			DatabaseTableName,
			"CardExpiration",
			SqlDbType.NVarChar,
			typeof(string),
			10,
			true,
			false,
			false);

		/// <summary>
		/// Defines the CardApprovalCode field.
		/// </summary>
		public static readonly Field CardApprovalCode = new Field(
			DatabaseTableName,
			"CardApprovalCode",
			SqlDbType.NVarChar,
			typeof(string),
			20,
			true,
			false,
			false);

		/// <summary>
		/// Defines the CheckBankNumber field.
		/// </summary>
		public static readonly Field CheckBankNumber = new Field(
			DatabaseTableName,
			"CheckBankNumber",
			SqlDbType.NVarChar,
			typeof(string),
			25,
			true,
			false,
			false);

		/// <summary>
		/// Defines the CheckAccountNumber field.
		/// </summary>
		public static readonly Field CheckAccountNumber = new Field(
			DatabaseTableName,
			"CheckAccountNumber",
			SqlDbType.NVarChar,
			typeof(string),
			25,
			true,
			false,
			false);

		/// <summary>
		/// Defines the CheckNumber field.
		/// </summary>
		public static readonly Field CheckNumber = new Field(
			DatabaseTableName,
			"CheckNumber",
			SqlDbType.NVarChar,
			typeof(string),
			10,
			true,
			false,
			false);

		/// <summary>
		/// Defines the DriverLicenseNumber field.
		/// </summary>
		public static readonly Field DriverLicenseNumber = new Field(
			DatabaseTableName,
			"DriverLicenseNumber",
			SqlDbType.NVarChar,
			typeof(string),
			24,
			true,
			false,
			false);

		/// <summary>
		/// Defines the DriverLicenseState field.
		/// </summary>
		public static readonly Field DriverLicenseState = new Field(
			DatabaseTableName,
			"DriverLicenseState",
			SqlDbType.NVarChar,
			typeof(string),
			20,
			true,
			false,
			false);

		/// <summary>
		/// Defines the DateCreated field.
		/// </summary>
		public static readonly Field DateCreated = new Field(
			DatabaseTableName,
			"DateCreated",
			SqlDbType.DateTime,
			typeof(DateTime),
			false,
			false,
			false);

		/// <summary>
		/// Defines the LastUpdated field.
		/// </summary>
		public static readonly Field LastUpdated = new Field(
			DatabaseTableName,
			"LastUpdated",
			SqlDbType.DateTime,
			typeof(DateTime),
			true,
			false,
			false);

		/// <summary>
		/// Defines the DBRowVersion field.
		/// </summary>
		public static readonly Field DBRowVersion = new Field(
			DatabaseTableName,
			"DBRowVersion",
			SqlDbType.Timestamp,
			typeof(byte[]),
			false,
			false,
			false);

	}
}
