using System;
using System.Data;
using System.Drawing;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema 
{
	/// <summary>
	/// Defines the field definitions for the AppUser table.
	/// </summary>
	internal static class AppUser
	{
		/// <summary>
		/// The DataBaseTableName.
		/// </summary>
		public const string DatabaseTableName = "AppUser";

		/// <summary>
		/// Defines the ID field.
		/// </summary>
		public static readonly Field ID = new Field(
			DatabaseTableName,
			"ID",
			SqlDbType.Int,
			typeof(int),
			false /* IsAllowNull */,
			false /* IsForeignKeyMember */,
			true /* IsPrimaryKey */);

		/// <summary>
		/// Defines the IsActive field.
		/// </summary>
		public static readonly Field IsActive = new Field(
			DatabaseTableName,
			"IsActive",
			SqlDbType.Bit,
			typeof(bool),
			false /* IsAllowNull */,
			false /* IsForeignKeyMember */,
			false /* IsPrimaryKey */);

		/// <summary>
		/// Defines the ProviderID field.
		/// </summary>
		public static readonly Field ProviderID = new Field(
			DatabaseTableName,
			"ProviderID",
			SqlDbType.Int,
			typeof(int),
			true /* IsAllowNull */,
			true /* IsForeignKeyMember */,
			false /* IsPrimaryKey */);

		/// <summary>
		/// Defines the JobTitle field.
		/// </summary>
		public static readonly Field JobTitle = new Field(
			DatabaseTableName,
			"JobTitle",
			SqlDbType.NVarChar,
			typeof(string),
			30,
			true /* IsAllowNull */,
			false /* IsForeignKeyMember */,
			false /* IsPrimaryKey */);

		/// <summary>
		/// Defines the Name field.
		/// </summary>
		public static readonly Field Name = new Field(
			DatabaseTableName,
			"Name",
			SqlDbType.NVarChar,
			typeof(string),
			60,
			false /* IsAllowNull */,
			false /* IsForeignKeyMember */,
			false /* IsPrimaryKey */);

		/// <summary>
		/// Defines the ContactInfoID field.
		/// </summary>
		public static readonly Field ContactInfoID = new Field(
			DatabaseTableName,
			"ContactInfoID",
			SqlDbType.Int,
			typeof(int),
			false /* IsAllowNull */,
			true /* IsForeignKeyMember */,
			false /* IsPrimaryKey */);

		/// <summary>
		/// Defines the Picture field.
		/// </summary>
		public static readonly Field Picture = new Field(
			DatabaseTableName,
			"Picture",
			SqlDbType.Image,
			typeof(Image),
			true /* IsAllowNull */,
			false /* IsForeignKeyMember */,
			false /* IsPrimaryKey */);

		/// <summary>
		/// Defines the Notes field.
		/// </summary>
		public static readonly Field Notes = new Field(
			DatabaseTableName,
			"Notes",
			SqlDbType.NVarChar,
			typeof(string),
			Int32.MaxValue,
			true /* IsAllowNull */,
			false /* IsForeignKeyMember */,
			false /* IsPrimaryKey */);

		/// <summary>
		/// Defines the DateCreated field.
		/// </summary>
		public static readonly Field DateCreated = new Field(
			DatabaseTableName,
			"DateCreated",
			SqlDbType.DateTime,
			typeof(DateTime),
			false /* IsAllowNull */,
			false /* IsForeignKeyMember */,
			false /* IsPrimaryKey */);

		/// <summary>
		/// Defines the LastUpdated field.
		/// </summary>
		public static readonly Field LastUpdated = new Field(
			DatabaseTableName,
			"LastUpdated",
			SqlDbType.DateTime,
			typeof(DateTime),
			true /* IsAllowNull */,
			false /* IsForeignKeyMember */,
			false /* IsPrimaryKey */);

		/// <summary>
		/// Defines the DBRowVersion field.
		/// </summary>
		public static readonly Field DBRowVersion = new Field(
			DatabaseTableName,
			"DBRowVersion",
			SqlDbType.Timestamp,
			typeof(byte[]),
			false /* IsAllowNull */,
			false /* IsForeignKeyMember */,
			false /* IsPrimaryKey */);
	}
}
