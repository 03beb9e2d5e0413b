/*
 * Moves ItemPriceLevel objects to and from the [ItemPriceLevel] table over a connection the caller
 * supplies. Read and ReadAll run SELECTs and pass each row to Populate, which copies the columns
 * through the property setters and then clears IsDirty. Save picks one action per entity: Delete
 * when it is marked for deletion, Create when its ID is 0, Update when it is dirty, and otherwise
 * nothing. Delete also records the removal in DatabaseUpdateLog, and Create and Update bind the
 * editable columns through AddParameters.
 */
namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo 
{
	using System.Data;
	using System.Collections.Generic;
	using TORSATRA.Framework;
	using TORSATRA.SqlDriver;
	using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
	using TORSATRA.TALLETRA.SDK.Schema;
	using ItemPriceLevelSchema = TORSATRA.TALLETRA.SDK.Schema.ItemPriceLevel;

	/// <summary>
	/// Provides services for data persistence of the <see cref="ItemPriceLevel">ItemPriceLevel</see> class.
	/// </summary>
	internal static class ItemPriceLevelPersistence
	{
		//-------------------------------------------------------
		// Read
		//-------------------------------------------------------
		internal static ItemPriceLevel Read(ConnectionWrapper connection, int id)
		{
			// The entity exists before any query, so the caller always gets an object: for id 0,
			// or when no row matches, it keeps ID 0 and its defaults, and a later Save would
			// insert it.
			ItemPriceLevel entity = new ItemPriceLevel();
			
			if (id != 0)
			{
				string query = "SELECT * FROM [ItemPriceLevel] WHERE ID = @id";
				
				CommandWrapper command		= Sql.CreateCommand(query, connection);
				
				command.AddParameter("@id", SqlDbType.Int).Value	= id;
				
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
				if (row != null)
				{
					Populate(entity, connection, row);
				}
			}
			return entity;
		}
		
		internal static List<ItemPriceLevel> ReadAll(ConnectionWrapper connection)
		{
			List<ItemPriceLevel> entities = new List<ItemPriceLevel>();
			
			string query;
			query = "SELECT * FROM [ItemPriceLevel]";
				
			CommandWrapper command		= Sql.CreateCommand(query, connection);
			
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
			// Each row becomes a new entity; an empty table gives an empty list.
			foreach (DataRow row in table.Rows)
			{
				ItemPriceLevel entity = new ItemPriceLevel();
				
				Populate(entity, connection, row);
				entities.Add(entity);
			}
			return entities;
		}
		
		
		internal static void Populate(ItemPriceLevel entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");
			
			entity.ID					= Sql.ReadInt(row,ItemPriceLevelSchema.ID);
			entity.Code					= Sql.ReadString(row,ItemPriceLevelSchema.Code);
			entity.Description			= Sql.ReadString(row,ItemPriceLevelSchema.Description);
			entity.Discount				= Sql.ReadDouble(row,ItemPriceLevelSchema.Discount);
			entity.DateCreated			= Sql.ReadDateTime(row,ItemPriceLevelSchema.DateCreated);
			entity.LastUpdated			= Sql.ReadDateTime(row,ItemPriceLevelSchema.LastUpdated);
			entity.DBRowVersion			= Sql.ReadBinary(row,ItemPriceLevelSchema.DBRowVersion);
					
			// The setters above mark the entity dirty whenever a column differs from the default,
			// so the flag is cleared last to show the object matches its row.
			entity.IsDirty				= false;
		}
		
		//-------------------------------------------------------
		// Save
		//-------------------------------------------------------
		internal static bool Save(ConnectionWrapper connection, ItemPriceLevel entity)
		{
			bool success = true;
			
			if (success)
			{
				if (entity.MarkedForDeletion)
				{
					// Deletion is checked before ID, so a marked entity with ID 0 reaches Delete,
					// which skips the query for ID 0 and returns true.
					success &= ItemPriceLevelPersistence.Delete(connection, entity);
				}
				else if (entity.ID == 0)
				{
					success &= ItemPriceLevelPersistence.Create(connection, entity);
				}
				else if (entity.IsDirty)
				{
					// A loaded, unchanged entity falls through all three branches, and Save
					// returns true without touching the database.
					success &= ItemPriceLevelPersistence.Update(connection, entity);
				}
			}
			
			return success;
		}

		private static bool Delete(ConnectionWrapper connection, ItemPriceLevel entity)
		{
			bool success		= true;
			int	 rowsAffected	= 0;
			
			if (entity.ID != 0)
			{
				string query = "DELETE FROM [ItemPriceLevel] WHERE ID = @id";
				
				CommandWrapper command = Sql.CreateCommand(query, connection);
				
				command.AddParameter("@id", SqlDbType.Int).Value	= entity.ID;
				
				success &= Sql.Execute(command, out rowsAffected);
				
				// Save to DatabaseUpdateLog
				if (success)
				{
					// The log insert runs only after the delete succeeded, on the same connection,
					// and its result is folded into success.
					query = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('ItemPriceLevel', @id, 1)";

					command = Sql.CreateCommand(query, connection);			
					command.AddParameter("@id", SqlDbType.Int).Value	= entity.ID;
					
					success &= Sql.Execute(command, out rowsAffected);
				}
			}
									
			return success;
		}		

		private static bool Create(ConnectionWrapper connection, ItemPriceLevel entity)
		{
			bool success		= true;

			// The server fills LastUpdated and DateCreated with getdate(), and SELECT @@IDENTITY
			// hands the new key to ExecuteInsert; the entity's own dates and DBRowVersion are not
			// refreshed here.
			string query = "INSERT INTO [ItemPriceLevel] (Code, Description, Discount, LastUpdated, DateCreated) VALUES\t( @code, @description, @discount, getdate(), getdate()) SELECT\t@@IDENTITY";
			
			CommandWrapper command	= Sql.CreateCommand(query, connection);
			
			AddParameters(command, entity);
			
			int newID = 0;
			
			success &= Sql.ExecuteInsert(command, out newID);
			
			// A non-zero ID makes the next Save call Update instead of Create.
			entity.ID								= newID;
	
			// Cleared whatever ExecuteInsert returned.
			entity.IsDirty  = false;
			
			return success;
		}
		
		private static bool Update(ConnectionWrapper connection, ItemPriceLevel entity)
		{
			bool success		= true;
			int rowsAffected	= 0;
			
			// The row is matched on ID alone; DateCreated and DBRowVersion are not written, and
			// LastUpdated comes from the server.
			string query = "UPDATE [ItemPriceLevel]\tSET\tCode = @code, Description = @description, Discount = @discount, LastUpdated = getdate()WHERE ID = @id";
			
			CommandWrapper command	= Sql.CreateCommand(query, connection);
			
			AddParameters(command, entity);
			
			// @id is bound after AddParameters because only this WHERE clause needs it, not the
			// INSERT in Create.
			command.AddParameter("@id", SqlDbType.Int).Value			= entity.ID;
			
			success &= Sql.Execute(command, out rowsAffected);
			
			// IsDirty is cleared only when the update succeeded.
			if (success)
			{
				entity.IsDirty  = false;
			}
			
			return success;
		}
		
		private static void AddParameters(CommandWrapper command, ItemPriceLevel entity)
		{
			// Binds just the three editable columns, each paired with its schema column.
			Sql.SetParameter(command, "@code",			ItemPriceLevelSchema.Code,				entity.Code);
			Sql.SetParameter(command, "@description", 	ItemPriceLevelSchema.Description, 		entity.Description);
			Sql.SetParameter(command, "@discount", 		ItemPriceLevelSchema.Discount, 			entity.Discount);
		}
	}
}
