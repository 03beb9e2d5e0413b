using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Data.SqlClient;

using TORSATRA.Framework;
using TORSATRA.Framework.Localization;

namespace TORSATRA.SqlDriver
{
	/// <summary>
	/// Exposes various database administration routines.
	/// </summary>
	public class DatabaseManager
	{
        /// <summary>
        /// Stores the connection string for the currently open datase.
        /// </summary>
        string connectionString = string.Empty;

        /// <summary>
        /// Returns an empty string until OpenDatabase has succeeded at least once on this instance;
        /// a failed open leaves the previous value in place.
        /// </summary>
        public string GetConnectionString()
        {
            return connectionString;
        }


        /// <summary>
        /// Creates a new database at the specified location.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="script"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
		public bool CreateDatabase(string connectionString, string script, out string errorMessage)
		{
            errorMessage = string.Empty;
            bool result = true;
            bool isCreatingIntoAnExistingEmptyCatalog = false;

            int tableCount = 0;

            // A reachable catalog is the only case in which an existing database may be reused. A
            // failed test just means the catalog is not there yet, and execution falls through so
            // it gets created below.
            if (TestDatabaseConnection(connectionString, out tableCount, out errorMessage))
            {
                // A catalog holding even one user table is refused outright, so existing data is
                // never overwritten by the creation scripts.
                if (tableCount > 0)
                {
                    ConnectionBuilder builder = new ConnectionBuilder(connectionString);

                    errorMessage = "This database {0} already exists on the server {1} and contains data.  You should first delete the database " +
                        "from this instance of SQL Server before attempting to create a new database with the same name.";
                    errorMessage = Localizer.Localize(
                        errorMessage,
                        builder.DatabaseName,
                        builder.ServerName);

                    return false;
                }

                // The catalog exists but is empty. This flag keeps SMO from creating it again and
                // also keeps the rollback below from dropping a database this method did not
                // create.
                isCreatingIntoAnExistingEmptyCatalog = true;
            }

            // This clears the connection-test message from a reachable catalog so it cannot leak
            // out as the error text of a later successful step.
            errorMessage = string.Empty;

            if (!isCreatingIntoAnExistingEmptyCatalog)
            {
                EventManager.TraceInformation("Attempting to create database via SMO objects...");

                // When SQL Server components are unavailable the manager is null. In that case
                // creation fails with whatever message CreateIfSQLInstalled supplied.
                MaintenanceManager manager = MaintenanceManager.CreateIfSQLInstalled(out errorMessage);

                if (manager != null)
                {
                    result = manager.CreateDatabase(connectionString, out errorMessage);
                }
                else
                {
                    result = false;
                }
            }
 
            if (result)
            {
                EventManager.TraceInformation("Creating database structure from embedded SQL scripts.");

				// Open the newly created database and execute the contents
				// of the various embedded SQL scripts to create all the
				// necessary base tables.
				result = OpenDatabase(connectionString, out errorMessage);

				if (result)
				{
					// ExecuteSQLScript stops at the first batch that fails, so a false result here
					// may leave some tables already created.
					result &= ExecuteSQLScript(script);
					Sql.ReleaseConnection();

                    EventManager.TraceInformation("Database creation complete.  Result={0}.", result.ToString());

                    // Rollback applies only to a database this call created. A pre-existing empty
                    // catalog is left as it is, even if the scripts have partly populated it.
                    if (!result && !isCreatingIntoAnExistingEmptyCatalog)
                    {
                        MaintenanceManager manager = MaintenanceManager.CreateIfSQLInstalled(out errorMessage);

                        if (manager != null)
                        {
                            EventManager.TraceError("An error was detected while attempting to create the database...deleting the database.");
                            // The outcome of the delete overwrites errorMessage, so the reason the
                            // script failed does not reach the caller.
                            // The failed database was opened above; it is let go first, or the delete
                            // would refuse it as the database in use.
                            Sql.ConnectionManager.SetConnectionString(string.Empty);
                            manager.DeleteDatabase(connectionString, out errorMessage);
                        }
                    }
				}
			}

			return result;
		}


        /// <summary>
        /// Splits the script into chunks along the GO directives and then executes
        /// each batch against the current connection.
        /// </summary>
        /// <param name="script"></param>
        /// <returns></returns>
		private bool ExecuteSQLScript(string script)
		{
			bool result = true;

            // Multiline makes ^ match at the start of every line, so any line that begins with
            // "GO" in any letter case acts as a batch separator. Text on the same line after "GO"
            // stays in the following batch.
            Regex goRegex = new Regex(
                @"^GO",
                RegexOptions.IgnoreCase | RegexOptions.Multiline);

            string[] batches = goRegex.Split(script);

            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                foreach (string batch in batches)
                {
                    // The split yields an empty string when the script starts with GO or when two
                    // separators are adjacent. Those pieces are skipped instead of being sent as
                    // empty commands.
                    if (batch.Length > 0)
                    {
                        EventManager.TraceVerbose("Executing embedded SQL statement:\n{0}", batch);

                        CommandWrapper command = Sql.CreateCommand(batch, connection);
                        int recordsAffected = 0;

                        result = Sql.Execute(command, out recordsAffected);
                    }

                    // After a skipped empty batch this check sees the result of the previous
                    // batch, which has already passed this check, so it cannot stop the loop
                    // incorrectly.
                    if (!result)
                    {
                        EventManager.TraceError("Error encountered while attempting to execute SQL statement:\n{0}", batch);
                        break;
                    }
                }
            }

            Sql.ReleaseConnection();

			return result;
		}


