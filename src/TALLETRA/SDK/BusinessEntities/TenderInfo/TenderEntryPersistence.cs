using System;
using System.Data;
using System.Collections.Generic;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo;

using TORSATRA.SqlDriver;
using TORSATRA.Framework;

using Schema = TORSATRA.TALLETRA.SDK.Schema;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo
{
    // This class is "internal" and will only be called from within the business layer.
    internal static class TenderEntryPersistence
    {
        #region READ

        /// <summary>
        /// Reads the contents of the record into a TenderEntry entity, which is
        /// identified by the specified tenderEntryID, using the specified connection.
        /// If the record does not exist, an empty entity of type TenderEntry
        /// is returned.
        /// </summary>
        internal static TenderEntry Read(ConnectionWrapper connection, int id)
        {
            // A missing record and an ID of 0 both yield this fresh entity, so callers can tell
            // "not found" only by its ID still being 0.
            TenderEntry entity = new TenderEntry();

            // ID 0 marks an entity never saved, so no query is run for it.
            if (id != 0)
            {
                string query = "SELECT * FROM [TenderEntry] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(query, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = id;

                // Only the first row is used; ID is expected to be unique.
                DataRow dr = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
                if (dr != null)
                {
                    Populate(entity, connection, dr);
                }
            }

            return entity;
        }


        /// <summary>
        /// Reads the contents of all of the TenderEntry records and constructs a 
        /// collecction of TenderEntry entities.  This collection is then returned.
        /// If no records exist, an empty collection is returned.
        /// </summary>
        internal static List<TenderEntry> ReadAll(ConnectionWrapper connection)
        {
            List<TenderEntry> entities = new List<TenderEntry>();

            string query = "SELECT * FROM [TenderEntry]";

            CommandWrapper command = Sql.CreateCommand(query, connection);

            DataTable dt = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

            TenderEntry entity;

            foreach (DataRow dr in dt.Rows)
            {
                entity = new TenderEntry();
                Populate(entity, connection, dr);
                entities.Add(entity);
            }

            return entities;
        }


        /// <summary>
        /// Reads the contents of all of the TenderEntry records, that are
        /// children of the specified parents collection, and constructs a 
        /// collecction of TenderEntry entities.  This collection is then returned.
        /// If no records exist, an empty collection is returned.
        /// </summary>
        internal static List<TenderEntry> ReadAll(ConnectionWrapper connection, List<CustomerPayment> parents)
        {
            List<TenderEntry> entities = new List<TenderEntry>();

            // An empty parent list would produce "IN ()", which SQL Server rejects, so the query
            // is skipped and an empty list returned.
            if (parents.Count > 0)
            {
                // Create the comma delimited list of parent IDs.
                string parentIDs = String.Empty;
                foreach (CustomerPayment parent in parents)
                {
                    if (parentIDs.Length > 0)
                    {
                        parentIDs += ", ";
                    }
                    // IDs are joined into the SQL text rather than passed as parameters; they are
                    // ints formatted by Formatter, e.g. parents 4, 9 and 12 give "4, 9, 12".
                    parentIDs += Formatter.FormatInteger(parent.ID);
                }

                // One query fetches the tenders of every parent at once instead of one query per
                // payment; rows are not grouped by parent here.
                string query = String.Format("SELECT * FROM [TenderEntry] WHERE CustomerPaymentID IN ({0})", parentIDs);
                CommandWrapper command = Sql.CreateCommand(query, connection);
                DataTable dt = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

                TenderEntry entity;

                foreach (DataRow dr in dt.Rows)
                {
                    entity = new TenderEntry();
                    Populate(entity, connection, dr);
                    entities.Add(entity);
                }
            }

            return entities;
        }


        /// <summary>
        /// Reads the contents of all of the TenderEntry records, that are
        /// children of the specified parents collection, and constructs a 
        /// collecction of TenderEntry entities.  This collection is then returned.
        /// If no records exist, an empty collection is returned.
        /// </summary>
        internal static List<TenderEntry> ReadAll(ConnectionWrapper connection, List<CashSalePayment> parents)
        {
            List<TenderEntry> entities = new List<TenderEntry>();

            // Same guard as the customer payment overload: no parents means no query and an empty
            // list.
            if (parents.Count > 0)
            {
                // Create the comma delimited list of parent IDs.
                string parentIDs = String.Empty;
                foreach (CashSalePayment parent in parents)
                {
                    if (parentIDs.Length > 0)
                    {
                        parentIDs += ", ";
                    }
                    parentIDs += Formatter.FormatInteger(parent.ID);
                }

                // Filters on CashSalePaymentID, so tenders belonging only to a customer payment
                // are not returned.
                string query = String.Format("SELECT * FROM [TenderEntry] WHERE CashSalePaymentID IN ({0})", parentIDs);
                CommandWrapper command = Sql.CreateCommand(query, connection);
                DataTable dt = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

                TenderEntry entity;

                foreach (DataRow dr in dt.Rows)
                {
                    entity = new TenderEntry();
                    Populate(entity, connection, dr);
                    entities.Add(entity);
                }
            }

            return entities;
        }


        /// <summary>
        /// Populates the specified entity with the data inside the specified datarow.
        /// </summary>
        internal static void Populate(TenderEntry entity, ConnectionWrapper connection, DataRow row)
        {
            // The row is checked but the entity is not; a null entity fails on the first
            // assignment.
            ArgumentValidation.CheckNull(row, "row");

            entity.ID = Sql.ReadInt(row, Schema.TenderEntry.ID);
            entity.Description = Sql.ReadString(row, Schema.TenderEntry.Description);
            // Only the tender ID is read here; the Tender is built from that ID alone.
            entity.Tender = new Tender(Sql.ReadInt(row, Schema.TenderEntry.TenderID));
            entity.CustomerPaymentID = Sql.ReadInt(row, Schema.TenderEntry.CustomerPaymentID);
            entity.CashSalePaymentID = Sql.ReadInt(row, Schema.TenderEntry.CashSalePaymentID);
            entity.Amount = Sql.ReadDecimal(row, Schema.TenderEntry.Amount);
            entity.CardNumber = Sql.ReadString(row, Schema.TenderEntry.CardNumber);
            entity.CardHolderName = Sql.ReadString(row, Schema.TenderEntry.CardHolderName);
            entity.CardExpiration = Sql.ReadString(row, Schema.TenderEntry.CardExpiration);
            entity.CardApprovalCode = Sql.ReadString(row, Schema.TenderEntry.CardApprovalCode);
            entity.CheckBankNumber = Sql.ReadString(row, Schema.TenderEntry.CheckBankNumber);
            entity.CheckAccountNumber = Sql.ReadString(row, Schema.TenderEntry.CheckAccountNumber);
            entity.CheckNumber = Sql.ReadString(row, Schema.TenderEntry.CheckNumber);
            entity.DriverLicenseNumber = Sql.ReadString(row, Schema.TenderEntry.DriverLicenseNumber);
            entity.DriverLicenseState = Sql.ReadString(row, Schema.TenderEntry.DriverLicenseState);
            entity.DateCreated = Sql.ReadDateTime(row, Schema.TenderEntry.DateCreated);
            entity.LastUpdated = Sql.ReadDateTime(row, Schema.TenderEntry.LastUpdated);
            // The row version is loaded with the rest, but neither Update nor Delete compares it,
            // so a later save overwrites concurrent changes.
            entity.DBRowVersion = Sql.ReadBinary(row, Schema.TenderEntry.DBRowVersion);
            // Cleared last so that the property setters above do not leave a freshly loaded entity
            // marked as changed.
            entity.IsDirty = false;
        }

        #endregion

        #region SAVE

        /// <summary>
        /// Saves the specified entity to the database, using the specified connection.
        /// </summary>
        internal static bool Save(ConnectionWrapper connection, TenderEntry entity)
        {
            bool success = true;

            // Always true at this point, so the branch below always runs.
            if (success)
            {
                // Deletion takes precedence: a marked entity is deleted even if it is also dirty,
                // and one with ID 0 is never inserted.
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
                        // A saved entity that has not changed is skipped and counts as success.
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
        private static bool Delete(ConnectionWrapper connection, TenderEntry entity)
        {
            bool success = true;
            
            int recordsAffected = 0;

            // An entity that was never saved has nothing to delete and returns true without
            // logging.
            if (entity.ID != 0)
            {
                string commandText = "DELETE FROM [TenderEntry] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(commandText, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                success &= Sql.Execute(command, out recordsAffected);

                // The log row is written only after the delete succeeds; both must run in the same
                // transaction to stay consistent.
                if (success)
                {
                    // Records the deleted key so synchronisation can replay the removal elsewhere;
                    // 1 marks a delete action.
                    commandText = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('TenderEntry', @id, 1)";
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
        private static bool Create(ConnectionWrapper connection, TenderEntry entity)
        {
            bool success = true;

            // LastUpdated and DateCreated come from the server clock, not the entity. @@IDENTITY
            // returns the last identity in the session, which can be a trigger's insert rather
            // than this row's.
            string commandText = "INSERT INTO [TenderEntry] (Description, TenderID, CustomerPaymentID, CashSalePaymentID, Amount, CardNumber, CardHolderName, CardExpiration, CardApprovalCode, CheckBankNumber, CheckAccountNumber, CheckNumber, DriverLicenseNumber, DriverLicenseState, LastUpdated, DateCreated) VALUES\t( @description, @tenderID, @customerPaymentID, @cashSalePaymentID, @amount, @cardNumber, @cardHolderName, @cardExpiration, @cardApprovalCode, @checkBankNumber, @checkAccountNumber, @checkNumber, @driverLicenseNumber, @driverLicenseState, getdate(), getdate()) SELECT\t@@IDENTITY";
            CommandWrapper command = Sql.CreateCommand(commandText, connection);
            AddParameters(command, entity);

            int id = 0;
            success &= Sql.ExecuteInsert(command, out id);
            // The new key is stored even if the insert failed, which then leaves the ID as
            // returned by ExecuteInsert.
            entity.ID = id;

            // Cleared regardless of success, so a failed save is not retried as dirty.
            entity.IsDirty = false;

            return success;
        }


        /// <summary>
        /// Updates the contents of the specified entity, using the specified connection.
        /// </summary>
        private static bool Update(ConnectionWrapper connection, TenderEntry entity)
        {
            bool success = true;

            int recordsAffected = 0;

            // DateCreated is left out so the original creation time is kept; LastUpdated is reset
            // by the server.
            string commandText = "UPDATE [TenderEntry]\tSET\tDescription = @description, TenderID = @tenderID, CustomerPaymentID = @customerPaymentID, CashSalePaymentID = @cashSalePaymentID, Amount = @amount, CardNumber = @cardNumber, CardHolderName = @cardHolderName, CardExpiration = @cardExpiration, CardApprovalCode = @cardApprovalCode, CheckBankNumber = @checkBankNumber, CheckAccountNumber = @checkAccountNumber, CheckNumber = @checkNumber, DriverLicenseNumber = @driverLicenseNumber, DriverLicenseState = @driverLicenseState, LastUpdated = getdate()WHERE ID = @id";
            CommandWrapper command = Sql.CreateCommand(commandText, connection);
            AddParameters(command, entity);
            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
            // The row count is not checked, so updating a row that no longer exists still reports
            // success.
            success &= Sql.Execute(command, out recordsAffected);

            if (success)
                entity.IsDirty = false;

            return success;
        }


        /// <summary>
        /// Adds the parameters from the specified entity to the specified command.
        /// </summary>
        private static void AddParameters(CommandWrapper command, TenderEntry entity)
        {
            Sql.SetParameter(command, "@description", Schema.TenderEntry.Description, entity.Description);
            // Tender must be set; a null Tender throws here.
            Sql.SetParameter(command, "@tenderID", Schema.TenderEntry.TenderID, entity.Tender.ID);
            Sql.SetParameter(command, "@customerPaymentID", Schema.TenderEntry.CustomerPaymentID, entity.CustomerPaymentID);
            Sql.SetParameter(command, "@cashSalePaymentID", Schema.TenderEntry.CashSalePaymentID, entity.CashSalePaymentID);
            Sql.SetParameter(command, "@amount", Schema.TenderEntry.Amount, entity.Amount);
            Sql.SetParameter(command, "@cardNumber", Schema.TenderEntry.CardNumber, entity.CardNumber);
            Sql.SetParameter(command, "@cardHolderName", Schema.TenderEntry.CardHolderName, entity.CardHolderName);
            Sql.SetParameter(command, "@cardExpiration", Schema.TenderEntry.CardExpiration, entity.CardExpiration);
            Sql.SetParameter(command, "@cardApprovalCode", Schema.TenderEntry.CardApprovalCode, entity.CardApprovalCode);
            Sql.SetParameter(command, "@checkBankNumber", Schema.TenderEntry.CheckBankNumber, entity.CheckBankNumber);
            Sql.SetParameter(command, "@checkAccountNumber", Schema.TenderEntry.CheckAccountNumber, entity.CheckAccountNumber);
            Sql.SetParameter(command, "@checkNumber", Schema.TenderEntry.CheckNumber, entity.CheckNumber);
            Sql.SetParameter(command, "@driverLicenseNumber", Schema.TenderEntry.DriverLicenseNumber, entity.DriverLicenseNumber);
            Sql.SetParameter(command, "@driverLicenseState", Schema.TenderEntry.DriverLicenseState, entity.DriverLicenseState);
        }

        #endregion
    }
}
