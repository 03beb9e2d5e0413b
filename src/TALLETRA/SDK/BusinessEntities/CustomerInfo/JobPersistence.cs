/*
 * Loads, lists and saves Job rows through the SqlDriver helpers, mapping each DataRow onto a Job
 * in Populate. Read and ReadAll both hand rows to Populate, which also loads the job's status
 * definition and custom info. Save picks Delete, Create or Update from the entity's flags and
 * keeps its CustomInfo in step: the custom info is saved before the job on create or update, and
 * deleted after it on removal. Create and Update share AddParameters, and every write reports
 * success as a bool rather than throwing.
 */
using TORSATRA.SqlDriver;
using TORSATRA.Framework;
using System.Data;
using System.Data.SqlTypes;
using System.Collections.Generic;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.Schema;
using JobSchema = TORSATRA.TALLETRA.SDK.Schema.Job;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo
{
	internal static class JobPersistence
	{
		internal static Job Read(ConnectionWrapper connection, int id)
		{
			Job entity = new Job();

			// An ID of zero skips the query, and a missing row leaves the defaults, so the caller
			// gets a new Job back in every case, never null.
			if (id != 0)
			{
				string query = "SELECT * FROM [Job] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(query, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = id;

				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));

				if (row != null)
				{
					Populate(entity, connection, row);
				}
			}

			return entity;
		}

		internal static List<Job> ReadAll(ConnectionWrapper connection)
		{
			List<Job> collection = new List<Job>();

			string query = "SELECT * FROM [Job]";

			CommandWrapper command = Sql.CreateCommand(query, connection);

			DataTable resultTable = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

			// Each row costs further reads inside Populate for its status definition and custom
			// info.
			foreach (DataRow row in resultTable.Rows)
			{
				Job entity = new Job();
				Populate(entity, connection, row);
				collection.Add(entity);
			}

			return collection;
		}

		internal static void Populate(Job entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, JobSchema.ID);
			entity.Code = Sql.ReadString(row, JobSchema.Code);
			entity.Description = Sql.ReadString(row, JobSchema.Description);
			// Only the customer ID is set here; the customer's other data is not loaded.
			entity.Customer = new Customer(Sql.ReadInt(row, JobSchema.CustomerID));
			entity.JobStatus = DefinitionPersistence.Read(connection, Sql.ReadInt(row, JobSchema.JobStatus_DefID));
			entity.CustomInfo = CustomInfoPersistence.Read(connection, Sql.ReadInt(row, JobSchema.CustomInfoID));
			entity.Notes = Sql.ReadString(row, JobSchema.Notes);
			entity.DateCreated = Sql.ReadDateTime(row, JobSchema.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, JobSchema.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, JobSchema.DBRowVersion);

			// Cleared last so that a freshly loaded job counts as unchanged and Save skips Update
			// for it.
			entity.IsDirty = false;
		}

		internal static bool Save(ConnectionWrapper connection, Job entity)
		{
			bool success = true;

			if (!entity.MarkedForDeletion)
			{
				// Read before CustomInfo is saved, so a change made only in the custom info still
				// causes the job row to be updated.
				entity.IsDirty |= entity.CustomInfo.IsDirty;
				// Saved first so a new CustomInfo has its ID before AddParameters writes that ID
				// into CustomInfoID.
				success &= CustomInfoPersistence.Save(connection, entity.CustomInfo);
			}

			// A failed CustomInfo save stops the job row from being written at all.
			if (success)
			{
				if (entity.MarkedForDeletion)
				{
					success &= Delete(connection, entity); 
				}
				else if (entity.ID == 0)
				{
					success &= Create(connection, entity); 
				}
				else if (entity.IsDirty)
				{
					success &= Update(connection, entity); 
				}
			}

			// The custom info goes only after the job row that refers to it is gone; if the job
			// delete failed, both rows stay.
			if (success && entity.MarkedForDeletion)
			{
				entity.CustomInfo.MarkedForDeletion = true;
				success &= CustomInfoPersistence.Save(connection, entity.CustomInfo);
			}

			return success;
		}

		private static bool Delete(ConnectionWrapper connection, Job entity)
		{
			bool success = true;
			int rowsAffected = 0;

			// A job with ID zero was never stored, so there is nothing to remove and the call
			// reports success.
			if (entity.ID != 0)
			{
				string deleteQuery = "DELETE FROM [Job] WHERE ID = @id";

				CommandWrapper deleteCommand = Sql.CreateCommand(deleteQuery, connection);
				deleteCommand.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				success &= Sql.Execute(deleteCommand, out rowsAffected);

				// The removal is recorded in DatabaseUpdateLog, with IsDeleteAction 1 and the
				// job's ID as PrimaryKey, only after the delete itself succeeded.
				if (success)
				{
					deleteQuery = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) " +
						"VALUES ('Job', @id, 1)"; 

					deleteCommand = Sql.CreateCommand(deleteQuery, connection);
					deleteCommand.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					success &= Sql.Execute(deleteCommand, out rowsAffected); 
				}
			}

			return success;
		}

		private static bool Create(ConnectionWrapper connection, Job entity)
		{
			bool success = true;

			// Both dates come from the server clock through getdate(), and the trailing SELECT
			// @@IDENTITY yields the new row's ID, which is then written back into entity.ID.
			string insertQuery = "INSERT INTO [Job] (Code, Description, CustomerID, JobStatus_DefID, CustomInfoID, Notes, LastUpdated, DateCreated) " +
				"VALUES	( @code, @description, @customerID, @jobStatus_DefID, @customInfoID, @notes, getdate(), getdate()) " +
				"SELECT	@@IDENTITY";

			CommandWrapper insertCommand = Sql.CreateCommand(insertQuery, connection);
			AddParameters(insertCommand, entity);

			int newID = 0;
			success &= Sql.ExecuteInsert(insertCommand, out newID);
			entity.ID = newID;

			entity.IsDirty = false;
            
			return success;
		}

		private static bool Update(ConnectionWrapper connection, Job entity)
		{
			bool success = true;
			int rowsAffected = 0;

			string updateQuery = "UPDATE [Job]" +
				"	SET" +
				"	Code = @code, Description = @description, CustomerID = @customerID, JobStatus_DefID = @jobStatus_DefID, CustomInfoID = @customInfoID, Notes = @notes, LastUpdated = getdate()" +
				"WHERE ID = @id";

			CommandWrapper updateCommand = Sql.CreateCommand(updateQuery, connection);
			AddParameters(updateCommand, entity);
			// Added here rather than in AddParameters because the insert statement has no @id.
			updateCommand.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

			success &= Sql.Execute(updateCommand, out rowsAffected);

			// The dirty flag is cleared only if the update succeeded.
			if (success)
			{
				entity.IsDirty = false;
			}
			
			return success;
		}

		/// <summary>
		/// Shared by Create and Update; Customer, JobStatus and CustomInfo must be non-null, since
		/// their IDs are read.
		/// </summary>
		private static void AddParameters(CommandWrapper command, Job entity)
		{
			Sql.SetParameter(command, "@code", JobSchema.Code, entity.Code);
			Sql.SetParameter(command, "@description", JobSchema.Description, entity.Description);
			Sql.SetParameter(command, "@customerID", JobSchema.CustomerID, entity.Customer.ID);
			Sql.SetParameter(command, "@jobStatus_DefID", JobSchema.JobStatus_DefID, entity.JobStatus.ID);
			Sql.SetParameter(command, "@customInfoID", JobSchema.CustomInfoID, entity.CustomInfo.ID);
			Sql.SetParameter(command, "@notes", JobSchema.Notes, entity.Notes);
		}
	}
}
