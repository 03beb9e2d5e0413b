/*
 * Loads and stores ProviderGroupEntry rows through the Sql helper on a connection supplied by the
 * caller. Read and both ReadAll overloads build a SELECT, run it, and hand each returned row to
 * Populate, which copies the columns into a new entity and clears its dirty flag. Save chooses
 * Delete, Create or Update from the entity's MarkedForDeletion, ID and IsDirty state. Create and
 * Update share AddParameters for the three writable columns. An ID of zero means the entity has no
 * row yet, and Read, Save and Delete all test for it.
 */
using System.Collections.Generic;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    /// <summary>
    /// Represents an ProviderGroupEntry.
    /// </summary>
    internal static class ProviderGroupEntryPersistence
    {
        ///// <summary>
        ///// Reads a ProviderGroupEntry record from the database. When the supplied
        ///// ID is zero a new and empty ProviderGroupEntry is returned.
        ///// </summary>
        ///// <param name="connection">The Connection wrapper.</param>
        ///// <param name="id">The ID.</param>
        ///// <returns>The ProviderGroupEntry.</returns>
        internal static ProviderGroupEntry Read(
            ConnectionWrapper connection,
            int id)
        {
            // The entity is created before the ID test, so a zero ID or a missing row still
            // returns an entity rather than null.
            ProviderGroupEntry entity = new ProviderGroupEntry();

            // Zero is treated as "no row", so no query is sent and the unpopulated entity is
            // returned.
            if (id != 0)
            {
                // The table and column names come from the schema constants, while the ID value is
                // passed as the @id parameter.
                string sql = "SELECT * FROM [" + TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.DatabaseTableName + "] " +
                    "WHERE " + TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.ID.Name +  " = @id";

                CommandWrapper command = Sql.CreateCommand(sql, connection);

                command.AddParameter("@id", System.Data.SqlDbType.Int).Value = id;

                System.Data.DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));

                // When GetSingleRow yields no row, Populate is skipped and the caller gets the
                // unpopulated entity.
                if (row != null)
                {
                    ProviderGroupEntryPersistence.Populate(entity, connection, row);
                }
            }

            return entity;
        }

        ///// <summary>
        ///// Reads all ProviderGroupEntry records from the database.
        ///// </summary>
        ///// <param name="connection">The Connection wrapper.</param>
        ///// <returns>The ProviderGroupEntry's.</returns>
        internal static List<ProviderGroupEntry> ReadAll(
            ConnectionWrapper connection)
        {
            List<ProviderGroupEntry> entities = new List<ProviderGroupEntry>();

            // There is no WHERE clause, so every row in the table is returned, in whatever order
            // the database gives them.
            string sql = "SELECT * FROM [" + TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.DatabaseTableName + "]";

            CommandWrapper command = Sql.CreateCommand(sql, connection);

            System.Data.DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

            // Each row gets its own new entity, so the entries in the list never share state.
            foreach (System.Data.DataRow row in table.Rows)
            {
                ProviderGroupEntry entity = new ProviderGroupEntry();

                ProviderGroupEntryPersistence.Populate(entity, connection, row);

                entities.Add(entity);
            }

            return entities;
        }

        ///// <summary>
        ///// Reads all providers entries record from the database, for a list of parents.
        ///// </summary>
        ///// <param name="connection">The Connection wrapper.</param>
        ///// <param name="parents">The parents.</param>
        ///// <returns>The provider group entries.</returns>
        internal static List<ProviderGroupEntry> ReadAll(
            ConnectionWrapper connection,
            List<ProviderGroup> parents)
        {
            List<ProviderGroupEntry> entities = new List<ProviderGroupEntry>();

            // An empty list skips the query, because "IN ()" is not valid SQL, and an empty list
            // is returned instead; parents itself must not be null.
            if (parents.Count > 0)
            {
                string parentIds = string.Empty;

                foreach (ProviderGroup parent in parents)
                {
                    // The separator goes in front of every ID except the first; for parent IDs 3,
                    // 7 and 12 the text becomes "3, 7, 12".
                    if (parentIds.Length > 0)
                    {
                        parentIds += ", ";
                    }

                    parentIds += Formatter.FormatInteger(parent.ID);
                }

                // Only entries whose ProviderGroupID is one of the listed parent IDs are returned;
                // duplicate parents simply repeat a value inside IN.
                string sql = "SELECT * FROM [" + TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.DatabaseTableName + "] " +
                    "WHERE " + TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.ProviderGroupID.Name + " IN (" + parentIds + ")";

                CommandWrapper command = Sql.CreateCommand(sql, connection);

                System.Data.DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

                foreach (System.Data.DataRow row in table.Rows)
                {
                    ProviderGroupEntry entity = new ProviderGroupEntry();

                    ProviderGroupEntryPersistence.Populate(entity, connection, row);

                    entities.Add(entity);
                }
            }

            return entities;
        }

    /// <summary>
    /// Populates an object from a data row.
    /// </summary>
    /// <param name="entity">The ProviderGroupEntry.</param>
    /// <param name="connection">The Connection wrapper.</param>
    /// <param name="row">The data row.</param>
    internal static void Populate(
            ProviderGroupEntry entity,
            ConnectionWrapper connection,
            System.Data.DataRow row)
        {
            ArgumentValidation.CheckNull(row, "row");

            entity.ID = Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.ID);
            entity.OrdinalValue = Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.OrdinalValue);
            entity.ProviderGroupID = Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.ProviderGroupID);
            // Only the ProviderID column is read for the provider, so the Provider object is built
            // from that ID alone.
            entity.Provider = new Provider(Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.ProviderID));
            entity.DateCreated = Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.DateCreated);
            entity.LastUpdated = Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.LastUpdated);
            entity.DBRowVersion = Sql.ReadBinary(row, TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.DBRowVersion);

            // The flag is reset last, after every assignment, so a freshly loaded entity does not
            // look changed and Save will not issue an Update for it.
            entity.IsDirty = false;
        }

        /// <summary>
        /// Saves the ProviderGroupEntry to the database using the specified active connection.
        /// </summary>
        /// <param name="connection">The Connection wrapper.</param>
        /// <param name="entity">The ProviderGroupEntry to be saved.</param>
        /// <returns></returns>
        internal static bool Save(
                ConnectionWrapper connection,
                ProviderGroupEntry entity)
        {
            bool result = true;

            if (result)
            {
                // Deletion is checked first, so a marked entity is never inserted or updated; if
                // its ID is zero, Delete does nothing and returns true.
                if (entity.MarkedForDeletion)
                {
                    result &= Delete(connection, entity);
                }
                else
                {
                    // An ID of zero means the entity has no row yet, so it is inserted.
                    if (entity.ID == 0)
                    {
                        result &= Create(connection, entity);
                    }
                    else
                    {
                        // An existing entity that is not dirty needs no work, and Save returns
                        // true without touching the database.
                        if (entity.IsDirty)
                        {
                            result &= Update(connection, entity);
                        }
                    }
                }
            }

            return result;
        }

        private static bool Delete(ConnectionWrapper connection, ProviderGroupEntry entity)
        {
            bool result = true;

            // The rowsAffected count is not examined, so the result depends only on what
            // Sql.Execute returns.
            int rowsAffected = 0;

            // Row has not been added.
            if (entity.ID != 0)
            {
                string sql = "DELETE FROM [" + TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.DatabaseTableName + "] " +
                    "WHERE " + TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.ID.Name + " = @id";

                CommandWrapper command = Sql.CreateCommand(sql, connection);

                command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;

                result &= Sql.Execute(command, out rowsAffected);

                // The log row is written only after the delete succeeds; it records the table
                // name, the deleted ID and IsDeleteAction = 1.
                if (result)
                {
                    sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) " +
                        "VALUES ('" + TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.DatabaseTableName + "', @id, 1)";

                    // A new command is built for the log insert so that it carries its own @id
                    // parameter.
                    command = Sql.CreateCommand(sql, connection);

                    command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;

                    result &= Sql.Execute(command, out rowsAffected);
                }
            }

            return result;
        }

        private static bool Create(ConnectionWrapper connection, ProviderGroupEntry entity)
        {
            bool result = true;

            // Both timestamps come from the server's getdate(), and the trailing SELECT @@IDENTITY
            // returns the new identity value, which ExecuteInsert reads into id.
            string sql =
               @"INSERT INTO [ProviderGroupEntry] (OrdinalValue, ProviderGroupID, ProviderID, LastUpdated, DateCreated)
                VALUES
                ( @ordinalValue, @providerGroupID, @providerID, getdate(), getdate())

                SELECT
                  @@IDENTITY";

            CommandWrapper command = Sql.CreateCommand(sql, connection);

            AddParameters(command, entity);

            int id = 0;
            result &= Sql.ExecuteInsert(command, out id);

            // The ID is assigned whatever the result, and the dirty flag is cleared after that
            // assignment so the entity ends up clean.
            entity.ID = id;
            entity.IsDirty = false;

            return result;
        }

        private static bool Update(ConnectionWrapper connection, ProviderGroupEntry entity)
        {
            bool result = true;
            int rowsAffected = 0;

            // Only LastUpdated is refreshed by the server here; DateCreated keeps its original
            // value.
            string sql =
                @"UPDATE [ProviderGroupEntry]
                  SET
                    OrdinalValue = @ordinalValue, ProviderGroupID = @providerGroupID, ProviderID = @providerID, LastUpdated = getdate()
                  WHERE ID = @id";

            CommandWrapper command = Sql.CreateCommand(sql, connection);

            AddParameters(command, entity);

            // @id is added separately because AddParameters covers only the three columns shared
            // with the insert.
            command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;

            result &= Sql.Execute(command, out rowsAffected);

            // The flag is cleared only on success, so a failed update stays pending for the next
            // Save.
            if (result)
                entity.IsDirty = false;

            return result;
        }

        private static void AddParameters(
            CommandWrapper command,
            ProviderGroupEntry entity)
        {
            // The parameter names here must match the @ordinalValue, @providerGroupID and
            // @providerID placeholders in both the insert and the update SQL.
            Sql.SetParameter(command, "@ordinalValue", TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.OrdinalValue, entity.OrdinalValue);
            Sql.SetParameter(command, "@providerGroupID", TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.ProviderGroupID, entity.ProviderGroupID);
            // The provider's ID is stored as the foreign key, so entity.Provider must be set
            // before saving.
            Sql.SetParameter(command, "@providerID", TORSATRA.TALLETRA.SDK.Schema.ProviderGroupEntry.ProviderID, entity.Provider.ID);
        }
    }
}