        /// <summary>
        /// Call to test and prepare for later database use via the IDataLayer interface.
        /// </summary>
        /// <param name="connectionString">The connection string to the database.</param>
        /// <param name="errorMessage">Set to an error message if failure is encountered.</param>
        /// <returns></returns>
        public bool OpenDatabase(string connectionString, out string errorMessage)
        {
            errorMessage = string.Empty;
            return OpenDatabase(connectionString, string.Empty, out errorMessage);
        }


        /// <summary>
        /// Call to test and prepare for later database use via the IDataLayer interface.
        /// </summary>
        /// <param name="connectionString">The connection string to the database.</param>
        /// <param name="expectedTableName">The data layer will be validated against the first table so we recognize it as a database designed for the current application.  Pass in an empty string to skip this verification step.</param>
        /// <param name="errorMessage">Set to an error message if failure is encountered.</param>
        /// <returns></returns>
        public bool OpenDatabase(string connectionString, string expectedTableName, out string errorMessage)
        {
            errorMessage = string.Empty;

            bool result = true;
            ConnectionBuilder builder = new ConnectionBuilder(connectionString);

            EventManager.TraceInformation(
                "Attempting to open database: DataSource={0} InitialCatalog={1}",
                builder.ServerName,
                builder.DatabaseName);

            bool validationPassed = false;
            int tableCount = 0;

            // A connection that cannot be made is rejected before the schema check, and the stored
            // connection string stays unchanged.
            if (!Sql.ConnectionManager.TestConnection(connectionString, expectedTableName, out tableCount, out validationPassed, out errorMessage))
            {
                EventManager.TraceError(
                    "Unable to connect to database: DataSource={0} InitialCatalog={1}",
                    builder.ServerName,
                    builder.DatabaseName);
                
                return false;
            }
            else if (expectedTableName.Length > 0 && !validationPassed)
            {
                errorMessage = Localizer.Localize(
                    "The database {0} on server {1} does not appear to be designed for this application.",
                    builder.DatabaseName,
                    builder.ServerName);
                EventManager.TraceError(errorMessage);

                return false;
            }

            // The connection string is committed only after every check has passed, so a failed
            // open never redirects later Sql calls.
            Sql.ConnectionManager.SetConnectionString(connectionString);

            EventManager.TraceInformation(
                "Database successfully opened: DataSource={0} InitialCatalog={1}",
                builder.ServerName,
                builder.DatabaseName);
            this.connectionString = connectionString;

            return result;
        }


        /// <summary>
        /// Tests the ability to open a connection to the specified database.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="tableCount">Returns the number of user tables present in the matching database.</param>
        /// <param name="errorMessage">Error message, if any, encountered during the operation.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public bool TestDatabaseConnection(string connectionString, out int tableCount, out string errorMessage)
        {
            errorMessage = string.Empty;
            tableCount = 0;

            bool tableFound = false;

            // An empty expected table name skips schema validation, so tableFound is discarded.
            // Only reachability and the table count matter here.
            return Sql.ConnectionManager.TestConnection(connectionString, string.Empty, out tableCount, out tableFound, out errorMessage);
        }


        /// <summary>
        /// Performs a backup of the specified database catalog to the specified backup file.
        /// </summary>
        /// <param name="connectionString">The connection string of the database to backup.</param>
        /// <param name="backupFilename">The path and filename of where to write the backup file.</param>
        /// <param name="backupPassword">The password to apply to the backup file.</param>
        /// <param name="errorMessage">Set to an error message if the operation fails.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public bool BackupDatabase(string connectionString, string backupFilename, string backupPassword, out string errorMessage)
        {
            errorMessage = string.Empty;
            bool result = true;

            EventManager.TraceInformation("Attempting to backup a database via SMO objects...");

            MaintenanceManager manager = MaintenanceManager.CreateIfSQLInstalled(out errorMessage);

            // If SQL Server components are missing the manager is null and the method
            // returns false. errorMessage carries the reason in that case.
            if (manager != null)
            {
                result = manager.BackupDatabase(connectionString, backupFilename, backupPassword, out errorMessage);
            }
            else
            {
                result = false;
            }

            return result;
        }


        /// <summary>
        /// Performs a restore of the specified database catalog from the specified backup file.
        /// </summary>
        /// <param name="connectionString">The connection string of the database to restore.</param>
        /// <param name="backupFilename">The path and filename of where to read the backup file.</param>
        /// <param name="backupPassword">The password to apply to the backup file.</param>
        /// <param name="errorMessage">Set to an error message if the operation fails.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public bool RestoreDatabase(string connectionString, string backupFilename, string backupPassword, out string errorMessage)
        {
            errorMessage = string.Empty;
            bool result = true;

            EventManager.TraceInformation("Attempting to restore a database via SMO objects...");

            MaintenanceManager manager = MaintenanceManager.CreateIfSQLInstalled(out errorMessage);

            // As with backup, a missing SQL Server installation returns false while errorMessage
            // carries the reason.
            if (manager != null)
            {
                result = manager.RestoreDatabase(connectionString, backupFilename, backupPassword, out errorMessage);
            }
            else
            {
                result = false;
            }

            return result;
        }


        /// <summary>
        /// Permanently deletes the specified database catalog.
        /// </summary>
        /// <param name="connectionString">The connection string of the database to delete.</param>
        /// <param name="errorMessage">Set to an error message if the operation fails.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public bool DeleteDatabase(string connectionString, out string errorMessage)
        {
            errorMessage = string.Empty;
            bool result = true;

            EventManager.TraceInformation("Attempting to delete a database via SMO objects...");

            MaintenanceManager manager = MaintenanceManager.CreateIfSQLInstalled(out errorMessage);

            // As with backup, a missing SQL Server installation returns false while errorMessage
            // carries the reason.
            if (manager != null)
            {
                result = manager.DeleteDatabase(connectionString, out errorMessage);
            }
            else
            {
                result = false;
            }

            return result;
        }
	}
}
