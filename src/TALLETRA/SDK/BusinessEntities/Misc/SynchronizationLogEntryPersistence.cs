/*
 * Loads and saves SynchronizationLogEntry objects in the [SynchronizationLogEntry] table, each
 * entry pairing a local key, description, tick count and timestamp with remote ones under a
 * SynchronizationLogID. Every read goes through Populate, which also loads the entity-type and
 * action definitions from their _DefID columns with DefinitionPersistence.Read on the same
 * connection. A second ReadAll fetches the entries of several SynchronizationLog parents in one
 * query. Save dispatches to Delete, Create or Update by the deletion mark, a zero ID and IsDirty,
 * and Create and Update bind the same columns through AddParameters.
 */
namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Misc 
{
	using System.Data;
	using System.Collections.Generic;
	using TORSATRA.Framework;
	using TORSATRA.SqlDriver;
	using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
	using TORSATRA.TALLETRA.SDK.Schema;
	using SynchronizationLogEntrySchema = TORSATRA.TALLETRA.SDK.Schema.SynchronizationLogEntry;

	/// <summary>
	/// Provides services for data persistence of the <see cref="SynchronizationLogEntry">SynchronizationLogEntry</see> class.
	/// </summary>
	internal static class SynchronizationLogEntryPersistence
	{
		//-------------------------------------------------------
		// Read
		//-------------------------------------------------------
		internal static SynchronizationLogEntry Read(ConnectionWrapper connection, int id)
		{
			// Built before the query, so id 0 or a missing row yields an entry with ID 0 and
			// defaults instead of null.
			SynchronizationLogEntry entity = new SynchronizationLogEntry();
			
			if (id != 0)
			{
				string query = "SELECT * FROM [SynchronizationLogEntry] WHERE ID = @id";
				
				CommandWrapper command		= Sql.CreateCommand(query, connection);
				
				command.AddParameter("@id", SqlDbType.Int).Value	= id;
				
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
				if (row != null)
				{
					Populate(entity, connection, row);
				}
			}
			return entity;
		}
		
		internal static List<SynchronizationLogEntry> ReadAll(ConnectionWrapper connection)
		{
			List<SynchronizationLogEntry> entities = new List<SynchronizationLogEntry>();
			
			string query;
			query = "SELECT * FROM [SynchronizationLogEntry]";
				
			CommandWrapper command		= Sql.CreateCommand(query, connection);
			
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
			// Each row becomes a new entry; no rows give an empty list.
			foreach (DataRow row in table.Rows)
			{
				SynchronizationLogEntry entity = new SynchronizationLogEntry();
				
				Populate(entity, connection, row);
				entities.Add(entity);
			}
			return entities;
		}
		
		/// <summary>
		/// Returns the entries of all given parents in one flat list, not grouped by parent;
		/// parents is read through Count first, so it must not be null.
		/// </summary>
		internal static List<SynchronizationLogEntry> ReadAll(ConnectionWrapper connection, List<SynchronizationLog> parents)
		{
			List<SynchronizationLogEntry> entities = new List<SynchronizationLogEntry>();
			
			// An empty parent list returns an empty list without a query, so no empty IN () clause
			// is ever sent.
			if (parents.Count > 0)
			{
				// Build the parent list string
				string parentIDString = string.Empty;
				
				foreach (SynchronizationLog parent in parents)
				{
					// The separator goes before every ID but the first, so three parents give
					// three formatted IDs joined by two ", " separators.
					if (parentIDString.Length > 0)
					{
						parentIDString += ", ";
					}
					parentIDString += Formatter.FormatInteger(parent.ID);
				}
				
				// The IDs are written into the SQL text itself, so this command gets no
				// AddParameter call.
				string query = string.Format("SELECT * FROM [SynchronizationLogEntry] WHERE SynchronizationLogID IN ({0})", parentIDString);
				
				CommandWrapper command = Sql.CreateCommand(query, connection);
				
				DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
				foreach (DataRow row in table.Rows)
				{
					SynchronizationLogEntry entity = new SynchronizationLogEntry();
					
					Populate(entity, connection, row);
					entities.Add(entity);
				}
			}
			
			return entities;
		}
		
		
		internal static void Populate(SynchronizationLogEntry entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");
			
			entity.ID								= Sql.ReadInt(row,SynchronizationLogEntrySchema.ID);
			entity.SynchronizationLogID				= Sql.ReadInt(row,SynchronizationLogEntrySchema.SynchronizationLogID);
			
			// Each row costs two DefinitionPersistence.Read calls, so ReadAll over N rows makes 2N
			// of them on the same connection.
			entity.SynchronizationEntityType		= DefinitionPersistence.Read(connection, Sql.ReadInt(row,SynchronizationLogEntrySchema.SynchronizationEntityType_DefID));
			entity.SynchronizationAction			= DefinitionPersistence.Read(connection, Sql.ReadInt(row,SynchronizationLogEntrySchema.SynchronizationAction_DefID));
			
			entity.LocalKey							= Sql.ReadInt(row,SynchronizationLogEntrySchema.LocalKey);
			entity.LocalDescription					= Sql.ReadString(row,SynchronizationLogEntrySchema.LocalDescription);
			// Both tick columns are read as long values, not as DateTime.
			entity.LocalLastUpdatedTicks			= Sql.ReadLong(row,SynchronizationLogEntrySchema.LocalLastUpdatedTicks);
			entity.LocalDBTimestamp					= Sql.ReadBinary(row,SynchronizationLogEntrySchema.LocalDBTimestamp);
			entity.RemoteKey						= Sql.ReadInt(row,SynchronizationLogEntrySchema.RemoteKey);
			entity.RemoteGuid						= Sql.ReadString(row,SynchronizationLogEntrySchema.RemoteGuid);
			entity.RemoteDescription				= Sql.ReadString(row,SynchronizationLogEntrySchema.RemoteDescription);
			entity.RemoteLastUpdatedTicks			= Sql.ReadLong(row,SynchronizationLogEntrySchema.RemoteLastUpdatedTicks);
			entity.RemoteDBTimestamp				= Sql.ReadBinary(row,SynchronizationLogEntrySchema.RemoteDBTimestamp);
			entity.DateCreated						= Sql.ReadDateTime(row,SynchronizationLogEntrySchema.DateCreated);
			entity.LastUpdated						= Sql.ReadDateTime(row,SynchronizationLogEntrySchema.LastUpdated);
			entity.DBRowVersion						= Sql.ReadBinary(row,SynchronizationLogEntrySchema.DBRowVersion);
					
			// The setters above may mark the entry dirty, so the flag is cleared last to show it
			// matches its row.
			entity.IsDirty							= false;
		}
		
		//-------------------------------------------------------
		// Save
		//-------------------------------------------------------
		internal static bool Save(ConnectionWrapper connection, SynchronizationLogEntry entity)
		{
			bool success = true;
			
			if (success)
			{
				// Deletion is tested before ID, so a marked entry with ID 0 reaches Delete, which
				// does nothing for ID 0 and reports success.
				if (entity.MarkedForDeletion)
				{
					success &= SynchronizationLogEntryPersistence.Delete(connection, entity);
				}
				else if (entity.ID == 0)
				{
					success &= SynchronizationLogEntryPersistence.Create(connection, entity);
				}
				else if (entity.IsDirty)
				{
					// An unchanged entry with an ID takes no branch, and Save returns true without
					// a query.
					success &= SynchronizationLogEntryPersistence.Update(connection, entity);
				}
			}
			
			return success;
		}

		private static bool Delete(ConnectionWrapper connection, SynchronizationLogEntry entity)
		{
			bool success		= true;
			int	 rowsAffected	= 0;
			
			if (entity.ID != 0)
			{
				string query = "DELETE FROM [SynchronizationLogEntry] WHERE ID = @id";
				
				CommandWrapper command = Sql.CreateCommand(query, connection);
				
				command.AddParameter("@id", SqlDbType.Int).Value	= entity.ID;
				
				success &= Sql.Execute(command, out rowsAffected);
				
				// Save to DatabaseUpdateLog
				if (success)
				{
					// Written only when the delete succeeded; a failure here also makes Delete
					// return false.
					query = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('SynchronizationLogEntry', @id, 1)";

					command = Sql.CreateCommand(query, connection);			
					command.AddParameter("@id", SqlDbType.Int).Value	= entity.ID;
					
					success &= Sql.Execute(command, out rowsAffected);
				}
			}
									
			return success;
		}		

		private static bool Create(ConnectionWrapper connection, SynchronizationLogEntry entity)
		{
			bool success		= true;

			// The server supplies both dates through getdate(), and SELECT @@IDENTITY returns the
			// new key that ExecuteInsert reads; ID and DBRowVersion are not bound.
			string query = "INSERT INTO [SynchronizationLogEntry] (SynchronizationLogID, SynchronizationEntityType_DefID, SynchronizationAction_DefID, LocalKey, LocalDescription, LocalLastUpdatedTicks, LocalDBTimestamp, RemoteKey, RemoteGuid, RemoteDescription, RemoteLastUpdatedTicks, RemoteDBTimestamp, LastUpdated, DateCreated) VALUES\t( @synchronizationLogID, @synchronizationEntityType_DefID, @synchronizationAction_DefID, @localKey, @localDescription, @localLastUpdatedTicks, @localDBTimestamp, @remoteKey, @remoteGuid, @remoteDescription, @remoteLastUpdatedTicks, @remoteDBTimestamp, getdate(), getdate()) SELECT\t@@IDENTITY";
			
			CommandWrapper command	= Sql.CreateCommand(query, connection);
			
			AddParameters(command, entity);
			
			int newID = 0;
			
			success &= Sql.ExecuteInsert(command, out newID);
			
			// The new ID switches later saves from Create to Update.
			entity.ID								= newID;
	
			// Cleared whatever ExecuteInsert returned.
			entity.IsDirty  = false;
			
			return success;
		}
		
		private static bool Update(ConnectionWrapper connection, SynchronizationLogEntry entity)
		{
			bool success		= true;
			int rowsAffected	= 0;
			
			// SynchronizationLogID and both definition IDs are rewritten too, so an update can
			// attach the entry to another log; DateCreated is left alone and LastUpdated comes
			// from getdate().
			string query = "UPDATE [SynchronizationLogEntry]\tSET\tSynchronizationLogID = @synchronizationLogID, SynchronizationEntityType_DefID = @synchronizationEntityType_DefID, SynchronizationAction_DefID = @synchronizationAction_DefID, LocalKey = @localKey, LocalDescription = @localDescription, LocalLastUpdatedTicks = @localLastUpdatedTicks, LocalDBTimestamp = @localDBTimestamp, RemoteKey = @remoteKey, RemoteGuid = @remoteGuid, RemoteDescription = @remoteDescription, RemoteLastUpdatedTicks = @remoteLastUpdatedTicks, RemoteDBTimestamp = @remoteDBTimestamp, LastUpdated = getdate()WHERE ID = @id";
			
			CommandWrapper command	= Sql.CreateCommand(query, connection);
			
			AddParameters(command, entity);
			
			command.AddParameter("@id", SqlDbType.Int).Value			= entity.ID;
			
			success &= Sql.Execute(command, out rowsAffected);
			
			// On failure IsDirty stays set, so the next Save tries Update again.
			if (success)
				entity.IsDirty  = false;
			
			return success;
		}
		
		private static void AddParameters(CommandWrapper command, SynchronizationLogEntry entity)
		{
			Sql.SetParameter(command, "@synchronizationLogID",				SynchronizationLogEntrySchema.SynchronizationLogID, 				entity.SynchronizationLogID);

			// Only each definition's ID is stored, so SynchronizationEntityType and
			// SynchronizationAction must both be non-null before Create or Update, or reading .ID
			// throws NullReferenceException.
			Sql.SetParameter(command, "@synchronizationEntityType_DefID",	SynchronizationLogEntrySchema.SynchronizationEntityType_DefID, 		entity.SynchronizationEntityType.ID);
			Sql.SetParameter(command, "@synchronizationAction_DefID",		SynchronizationLogEntrySchema.SynchronizationAction_DefID, 			entity.SynchronizationAction.ID);
			
			Sql.SetParameter(command, "@localKey",							SynchronizationLogEntrySchema.LocalKey, 							entity.LocalKey);
			Sql.SetParameter(command, "@localDescription",					SynchronizationLogEntrySchema.LocalDescription, 					entity.LocalDescription);
			Sql.SetParameter(command, "@localLastUpdatedTicks",				SynchronizationLogEntrySchema.LocalLastUpdatedTicks, 				entity.LocalLastUpdatedTicks);
			Sql.SetParameter(command, "@localDBTimestamp",					SynchronizationLogEntrySchema.LocalDBTimestamp, 					entity.LocalDBTimestamp);
			
			Sql.SetParameter(command, "@remoteKey",							SynchronizationLogEntrySchema.RemoteKey, 							entity.RemoteKey);
			Sql.SetParameter(command, "@remoteGuid",						SynchronizationLogEntrySchema.RemoteGuid, 							entity.RemoteGuid);
			Sql.SetParameter(command, "@remoteDescription",					SynchronizationLogEntrySchema.RemoteDescription, 					entity.RemoteDescription);
			Sql.SetParameter(command, "@remoteLastUpdatedTicks",			SynchronizationLogEntrySchema.RemoteLastUpdatedTicks, 				entity.RemoteLastUpdatedTicks);
			Sql.SetParameter(command, "@remoteDBTimestamp",					SynchronizationLogEntrySchema.RemoteDBTimestamp, 					entity.RemoteDBTimestamp);
		}
	}
}
