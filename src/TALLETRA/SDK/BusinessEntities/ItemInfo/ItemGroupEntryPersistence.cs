/*
 * Maps ItemGroupEntry objects to and from the ItemGroupEntry table through the Sql helper on a
 * caller-supplied connection. Reads build entities from rows with Populate, which clears the dirty
 * flag afterwards; Save picks delete, insert or update from the entity's deletion mark, ID and
 * dirty flag. Create and Update share AddParameters for the item and group columns, while the
 * database stamps the timestamps with getdate(). A deletion also writes a DatabaseUpdateLog row
 * naming the table and key.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TORSATRA.SqlDriver;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.Schema;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo
{
	internal static class ItemGroupEntryPersistence
	{
		/// <summary>
		/// An ID of 0 skips the query and returns a new entity; a missing row likewise returns the
		/// entity as constructed, with no error.
		/// </summary>
		internal static ItemGroupEntry Read(ConnectionWrapper connection, int id)
		{
			ItemGroupEntry entity = new ItemGroupEntry();
			if (id != 0)
			{
				string sqlCommand = 
@"SELECT * FROM [ItemGroupEntry] WHERE ID = @id";

				CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);

				command.AddParameter("@id", SqlDbType.Int).Value = id;
				DataSet dataset = Sql.ExecuteDataSet(command);
				DataRow row = Sql.GetSingleRow(dataset);
				if (row != null)
				{
					ItemGroupEntryPersistence.Populate(entity, connection, row);
				}
			}
			return entity;
		}

		internal static List<ItemGroupEntry> ReadAll(ConnectionWrapper connection)
		{	
			List<ItemGroupEntry> entities = new List<ItemGroupEntry>();
			string sqlCommand = 
@"SELECT * FROM [ItemGroupEntry]";

			CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
						
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
			foreach (DataRow row in table.Rows)
			{
				ItemGroupEntry entity = new ItemGroupEntry();
				ItemGroupEntryPersistence.Populate(entity, connection, row);
				entities.Add(entity);
			}
			return entities;
		}

		/// <summary>
		/// Loads the entries of several groups in one query; an empty parent list returns an empty
		/// list without touching the database, which also avoids emitting an empty IN ().
		/// </summary>
		internal static List<ItemGroupEntry> ReadAll(ConnectionWrapper connection, List<ItemGroup> parents)
		{	
			List<ItemGroupEntry> entities = new List<ItemGroupEntry>();
			if (parents.Count > 0)
			{
				// For parents with IDs 3 and 7 the loop appends the first formatted value, then ",
				// " and the second, giving the text placed inside IN ( ).
				string idList = string.Empty;
				foreach (ItemGroup parent in parents)
				{
					if (idList.Length > 0) idList += ", ";
					idList += Formatter.FormatInteger(parent.ID);
				}

				string sqlCommand =
@"SELECT * FROM [ItemGroupEntry] WHERE ItemGroupID IN ({0})";

				sqlCommand = string.Format(sqlCommand, idList);
				CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
				DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

				foreach (DataRow row in table.Rows)
				{
					ItemGroupEntry entity = new ItemGroupEntry();
					ItemGroupEntryPersistence.Populate(entity, connection, row);
					entities.Add(entity);
				}
			}
			return entities;
		}

		/// <summary>
		/// Only the item's ID is copied into a new Item; its other fields are not loaded here.
		/// IsDirty is cleared last so the freshly loaded entity starts clean whatever the
		/// assignments above did.
		/// </summary>
		internal static void Populate(ItemGroupEntry entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.ItemGroupEntry.ID);
			entity.Item = new Item(Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.ItemGroupEntry.ItemID));
			entity.ItemGroupID = Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.ItemGroupEntry.ItemGroupID);
			entity.DateCreated = Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.ItemGroupEntry.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.ItemGroupEntry.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, TORSATRA.TALLETRA.SDK.Schema.ItemGroupEntry.DBRowVersion);

			entity.IsDirty = false;
		}

		/// <summary>
		/// A deletion mark wins even for an unsaved entity (ID 0, where Delete does nothing), then
		/// ID 0 means insert, and otherwise an update runs only when dirty; a clean existing entry
		/// returns true with no SQL.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, ItemGroupEntry entity)
		{
			bool success = true;
		
			if (success)
			{
				if (entity.MarkedForDeletion)
				{
					success &= ItemGroupEntryPersistence.Delete(connection, entity);
				}
				else
				{
					if (entity.ID == 0)
					{
						success &= ItemGroupEntryPersistence.Create(connection, entity);
					}
					else
					{
						if (entity.IsDirty)
						{
							success &= ItemGroupEntryPersistence.Update(connection,	entity);
						}
					}
				}
			}
			return success;
		}

		private static bool Delete(ConnectionWrapper connection, ItemGroupEntry entity)
		{
			bool success = true;
			int rowsAffected = 0;

			// An entity never inserted has no row to remove, so this returns success without SQL
			// or a log entry.
			if (entity.ID != 0)
			{
				string sqlCommand = "DELETE FROM [ItemGroupEntry] WHERE ID = @id";

				CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				
				success &= Sql.Execute(command, out rowsAffected);

				if (success) // add a record to the DatabaseUpdateLog to mark this row as deleted
				{
					sqlCommand = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('ItemGroupEntry', @id, 1)";
					command = Sql.CreateCommand(sqlCommand, connection);
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					
					success &= Sql.Execute(command, out rowsAffected);
				}
			}
			return success;
		}

		private static bool Create(ConnectionWrapper connection, ItemGroupEntry entity)
		{
			bool success = true;
			string sqlCommand = 
				"INSERT INTO [ItemGroupEntry] (" +
				"ItemID, " +
				"ItemGroupID, " +
				"LastUpdated, " +
				"DateCreated) VALUES" +
				"(	" +
				"@itemID, " +
				"@itemGroupID, " +
				"getdate(), " +
				"getdate()) " +
				"SELECT	@@IDENTITY";

			CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
			AddParameters(command, entity);
			int primaryKey = 0;
			
			success &= Sql.ExecuteInsert(command, out primaryKey);
			entity.ID = primaryKey;
			entity.IsDirty = false;

			return success;
		}

		private static bool Update(ConnectionWrapper connection, ItemGroupEntry entity)
		{
			bool success = true;
			int rowsAffected = 0;

			string sqlCommand =
				"UPDATE [ItemGroupEntry]" +
				"	SET	ItemID = @itemID, " +
						"ItemGroupID = @itemGroupID, " +
						"LastUpdated = getdate()" +
				"WHERE ID = @id";

			CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
			AddParameters(command, entity);
			// @id is added here rather than in AddParameters because the insert has no ID
			// parameter.
			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			
			success &= Sql.Execute(command, out rowsAffected);
			
			// rowsAffected is not checked, so an update matching no row still reports
			// success.
			if (success)
				entity.IsDirty = false;
		
			return success;
		}

		/// <summary>
		/// entity.Item is dereferenced for its ID, so it must not be null when saving.
		/// </summary>
		private static void AddParameters(CommandWrapper command, ItemGroupEntry entity)
		{
			Sql.SetParameter(command, "@itemID", TORSATRA.TALLETRA.SDK.Schema.ItemGroupEntry.ItemID, entity.Item.ID);
			Sql.SetParameter(command, "@itemGroupID", TORSATRA.TALLETRA.SDK.Schema.ItemGroupEntry.ItemGroupID, entity.ItemGroupID);
		}
	}

}
