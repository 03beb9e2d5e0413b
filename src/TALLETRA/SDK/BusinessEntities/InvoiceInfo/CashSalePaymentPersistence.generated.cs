using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo
{
    // typed interface to CashSalePayment
    internal static class CashSalePaymentPersistence
    {
        // reads object given a cashSalePaymentID
        // throws SqlException
        internal static CashSalePayment Read(ConnectionWrapper connection, int id)
        {
            // Callers always get an entity back, never null; a missing row or an ID of 0 yields a
            // fresh CashSalePayment whose ID stays 0.
            CashSalePayment returnData = new CashSalePayment();

            // An ID of 0 marks an unsaved entity, so no query is sent for it.
            if (id != 0)
            {
                // create command
                string sqlCommand = "SELECT * FROM [CashSalePayment] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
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
        internal static List<CashSalePayment> ReadAll(ConnectionWrapper connection)
        {
            List<CashSalePayment> returnData = new List<CashSalePayment>();

            // create command
            string sqlCommand = "SELECT * FROM [CashSalePayment]";
            CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);

             // execute the command
            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

            // populate entities
            foreach (DataRow row in table.Rows)
            {
                // create the new CashSalePayment and populate it
                CashSalePayment cashSalePayment = new CashSalePayment();
                // Populate clears IsDirty, so every listed payment starts out clean.
                Populate(cashSalePayment, connection, row);
                
                returnData.Add(cashSalePayment);
            }

            // return the list
            return returnData;
        }

        // Read all entities for a collection of parents
        internal static List<CashSalePayment> ReadAll(ConnectionWrapper connection, List<Invoice> parents)
        {
            List<CashSalePayment> returnData = new List<CashSalePayment>();

            // An empty parent list returns an empty list without a query, since "IN ()" is not
            // valid SQL.
            if (parents.Count > 0)
            {
                // create an in clause from the list of parents
                string inClause = string.Empty;
                foreach (Invoice parent in parents)
                {
                    // The IDs are joined into a comma list such as "12, 15, 40" and written into
                    // the SQL text, not passed as parameters.
                    if (inClause.Length > 0) inClause += ", ";
                    // parent entities only have one ID
                    inClause += Formatter.FormatInteger(parent.ID);
                }

                // create command
                string sqlCommand = string.Format("SELECT * FROM [CashSalePayment] WHERE InvoiceID IN ({0})", inClause);
                CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);

                // execute the command
                DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

                // populate entities
                foreach (DataRow row in table.Rows)
                {
                    // create the new CashSalePayment and populate it
                    CashSalePayment cashSalePayment = new CashSalePayment();
                    Populate(cashSalePayment, connection, row);

                    returnData.Add(cashSalePayment);
                }
            }
            
            // return the list
            return returnData;
        }

        // assigns all of the values from the row to the entity
        internal static void Populate(CashSalePayment entity, ConnectionWrapper connection, DataRow row)
        {
            // Every column is read by its Schema name, so the row must come from a SELECT * on
            // CashSalePayment.
            ArgumentValidation.CheckNull(row, "row");

            entity.ID = Sql.ReadInt(row, Schema.CashSalePayment.ID);
            entity.Amount = Sql.ReadDecimal(row, Schema.CashSalePayment.Amount);
            entity.InvoiceID = Sql.ReadInt(row, Schema.CashSalePayment.InvoiceID);
            entity.DateCreated = Sql.ReadDateTime(row, Schema.CashSalePayment.DateCreated);
            entity.LastUpdated = Sql.ReadDateTime(row, Schema.CashSalePayment.LastUpdated);
            // DBRowVersion is only read here; AddParameters never sends it back on insert or
            // update.
            entity.DBRowVersion = Sql.ReadBinary(row, Schema.CashSalePayment.DBRowVersion);

            // since we just read in the values, make it not dirty
            entity.IsDirty = false;
        }

        /// <summary>
        /// Deletion wins over every other state; a new entity (ID 0) is inserted; a saved one is
        /// written only when dirty. A clean saved entity returns true with no database call.
        /// </summary>
        internal static bool Save(ConnectionWrapper connection, CashSalePayment entity)
        {
            bool isSuccessful = true;

            if (isSuccessful)
            {
                if (entity.MarkedForDeletion)
                {
                    // A payment marked for deletion with ID 0 never reached the database, so
                    // Delete does nothing and reports success.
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

            return isSuccessful;
        }

        // removes the row with the corresponding ID from the database
        private static bool Delete(ConnectionWrapper connection, CashSalePayment entity)
        {
            bool isSuccessful = true;

            int rowsAffected = 0;

            if (entity.ID != 0)
            {
                // step 1: delete the object from the database
                string sqlCommand = "DELETE FROM [CashSalePayment] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

                // The log row is written only after the delete succeeds, so the update log never
                // records a deletion that failed.
                isSuccessful &= Sql.Execute(command, out rowsAffected);

                if (isSuccessful)
                {
                    // step 2: create an entry in the DatabaseUpdateLog table
                    sqlCommand = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('CashSalePayment', @id, 1)";
                    command = Sql.CreateCommand(sqlCommand, connection);
                    command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

                    isSuccessful &= Sql.Execute(command, out rowsAffected);
                }
            }

            // return whether or not the operation succeeded
            return isSuccessful;
        }

        // creates the new database entry
        private static bool Create(ConnectionWrapper connection, CashSalePayment entity)
        {
            bool isSuccessful = true;

            // The server sets both LastUpdated and DateCreated with getdate(), so the entity's own
            // date values are not sent. The ID is returned from the trailing SELECT @@IDENTITY.
            string sqlCommand = 
                "INSERT INTO [CashSalePayment] " +
                    "(Amount, InvoiceID, LastUpdated, DateCreated) VALUES " +
                "( @amount, @invoiceID, getdate(), getdate()) " +
                "SELECT @@IDENTITY";

            CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
            AddParameters(command, entity);
            // execute the command
            int newID = 0;
            // If the insert fails, newID stays 0 and is still assigned below, leaving the entity
            // looking unsaved.
            isSuccessful &= Sql.ExecuteInsert(command, out newID);

            // mark some states
            entity.ID = newID;
            // IsDirty is cleared after the ID is assigned, because setting ID can mark the entity
            // dirty.
            entity.IsDirty = false;

            return isSuccessful;
        }

        // saves all changes to the database
        private static bool Update(ConnectionWrapper connection, CashSalePayment entity)
        {
            bool isSuccessful = true;

            int rowsAffected = 0;

            // create the update statement
            string sqlCommand = 
                "UPDATE [CashSalePayment] " +
                "SET " +
                    "Amount = @amount, InvoiceID = @invoiceID, LastUpdated = getdate()" +
                "WHERE ID = @id";

            CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
            AddParameters(command, entity);
            // @id is added apart from AddParameters because Create has no WHERE clause and needs
            // only the shared field parameters.
            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

            // execute the command
            isSuccessful &= Sql.Execute(command, out rowsAffected);

            // mark some states
            if (isSuccessful)
                entity.IsDirty = false;

            return isSuccessful;
        }

        // adds the Command Parameters using the entity's fields
        private static void AddParameters(CommandWrapper command, CashSalePayment entity)
        {
            Sql.SetParameter(command, "@amount", Schema.CashSalePayment.Amount, entity.Amount);
            Sql.SetParameter(command, "@invoiceID", Schema.CashSalePayment.InvoiceID, entity.InvoiceID);
        }
    }
}
