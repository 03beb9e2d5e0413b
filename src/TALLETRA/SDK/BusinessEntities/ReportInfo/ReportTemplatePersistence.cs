/*
 * Reads, lists and saves ReportTemplate rows through the SqlDriver helpers, including the template
 * file contents held in the FileData and DefaultFileData binary columns. Read and ReadAll both map
 * rows through Populate, which also loads the template-type definition by its ID. Save chooses one
 * write: Delete when the entity is marked for deletion, Create when its ID is zero, Update when it
 * is dirty, and nothing otherwise. It returns false on a failed write instead of throwing. Create
 * and Update share AddParameters, so both statements take the same column values.
 */
using TORSATRA.SqlDriver;
using TORSATRA.Framework;
using System.Data;
using System.Data.SqlTypes;
using System.Collections.Generic;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.Schema;
using ReportTemplateSchema = TORSATRA.TALLETRA.SDK.Schema.ReportTemplate;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ReportInfo
{
	internal static class ReportTemplatePersistence
	{
		internal static ReportTemplate Read(ConnectionWrapper connection, int id)
		{
			ReportTemplate entity = new ReportTemplate();

			// Zero is treated as no record: no query runs and a default ReportTemplate comes back,
			// as it also does when no row has that ID.
			if (id != 0)
			{
				string query = "SELECT * FROM [ReportTemplate] WHERE ID = @id";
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

		internal static List<ReportTemplate> ReadAll(ConnectionWrapper connection)
		{
			List<ReportTemplate> collection = new List<ReportTemplate>();

			string query = "SELECT * FROM [ReportTemplate]";

			CommandWrapper command = Sql.CreateCommand(query, connection);

			// Every table row becomes a new entity; an empty table yields an empty list, not null.
			DataTable resultTable = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

			foreach (DataRow row in resultTable.Rows)
			{
				ReportTemplate entity = new ReportTemplate();
				Populate(entity, connection, row);
				collection.Add(entity);
			}

			return collection;
		}

		internal static void Populate(ReportTemplate entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, ReportTemplateSchema.ID);
			entity.Name = Sql.ReadString(row, ReportTemplateSchema.Name);
			entity.Description = Sql.ReadString(row, ReportTemplateSchema.Description);
			// The row stores only the definition ID; the full definition is read with a separate
			// query for each template.
			entity.TemplateType = DefinitionPersistence.Read(connection, Sql.ReadInt(row, ReportTemplateSchema.TemplateType_DefID));
			entity.IsActive = Sql.ReadBoolean(row, ReportTemplateSchema.IsActive);
			entity.IsDefault = Sql.ReadBoolean(row, ReportTemplateSchema.IsDefault);
			// Binary columns are read whole, so ReadAll brings every template's file contents into
			// memory.
			entity.FileData = Sql.ReadBinary(row, ReportTemplateSchema.FileData);
			entity.DefaultFileData = Sql.ReadBinary(row, ReportTemplateSchema.DefaultFileData);
			entity.DateCreated = Sql.ReadDateTime(row, ReportTemplateSchema.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, ReportTemplateSchema.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, ReportTemplateSchema.DBRowVersion);

			// Cleared after all the assignments so Save does not treat a freshly loaded template
			// as changed.
			entity.IsDirty = false;
		}

		internal static bool Save(ConnectionWrapper connection, ReportTemplate entity)
		{
			bool success = true;

			if (success)
			{
				// Deletion takes priority: a marked template goes to Delete even if it was never
				// saved, and Delete then finds ID zero and does nothing.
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

		private static bool Delete(ConnectionWrapper connection, ReportTemplate entity)
		{
			bool success = true;
			int rowsAffected = 0;

			// A template with no ID was never inserted, so there is no row to remove.
			if (entity.ID != 0)
			{
				string deleteQuery = "DELETE FROM [ReportTemplate] WHERE ID = @id";

				CommandWrapper deleteCommand = Sql.CreateCommand(deleteQuery, connection);
				deleteCommand.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				success &= Sql.Execute(deleteCommand, out rowsAffected);

				if (success)
				{
					// Logged only after the delete succeeds, recording the table name and the
					// removed ID with IsDeleteAction set.
					deleteQuery = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) " +
						"VALUES ('ReportTemplate', @id, 1)"; 

					deleteCommand = Sql.CreateCommand(deleteQuery, connection);
					deleteCommand.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					success &= Sql.Execute(deleteCommand, out rowsAffected); 
				}
			}

			return success;
		}

		private static bool Create(ConnectionWrapper connection, ReportTemplate entity)
		{
			bool success = true;

			// LastUpdated and DateCreated take the server's time, and the new ID comes back from
			// SELECT @@IDENTITY and is stored on the entity.
			string insertQuery = "INSERT INTO [ReportTemplate] (Name, Description, TemplateType_DefID, IsActive, IsDefault, FileData, DefaultFileData, LastUpdated, DateCreated) " +
				"VALUES	( @name, @description, @templateType_DefID, @isActive, @isDefault, @fileData, @defaultFileData, getdate(), getdate()) " +
				"SELECT	@@IDENTITY";

			CommandWrapper insertCommand = Sql.CreateCommand(insertQuery, connection);
			AddParameters(insertCommand, entity);

			int newID = 0;
			success &= Sql.ExecuteInsert(insertCommand, out newID);
			entity.ID = newID;

			entity.IsDirty = false;
            
			return success;
		}

		private static bool Update(ConnectionWrapper connection, ReportTemplate entity)
		{
			bool success = true;
			int rowsAffected = 0;

			// Every column except DateCreated and the ID is rewritten, so both file blobs are sent
			// again even when only the name changed.
			string updateQuery = "UPDATE [ReportTemplate]" +
				"	SET" +
				"	Name = @name, Description = @description, TemplateType_DefID = @templateType_DefID, IsActive = @isActive, IsDefault = @isDefault, FileData = @fileData, DefaultFileData = @defaultFileData, LastUpdated = getdate()" +
				"WHERE ID = @id";

			CommandWrapper updateCommand = Sql.CreateCommand(updateQuery, connection);
			AddParameters(updateCommand, entity);
			updateCommand.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

			success &= Sql.Execute(updateCommand, out rowsAffected);

			if (success)
			{
				entity.IsDirty = false;
			}
			
			return success;
		}

		/// <summary>
		/// TemplateType must be non-null because its ID is read; the same parameters serve both the
		/// insert and the update.
		/// </summary>
		private static void AddParameters(CommandWrapper command, ReportTemplate entity)
		{
			Sql.SetParameter(command, "@name", ReportTemplateSchema.Name, entity.Name);
			Sql.SetParameter(command, "@description", ReportTemplateSchema.Description, entity.Description);
			Sql.SetParameter(command, "@templateType_DefID", ReportTemplateSchema.TemplateType_DefID, entity.TemplateType.ID);
			Sql.SetParameter(command, "@isActive", ReportTemplateSchema.IsActive, entity.IsActive);
			Sql.SetParameter(command, "@isDefault", ReportTemplateSchema.IsDefault, entity.IsDefault);
			Sql.SetParameter(command, "@fileData", ReportTemplateSchema.FileData, entity.FileData);
			Sql.SetParameter(command, "@defaultFileData", ReportTemplateSchema.DefaultFileData, entity.DefaultFileData);
		}
	}
}
