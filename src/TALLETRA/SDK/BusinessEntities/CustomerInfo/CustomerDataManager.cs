using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo
{
    /// <summary>
    /// Every public method opens its own pooled connection and closes it before returning.
    /// </summary>
    public class CustomerDataManager : BaseDataManager
    {
        #region Constructor

        // internal because clients cannot create instances of this class.  They must access it through the Singleton
        internal CustomerDataManager()
        { }

        // return a dictionary of objects in this table where the last updated is
        // greater than the provided date, to optimize network
        public Dictionary<int, Customer> ReadCustomers(DateTime minLastUpdated)
        {
            // Keyed by customer ID so a caller can merge changed rows into a cache it already
            // holds.
            Dictionary<int, Customer> returnData = new Dictionary<int, Customer>();

            // create connection (pooled)
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // The comparison is strict, so a row whose LastUpdated equals minLastUpdated is
                // left out.
                string sqlCommand =
                    "SELECT Customer.* " +
                    "FROM [Customer] " +
                    "WHERE LastUpdated > @minLastUpdated";

                CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
                Sql.SetParameter(command, "@minLastUpdated", Schema.Customer.LastUpdated, minLastUpdated);

                // execute the command
                DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

                // populate entities
                if (table != null)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        // create the new Customer and populate it
                        Customer customer = new Customer();

                        CustomerPersistence.Populate(customer, connection, row);

                        returnData.Add(customer.ID, customer);
                    }
                }
            }

            return returnData;
        }

        // reads an entity by customer code
        // throws SqlException
        public Customer ReadCustomer(string code)
        {
            // A code that matches no row returns an empty Customer rather than null. When several
            // rows match, only the first is used.
            Customer returnData = new Customer();

            // create connection (pooled)
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // create command
                string sqlCommand = "SELECT * FROM [Customer] WHERE Code = @code";
                CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
                Sql.SetParameter(command, "@code", Schema.Customer.Code, code);

                // execute the command
                DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

                // if nothing found, return an empty entity
                if (table != null && table.Rows.Count > 0)
                {
                    // populate entity
                    CustomerPersistence.Populate(returnData, connection, table.Rows[0]);
                }
            }

            return returnData;
        }

        // reads an entity by its ID
        // throws SqlException
        public Customer ReadCustomer(int customerID)
        {
            // The persistence layer returns an empty entity for ID 0 or a missing row.
            Customer returnData = null;

            // create a connection (pooled)
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // use the persistence layer method to read the entity
                returnData = CustomerPersistence.Read(connection, customerID);
            }

            return returnData;
        }

        // reads all entities in this table
        // throws SqlException
        public List<Customer> ReadCustomers()
        {
            // create connection (pooled)
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // read all objects
                List<Customer> returnData = CustomerPersistence.ReadAll(connection);

                // return the list
                return returnData;
            }
        }

        // reads all entities in this table returning a dictionary collection
        // throws SqlException
        public Dictionary<int, Customer> ReadCustomerDictionary()
        {
            // get list from database
            List<Customer> entityList = ReadCustomers();

            // convert to dictionary
            Dictionary<int, Customer> returnData = new Dictionary<int, Customer>();
            foreach (Customer customer in entityList)
            {
                // Add throws on a duplicate ID; IDs come from the table's primary key.
                returnData.Add(customer.ID, customer);
            }

            return returnData;
        }

        // saves entity
        public bool SaveCustomer(Customer customer)
        {
            bool isSuccessful = true;

            ArgumentValidation.CheckNull(customer, "customer");

            // wrap the save method in a transaction
            using (TransactionWrapper transaction = Sql.GetTransaction())
            {
                // The connection is opened inside the transaction scope so it enlists in that
                // transaction.
                using (ConnectionWrapper connection = Sql.GetConnection())
                {
                    // fire off database method
                    isSuccessful &= CustomerPersistence.Save(connection, customer);
                }

                // Leaving the scope without Complete rolls back every statement run in the save.
                if (isSuccessful)
                {
                    transaction.Complete();
                }
            }

            return isSuccessful;
        }
        #endregion
    }
}
