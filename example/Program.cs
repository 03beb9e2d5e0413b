/*
 * Creates a fresh SQL Server database from a schema script, opens a Session on it, saves one
 * customer and one item through the data managers and prints what the database returns. Exit code
 * 1 means the database could not be created; 0 means the run reached the end.
 */
using System;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;

namespace Example
{
    /// <summary>
    /// Creates a database from the library's schema script, opens a Session on it, saves a few
    /// entities through the data managers and prints what comes back.
    /// Usage: Example.exe [server] [database]   (default: .\SQLEXPRESS, a new TalletraExample... name)
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            string server = args.Length > 0 ? args[0] : @".\SQLEXPRESS";
            // Without a second argument, the name carries a timestamp to the second, so repeated
            // runs each create a new database instead of reusing one.
            string database = args.Length > 1 ? args[1] : "TalletraExample" + DateTime.Now.ToString("yyyyMMddHHmmss");
            string connectionString = "Data Source=" + server + ";Initial Catalog=" + database + ";Integrated Security=True";

            // error must be initialized because the || short-circuits. When ReadFile fails,
            // CreateDatabase never runs to assign it, and the message then ends with an empty
            // reason.
            string script, error = string.Empty;
            if (!Resource.ReadFile("TALLETRA.SDK.CreateDatabase.sql", out script) ||
                !new DatabaseManager().CreateDatabase(connectionString, script, out error))
            {
                Console.WriteLine("Could not create the database: " + error);
                return 1;
            }
            Console.WriteLine("Created database {0} on {1}", database, server);

            using (Session session = new Session())
            {
                session.OpenDatabase(connectionString);
                Console.WriteLine("Opened it; schema version {0}", session.Version);

                Customer customer = new Customer();
                customer.Code = "C001";
                customer.Name = "Ada Lovelace";
                customer.IsActive = true;
                customer.ContactInfo.City = "London";
                session.CustomerDataManager.SaveCustomer(customer);

                Item item = new Item();
                item.Code = "SHAMPOO";
                item.Description = "Shampoo";
                item.IsActive = true;
                item.UnitPrice = 12.50m;
                // The item type is a definition read back from the new database rather than built
                // locally.
                item.ItemType = session.DefinitionDataManager.ReadDefinition(TORSATRA.TALLETRA.SDK.BusinessEntities.Base.Definition.ItemType.NonInventory);
                session.ItemDataManager.SaveItem(item);

                // The IDs printed here are read back from the database, not taken from the objects
                // created above.
                foreach (Customer c in session.CustomerDataManager.ReadCustomers())
                    Console.WriteLine("Customer {0}: {1} {2}, {3}", c.ID, c.Code, c.Name, c.ContactInfo.City);
                foreach (Item i in session.ItemDataManager.ReadItems())
                    Console.WriteLine("Item {0}: {1} {2} at {3:0.00} ({4})", i.ID, i.Code, i.Description, i.UnitPrice, i.ItemType.Description);
            }
            return 0;
        }
    }
}
