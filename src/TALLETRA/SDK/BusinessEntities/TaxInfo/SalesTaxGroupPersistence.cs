/*
 * Loads and saves SalesTaxGroup entities in the SalesTaxGroup table through the Sql helper, with
 * Schema.SalesTaxGroup fields naming the columns. Read and ReadAll run SELECTs and copy each row
 * into an entity through Populate. Save decides from the entity's flags whether to delete, insert
 * or update. Deletes also write a DatabaseUpdateLog row. Inserts read back the new identity into
 * entity.ID. Each write step returns false on failure rather than throwing, and IsDirty tracks
 * whether an update is still needed.
 */
using System.Collections.Generic;
using System.ComponentModel;
using TORSATRA.Framework;
using TORSATRA.Framework.Schema;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo
{
	/// <summary>
	/// Persistence layer for SalesTaxGroup class.
	/// </summary>    
    internal static class SalesTaxGroupPersistence
    {
        /// <summary>
        /// An id of 0 skips the query. Both that case and a missing row return a new, unpopulated
        /// entity.
        /// </summary>
        internal static SalesTaxGroup Read(ConnectionWrapper connection, int id)
        {
        	SalesTaxGroup	entity  =   new SalesTaxGroup();

        	if (id != 0)
        	{
        		string	        cmd = "SELECT * FROM [SalesTaxGroup] WHERE ID = @id";
        		CommandWrapper	command = Sql.CreateCommand(cmd, connection);
        		// The id goes in as a parameter rather than being concatenated into the SQL.
        		command.AddParameter("@id", System.Data.SqlDbType.Int).Value = id;

        		System.Data.DataRow	row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
        		if (row != null)
        		    Populate(entity, connection, row);
        	}

        	return  entity;
        }

        /// <summary>
        /// An empty table yields an empty list.
        /// </summary>
        internal static List<SalesTaxGroup> ReadAll(ConnectionWrapper connection)
        {
            List<SalesTaxGroup> list    =   new List<SalesTaxGroup>();

        	string	cmd = "SELECT * FROM [SalesTaxGroup]";
        	CommandWrapper	command = Sql.CreateCommand(cmd, connection);

        	System.Data.DataTable	dt = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
            foreach (System.Data.DataRow row in dt.Rows)
            {
                SalesTaxGroup entity    =   new SalesTaxGroup();
                Populate(entity, connection, row);
                list.Add(entity);
            }

        	return  list;
        }

        /// <summary>
        /// Populate an entity from a database row.
        /// </summary>
        /// <param name="entity">The entity to fill.</param>
        /// <param name="connection">A valid ConnectionWrapper object for this query.</param>
        /// <param name="row">The database table row to read from</param>
        internal static void Populate(SalesTaxGroup entity, ConnectionWrapper connection, System.Data.DataRow row)
        {
            // Only the row is checked before the reads below.
            ArgumentValidation.CheckNull(row, "row");

        	entity.ID               =   Sql.ReadInt(row,        Schema.SalesTaxGroup.ID);
        	entity.Code             =   Sql.ReadString(row,     Schema.SalesTaxGroup.Code);
        	entity.Description      =   Sql.ReadString(row,     Schema.SalesTaxGroup.Description);
        	entity.IsActive         =   Sql.ReadBoolean(row,    Schema.SalesTaxGroup.IsActive);
            entity.DateCreated      =   Sql.ReadDateTime(row,   Schema.SalesTaxGroup.DateCreated);
            entity.LastUpdated      =   Sql.ReadDateTime(row,   Schema.SalesTaxGroup.LastUpdated);
            entity.DBRowVersion     =   Sql.ReadBinary(row,     Schema.SalesTaxGroup.DBRowVersion);
            // Cleared so that a freshly loaded entity is not sent to Update by a later Save.
            entity.IsDirty          =   false;
        }

        /// <summary>
        /// The checks run in order, and deletion wins: an entity marked for deletion with ID 0
        /// reaches Delete, which runs no SQL and returns true. A clean entity with a nonzero ID
        /// runs no SQL and also returns true.
        /// </summary>
        internal static    bool Save(ConnectionWrapper connection, SalesTaxGroup entity)
        {
            bool    success =   true;

            if (success)
            {
                if (entity.MarkedForDeletion)
                    success &=  Delete(connection, entity);
                else if (entity.ID == 0)
                    success &=  Create(connection, entity);
                else if (entity.IsDirty)
                    success &=  Update(connection, entity);
            }
            return          success;
        }

        private static bool Delete(ConnectionWrapper connection, SalesTaxGroup entity)
        {
            bool    success     =   true;
            int     recordsAffected =   0;

            if (entity.ID != 0)
            {
                string cmdText = "DELETE FROM [SalesTaxGroup] WHERE ID = @id";
                CommandWrapper	cmd = Sql.CreateCommand(cmdText, connection);
                cmd.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;
                
                // The log row is written only when the delete reports success.
                success &=  Sql.Execute(cmd, out recordsAffected);

                if (success)
                {
                    // Records the deleted key in DatabaseUpdateLog with IsDeleteAction set to 1.
                    cmdText =   "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('SalesTaxGroup', @id, 1)";
                	cmd = Sql.CreateCommand(cmdText, connection);
                	cmd.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;
                    success &=  Sql.Execute(cmd, out recordsAffected);
                }
            }
           return success;
        }

        private static bool Create(ConnectionWrapper connection, SalesTaxGroup entity)
        {
            bool    success =   true;

            // The insert and SELECT @@IDENTITY run as one batch, so ExecuteInsert reads the new
            // key as the scalar result. Both timestamps come from the server's getdate().
            string cmdText =	"INSERT INTO [SalesTaxGroup] (Code, Description, IsActive, LastUpdated, DateCreated) VALUES" +
                                "\t( @code, @description, @isActive, getdate(), getdate())" +
                                " SELECT\t@@IDENTITY";

        	CommandWrapper	cmd = Sql.CreateCommand(cmdText, connection);
        	AddParameters(cmd, entity);

        	int	iNewId = 0;
            success &=  Sql.ExecuteInsert(cmd, out iNewId);

            // Assigned even on failure, when it is 0, so a failed create keeps ID 0 and the next
            // Save tries Create again. IsDirty is cleared either way.
            entity.ID   =   iNewId;
            entity.IsDirty          =   false;

            return  success;
        }

        private static	bool Update(ConnectionWrapper connection, SalesTaxGroup entity)
        {
            bool    success =   true;
            int     recordsAffected     =   0;

            string cmdText =	"UPDATE [SalesTaxGroup]" +
                                "\tSET\t" +
                                "Code = @code, Description = @description, IsActive = @isActive, LastUpdated = getdate()" +
                                "WHERE ID = @id";

        	CommandWrapper	cmd = Sql.CreateCommand(cmdText, connection);
        	AddParameters(cmd, entity);
        	cmd.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;

            success &=  Sql.Execute(cmd, out recordsAffected);

            // IsDirty stays set on failure, so the next Save attempts the update again.
            if (success)
                entity.IsDirty          =   false;

            return  success;
        }

        private static void AddParameters(CommandWrapper command, SalesTaxGroup entity)
        {
        	Sql.SetParameter(command, "@code", Schema.SalesTaxGroup.Code, entity.Code);
        	Sql.SetParameter(command, "@description", Schema.SalesTaxGroup.Description, entity.Description);
        	Sql.SetParameter(command, "@isActive", Schema.SalesTaxGroup.IsActive, entity.IsActive);
       }
    }
}
