/*
 * Moves AppointmentOwner rows between the database and entity objects. ReadAll fetches the owners
 * of a whole list of appointments in one parameterized IN query and turns each row into an entity
 * through Populate, whose owner references are ID-only stubs. Save picks Delete, Create or Update
 * from the entity's deletion mark, its ID and its dirty flag. Create and Update share
 * AddParameters, so both statements bind the same columns the same way.
 */
using System.Collections.Generic;
using System.Data;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using Resource = TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo.Resource;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
	/// <summary>
	/// Loads, creates, updates and deletes AppointmentOwner rows (the provider, provider group,
	/// resource or resource group an appointment belongs to); every method runs on the connection
	/// the caller passes in and never opens or closes it.
	/// </summary>
	internal static class AppointmentOwnerPersistence
    {
        /// <summary>
        /// Each parent's ID is a parameter of the IN list, for example three parents give "IN
        /// (@id0, @id1, @id2)". An empty list skips the query, because "IN ()" is not valid SQL.
        /// </summary>
        internal static List<AppointmentOwner> ReadAll(ConnectionWrapper connection, List<Appointment> parents)
        {
            List<AppointmentOwner> entities = new List<AppointmentOwner>();
            if (parents.Count > 0)
            {
                string[] names = new string[parents.Count];
                for (int i = 0; i < names.Length; i++)
                {
                    // Placeholder names are built from the index only, never from the IDs, so no
                    // value is spliced into the SQL text.
                    names[i] = "@id" + i;
                }

                string commandString = string.Format("SELECT * FROM [AppointmentOwner] WHERE AppointmentID IN ({0})", string.Join(", ", names));
                CommandWrapper command = Sql.CreateCommand(commandString, connection);
                for (int i = 0; i < names.Length; i++)
                {
                    // Parameter i carries parents[i].ID, typed by SetParameter after the
                    // AppointmentID schema field.
                    Sql.SetParameter(command, names[i], Schema.AppointmentOwner.AppointmentID, parents[i].ID);
                }
                // There is no ORDER BY, so rows come back in whatever order the server chooses,
                // and OrdinalValue is loaded but not used for sorting here. A missing result set
                // yields an empty table and so an empty list.
                DataTable dataTable = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
                foreach (DataRow row in dataTable.Rows)
                {
                    AppointmentOwner entity = new AppointmentOwner();
                    Populate(entity, row);
                    entities.Add(entity);
                }
            }

            return entities;
        }

        /// <summary>
        /// Provider, provider group, resource and resource group are created from their IDs only;
        /// the data manager reads them in full when details are asked for.
        /// </summary>
        private static void Populate(AppointmentOwner entity, DataRow row)
        {
            ArgumentValidation.CheckNull(row, "row");
            entity.ID = Sql.ReadInt(row, Schema.AppointmentOwner.ID);
            entity.AppointmentID = Sql.ReadInt(row, Schema.AppointmentOwner.AppointmentID);
            entity.OrdinalValue = Sql.ReadInt(row, Schema.AppointmentOwner.OrdinalValue);
            // ReadInt turns a null column into 0, so every reference gets a stub object even when
            // that kind of owner is unset. AddParameters depends on these never being null.
            entity.Provider = new Provider(Sql.ReadInt(row, Schema.AppointmentOwner.ProviderID));
            entity.ProviderGroup = new ProviderGroup(Sql.ReadInt(row, Schema.AppointmentOwner.ProviderGroupID));
            entity.Resource = new Resource(Sql.ReadInt(row, Schema.AppointmentOwner.ResourceID));
            entity.ResourceGroup = new ResourceGroup(Sql.ReadInt(row, Schema.AppointmentOwner.ResourceGroupID));
            entity.DateCreated = Sql.ReadDateTime(row, Schema.AppointmentOwner.DateCreated);
            entity.LastUpdated = Sql.ReadDateTime(row, Schema.AppointmentOwner.LastUpdated);
            entity.DBRowVersion = Sql.ReadBinary(row, Schema.AppointmentOwner.DBRowVersion);
            // This is cleared last so the freshly loaded entity counts as unchanged and Save skips
            // it until it is edited.
            entity.IsDirty = false;
        }

        internal static bool Save(ConnectionWrapper connection, AppointmentOwner entity)
        {
            bool success = true;

            // Deletion is tested first, so an entity that is both marked and new (ID 0) reaches
            // Delete, which does nothing and reports success. An existing entity that is neither
            // marked nor dirty also returns true without running any SQL.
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

            return success;
        }

        private static bool Delete(ConnectionWrapper connection, AppointmentOwner entity)
        {
            bool success = true;

            int rowsAffected = 0;
            if (entity.ID != 0)
            {
                string deleteCommand = "DELETE FROM [AppointmentOwner] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(deleteCommand, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                // rowsAffected is not inspected; the result comes from Sql.Execute alone.
                success &= Sql.Execute(command, out rowsAffected);

                // The DatabaseUpdateLog row is written only after the delete succeeds.
                if (success)
                {
                    // Both statements run on the caller's connection, so they commit or roll back
                    // together only when the caller has a transaction open around them.
                    string insertCommand = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('AppointmentOwner', @id, 1)";
                    command = Sql.CreateCommand(insertCommand, connection);
                    command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                    success &= Sql.Execute(command, out rowsAffected);
                }
            }

            return success;
        }

        private static bool Create(ConnectionWrapper connection, AppointmentOwner entity)
        {
            bool success = true;

            // Both timestamps come from the server clock via getdate(). The trailing SELECT
            // @@IDENTITY returns the identity value just generated on this connection, which
            // ExecuteInsert hands back as newId.
            string commandString = "INSERT INTO [AppointmentOwner] (AppointmentID, OrdinalValue, ProviderID, ProviderGroupID, ResourceID, ResourceGroupID, LastUpdated, DateCreated) " +
                                   "VALUES\t(" +
                                   " @appointmentID," +
                                   " @ordinalValue," +
                                   " @providerID," +
                                   " @providerGroupID," +
                                   " @resourceID," +
                                   " @resourceGroupID," +
                                   " getdate()," +
                                   " getdate())" +
                                   " SELECT\t@@IDENTITY";

            CommandWrapper command = Sql.CreateCommand(commandString, connection);
            AddParameters(command, entity);

            int newId = 0;
            success &= Sql.ExecuteInsert(command, out newId);
            // ID and IsDirty are set whatever ExecuteInsert returned, unlike Update, which clears
            // IsDirty only on success.
            entity.ID = newId;
            entity.IsDirty = false;

            return success;
        }

        private static bool Update(ConnectionWrapper connection, AppointmentOwner entity)
        {
            bool success = true;

            int rowsAffected = 0;
            // The WHERE clause matches on ID alone. DateCreated is left untouched, and only
            // LastUpdated is refreshed by the server.
            string commandString = "UPDATE [AppointmentOwner]" +
                                    "\tSET\tAppointmentID = @appointmentID," +
                                    " OrdinalValue = @ordinalValue," +
                                    " ProviderID = @providerID," +
                                    " ProviderGroupID = @providerGroupID," +
                                    " ResourceID = @resourceID," +
                                    " ResourceGroupID = @resourceGroupID," +
                                    " LastUpdated = getdate()" +
                                    "WHERE ID = @id";

            CommandWrapper command = Sql.CreateCommand(commandString, connection);
            AddParameters(command, entity);
            // @id is added after the shared parameters, and its name does not clash with any of
            // them.
            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

            success &= Sql.Execute(command, out rowsAffected);
            // Clearing the flag only on success keeps a failed update dirty, so the next Save
            // tries it again.
            if (success)
                entity.IsDirty = false;

            return success;
        }

        /// <summary>
        /// All four owner references must be non-null here, even when their ID is 0.
        /// </summary>
        private static void AddParameters(CommandWrapper command, AppointmentOwner entity)
        {
            Sql.SetParameter(command, "@appointmentID", Schema.AppointmentOwner.AppointmentID, entity.AppointmentID);
            Sql.SetParameter(command, "@ordinalValue", Schema.AppointmentOwner.OrdinalValue, entity.OrdinalValue);
            // Only the IDs of the owner objects are stored. As SetParameter decides, an ID of 0
            // becomes a database null only if the schema field allows nulls and is a foreign key
            // member.
            Sql.SetParameter(command, "@providerID", Schema.AppointmentOwner.ProviderID, entity.Provider.ID);
            Sql.SetParameter(command, "@providerGroupID", Schema.AppointmentOwner.ProviderGroupID, entity.ProviderGroup.ID);
            Sql.SetParameter(command, "@resourceID", Schema.AppointmentOwner.ResourceID, entity.Resource.ID);
            Sql.SetParameter(command, "@resourceGroupID", Schema.AppointmentOwner.ResourceGroupID, entity.ResourceGroup.ID);
        }
    }
}
