/*
 * Maps SynchronizationLog rows to entities and back over a ConnectionWrapper that the caller
 * supplies. Read and ReadAll pass each DataRow to Populate, which also resolves the
 * ExternalSourceType definition through DefinitionPersistence on the same connection. Save
 * dispatches to Delete, Create or Update by deletion mark, ID and dirty flag. Create and Update
 * bind the same eight column values through AddParameters, with LastUpdated and DateCreated coming
 * from the server clock.
 */
using System.Data;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Misc
{
	internal static class SynchronizationLogPersistence
	{
		#region Methods
		/// <summary>
		/// Returns a new, unpopulated log when id is 0 or no row matches, never null.
		/// </summary>
		internal static SynchronizationLog Read(ConnectionWrapper connection, int id)
		{
			SynchronizationLog result = new SynchronizationLog();
			if (id != 0)
			{
				string query = "SELECT * FROM [SynchronizationLog] WHERE ID = @id";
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

		/// <summary>
		/// Reads the whole table with no filter or ordering and makes one Populate call per row.
		/// </summary>
		internal static System.Collections.Generic.List<SynchronizationLog> ReadAll(ConnectionWrapper connection)
		{
			System.Collections.Generic.List<SynchronizationLog> list = new System.Collections.Generic.List<SynchronizationLog>();
			string query = "SELECT * FROM [SynchronizationLog]";
			CommandWrapper command = Sql.CreateCommand(query, connection);
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
			foreach (DataRow row in table.Rows)
			{
				SynchronizationLog item = new SynchronizationLog();
				SynchronizationLogPersistence.Populate(item, connection, row);
				list.Add(item);
			}
			return list;
		}

		internal static void Populate(SynchronizationLog entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");
			entity.ID = Sql.ReadInt(row, Schema.SynchronizationLog.ID);
			entity.Description = Sql.ReadString(row, Schema.SynchronizationLog.Description);
			entity.CPUIdHash = Sql.ReadString(row, Schema.SynchronizationLog.CPUIdHash);
			entity.AutoSynchMinutes = Sql.ReadInt(row, Schema.SynchronizationLog.AutoSynchMinutes);
			// Unlike the plain columns, this one calls DefinitionPersistence.Read with the stored
			// ExternalSourceType_DefID and the same connection, so ReadAll makes that call once
			// per row. AddParameters later writes the definition's ID back to this column.
			entity.ExternalSourceType = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.SynchronizationLog.ExternalSourceType_DefID));
			entity.ExternalOptions = Sql.ReadString(row, Schema.SynchronizationLog.ExternalOptions);
			entity.LastSynchronized = Sql.ReadDateTime(row, Schema.SynchronizationLog.LastSynchronized);
			entity.RemoteName = Sql.ReadString(row, Schema.SynchronizationLog.RemoteName);
			entity.RemoteCreationDate = Sql.ReadDateTime(row, Schema.SynchronizationLog.RemoteCreationDate);
			entity.DateCreated = Sql.ReadDateTime(row, Schema.SynchronizationLog.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.SynchronizationLog.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.SynchronizationLog.DBRowVersion);
			// Reset after all the assignments so Save treats a just-loaded log as unchanged.
			entity.IsDirty = false;
		}

		internal static bool Save(ConnectionWrapper connection, SynchronizationLog entity)
		{
			bool success = true;
			if (success)
			{
				// Order matters here. A marked log goes to Delete even if new, an ID of 0 goes to
				// Create whether dirty or not, and an existing clean log is left alone with
				// success still true. For example, with ID 7, not marked and IsDirty false, no SQL
				// runs.
				if (entity.MarkedForDeletion)
				{
					success &= SynchronizationLogPersistence.Delete(connection, entity);
				}
				else if (entity.ID == 0)
				{
					success &= SynchronizationLogPersistence.Create(connection, entity);
				}
				else if (entity.IsDirty)
				{
					success &= SynchronizationLogPersistence.Update(connection, entity);
				}
			}
			return success;
		}

		private static bool Delete(ConnectionWrapper connection, SynchronizationLog entity)
		{
			bool success = true;
			int rowsAffected = 0;
			// An unsaved log (ID 0) is neither deleted nor logged, and Delete still reports
			// success.
			if (entity.ID != 0)
			{
				string queryDelete = "DELETE FROM [SynchronizationLog] WHERE ID = @id";
				CommandWrapper commandDelete = Sql.CreateCommand(queryDelete, connection);
				commandDelete.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				success &= Sql.Execute(commandDelete, out rowsAffected);
				if (success)
				{
					// Records the deleted key in DatabaseUpdateLog on the same connection, only
					// after the delete itself succeeded.
					queryDelete = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('SynchronizationLog', @id, 1)";
					commandDelete = Sql.CreateCommand(queryDelete, connection);
					commandDelete.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					success &= Sql.Execute(commandDelete, out rowsAffected);
				}
			}
			return success;
		}

		private static bool Create(ConnectionWrapper connection, SynchronizationLog entity)
		{
			bool success = true;
			// LastSynchronized and RemoteCreationDate come from the entity, while LastUpdated and
			// DateCreated are set by getdate(). SELECT @@IDENTITY supplies the key that becomes
			// entity.ID.
			string queryInsert = "INSERT INTO [SynchronizationLog] (" 
				+ "Description, " 
				+ "CPUIdHash, " 
				+ "AutoSynchMinutes, " 
				+ "ExternalSourceType_DefID, " 
				+ "ExternalOptions, " 
				+ "LastSynchronized, " 
				+ "RemoteName, " 
				+ "RemoteCreationDate, " 
				+ "LastUpdated, " 
				+ "DateCreated) VALUES\t( @description, @cPUIdHash, @autoSynchMinutes, @externalSourceType_DefID, @externalOptions, @lastSynchronized, @remoteName, @remoteCreationDate, getdate(), getdate()) SELECT\t@@IDENTITY";
			CommandWrapper commandInsert = Sql.CreateCommand(queryInsert, connection);
			AddParameters(commandInsert, entity);
			int newID = 0;
			success &= Sql.ExecuteInsert(commandInsert, out newID);
			entity.ID = newID;
			entity.IsDirty = false;
			return success;
		}

		private static bool Update(ConnectionWrapper connection, SynchronizationLog entity)
		{
			bool success = true;
			int rowsAffected = 0;
			// Every editable column is rewritten from the entity, DateCreated is kept, and the row
			// is matched by ID alone.
			string queryUpdate = "UPDATE [SynchronizationLog]"
				+ "\tSET\t"
				+ "Description = @description, " 
				+ "CPUIdHash = @cPUIdHash, " 
				+ "AutoSynchMinutes = @autoSynchMinutes, " 
				+ "ExternalSourceType_DefID = @externalSourceType_DefID, " 
				+ "ExternalOptions = @externalOptions, " 
				+ "LastSynchronized = @lastSynchronized, " 
				+ "RemoteName = @remoteName, " 
				+ "RemoteCreationDate = @remoteCreationDate, " 
				+ "LastUpdated = getdate()" 
				+ "WHERE ID = @id";
			CommandWrapper commandUpdate = Sql.CreateCommand(queryUpdate, connection);
			AddParameters(commandUpdate, entity);
			commandUpdate.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			success &= Sql.Execute(commandUpdate, out rowsAffected);
			// Only a successful update clears the dirty flag, so after a failure the log is
			// updated again on the next Save.
			if (success)
				entity.IsDirty = false;
			return success;
		}

		/// <summary>
		/// Parameter names must match those in both the Create and the Update text.
		/// entity.ExternalSourceType must not be null, because its ID is read for the definition
		/// column.
		/// </summary>
		private static void AddParameters(CommandWrapper command, SynchronizationLog entity)
		{
			Sql.SetParameter(command, "@description", Schema.SynchronizationLog.Description, entity.Description);
			Sql.SetParameter(command, "@cPUIdHash", Schema.SynchronizationLog.CPUIdHash, entity.CPUIdHash);
			Sql.SetParameter(command, "@autoSynchMinutes", Schema.SynchronizationLog.AutoSynchMinutes, entity.AutoSynchMinutes);
			Sql.SetParameter(command, "@externalSourceType_DefID", Schema.SynchronizationLog.ExternalSourceType_DefID, entity.ExternalSourceType.ID);
			Sql.SetParameter(command, "@externalOptions", Schema.SynchronizationLog.ExternalOptions, entity.ExternalOptions);
			Sql.SetParameter(command, "@lastSynchronized", Schema.SynchronizationLog.LastSynchronized, entity.LastSynchronized);
			Sql.SetParameter(command, "@remoteName", Schema.SynchronizationLog.RemoteName, entity.RemoteName);
			Sql.SetParameter(command, "@remoteCreationDate", Schema.SynchronizationLog.RemoteCreationDate, entity.RemoteCreationDate);
		}
		#endregion Methods
	}
}
