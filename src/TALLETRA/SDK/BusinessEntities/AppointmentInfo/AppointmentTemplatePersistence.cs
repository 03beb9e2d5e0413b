/*
 * Maps AppointmentTemplate entities to and from rows of the AppointmentTemplate table. Read and
 * ReadAll run SELECTs and hand each row to Populate. Populate copies the scalar columns and loads
 * each referenced definition and the custom info record through their own persistence classes on
 * the same connection. Save is the single write entry point: it picks Delete, Create or Update
 * from the deletion mark, the ID and the dirty flag. It saves the custom info before the template
 * when the template is kept, and after it when the template is deleted. Create and Update share
 * AddParameters, so its parameter names must match both SQL texts.
 */
using System.Collections.Generic;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.SqlDriver;
using System.Data;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
	static class AppointmentTemplatePersistence
	{
		#region Read
		/// <summary>
		/// Returns a freshly constructed template rather than null when id is 0 or no row matches,
		/// so callers must inspect the result to tell a hit from a miss.
		/// </summary>
		internal static AppointmentTemplate Read(ConnectionWrapper connection, int id)
		{
			AppointmentTemplate entity = new AppointmentTemplate();

			if (id != 0)
			{
				string commandText = "SELECT * FROM [AppointmentTemplate] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(commandText, connection);

				command.AddParameter("@id", SqlDbType.Int).Value = id;

				DataRow resultRow = Sql.GetSingleRow(Sql.ExecuteDataSet(command));

				// Only a found row is copied in; otherwise the entity keeps the values its
				// constructor gave it.
				if (resultRow != null)
				{
					Populate(entity, connection, resultRow);
				}
			}

			return entity;
		}

		/// <summary>
		/// Each row becomes its own entity, and Populate issues further reads per row for the five
		/// definitions and the custom info, so a table of N rows costs 1 + 6N queries.
		/// </summary>
		internal static List<AppointmentTemplate> ReadAll(ConnectionWrapper connection)
		{
			List<AppointmentTemplate> entities = new List<AppointmentTemplate>();

			string commandText = "SELECT * FROM [AppointmentTemplate]";

			CommandWrapper command = Sql.CreateCommand(commandText, connection);

			DataTable resultTable = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

			foreach (DataRow resultRow in resultTable.Rows)
			{
				AppointmentTemplate entity = new AppointmentTemplate();
				Populate(entity, connection, resultRow);
				entities.Add(entity);
			}

			return entities;
		}

		internal static void Populate(AppointmentTemplate entity, ConnectionWrapper connection, DataRow row)
		{
			// A null row is rejected here, before any property is touched.
			TORSATRA.Framework.ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, Schema.AppointmentTemplate.ID);
			entity.Description = Sql.ReadString(row, Schema.AppointmentTemplate.Description);
			// Each *_DefID column is turned into a full object by a separate read, so the entity
			// holds objects rather than raw IDs.
			entity.AppointmentStatus = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.AppointmentTemplate.AppointmentStatus_DefID));
			entity.TentativeAppointmentStatusDetail = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.AppointmentTemplate.TentativeAppointmentStatusDetail_DefID));
			entity.ScheduledAppointmentStatusDetail = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.AppointmentTemplate.ScheduledAppointmentStatusDetail_DefID));
			entity.NoShowAppointmentStatusDetail = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.AppointmentTemplate.NoShowAppointmentStatusDetail_DefID));
			entity.BlockedAppointmentStatusDetail = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.AppointmentTemplate.BlockedAppointmentStatusDetail_DefID));
			entity.ElapsedTime = Sql.ReadInt(row, Schema.AppointmentTemplate.ElapsedTime);
			entity.IsAllDay = Sql.ReadBoolean(row, Schema.AppointmentTemplate.IsAllDay);
			entity.IsReminderSet = Sql.ReadBoolean(row, Schema.AppointmentTemplate.IsReminderSet);
			entity.ReminderMinutes = Sql.ReadInt(row, Schema.AppointmentTemplate.ReminderMinutes);
			entity.AdditionalInformation = Sql.ReadString(row, Schema.AppointmentTemplate.AdditionalInformation);
			entity.Notes = Sql.ReadString(row, Schema.AppointmentTemplate.Notes);
			entity.CustomInfo = CustomInfoPersistence.Read(connection, Sql.ReadInt(row, Schema.AppointmentTemplate.CustomInfoID));
			entity.DateCreated = Sql.ReadDateTime(row, Schema.AppointmentTemplate.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.AppointmentTemplate.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.AppointmentTemplate.DBRowVersion);

			// Cleared after all assignments so a freshly read entity starts out unchanged,
			// whatever the property setters above recorded.
			entity.IsDirty = false;
		}
		#endregion

		#region Save
		/// <summary>
		/// Returns true only if every executed step succeeds; once returnValue is false, the later
		/// write branches are skipped.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, AppointmentTemplate entity)
		{
			bool returnValue = true;

			if (!entity.MarkedForDeletion)
			{
				// The child's flag is read before its own save, so a changed custom info record
				// sends the template through Update, which rewrites CustomInfoID and LastUpdated.
				entity.IsDirty |= entity.CustomInfo.IsDirty;
				// Custom info is saved first so that a new record has its ID before AddParameters
				// writes it into CustomInfoID.
				returnValue &= CustomInfoPersistence.Save(connection, entity.CustomInfo);
			}

			if (returnValue)
			{
				// Deletion is tested first, so a never-saved entity marked for deletion goes to
				// Delete, which issues no SQL for ID 0 and returns true.
				if (entity.MarkedForDeletion)
					returnValue &= Delete(connection, entity);
				else if (entity.ID == 0)
					returnValue &= Create(connection, entity);
				else if (entity.IsDirty)
					returnValue &= Update(connection, entity);
			}

			// The custom info is deleted only after the template row, which holds its
			// CustomInfoID, has been removed.
			if (returnValue &&
				entity.MarkedForDeletion)
			{
				entity.CustomInfo.MarkedForDeletion = true;
				returnValue &= CustomInfoPersistence.Save(connection, entity.CustomInfo);
			}

			return returnValue;
		}

		private static bool Delete(ConnectionWrapper connection, AppointmentTemplate entity)
		{
			bool returnValue = true;
			int rowsAffected = 0;

			// With ID 0 there is no row to remove, so both statements are skipped and the method
			// reports success.
			if (entity.ID != 0)
			{
				// Delete the AppointmentTemplate entity itself
				string commandText = "DELETE FROM [AppointmentTemplate] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(commandText, connection);

				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

				returnValue &= Sql.Execute(command, out rowsAffected);

				if (returnValue)
				{
					// The delete is recorded in DatabaseUpdateLog by table name and key, and only
					// after the DELETE itself succeeded.
					commandText = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('AppointmentTemplate', @id, 1)";
					command = Sql.CreateCommand(commandText, connection);

					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

					returnValue &= Sql.Execute(command, out rowsAffected);
				}
			}
			return returnValue;
		}

		private static bool Create(ConnectionWrapper connection, AppointmentTemplate entity)
		{
			bool returnValue = true;

			// Both timestamps come from the server's getdate(), and the trailing SELECT @@IDENTITY
			// returns the new key that ExecuteInsert puts in newIdentifier.
			string commandText = "INSERT INTO [AppointmentTemplate] " +
				"(Description, AppointmentStatus_DefID, TentativeAppointmentStatusDetail_DefID, ScheduledAppointmentStatusDetail_DefID, NoShowAppointmentStatusDetail_DefID, BlockedAppointmentStatusDetail_DefID, ElapsedTime, IsAllDay, IsReminderSet, ReminderMinutes, AdditionalInformation, Notes, CustomInfoID, LastUpdated, DateCreated) VALUES\t( @description, @appointmentStatus_DefID, @tentativeAppointmentStatusDetail_DefID, @scheduledAppointmentStatusDetail_DefID, @noShowAppointmentStatusDetail_DefID, @blockedAppointmentStatusDetail_DefID, @elapsedTime, @isAllDay, @isReminderSet, @reminderMinutes, @additionalInformation, @notes, @customInfoID, getdate(), getdate()) " +
				"SELECT\t@@IDENTITY";

			CommandWrapper command = Sql.CreateCommand(commandText, connection);

			AddParameters(command, entity);

			int newIdentifier = 0;
			returnValue &= Sql.ExecuteInsert(command, out newIdentifier);

			// Storing the new key makes later saves of this entity take the Update branch instead
			// of inserting again; DateCreated, LastUpdated and DBRowVersion are not read back.
			entity.ID = newIdentifier;
			entity.IsDirty = false;
			return returnValue;
		}

		private static bool Update(ConnectionWrapper connection, AppointmentTemplate entity)
		{
			bool returnValue = true;
			int rowsAffected = 0;

			// The row is matched by ID alone, and LastUpdated is set by the server rather than
			// from the entity.
			string commandText = "UPDATE [AppointmentTemplate]" +
				"\t" + "SET" +
				"\t" + "Description = @description, AppointmentStatus_DefID = @appointmentStatus_DefID, TentativeAppointmentStatusDetail_DefID = @tentativeAppointmentStatusDetail_DefID, ScheduledAppointmentStatusDetail_DefID = @scheduledAppointmentStatusDetail_DefID, NoShowAppointmentStatusDetail_DefID = @noShowAppointmentStatusDetail_DefID, BlockedAppointmentStatusDetail_DefID = @blockedAppointmentStatusDetail_DefID, ElapsedTime = @elapsedTime, IsAllDay = @isAllDay, IsReminderSet = @isReminderSet, ReminderMinutes = @reminderMinutes, AdditionalInformation = @additionalInformation, Notes = @notes, CustomInfoID = @customInfoID, LastUpdated = getdate()" +
				"WHERE ID = @id";

			CommandWrapper command = Sql.CreateCommand(commandText, connection);

			AddParameters(command, entity);

			// @id is added separately because only the UPDATE's WHERE clause needs it;
			// AddParameters covers the shared columns.
			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

			returnValue &= Sql.Execute(command, out rowsAffected);
			// The flag is cleared only on success, so a failed update leaves the entity dirty and
			// a later Save tries again.
			if (returnValue)
				entity.IsDirty = false;
			return returnValue;
		}

		/// <summary>
		/// Reads the ID of each definition and of CustomInfo, so none of those references may be
		/// null when Create or Update runs.
		/// </summary>
		private static void AddParameters(CommandWrapper command, AppointmentTemplate entity)
		{
			Sql.SetParameter(command, "@description", Schema.AppointmentTemplate.Description, entity.Description);
			Sql.SetParameter(command, "@appointmentStatus_DefID", Schema.AppointmentTemplate.AppointmentStatus_DefID, entity.AppointmentStatus.ID);
			Sql.SetParameter(command, "@tentativeAppointmentStatusDetail_DefID", Schema.AppointmentTemplate.TentativeAppointmentStatusDetail_DefID, entity.TentativeAppointmentStatusDetail.ID);
			Sql.SetParameter(command, "@scheduledAppointmentStatusDetail_DefID", Schema.AppointmentTemplate.ScheduledAppointmentStatusDetail_DefID, entity.ScheduledAppointmentStatusDetail.ID);
			Sql.SetParameter(command, "@noShowAppointmentStatusDetail_DefID", Schema.AppointmentTemplate.NoShowAppointmentStatusDetail_DefID, entity.NoShowAppointmentStatusDetail.ID);
			Sql.SetParameter(command, "@blockedAppointmentStatusDetail_DefID", Schema.AppointmentTemplate.BlockedAppointmentStatusDetail_DefID, entity.BlockedAppointmentStatusDetail.ID);
			Sql.SetParameter(command, "@elapsedTime", Schema.AppointmentTemplate.ElapsedTime, entity.ElapsedTime);
			Sql.SetParameter(command, "@isAllDay", Schema.AppointmentTemplate.IsAllDay, entity.IsAllDay);
			Sql.SetParameter(command, "@isReminderSet", Schema.AppointmentTemplate.IsReminderSet, entity.IsReminderSet);
			Sql.SetParameter(command, "@reminderMinutes", Schema.AppointmentTemplate.ReminderMinutes, entity.ReminderMinutes);
			Sql.SetParameter(command, "@additionalInformation", Schema.AppointmentTemplate.AdditionalInformation, entity.AdditionalInformation);
			Sql.SetParameter(command, "@notes", Schema.AppointmentTemplate.Notes, entity.Notes);
			Sql.SetParameter(command, "@customInfoID", Schema.AppointmentTemplate.CustomInfoID, entity.CustomInfo.ID);
		}
		#endregion
	}
}
