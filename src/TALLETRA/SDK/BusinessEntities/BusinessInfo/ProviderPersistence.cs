/*
 * Loads, lists and writes Provider rows together with the ContactInfo and CustomInfo records each
 * provider carries. Populate fills a provider from a query row and fetches Specialty, ContactInfo
 * and CustomInfo through their own persistence classes, while LaborRate gets only an object
 * holding its ID. Save writes the two child records before the provider, so their IDs are known
 * when AddParameters binds them. On deletion, the order reverses: the provider row goes first and
 * the children after. Delete, Create and Update follow the same single-row pattern as the other
 * persistence classes, and deletes are logged to DatabaseUpdateLog.
 */
#region Generated Persistence code for the Provider entity

using System.Data;
using System.Data.SqlClient;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.SqlDriver;

#pragma warning disable 1591

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	internal static class ProviderPersistence
	{
		/// <summary>
		/// With id 0 no query runs, and with no matching row the returned Provider is unpopulated
		/// rather than null.
		/// </summary>
		internal static Provider Read(TORSATRA.SqlDriver.ConnectionWrapper connection, int id)
		{
			Provider entity = new Provider();
			if (id != 0)
			{
				string sql = "SELECT * FROM [Provider] WHERE ID = @id";
				TORSATRA.SqlDriver.CommandWrapper command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
				command.AddParameter("@id", System.Data.SqlDbType.Int).Value = id;
				System.Data.DataRow row = TORSATRA.SqlDriver.Sql.GetSingleRow(TORSATRA.SqlDriver.Sql.ExecuteDataSet(command));
				if (row != null)
					Populate(entity, connection, row);
			}

            return entity;
		}

        /// <summary>
        /// Besides the single table query, Populate makes three nested Read calls for each row. For
        /// example, 10 providers mean the list query plus 30 child Read calls.
        /// </summary>
        internal static System.Collections.Generic.List<Provider> ReadAll(TORSATRA.SqlDriver.ConnectionWrapper connection)
        {
            System.Collections.Generic.List<Provider> list = new System.Collections.Generic.List<Provider>();

            string sql = "SELECT * FROM [Provider]";
            TORSATRA.SqlDriver.CommandWrapper command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
            System.Data.DataTable table = TORSATRA.SqlDriver.Sql.GetSingleTable(TORSATRA.SqlDriver.Sql.ExecuteDataSet(command));

            foreach (System.Data.DataRow row in table.Rows)
            {
                Provider entity = new Provider();
                Populate(entity, connection, row);
                list.Add(entity);
            }

            return list;
        }

        /// <summary>
        /// row must not be null; connection is needed because three properties are loaded from
        /// other tables while the row is copied.
        /// </summary>
        internal static void Populate(Provider entity, TORSATRA.SqlDriver.ConnectionWrapper connection, System.Data.DataRow row)
		{
            TORSATRA.Framework.ArgumentValidation.CheckNull(row, "row");
						
			entity.ID = TORSATRA.SqlDriver.Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.Provider.ID);
			entity.Code = TORSATRA.SqlDriver.Sql.ReadString(row, TORSATRA.TALLETRA.SDK.Schema.Provider.Code);
			entity.Name = TORSATRA.SqlDriver.Sql.ReadString(row, TORSATRA.TALLETRA.SDK.Schema.Provider.Name);
			entity.IsActive = TORSATRA.SqlDriver.Sql.ReadBoolean(row, TORSATRA.TALLETRA.SDK.Schema.Provider.IsActive);
			entity.Credentials = TORSATRA.SqlDriver.Sql.ReadString(row, TORSATRA.TALLETRA.SDK.Schema.Provider.Credentials);
			// The stored Specialty_DefID is handed to DefinitionPersistence.Read, so the Specialty
			// is fetched now, together with the provider.
			entity.Specialty = TORSATRA.TALLETRA.SDK.BusinessEntities.Base.DefinitionPersistence.Read(connection, TORSATRA.SqlDriver.Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.Provider.Specialty_DefID));
			// Only the ID is kept. No other LaborRate data is loaded, and Save never writes a
			// LaborRate back.
			entity.LaborRate = new LaborRate(TORSATRA.SqlDriver.Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.Provider.LaborRateID));
			entity.HourlyRate = TORSATRA.SqlDriver.Sql.ReadDecimal(row, TORSATRA.TALLETRA.SDK.Schema.Provider.HourlyRate);
			entity.HourlyCost = TORSATRA.SqlDriver.Sql.ReadDecimal(row, TORSATRA.TALLETRA.SDK.Schema.Provider.HourlyCost);
			// ContactInfo and CustomInfo are read in full here, and Save later saves or deletes
			// them along with the provider.
			entity.ContactInfo = TORSATRA.TALLETRA.SDK.BusinessEntities.Base.ContactInfoPersistence.Read(connection, TORSATRA.SqlDriver.Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.Provider.ContactInfoID));
			entity.CustomInfo = TORSATRA.TALLETRA.SDK.BusinessEntities.Base.CustomInfoPersistence.Read(connection, TORSATRA.SqlDriver.Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.Provider.CustomInfoID));
			entity.Picture = TORSATRA.SqlDriver.Sql.ReadImage(row, TORSATRA.TALLETRA.SDK.Schema.Provider.Picture);
			entity.Icon = TORSATRA.SqlDriver.Sql.ReadImage(row, TORSATRA.TALLETRA.SDK.Schema.Provider.Icon);
			entity.Notes = TORSATRA.SqlDriver.Sql.ReadString(row, TORSATRA.TALLETRA.SDK.Schema.Provider.Notes);
			entity.DateCreated = TORSATRA.SqlDriver.Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.Provider.DateCreated);
			entity.LastUpdated = TORSATRA.SqlDriver.Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.Provider.LastUpdated);
			entity.DBRowVersion = TORSATRA.SqlDriver.Sql.ReadBinary(row, TORSATRA.TALLETRA.SDK.Schema.Provider.DBRowVersion);
			// Cleared after all assignments, the child objects included, so a freshly loaded
			// provider counts as unchanged.
			entity.IsDirty = false;
		}

		/// <summary>
		/// A failed child save leaves result false. That skips the provider's own write and the
		/// child deletions, and false is returned.
		/// </summary>
		internal static bool Save(TORSATRA.SqlDriver.ConnectionWrapper connection, Provider entity)
		{
			bool result = true;

			// save any of this entity's properties that are entities themselves & are
			// still loaded
			if (!entity.MarkedForDeletion)
			{
				// The child's dirty flag is folded in before the child is saved, so the provider's
				// flag reflects the child's state from before its save. A changed child therefore
				// forces an Update of the provider. For example, if ContactInfo gets a new ID on
				// save, the ContactInfoID column is rewritten with it.
				entity.IsDirty |= entity.ContactInfo.IsDirty;
				result &= TORSATRA.TALLETRA.SDK.BusinessEntities.Base.ContactInfoPersistence.Save(connection, entity.ContactInfo);
			}
			if (!entity.MarkedForDeletion)
			{
				entity.IsDirty |= entity.CustomInfo.IsDirty;
				result &= TORSATRA.TALLETRA.SDK.BusinessEntities.Base.CustomInfoPersistence.Save(connection, entity.CustomInfo);
			}

			// set the entity's fields collection to the proper values
			if (result)
			{
				// Runs after the children are saved, so AddParameters sees their final IDs; when
				// deleting, this removes the provider row before its children.
				if (entity.MarkedForDeletion)
					result &= Delete(connection, entity);
				else if (entity.ID == 0)
					result &= Create(connection, entity);
				else if (entity.IsDirty)
					result &= Update(connection, entity);
			}
			
			// Children are removed only after the provider row is gone, since that row holds their
			// IDs. They are marked for deletion here, so the caller need not mark them.
			if (result && entity.MarkedForDeletion)
			{
				entity.ContactInfo.MarkedForDeletion = true;
				result &= TORSATRA.TALLETRA.SDK.BusinessEntities.Base.ContactInfoPersistence.Save(connection, entity.ContactInfo);
			}
			if (result && entity.MarkedForDeletion)
			{
				entity.CustomInfo.MarkedForDeletion = true;
				result &= TORSATRA.TALLETRA.SDK.BusinessEntities.Base.CustomInfoPersistence.Save(connection, entity.CustomInfo);
			}

			return result;
		}

		/// <summary>
		/// ID 0 means nothing was ever stored, so nothing runs and true is returned; the log row is
		/// added only after the delete succeeds.
		/// </summary>
		private static bool Delete(TORSATRA.SqlDriver.ConnectionWrapper connection, Provider entity)
		{
			bool result = true;

			int rowsAffected = 0;
			if (entity.ID != 0)
			{
				string sql = "DELETE FROM [Provider] WHERE ID = @id";
				TORSATRA.SqlDriver.CommandWrapper command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
				command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;
				result &= TORSATRA.SqlDriver.Sql.Execute(command, out rowsAffected);
				
				// add a entry into the DatabaseUpdateLog
				if (result)
				{	
					// Records the deleted provider key, with the table name fixed in the SQL text
					// and the key bound as a parameter.
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('Provider', @id, 1)";
					command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
					command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;
					result &= TORSATRA.SqlDriver.Sql.Execute(command, out rowsAffected);
				}
			}

            return result;
		}

		private static bool Create(TORSATRA.SqlDriver.ConnectionWrapper connection, Provider entity)
		{
			bool result = true;

			string sql = "INSERT INTO [Provider] " + 
				"(Code, Name, IsActive, Credentials, Specialty_DefID, LaborRateID, HourlyRate, HourlyCost, ContactInfoID, CustomInfoID, Picture, Icon, Notes, LastUpdated, DateCreated) VALUES\t" + 
				"( @code, @name, @isActive, @credentials, @specialty_DefID, @laborRateID, @hourlyRate, @hourlyCost, @contactInfoID, @customInfoID, @picture, @icon, @notes, getdate(), getdate()) " +
				"SELECT\t@@IDENTITY";
			TORSATRA.SqlDriver.CommandWrapper command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);
			int id = 0;
			result &= TORSATRA.SqlDriver.Sql.ExecuteInsert(command, out id);
			entity.ID = id;

			entity.IsDirty = false;
			return result;
		}
		
		private static bool Update(TORSATRA.SqlDriver.ConnectionWrapper connection, Provider entity)
		{
			bool result = true;

			int rowsAffected = 0;
			// Sets the same columns as Create except DateCreated, which keeps its inserted value;
			// LastUpdated comes from the server clock.
			string sql = "UPDATE [Provider]\tSET\t" +
		 		"Code = @code, Name = @name, IsActive = @isActive, Credentials = @credentials, Specialty_DefID = @specialty_DefID, LaborRateID = @laborRateID, HourlyRate = @hourlyRate, HourlyCost = @hourlyCost, ContactInfoID = @contactInfoID, CustomInfoID = @customInfoID, Picture = @picture, Icon = @icon, Notes = @notes, LastUpdated = getdate()" +
				"WHERE ID = @id";
			TORSATRA.SqlDriver.CommandWrapper command = TORSATRA.SqlDriver.Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);			
			command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;
			result &= TORSATRA.SqlDriver.Sql.Execute(command, out rowsAffected);
			
			// When Execute reports failure, the dirty flag stays set, so the next Save tries the
			// update again.
			if (result)
				entity.IsDirty = false;
			return result;
		}
		
		/// <summary>
		/// Specialty, LaborRate, ContactInfo and CustomInfo are dereferenced here, so all four must
		/// be non-null when Create or Update runs. Only their IDs are stored in the provider row,
		/// not their contents.
		/// </summary>
		private static void AddParameters(TORSATRA.SqlDriver.CommandWrapper command, Provider entity)
		{			
            // add all of the parameters for the intrinsic properties of the entity
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@code", TORSATRA.TALLETRA.SDK.Schema.Provider.Code, entity.Code);
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@name", TORSATRA.TALLETRA.SDK.Schema.Provider.Name, entity.Name);
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@isActive", TORSATRA.TALLETRA.SDK.Schema.Provider.IsActive, entity.IsActive);
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@credentials", TORSATRA.TALLETRA.SDK.Schema.Provider.Credentials, entity.Credentials);
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@specialty_DefID", TORSATRA.TALLETRA.SDK.Schema.Provider.Specialty_DefID, entity.Specialty.ID);
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@laborRateID", TORSATRA.TALLETRA.SDK.Schema.Provider.LaborRateID, entity.LaborRate.ID);
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@hourlyRate", TORSATRA.TALLETRA.SDK.Schema.Provider.HourlyRate, entity.HourlyRate);
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@hourlyCost", TORSATRA.TALLETRA.SDK.Schema.Provider.HourlyCost, entity.HourlyCost);
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@contactInfoID", TORSATRA.TALLETRA.SDK.Schema.Provider.ContactInfoID, entity.ContactInfo.ID);
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@customInfoID", TORSATRA.TALLETRA.SDK.Schema.Provider.CustomInfoID, entity.CustomInfo.ID);
			// Picture and Icon are bound like every other field, so the image data is sent again
			// on each Update.
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@picture", TORSATRA.TALLETRA.SDK.Schema.Provider.Picture, entity.Picture);
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@icon", TORSATRA.TALLETRA.SDK.Schema.Provider.Icon, entity.Icon);
			TORSATRA.SqlDriver.Sql.SetParameter(command, "@notes", TORSATRA.TALLETRA.SDK.Schema.Provider.Notes, entity.Notes);
		}
	}

	#pragma warning restore 1591
}
#endregion
