/*
 * Loads, saves and deletes Resource rows through the ConnectionWrapper each caller passes in. Read
 * and ReadAll build each entity with Populate, which also runs nested reads for the resource's
 * Definition and CustomInfo on the same connection. Save first saves CustomInfo, then picks one of
 * Delete, Create or Update from the entity's flags and ID, and on deletion saves CustomInfo again
 * marked for deletion. Create and Update share AddParameters, so their SQL parameter names must
 * stay in step with it.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    // typed interface to Resource
    internal static class ResourcePersistence
    {
        // reads object given a resourceID
        // throws SqlException
        internal static Resource Read(ConnectionWrapper connection, int id)
        {
            // Read never returns null: if id is 0 or no row matches, the caller gets this new
            // Resource with nothing populated.
            Resource returnData = new Resource();

            // An id of 0 is taken to mean no stored record, so no query is sent.
            if (id != 0)
            {
                // create command
                string sqlCommand = "SELECT * FROM [Resource] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
                // The id goes in as a typed parameter rather than being joined into the SQL text.
                command.AddParameter("@id", SqlDbType.Int).Value = id;

                // execute the command
                DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));

                // if nothing found, return an empty entity
                if (row != null)
                {
                    // populate entity
                    Populate(returnData, connection, row);
                }       
            }

            return returnData;
        }

        // return all objects in this table
        internal static List<Resource> ReadAll(ConnectionWrapper connection)
        {
            // The list comes back empty when the table has no rows.
            List<Resource> returnData = new List<Resource>();

            // create command
            string sqlCommand = "SELECT * FROM [Resource]";
            CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);

             // execute the command
            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

            // populate entities
            foreach (DataRow row in table.Rows)
            {
                // create the new Resource and populate it
                Resource resource = new Resource();
                // Each row is populated on the same connection, so every resource adds one
                // Definition read and one CustomInfo read. For example, 50 rows make up to 101
                // queries.
                Populate(resource, connection, row);
                
                returnData.Add(resource);
            }

            // return the list
            return returnData;
        }

        // assigns all of the values from the row to the entity
        internal static void Populate(Resource entity, ConnectionWrapper connection, DataRow row)
        {
            // Only row is checked here. A null entity or connection fails at its first use below.
            ArgumentValidation.CheckNull(row, "row");

            entity.ID = Sql.ReadInt(row, Schema.Resource.ID);
            entity.Code = Sql.ReadString(row, Schema.Resource.Code);
            entity.Name = Sql.ReadString(row, Schema.Resource.Name);
            entity.IsActive = Sql.ReadBoolean(row, Schema.Resource.IsActive);
            // ResourceType is loaded by a separate Definition read from the stored
            // ResourceType_DefID, not just kept as a bare ID.
            entity.ResourceType = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.Resource.ResourceType_DefID));
            entity.Icon = Sql.ReadImage(row, Schema.Resource.Icon);
            entity.Notes = Sql.ReadString(row, Schema.Resource.Notes);
            // CustomInfo is loaded the same way. Save and AddParameters both rely on it being
            // non-null.
            entity.CustomInfo = CustomInfoPersistence.Read(connection, Sql.ReadInt(row, Schema.Resource.CustomInfoID));
            entity.DateCreated = Sql.ReadDateTime(row, Schema.Resource.DateCreated);
            entity.LastUpdated = Sql.ReadDateTime(row, Schema.Resource.LastUpdated);
            entity.DBRowVersion = Sql.ReadBinary(row, Schema.Resource.DBRowVersion);

            // since we just read in the values, make it not dirty
            entity.IsDirty = false;
        }

        /// <summary>
        /// Save returns true when nothing needed writing. For example, a resource with a nonzero ID
        /// that is not dirty and whose CustomInfo is not dirty runs no Resource SQL.
        /// </summary>
        internal static bool Save(ConnectionWrapper connection, Resource entity)
        {
            bool isSuccessful = true;

            // check if there are dependent entities that need to be updated first
            if (!entity.MarkedForDeletion)
            {
                // A dirty CustomInfo makes the resource dirty too, so Update runs and rewrites
                // CustomInfoID even when no resource field changed.
                entity.IsDirty |= entity.CustomInfo.IsDirty;
                // CustomInfo is saved before the resource, so the CustomInfo.ID that AddParameters
                // writes into CustomInfoID is the one that save leaves.
                isSuccessful &= CustomInfoPersistence.Save(connection, entity.CustomInfo);
            }

            // If the CustomInfo save failed, the Resource row is left alone.
            if (isSuccessful)
            {
                // Deletion is checked first. A new resource (ID 0) marked for deletion goes to
                // Delete, which does nothing for ID 0.
                if (entity.MarkedForDeletion)
                {
                    isSuccessful &= Delete(connection, entity);
                }
                else if (entity.ID == 0)
                {
                    isSuccessful &= Create(connection, entity);
                }
                else if (entity.IsDirty)
                {
                    isSuccessful &= Update(connection, entity);
                }
            }

			// The CustomInfo delete comes after the Resource row, which references it through
			// CustomInfoID, has been removed.
			if (isSuccessful && entity.MarkedForDeletion)
			{
                entity.CustomInfo.MarkedForDeletion = true;
                isSuccessful &= CustomInfoPersistence.Save(connection, entity.CustomInfo);
			}
			
            // False if any step that ran reported failure. Steps that were skipped leave it true.
            return isSuccessful;
        }

        // removes the row with the corresponding ID from the database
        private static bool Delete(ConnectionWrapper connection, Resource entity)
        {
            bool isSuccessful = true;

            int rowsAffected = 0;

            // With ID 0 there is no row to delete, and the method returns true.
            if (entity.ID != 0)
            {
                // step 1: delete the object from the database
                string sqlCommand = "DELETE FROM [Resource] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

                // rowsAffected is not checked, so success depends only on what Execute returns.
                isSuccessful &= Sql.Execute(command, out rowsAffected);

                if (isSuccessful)
                {
                    // step 2: create an entry in the DatabaseUpdateLog table
                    sqlCommand = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('Resource', @id, 1)";
                    // A delete-log row is written only after the delete succeeds, keyed by the
                    // removed ID with IsDeleteAction 1.
                    command = Sql.CreateCommand(sqlCommand, connection);
                    command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

                    isSuccessful &= Sql.Execute(command, out rowsAffected);
                }
            }

            // return whether or not the operation succeeded
            return isSuccessful;
        }

        // creates the new database entry
        private static bool Create(ConnectionWrapper connection, Resource entity)
        {
            bool isSuccessful = true;

            // The server sets both timestamps through getdate(). The trailing SELECT @@IDENTITY
            // returns the new identity value, which ExecuteInsert hands back as newID.
            string sqlCommand = 
                "INSERT INTO [Resource] " +
                    "(Code, Name, IsActive, ResourceType_DefID, Icon, Notes, CustomInfoID, LastUpdated, DateCreated) VALUES " +
                "( @code, @name, @isActive, @resourceType_DefID, @icon, @notes, @customInfoID, getdate(), getdate()) " +
                "SELECT @@IDENTITY";

            CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
            // AddParameters fills every placeholder except the timestamps, which this SQL fills
            // itself.
            AddParameters(command, entity);
            // execute the command
            int newID = 0;
            isSuccessful &= Sql.ExecuteInsert(command, out newID);

            // mark some states
            entity.ID = newID;
            // After newID is stored as the entity's ID, a later Save takes the Update path instead
            // of inserting again.
            entity.IsDirty = false;

            return isSuccessful;
        }

        // saves all changes to the database
        private static bool Update(ConnectionWrapper connection, Resource entity)
        {
            bool isSuccessful = true;

            int rowsAffected = 0;

            // create the update statement
            string sqlCommand = 
                "UPDATE [Resource] " +
                "SET " +
                    "Code = @code, Name = @name, IsActive = @isActive, ResourceType_DefID = @resourceType_DefID, Icon = @icon, Notes = @notes, CustomInfoID = @customInfoID, LastUpdated = getdate()" +
                "WHERE ID = @id";

            CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
            AddParameters(command, entity);
            // @id is added separately because AddParameters covers only the columns that Create
            // and Update share.
            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

            // execute the command
            isSuccessful &= Sql.Execute(command, out rowsAffected);

            // mark some states
            if (isSuccessful)
            {
                // The dirty flag is cleared only on success, so a failed update is tried again on
                // the next Save.
                entity.IsDirty = false;
            }

            return isSuccessful;
        }

        // adds the Command Parameters using the entity's fields
        private static void AddParameters(CommandWrapper command, Resource entity)
        {
            Sql.SetParameter(command, "@code", Schema.Resource.Code, entity.Code);
            Sql.SetParameter(command, "@name", Schema.Resource.Name, entity.Name);
            Sql.SetParameter(command, "@isActive", Schema.Resource.IsActive, entity.IsActive);
            // The resource type is stored by its ID, so ResourceType must be non-null here.
            Sql.SetParameter(command, "@resourceType_DefID", Schema.Resource.ResourceType_DefID, entity.ResourceType.ID);
            Sql.SetParameter(command, "@icon", Schema.Resource.Icon, entity.Icon);
            Sql.SetParameter(command, "@notes", Schema.Resource.Notes, entity.Notes);
            Sql.SetParameter(command, "@customInfoID", Schema.Resource.CustomInfoID, entity.CustomInfo.ID);
        }

    }
}
