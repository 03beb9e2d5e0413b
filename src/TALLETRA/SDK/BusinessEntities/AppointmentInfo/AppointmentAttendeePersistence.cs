/*
 * Moves AppointmentAttendee rows between the database and entity objects. The Read methods run a
 * SELECT and pass each row to Populate, which copies the columns into a new entity and leaves it
 * clean. Save chooses delete, insert or update from the entity's state; Create and Update share
 * AddParameters so both write the same columns. Every method works on a connection the caller
 * supplies and never opens or closes it.
 */
using System.Collections.Generic;
using System.Data;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
	internal static class AppointmentAttendeePersistence
    {
        /// <summary>
        /// Never returns null: for an ID of 0 or a key with no row, the caller gets a new empty
        /// attendee whose ID stays 0.
        /// </summary>
        internal static AppointmentAttendee Read(ConnectionWrapper connection, int id)
        {
            AppointmentAttendee appointmentAttendee = new AppointmentAttendee();
            if (id != 0)
            {
                string commandString = "SELECT * FROM [AppointmentAttendee] WHERE ID = @id";

                CommandWrapper command = Sql.CreateCommand(commandString, connection);
                // Passing the key as a typed parameter lets the same command text serve every ID.
                command.AddParameter("@id", SqlDbType.Int).Value = id;

                DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
                if (row != null)
                {
                    Populate(appointmentAttendee, connection, row);
                }
            }

            return appointmentAttendee;
        }

        /// <summary>
        /// Returns every attendee in the table, each built fully through Populate.
        /// </summary>
        internal static List<AppointmentAttendee> ReadAll(ConnectionWrapper connection)
        {
            List<AppointmentAttendee> entities = new List<AppointmentAttendee>();

            string commandString = "SELECT * FROM [AppointmentAttendee]";

            CommandWrapper command = Sql.CreateCommand(commandString, connection);
            DataTable dataTable = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
            foreach (DataRow row in dataTable.Rows)
            {
                AppointmentAttendee entity = new AppointmentAttendee();
                Populate(entity, connection, row);
                entities.Add(entity);
            }

            return entities;
        }

        /// <summary>
        /// Loads the attendees of all the given appointments in one query instead of one query per
        /// appointment.
        /// </summary>
        internal static List<AppointmentAttendee> ReadAll(ConnectionWrapper connection, List<Appointment> parents)
        {
            List<AppointmentAttendee> entities = new List<AppointmentAttendee>();
            // An empty parent list returns an empty list without a query, since SQL Server rejects
            // an empty IN ().
            if (parents.Count > 0)
            {
                string idList = string.Empty;
                foreach (Appointment appointment in parents)
                {
                    if (idList.Length > 0)
                    {
                        idList += ", ";
                    }
                    // IDs are joined with ", ", so parents with IDs 4, 9 and 12 give "4, 9, 12".
                    idList += Formatter.FormatInteger(appointment.ID);
                }

                // The list is written into the command text instead of passed as parameters, so it
                // only ever holds the formatted integer IDs built above.
                string commandString = string.Format("SELECT * FROM [AppointmentAttendee] WHERE AppointmentID IN ({0})", idList);
                CommandWrapper command = Sql.CreateCommand(commandString, connection);
                DataTable dataTable = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
                foreach (DataRow row in dataTable.Rows)
                {
                    AppointmentAttendee entity = new AppointmentAttendee();
                    Populate(entity, connection, row);
                    entities.Add(entity);
                }
            }

            return entities;
        }

        /// <summary>
        /// Throws through ArgumentValidation if row is null, before any column is read.
        /// </summary>
        internal static void Populate(AppointmentAttendee entity, ConnectionWrapper connection, DataRow row)
        {
            ArgumentValidation.CheckNull(row, "row");
            entity.ID = Sql.ReadInt(row, Schema.AppointmentAttendee.ID);
            entity.AppointmentID = Sql.ReadInt(row, Schema.AppointmentAttendee.AppointmentID);
            entity.OrdinalValue = Sql.ReadInt(row, Schema.AppointmentAttendee.OrdinalValue);
            // Customer and Contact are built from their IDs alone and are not read from the
            // database here.
            entity.Customer = new Customer(Sql.ReadInt(row, Schema.AppointmentAttendee.CustomerID));
            entity.Contact = new Contact(Sql.ReadInt(row, Schema.AppointmentAttendee.ContactID));
            entity.DateCreated = Sql.ReadDateTime(row, Schema.AppointmentAttendee.DateCreated);
            entity.LastUpdated = Sql.ReadDateTime(row, Schema.AppointmentAttendee.LastUpdated);
            entity.DBRowVersion = Sql.ReadBinary(row, Schema.AppointmentAttendee.DBRowVersion);
            // The setters used above mark the entity dirty, so the flag is cleared last to show
            // that it matches the database.
            entity.IsDirty = false;
        }

        /// <summary>
        /// Deletion is checked first, so an entity marked for deletion is never inserted or
        /// updated, even when its ID is 0. A clean entity that already has an ID does nothing and
        /// still counts as success.
        /// </summary>
        internal static bool Save(ConnectionWrapper connection, AppointmentAttendee entity)
        {
            bool success = true;

            if (success)
            {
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
                    // Only existing rows that have changed reach Update.
                    success &= Update(connection, entity);
                }
            }
 
            return success;
        }

        /// <summary>
        /// An entity with ID 0 has no row, so nothing runs and the result is true.
        /// </summary>
        private static bool Delete(ConnectionWrapper connection, AppointmentAttendee entity)
        {
			bool success = true;

            int rowsAffected = 0;
            if (entity.ID != 0)
            {
				string deleteCommand = "DELETE FROM [AppointmentAttendee] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(deleteCommand, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                success &= Sql.Execute(command, out rowsAffected);

                if (success)
                {
                    // The log row records the table and key of the deleted row; it is written only
                    // when the delete succeeded.
                    string insertCommand = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('AppointmentAttendee', @id, 1)";
                    command = Sql.CreateCommand(insertCommand, connection);
                    command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                    success &= Sql.Execute(command, out rowsAffected);
                }
            }

            return success;
        }

        private static bool Create(ConnectionWrapper connection, AppointmentAttendee entity)
        {
            bool success = true;

            // Both time columns come from the server's getdate() instead of the entity, and SELECT
            // @@IDENTITY returns the key just generated so it can be read back as newId.
            string commandString = "INSERT INTO [AppointmentAttendee] (AppointmentID, OrdinalValue, CustomerID, ContactID, LastUpdated, DateCreated) " +
                                   "VALUES\t(" + 
                                   " @appointmentID," +
                                   " @ordinalValue," +
                                   " @customerID," +
                                   " @contactID," +
                                   " getdate()," + 
                                   " getdate())" +
                                   " SELECT\t@@IDENTITY";

            CommandWrapper command = Sql.CreateCommand(commandString, connection);
            AddParameters(command, entity);

            int newId = 0;
            success &= Sql.ExecuteInsert(command, out newId);
            // The new key replaces ID 0, so a later Save takes the Update path instead of
            // inserting again.
            entity.ID = newId;
            entity.IsDirty = false;

            return success;
        }

        private static bool Update(ConnectionWrapper connection, AppointmentAttendee entity)
        {
			bool success = true;

            int rowsAffected = 0;
            // LastUpdated is set from the server clock, and DateCreated is left as it was at
            // insert.
            string commandString = "UPDATE [AppointmentAttendee]" +
                                    "\tSET\tAppointmentID = @appointmentID," +
                                    " OrdinalValue = @ordinalValue," +
                                    " CustomerID = @customerID," +
                                    " ContactID = @contactID," +
                                    " LastUpdated = getdate()" +
                                    "WHERE ID = @id";

            CommandWrapper command = Sql.CreateCommand(commandString, connection);
            AddParameters(command, entity);
            // @id is added after the shared parameters because only UPDATE needs it.
            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

            success &= Sql.Execute(command, out rowsAffected);
            // The dirty flag is cleared only when the update succeeded.
            if (success)
            {
                entity.IsDirty = false;
            }

            return success;
        }

        /// <summary>
        /// Customer and Contact must not be null, since their IDs are read; each value's SQL type
        /// comes from its schema field.
        /// </summary>
        private static void AddParameters(CommandWrapper command, AppointmentAttendee entity)
        {
            Sql.SetParameter(command, "@appointmentID", Schema.AppointmentAttendee.AppointmentID, entity.AppointmentID);
            Sql.SetParameter(command, "@ordinalValue", Schema.AppointmentAttendee.OrdinalValue, entity.OrdinalValue);
            Sql.SetParameter(command, "@customerID", Schema.AppointmentAttendee.CustomerID, entity.Customer.ID);
            Sql.SetParameter(command, "@contactID", Schema.AppointmentAttendee.ContactID, entity.Contact.ID);
        }
    }
}
