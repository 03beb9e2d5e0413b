/*
 * Maps rows of the Definition table to Definition entities and writes them back, always on a
 * connection the caller supplies. Reads build the entities through Populate. Save picks Delete,
 * Create or Update from the entity's MarkedForDeletion, ID and IsDirty flags. Create and Update
 * bind the same column parameters through AddParameters, and each delete is followed by a row in
 * DatabaseUpdateLog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
	/// <summary>
	/// Summary description for DefinitionPersistence.
	/// </summary>
	static class DefinitionPersistence
	{
		/// <summary>
		/// When id is 0 or no row matches, this returns a new, unpopulated Definition rather than
		/// null, so callers must inspect its fields to tell whether anything was found.
		/// </summary>
		internal static Definition Read(ConnectionWrapper connection, int id)
		{
			Definition entity = new Definition();
			if (id != 0)
			{
				// SQL statement used for selecting this row
				var sql = "SELECT * FROM [Definition] WHERE ID = @id";
				// this one does not expect more than one row
				var command = Sql.CreateCommand(sql, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = id;
				var rowToPopulate = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
				if (rowToPopulate != null)
				{
					Populate(entity, connection, rowToPopulate);
				}
			}
			return entity;
		}
		
		/// <summary>
		/// Reads the whole table with no filter and turns each row into one populated entity.
		/// </summary>
		internal static List<Definition> ReadAll(ConnectionWrapper connection)
		{
			var list = new List<Definition>();
			// SQL statement used for reading all rows
			var sql = "SELECT * FROM [Definition]";
			// this one expects more than one row
			var command = Sql.CreateCommand(sql, connection);
			var table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
			foreach (DataRow row in table.Rows)
			{
				var entity = new Definition();
				Populate(entity, connection, row);
				list.Add(entity);
			}
			return list;
		}

		/// <summary>
		/// Loads the definitions of many categories in one query. With no parents it returns an
		/// empty list without going to the database, which also keeps an empty IN () out of the
		/// SQL.
		/// </summary>
		internal static List<Definition> ReadAll(ConnectionWrapper connection, List<DefinitionCategory> parents)
		{
			var list = new List<Definition>();
			if (parents.Count > 0)
			{
				string sParent = String.Empty;
				
				foreach (DefinitionCategory parent in parents)
				{
					// Puts a separator before every ID except the first, so parent IDs 4, 9 and 12
					// give "4, 9, 12" and the filter "IN (4, 9, 12)".
					if (sParent.Length > 0) sParent += ", ";

					sParent += Formatter.FormatInteger(parent.ID);
				}
				// SQL statement used for reading all rows
				var sql = string.Format("SELECT * FROM [Definition] WHERE DefinitionCategoryID IN ({0})", sParent);

				// this one expects more than one row
				var command = Sql.CreateCommand(sql, connection);
				var table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
				foreach (DataRow row in table.Rows)
				{
					var entity = new Definition();
					Populate(entity, connection, row);
					list.Add(entity);
				}
			}
			return list;
		}

		/// <summary>
		/// Copies each column named in Schema.Definition onto the entity, using the Sql read helper
		/// that matches the column's type.
		/// </summary>
		internal static void Populate(Definition entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, Schema.Definition.ID);
			entity.DefinitionCategoryID = Sql.ReadInt(row, Schema.Definition.DefinitionCategoryID);
			entity.DisplayOrder = Sql.ReadInt(row, Schema.Definition.DisplayOrder);
			entity.Description = Sql.ReadString(row, Schema.Definition.Description);
			entity.ShortDescription = Sql.ReadString(row, Schema.Definition.ShortDescription);
			entity.Value1 = Sql.ReadString(row, Schema.Definition.Value1);
			entity.Value2 = Sql.ReadString(row, Schema.Definition.Value2);
			entity.Value3 = Sql.ReadString(row, Schema.Definition.Value3);
			entity.Value4 = Sql.ReadString(row, Schema.Definition.Value4);
			entity.ColorValue = Sql.ReadInt(row, Schema.Definition.ColorValue);
			entity.Picture = Sql.ReadImage(row, Schema.Definition.Picture);
			entity.DateCreated = Sql.ReadDateTime(row, Schema.Definition.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.Definition.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.Definition.DBRowVersion);
			// Cleared last so the freshly loaded values count as unchanged, and a later Save
			// issues no Update for them.
			entity.IsDirty = false;
		}

		/// <summary>
		/// Takes exactly one action, in priority order: deletion comes first, then ID 0 means a new
		/// row to insert, then IsDirty means an update. An entity that is saved, unchanged and not
		/// marked runs no SQL and returns true.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, Definition entity)
		{
			bool result = true;
			if (result)
			{
				if (entity.MarkedForDeletion)
				{
					result &= Delete(connection, entity);
				}
				else if (entity.ID == 0)
				{
					result &= Create(connection, entity);
				}
				else if (entity.IsDirty)
				{
					result &= Update(connection, entity);
				}
			}
			return result;
		}

		static bool Delete(ConnectionWrapper connection, Definition entity)
		{
			bool result = true;
			int rowsAffected = 0;
			// An entity that was never inserted (ID 0) has no row to delete, so it reports success
			// without running any SQL.
			if (entity.ID != 0)
			{
				var sql = "DELETE FROM [Definition] WHERE ID = @id";
				var command = Sql.CreateCommand(sql, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				result &= Sql.Execute(command, out rowsAffected);
				// write to log
				if (result)
				{
					// Runs only after the delete succeeded, and records the table name, the
					// deleted key and a delete flag of 1.
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('Definition', @id, 1)";
					command = Sql.CreateCommand(sql, connection);
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					result &= Sql.Execute(command, out rowsAffected);
				}
			}
			return result;
		}

		/// <summary>
		/// Both timestamps come from the server's getdate(), and the entity's own DateCreated and
		/// LastUpdated are left as they were. ExecuteInsert returns the new identity value, which
		/// becomes the entity's ID.
		/// </summary>
		static bool Create(ConnectionWrapper connection, Definition entity)
		{
			bool result = true;
			var sql = @"INSERT INTO [Definition] (DefinitionCategoryID, DisplayOrder, Description, ShortDescription, Value1, Value2, Value3, Value4, ColorValue, Picture, LastUpdated, DateCreated) VALUES
				( @definitionCategoryID, @displayOrder, @description, @shortDescription, @value1, @value2, @value3, @value4, @colorValue, @picture, getdate(), getdate()) SELECT	@@IDENTITY";
			var command = Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);
			int newId = 0;
			result &= Sql.ExecuteInsert(command, out newId);
			entity.ID = newId;
			entity.IsDirty = false;
			return result;
		}
		
		/// <summary>
		/// Rewrites every editable column and refreshes LastUpdated on the server, leaving
		/// DateCreated untouched.
		/// </summary>
		static bool Update(ConnectionWrapper connection, Definition entity)
		{
			bool result = true;
			int rowsAffected = 0;
			var sql = @"UPDATE [Definition]
				SET
				DefinitionCategoryID = @definitionCategoryID, DisplayOrder = @displayOrder, Description = @description, ShortDescription = @shortDescription, Value1 = @value1, Value2 = @value2, Value3 = @value3, Value4 = @value4, ColorValue = @colorValue, Picture = @picture, LastUpdated = getdate()
				WHERE ID = @id";
			var command = Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);
			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			result &= Sql.Execute(command, out rowsAffected);
			// IsDirty stays set when the update fails, so a later Save tries the update again.
			if (result)
				entity.IsDirty = false;
			return result;
		}
		
		static void AddParameters(CommandWrapper command, Definition entity)
		{
			Sql.SetParameter(command, "@definitionCategoryID", Schema.Definition.DefinitionCategoryID, entity.DefinitionCategoryID);
			Sql.SetParameter(command, "@displayOrder", Schema.Definition.DisplayOrder, entity.DisplayOrder);
			Sql.SetParameter(command, "@description", Schema.Definition.Description, entity.Description);
			Sql.SetParameter(command, "@shortDescription", Schema.Definition.ShortDescription, entity.ShortDescription);
			Sql.SetParameter(command, "@value1", Schema.Definition.Value1, entity.Value1);
			Sql.SetParameter(command, "@value2", Schema.Definition.Value2, entity.Value2);
			Sql.SetParameter(command, "@value3", Schema.Definition.Value3, entity.Value3);
			Sql.SetParameter(command, "@value4", Schema.Definition.Value4, entity.Value4);
			Sql.SetParameter(command, "@colorValue", Schema.Definition.ColorValue, entity.ColorValue);
			Sql.SetParameter(command, "@picture", Schema.Definition.Picture, entity.Picture);
		}
	}
}
