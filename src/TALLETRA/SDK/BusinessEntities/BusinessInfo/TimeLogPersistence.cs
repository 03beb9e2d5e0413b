/*
 * Maps rows of the TimeLog table to TimeLog entities and writes them back through the Sql helper.
 * Read and ReadAll fetch rows and pass each one to Populate. Populate links the AppUser by its ID
 * only and resets IsDirty. Save picks Delete, Create or Update from MarkedForDeletion, ID and
 * IsDirty, and a delete also writes a DatabaseUpdateLog entry. Create and Update bind their values
 * through the shared AddParameters.
 */
using System.Data;
using System.Collections.Generic;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	/// <summary>
	/// Performs all of the data access for the TimeLog table in the TALLETRA database.
	/// </summary>
	internal static class TimeLogPersistence
	{
		/// <summary>
		/// Gives back an empty TimeLog when id is 0 or no row matches, so the caller never receives
		/// null.
		/// </summary>
		internal static TimeLog Read(ConnectionWrapper connection, int id)
		{
			TimeLog entity = new TimeLog();

			if (id != 0)
			{
				string sql = "SELECT * FROM [TimeLog] WHERE ID = @id";

				CommandWrapper command = Sql.CreateCommand(sql, connection);

				command.AddParameter("@id", SqlDbType.Int).Value = id;

				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));

				if (row != null)
					Populate(entity, connection, row);
			}

			return entity;
		}

		/// <summary>
		/// Loads every row with no filter; an empty table yields an empty list.
		/// </summary>
		internal static List<TimeLog> ReadAll(ConnectionWrapper connection)
		{
			List<TimeLog> list = new List<TimeLog>();
			string query = "SELECT * FROM [TimeLog]";

			CommandWrapper command = Sql.CreateCommand(query, connection);
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

			foreach (DataRow row in table.Rows)
			{
				TimeLog timeLogInfo = new TimeLog();
				Populate(timeLogInfo, connection, row);
				list.Add(timeLogInfo);
			}	

			return list;
		}
		
		/// <summary>
		/// The AppUser is created from its ID alone, so its other fields keep their defaults unless
		/// read separately. IsDirty is reset last so the loaded entity counts as unchanged.
		/// </summary>
		internal static void Populate(TimeLog entity, ConnectionWrapper connection, DataRow row)
		{			
			ArgumentValidation.CheckNull(row, "row");
			
			entity.ID = Sql.ReadInt(row, Schema.TimeLog.ID);
			entity.AppUser = new AppUser(Sql.ReadInt(row, Schema.TimeLog.AppUserID));
			entity.WorkstationName = Sql.ReadString(row, Schema.TimeLog.WorkstationName);
			entity.LogOnTime = Sql.ReadDateTime(row, Schema.TimeLog.LogOnTime);
			entity.LogOffTime = Sql.ReadDateTime(row, Schema.TimeLog.LogOffTime);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.TimeLog.DBRowVersion);			
			entity.IsDirty = false;
		}

		/// <summary>
		/// No related entity is saved here; the linked AppUser is written only as its ID through
		/// AddParameters.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, TimeLog entity)
		{
			bool success = true;

			if (success)
			{
				// Deletion wins over the other cases, ID 0 means a new row, and an existing row is
				// updated only when dirty; otherwise true is returned without any database call.
				if (entity.MarkedForDeletion)
					success &= Delete(connection, entity);
				else if (entity.ID == 0)
					success &= Create(connection, entity);
				else if (entity.IsDirty)
					success &= Update(connection, entity);
			}

			return success;
		}

		/// <summary>
		/// Removes the row and, only if that call succeeded, logs the deleted key in
		/// DatabaseUpdateLog with IsDeleteAction 1. An unsaved entity with ID 0 is skipped and
		/// reported as success.
		/// </summary>
		private static bool Delete(ConnectionWrapper connection, TimeLog entity)
		{
			bool success = true;
			int rowsAffected = 0;

			if (entity.ID != 0)
			{
				string query = "DELETE FROM [TimeLog] WHERE ID = @id";

				CommandWrapper command = Sql.CreateCommand(query, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

				success &= Sql.Execute(command, out rowsAffected);

				// add to DatabaseUpdateLog
				if (success)
				{
					query = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) "
						+ "VALUES ('TimeLog', @id, 1)";

					command = Sql.CreateCommand(query, connection);
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					success &= Sql.Execute(command, out rowsAffected);
				}
			}

			return success;
		}

		private static bool Create(ConnectionWrapper connection, TimeLog entity)
		{
			bool success = true;

			string query = 
					"INSERT INTO [TimeLog] (AppUserID, WorkstationName, LogOnTime, LogOffTime, "
					+ "LastUpdated, DateCreated) VALUES"
					+ "(	@appUserID, @workstationName, @logOnTime, @logOffTime, "
					+ "getdate(), getdate()) "
					+ "SELECT	@@IDENTITY";

			CommandWrapper command = Sql.CreateCommand(query, connection);
			
			AddParameters(command, entity);

			int id = 0;
			
			success &= Sql.ExecuteInsert(command, out id);
			entity.ID = id;

			entity.IsDirty = false;

			return success;
		}

		/// <summary>
		/// Rewrites all mapped columns and stamps LastUpdated on the server; IsDirty stays set if
		/// the statement fails, so the change is retried on the next Save.
		/// </summary>
		private static bool Update(ConnectionWrapper connection, TimeLog entity)
		{
			bool success = true;
			int rowsAffected;
			
			string query = 
					"UPDATE [TimeLog]"
					+ "\tSET\tAppUserID = @appUserID, WorkstationName = @workstationName, "
					+ "\t\tLogOnTime = @logOnTime, LogOffTime = @logOffTime, "
					+ "\t\tLastUpdated = getdate()"
					+ "WHERE ID = @id";

			CommandWrapper command = Sql.CreateCommand(query, connection);
			
			AddParameters(command, entity);

			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

			success &= Sql.Execute(command, out rowsAffected);

			if (success)
				entity.IsDirty = false;

			return success;
		}

		/// <summary>
		/// Binds the values shared by Create and Update; AppUserID is read from entity.AppUser.ID,
		/// so AppUser must be non-null when saving.
		/// </summary>
		private static void AddParameters(CommandWrapper command, TimeLog entity)
		{
			Sql.SetParameter(command, "@appUserID", Schema.TimeLog.AppUserID, entity.AppUser.ID);
			Sql.SetParameter(command, "@workstationName", Schema.TimeLog.WorkstationName, entity.WorkstationName);
			Sql.SetParameter(command, "@logOnTime", Schema.TimeLog.LogOnTime, entity.LogOnTime);
			Sql.SetParameter(command, "@logOffTime", Schema.TimeLog.LogOffTime, entity.LogOffTime);
		}
	}
}
