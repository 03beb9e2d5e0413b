/*
 * Maps rows of the InvoiceEntry table to InvoiceEntry objects and back. The read methods run a
 * query and pass each row to Populate. Populate fills the scalar fields, loads the two Definition
 * references through DefinitionPersistence on the same connection, and leaves the item and
 * provider references as ID-only objects. Save picks a delete, an insert or an update from the
 * entity's state and returns whether the statements succeeded. A delete also records the removed
 * key in DatabaseUpdateLog, and AddParameters supplies the column values shared by the insert and
 * the update.
 */
using System.Collections.Generic;
using System.Data;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using Item = TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo.Item;
using Provider = TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo.Provider;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo
{
internal static class InvoiceEntryPersistence
{
	#region Read

	/// <summary>
	/// An ID of 0 skips the query and returns a blank entity. An ID with no matching row also
	/// returns a blank entity rather than null.
	/// </summary>
	internal static InvoiceEntry Read(ConnectionWrapper connection, int id)
	{
		InvoiceEntry entity = new InvoiceEntry();
		if (id != 0)
		{
			string sql = "SELECT * FROM [InvoiceEntry] WHERE ID = @id";
			CommandWrapper command = Sql.CreateCommand(sql, connection);
			command.AddParameter("@id", System.Data.SqlDbType.Int).Value = id;
			
			System.Data.DataRow dataRow = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
			if (dataRow != null)
				Populate(entity, connection, dataRow);
		}
		return entity;
	}

	/// <summary>
	/// Reads every row with one Populate call per row, and each call also runs its own Definition
	/// reads.
	/// </summary>
	internal static List<InvoiceEntry> ReadAll(ConnectionWrapper connection)
	{
		List<InvoiceEntry> list = new List<InvoiceEntry>();
		string sql = "SELECT * FROM [InvoiceEntry]";
		CommandWrapper command = Sql.CreateCommand(sql, connection);

		DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

		foreach (DataRow row in table.Rows)
		{
			InvoiceEntry entity = new InvoiceEntry();
			Populate(entity, connection, row);
			list.Add(entity);
		}

		return list;
	}

	/// <summary>
	/// Fetches the entries for several invoices in one query by listing their IDs inline. For IDs 3
	/// and 8 the text becomes InvoiceID IN (3, 8). An empty parent list returns an empty list
	/// without querying, since IN () with nothing inside is not valid SQL.
	/// </summary>
	internal static List<InvoiceEntry> ReadAll(ConnectionWrapper connection, List<Invoice> parents)
	{
		List<InvoiceEntry> list = new List<InvoiceEntry>();
		if (parents.Count > 0)
		{
			string csvIds = string.Empty;
			foreach (Invoice parent in parents)
			{
				// A separator goes before every ID except the first.
				if (csvIds.Length > 0)
					csvIds += ", ";
				csvIds += Formatter.FormatInteger(parent.ID);
			}

			string sql = string.Format("SELECT * FROM [InvoiceEntry] WHERE InvoiceID IN ({0})", csvIds);
			CommandWrapper command = Sql.CreateCommand(sql, connection);

			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

			foreach (DataRow row in table.Rows)
			{
				InvoiceEntry entity = new InvoiceEntry();
				Populate(entity, connection, row);
				list.Add(entity);
			}
		}
		return list;
	}

	#endregion

	#region Populate

	/// <summary>
	/// Needs a non-null row. Item, AppointmentItem and Provider are created with only their IDs, so
	/// their other fields keep constructor defaults. InvoiceEntryType and DiscountReason are read
	/// in full, one query each per row.
	/// </summary>
	internal static void Populate(InvoiceEntry entity, ConnectionWrapper connection, DataRow row)
	{
		ArgumentValidation.CheckNull(row, "row");

		entity.ID = Sql.ReadInt(row, Schema.InvoiceEntry.ID);
		entity.InvoiceID = Sql.ReadInt(row, Schema.InvoiceEntry.InvoiceID);
		entity.TransactionDate = Sql.ReadDateTime(row, Schema.InvoiceEntry.TransactionDate);
		entity.InvoiceEntryType = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.InvoiceEntry.InvoiceEntryType_DefID));
		entity.AppointmentItem = new Item(Sql.ReadInt(row, Schema.InvoiceEntry.AppointmentItemID));
		entity.Item = new Item(Sql.ReadInt(row, Schema.InvoiceEntry.ItemID));
		entity.IsTaxable = Sql.ReadBoolean(row, Schema.InvoiceEntry.IsTaxable);
		entity.ItemDescription = Sql.ReadString(row, Schema.InvoiceEntry.ItemDescription);
		entity.Provider = new Provider(Sql.ReadInt(row, Schema.InvoiceEntry.ProviderID));
		entity.Quantity = Sql.ReadDouble(row, Schema.InvoiceEntry.Quantity);
		entity.UnitPrice = Sql.ReadDecimal(row, Schema.InvoiceEntry.UnitPrice);
		entity.ListUnitPrice = Sql.ReadDecimal(row, Schema.InvoiceEntry.ListUnitPrice);
		entity.UnitCost = Sql.ReadDecimal(row, Schema.InvoiceEntry.UnitCost);
		entity.DiscountReason = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.InvoiceEntry.DiscountReason_DefID));
		entity.Notes = Sql.ReadString(row, Schema.InvoiceEntry.Notes);
		entity.DateCreated = Sql.ReadDateTime(row, Schema.InvoiceEntry.DateCreated);
		entity.LastUpdated = Sql.ReadDateTime(row, Schema.InvoiceEntry.LastUpdated);
		entity.DBRowVersion = Sql.ReadBinary(row, Schema.InvoiceEntry.DBRowVersion);
		// Cleared after all the assignments above, so a freshly loaded entry reads as unchanged.
		entity.IsDirty = false;
	}

	#endregion

	#region Save

	/// <summary>
	/// Deletion takes precedence over everything. Otherwise an ID of 0 means a new row, and a
	/// nonzero ID is written only when IsDirty is true. An existing, unchanged entry issues no SQL
	/// and returns true.
	/// </summary>
	internal static bool Save(ConnectionWrapper connection, InvoiceEntry entity)
	{
		bool result = true;
		if (result)
		{
			if (entity.MarkedForDeletion)
				result &= Delete(connection, entity);
			else if (entity.ID == 0)
				result &= Create(connection, entity);
			else if (entity.IsDirty)
				result &= Update(connection, entity);
		}
		return result;
	}

	#endregion

	#region Commit

	/// <summary>
	/// An entry that was never stored (ID 0) is skipped and reports success. The log row is written
	/// only after the delete statement succeeds, and it records the table name, the key and a
	/// delete flag of 1.
	/// </summary>
	private static bool Delete(ConnectionWrapper connection, InvoiceEntry entity)
	{
		bool result = true;
		int rowCount = 0;

		if (entity.ID != 0)
		{
			string sql = "DELETE FROM [InvoiceEntry] WHERE ID = @id";
			CommandWrapper command = Sql.CreateCommand(sql, connection);
			command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;
			result &= Sql.Execute(command, out rowCount);

			if (result)
			{
				sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('InvoiceEntry', @id, 1)";
				command = Sql.CreateCommand(sql, connection);
				command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;
				result &= Sql.Execute(command, out rowCount);
			}
		}
		return result;
	}

	private static bool Create(ConnectionWrapper connection, InvoiceEntry entity)
	{
		bool result = true;
		
		string sql = "INSERT INTO [InvoiceEntry] (InvoiceID, TransactionDate, InvoiceEntryType_DefID, AppointmentItemID, ItemID, IsTaxable, ItemDescription, ProviderID, Quantity, UnitPrice, ListUnitPrice, UnitCost, DiscountReason_DefID, Notes, LastUpdated, DateCreated) VALUES\t( @invoiceID, @transactionDate, @invoiceEntryType_DefID, @appointmentItemID, @itemID, @isTaxable, @itemDescription, @providerID, @quantity, @unitPrice, @listUnitPrice, @unitCost, @discountReason_DefID, @notes, getdate(), getdate()) SELECT\t@@IDENTITY";
		CommandWrapper command = Sql.CreateCommand(sql, connection);
		AddParameters(command, entity);

		int newID = 0;
		result &= Sql.ExecuteInsert(command, out newID);
		
		// With the new key stored on the entity, a later Save call on it goes to Update rather
		// than inserting again.
		entity.ID = newID;
		entity.IsDirty = false;

		return result;
	}

	private static bool Update(ConnectionWrapper connection, InvoiceEntry entity)
	{
		bool result = true;

		// Overwrites every column that AddParameters binds and sets LastUpdated with getdate().
		// DateCreated is left as stored.
		string sql = "UPDATE [InvoiceEntry]\tSET\tInvoiceID = @invoiceID, TransactionDate = @transactionDate, InvoiceEntryType_DefID = @invoiceEntryType_DefID, AppointmentItemID = @appointmentItemID, ItemID = @itemID, IsTaxable = @isTaxable, ItemDescription = @itemDescription, ProviderID = @providerID, Quantity = @quantity, UnitPrice = @unitPrice, ListUnitPrice = @listUnitPrice, UnitCost = @unitCost, DiscountReason_DefID = @discountReason_DefID, Notes = @notes, LastUpdated = getdate()WHERE ID = @id";
		CommandWrapper command = Sql.CreateCommand(sql, connection);
		AddParameters(command, entity);
		// @id is added here rather than in AddParameters because the insert statement has no ID
		// parameter.
		command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;

		int rowCount = 0;
		result &= Sql.Execute(command, out rowCount);
		
		// IsDirty is cleared only when the update succeeds.
		if (result)
			entity.IsDirty = false;
		
		return result;
	}

	/// <summary>
	/// Dereferences InvoiceEntryType, AppointmentItem, Item, Provider and DiscountReason to take
	/// their IDs, so all five must be non-null before a create or an update. Each value is bound
	/// together with its Schema column entry.
	/// </summary>
	private static void AddParameters(CommandWrapper command, InvoiceEntry entity)
	{
		Sql.SetParameter(command, "@invoiceID", Schema.InvoiceEntry.InvoiceID, entity.InvoiceID);
		Sql.SetParameter(command, "@transactionDate", Schema.InvoiceEntry.TransactionDate, entity.TransactionDate);
		Sql.SetParameter(command, "@invoiceEntryType_DefID", Schema.InvoiceEntry.InvoiceEntryType_DefID, entity.InvoiceEntryType.ID);
		Sql.SetParameter(command, "@appointmentItemID", Schema.InvoiceEntry.AppointmentItemID, entity.AppointmentItem.ID);
		Sql.SetParameter(command, "@itemID", Schema.InvoiceEntry.ItemID, entity.Item.ID);
		Sql.SetParameter(command, "@isTaxable", Schema.InvoiceEntry.IsTaxable, entity.IsTaxable);
		Sql.SetParameter(command, "@itemDescription", Schema.InvoiceEntry.ItemDescription, entity.ItemDescription);
		Sql.SetParameter(command, "@providerID", Schema.InvoiceEntry.ProviderID, entity.Provider.ID);
		Sql.SetParameter(command, "@quantity", Schema.InvoiceEntry.Quantity, entity.Quantity);
		Sql.SetParameter(command, "@unitPrice", Schema.InvoiceEntry.UnitPrice, entity.UnitPrice);
		Sql.SetParameter(command, "@listUnitPrice", Schema.InvoiceEntry.ListUnitPrice, entity.ListUnitPrice);
		Sql.SetParameter(command, "@unitCost", Schema.InvoiceEntry.UnitCost, entity.UnitCost);
		Sql.SetParameter(command, "@discountReason_DefID", Schema.InvoiceEntry.DiscountReason_DefID, entity.DiscountReason.ID);
		Sql.SetParameter(command, "@notes", Schema.InvoiceEntry.Notes, entity.Notes);
	}

	#endregion
}
}
