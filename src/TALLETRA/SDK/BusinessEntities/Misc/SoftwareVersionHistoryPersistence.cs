using System;
using System.Data;
using System.Collections.Generic;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

using TORSATRA.SqlDriver;
using TORSATRA.Framework;

using Schema = TORSATRA.TALLETRA.SDK.Schema;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Misc
{
    // This class is "internal" and will only be called from within the business layer.
    internal static class SoftwareVersionHistoryPersistence
    {
        #region READ

        /// <summary>
        /// Reads the contents of the record into a SoftwareVersionHistory entity, which is
        /// identified by the specified softwareVersionHistoryID, using the specified connection.
        /// If the record does not exist, an empty entity of type SoftwareVersionHistory
        /// is returned.
        /// </summary>
        internal static SoftwareVersionHistory Read(ConnectionWrapper connection, int id)
        {
            // An unknown ID and an ID of 0 both return this new entity with ID 0.
            SoftwareVersionHistory entity = new SoftwareVersionHistory();

            // Unsaved entities (ID 0) are not looked up.
            if (id != 0)
            {
                string query = "SELECT * FROM [SoftwareVersionHistory] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(query, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = id;

                DataRow dr = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
                if (dr != null)
                {
                    Populate(entity, connection, dr);
                }
            }

            return entity;
        }


        /// <summary>
        /// Reads the contents of all of the SoftwareVersionHistory records and constructs a 
        /// collecction of SoftwareVersionHistory entities.  This collection is then returned.
        /// If no records exist, an empty collection is returned.
        /// </summary>
        internal static List<SoftwareVersionHistory> ReadAll(ConnectionWrapper connection)
        {
            List<SoftwareVersionHistory> entities = new List<SoftwareVersionHistory>();

            string query = "SELECT * FROM [SoftwareVersionHistory]";

            CommandWrapper command = Sql.CreateCommand(query, connection);

            DataTable dt = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

            SoftwareVersionHistory entity;

            foreach (DataRow dr in dt.Rows)
            {
                entity = new SoftwareVersionHistory();
                Populate(entity, connection, dr);
                entities.Add(entity);
            }

            return entities;
        }


        /// <summary>
        /// Populates the specified entity with the data inside the specified datarow.
        /// </summary>
        internal static void Populate(SoftwareVersionHistory entity, ConnectionWrapper connection, DataRow row)
        {
            // Only the row is checked; a null entity fails on the next line.
            ArgumentValidation.CheckNull(row, "row");

            entity.ID = Sql.ReadInt(row, Schema.SoftwareVersionHistory.ID);
            entity.Version = Sql.ReadString(row, Schema.SoftwareVersionHistory.Version);
            entity.Description = Sql.ReadString(row, Schema.SoftwareVersionHistory.Description);
            entity.ReleaseDate = Sql.ReadDateTime(row, Schema.SoftwareVersionHistory.ReleaseDate);
            entity.DateCreated = Sql.ReadDateTime(row, Schema.SoftwareVersionHistory.DateCreated);
            entity.LastUpdated = Sql.ReadDateTime(row, Schema.SoftwareVersionHistory.LastUpdated);
            // The row version is read but not used by Update or Delete.
            entity.DBRowVersion = Sql.ReadBinary(row, Schema.SoftwareVersionHistory.DBRowVersion);
            // Cleared after all fields are set so the loaded entity is not treated as changed.
            entity.IsDirty = false;
        }

        #endregion

        #region SAVE

        /// <summary>
        /// Saves the specified entity to the database, using the specified connection.
        /// </summary>
        internal static bool Save(ConnectionWrapper connection, SoftwareVersionHistory entity)
        {
            bool success = true;

            // Always true here, so the branch below always runs.
            if (success)
            {
                // Deletion wins over insert and update; an unsaved entity marked for deletion is
                // simply dropped.
                if (entity.MarkedForDeletion)
                {
                    success &= Delete(connection, entity);
                }
                else
                {
                    if (entity.ID == 0)
                    {
                        success &= Create(connection, entity);
                    }
                    else
                    {
                        // An unchanged, saved entity is skipped and counts as success.
                        if (entity.IsDirty)
                        {
                            success &= Update(connection, entity);
                        }
                    }
                }
            }

            return success;
        }


        /// <summary>
        /// Deletes the specified entity, using the specified connection.
        /// </summary>
        private static bool Delete(ConnectionWrapper connection, SoftwareVersionHistory entity)
        {
            bool success = true;
            
            int recordsAffected = 0;

            // Nothing is deleted or logged for an entity with ID 0.
            if (entity.ID != 0)
            {
                string commandText = "DELETE FROM [SoftwareVersionHistory] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(commandText, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                success &= Sql.Execute(command, out recordsAffected);

                // The log entry follows only a successful delete, so synchronisation sees only
                // removals that happened.
                if (success)
                {
                    commandText = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('SoftwareVersionHistory', @id, 1)";
                    command = Sql.CreateCommand(commandText, connection);
                    command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                    success &= Sql.Execute(command, out recordsAffected);
                }
            }

            return success;
        }
        

        /// <summary>
        /// Creates the the contents of the specified entity, using the specified connection.
        /// </summary>
        private static bool Create(ConnectionWrapper connection, SoftwareVersionHistory entity)
        {
            bool success = true;

            // Timestamps are set by the server; ReleaseDate comes from the entity. @@IDENTITY may
            // return an identity from a trigger rather than this insert.
            string commandText = "INSERT INTO [SoftwareVersionHistory] (Version, Description, ReleaseDate, LastUpdated, DateCreated) VALUES\t( @version, @description, @releaseDate, getdate(), getdate()) SELECT\t@@IDENTITY";
            CommandWrapper command = Sql.CreateCommand(commandText, connection);
            AddParameters(command, entity);

            int id = 0;
            success &= Sql.ExecuteInsert(command, out id);
            entity.ID = id;

            // Cleared even when the insert fails.
            entity.IsDirty = false;

            return success;
        }


        /// <summary>
        /// Updates the contents of the specified entity, using the specified connection.
        /// </summary>
        private static bool Update(ConnectionWrapper connection, SoftwareVersionHistory entity)
        {
            bool success = true;

            int recordsAffected = 0;

            // DateCreated is not touched, keeping the first creation time.
            string commandText = "UPDATE [SoftwareVersionHistory]\tSET\tVersion = @version, Description = @description, ReleaseDate = @releaseDate, LastUpdated = getdate()WHERE ID = @id";
            CommandWrapper command = Sql.CreateCommand(commandText, connection);
            AddParameters(command, entity);
            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
            // The number of rows changed is ignored, so a missing row still reports success.
            success &= Sql.Execute(command, out recordsAffected);

            // Cleared only when the update succeeds.
            if (success)
            {
                entity.IsDirty = false;
            }

            return success;
        }


        /// <summary>
        /// Adds the parameters from the specified entity to the specified command.
        /// </summary>
        private static void AddParameters(CommandWrapper command, SoftwareVersionHistory entity)
        {
            Sql.SetParameter(command, "@version", Schema.SoftwareVersionHistory.Version, entity.Version);
            Sql.SetParameter(command, "@description", Schema.SoftwareVersionHistory.Description, entity.Description);
            Sql.SetParameter(command, "@releaseDate", Schema.SoftwareVersionHistory.ReleaseDate, entity.ReleaseDate);
        }

        #endregion
    }
}
