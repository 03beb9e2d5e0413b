/*
 * Loads and stores AppointmentReminder rows for callers that supply an open ConnectionWrapper.
 * Every read path sends each DataRow through Populate, which fills the entity and then clears its
 * dirty flag. Save picks Delete, Create or Update from the entity's MarkedForDeletion, ID and
 * IsDirty state. Create and Update share AddParameters for the column values, and Delete also
 * records the removed key in DatabaseUpdateLog.
 */
using System;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using Provider = TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo.Provider;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
	internal static class AppointmentReminderPersistence
	{
		#region Methods
		/// <summary>
		/// An id of 0 skips the query, and a missing row skips Populate, so in both cases the
		/// caller gets a freshly constructed reminder rather than null.
		/// </summary>
		internal static AppointmentReminder Read(ConnectionWrapper connection, int id)
		{
			AppointmentReminder result = new AppointmentReminder();
			if (id != 0)
			{
				string query = "SELECT * FROM [AppointmentReminder] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(query, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = id;
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
				if (row != null)
				{
					Populate(result, connection, row);
				}
			}
			return result;
		}

		internal static System.Collections.Generic.List<AppointmentReminder> ReadAll(ConnectionWrapper connection)
		{
			System.Collections.Generic.List<AppointmentReminder> list = new System.Collections.Generic.List<AppointmentReminder>();
			string query = "SELECT * FROM [AppointmentReminder]";
			CommandWrapper command = Sql.CreateCommand(query, connection);
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
			foreach (DataRow row in table.Rows)
			{
				AppointmentReminder item = new AppointmentReminder();
				AppointmentReminderPersistence.Populate(item, connection, row);
				list.Add(item);
			}
			return list;
		}
		
		/// <summary>
		/// Fetches the reminders of several appointments in one query by putting their IDs straight
		/// into an IN list. An empty parents list returns an empty list without any query, which
		/// also avoids sending an empty IN () clause, which SQL does not accept.
		/// </summary>
		internal static System.Collections.Generic.List<AppointmentReminder> ReadAll(ConnectionWrapper connection, System.Collections.Generic.List<Appointment> parents)
		{
			System.Collections.Generic.List<AppointmentReminder> list = new System.Collections.Generic.List<AppointmentReminder>();
			if (parents.Count > 0)
			{
				string ids = String.Empty;
				foreach (Appointment parent in parents)
				{
					// The separator goes before every ID except the first, because ids is empty
					// only until the first ID is appended; three parents give three formatted IDs
					// joined by two ", " separators.
					if (ids.Length > 0)
					{
						ids += ", ";
					}
					ids += Formatter.FormatInteger(parent.ID);
				}
				string query = String.Format("SELECT * FROM [AppointmentReminder] WHERE AppointmentID IN ({0})", ids);
				CommandWrapper command = Sql.CreateCommand(query, connection);
				DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
				foreach (DataRow row in table.Rows)
				{
					AppointmentReminder item = new AppointmentReminder();
					AppointmentReminderPersistence.Populate(item, connection, row);
					list.Add(item);
				}
			}
			return list;
		}

		internal static void Populate(AppointmentReminder entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");
			entity.ID = Sql.ReadInt(row, Schema.AppointmentReminder.ID);
			entity.AppointmentID = Sql.ReadInt(row, Schema.AppointmentReminder.AppointmentID);
			// Provider is built through its constructor from the ProviderID column alone; no query
			// for the provider's other data is made here.
			entity.Provider = new Provider(Sql.ReadInt(row, Schema.AppointmentReminder.ProviderID));
			entity.ReminderMinutes = Sql.ReadInt(row, Schema.AppointmentReminder.ReminderMinutes);
			entity.DateCreated = Sql.ReadDateTime(row, Schema.AppointmentReminder.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.AppointmentReminder.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.AppointmentReminder.DBRowVersion);
			// Cleared after all the assignments above, so a reminder fresh from the database
			// counts as unchanged and Save will not update it unless it is marked dirty afterward.
			entity.IsDirty = false;
		}

		internal static bool Save(ConnectionWrapper connection, AppointmentReminder entity)
		{
			bool success = true;
			if (success)
			{
				// Deletion is checked first, so a reminder that is both new (ID 0) and marked for
				// deletion reaches Delete, which does nothing for ID 0 and returns true. A new
				// reminder is created whatever its IsDirty value. An existing one is updated only
				// when dirty; otherwise Save returns true and runs no query.
				if (entity.MarkedForDeletion)
				{
					success &= AppointmentReminderPersistence.Delete(connection, entity);
				}
				else if (entity.ID == 0)
				{
					success &= AppointmentReminderPersistence.Create(connection, entity);
				}
				else if (entity.IsDirty)
				{
					success &= AppointmentReminderPersistence.Update(connection, entity);
				}
			}
			return success;
		}

		private static bool Delete(ConnectionWrapper connection, AppointmentReminder entity)
		{
			bool success = true;
			int rowsAffected = 0;
			if (entity.ID != 0)
			{
				string queryDelete = "DELETE FROM [AppointmentReminder] WHERE ID = @id";
				CommandWrapper commandDelete = Sql.CreateCommand(queryDelete, connection);
				commandDelete.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				// The DatabaseUpdateLog row is written only when the delete succeeded, on the same
				// connection, and success ends up as the AND of both commands.
				success &= Sql.Execute(commandDelete, out rowsAffected);
				if (success)
				{
					queryDelete = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('AppointmentReminder', @id, 1)";
					commandDelete = Sql.CreateCommand(queryDelete, connection);
					commandDelete.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					success &= Sql.Execute(commandDelete, out rowsAffected);
				}
			}
			return success;
		}

		private static bool Create(ConnectionWrapper connection, AppointmentReminder entity)
		{
			bool success = true;
			// LastUpdated and DateCreated are set by the server's getdate(), not taken from the
			// entity. The trailing SELECT @@IDENTITY returns the generated key, which
			// ExecuteInsert hands back in newID. The entity's own date properties are not
			// refreshed here.
			string queryInsert = "INSERT INTO [AppointmentReminder] (" 
				+ "AppointmentID, " 
				+ "ProviderID, " 
				+ "ReminderMinutes, " 
				+ "LastUpdated, " 
				+ "DateCreated) VALUES\t( @appointmentID, @providerID, @reminderMinutes, getdate(), getdate()) SELECT\t@@IDENTITY";
			CommandWrapper commandInsert = Sql.CreateCommand(queryInsert, connection);
			AddParameters(commandInsert, entity);
			int newID = 0;
			success &= Sql.ExecuteInsert(commandInsert, out newID);
			entity.ID = newID;
			entity.IsDirty = false;
			return success;
		}

		private static bool Update(ConnectionWrapper connection, AppointmentReminder entity)
		{
			bool success = true;
			int rowsAffected = 0;
			// DateCreated is left out of the SET list so the creation date stays as inserted, and
			// LastUpdated is again taken from getdate().
			string queryUpdate = "UPDATE [AppointmentReminder]"
				+ "\tSET\t"
				+ "AppointmentID = @appointmentID, " 
				+ "ProviderID = @providerID, " 
				+ "ReminderMinutes = @reminderMinutes, " 
				+ "LastUpdated = getdate()" 
				+ "WHERE ID = @id";
			CommandWrapper commandUpdate = Sql.CreateCommand(queryUpdate, connection);
			AddParameters(commandUpdate, entity);
			commandUpdate.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			success &= Sql.Execute(commandUpdate, out rowsAffected);
			if (success)
			{
				// The dirty flag is cleared only when the update succeeded, so after a failure the
				// next Save takes the Update branch again.
				entity.IsDirty = false;
			}
			return success;
		}

		private static void AddParameters(CommandWrapper command, AppointmentReminder entity)
		{
			Sql.SetParameter(command, "@appointmentID", Schema.AppointmentReminder.AppointmentID, entity.AppointmentID);
			Sql.SetParameter(command, "@providerID", Schema.AppointmentReminder.ProviderID, entity.Provider.ID);
			Sql.SetParameter(command, "@reminderMinutes", Schema.AppointmentReminder.ReminderMinutes, entity.ReminderMinutes);
		}
		#endregion Methods
	}
}
