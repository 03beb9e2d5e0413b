/*
 * Moves DatabaseUpdateLog entities to and from the [DatabaseUpdateLog] table through the Sql
 * helpers, using the connection the caller supplies. Read and ReadAll run a SELECT and pass each
 * row to Populate, which copies the columns into an entity and then clears its dirty flag. Save
 * chooses one of Delete, Create or Update from the entity's state. Create and Update share
 * AddParameters, so both bind the same six values. The schema class is imported under the alias
 * DatabaseUpdateLogSchema because it has the same name as the entity class.
 */
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Data;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;
using TORSATRA.SqlDriver;
using TORSATRA.Framework;
using DatabaseUpdateLogSchema = TORSATRA.TALLETRA.SDK.Schema.DatabaseUpdateLog;
namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Misc {
    internal static class DatabaseUpdateLogPersistence {
    

        /// <summary>
        /// Returns an entity on every path: for id 0, or when no row matches, it is a fresh default
        /// DatabaseUpdateLog, so a missing row does not come back as null.
        /// </summary>
        internal static DatabaseUpdateLog Read(ConnectionWrapper connection, int id) {
		
                DatabaseUpdateLog entity = new DatabaseUpdateLog();

                if (id != 0) {
        
                string sql = "SELECT * FROM [DatabaseUpdateLog] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(sql, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = id;

                DataSet cds = Sql.ExecuteDataSet(command);

                DataRow row = Sql.GetSingleRow(cds);
                
                if (row != null) {

                Populate(entity, connection, row);
                
					}
				} 
            return entity;
		}

        /// <summary>
        /// Loads every row, with no filter or ordering; an empty table gives an empty list.
        /// </summary>
        internal static List<DatabaseUpdateLog> ReadAll(ConnectionWrapper connection) {
            List<DatabaseUpdateLog> ret = new List<DatabaseUpdateLog>();
            string sql = "SELECT * FROM [DatabaseUpdateLog]";
            CommandWrapper command = Sql.CreateCommand(sql, connection);

            DataSet cds = Sql.ExecuteDataSet(command);

            DataTable table = Sql.GetSingleTable(cds);
            DatabaseUpdateLog entity;
            foreach (DataRow row in table.Rows) {
                entity = new DatabaseUpdateLog();
                Populate(entity, connection, row);
                ret.Add(entity);
					}

            return ret;
		}        internal static void Populate(DatabaseUpdateLog entity, ConnectionWrapper connection, System.Data.DataRow row) {
			ArgumentValidation.CheckNull(row, "row");
			
			entity.ID = Sql.ReadInt(row, DatabaseUpdateLogSchema.ID);
			entity.TableName = Sql.ReadString(row, DatabaseUpdateLogSchema.TableName);
			entity.PrimaryKey = Sql.ReadInt(row, DatabaseUpdateLogSchema.PrimaryKey);
			entity.DateUpdated = Sql.ReadDateTime(row, DatabaseUpdateLogSchema.DateUpdated);
			entity.IsDeleteAction = Sql.ReadBoolean(row, DatabaseUpdateLogSchema.IsDeleteAction);
			entity.OldRecordData = Sql.ReadString(row, DatabaseUpdateLogSchema.OldRecordData);
			entity.NewRecordData = Sql.ReadString(row, DatabaseUpdateLogSchema.NewRecordData);
			entity.DateCreated = Sql.ReadDateTime(row, DatabaseUpdateLogSchema.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, DatabaseUpdateLogSchema.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, DatabaseUpdateLogSchema.DBRowVersion);
		entity.IsDirty = false;
		}

		internal static bool Save(ConnectionWrapper connection, DatabaseUpdateLog entity) {
			bool success = true;
			if (success) {

				// The order matters. A deletion wins even for an unsaved or edited entity. An ID
				// of 0 means the row does not exist yet. Only an existing, dirty entity is
				// updated; a clean existing one is left alone and Save returns true.
				if (entity.MarkedForDeletion) {
					success &= Delete(connection, entity);
				} else if (entity.ID == 0) {
					success &= Create(connection, entity);
				} else if (entity.IsDirty) {
					success &= Update(connection, entity);
				}
			}
            return success;
		}

    	private static bool Delete(ConnectionWrapper connection, DatabaseUpdateLog entity) {
			bool success = true;
			int rowsAffected = 0;
			// An entity with ID 0 has no row, so nothing runs and true is returned.
			if (entity.ID != 0) {
				
			    string sql = "DELETE FROM [DatabaseUpdateLog] " +
					"WHERE ID = @id";
				CommandWrapper deleteCommand = Sql.CreateCommand(sql, connection);

				deleteCommand.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
		
				success &= Sql.Execute(deleteCommand, out rowsAffected);
		    
				// After a successful delete, a row is added to this same table. It records the
				// deleted ID with IsDeleteAction 1 and TableName 'DatabaseUpdateLog', and supplies
				// no other columns.
				if (success) {
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) " +
							"VALUES ('DatabaseUpdateLog', @id, 1)";
					deleteCommand = Sql.CreateCommand(sql, connection);
					deleteCommand.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					success &= Sql.Execute(deleteCommand, out rowsAffected);
				}
			}
			return success;
		}

		private static bool Create(ConnectionWrapper connection, DatabaseUpdateLog entity) {
			bool success = true;

			// DateCreated and LastUpdated come from the server's getdate(), not from the entity.
			// The trailing SELECT @@IDENTITY returns the new ID, which ExecuteInsert passes back
			// through id.
			string sql = "INSERT INTO [DatabaseUpdateLog] (TableName, PrimaryKey, DateUpdated, IsDeleteAction, " +
				"OldRecordData, NewRecordData, LastUpdated, DateCreated) VALUES\t" +
					"( @tableName, @primaryKey, @dateUpdated, @isDeleteAction, @oldRecordData, @newRecordData, getdate(), getdate()) " +
				"SELECT\t@@IDENTITY";

			CommandWrapper command = Sql.CreateCommand(sql, connection);

			AddParameters(command, entity);
            int id = 0;
            success &= Sql.ExecuteInsert(command, out id);
            // The returned id and the clean state are applied whether or not the insert succeeded.
            entity.ID = id;
            entity.IsDirty = false;
	        return success;
		}
  
		private static bool Update(ConnectionWrapper connection, DatabaseUpdateLog entity) {
			bool success = true;
			int rowsAffected = 0;

			// DateCreated is not in the SET list, so an update keeps the original creation date,
			// while the server stamps LastUpdated.
			string sql = "UPDATE [DatabaseUpdateLog]" +
				"\tSET" +
				"\tTableName = @tableName, PrimaryKey = @primaryKey, DateUpdated = @dateUpdated, IsDeleteAction = @isDeleteAction, " +
					"OldRecordData = @oldRecordData, NewRecordData = @newRecordData, LastUpdated = getdate()" +
				"WHERE ID = @id";
			CommandWrapper updateCommand = Sql.CreateCommand(sql, connection);
			AddParameters(updateCommand, entity);
			updateCommand.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

			success &= Sql.Execute(updateCommand, out rowsAffected);

			// The dirty flag is cleared only on success, so after a failed update the entity is
			// still dirty and a later Save runs Update again.
			if (success)
				entity.IsDirty = false;
			return success;
		}
 
        private static void AddParameters(CommandWrapper command, DatabaseUpdateLog entity) {
	    
              				Sql.SetParameter(command, "@tableName", DatabaseUpdateLogSchema.TableName, entity.TableName);
				Sql.SetParameter(command, "@primaryKey", DatabaseUpdateLogSchema.PrimaryKey, entity.PrimaryKey);
				Sql.SetParameter(command, "@dateUpdated", DatabaseUpdateLogSchema.DateUpdated, entity.DateUpdated);
				Sql.SetParameter(command, "@isDeleteAction", DatabaseUpdateLogSchema.IsDeleteAction, entity.IsDeleteAction);
				Sql.SetParameter(command, "@oldRecordData", DatabaseUpdateLogSchema.OldRecordData, entity.OldRecordData);
				Sql.SetParameter(command, "@newRecordData", DatabaseUpdateLogSchema.NewRecordData, entity.NewRecordData);
	    
        }
    }
}
