/*
 * Moves AppointmentTemplateOwner rows between the database and entity objects through the
 * ConnectionWrapper passed to each method. The read methods run a SELECT and hand each row to
 * Populate. Populate copies the columns, wraps the provider, group and resource IDs in new objects
 * holding only an ID, and loads ResourceType and Specialty through DefinitionPersistence on the
 * same connection. Save picks one action per entity: delete when marked for deletion, insert when
 * ID is 0, update when dirty, otherwise nothing. Create and Update share AddParameters, so both
 * SQL texts must keep the same parameter names.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using Resource = TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo.Resource;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
	#region AppointmentTemplateOwnerPersistence class

	internal static class AppointmentTemplateOwnerPersistence
	{
		#region Read methods

		/// <summary>
		/// An ID of 0 skips the query, and an ID with no matching row leaves the entity
		/// unpopulated. Both cases return a fresh entity rather than null.
		/// </summary>
		internal static AppointmentTemplateOwner Read(ConnectionWrapper connection, int id)
		{
			AppointmentTemplateOwner entity = new AppointmentTemplateOwner();

			if (id != 0)
			{
				string sql;
				CommandWrapper cmd;
			
				sql = "SELECT * FROM [AppointmentTemplateOwner] WHERE ID = @id";
				cmd = Sql.CreateCommand(sql, connection);
				cmd.AddParameter("@id", SqlDbType.Int).Value = id;

				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(cmd));

				if(row != null)
				{
					Populate(entity, connection, row);
				}
			}

			return entity;
		}

		internal static List<AppointmentTemplateOwner> ReadAll(ConnectionWrapper connection)
		{
			List<AppointmentTemplateOwner> entities = new List<AppointmentTemplateOwner>();

			string sql;
			CommandWrapper cmd;
			
			sql = "SELECT * FROM [AppointmentTemplateOwner]";
			
			cmd = Sql.CreateCommand(sql, connection);

			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(cmd));

			foreach (DataRow row in table.Rows)
			{
				AppointmentTemplateOwner entity = new AppointmentTemplateOwner();
				Populate(entity, connection, row);
				entities.Add(entity);
			}

			return entities;
		}

		/// <summary>
		/// Loads the owners of several templates in one query. With no parents nothing is run,
		/// which keeps an empty IN () out of the SQL; parents itself must not be null, since Count
		/// is read first.
		/// </summary>
		internal static List<AppointmentTemplateOwner> ReadAll(ConnectionWrapper connection, List<AppointmentTemplate> parents)
		{
			List<AppointmentTemplateOwner> entities = new List<AppointmentTemplateOwner>();

			if (parents.Count > 0)
			{
				string idList = string.Empty;

				// Builds the IN list from each parent's ID as formatted by
				// Formatter.FormatInteger. For parents with IDs 4 and 9 the loop appends the
				// formatted 4, then ", ", then the formatted 9.
				foreach (AppointmentTemplate parent in parents)
				{
					if (idList.Length > 0)
					{
						idList += ", ";
					}

					idList += Formatter.FormatInteger(parent.ID);
				}

				string sql;
				CommandWrapper cmd;
			
				sql = string.Format("SELECT * FROM [AppointmentTemplateOwner] WHERE AppointmentTemplateID IN ({0})", idList);

				cmd = Sql.CreateCommand(sql, connection);

				DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(cmd));

				foreach (DataRow row in table.Rows)
				{
					AppointmentTemplateOwner entity = new AppointmentTemplateOwner();
					Populate(entity, connection, row);	
					entities.Add(entity);
				}
			}

			return entities;
		}
		
		internal static void Populate(AppointmentTemplateOwner entity, ConnectionWrapper connection, DataRow row)
		{
			// The row is checked by ArgumentValidation.CheckNull before any column is read.
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, Schema.AppointmentTemplateOwner.ID);
			entity.AppointmentTemplateID = Sql.ReadInt(row, Schema.AppointmentTemplateOwner.AppointmentTemplateID);
			entity.OrdinalValue = Sql.ReadInt(row, Schema.AppointmentTemplateOwner.OrdinalValue);
			// Provider, group and resource objects are built from the ID alone without a database
			// read. The two definitions below each cost a further read on the same connection.
			entity.Provider = new Provider(Sql.ReadInt(row, Schema.AppointmentTemplateOwner.ProviderID));
			entity.ProviderGroup = new ProviderGroup(Sql.ReadInt(row, Schema.AppointmentTemplateOwner.ProviderGroupID));
			entity.Resource = new Resource(Sql.ReadInt(row, Schema.AppointmentTemplateOwner.ResourceID));
			entity.ResourceGroup = new ResourceGroup(Sql.ReadInt(row, Schema.AppointmentTemplateOwner.ResourceGroupID));
			entity.ResourceType = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.AppointmentTemplateOwner.ResourceType_DefID));
			entity.Specialty = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.AppointmentTemplateOwner.Specialty_DefID));
			entity.DateCreated = Sql.ReadDateTime(row, Schema.AppointmentTemplateOwner.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.AppointmentTemplateOwner.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.AppointmentTemplateOwner.DBRowVersion);

			// Cleared after every column is copied, so Save does not treat a freshly loaded entity
			// as needing an update.
			entity.IsDirty = false;
		}

		#endregion

		#region Save methods

		/// <summary>
		/// The checks run in order, so a marked entity is deleted even if it is dirty. One marked
		/// with ID 0 reaches Delete, which does nothing for ID 0 and returns true. A clean entity
		/// with a non-zero ID also returns true without touching the database.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, AppointmentTemplateOwner entity)
		{
			bool result = true;

			if (result)
			{
				if (entity.MarkedForDeletion)
				{
					result &= Delete(connection, entity);
				}
				else if (entity.ID == 0)
				{
					result &= Create(connection, entity);
				}
				else if (entity.IsDirty)
				{
					result &= Update(connection, entity);
				}
			}
			
			return result;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// The result comes only from what Sql.Execute reports; rowsAffected is not inspected.
		/// </summary>
		private static bool Delete(ConnectionWrapper connection, AppointmentTemplateOwner entity)
		{
			bool result = true;
			int rowsAffected = 0;

			if (entity.ID != 0)
			{
				string sql;
				CommandWrapper cmd;

				sql = "DELETE FROM [AppointmentTemplateOwner] WHERE ID = @id";
				cmd = Sql.CreateCommand(sql, connection);
				cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				result &= Sql.Execute(cmd, out rowsAffected);

				// Records the deletion in DatabaseUpdateLog with the table name, the key and
				// IsDeleteAction 1, but only after the DELETE succeeded.
				if (result)
				{
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('AppointmentTemplateOwner', @id, 1)";
					cmd = Sql.CreateCommand(sql, connection);
					cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					result &= Sql.Execute(cmd, out rowsAffected);
				}
			}

			return result;
		}

		private static bool Create(ConnectionWrapper connection, AppointmentTemplateOwner entity)
		{
			bool result = true;

			string sql;
			CommandWrapper cmd;

			// DateCreated and LastUpdated come from the server's getdate(), not from the entity.
			// The trailing SELECT @@IDENTITY returns the new key in the same batch.
			sql = "INSERT INTO [AppointmentTemplateOwner] (" +
				"AppointmentTemplateID, " +
				"OrdinalValue, " +
				"ProviderID, " +
				"ProviderGroupID, " +
				"ResourceID, " +
				"ResourceGroupID, " +
				"ResourceType_DefID, " +
				"Specialty_DefID, " +
				"LastUpdated, " +
				"DateCreated) VALUES\t(" +
				" @appointmentTemplateID, " +
				"@ordinalValue, " +
				"@providerID, " +
				"@providerGroupID, " +
				"@resourceID, " +
				"@resourceGroupID, " +
				"@resourceType_DefID, " +
				"@specialty_DefID, " +
				"getdate(), " +
				"getdate()) " +
				"SELECT\t@@IDENTITY";
			
			cmd = Sql.CreateCommand(sql, connection);
			AddParameters(cmd, entity);
			
			int id = 0;
			// The new key is copied to the entity from ExecuteInsert's output, and the dirty flag
			// is then cleared whatever result holds.
			result &= Sql.ExecuteInsert(cmd, out id);
			entity.ID = id;
			
			entity.IsDirty = false;

			return result;
		}

		private static bool Update(ConnectionWrapper connection, AppointmentTemplateOwner entity)
		{
			bool result = true;
			int rowsAffected = 0;

			string sql;
			CommandWrapper cmd;

			// Rewrites every column except ID and DateCreated, and LastUpdated takes the server
			// time.
			sql = "UPDATE [AppointmentTemplateOwner]" +
				"\tSET\t" +
				"AppointmentTemplateID = @appointmentTemplateID, " +
				"OrdinalValue = @ordinalValue, " +
				"ProviderID = @providerID, " +
				"ProviderGroupID = @providerGroupID, " +
				"ResourceID = @resourceID, " +
				"ResourceGroupID = @resourceGroupID, " +
				"ResourceType_DefID = @resourceType_DefID, " +
				"Specialty_DefID = @specialty_DefID, " +
				"LastUpdated = getdate()" +
				"WHERE ID = @id";

			cmd = Sql.CreateCommand(sql, connection);
			AddParameters(cmd, entity);
			// @id is added here because AddParameters supplies only the column values shared with
			// Create, which has no @id.
			cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			
			result &= Sql.Execute(cmd, out rowsAffected);

			// Unlike Create, this clears the flag only when the UPDATE succeeds, so a failed
			// update leaves the entity dirty for the next Save.
			if (result)
				entity.IsDirty = false;

			return result;
		}

		/// <summary>
		/// Reads ID from Provider, ProviderGroup, Resource, ResourceGroup, ResourceType and
		/// Specialty, so all six must be non-null; Populate sets all six on a loaded entity.
		/// </summary>
		private static void AddParameters(CommandWrapper command, AppointmentTemplateOwner entity)
		{
			Sql.SetParameter(command, "@appointmentTemplateID", Schema.AppointmentTemplateOwner.AppointmentTemplateID, entity.AppointmentTemplateID);
			Sql.SetParameter(command, "@ordinalValue", Schema.AppointmentTemplateOwner.OrdinalValue, entity.OrdinalValue);
			Sql.SetParameter(command, "@providerID", Schema.AppointmentTemplateOwner.ProviderID, entity.Provider.ID);
			Sql.SetParameter(command, "@providerGroupID", Schema.AppointmentTemplateOwner.ProviderGroupID, entity.ProviderGroup.ID);
			Sql.SetParameter(command, "@resourceID", Schema.AppointmentTemplateOwner.ResourceID, entity.Resource.ID);
			Sql.SetParameter(command, "@resourceGroupID", Schema.AppointmentTemplateOwner.ResourceGroupID, entity.ResourceGroup.ID);
			Sql.SetParameter(command, "@resourceType_DefID", Schema.AppointmentTemplateOwner.ResourceType_DefID, entity.ResourceType.ID);
			Sql.SetParameter(command, "@specialty_DefID", Schema.AppointmentTemplateOwner.Specialty_DefID, entity.Specialty.ID);
		}

		#endregion
	}

	#endregion
}
