using System;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.Schema;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo
{
    /// <summary>
    /// Reads, creates, updates and deletes CustomerCommunication rows together with their owned
    /// CustomInfo record.
    /// </summary>
    internal static class CustomerCommunicationPersistence
    {
        #region Read

        /// <summary>
        /// Retrieve a stored CustomerCommunication from the data source
        /// </summary>
        /// <param name="id">Primary key used to select the CustomerCommunication from the data source</param>
        /// <returns>Instance of CustomerCommunication class if the primary key corresponds to a stored value; otherwise a new, unpopulated instance</returns>
        internal static CustomerCommunication Read(ConnectionWrapper connection, Int32 id)
        {
            CustomerCommunication customerCommunication = new CustomerCommunication();

            // Zero means an unsaved entity, so no query is sent and a blank instance is returned.
            if (id != 0)
            {
                string query = "SELECT * FROM [CustomerCommunication] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(query, connection);

                command.AddParameter("@id", SqlDbType.Int).Value = id;

                DataRow dataRow = Sql.GetSingleRow(Sql.ExecuteDataSet(command));

                if (dataRow != null)
                {
                    Populate(customerCommunication, connection, dataRow);
                }
            }

            return customerCommunication;
        }

        /// <summary>
        /// Retrieve all of the CustomerCommunications from the data source
        /// </summary>
        /// <returns>Collection of CustomerCommunications from the data source; or an empty collection if no values exist</returns>
        internal static List<CustomerCommunication> ReadAll(ConnectionWrapper connection)
        {
            List<CustomerCommunication> customerCommunicationList = new List<CustomerCommunication>();

            string query = "SELECT * FROM [CustomerCommunication]";

            CommandWrapper command = Sql.CreateCommand(query, connection);

            DataTable dataTable =  Sql.GetSingleTable(Sql.ExecuteDataSet(command));

            foreach (DataRow dataRow in dataTable.Rows)
            {
                CustomerCommunication customerCommunication = new CustomerCommunication();
                Populate(customerCommunication, connection, dataRow);
                customerCommunicationList.Add(customerCommunication);
            }

            return customerCommunicationList;
        }


        /// <summary>
        /// Populate the given CustomerCommunication entity with the data from the given DataRow
        /// </summary>
        internal static void Populate(CustomerCommunication entity, ConnectionWrapper connection, DataRow row)
        {
            ArgumentValidation.CheckNull(row, "row");

            entity.ID = Sql.ReadInt(row, Schema.CustomerCommunication.ID);

            // Job, Customer, Provider, Contact, Task and AppUser are built from their IDs only;
            // just the definition and CustomInfo are read through the same connection.
            entity.Job = new Job(Sql.ReadInt(row, Schema.CustomerCommunication.JobID));

            entity.Customer = new Customer(Sql.ReadInt(row, Schema.CustomerCommunication.CustomerID));

            entity.Provider = new BusinessInfo.Provider(Sql.ReadInt(row, Schema.CustomerCommunication.ProviderID));

            // This runs a further query per row, so ReadAll costs one extra round trip for each
            // communication read.
            entity.CommunicationType = TORSATRA.TALLETRA.SDK.BusinessEntities.Base.DefinitionPersistence.Read(connection, 
                                       Sql.ReadInt(row, Schema.CustomerCommunication.CommunicationType_DefID));

            entity.DateSent = Sql.ReadDateTime(row, Schema.CustomerCommunication.DateSent);

            entity.DateReceived = Sql.ReadDateTime(row, Schema.CustomerCommunication.DateReceived);

            entity.CustomInfo = CustomInfoPersistence.Read(connection, (Sql.ReadInt(row, Schema.CustomerCommunication.CustomInfoID)));

            entity.Contact = new Base.Contact(Sql.ReadInt(row, Schema.CustomerCommunication.ContactID));

            entity.Task = new BusinessInfo.Task(Sql.ReadInt(row, Schema.CustomerCommunication.TaskID));

            entity.IsInbound = Sql.ReadBoolean(row, Schema.CustomerCommunication.IsInbound);

            entity.Subject = Sql.ReadString(row, Schema.CustomerCommunication.Subject);

            entity.AppUser = new BusinessInfo.AppUser(Sql.ReadInt(row, Schema.CustomerCommunication.AppUserID));

            entity.Notes = Sql.ReadString(row, Schema.CustomerCommunication.Notes);

            entity.DateCreated = Sql.ReadDateTime(row, Schema.CustomerCommunication.DateCreated);

            entity.LastUpdated = Sql.ReadDateTime(row, Schema.CustomerCommunication.LastUpdated);

            // The row version is kept with the entity, though Update below does not compare it.
            entity.DBRowVersion = Sql.ReadBinary(row, Schema.CustomerCommunication.DBRowVersion);


            // Reset after all assignments so a just-loaded entity is not saved again as a change.
            entity.IsDirty = false;
        }

        #endregion

        #region Save

        /// <summary>
        /// Save any un-stored or changed values of the given CustomerCommunication entity into the data source
        /// </summary>
        /// <param name="entity">Entity class containing the value to be stored</param>
        /// <returns>True when successful, false otherwise</returns>
        internal static bool Save(ConnectionWrapper connection, CustomerCommunication entity)
        {
            // Order matters: CustomInfo is saved first so a new one has an ID before the
            // communication row refers to it, and on delete it is removed only after the
            // communication row is gone.
            bool success = true;

            if (!entity.MarkedForDeletion)
            {
                // A changed CustomInfo forces the parent to update too, so CustomInfoID is
                // rewritten.
                entity.IsDirty = entity.IsDirty || entity.CustomInfo.IsDirty;

                success &= CustomInfoPersistence.Save(connection, entity.CustomInfo);
            }

            // A failed CustomInfo save stops the parent write, leaving rollback to the caller's
            // transaction.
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
                    success &= Update(connection, entity);
                }
            }

            // The child is deleted after the parent row so the parent's reference is removed
            // first.
            if (success && entity.MarkedForDeletion)
            {
                entity.CustomInfo.MarkedForDeletion = true;

                success &= CustomInfoPersistence.Save(connection, entity.CustomInfo);
            }

            return success;
        }

        #endregion

        #region Delete

        /// <summary>
        /// Delete any stored value for the given CustomerCommunication entity
        /// </summary>
        /// <param name="entity">Entity class containing the value to be deleted</param>
        /// <returns>True when successful, false otherwise</returns>
        private static bool Delete(ConnectionWrapper connection, CustomerCommunication entity)
        {
            bool success = true;
            Int32 rowsAffected = 0;

            // An entity that was never stored has nothing to delete and reports success.
            if (entity.ID != 0)
            {
                string query = "DELETE FROM [CustomerCommunication] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(query, connection);
                
                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;


                success &= Sql.Execute(command, out rowsAffected);

                // The log row is written only after the delete succeeds; both run on one
                // connection so an enclosing transaction covers both.
                if (success)
                {
                    // IsDeleteAction 1 records the removed key for whoever reads
                    // DatabaseUpdateLog.
                    query = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('CustomerCommunication', @id, 1)";
                    command = Sql.CreateCommand(query, connection);

                    command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

                    success &= Sql.Execute(command, out rowsAffected);
                }
            }

            return success;
        }

        #endregion

        #region Create

        /// <summary>
        /// Create a database entry for the given CustomerCommunication entity
        /// </summary>
        /// <param name="entity">Entity class containing the value to be created</param>
        /// <returns>True when successful, false otherwise</returns>
        private static bool Create(ConnectionWrapper connection, CustomerCommunication entity)
        {
            bool success = true;

            // The database fills LastUpdated and DateCreated with getdate(), so values held on the
            // entity are not written.
            string query =
                "INSERT INTO [CustomerCommunication] "+
                " (JobID, CustomerID, ProviderID, CommunicationType_DefID, DateSent, DateReceived, CustomInfoID,"+
                " ContactID, TaskID, IsInbound, Subject, AppUserID, Notes, LastUpdated, DateCreated) VALUES" +
                "\t( @jobID, @customerID, @providerID, @communicationType_DefID, @dateSent, @dateReceived,"+
                " @customInfoID, @contactID, @taskID, @isInbound, @subject, @appUserID, @notes, getdate(), getdate()) " +
                "SELECT\t@@IDENTITY";  

            CommandWrapper command = Sql.CreateCommand(query, connection);

            AddParameters(command, entity);
                       
            int newID = 0;

            success &= Sql.ExecuteInsert(command, out newID);

            // The ID is assigned even when the insert fails, in which case it keeps the default of
            // zero.
            entity.ID = newID;
            entity.IsDirty = false;
            return success;
        }

        #endregion

        #region Update

        /// <summary>
        /// Save the non dependant values of the given CustomerCommunication entity into the data source
        /// </summary>
        /// <param name="entity">Entity class containing the value to be saved</param>
        /// <returns>True when successful, false otherwise</returns>
        private static bool Update(ConnectionWrapper connection, CustomerCommunication entity)
        {
            bool success = true;
            Int32 rowsAffected = 0;

            // DateCreated is left out so updates keep the original creation time; LastUpdated is
            // set by the server.
            string query =
                "UPDATE [CustomerCommunication]"+
                "\tSET\t"+
                "JobID = @jobID, CustomerID = @customerID, ProviderID = @providerID, CommunicationType_DefID = @communicationType_DefID, DateSent = @dateSent, DateReceived = @dateReceived, CustomInfoID = @customInfoID, ContactID = @contactID, TaskID = @taskID, IsInbound = @isInbound, Subject = @subject, AppUserID = @appUserID, Notes = @notes, LastUpdated = getdate()" +
                "WHERE ID = @id";

            CommandWrapper command = Sql.CreateCommand(query, connection);

            AddParameters(command, entity);

            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
            
            success &= Sql.Execute(command, out rowsAffected);

            // Cleared only when the update succeeded, so a failed save keeps the entity dirty.
            if (success)
            {
                entity.IsDirty = false;
            }

            return success;
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Add the parameters to the Create or Update operations to the given SqlCommand, using the provided entity information
        /// </summary>
        /// <param name="command">Sql command to which parameters are added</param>
        /// <param name="entity">Entity class containing the value to be stored</param>
        private static void AddParameters(CommandWrapper command, CustomerCommunication entity)
        {
            // Every reference property must be non-null, since each ID is read directly from it.
            Sql.SetParameter(command, "@jobID", Schema.CustomerCommunication.JobID, entity.Job.ID);

            Sql.SetParameter(command, "@customerID", Schema.CustomerCommunication.CustomerID, entity.Customer.ID);

            Sql.SetParameter(command, "@providerID", Schema.CustomerCommunication.ProviderID, entity.Provider.ID);

            Sql.SetParameter(command, "@communicationType_DefID", Schema.CustomerCommunication.CommunicationType_DefID, entity.CommunicationType.ID);

            Sql.SetParameter(command, "@dateSent", Schema.CustomerCommunication.DateSent, entity.DateSent);

            Sql.SetParameter(command, "@dateReceived", Schema.CustomerCommunication.DateReceived, entity.DateReceived);

            Sql.SetParameter(command, "@customInfoID", Schema.CustomerCommunication.CustomInfoID, entity.CustomInfo.ID);

            Sql.SetParameter(command, "@contactID", Schema.CustomerCommunication.ContactID, entity.Contact.ID);

            Sql.SetParameter(command, "@taskID", Schema.CustomerCommunication.TaskID, entity.Task.ID);

            Sql.SetParameter(command, "@isInbound", Schema.CustomerCommunication.IsInbound, entity.IsInbound);

            Sql.SetParameter(command, "@subject", Schema.CustomerCommunication.Subject, entity.Subject);

            Sql.SetParameter(command, "@appUserID", Schema.CustomerCommunication.AppUserID, entity.AppUser.ID);

            Sql.SetParameter(command, "@notes", Schema.CustomerCommunication.Notes, entity.Notes);


        }
        #endregion
    }
}
