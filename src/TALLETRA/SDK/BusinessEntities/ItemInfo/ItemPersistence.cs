/*
 * Maps Item objects to and from the Item table using the Sql helper on a caller-supplied
 * connection, and keeps each item's CustomInfo record in step with it. Populate fills every
 * column, loading the item type through DefinitionPersistence.Read and the custom info through
 * CustomInfoPersistence.Read on the same connection, while the category is only a new ItemCategory
 * holding its ID. Save orders the work around the CustomInfo row: it is saved before an item
 * insert or update, and deleted only after the item row is gone. Create and Update share
 * AddParameters, and deletions are logged in DatabaseUpdateLog.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TORSATRA.SqlDriver;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo
{
	internal static class ItemPersistence
	{
		/// <summary>
		/// ID 0 returns a new Item without querying; a missing row also returns the item as
		/// constructed, with no error.
		/// </summary>
		internal static Item Read(ConnectionWrapper connection, int id)
		{
			Item entity = new Item();
			if (id != 0)
			{
				string sqlCommand = 
@"SELECT * FROM [Item] WHERE ID = @id";

				CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);

				command.AddParameter("@id", SqlDbType.Int).Value = id;
				DataSet dataset = Sql.ExecuteDataSet(command);
				DataRow row = Sql.GetSingleRow(dataset);
				if (row != null)
				{
					ItemPersistence.Populate(entity, connection, row);
				}
			}
			return entity;
		}

		/// <summary>
		/// Populate calls two further Read methods for every row, so loading N items makes those
		/// two calls N times on top of this query.
		/// </summary>
		internal static List<Item> ReadAll(ConnectionWrapper connection)
		{	
			List<Item> entities = new List<Item>();
			string sqlCommand = 
@"SELECT * FROM [Item]";

			CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
						
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
			foreach (DataRow row in table.Rows)
			{
				Item entity = new Item();
				ItemPersistence.Populate(entity, connection, row);
				entities.Add(entity);
			}
			return entities;
		}

		/// <summary>
		/// The category, unlike the item type and custom info, is not fetched: only its ID is kept.
		/// IsDirty is cleared at the end so a freshly loaded item starts clean.
		/// </summary>
		internal static void Populate(Item entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.Item.ID);
			entity.Code = Sql.ReadString(row, TORSATRA.TALLETRA.SDK.Schema.Item.Code);
			entity.IsActive = Sql.ReadBoolean(row, TORSATRA.TALLETRA.SDK.Schema.Item.IsActive);
			entity.Description = Sql.ReadString(row, TORSATRA.TALLETRA.SDK.Schema.Item.Description);
			entity.ShortDescription = Sql.ReadString(row, TORSATRA.TALLETRA.SDK.Schema.Item.ShortDescription);
			entity.ItemType = DefinitionPersistence.Read(connection, Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.Item.ItemType_DefID));
			entity.ElapsedTime = Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.Item.ElapsedTime);
			entity.ItemCategory = new ItemCategory(Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.Item.ItemCategoryID));
			entity.UseProviderRate = Sql.ReadBoolean(row, TORSATRA.TALLETRA.SDK.Schema.Item.UseProviderRate);
			entity.UnitPrice = Sql.ReadDecimal(row, TORSATRA.TALLETRA.SDK.Schema.Item.UnitPrice);
			entity.UnitCost = Sql.ReadDecimal(row, TORSATRA.TALLETRA.SDK.Schema.Item.UnitCost);
			entity.Quantity = Sql.ReadDouble(row, TORSATRA.TALLETRA.SDK.Schema.Item.Quantity);
			entity.ReorderPoint = Sql.ReadDouble(row, TORSATRA.TALLETRA.SDK.Schema.Item.ReorderPoint);
			entity.RestockLevel = Sql.ReadDouble(row, TORSATRA.TALLETRA.SDK.Schema.Item.RestockLevel);
			entity.IsTaxable = Sql.ReadBoolean(row, TORSATRA.TALLETRA.SDK.Schema.Item.IsTaxable);
			entity.IsCommisionItem = Sql.ReadBoolean(row, TORSATRA.TALLETRA.SDK.Schema.Item.IsCommisionItem);
			entity.CustomInfo = CustomInfoPersistence.Read(connection, Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.Item.CustomInfoID));
			entity.Notes = Sql.ReadString(row, TORSATRA.TALLETRA.SDK.Schema.Item.Notes);
			entity.DateCreated = Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.Item.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.Item.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, TORSATRA.TALLETRA.SDK.Schema.Item.DBRowVersion);

			entity.IsDirty = false;
		}

		/// <summary>
		/// For a new item (ID 0) the sequence is: save CustomInfo, then Create, so the item row is
		/// written with whatever CustomInfo.ID holds after that save; for an existing clean item
		/// whose CustomInfo is dirty, the flag merge below makes Update run.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, Item entity)
		{
			bool success = true;
		
            if (!entity.MarkedForDeletion) // don't save the custom info if the item is being deleted
            {
                // Read before CustomInfoPersistence.Save runs, so a CustomInfo change forces the
                // item row to be updated as well.
                entity.IsDirty |= entity.CustomInfo.IsDirty;
                success &= CustomInfoPersistence.Save(connection, entity.CustomInfo);
            }

            // A failed CustomInfo save stops here, so no item row is inserted, updated or deleted.
            if (success)
			{
				if (entity.MarkedForDeletion)
				{
					success &= ItemPersistence.Delete(connection, entity);
				}
				else
				{
					if (entity.ID == 0)
					{
						success &= ItemPersistence.Create(connection, entity);
					}
					else
					{
						if (entity.IsDirty)
						{
							success &= ItemPersistence.Update(connection,	entity);
						}
					}
				}
				
			}

            // mark the CustomInfo for deletion if the Item is deleted. do this after deleting the Item otherwise
            // the FK constraint will be violated
            if (success && entity.MarkedForDeletion)
            {
                entity.CustomInfo.MarkedForDeletion = true;
                success &= CustomInfoPersistence.Save(connection, entity.CustomInfo);
            }
            return success;
		}

		/// <summary>
		/// The log insert runs only after the delete statement succeeds, and its result is folded
		/// in, so a failed log write makes Delete, and therefore Save, report false.
		/// </summary>
		private static bool Delete(ConnectionWrapper connection, Item entity)
		{
			bool success = true;
			int rowsAffected = 0;

			// Nothing is deleted for an unsaved item, and success is returned, so Save still goes
			// on to mark its CustomInfo for deletion and save it.
			if (entity.ID != 0)
			{
				string sqlCommand = "DELETE FROM [Item] WHERE ID = @id";

				CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				
				success &= Sql.Execute(command, out rowsAffected);

				if (success) // add a record to the DatabaseUpdateLog to mark this row as deleted
				{
					sqlCommand = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('Item', @id, 1)";
					command = Sql.CreateCommand(sqlCommand, connection);
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					
					success &= Sql.Execute(command, out rowsAffected);
				}
			}
			return success;
		}

		private static bool Create(ConnectionWrapper connection, Item entity)
		{
			bool success = true;
			string sqlCommand = 
				"INSERT INTO [Item] (" +
				"Code, " +
				"IsActive, " +
				"Description, " +
				"ShortDescription, " +
				"ItemType_DefID, " +
				"ElapsedTime, " +
				"ItemCategoryID, " +
				"UseProviderRate, " +
				"UnitPrice, " +
				"UnitCost, " +
				"Quantity, " +
				"ReorderPoint, " +
				"RestockLevel, " +
				"IsTaxable, " +
				"IsCommisionItem, " +
				"CustomInfoID, " +
				"Notes, " +
				"LastUpdated, " +
				"DateCreated) VALUES" +
				"(	" +
				"@code, " +
				"@isActive, " +
				"@description, " +
				"@shortDescription, " +
				"@itemType_DefID, " +
				"@elapsedTime, " +
				"@itemCategoryID, " +
				"@useProviderRate, " +
				"@unitPrice, " +
				"@unitCost, " +
				"@quantity, " +
				"@reorderPoint, " +
				"@restockLevel, " +
				"@isTaxable, " +
				"@isCommisionItem, " +
				"@customInfoID, " +
				"@notes, " +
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

		/// <summary>
		/// Every column is rewritten, not just the changed ones, and LastUpdated is set by the
		/// server.
		/// </summary>
		private static bool Update(ConnectionWrapper connection, Item entity)
		{
			bool success = true;
			int rowsAffected = 0;

			string sqlCommand =
				"UPDATE [Item]" +
				"	SET	Code = @code, " +
						"IsActive = @isActive, " +
						"Description = @description, " +
						"ShortDescription = @shortDescription, " +
						"ItemType_DefID = @itemType_DefID, " +
						"ElapsedTime = @elapsedTime, " +
						"ItemCategoryID = @itemCategoryID, " +
						"UseProviderRate = @useProviderRate, " +
						"UnitPrice = @unitPrice, " +
						"UnitCost = @unitCost, " +
						"Quantity = @quantity, " +
						"ReorderPoint = @reorderPoint, " +
						"RestockLevel = @restockLevel, " +
						"IsTaxable = @isTaxable, " +
						"IsCommisionItem = @isCommisionItem, " +
						"CustomInfoID = @customInfoID, " +
						"Notes = @notes, " +
						"LastUpdated = getdate()" +
				"WHERE ID = @id";

			CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
			AddParameters(command, entity);
			// @id is the only parameter outside AddParameters, since the insert lets the database
			// generate the key.
			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			
			success &= Sql.Execute(command, out rowsAffected);
			
			// Cleared only when the update succeeded.
			if (success)
				entity.IsDirty = false;
		
			return success;
		}

		/// <summary>
		/// Shared by Create and Update, so a column added to both statements needs its parameter
		/// here once. ItemType, ItemCategory and CustomInfo are dereferenced for their IDs and must
		/// be non-null when saving.
		/// </summary>
		private static void AddParameters(CommandWrapper command, Item entity)
		{
			Sql.SetParameter(command, "@code", TORSATRA.TALLETRA.SDK.Schema.Item.Code, entity.Code);
			Sql.SetParameter(command, "@isActive", TORSATRA.TALLETRA.SDK.Schema.Item.IsActive, entity.IsActive);
			Sql.SetParameter(command, "@description", TORSATRA.TALLETRA.SDK.Schema.Item.Description, entity.Description);
			Sql.SetParameter(command, "@shortDescription", TORSATRA.TALLETRA.SDK.Schema.Item.ShortDescription, entity.ShortDescription);
			Sql.SetParameter(command, "@itemType_DefID", TORSATRA.TALLETRA.SDK.Schema.Item.ItemType_DefID, entity.ItemType.ID);
			Sql.SetParameter(command, "@elapsedTime", TORSATRA.TALLETRA.SDK.Schema.Item.ElapsedTime, entity.ElapsedTime);
			Sql.SetParameter(command, "@itemCategoryID", TORSATRA.TALLETRA.SDK.Schema.Item.ItemCategoryID, entity.ItemCategory.ID);
			Sql.SetParameter(command, "@useProviderRate", TORSATRA.TALLETRA.SDK.Schema.Item.UseProviderRate, entity.UseProviderRate);
			Sql.SetParameter(command, "@unitPrice", TORSATRA.TALLETRA.SDK.Schema.Item.UnitPrice, entity.UnitPrice);
			Sql.SetParameter(command, "@unitCost", TORSATRA.TALLETRA.SDK.Schema.Item.UnitCost, entity.UnitCost);
			Sql.SetParameter(command, "@quantity", TORSATRA.TALLETRA.SDK.Schema.Item.Quantity, entity.Quantity);
			Sql.SetParameter(command, "@reorderPoint", TORSATRA.TALLETRA.SDK.Schema.Item.ReorderPoint, entity.ReorderPoint);
			Sql.SetParameter(command, "@restockLevel", TORSATRA.TALLETRA.SDK.Schema.Item.RestockLevel, entity.RestockLevel);
			Sql.SetParameter(command, "@isTaxable", TORSATRA.TALLETRA.SDK.Schema.Item.IsTaxable, entity.IsTaxable);
			Sql.SetParameter(command, "@isCommisionItem", TORSATRA.TALLETRA.SDK.Schema.Item.IsCommisionItem, entity.IsCommisionItem);
			Sql.SetParameter(command, "@customInfoID", TORSATRA.TALLETRA.SDK.Schema.Item.CustomInfoID, entity.CustomInfo.ID);
			Sql.SetParameter(command, "@notes", TORSATRA.TALLETRA.SDK.Schema.Item.Notes, entity.Notes);
		}
	}

}
