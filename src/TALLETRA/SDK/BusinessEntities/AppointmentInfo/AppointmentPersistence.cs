/*
 * Reads and writes rows of the [Appointment] table through the Sql helper, on a connection the
 * caller supplies. Each read path builds a command, runs it, and hands every returned row to
 * Populate. Populate copies the columns into an Appointment, loads the referenced status
 * definitions and custom info through their own persistence classes on the same connection, and
 * clears IsDirty. Save picks Delete, Create or Update from MarkedForDeletion, ID and IsDirty.
 * Before that row is written, it saves the entity's CustomInfo, except when deleting, when
 * CustomInfo is removed after the appointment row. Create and Update share AddParameters for the
 * column values.
 */
namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
	using System.Data;
	using System.Collections.Generic;
	using TORSATRA.TALLETRA.SDK.BusinessEntities;
	using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
	using TORSATRA.TALLETRA.SDK.Schema;
	using TORSATRA.Framework;
	using TORSATRA.SqlDriver;
	
	//---------------------------------------------------------------------------------
	// AppointmentPersistence Class
	//---------------------------------------------------------------------------------
	
	/// <summary>
	/// AppointmentPersistence maintains the persistence of the Appointment and all
	/// descendent BusinessEntity classes (internal).
	/// </summary>
	internal static class AppointmentPersistence
	{
		#region Read Methods
		/// <summary>
		/// Hands back a new Appointment rather than null when id is 0 or the query finds nothing,
		/// so callers always get an entity and must judge a miss by its contents.
		/// </summary>
		internal static Appointment Read(ConnectionWrapper connection, int id)
		{
			Appointment entity = new Appointment();
			
			// An id of 0 means no stored record, so no query is sent at all.
			if(id != 0)
			{
				string sql = "SELECT * FROM [Appointment] WHERE ID = @id";
				
				CommandWrapper command = Sql.CreateCommand(sql, connection);
				// The id travels as a typed Int parameter, not as text inside the SQL.
				command.AddParameter("@id", SqlDbType.Int).Value = id;
				
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
				
				// A null row leaves the entity exactly as its constructor made it.
				if(row != null)
				{
					Populate(entity, connection, row);
				}
			}
			
			return entity;
		}
		
		/// <summary>
		/// Loads every row of the table; each row then costs further reads inside Populate for its
		/// definitions and custom info.
		/// </summary>
		internal static List<Appointment> ReadAll(ConnectionWrapper connection)
		{
			List<Appointment> entities = new List<Appointment>();
			
			string sql = "SELECT * FROM [Appointment]";
				
			CommandWrapper command = Sql.CreateCommand(sql, connection);
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
				
			foreach(DataRow row in table.Rows)
			{
				Appointment entity = new Appointment();
				Populate(entity, connection, row);
				entities.Add(entity);
			}
			
			return entities;
		}
		
		/// <summary>
		/// Loads the appointments of all the given series in one query; an empty parents list
		/// returns an empty list without touching the database.
		/// </summary>
		internal static List<Appointment> ReadAll(ConnectionWrapper connection, List<AppointmentSeries> parents)
		{
			List<Appointment> entities = new List<Appointment>();
			
			if(parents.Count > 0)
			{
				// Builds a comma-separated key list for the IN clause, e.g. series with IDs 4, 9
				// and 12 give "4, 9, 12".
				string parentIDs = string.Empty;
				
				foreach(AppointmentSeries parent in parents)
				{
					// The separator goes before every ID except the first, so the list has no
					// leading or trailing comma.
					if(parentIDs.Length > 0)
					{
						parentIDs += ", ";
					}
					
					parentIDs += Formatter.FormatInteger(parent.ID);
				}
			
				string sql = string.Format("SELECT * FROM [Appointment] WHERE AppointmentSeriesID IN ({0})", parentIDs);
				
				CommandWrapper command = Sql.CreateCommand(sql, connection);
				DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
				
				foreach(DataRow row in table.Rows)
				{
					Appointment entity = new Appointment();
					Populate(entity, connection, row);
					entities.Add(entity);
				}
			}
			
			return entities;
		}
		
		//---------------------------------------------------------------------------------
		// Populate Method
		//---------------------------------------------------------------------------------
		//
		// Populate takes a DataRow and extracts values into the entity.
		//
		
		internal static void Populate(Appointment entity, ConnectionWrapper connection, DataRow row)
		{
			// Only row is checked here; entity and connection are used as given.
			ArgumentValidation.CheckNull(row, "row");
			
			entity.ID = Sql.ReadInt(row, Schema.Appointment.ID);
			entity.AppointmentSeriesID = Sql.ReadInt(row, Schema.Appointment.AppointmentSeriesID);
			// Customer and AppUser are built from their stored ID alone, while the five status
			// definitions and CustomInfo are read in full through their persistence classes on the
			// same connection.
			entity.Customer = new TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo.Customer(Sql.ReadInt(row, Schema.Appointment.CustomerID));
			entity.Description = Sql.ReadString(row, Schema.Appointment.Description);
			entity.AppointmentStatus = BusinessEntities.Base.DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.Appointment.AppointmentStatus_DefID));
			entity.TentativeAppointmentStatusDetail = BusinessEntities.Base.DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.Appointment.TentativeAppointmentStatusDetail_DefID));
			entity.ScheduledAppointmentStatusDetail = BusinessEntities.Base.DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.Appointment.ScheduledAppointmentStatusDetail_DefID));
			entity.NoShowAppointmentStatusDetail = BusinessEntities.Base.DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.Appointment.NoShowAppointmentStatusDetail_DefID));
			entity.BlockedAppointmentStatusDetail = BusinessEntities.Base.DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.Appointment.BlockedAppointmentStatusDetail_DefID));
			entity.AppointmentTime = Sql.ReadDateTime(row, Schema.Appointment.AppointmentTime);
			entity.ElapsedTime = Sql.ReadInt(row, Schema.Appointment.ElapsedTime);
			entity.IsAllDay = Sql.ReadBoolean(row, Schema.Appointment.IsAllDay);
			entity.IsReminderSet = Sql.ReadBoolean(row, Schema.Appointment.IsReminderSet);
			entity.ReminderMinutes = Sql.ReadInt(row, Schema.Appointment.ReminderMinutes);
			entity.DateTentative = Sql.ReadDateTime(row, Schema.Appointment.DateTentative);
			entity.AdditionalInformation = Sql.ReadString(row, Schema.Appointment.AdditionalInformation);
			entity.AppUser = new BusinessInfo.AppUser(Sql.ReadInt(row, Schema.Appointment.AppUserID));
			entity.Notes = Sql.ReadString(row, Schema.Appointment.Notes);
			entity.CustomInfo = BusinessEntities.Base.CustomInfoPersistence.Read(connection, Sql.ReadInt(row, Schema.Appointment.CustomInfoID));
			entity.DateCreated = Sql.ReadDateTime(row, Schema.Appointment.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.Appointment.LastUpdated);
			// DBRowVersion is kept as raw bytes; AddParameters does not send it, so Create and
			// Update never write it.
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.Appointment.DBRowVersion);
			
			// Cleared after every assignment so a freshly loaded entity counts as unchanged and a
			// later Save will not issue an Update for it.
			entity.IsDirty = false;
		}
		#endregion
		
		#region Save Methods
		/// <summary>
		/// Returns true only when every step it ran succeeded. For example, an entity with ID 7,
		/// not marked for deletion, whose CustomInfo alone has changed: IsDirty becomes true,
		/// CustomInfo is saved, then Update runs.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, Appointment entity)
		{
			bool result = true;
			
			if(!entity.MarkedForDeletion)
			{
				// A change in CustomInfo alone marks the appointment dirty, so the row is
				// rewritten with the current CustomInfoID.
				entity.IsDirty |= entity.CustomInfo.IsDirty;
				result &= BusinessEntities.Base.CustomInfoPersistence.Save(connection, entity.CustomInfo);
			}
			
			// If the CustomInfo save failed, the appointment row is not written at all.
			if(result)
			{
				// Deletion takes priority; a new entity (ID 0) is created even when IsDirty is
				// false, and a clean existing entity leads to no SQL.
				if(entity.MarkedForDeletion)
				{
					result &= Delete(connection, entity);
				}
				else if(entity.ID == 0)
				{
					result &= Create(connection, entity);
				}
				else if(entity.IsDirty)
				{
					result &= Update(connection, entity);
				}
			}
			
			// CustomInfo is deleted only once the appointment row, which refers to it through
			// CustomInfoID, is gone.
			if(result && entity.MarkedForDeletion)
			{
				entity.CustomInfo.MarkedForDeletion = true;
				result &= BusinessEntities.Base.CustomInfoPersistence.Save(connection, entity.CustomInfo);
			}
			
			return result;
		}

		/// <summary>
		/// An entity with ID 0 has no row, so this returns true without sending anything.
		/// </summary>
		private static bool Delete(ConnectionWrapper connection, Appointment entity)
		{
			bool result = true;
			
			int rowCount = 0;
			
			if(entity.ID != 0)
			{
				string sql = "DELETE FROM [Appointment] WHERE ID = @id";
				
				CommandWrapper command = Sql.CreateCommand(sql, connection);
				
				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				// The outcome comes from Sql.Execute alone; rowCount is not read.
				result &= Sql.Execute(command, out rowCount);
				
				if(result)
				{
					// Records the deleted key in DatabaseUpdateLog with IsDeleteAction 1; this
					// runs only after the delete succeeded.
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('Appointment', @id, 1)";
					
					command = Sql.CreateCommand(sql, connection);
					
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					result &= Sql.Execute(command, out rowCount);
				}
			}
			
			return result;
		}

		private static bool Create(ConnectionWrapper connection, Appointment entity)
		{
			bool result = true;
			
			string sql = @"INSERT INTO [Appointment]
								(AppointmentSeriesID,
								CustomerID,
								Description,
								AppointmentStatus_DefID,
								TentativeAppointmentStatusDetail_DefID,
								ScheduledAppointmentStatusDetail_DefID,
								NoShowAppointmentStatusDetail_DefID,
								BlockedAppointmentStatusDetail_DefID,
								AppointmentTime,
								ElapsedTime,
								IsAllDay,
								IsReminderSet,
								ReminderMinutes,
								DateTentative,
								AdditionalInformation,
								AppUserID,
								Notes,
								CustomInfoID,
								LastUpdated,
								DateCreated)
						VALUES
							( @appointmentSeriesID, @customerID, @description, @appointmentStatus_DefID, @tentativeAppointmentStatusDetail_DefID, @scheduledAppointmentStatusDetail_DefID, @noShowAppointmentStatusDetail_DefID, @blockedAppointmentStatusDetail_DefID, @appointmentTime, @elapsedTime, @isAllDay, @isReminderSet, @reminderMinutes, @dateTentative, @additionalInformation, @appUserID, @notes, @customInfoID, getdate(), getdate())
						SELECT
							@@IDENTITY";
				
			CommandWrapper command = Sql.CreateCommand(sql, connection);
			
			AddParameters(command, entity);
			
			int id = 0;
			result &= Sql.ExecuteInsert(command, out id);
			// Storing the new key on the entity makes later Saves go to Update instead of
			// inserting again.
			entity.ID = id;
			
			entity.IsDirty = false;
			
			return result;
		}
		
		/// <summary>
		/// Rewrites every column AddParameters supplies and stamps LastUpdated with server time;
		/// DateCreated and DBRowVersion are left unchanged.
		/// </summary>
		private static bool Update(ConnectionWrapper connection, Appointment entity)
		{
			bool result = true;
			
			int rowCount = 0;
			
			string sql = @"UPDATE [Appointment]
						SET
							AppointmentSeriesID = @appointmentSeriesID,
							CustomerID = @customerID,
							Description = @description,
							AppointmentStatus_DefID = @appointmentStatus_DefID,
							TentativeAppointmentStatusDetail_DefID = @tentativeAppointmentStatusDetail_DefID,
							ScheduledAppointmentStatusDetail_DefID = @scheduledAppointmentStatusDetail_DefID,
							NoShowAppointmentStatusDetail_DefID = @noShowAppointmentStatusDetail_DefID,
							BlockedAppointmentStatusDetail_DefID = @blockedAppointmentStatusDetail_DefID,
							AppointmentTime = @appointmentTime,
							ElapsedTime = @elapsedTime,
							IsAllDay = @isAllDay,
							IsReminderSet = @isReminderSet,
							ReminderMinutes = @reminderMinutes,
							DateTentative = @dateTentative,
							AdditionalInformation = @additionalInformation,
							AppUserID = @appUserID,
							Notes = @notes,
							CustomInfoID = @customInfoID,
							LastUpdated = getdate()WHERE ID = @id";
				
			CommandWrapper command = Sql.CreateCommand(sql, connection);
			
			AddParameters(command, entity);
			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			
			result &= Sql.Execute(command, out rowCount);
			
			// IsDirty stays set when the update fails, so the next Save tries again.
			if(result)
			{
				entity.IsDirty = false;
			}
			
			return result;
		}

		/// <summary>
		/// Fills the named parameters shared by the INSERT and UPDATE statements. It reads ID from
		/// Customer, the five status definitions, AppUser and CustomInfo, so none of these may be
		/// null.
		/// </summary>
		private static void AddParameters(CommandWrapper command, Appointment entity)
		{
			Sql.SetParameter(command, "@appointmentSeriesID", Schema.Appointment.AppointmentSeriesID, entity.AppointmentSeriesID);
			Sql.SetParameter(command, "@customerID", Schema.Appointment.CustomerID, entity.Customer.ID);
			Sql.SetParameter(command, "@description", Schema.Appointment.Description, entity.Description);
			Sql.SetParameter(command, "@appointmentStatus_DefID", Schema.Appointment.AppointmentStatus_DefID, entity.AppointmentStatus.ID);
			Sql.SetParameter(command, "@tentativeAppointmentStatusDetail_DefID", Schema.Appointment.TentativeAppointmentStatusDetail_DefID, entity.TentativeAppointmentStatusDetail.ID);
			Sql.SetParameter(command, "@scheduledAppointmentStatusDetail_DefID", Schema.Appointment.ScheduledAppointmentStatusDetail_DefID, entity.ScheduledAppointmentStatusDetail.ID);
			Sql.SetParameter(command, "@noShowAppointmentStatusDetail_DefID", Schema.Appointment.NoShowAppointmentStatusDetail_DefID, entity.NoShowAppointmentStatusDetail.ID);
			Sql.SetParameter(command, "@blockedAppointmentStatusDetail_DefID", Schema.Appointment.BlockedAppointmentStatusDetail_DefID, entity.BlockedAppointmentStatusDetail.ID);
			Sql.SetParameter(command, "@appointmentTime", Schema.Appointment.AppointmentTime, entity.AppointmentTime);
			Sql.SetParameter(command, "@elapsedTime", Schema.Appointment.ElapsedTime, entity.ElapsedTime);
			Sql.SetParameter(command, "@isAllDay", Schema.Appointment.IsAllDay, entity.IsAllDay);
			Sql.SetParameter(command, "@isReminderSet", Schema.Appointment.IsReminderSet, entity.IsReminderSet);
			Sql.SetParameter(command, "@reminderMinutes", Schema.Appointment.ReminderMinutes, entity.ReminderMinutes);
			Sql.SetParameter(command, "@dateTentative", Schema.Appointment.DateTentative, entity.DateTentative);
			Sql.SetParameter(command, "@additionalInformation", Schema.Appointment.AdditionalInformation, entity.AdditionalInformation);
			Sql.SetParameter(command, "@appUserID", Schema.Appointment.AppUserID, entity.AppUser.ID);
			Sql.SetParameter(command, "@notes", Schema.Appointment.Notes, entity.Notes);
			Sql.SetParameter(command, "@customInfoID", Schema.Appointment.CustomInfoID, entity.CustomInfo.ID);
		}
		#endregion
	}
}
