using System.Data;
using System.Collections.Generic;

using TORSATRA.Framework;
using TORSATRA.Framework.Localization;

using TORSATRA.SqlDriver;
using SQL = TORSATRA.SqlDriver.Sql;

using DBField = TORSATRA.TALLETRA.SDK.Schema.Tender;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;


namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo
{
	/// <summary>
	/// This class reads and writes Tender rows on a connection the caller supplies. It never opens
	/// or releases that connection itself.
	/// </summary>
	static class TenderPersistence
	{
		/// <summary>
        /// Retrieves an existing Tender from the database, or constructs an empty one if the id isn't valid.
		/// </summary>
        /// <param name="connection">The dabase connection to use.</param>
		/// <param name="id">The identifier of the desired Tender.</param>
		/// <returns>The fully populated Tender object.</returns>
		internal static Tender Read(ConnectionWrapper connection, int id)
		{
			Tender entity = new Tender();

			// An id of 0 means a new record, so no query is run and a default Tender is returned.
			// A non-zero id with no matching row also returns a default Tender with ID 0.
			if (id != 0)
			{
				string sql = @"SELECT * FROM [Tender] WHERE ID = @id";
				CommandWrapper command = SQL.CreateCommand(sql, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = id;

				DataRow row = SQL.GetSingleRow(SQL.ExecuteDataSet(command));
				if (row != null)
				{
					Populate(entity, connection, row);
				}
			}

			return entity;
		}


		/// <summary>
		/// Loads a list of Tender objects from the database.
		/// </summary>
        /// <param name="connection">The dabase connection to use.</param>
		/// <returns>A list of Tender objects populated from the database.</returns>
		internal static List<Tender> ReadAll(ConnectionWrapper connection)
		{
			List<Tender> list = new List<Tender>();

			string sql = "SELECT * FROM [Tender]";
			CommandWrapper command = SQL.CreateCommand(sql, connection);

			DataTable table = SQL.GetSingleTable(SQL.ExecuteDataSet(command));
			foreach (DataRow row in table.Rows)
			{
				Tender entity = new Tender();
				Populate(entity, connection, row);
				list.Add(entity);
			}

			return list;
		}


        /// <summary>
		/// Populates an Tender object from the specified DataRow record.
		/// </summary>
		/// <param name="entity">The object to populate.</param>
        /// <param name="connection">The dabase connection to use.</param>
		/// <param name="row">The data row containing all the parameters.</param>
		internal static void Populate(Tender entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = SQL.ReadInt(row, DBField.ID);
			entity.Code = SQL.ReadString(row, DBField.Code);
			entity.DisplayOrder = SQL.ReadInt(row, DBField.DisplayOrder);
			entity.Description = SQL.ReadString(row, DBField.Description);
			// Every populated tender runs a separate query for its type, so ReadAll performs one
			// extra round trip per row.
			entity.TenderType = DefinitionPersistence.Read(connection, SQL.ReadInt(row, DBField.TenderType_DefID));
			entity.IsEDCVerificationRequired = SQL.ReadBoolean(row, DBField.IsEDCVerificationRequired);
			entity.IsActive = SQL.ReadBoolean(row, DBField.IsActive);
			entity.Notes = SQL.ReadString(row, DBField.Notes);
			entity.DateCreated = SQL.ReadDateTime(row, DBField.DateCreated);
			entity.LastUpdated = SQL.ReadDateTime(row, DBField.LastUpdated);
			entity.DBRowVersion = SQL.ReadBinary(row, DBField.DBRowVersion);

			// The setters above mark the entity dirty, so the flag has to be cleared last for a
			// freshly loaded entity to count as unchanged.
			entity.IsDirty = false;
		}


        /// <summary>
		/// Saves an Tender entity to the database using the next most appropriate action (Create, Update, Delete).
		/// </summary>
        /// <param name="connection">The dabase connection to use.</param>
		/// <param name="entity">The Tender entity to save to the database.</param>
		/// <returns>Whether or not the save operation was successful.</returns>
		internal static bool Save(ConnectionWrapper connection, Tender entity)
		{
			bool result = true;

			if (result)
			{
				// Deletion takes precedence over every other state. An ID of 0 means the record is
				// new, and a clean existing record causes no database call.
				if (entity.MarkedForDeletion)
				{
                    result &= Delete(connection, entity);
				}
				else
				{
					if (entity.ID == 0)
                    {
                        result &= Create(connection, entity);
					}
					else
					{
						if (entity.IsDirty)
                        {
                            result &= Update(connection, entity);
                        }
					}
				}
			}

			return result;
		}


		/// <summary>
		/// Deletes the passed entity from the database.
		/// </summary>
        /// <param name="connection">The dabase connection to use.</param>
        /// <param name="entity">The Tender entity to delete from the database.</param>
		/// <returns>Whether or not the operation was successful.</returns>
		private static bool Delete(ConnectionWrapper connection, Tender entity)
		{
			bool result = true;
			int recordsAffected = 0;

			// A record that was never saved has no row, so deleting it succeeds without doing
			// anything.
			if (entity.ID != 0)
			{
				string sql = "DELETE FROM [Tender] WHERE ID = @id";
				CommandWrapper command = SQL.CreateCommand(sql, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

				result &= SQL.Execute(command, out recordsAffected);

				if (result)
				{
					// The log row is written only after the delete has succeeded, and only the
					// table name, the key and the delete flag are recorded.
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('Tender', @id, 1)";
					command = SQL.CreateCommand(sql, connection);
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

					result &= SQL.Execute(command, out recordsAffected);
				}
			}

			return result;
		}


        /// <summary>
		/// Inserts new Tender entity record into the database.
		/// </summary>
        /// <param name="connection">The dabase connection to use.</param>
        /// <param name="entity">The Tender entity to create in the database.</param>
		/// <returns>Whether or not the operation was successful.</returns>
		private static bool Create(ConnectionWrapper connection, Tender entity)
		{
			bool result = true;

			// Both timestamps come from the server clock, so any DateCreated or LastUpdated values
			// on the entity are ignored. The trailing SELECT returns the new identity for
			// ExecuteInsert.
			string sql = @"INSERT INTO [Tender] (
					Code,
					DisplayOrder,
					Description,
					TenderType_DefID,
					IsEDCVerificationRequired,
					IsActive,
					Notes,
					LastUpdated,
					DateCreated
				) VALUES
				(
					@code,
					@displayOrder,
					@description,
					@tenderType_DefID,
					@isEDCVerificationRequired,
					@isActive,
					@notes,
					getdate(),
					getdate()
				) SELECT
					@@IDENTITY";
			CommandWrapper command = SQL.CreateCommand(sql, connection);
			AddParameters(command, entity);

			int id = 0;
			result &= SQL.ExecuteInsert(command, out id);
			// The ID is assigned even if the insert fails, which can leave it at the value
			// ExecuteInsert reported, possibly 0.
			entity.ID = id;

			// The flag is cleared whether or not the command succeeded, so a failed insert or
			// update will not be retried on the next Save.
			entity.IsDirty = false;

			return result;
		}


		/// <summary>
		/// Updates the Tender entity record in the database.
		/// </summary>
        /// <param name="connection">The dabase connection to use.</param>
        /// <param name="entity">The Tender entity to update to the database.</param>
		/// <returns>Whether or not the operation was successful.</returns>
		private static bool Update(ConnectionWrapper connection, Tender entity)
		{
			bool result = true;
			int recordsAffected = 0;

			string sql = @"UPDATE [Tender]
					SET
					Code = @code,
					DisplayOrder = @displayOrder,
					Description = @description,
					TenderType_DefID = @tenderType_DefID,
					IsEDCVerificationRequired = @isEDCVerificationRequired,
					IsActive = @isActive,
					Notes = @notes,
					LastUpdated = getdate()
				WHERE ID = @id";
			CommandWrapper command = SQL.CreateCommand(sql, connection);
			AddParameters(command, entity);

			// @id is added after the shared parameters because Create does not use it.
			// AddParameters covers only the columns both statements write.
			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			result &= SQL.Execute(command, out recordsAffected);

			if (result)
				entity.IsDirty = false;

			return result;
		}


        /// <summary>
		/// Adds the parameters for a new Tender entity parameterized database command.
		/// </summary>
		/// <param name="command">The database command object.</param>
		/// <param name="entity">The Tender entity used to populate the parameter values.</param>
        static void AddParameters(CommandWrapper command, Tender entity)
        {
            SQL.SetParameter(command, "@code", DBField.Code, entity.Code);
			SQL.SetParameter(command, "@displayOrder", DBField.DisplayOrder, entity.DisplayOrder);
			SQL.SetParameter(command, "@description", DBField.Description, entity.Description);
            // TenderType must not be null here, or reading its ID throws.
            SQL.SetParameter(command, "@tenderType_DefID", DBField.TenderType_DefID, entity.TenderType.ID);
            SQL.SetParameter(command, "@isEDCVerificationRequired", DBField.IsEDCVerificationRequired, entity.IsEDCVerificationRequired);
            SQL.SetParameter(command, "@isActive", DBField.IsActive, entity.IsActive);
            SQL.SetParameter(command, "@notes", DBField.Notes, entity.Notes);
        }
    }
}
