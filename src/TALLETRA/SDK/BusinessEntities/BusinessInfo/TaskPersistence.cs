/*
 * Loads and saves Task entities in the [Task] table, following the same Read, ReadAll, Populate
 * and Save pattern as CustomInfoPersistence. Populate resolves the type and status through
 * DefinitionPersistence.Read on the same connection. The customer and the two users become ID-only
 * objects with nothing else loaded. Save chooses Delete, Create or Update from the deletion mark,
 * ID and dirty flag. Create and Update bind the same ten columns through AddParameters, storing
 * only the IDs of referenced objects.
 */
using System.Collections.Generic;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

#pragma warning disable 648

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	#region TaskPersistence
	internal static class TaskPersistence
	{
		/// <summary>
		/// An id of 0 or a missing row returns the new, unpopulated Task rather than null.
		/// </summary>
		internal static Task Read(ConnectionWrapper connection, int id)
		{
			Task elem = new Task();

			if (id != 0)
			{
				string sqlText = "SELECT * FROM [Task] WHERE ID = @id";

				CommandWrapper cmd = Sql.CreateCommand(sqlText, connection);
				cmd.AddParameter("@id", SqlDbType.Int).Value = id;

				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(cmd));
				if (row != null)
				{
					Populate(elem, connection, row);
				}
			}

			return elem;
		}


		#region ReadAll
		/// <summary>
		/// Each row also goes through the two DefinitionPersistence.Read calls inside Populate, on
		/// the same connection.
		/// </summary>
		internal static List<Task> ReadAll(ConnectionWrapper connection)
		{
			List<Task> objectList = new List<Task>();

			string sqlText = "SELECT * FROM [Task]";
			CommandWrapper cmd = Sql.CreateCommand(sqlText, connection);
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(cmd));

			foreach (DataRow row in table.Rows)
			{
				Task temp = new Task();
				Populate(temp, connection, row);
				objectList.Add(temp);
			}

			return objectList;
		}
		#endregion


		internal static void Populate(Task entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");
			
			entity.ID = Sql.ReadInt(row, Schema.Task.ID);
			// TaskType and TaskStatus are resolved from their stored definition IDs through
			// DefinitionPersistence.Read.
			entity.TaskType = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.Task.TaskType_DefID));
			entity.TaskStatus = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.Task.TaskStatus_DefID));
			// Customer, AppUser and CompletedAppUser are built from their stored IDs alone, and
			// their other fields keep constructor defaults. An object is created whatever ID is
			// read, so these references are set after Populate.
			entity.Customer = new CustomerInfo.Customer(Sql.ReadInt(row, Schema.Task.CustomerID));
			entity.AppUser = new AppUser(Sql.ReadInt(row, Schema.Task.AppUserID));
			entity.Description = Sql.ReadString(row, Schema.Task.Description);
			entity.Notes = Sql.ReadString(row, Schema.Task.Notes);
			entity.DateDue = Sql.ReadDateTime(row, Schema.Task.DateDue);
			entity.IsActive = Sql.ReadBoolean(row, Schema.Task.IsActive);
			entity.DateCompleted = Sql.ReadDateTime(row, Schema.Task.DateCompleted);
			entity.CompletedAppUser = new AppUser(Sql.ReadInt(row, Schema.Task.CompletedAppUserID));
			entity.DateCreated = Sql.ReadDateTime(row, Schema.Task.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.Task.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.Task.DBRowVersion);
			entity.IsDirty = false;
		}
		
		/// <summary>
		/// Same decision order as for CustomInfo: the deletion mark comes first, then ID 0 goes to
		/// Create, and a stored ID runs Update only when IsDirty is true. A stored, clean, unmarked
		/// task runs no SQL and returns true.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, Task entity)
		{
			bool success = true;

			if (success)
			{
				if (entity.MarkedForDeletion)
				{
					success &= Delete(connection, entity);
				}
				else
				{
					if (entity.ID == 0)
					{
						success &= Create(connection, entity);
					}
					else
					{
						if (entity.IsDirty)
						{
							success &= Update(connection, entity);
						}
					}
				}
			}

			return success;
		}

		#region Delete
		private static bool Delete(ConnectionWrapper connection, Task entity)
		{
			bool success = true;
			int recordsAffected = 0;

			// ID 0 means the task was never stored, so no SQL runs and Delete returns true.
			if (entity.ID != 0)
			{
				string sqlText = "DELETE FROM [Task] WHERE ID = @id";

				CommandWrapper cmd = Sql.CreateCommand(sqlText, connection);
				cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

				success &= Sql.Execute(cmd, out recordsAffected);

				if (success)
				{
					// The log row is written only after a successful DELETE, with table name
					// 'Task' and the key. A failed log insert makes the whole Delete return false.
					sqlText = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('Task', @id, 1)";
					cmd = Sql.CreateCommand(sqlText, connection);
					cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					success &= Sql.Execute(cmd, out recordsAffected);
				}
			}

			return success;
		}
		#endregion


		#region Create
		private static bool Create(ConnectionWrapper connection, Task entity)
		{
			bool success = true;

			// The server fills DateCreated and LastUpdated with getdate(), and SELECT @@IDENTITY
			// hands the new key back to ExecuteInsert.
			string sqlText = @"INSERT INTO [Task] 
							(TaskType_DefID, TaskStatus_DefID, CustomerID, AppUserID, Description, Notes, DateDue, IsActive, DateCompleted, CompletedAppUserID, LastUpdated, DateCreated)
							VALUES
							( @taskType_DefID, @taskStatus_DefID, @customerID, @appUserID, @description, @notes, @dateDue, @isActive, @dateCompleted, @completedAppUserID, getdate(), getdate())
							SELECT	@@IDENTITY";

			CommandWrapper cmd = Sql.CreateCommand(sqlText, connection);
			AddParameters(cmd, entity);

			int id;
			success &= Sql.ExecuteInsert(cmd, out id);

			// Storing the generated key sends later saves to Update.
			entity.ID = id;
			entity.IsDirty = false;

			return success;
		}
		#endregion


		#region Update
		private static bool Update(ConnectionWrapper connection, Task entity)
		{
			bool success = true;
			int recordsAffected = 0;

			// The server restamps LastUpdated; an update never changes DateCreated.
			string sqlText = @"UPDATE [Task]
							SET	TaskType_DefID = @taskType_DefID, TaskStatus_DefID = @taskStatus_DefID, CustomerID = @customerID, AppUserID = @appUserID, Description = @description, Notes = @notes, DateDue = @dateDue, IsActive = @isActive, DateCompleted = @dateCompleted, CompletedAppUserID = @completedAppUserID, LastUpdated = getdate()
							WHERE ID = @id";

			CommandWrapper cmd = Sql.CreateCommand(sqlText, connection);
			AddParameters(cmd, entity);
			cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

			success &= Sql.Execute(cmd, out recordsAffected);

			// The dirty flag is cleared only when the execute succeeded.
			if (success)
			{
				entity.IsDirty = false;
			}

			return success;
		}
		#endregion


		#region AddParameters
		/// <summary>
		/// Only the IDs of TaskType, TaskStatus, Customer, AppUser and CompletedAppUser are stored,
		/// so each of these references must be non-null here. Populate always assigns all five.
		/// Parameter names must match the placeholders in both the Create and Update SQL.
		/// </summary>
		private static void AddParameters(CommandWrapper command, Task entity)
		{
			Sql.SetParameter(command, "@taskType_DefID", Schema.Task.TaskType_DefID, entity.TaskType.ID);
			Sql.SetParameter(command, "@taskStatus_DefID", Schema.Task.TaskStatus_DefID, entity.TaskStatus.ID);
			Sql.SetParameter(command, "@customerID", Schema.Task.CustomerID, entity.Customer.ID);
			Sql.SetParameter(command, "@appUserID", Schema.Task.AppUserID, entity.AppUser.ID);
			Sql.SetParameter(command, "@description", Schema.Task.Description, entity.Description);
			Sql.SetParameter(command, "@notes", Schema.Task.Notes, entity.Notes);
			Sql.SetParameter(command, "@dateDue", Schema.Task.DateDue, entity.DateDue);
			Sql.SetParameter(command, "@isActive", Schema.Task.IsActive, entity.IsActive);
			Sql.SetParameter(command, "@dateCompleted", Schema.Task.DateCompleted, entity.DateCompleted);
			Sql.SetParameter(command, "@completedAppUserID", Schema.Task.CompletedAppUserID, entity.CompletedAppUser.ID);
		}
		#endregion
	}
	#endregion
}

#pragma warning restore 648
