/*
 * Loads and stores the attendee rows of appointment templates: each row links a template, by
 * AppointmentTemplateID, to a customer and a contact and carries an ordinal value. Reads go
 * through Populate, which builds Customer and Contact objects from their stored IDs only. The
 * parent-filtered ReadAll fetches the attendees of many templates in one query. Save routes each
 * entity to Delete, Create or Update from its deletion mark, ID and dirty flag, and every
 * successful delete also adds a DatabaseUpdateLog entry. All commands run on the connection the
 * caller passes in.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using TORSATRA.SqlDriver;
using TORSATRA.Framework;

using TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using Customer = TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo.Customer;
using Contact = TORSATRA.TALLETRA.SDK.BusinessEntities.Base.Contact;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
    internal static class AppointmentTemplateAttendeePersistence
    {
        #region	Methods:Read
        /// <summary>
        /// An id of 0 skips the query, and a missing row leaves the entity unpopulated, so both
        /// cases yield an attendee with ID 0 rather than null.
        /// </summary>
        internal static AppointmentTemplateAttendee Read(ConnectionWrapper connection, int id)
        {
            AppointmentTemplateAttendee entity = new AppointmentTemplateAttendee();
            if (id != 0)
            {
                string commandText = @"SELECT * FROM [AppointmentTemplateAttendee] WHERE ID = @id";
                CommandWrapper	command = Sql.CreateCommand(commandText, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = id;
                DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));    
                if (null != row)
                {
                    Populate(entity, connection, row);
                }
            }
            return entity;
        }

        /// <summary>
        /// Returns every attendee of every template, one entity per row, in the order the query
        /// yields them.
        /// </summary>
        internal static List<AppointmentTemplateAttendee> ReadAll(ConnectionWrapper connection)
        {
            List<AppointmentTemplateAttendee> list = new List<AppointmentTemplateAttendee>();
            string commandText = @"SELECT * FROM [AppointmentTemplateAttendee]";
            CommandWrapper command = Sql.CreateCommand(commandText, connection);
            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
            foreach (DataRow row in table.Rows)
            {
                AppointmentTemplateAttendee entity = new AppointmentTemplateAttendee();
                Populate(entity, connection, row);
                list.Add(entity);
            }
            return list;
        }

        /// <summary>
        /// Collects the attendees of all given templates with a single IN query instead of one
        /// query per template.
        /// </summary>
        internal static List<AppointmentTemplateAttendee> ReadAll(ConnectionWrapper connection, List<AppointmentTemplate> parents)
        {
            List<AppointmentTemplateAttendee> list = new List<AppointmentTemplateAttendee>();
            // With no parents the method returns an empty list and sends no query, which also
            // avoids building an empty IN () list.
            if (parents.Count > 0)
            {
                string idList = string.Empty;
                foreach (AppointmentTemplate parent in parents)
                {
                    // The separator goes before every ID but the first; for parents with IDs 4, 7
                    // and 12 the loop builds "4, 7, 12" and the query ends with IN (4, 7, 12).
                    if (idList.Length > 0)
                    {
                        idList += ", ";
                    }
                    idList += Formatter.FormatInteger(parent.ID);
                }
                string commandText = string.Format( @"SELECT * FROM [AppointmentTemplateAttendee] WHERE AppointmentTemplateID IN ({0})", idList);
                CommandWrapper command = Sql.CreateCommand(commandText, connection);
                DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
                foreach (DataRow row in table.Rows)
                {
                    AppointmentTemplateAttendee entity = new AppointmentTemplateAttendee();
                    Populate(entity, connection, row);
                    list.Add(entity);
                }
            }
            return list;
        }

        internal static void Populate(AppointmentTemplateAttendee entity, ConnectionWrapper connection, DataRow row)
        {
            ArgumentValidation.CheckNull(row, "row");
            entity.ID = Sql.ReadInt(row, Schema.AppointmentTemplateAttendee.ID);
            entity.AppointmentTemplateID = Sql.ReadInt(row, Schema.AppointmentTemplateAttendee.AppointmentTemplateID);
            entity.OrdinalValue = Sql.ReadInt(row, Schema.AppointmentTemplateAttendee.OrdinalValue);
            // Only the stored keys are passed to the Customer and Contact constructors;
            // AddParameters later writes back Customer.ID and Contact.ID.
            entity.Customer = new Customer(Sql.ReadInt(row, Schema.AppointmentTemplateAttendee.CustomerID));
            entity.Contact = new Contact(Sql.ReadInt(row, Schema.AppointmentTemplateAttendee.ContactID));
            entity.DateCreated = Sql.ReadDateTime(row, Schema.AppointmentTemplateAttendee.DateCreated);
            entity.LastUpdated = Sql.ReadDateTime(row, Schema.AppointmentTemplateAttendee.LastUpdated);
            entity.DBRowVersion = Sql.ReadBinary(row, Schema.AppointmentTemplateAttendee.DBRowVersion);
            // Cleared after all assignments so a freshly read attendee counts as unchanged and
            // Save skips it.
            entity.IsDirty = false;
        }
        #endregion

        #region	Methods:Save
        /// <summary>
        /// A marked attendee is deleted, which does nothing and returns true when its ID is 0. An
        /// unmarked one with ID 0 is inserted and a dirty one is updated; a clean one costs no
        /// database call and returns true.
        /// </summary>
        internal static bool Save(ConnectionWrapper connection, AppointmentTemplateAttendee entity)
        {
            bool status = true;
            if (status)
            {
                if (entity.MarkedForDeletion)
                {
                    status &= Delete(connection, entity);
                }
                else
                {
                    if (entity.ID == 0)
                    {
                        status &= Create(connection, entity);
                    }
                    else
                    {
                        if (entity.IsDirty)
                        {
                            status &= Update(connection, entity);
                        }
                    }
                }
            }
            return status;
        }

        private static bool Delete(ConnectionWrapper connection, AppointmentTemplateAttendee entity)
        {
            bool status = true;
            int numRowsAffected = 0;
            if (entity.ID != 0)
            {
                string commandText = @"DELETE FROM [AppointmentTemplateAttendee] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(commandText, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                status &= Sql.Execute(command, out numRowsAffected);

                // The log entry is written only when the DELETE succeeded, recording the table
                // name and the removed key with IsDeleteAction set to 1.
                if (status)
                {
                    commandText = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('AppointmentTemplateAttendee', @id, 1)";
                    command = Sql.CreateCommand(commandText, connection);
                    command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                    status &= Sql.Execute(command, out numRowsAffected);
                }
            }
            return status;
        }

        private static bool Create(ConnectionWrapper connection, AppointmentTemplateAttendee entity)
        {
            bool status = true;
            // Both timestamps come from getdate() on the server; SELECT @@IDENTITY returns the
            // generated key, which becomes the entity's ID so later saves go through Update.
            string commandText = @"INSERT INTO [AppointmentTemplateAttendee]
				(AppointmentTemplateID, OrdinalValue, CustomerID, ContactID, LastUpdated, DateCreated) VALUES
				(
					@appointmentTemplateID, @ordinalValue, @customerID, @contactID, getdate(), getdate()
				)
				SELECT
					@@IDENTITY";
            CommandWrapper command = Sql.CreateCommand(commandText, connection);
            AddParameters(command, entity);
            int newID = 0;
            status &= Sql.ExecuteInsert(command, out newID);
            entity.ID = newID;
            entity.IsDirty = false;
            return status;
        }

        private static bool Update(ConnectionWrapper connection, AppointmentTemplateAttendee entity)
        {
            bool status = true;
            int numRowsAffected = 0;
            // Every linking column is rewritten, so changing AppointmentTemplateID on the entity
            // moves the attendee to another template here; LastUpdated is refreshed on the server
            // only, not on the entity.
            string commandText = @"UPDATE [AppointmentTemplateAttendee]
				SET
					AppointmentTemplateID = @appointmentTemplateID, OrdinalValue = @ordinalValue, CustomerID = @customerID, ContactID = @contactID, LastUpdated = getdate()
				WHERE ID = @id";
            CommandWrapper command = Sql.CreateCommand(commandText, connection);
            AddParameters(command, entity);
            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
            status &= Sql.Execute(command, out numRowsAffected);
            // On failure IsDirty stays true, so the next Save tries the update again.
            if (status)
            {
                entity.IsDirty = false;
            }
            return status;
        }

        private static void AddParameters(CommandWrapper command, AppointmentTemplateAttendee entity)
        {
            Sql.SetParameter(command, "@appointmentTemplateID", Schema.AppointmentTemplateAttendee.AppointmentTemplateID, entity.AppointmentTemplateID);
            Sql.SetParameter(command, "@ordinalValue", Schema.AppointmentTemplateAttendee.OrdinalValue, entity.OrdinalValue);
            Sql.SetParameter(command, "@customerID", Schema.AppointmentTemplateAttendee.CustomerID, entity.Customer.ID);
            Sql.SetParameter(command, "@contactID", Schema.AppointmentTemplateAttendee.ContactID, entity.Contact.ID);
        }
        #endregion
    }
}
