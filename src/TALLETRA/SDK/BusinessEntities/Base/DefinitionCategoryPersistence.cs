/*
 * Loads, lists and writes DefinitionCategory rows with parameterized SQL through the SqlDriver
 * helpers. Read and ReadAll build entities from query rows through Populate, which clears the
 * dirty flag once every column is copied. Save chooses one of Delete, Create or Update from the
 * entity's deletion mark, its ID and its dirty flag. The shared AddParameters binds the three
 * editable columns for both Create and Update. A successful delete also adds a row to
 * DatabaseUpdateLog, and both timestamps are set by the server with getdate() rather than taken
 * from the entity.
 */
#region Generated Persistence code for the DefinitionCategory entity

#pragma warning disable 1591

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
	internal static class DefinitionCategoryPersistence
	{
		/// <summary>
		/// With id 0 no query runs at all, and when no row matches, the entity is returned
		/// unpopulated rather than as null, so callers always get an object back.
		/// </summary>
		internal static DefinitionCategory Read(TORSATRA.SqlDriver.ConnectionWrapper connection, int id)
		{
			DefinitionCategory entity = new DefinitionCategory();
			if (id != 0)
			{
				string sql = "SELECT * FROM [DefinitionCategory] WHERE ID = @id";
				TORSATRA.SqlDriver.CommandWrapper command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
				command.AddParameter("@id", System.Data.SqlDbType.Int).Value = id;
				System.Data.DataRow row = TORSATRA.SqlDriver.Sql.GetSingleRow(TORSATRA.SqlDriver.Sql.ExecuteDataSet(command));
				if (row != null)
					Populate(entity, connection, row);
			}

            return entity;
		}

        /// <summary>
        /// Runs one query for the whole table and returns an empty list when it has no rows; no
        /// ORDER BY is given, so the list keeps whatever order the server returns.
        /// </summary>
        internal static System.Collections.Generic.List<DefinitionCategory> ReadAll(TORSATRA.SqlDriver.ConnectionWrapper connection)
        {
            System.Collections.Generic.List<DefinitionCategory> list = new System.Collections.Generic.List<DefinitionCategory>();

            string sql = "SELECT * FROM [DefinitionCategory]";
            TORSATRA.SqlDriver.CommandWrapper command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
            System.Data.DataTable table = TORSATRA.SqlDriver.Sql.GetSingleTable(TORSATRA.SqlDriver.Sql.ExecuteDataSet(command));

            foreach (System.Data.DataRow row in table.Rows)
            {
                DefinitionCategory entity = new DefinitionCategory();
                Populate(entity, connection, row);
                list.Add(entity);
            }

            return list;
        }

        /// <summary>
        /// Columns are looked up by the Schema constants, so a renamed column has to change there
        /// too; row must not be null.
        /// </summary>
        internal static void Populate(DefinitionCategory entity, TORSATRA.SqlDriver.ConnectionWrapper connection, System.Data.DataRow row)
		{
            TORSATRA.Framework.ArgumentValidation.CheckNull(row, "row");
						
			entity.ID = TORSATRA.SqlDriver.Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.DefinitionCategory.ID);
			entity.Category = TORSATRA.SqlDriver.Sql.ReadString(row, TORSATRA.TALLETRA.SDK.Schema.DefinitionCategory.Category);
			entity.CategoryType = TORSATRA.SqlDriver.Sql.ReadString(row, TORSATRA.TALLETRA.SDK.Schema.DefinitionCategory.CategoryType);
			entity.Description = TORSATRA.SqlDriver.Sql.ReadString(row, TORSATRA.TALLETRA.SDK.Schema.DefinitionCategory.Description);
			entity.DateCreated = TORSATRA.SqlDriver.Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.DefinitionCategory.DateCreated);
			entity.LastUpdated = TORSATRA.SqlDriver.Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.DefinitionCategory.LastUpdated);
			entity.DBRowVersion = TORSATRA.SqlDriver.Sql.ReadBinary(row, TORSATRA.TALLETRA.SDK.Schema.DefinitionCategory.DBRowVersion);
			// Cleared after every property has been assigned, so an entity fresh from the database
			// counts as unchanged and Save leaves it alone until something is edited.
			entity.IsDirty = false;
		}

		/// <summary>
		/// The order of checks matters: a deletion mark wins over everything, an ID of 0 means the
		/// row was never inserted, and only then is the dirty flag consulted. A clean entity with
		/// an ID and no deletion mark makes no database call, and true is returned.
		/// </summary>
		internal static bool Save(TORSATRA.SqlDriver.ConnectionWrapper connection, DefinitionCategory entity)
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
		/// An entity with ID 0 has no row, so nothing runs and true is returned. The log entry is
		/// written only after the DELETE succeeds, and rowsAffected is not consulted.
		/// </summary>
		private static bool Delete(TORSATRA.SqlDriver.ConnectionWrapper connection, DefinitionCategory entity)
		{
			bool result = true;

			int rowsAffected = 0;
			if (entity.ID != 0)
			{
				string sql = "DELETE FROM [DefinitionCategory] WHERE ID = @id";
				TORSATRA.SqlDriver.CommandWrapper command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
				command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;
				result &= TORSATRA.SqlDriver.Sql.Execute(command, out rowsAffected);
				
				// add a entry into the DatabaseUpdateLog
				if (result)
				{	
					// Records the deleted key with IsDeleteAction 1; the table name is fixed in
					// the SQL text while the key is a parameter.
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('DefinitionCategory', @id, 1)";
					command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
					command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;
					result &= TORSATRA.SqlDriver.Sql.Execute(command, out rowsAffected);
				}
			}

            return result;
		}

		private static bool Create(TORSATRA.SqlDriver.ConnectionWrapper connection, DefinitionCategory entity)
		{
			bool result = true;

			string sql = "INSERT INTO [DefinitionCategory] " + 
				"(Category, CategoryType, Description, LastUpdated, DateCreated) VALUES\t" + 
				"( @category, @categoryType, @description, getdate(), getdate()) " +
				"SELECT\t@@IDENTITY";
			TORSATRA.SqlDriver.CommandWrapper command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);
			int id = 0;
			result &= TORSATRA.SqlDriver.Sql.ExecuteInsert(command, out id);
			entity.ID = id;

			entity.IsDirty = false;
			return result;
		}
		
		private static bool Update(TORSATRA.SqlDriver.ConnectionWrapper connection, DefinitionCategory entity)
		{
			bool result = true;

			int rowsAffected = 0;
			// LastUpdated comes from the server clock, and DateCreated is left out so the inserted
			// creation time stays as it was.
			string sql = "UPDATE [DefinitionCategory]\tSET\t" +
		 		"Category = @category, CategoryType = @categoryType, Description = @description, LastUpdated = getdate()" +
				"WHERE ID = @id";
			TORSATRA.SqlDriver.CommandWrapper command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);			
			command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;
			result &= TORSATRA.SqlDriver.Sql.Execute(command, out rowsAffected);
			
			// The entity is marked clean only when Execute succeeded, so a failed update can be saved again.
			if (result)
				entity.IsDirty = false;
			return result;
		}
		
		private static void AddParameters(TORSATRA.SqlDriver.CommandWrapper command, DefinitionCategory entity)
		{			
            // add all of the parameters for the intrinsic properties of the entity
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@category", TORSATRA.TALLETRA.SDK.Schema.DefinitionCategory.Category, entity.Category);
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@categoryType", TORSATRA.TALLETRA.SDK.Schema.DefinitionCategory.CategoryType, entity.CategoryType);
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@description", TORSATRA.TALLETRA.SDK.Schema.DefinitionCategory.Description, entity.Description);
		}
	}

	#pragma warning restore 1591
}
#endregion
