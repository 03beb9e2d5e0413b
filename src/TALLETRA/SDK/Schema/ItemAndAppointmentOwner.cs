/*
 * Describes two database tables as static sets of Field descriptors, one per column, so other code
 * can name a column by a constant instead of a literal string. Each descriptor gives the table
 * name, the column name, its SqlDbType, the matching CLR type and three flags; NVarChar columns
 * add a length before the flags. The descriptors are created once, when each class is initialized,
 * and are read-only afterwards.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
	#region Tables

	/// <summary>
	/// The table name is repeated as a literal in every Field below rather than read from
	/// DatabaseTableName, so renaming the table means changing each line.
	/// </summary>
	internal static class 	Item {	// Table Name
		public const string DatabaseTableName = "Item";

		/// <summary>
		/// ID is the only Item column whose last flag is true; the same holds for ID in
		/// AppointmentOwner.
		/// </summary>
		public static readonly Field ID = new Field("Item", "ID", SqlDbType.Int, typeof(int), false, false, true);
		/// <summary>
		/// String columns use the overload with a length: 48 here, 80 for Description, 20 for
		/// ShortDescription and int.MaxValue for Notes.
		/// </summary>
		public static readonly Field Code = new Field("Item", "Code", SqlDbType.NVarChar, typeof(string), 48, false, false, false);
		public static readonly Field IsActive = new Field("Item", "IsActive", SqlDbType.Bit, typeof(bool), false, false, false);
		public static readonly Field Description = new Field("Item", "Description", SqlDbType.NVarChar, typeof(string), 80, false, false, false);
		public static readonly Field ShortDescription = new Field("Item", "ShortDescription", SqlDbType.NVarChar, typeof(string), 20, true, false, false);
		/// <summary>
		/// The second flag is set on ItemType_DefID, ItemCategoryID and CustomInfoID, the Item
		/// columns ending in ID other than the key.
		/// </summary>
		public static readonly Field ItemType_DefID = new Field("Item", "ItemType_DefID", SqlDbType.Int, typeof(int), false, true, false);
		public static readonly Field ElapsedTime = new Field("Item", "ElapsedTime", SqlDbType.Int, typeof(int), true, false, false);
		public static readonly Field ItemCategoryID = new Field("Item", "ItemCategoryID", SqlDbType.Int, typeof(int), true, true, false);
		public static readonly Field UseProviderRate = new Field("Item", "UseProviderRate", SqlDbType.Bit, typeof(bool), false, false, false);
		/// <summary>
		/// Money columns map to decimal and Float columns to double, the same types InvoiceEntry
		/// uses for prices, cost and quantity.
		/// </summary>
		public static readonly Field UnitPrice = new Field("Item", "UnitPrice", SqlDbType.Money, typeof(decimal), false, false, false);
		public static readonly Field UnitCost = new Field("Item", "UnitCost", SqlDbType.Money, typeof(decimal), false, false, false);
		public static readonly Field Quantity = new Field("Item", "Quantity", SqlDbType.Float, typeof(double), false, false, false);
		public static readonly Field ReorderPoint = new Field("Item", "ReorderPoint", SqlDbType.Float, typeof(double), false, false, false);
		public static readonly Field RestockLevel = new Field("Item", "RestockLevel", SqlDbType.Float, typeof(double), false, false, false);
		public static readonly Field IsTaxable = new Field("Item", "IsTaxable", SqlDbType.Bit, typeof(bool), false, false, false);
		public static readonly Field IsCommisionItem = new Field("Item", "IsCommisionItem", SqlDbType.Bit, typeof(bool), false, false, false);
		public static readonly Field CustomInfoID = new Field("Item", "CustomInfoID", SqlDbType.Int, typeof(int), true, true, false);
		public static readonly Field Notes = new Field("Item", "Notes", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
		public static readonly Field DateCreated = new Field("Item", "DateCreated", SqlDbType.DateTime, typeof(System.DateTime), false, false, false);
		public static readonly Field LastUpdated = new Field("Item", "LastUpdated", SqlDbType.DateTime, typeof(System.DateTime), true, false, false);
		/// <summary>
		/// Timestamp maps to byte[], the type the entities hold in DBRowVersion.
		/// </summary>
		public static readonly Field DBRowVersion = new Field("Item", "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
	}


	/// <summary>
	/// AppointmentID is this table's one ID column with the first flag clear and the second set;
	/// ProviderID, ProviderGroupID, ResourceID and ResourceGroupID all have both set.
	/// </summary>
	internal static class 	AppointmentOwner {	// Table Name
		public const string DatabaseTableName = "AppointmentOwner";

		public static readonly Field ID = new Field("AppointmentOwner", "ID", SqlDbType.Int, typeof(int), false, false, true);
		public static readonly Field AppointmentID = new Field("AppointmentOwner", "AppointmentID", SqlDbType.Int, typeof(int), false, true, false);
		public static readonly Field OrdinalValue = new Field("AppointmentOwner", "OrdinalValue", SqlDbType.Int, typeof(int), false, false, false);
		public static readonly Field ProviderID = new Field("AppointmentOwner", "ProviderID", SqlDbType.Int, typeof(int), true, true, false);
		public static readonly Field ProviderGroupID = new Field("AppointmentOwner", "ProviderGroupID", SqlDbType.Int, typeof(int), true, true, false);
		public static readonly Field ResourceID = new Field("AppointmentOwner", "ResourceID", SqlDbType.Int, typeof(int), true, true, false);
		public static readonly Field ResourceGroupID = new Field("AppointmentOwner", "ResourceGroupID", SqlDbType.Int, typeof(int), true, true, false);
		public static readonly Field DateCreated = new Field("AppointmentOwner", "DateCreated", SqlDbType.DateTime, typeof(System.DateTime), false, false, false);
		/// <summary>
		/// In both tables LastUpdated has the first flag set while DateCreated does not.
		/// </summary>
		public static readonly Field LastUpdated = new Field("AppointmentOwner", "LastUpdated", SqlDbType.DateTime, typeof(System.DateTime), true, false, false);
		public static readonly Field DBRowVersion = new Field("AppointmentOwner", "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
	}


	#endregion

}
