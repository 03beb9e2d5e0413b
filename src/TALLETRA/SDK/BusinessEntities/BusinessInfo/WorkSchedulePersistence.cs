/*
 * Loads and stores WorkSchedule rows. Each row carries ProviderID, ResourceID and
 * BusinessInformationID columns plus a day value, an exception date and open, close and lunch
 * times. Rows are read by id, all at once, or in one batch for a list of parents of one of the
 * three kinds; every path builds a new entity per row and fills it through Populate. Save sends an
 * entity to Delete, Create or Update according to its state. Create and Update share
 * AddParameters, and every successful delete is also recorded in DatabaseUpdateLog.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	internal static class WorkSchedulePersistence
	{
		#region Read, ReadAll, Populate

		internal static WorkSchedule Read(ConnectionWrapper connection, int id)
		{
			// When id is 0 or no row matches, an unpopulated new WorkSchedule is returned rather
			// than null.
			WorkSchedule entity = new WorkSchedule();

			// workschedule.id = 0 or null doesn't exist in the table so we just return a non-existent work schedule 
			// this is more efficient and also prevents a null reference exception or a possible sql error if ExecuteDataSet fails
			if (id != 0)
			{
				string selectStatement = "SELECT * FROM [WorkSchedule] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(selectStatement, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = id;
	
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
				if (row != null)
				{
					Populate(entity, connection, row);
				}
			}
				
			return entity;
		}

		internal static List<WorkSchedule> ReadAll(ConnectionWrapper connection)
		{			
			List<WorkSchedule> entities = new List<WorkSchedule>();

			string selectStatement = "SELECT * FROM [WorkSchedule]";			
			CommandWrapper command = Sql.CreateCommand(selectStatement, connection);
	
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
			foreach (DataRow row in table.Rows)
			{
				WorkSchedule entity = new WorkSchedule();
				Populate(entity, connection, row);
				entities.Add(entity);
			}
				
			return entities;
		}
		
		/// <summary>
		/// Fetches the schedules of many business-information parents in one query. An empty list
		/// returns an empty result without touching the database, which also keeps the statement
		/// from ending in an empty IN (); a null list throws at parents.Count.
		/// </summary>
		internal static List<WorkSchedule> ReadAll(ConnectionWrapper connection, List<BusinessInformation> parents)
		{			
			List<WorkSchedule> entities = new List<WorkSchedule>();
			
			if(parents.Count > 0)
			{
				string businessInformationIDList = string.Empty;
                foreach (BusinessInformation parent in parents)
				{
					// The separator is added only once the text is non-empty, so there is no
					// leading or trailing comma: three parents give their three formatted IDs
					// joined by two ", " separators.
					if(businessInformationIDList.Length > 0)
					{
						businessInformationIDList += ", ";
					}
					businessInformationIDList += Formatter.FormatInteger(parent.ID);
				}

				// Duplicate parent IDs only repeat inside the IN list; each matching row is still
				// returned once.
				string selectStatement = string.Format("SELECT * FROM [WorkSchedule] WHERE BusinessInformationID IN ({0})", businessInformationIDList);			
				CommandWrapper command = Sql.CreateCommand(selectStatement, connection);		
				DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
				foreach (DataRow row in table.Rows)
				{
					WorkSchedule entity = new WorkSchedule();
					Populate(entity, connection, row);
					entities.Add(entity);
				}				
				
			}
	
			return entities;
		}
		
		/// <summary>
		/// Same batching as the business-information overload, matched on ProviderID instead.
		/// </summary>
		internal static List<WorkSchedule> ReadAll(ConnectionWrapper connection, List<Provider> parents)
		{			
			List<WorkSchedule> entities = new List<WorkSchedule>();
			
			if(parents.Count > 0)
			{
				string providerIDList = string.Empty;
                foreach (Provider parent in parents)
				{
					if(providerIDList.Length > 0)
					{
						providerIDList += ", ";
					}
					providerIDList += Formatter.FormatInteger(parent.ID);
				}

				string selectStatement = string.Format("SELECT * FROM [WorkSchedule] WHERE ProviderID IN ({0})", providerIDList);			
				CommandWrapper command = Sql.CreateCommand(selectStatement, connection);		
				DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
				foreach (DataRow row in table.Rows)
				{
					WorkSchedule entity = new WorkSchedule();
					Populate(entity, connection, row);
					entities.Add(entity);
				}				
				
			}
	
			return entities;
		}
		
		/// <summary>
		/// Same batching again, matched on ResourceID.
		/// </summary>
		internal static List<WorkSchedule> ReadAll(ConnectionWrapper connection, List<Resource> parents)
		{			
			List<WorkSchedule> entities = new List<WorkSchedule>();
			
			if(parents.Count > 0)
			{
				string resourceIDList = string.Empty;
                foreach (Resource parent in parents)
				{
					if(resourceIDList.Length > 0)
					{
						resourceIDList += ", ";
					}
					resourceIDList += Formatter.FormatInteger(parent.ID);
				}

				string selectStatement = string.Format("SELECT * FROM [WorkSchedule] WHERE ResourceID IN ({0})", resourceIDList);			
				CommandWrapper command = Sql.CreateCommand(selectStatement, connection);		
				DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
				foreach (DataRow row in table.Rows)
				{
					WorkSchedule entity = new WorkSchedule();
					Populate(entity, connection, row);
					entities.Add(entity);
				}				
				
			}
	
			return entities;
		}
		

		internal static void Populate(WorkSchedule entity, ConnectionWrapper connection, DataRow row)
		{
			// The row is checked with ArgumentValidation.CheckNull before any entity field is
			// written.
			ArgumentValidation.CheckNull(row, "row");
				
			entity.ID = Sql.ReadInt(row, Schema.WorkSchedule.ID);
			entity.ProviderID = Sql.ReadInt(row, Schema.WorkSchedule.ProviderID);
			entity.ResourceID = Sql.ReadInt(row, Schema.WorkSchedule.ResourceID);
			entity.BusinessInformationID = Sql.ReadInt(row, Schema.WorkSchedule.BusinessInformationID);
			entity.ExceptionDate = Sql.ReadDateTime(row, Schema.WorkSchedule.ExceptionDate);
			entity.DayValue = Sql.ReadInt(row, Schema.WorkSchedule.DayValue);
			// The four time columns go through Sql.ReadTime, while ExceptionDate is read as a full
			// DateTime.
			entity.OpenTime = Sql.ReadTime(row, Schema.WorkSchedule.OpenTime);
			entity.CloseTime = Sql.ReadTime(row, Schema.WorkSchedule.CloseTime);
			entity.LunchStartTime = Sql.ReadTime(row, Schema.WorkSchedule.LunchStartTime);
			entity.LunchEndTime = Sql.ReadTime(row, Schema.WorkSchedule.LunchEndTime);
			entity.DateCreated = Sql.ReadDateTime(row, Schema.WorkSchedule.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.WorkSchedule.LastUpdated);
            entity.DBRowVersion = Sql.ReadBinary(row, Schema.WorkSchedule.DBRowVersion);
			// The flag is cleared after all assignments, so whatever the setters above do to it, a
			// freshly loaded schedule ends with its flag cleared.
			entity.IsDirty = false;
		}
		
		
		#endregion

		#region Insert, Delete, Update

		internal static bool Save(ConnectionWrapper connection, WorkSchedule entity)
		{
			bool success = true;
	
			if (success)
			{
				// Deletion is checked first, so an entity marked for deletion is never inserted or
				// updated; with ID 0 it reaches Delete, which skips the database and returns true.
				// Otherwise ID 0 means not yet stored, and a stored entity is written only when
				// dirty, so a clean one returns true with no query.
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
			
			return success;
		}

		private static bool Delete(ConnectionWrapper connection, WorkSchedule entity)
		{
			bool success = true;
			int rowsAffected = 0;

			if (entity.ID != 0)
			{
				string deleteStatement = "DELETE FROM [WorkSchedule] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(deleteStatement, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				
				// rowsAffected is not inspected; the log insert below depends only on Execute's
				// result.
				success &= Sql.Execute(command, out rowsAffected);
				
				if (success)
				{
					// Records the deleted key with IsDeleteAction 1, only after the delete
					// succeeded, and its own result is combined into the return value.
					deleteStatement = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('WorkSchedule', @id, 1)";
					
					command = Sql.CreateCommand(deleteStatement, connection);
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					
					success &= Sql.Execute(command, out rowsAffected);
				}
			}
						
			return success;
						
		}

		private static bool Create(ConnectionWrapper connection, WorkSchedule entity)
		{
			bool success = true;
			
			// Both timestamps come from the server's getdate(), and the trailing SELECT @@IDENTITY
			// yields the new key that ExecuteInsert returns in id; the entity's DateCreated,
			// LastUpdated and DBRowVersion are not refreshed.
			string insertStatement = "INSERT INTO [WorkSchedule] (ProviderID, ResourceID, BusinessInformationID, ExceptionDate, DayValue, OpenTime, CloseTime, LunchStartTime, LunchEndTime, LastUpdated, DateCreated) VALUES\t( @providerID, @resourceID, @businessInformationID, @exceptionDate, @dayValue, @openTime, @closeTime, @lunchStartTime, @lunchEndTime, getdate(), getdate()) SELECT\t@@IDENTITY";
					
			CommandWrapper command = Sql.CreateCommand(insertStatement, connection);
			AddParameters(command, entity);
						
			int id = 0;
			success &= Sql.ExecuteInsert(command, out id);
						
			// ID and the cleared flag are assigned whether or not the insert reported success.
			entity.ID = id;
			entity.IsDirty = false;
			
			return success;				
		}

		private static bool Update(ConnectionWrapper connection, WorkSchedule entity)
		{
			bool success = true;
			int rowsAffected = 0;
			
			string updateStatement = "UPDATE [WorkSchedule]\tSET\tProviderID = @providerID, ResourceID = @resourceID, BusinessInformationID = @businessInformationID, ExceptionDate = @exceptionDate, DayValue = @dayValue, OpenTime = @openTime, CloseTime = @closeTime, LunchStartTime = @lunchStartTime, LunchEndTime = @lunchEndTime, LastUpdated = getdate()WHERE ID = @id";
				
			CommandWrapper command = Sql.CreateCommand(updateStatement, connection);
			AddParameters(command, entity);			
			
			// @id is added here rather than in AddParameters because the INSERT statement has no
			// @id placeholder.
			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;	

			success &= Sql.Execute(command, out rowsAffected);
			
			// The affected row count is not checked.
			if (success)
				entity.IsDirty = false;
			
			return success;		
		}
		
		#endregion

		#region - Helpers -
		
		private static void AddParameters(CommandWrapper command, WorkSchedule entity)
		{
			// These names must match placeholders in both the INSERT and UPDATE statements, since
			// both use this helper; each call also passes the Schema column alongside the value.
			Sql.SetParameter(command, "@providerID", Schema.WorkSchedule.ProviderID, entity.ProviderID);
			Sql.SetParameter(command, "@resourceID", Schema.WorkSchedule.ResourceID, entity.ResourceID);
			Sql.SetParameter(command, "@businessInformationID", Schema.WorkSchedule.BusinessInformationID, entity.BusinessInformationID);
			Sql.SetParameter(command, "@exceptionDate", Schema.WorkSchedule.ExceptionDate, entity.ExceptionDate);
			Sql.SetParameter(command, "@dayValue", Schema.WorkSchedule.DayValue, entity.DayValue);
			Sql.SetParameter(command, "@openTime", Schema.WorkSchedule.OpenTime, entity.OpenTime);
			Sql.SetParameter(command, "@closeTime", Schema.WorkSchedule.CloseTime, entity.CloseTime);
			Sql.SetParameter(command, "@lunchStartTime", Schema.WorkSchedule.LunchStartTime, entity.LunchStartTime);
			Sql.SetParameter(command, "@lunchEndTime", Schema.WorkSchedule.LunchEndTime, entity.LunchEndTime);
		}

		#endregion

	}
}
