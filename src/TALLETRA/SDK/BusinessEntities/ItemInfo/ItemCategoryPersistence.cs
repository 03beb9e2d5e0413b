/*
 * Loads, lists and writes ItemCategory rows with parameterized SQL through the SqlDriver helpers.
 * Read and ReadAll turn query rows into entities through Populate, and Save sends an entity to
 * Delete, Create or Update according to its deletion mark, ID and dirty flag. AddParameters binds
 * IsActive, Code and Description for both the insert and the update. The server sets the
 * timestamps with getdate(), and each successful delete is logged in DatabaseUpdateLog.
 */
#region Generated Persistence code for the ItemCategory entity

#pragma warning disable 1591

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo
{
	internal static class ItemCategoryPersistence
	{
		/// <summary>
		/// An id of 0 skips the query, and a missing row yields an unpopulated entity instead of
		/// null.
		/// </summary>
		internal static ItemCategory Read(TORSATRA.SqlDriver.ConnectionWrapper connection, int id)
		{
			ItemCategory entity = new ItemCategory();
			if (id != 0)
			{
				string sql = "SELECT * FROM [ItemCategory] WHERE ID = @id";
				TORSATRA.SqlDriver.CommandWrapper command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
				command.AddParameter("@id", System.Data.SqlDbType.Int).Value = id;
				System.Data.DataRow row = TORSATRA.SqlDriver.Sql.GetSingleRow(TORSATRA.SqlDriver.Sql.ExecuteDataSet(command));
				if (row != null)
					Populate(entity, connection, row);
			}

            return entity;
		}

        /// <summary>
        /// A table with no rows gives an empty list. Row order is whatever the server returns,
        /// since the query has no ORDER BY.
        /// </summary>
        internal static System.Collections.Generic.List<ItemCategory> ReadAll(TORSATRA.SqlDriver.ConnectionWrapper connection)
        {
            System.Collections.Generic.List<ItemCategory> list = new System.Collections.Generic.List<ItemCategory>();

            string sql = "SELECT * FROM [ItemCategory]";
            TORSATRA.SqlDriver.CommandWrapper command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
            System.Data.DataTable table = TORSATRA.SqlDriver.Sql.GetSingleTable(TORSATRA.SqlDriver.Sql.ExecuteDataSet(command));

            foreach (System.Data.DataRow row in table.Rows)
            {
                ItemCategory entity = new ItemCategory();
                Populate(entity, connection, row);
                list.Add(entity);
            }

            return list;
        }

        /// <summary>
        /// row must not be null. Each column is found by its Schema constant, so column renames
        /// must be made there as well.
        /// </summary>
        internal static void Populate(ItemCategory entity, TORSATRA.SqlDriver.ConnectionWrapper connection, System.Data.DataRow row)
		{
            TORSATRA.Framework.ArgumentValidation.CheckNull(row, "row");
						
			entity.ID = TORSATRA.SqlDriver.Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.ItemCategory.ID);
			entity.IsActive = TORSATRA.SqlDriver.Sql.ReadBoolean(row, TORSATRA.TALLETRA.SDK.Schema.ItemCategory.IsActive);
			entity.Code = TORSATRA.SqlDriver.Sql.ReadString(row, TORSATRA.TALLETRA.SDK.Schema.ItemCategory.Code);
			entity.Description = TORSATRA.SqlDriver.Sql.ReadString(row, TORSATRA.TALLETRA.SDK.Schema.ItemCategory.Description);
			entity.DateCreated = TORSATRA.SqlDriver.Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.ItemCategory.DateCreated);
			entity.LastUpdated = TORSATRA.SqlDriver.Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.ItemCategory.LastUpdated);
			entity.DBRowVersion = TORSATRA.SqlDriver.Sql.ReadBinary(row, TORSATRA.TALLETRA.SDK.Schema.ItemCategory.DBRowVersion);
			// Reset after the copy so a loaded entity counts as unchanged and Save issues no
			// statement for it.
			entity.IsDirty = false;
		}

		/// <summary>
		/// A deletion mark is checked first and takes precedence. ID 0 then means insert, and a
		/// dirty flag means update; with none of these, nothing runs and true is returned.
		/// </summary>
		internal static bool Save(TORSATRA.SqlDriver.ConnectionWrapper connection, ItemCategory entity)
		{
			bool result = true;

			// set the entity's fields collection to the proper values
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

		/// <summary>
		/// Nothing happens for ID 0, because no row exists yet. The log entry depends on the DELETE
		/// succeeding.
		/// </summary>
		private static bool Delete(TORSATRA.SqlDriver.ConnectionWrapper connection, ItemCategory entity)
		{
			bool result = true;

			int rowsAffected = 0;
			if (entity.ID != 0)
			{
				string sql = "DELETE FROM [ItemCategory] WHERE ID = @id";
				TORSATRA.SqlDriver.CommandWrapper command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
				command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;
				result &= TORSATRA.SqlDriver.Sql.Execute(command, out rowsAffected);
				
				// add a entry into the DatabaseUpdateLog
				if (result)
				{	
					// Adds the removed key to DatabaseUpdateLog with IsDeleteAction set to 1.
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('ItemCategory', @id, 1)";
					command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
					command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;
					result &= TORSATRA.SqlDriver.Sql.Execute(command, out rowsAffected);
				}
			}

            return result;
		}

		private static bool Create(TORSATRA.SqlDriver.ConnectionWrapper connection, ItemCategory entity)
		{
			bool result = true;

			string sql = "INSERT INTO [ItemCategory] " + 
				"(IsActive, Code, Description, LastUpdated, DateCreated) VALUES\t" + 
				"( @isActive, @code, @description, getdate(), getdate()) " +
				"SELECT\t@@IDENTITY";
			TORSATRA.SqlDriver.CommandWrapper command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);
			int id = 0;
			result &= TORSATRA.SqlDriver.Sql.ExecuteInsert(command, out id);
			entity.ID = id;

			entity.IsDirty = false;
			return result;
		}
		
		private static bool Update(TORSATRA.SqlDriver.ConnectionWrapper connection, ItemCategory entity)
		{
			bool result = true;

			int rowsAffected = 0;
			// DateCreated is not in the SET list, so only LastUpdated changes timestamp on an
			// update, taken from the server clock.
			string sql = "UPDATE [ItemCategory]\tSET\t" +
		 		"IsActive = @isActive, Code = @code, Description = @description, LastUpdated = getdate()" +
				"WHERE ID = @id";
			TORSATRA.SqlDriver.CommandWrapper command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);			
			command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;
			result &= TORSATRA.SqlDriver.Sql.Execute(command, out rowsAffected);
			
			// A failed Execute leaves the entity dirty, so a later Save retries the update.
			if (result)
				entity.IsDirty = false;
			return result;
		}
		
		/// <summary>
		/// The parameter names must match the placeholders in both the INSERT and the UPDATE text,
		/// since both statements use this method.
		/// </summary>
		private static void AddParameters(TORSATRA.SqlDriver.CommandWrapper command, ItemCategory entity)
		{			
            // add all of the parameters for the intrinsic properties of the entity
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@isActive", TORSATRA.TALLETRA.SDK.Schema.ItemCategory.IsActive, entity.IsActive);
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@code", TORSATRA.TALLETRA.SDK.Schema.ItemCategory.Code, entity.Code);
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@description", TORSATRA.TALLETRA.SDK.Schema.ItemCategory.Description, entity.Description);
		}
	}

	#pragma warning restore 1591
}
#endregion
