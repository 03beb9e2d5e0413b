/*
 * Reads and writes ResourceGroupEntry rows using a connection supplied by the caller. Entries can
 * be read by ID, across the whole table, or for a list of parent groups with one IN query, and
 * each row passes through Populate. Save chooses delete, insert or update from the entity's
 * MarkedForDeletion, ID and IsDirty. A successful delete also adds a record to DatabaseUpdateLog.
 * The class opens no connection or transaction of its own, so atomic grouping, such as the
 * transaction in ResourceGroupDataManager.SaveResourceGroup, comes from the caller.
 */
using System.Data;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Schema;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    internal static class ResourceGroupEntryPersistence
    {
        internal static ResourceGroupEntry Read(ConnectionWrapper connection, int id)
        {
            ResourceGroupEntry ResourceGroupEntry = new ResourceGroupEntry();


            // An ID of 0 skips the query. A missing row skips Populate. Either way the caller gets
            // a blank entity instead of null.
            if (id != 0)
            {
                string sql = "SELECT * FROM [ResourceGroupEntry] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(sql, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = id;
                DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
                if (row != null)
                {
                    Populate(ResourceGroupEntry, connection, row);
                }
            }

            return ResourceGroupEntry;
        }

        internal static System.Collections.Generic.List<ResourceGroupEntry> ReadAll(ConnectionWrapper connection)
        {
            System.Collections.Generic.List<ResourceGroupEntry> ResourceGroupEntries = new System.Collections.Generic.List<ResourceGroupEntry>();
            string sql = "SELECT * FROM [ResourceGroupEntry]";
            CommandWrapper command = Sql.CreateCommand(sql, connection);
            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
            ResourceGroupEntry ResourceGroupEntry;
            foreach (DataRow row in table.Rows)
            {
                ResourceGroupEntry = new ResourceGroupEntry();
                Populate(ResourceGroupEntry, connection, row);
                ResourceGroupEntries.Add(ResourceGroupEntry);
            }

            return ResourceGroupEntries;
        }

        internal static System.Collections.Generic.List<ResourceGroupEntry> ReadAll(ConnectionWrapper connection, System.Collections.Generic.List<ResourceGroup> parents)
        {
            System.Collections.Generic.List<ResourceGroupEntry> ResourceGroupEntries = new System.Collections.Generic.List<ResourceGroupEntry>();
            // An empty parent list returns an empty result without any query, so no empty IN ()
            // clause is ever built.
            if (parents.Count > 0)
            {
                string idString = string.Empty;
                foreach (ResourceGroup resourceGroup in parents)
                {
                    // The separator is written before every ID except the first, so three groups
                    // produce three IDs with two ", " separators.
                    if (idString.Length > 0)
                    {
                        idString += ", ";
                    }

                    idString += Formatter.FormatInteger(resourceGroup.ID);
                }



                string sql = string.Format("SELECT * FROM [ResourceGroupEntry] WHERE ResourceGroupID IN ({0})", idString);
                CommandWrapper command = Sql.CreateCommand(sql, connection);
                DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
                ResourceGroupEntry ResourceGroupEntry;
                foreach (DataRow row in table.Rows)
                {
                    ResourceGroupEntry = new ResourceGroupEntry();
                    Populate(ResourceGroupEntry, connection, row);
                    ResourceGroupEntries.Add(ResourceGroupEntry);
                }
            }

            return ResourceGroupEntries;
        }

        // Command Methods
        internal static void Populate(ResourceGroupEntry entity, ConnectionWrapper connection, DataRow row)
        {
            ArgumentValidation.CheckNull(row, "row");
            entity.ID = Sql.ReadInt(row, Schema.ResourceGroupEntry.ID);
            entity.OrdinalValue = Sql.ReadInt(row, Schema.ResourceGroupEntry.OrdinalValue);
            entity.ResourceGroupID = Sql.ReadInt(row, Schema.ResourceGroupEntry.ResourceGroupID);
            // Only the resource's ID comes from this row, and Resource is constructed from that ID
            // alone; no Resource row is queried here.
            entity.Resource = new Resource(Sql.ReadInt(row, Schema.ResourceGroupEntry.ResourceID));
            entity.DateCreated = Sql.ReadDateTime(row, Schema.ResourceGroupEntry.DateCreated);
            entity.LastUpdated = Sql.ReadDateTime(row, Schema.ResourceGroupEntry.LastUpdated);
            entity.DBRowVersion = Sql.ReadBinary(row, Schema.ResourceGroupEntry.DBRowVersion);
            // IsDirty is cleared after all assignments, so a just-loaded entry counts as
            // unchanged.
            entity.IsDirty = false;
        }

        /// <summary>
        /// Deletion takes priority. Otherwise an ID of 0 means the entry was never stored and leads
        /// to an insert, and a stored entry is updated only when dirty. A stored, clean entry
        /// returns true without any query. An entry with ID 0 that is marked for deletion goes to
        /// Delete, which does nothing for it.
        /// </summary>
        internal static bool Save(ConnectionWrapper connection, ResourceGroupEntry entity)
        {
            bool saved = true;
            if (saved)
            {
                if (entity.MarkedForDeletion)
                {
                    saved &= Delete(connection, entity);
                }
                else if (entity.ID == 0)
                {
                    saved &= Create(connection, entity);
                }
                else if (entity.IsDirty)
                {
                    saved &= Update(connection, entity);
                }
            }

            return saved;
        }

        private static bool Delete(ConnectionWrapper connection, ResourceGroupEntry entity)
        {
            bool saved = true;
            int rowsAffected = 0;
            // An entry that was never stored has nothing to delete, so it reports success without
            // a query.
            if (entity.ID != 0)
            {
                string sql = "DELETE FROM [ResourceGroupEntry] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(sql, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                saved &= Sql.Execute(command, out rowsAffected);
                // The log record is written only after the delete succeeded. It records the table
                // name, the deleted key and a delete flag of 1, and it shares the same connection
                // as the delete.
                if (saved)
                {
                    sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('ResourceGroupEntry', @id, 1)";
                    command = Sql.CreateCommand(sql, connection);
                    command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                    saved &= Sql.Execute(command, out rowsAffected);
                }
            }

            return saved;
        }

        private static bool Create(ConnectionWrapper connection, ResourceGroupEntry entity)
        {
            bool saved = true;
            // DateCreated and LastUpdated both take the server's getdate(). The trailing SELECT
            // @@IDENTITY returns the new key, which ExecuteInsert hands back through id.
            string sql = "INSERT INTO [ResourceGroupEntry] (OrdinalValue, ResourceGroupID, ResourceID, LastUpdated, DateCreated) VALUES\t( @ordinalValue, @resourceGroupID, @resourceID, getdate(), getdate()) SELECT\t@@IDENTITY";
            CommandWrapper command = Sql.CreateCommand(sql, connection);
            AddParameters(command, entity);
            int id = 0;
            saved &= Sql.ExecuteInsert(command, out id);
            entity.ID = id;
            entity.IsDirty = false;

            return saved;
        }

        private static bool Update(ConnectionWrapper connection, ResourceGroupEntry entity)
        {
            bool saved = true;
            int rowsAffected = 0;
            // Only LastUpdated is refreshed, from the server clock; DateCreated keeps its stored
            // value. The WHERE clause matches on ID alone.
            string sql = "UPDATE [ResourceGroupEntry]\tSET\tOrdinalValue = @ordinalValue, ResourceGroupID = @resourceGroupID, ResourceID = @resourceID, LastUpdated = getdate()WHERE ID = @id";
            CommandWrapper command = Sql.CreateCommand(sql, connection);
            AddParameters(command, entity);
            // @id is added separately because AddParameters binds only the three data columns
            // shared with Create.
            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
            saved &= Sql.Execute(command, out rowsAffected);
            // IsDirty stays set when the update fails, so a later Save will attempt the update
            // again.
            if (saved)
                entity.IsDirty = false;

            return saved;
        }

        /// <summary>
        /// Binds the values shared by Create and Update. Resource must not be null, because its ID
        /// is read here.
        /// </summary>
        private static void AddParameters(CommandWrapper command, ResourceGroupEntry entity)
        {
            Sql.SetParameter(command, "@ordinalValue", Schema.ResourceGroupEntry.OrdinalValue, entity.OrdinalValue);
            Sql.SetParameter(command, "@resourceGroupID", Schema.ResourceGroupEntry.ResourceGroupID, entity.ResourceGroupID);
            Sql.SetParameter(command, "@resourceID", Schema.ResourceGroupEntry.ResourceID, entity.Resource.ID);
        }
    }
}
