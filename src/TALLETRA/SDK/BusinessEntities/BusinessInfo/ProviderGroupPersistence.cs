/*
 * Loads ProviderGroup rows, including the Icon column, into ProviderGroup objects and writes them
 * back one row per statement. Populate copies each column through the entity's properties and then
 * marks the entity clean; Read and ReadAll both rely on it. Save checks deletion first, then an ID
 * of 0 for an insert, then IsDirty for an update, so a call runs at most one of the three, plus a
 * log entry after a delete. AddParameters supplies the column values for both the INSERT and the
 * UPDATE.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;

using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities;

using Columns = TORSATRA.TALLETRA.SDK.Schema;

#endregion

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	/// <summary>
	/// This class does the persistence work for ProviderGroup. 
	/// </summary>
	internal static class ProviderGroupPersistence
	{
		#region PARAMETERS

		private const string PARM_ID = "@id";
		private const string PARM_CODE = "@code";
		private const string PARM_NAME = "@name";
		private const string PARM_ISACTIVE = "@isActive";
		private const string PARM_ICON = "@icon";
		private const string PARM_NOTES = "@notes";

		#endregion

		#region FINDERS

		/// <summary>
		/// Returns an empty ProviderGroup, not null, when id is 0 or when no row matches.
		/// </summary>
		internal static ProviderGroup Read(ConnectionWrapper connection, Int32 id)
		{
			ProviderGroup entity = new ProviderGroup();
			if (id != 0)
			{
				string sql = "SELECT * FROM [ProviderGroup] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(sql, connection);
				command.AddParameter(PARM_ID, SqlDbType.Int).Value = id;
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
				if (row != null)
				{
					Populate(entity, connection, row);
				}
			}
			return entity;
		}

		#region ReadAll

		/// <summary>
		/// One Populate call per row; an empty table yields an empty list.
		/// </summary>
		internal static List<ProviderGroup> ReadAll(ConnectionWrapper connection)
		{
			List<ProviderGroup> entities = new List<ProviderGroup>();

            string sql = "SELECT * FROM [ProviderGroup]";
            CommandWrapper command = Sql.CreateCommand(sql, connection);
            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
            foreach (DataRow row in table.Rows)
            {
                ProviderGroup entity = new ProviderGroup();
                Populate(entity, connection, row);
                entities.Add(entity);
			}
			return entities;
		}

		#endregion

		#endregion

		#region POPULATION

		/// <summary>
		/// Clearing IsDirty last undoes the flag the property setters may raise while the columns
		/// are copied in.
		/// </summary>
		internal static void Populate(ProviderGroup entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");
			entity.ID = Sql.ReadInt(row, Columns.ProviderGroup.ID);
			entity.Code = Sql.ReadString(row, Columns.ProviderGroup.Code);
			entity.Name = Sql.ReadString(row, Columns.ProviderGroup.Name);
			entity.IsActive = Sql.ReadBoolean(row, Columns.ProviderGroup.IsActive);
			// Icon is read with ReadImage rather than ReadBinary and goes back to the database as
			// the @icon parameter on insert and update.
			entity.Icon = Sql.ReadImage(row, Columns.ProviderGroup.Icon);
			entity.Notes = Sql.ReadString(row, Columns.ProviderGroup.Notes);
			entity.DateCreated = Sql.ReadDateTime(row, Columns.ProviderGroup.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Columns.ProviderGroup.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Columns.ProviderGroup.DBRowVersion);
			entity.IsDirty = false;
		}

		#endregion

		#region SAVE

		/// <summary>
		/// A group marked for deletion is deleted even if it is also dirty. A group with an ID of 0
		/// is inserted even if it is clean. A stored, clean group causes no SQL and returns true.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, ProviderGroup entity)
		{
			bool saved = true;

	
			if (saved)
			{
				if (entity.MarkedForDeletion)
				{
					saved &= Delete(connection, entity);
				}
				else if (entity.ID == 0)
				{
					saved &= Create(connection, entity);
				}
				else if (entity.IsDirty)
				{
					saved &= Update(connection, entity);
				}
			}
	

			return saved;
		}

		#endregion

		#region DELETE

		/// <summary>
		/// Returns true without running SQL for an ID of 0; otherwise it returns true only when
		/// both the delete and the DatabaseUpdateLog insert succeed.
		/// </summary>
		private static bool Delete(ConnectionWrapper connection, ProviderGroup entity)
		{
			bool deleted = true;
			int rowsAffected = 0;

			//first do the actual delete
			if (entity.ID != 0)
			{
				//Delete the ProviderGroup record
				string sql = "DELETE FROM [ProviderGroup] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(sql, connection);
				command.AddParameter(PARM_ID, SqlDbType.Int).Value = entity.ID;
				deleted &= Sql.Execute(command, out rowsAffected);

				// The log entry is written only after the row was deleted successfully.
				if (deleted)
				{
					//log the update in the database update log 
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) " +
						"VALUES ('ProviderGroup', @id, 1)";
					command = Sql.CreateCommand(sql, connection);
					command.AddParameter(PARM_ID, SqlDbType.Int).Value = entity.ID;
					deleted &= Sql.Execute(command, out rowsAffected);
				}
			}

			return deleted;
		}

		#endregion

		#region CREATE

		private static bool Create(ConnectionWrapper connection, ProviderGroup entity)
		{
			bool created = true;

			string sql =
				@"INSERT INTO [ProviderGroup] (Code, Name, IsActive, Icon, Notes, LastUpdated, DateCreated) VALUES
				(
					@code, @name, @isActive, @icon, @notes, getdate(), getdate()
				)
				SELECT
					@@IDENTITY
				";

			CommandWrapper command = Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);

			int newID = 0;
            created &= Sql.ExecuteInsert(command, out newID);
			entity.ID = newID;
			entity.IsDirty = false;
            
			return created;
		}

		#endregion

		#region UPDATE

		/// <summary>
		/// Leaves DateCreated untouched and sets LastUpdated from the server clock.
		/// </summary>
		private static bool Update(ConnectionWrapper connection, ProviderGroup entity)
		{
			bool updated = true;
			int rowsAffected = 0;

			string sql =
				@"UPDATE [ProviderGroup]
					SET
					Code = @code, Name = @name, IsActive = @isActive, Icon = @icon, Notes = @notes, LastUpdated = getdate()
				WHERE ID = @id";

			CommandWrapper command = Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);
			command.AddParameter(PARM_ID, SqlDbType.Int).Value = entity.ID;
			updated &= Sql.Execute(command, out rowsAffected);
			// IsDirty stays set when Execute fails, so a later Save tries the update again.
			if (updated)
				entity.IsDirty = false;
			return updated;
		}

		#endregion

		#region INSERT & UPDATE HELPER

		private static void AddParameters(CommandWrapper command, ProviderGroup entity)
		{
			Sql.SetParameter(command, PARM_CODE, Columns.ProviderGroup.Code,  entity.Code);
			Sql.SetParameter(command, PARM_NAME, Columns.ProviderGroup.Name,  entity.Name);
			Sql.SetParameter(command, PARM_ISACTIVE, Columns.ProviderGroup.IsActive,  entity.IsActive);
			Sql.SetParameter(command, PARM_ICON, Columns.ProviderGroup.Icon,  entity.Icon);
			Sql.SetParameter(command, PARM_NOTES, Columns.ProviderGroup.Notes,  entity.Notes);
		}

		#endregion
	}
}
