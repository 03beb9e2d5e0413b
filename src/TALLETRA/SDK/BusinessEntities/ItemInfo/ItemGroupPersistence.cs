/*
 * Maps ItemGroup entities to and from the ItemGroup table. Read and ReadAll run SELECTs and pass
 * each row to Populate. Save picks one of Delete, Create or Update from the entity's
 * MarkedForDeletion flag, its ID and IsDirty. Create and Update share AddParameters for the
 * IsActive, Code and Description columns, while the database stamps DateCreated and LastUpdated
 * with getdate(). A successful Delete also writes a row to DatabaseUpdateLog recording the deleted
 * key.
 */
using System.Collections.Generic;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.Framework.Schema;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo;
using TORSATRA.TALLETRA.SDK.Schema;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo
{
    internal static class ItemGroupPersistence
    {
        /// <summary>
        /// Read the specified connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns></returns>
        internal static ItemGroup Read(ConnectionWrapper connection, int id)
        {
            ItemGroup entity = new ItemGroup();

            // An ID of 0 skips the query entirely and returns a default entity.
            if (id != 0)
            {
                string selectCommand =
    @"SELECT * FROM [ItemGroup] WHERE ID = @id";

                CommandWrapper command = Sql.CreateCommand(selectCommand, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = id;

                DataSet results = Sql.ExecuteDataSet(command);
                DataRow row = Sql.GetSingleRow(results);

                // A null row means no record matched, and the default entity is returned
                // unchanged.
                if (row != null)
                    Populate(entity, connection, row);

            }

            return entity;
        }


        /// <summary>
        /// ReadAll the specified connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns></returns>
        internal static List<ItemGroup> ReadAll(ConnectionWrapper connection)
        {
            List<ItemGroup> entityList = new List<ItemGroup>();

            string selectCommand = @"SELECT * FROM [ItemGroup]";

            CommandWrapper command = Sql.CreateCommand(selectCommand, connection);

            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

            foreach (DataRow row in table.Rows)
            {
                ItemGroup entity = new ItemGroup();
                Populate(entity, connection, row);
                entityList.Add(entity);
            }

            return entityList;
        }

        /// <summary>
        /// Populates the specified ItemGroup entity.
        /// </summary>
        /// <param name="entity">The ItemGroup.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="row">The row.</param>
        internal static void Populate
            (ItemGroup entity, ConnectionWrapper connection, DataRow row)
        {
            ArgumentValidation.CheckNull(row, "row");

            entity.ID = Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.ItemGroup.ID);
            entity.IsActive = Sql.ReadBoolean(row, TORSATRA.TALLETRA.SDK.Schema.ItemGroup.IsActive);
            entity.Code = Sql.ReadString(row, TORSATRA.TALLETRA.SDK.Schema.ItemGroup.Code);
            entity.Description = Sql.ReadString(row, TORSATRA.TALLETRA.SDK.Schema.ItemGroup.Description);
            entity.DateCreated = Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.ItemGroup.DateCreated);
            entity.LastUpdated = Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.ItemGroup.LastUpdated);
            // The row version is read here, but it is not among the parameters that Create or
            // Update write back.
            entity.DBRowVersion = Sql.ReadBinary(row, TORSATRA.TALLETRA.SDK.Schema.ItemGroup.DBRowVersion);
            // Cleared after every assignment above, so a freshly loaded entity reads as unchanged.
            entity.IsDirty = false;
        }

        internal static bool Save(ConnectionWrapper connection, ItemGroup entity)
        {
            bool success = true;

            if (success)
            {
                // Deletion is checked first, so an entity marked for deletion is deleted even if
                // it is dirty or new. Otherwise, an entity with ID 0 is inserted whatever its
                // dirty flag. An existing clean entity is left alone, and the method still returns
                // true.
                if (entity.MarkedForDeletion)
                {
                    success &= Delete(connection, entity);
                }
                else if (entity.ID == 0)
                {
                    success &= Create(connection, entity);
                }
                else if (entity.IsDirty)
                {
                    success &= Update(connection, entity);
                }
            }

            return success;
        }

        private static bool Delete
            (ConnectionWrapper connection, ItemGroup entity)
        {
            bool success = true;

            int rowsAffected = 0;

            // An entity with ID 0 has no row to remove, so no SQL runs and the call reports
            // success.
            if (entity.ID != 0)
            {
                string deleteCommand = "DELETE FROM [ItemGroup] WHERE ID = @id";

                CommandWrapper command = Sql.CreateCommand(deleteCommand, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                success &= Sql.Execute(command, out rowsAffected);

                if (success)
                {
     
                    // The log row is written only after the delete reported success. It records
                    // the table name and key with IsDeleteAction set to 1.
                    deleteCommand =
    @"INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('ItemGroup', @id, 1)";

                    command = Sql.CreateCommand(deleteCommand, connection);
                    command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                    success &= Sql.Execute(command, out rowsAffected);
                }
            }

            return success;
        }

        private static bool Create
            (ConnectionWrapper connection, ItemGroup entity)
        {
            bool success = true;

            // SELECT @@IDENTITY after the INSERT returns the new identity value, which
            // ExecuteInsert hands back through id.
            string insertCommand =
@"INSERT INTO [ItemGroup] (IsActive, Code, Description, LastUpdated, DateCreated) VALUES
	( @isActive, @code, @description, getdate(), getdate()) 
SELECT
	@@IDENTITY";

            CommandWrapper command = Sql.CreateCommand(insertCommand, connection);
            AddParameters(command, entity);

            int id = 0;
            success &= Sql.ExecuteInsert(command, out id);

            // The ID is assigned whether or not the insert succeeded, and IsDirty is cleared after
            // it. The DateCreated and LastUpdated values set by the database are not read back
            // into the entity.
            entity.ID = id;
            entity.IsDirty = false;

            return success;
        }

        private static bool Update
            (ConnectionWrapper connection, ItemGroup entity)
        {
            bool success = true;
            int rowsAffected = 0;

            // Only the row with the entity's ID is changed. LastUpdated is refreshed by getdate(),
            // and DateCreated keeps its stored value.
            string updateCommand =
@"UPDATE [ItemGroup]
	SET
	IsActive = @isActive, Code = @code, Description = @description, LastUpdated = getdate()
WHERE ID = @id";

            CommandWrapper command = Sql.CreateCommand(updateCommand, connection);
            AddParameters(command, entity);
            // @id is added here rather than in AddParameters, because the INSERT text has no @id
            // placeholder.
            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
            success &= Sql.Execute(command, out rowsAffected);

            // On failure the dirty flag stays set, so a later Save will try the update again.
            if (success)
                entity.IsDirty = false;

            return success;
        }

        private static void AddParameters(CommandWrapper command, ItemGroup entity)
        {
            // These parameter names must match the placeholders in both the INSERT and the UPDATE
            // text. Each one is paired with its schema Field.
            Sql.SetParameter(command, "@isActive", TORSATRA.TALLETRA.SDK.Schema.ItemGroup.IsActive, entity.IsActive);
            Sql.SetParameter(command, "@code", TORSATRA.TALLETRA.SDK.Schema.ItemGroup.Code, entity.Code);
            Sql.SetParameter(command, "@description", TORSATRA.TALLETRA.SDK.Schema.ItemGroup.Description, entity.Description);
        }
    }
}
