/*
 * Maps LaborRate rows to LaborRate objects and back; there are no child records to load or save.
 * Read and ReadAll fetch rows and hand each to Populate, which copies the columns and clears the
 * dirty flag. Save picks one action from the entity's state: delete when it is marked for
 * deletion, insert when its ID is 0, update when it is dirty, and nothing otherwise. Create and
 * Update share AddParameters for the column values, and deletes are logged to DatabaseUpdateLog.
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
	/// This class does the persistence work for LaborRate. 
	/// </summary>
	internal static class LaborRatePersistence
	{
		#region PARAMETERS

		private const string PARM_ID = "@id";
		private const string PARM_CODE = "@code";
		private const string PARM_ISACTIVE = "@isActive";
		private const string PARM_DESCRIPTION = "@description";
		private const string PARM_HOURLYRATE = "@hourlyRate";
		private const string PARM_NOTES = "@notes";

		#endregion

		#region FINDERS

		/// <summary>
		/// An ID of 0, or an ID with no matching row, returns a new, empty LaborRate rather than
		/// null.
		/// </summary>
		internal static LaborRate Read(ConnectionWrapper connection, Int32 id)
		{
			LaborRate entity = new LaborRate();
			if (id != 0)
			{
				string sql = "SELECT * FROM [LaborRate] WHERE ID = @id";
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
		/// An empty table gives an empty list, not null.
		/// </summary>
		internal static List<LaborRate> ReadAll(ConnectionWrapper connection)
		{
			List<LaborRate> entities = new List<LaborRate>();

            string sql = "SELECT * FROM [LaborRate]";
            CommandWrapper command = Sql.CreateCommand(sql, connection);
            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
            foreach (DataRow row in table.Rows)
            {
                LaborRate entity = new LaborRate();
                Populate(entity, connection, row);
                entities.Add(entity);
			}
			return entities;
		}

		#endregion

		#endregion

		#region POPULATION

		/// <summary>
		/// The property setters may flag the entity as changed while it is filled, so IsDirty is
		/// reset at the end to leave a loaded rate clean.
		/// </summary>
		internal static void Populate(LaborRate entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");
			entity.ID = Sql.ReadInt(row, Columns.LaborRate.ID);
			entity.Code = Sql.ReadString(row, Columns.LaborRate.Code);
			entity.IsActive = Sql.ReadBoolean(row, Columns.LaborRate.IsActive);
			entity.Description = Sql.ReadString(row, Columns.LaborRate.Description);
			entity.HourlyRate = Sql.ReadDecimal(row, Columns.LaborRate.HourlyRate);
			entity.Notes = Sql.ReadString(row, Columns.LaborRate.Notes);
			entity.DateCreated = Sql.ReadDateTime(row, Columns.LaborRate.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Columns.LaborRate.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Columns.LaborRate.DBRowVersion);
			entity.IsDirty = false;
		}

		#endregion

		#region SAVE

		/// <summary>
		/// The order of the checks decides the action. A rate marked for deletion takes the delete
		/// branch even when its ID is 0, where Delete runs no SQL. A new rate is inserted whether
		/// or not IsDirty is set. An unchanged stored rate causes no SQL and returns true.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, LaborRate entity)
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
		/// With an ID of 0 it returns true and runs no SQL; otherwise both the delete and its log
		/// entry must succeed for it to return true.
		/// </summary>
		private static bool Delete(ConnectionWrapper connection, LaborRate entity)
		{
			bool deleted = true;
			int rowsAffected = 0;

			//first do the actual delete
			if (entity.ID != 0)
			{
				//Delete the LaborRate record
				string sql = "DELETE FROM [LaborRate] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(sql, connection);
				command.AddParameter(PARM_ID, SqlDbType.Int).Value = entity.ID;
				deleted &= Sql.Execute(command, out rowsAffected);

				// The log row records the table name and the deleted key, and it is written only
				// after the delete succeeded.
				if (deleted)
				{
					//log the update in the database update log 
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) " +
						"VALUES ('LaborRate', @id, 1)";
					command = Sql.CreateCommand(sql, connection);
					command.AddParameter(PARM_ID, SqlDbType.Int).Value = entity.ID;
					deleted &= Sql.Execute(command, out rowsAffected);
				}
			}

			return deleted;
		}

		#endregion

		#region CREATE

		private static bool Create(ConnectionWrapper connection, LaborRate entity)
		{
			bool created = true;

			string sql =
				@"INSERT INTO [LaborRate] (Code, IsActive, Description, HourlyRate, Notes, LastUpdated, DateCreated) VALUES
				(
					@code, @isActive, @description, @hourlyRate, @notes, getdate(), getdate()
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
		/// Sets every editable column plus LastUpdated; DateCreated keeps its stored value.
		/// </summary>
		private static bool Update(ConnectionWrapper connection, LaborRate entity)
		{
			bool updated = true;
			int rowsAffected = 0;

			string sql =
				@"UPDATE [LaborRate]
					SET
					Code = @code, IsActive = @isActive, Description = @description, HourlyRate = @hourlyRate, Notes = @notes, LastUpdated = getdate()
				WHERE ID = @id";

			CommandWrapper command = Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);
			command.AddParameter(PARM_ID, SqlDbType.Int).Value = entity.ID;
			updated &= Sql.Execute(command, out rowsAffected);
			// The dirty flag is cleared only when the update succeeds, so a failed change is
			// retried by the next Save.
			entity.IsDirty = !updated;
			return updated;
		}

		#endregion

		#region INSERT & UPDATE HELPER

		private static void AddParameters(CommandWrapper command, LaborRate entity)
		{
			Sql.SetParameter(command, PARM_CODE, Columns.LaborRate.Code,  entity.Code);
			Sql.SetParameter(command, PARM_ISACTIVE, Columns.LaborRate.IsActive,  entity.IsActive);
			Sql.SetParameter(command, PARM_DESCRIPTION, Columns.LaborRate.Description,  entity.Description);
			Sql.SetParameter(command, PARM_HOURLYRATE, Columns.LaborRate.HourlyRate,  entity.HourlyRate);
			Sql.SetParameter(command, PARM_NOTES, Columns.LaborRate.Notes,  entity.Notes);
		}

		#endregion
	}
}
