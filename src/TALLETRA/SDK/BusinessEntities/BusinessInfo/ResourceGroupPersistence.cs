/*
 * Moves ResourceGroup entities between memory and the ResourceGroup table through the Sql helper.
 * Read and ReadAll run SELECTs and hand each row to Populate, which copies the columns into the
 * entity and clears its flag. Save picks Delete, Create or Update from the entity's state. Create
 * and Update share AddParameters for the column values, and a delete is also written to
 * DatabaseUpdateLog.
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
	internal static class ResourceGroupPersistence
	{
		#region Read, ReadAll, Populate

		internal static ResourceGroup Read(ConnectionWrapper connection, int id)
		{
			// When id is 0 or no row matches, an unpopulated new ResourceGroup is returned rather
			// than null, so callers tell a miss apart by its contents.
			ResourceGroup entity = new ResourceGroup();

			// resourcegroup.id = 0 or null doesn't exist in the table so we just return a non-existent resource group 
			// this is more efficient and also prevents a null reference exception or a possible sql error if ExecuteDataSet fails
			if (id != 0)
			{
				string selectStatement = "SELECT * FROM [ResourceGroup] WHERE ID = @id";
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

		internal static List<ResourceGroup> ReadAll(ConnectionWrapper connection)
		{			
			List<ResourceGroup> entities = new List<ResourceGroup>();

			string selectStatement = "SELECT * FROM [ResourceGroup]";			
			CommandWrapper command = Sql.CreateCommand(selectStatement, connection);
	
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
			foreach (DataRow row in table.Rows)
			{
				ResourceGroup entity = new ResourceGroup();
				Populate(entity, connection, row);
				entities.Add(entity);
			}
				
			return entities;
		}
		

		internal static void Populate(ResourceGroup entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");
				
			entity.ID = Sql.ReadInt(row, Schema.ResourceGroup.ID);
			entity.Code = Sql.ReadString(row, Schema.ResourceGroup.Code);
			entity.Name = Sql.ReadString(row, Schema.ResourceGroup.Name);
			entity.IsActive = Sql.ReadBoolean(row, Schema.ResourceGroup.IsActive);
			entity.Icon = Sql.ReadImage(row, Schema.ResourceGroup.Icon);
			entity.Notes = Sql.ReadString(row, Schema.ResourceGroup.Notes);
			entity.DateCreated = Sql.ReadDateTime(row, Schema.ResourceGroup.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.ResourceGroup.LastUpdated);
            entity.DBRowVersion = Sql.ReadBinary(row, Schema.ResourceGroup.DBRowVersion);
			// The flag is cleared after all assignments, so whatever the setters above do to it, a
			// freshly loaded entity ends with its flag cleared.
			entity.IsDirty = false;
		}
		
		
		#endregion

		#region Insert, Delete, Update

		internal static bool Save(ConnectionWrapper connection, ResourceGroup entity)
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

		private static bool Delete(ConnectionWrapper connection, ResourceGroup entity)
		{
			bool success = true;
			int rowsAffected = 0;

			if (entity.ID != 0)
			{
				string deleteStatement = "DELETE FROM [ResourceGroup] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(deleteStatement, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				
				// rowsAffected is not inspected; the log insert below depends only on Execute's
				// result.
				success &= Sql.Execute(command, out rowsAffected);
				
				if (success)
				{
					// Records the deleted key with IsDeleteAction 1, only after the delete
					// succeeded, and its own result is combined into the return value.
					deleteStatement = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('ResourceGroup', @id, 1)";
					
					command = Sql.CreateCommand(deleteStatement, connection);
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					
					success &= Sql.Execute(command, out rowsAffected);
				}
			}
						
			return success;
						
		}

		private static bool Create(ConnectionWrapper connection, ResourceGroup entity)
		{
			bool success = true;
			
			// Both timestamps come from the server's getdate(), and the trailing SELECT @@IDENTITY
			// yields the new key that ExecuteInsert returns in id; the entity's DateCreated,
			// LastUpdated and DBRowVersion are not refreshed.
			string insertStatement = "INSERT INTO [ResourceGroup] (Code, Name, IsActive, Icon, Notes, LastUpdated, DateCreated) VALUES\t( @code, @name, @isActive, @icon, @notes, getdate(), getdate()) SELECT\t@@IDENTITY";
					
			CommandWrapper command = Sql.CreateCommand(insertStatement, connection);
			AddParameters(command, entity);
						
			int id = 0;
			success &= Sql.ExecuteInsert(command, out id);
						
			// ID and the cleared flag are assigned whether or not the insert reported success.
			entity.ID = id;
			entity.IsDirty = false;
			
			return success;				
		}

		private static bool Update(ConnectionWrapper connection, ResourceGroup entity)
		{
			bool success = true;
			int rowsAffected = 0;
			
			string updateStatement = "UPDATE [ResourceGroup]\tSET\tCode = @code, Name = @name, IsActive = @isActive, Icon = @icon, Notes = @notes, LastUpdated = getdate()WHERE ID = @id";
				
			CommandWrapper command = Sql.CreateCommand(updateStatement, connection);
			AddParameters(command, entity);			
			
			// @id is added here rather than in AddParameters because the INSERT statement has no
			// @id placeholder.
			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;	

			success &= Sql.Execute(command, out rowsAffected);
			
			// A zero row count is not treated as failure.
			if (success)
				entity.IsDirty = false;
			
			return success;		
		}
		
		#endregion

		#region - Helpers -
		
		private static void AddParameters(CommandWrapper command, ResourceGroup entity)
		{
			// These names must match placeholders in both the INSERT and UPDATE statements, since
			// both use this helper; each call also passes the Schema column alongside the value.
			Sql.SetParameter(command, "@code", Schema.ResourceGroup.Code, entity.Code);
			Sql.SetParameter(command, "@name", Schema.ResourceGroup.Name, entity.Name);
			Sql.SetParameter(command, "@isActive", Schema.ResourceGroup.IsActive, entity.IsActive);
			Sql.SetParameter(command, "@icon", Schema.ResourceGroup.Icon, entity.Icon);
			Sql.SetParameter(command, "@notes", Schema.ResourceGroup.Notes, entity.Notes);
		}

		#endregion

	}
}
