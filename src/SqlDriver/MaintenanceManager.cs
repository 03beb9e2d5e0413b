/*
 * Wraps SQL Server Management Objects (SMO) to find servers and to run database maintenance. It
 * lists servers on the network or in the local registry, lists user databases, and backs up,
 * restores, creates and deletes a database. Callers get an instance only through
 * CreateIfSQLInstalled, which returns null when the SMO objects cannot be built. Each database
 * operation opens its own SqlConnection and wraps it in an SMO Server. All of them except
 * DeleteDatabase first check that the server is reachable, then check its major version, and,
 * where a database is created or overwritten, query the CREATE ANY DATABASE permission. Failures
 * come back as a false return plus a localized or exception-derived errorMessage, not as an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using TORSATRA.Framework;
using Localization = TORSATRA.Framework.Localization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TORSATRA.SqlDriver
{
    public class MaintenanceManager
    {
        /// <summary>
        /// File extensions added to the target database name when AddRelocationFiles builds the
        /// physical data and log file paths for a restore.
        /// </summary>
        const string DATABASE_EXTENSION = ".mdf";
        const string LOGFILE_EXTENSION = ".ldf";
        
        /// <summary>
        /// Private, so instances come only from CreateIfSQLInstalled. Building a Backup and a
        /// Restore here makes an unloadable SMO fail at creation time instead of in a later
        /// operation.
        /// </summary>
        private MaintenanceManager()
        {
            Backup backup = new Backup(); // Make sure SMO actually exists
            Restore restore = new Restore(); // Make sure SMO actually exists
        }

        public static MaintenanceManager CreateIfSQLInstalled(out string errorMessage)
        {
            errorMessage = String.Empty;
            
            // Any exception from the constructor, including a failure to load the SMO assemblies,
            // is logged and turned into a null result. The localized message tells the user SQL
            // Server Express is not installed. On success errorMessage stays empty.
            try
            {
                return new MaintenanceManager();
            }
            catch (Exception ex)
            {
                EventManager.LogException(ex);
                errorMessage = Localization.Localizer.Localize("This operation cannot be performed because Microsoft SQL Server Express is not installed on this machine.");
                return null;
            }
        }

        /// <summary>
        /// Returns an empty list when the enumerator yields no table. Exceptions from the
        /// enumerator are not caught here and reach the caller.
        /// </summary>
        public List<string> GetSqlServers()
        {
            List<string> servers = new List<string>();

            // SqlDataSourceEnumerator queries the network for visible SQL Server instances and
            // returns one row per instance, with ServerName and InstanceName columns. The call
            // blocks until the enumeration finishes.
            DataTable table = SqlDataSourceEnumerator.Instance.GetDataSources();
            if (table != null)
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    // An empty InstanceName marks a default instance, addressed by server name
                    // alone. Named instances become SERVER\INSTANCE: ServerName DBHOST with
                    // InstanceName SQLEXPRESS gives DBHOST\SQLEXPRESS.
                    if (Sql.ReadString(table.Rows[i], "InstanceName") == String.Empty)
                    {
                        servers.Add(Sql.ReadString(table.Rows[i], "ServerName"));
                    }
                    else
                    {
                        servers.Add(Sql.ReadString(table.Rows[i], "ServerName") + @"\" + Sql.ReadString(table.Rows[i], "InstanceName"));
                    }
                }
            }

            return servers;
        }

        /// <summary>
        /// Reads instance names from this machine's registry with no network query, so instances
        /// that are stopped or unreachable are still listed.
        /// </summary>
        public List<string> GetLocalSqlServers()
        {
            List<string> servers = new List<string>();

            RegistryKey regLocalMachine = Registry.LocalMachine;
            RegistryKey key = regLocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server");
            if (key != null)
            {
                object val = key.GetValue("InstalledInstances");
                // When the key or the InstalledInstances value is absent, the list comes back
                // empty. The value is read as a multi-string, which arrives as string[].
                if (val != null)
                {
                    string[] instanceNames = (string[])val;
                    for (int i = 0; i < instanceNames.Length; i++)
                    {
                        // MSSQLSERVER is the reserved name of the default instance, reached by
                        // machine name alone. Any other name is a named instance: SQLEXPRESS on
                        // machine PC1 gives PC1\SQLEXPRESS.
                        if (instanceNames[i] == "MSSQLSERVER")
                        {
                            servers.Add(Environment.MachineName);
                        }
                        else
                        {
                            servers.Add(Environment.MachineName + @"\" + instanceNames[i]);
                        }
                    }
                }
            }

            return servers;
        }
        
        /// <summary>
        /// SQL Server 2005 reports major version 9. Every guarded operation rejects any other
        /// version, older or newer.
        /// </summary>
        private bool IsSqlServer2005(Server server)
        {
            return server.Information.Version.Major == 9;
        }

        /// <summary>
        /// Compares serverName case-insensitively against the registry-derived names from
        /// GetLocalSqlServers. The loop does not stop early, but the result is the same: true if
        /// any entry matches.
        /// </summary>
        private bool IsLocalSQLServer(string serverName)
        {
            bool isLocal = false;

            List<string> localServers = GetLocalSqlServers();
            foreach (string localServer in localServers)
            {
                if (localServer.ToUpper() == serverName.ToUpper())
                {
                    isLocal = true;
                }
            }

            return isLocal;
        }

        /// <summary>
        /// Fills the caller's list with sorted names of non-system databases. The list is cleared
        /// first, so after a failure it holds either nothing or only the names added before the
        /// exception. Unlike the other operations, this one connects with the given string as is,
        /// without reducing it through GetServerConnectionString.
        /// </summary>
        public bool GetDatabases(string serverConnectionString, List<string> databases, out string errorMessage)
        {
            errorMessage = String.Empty;
            databases.Clear();
            bool success = false;

            try
            {
                ConnectionBuilder builder = new ConnectionBuilder(serverConnectionString);
                using (SqlConnection dbConn = new SqlConnection(serverConnectionString))
                {
                    Server server = new Server(new ServerConnection(dbConn));
                    // The localized message embeds both the server name and the connection error
                    // that CanConnectToServer returned through errorMessage, so the original cause
                    // is not lost. The same wording is repeated in the operations below.
                    if (!CanConnectToServer(server, out errorMessage))
                    {
                        errorMessage = Localization.Localizer.Localize("The specified server {0} is not accessible or cannot be found.  Please verify that the name is correct and that SQL Server is configured to allow remote connections\n\n{1}", server.Name, errorMessage);
                        return false;
                    }

                    if (!IsSqlServer2005(server))
                    {
                        errorMessage = Localization.Localizer.Localize("This operation can only be performed on a SQL Server 2005 database.  The server you are attached to is version {0}.", server.Information.VersionString);
                        return false;
                    }

                    // We only want to see non-system databases
                    server.SetDefaultInitFields(typeof(Database), new string[] { "IsSystemObject", "Name" });

                    // SetDefaultInitFields above makes SMO load IsSystemObject and Name with the
                    // first enumeration. Reading them here therefore does not start a separate
                    // query per database.
                    foreach (Database database in server.Databases)
                    {
                        if (!database.IsSystemObject)
                        {
                            databases.Add(database.Name);
                        }
                    }

                    databases.Sort();
                    success = true;
                }
            }
            catch (Exception ex)
            {
                // The message and the inner message are joined with no separator, and only one
                // level of inner exception is included. The later catch blocks in this class
                // repeat this pattern.
                EventManager.LogException(ex);
                errorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    errorMessage += ex.InnerException.Message;
                }
            }

            return success;
        }
        /// <summary>
        /// Writes a full, non-incremental backup of the database named in connectionString to one
        /// file. SQL Server resolves the file path on the server side, not in this process. The
        /// connection uses the server-level string from GetServerConnectionString, while the
        /// database name comes from a separate ConnectionBuilder parse.
        /// </summary>
        public bool BackupDatabase(string connectionString, string backupFilename, string backupPassword, out string errorMessage)
        {
            errorMessage = String.Empty;
            bool success = false;
            try
            {
                using (SqlConnection dbConn = new SqlConnection(ConnectionBuilder.GetServerConnectionString(connectionString)))
                {
                    Server server = new Server(new ServerConnection(dbConn));
                    if (!CanConnectToServer(server, out errorMessage))
                    {
                        errorMessage = Localization.Localizer.Localize("The specified server {0} is not accessible or cannot be found.  Please verify that the name is correct and that SQL Server is configured to allow remote connections\n\n{1}", server.Name, errorMessage);
                        return false;
                    }

                    if (!IsSqlServer2005(server))
                    {
                        errorMessage = Localization.Localizer.Localize("This operation can only be performed on a SQL Server 2005 database.  The server you are attached to is version {0}.", server.Information.VersionString);
                        return false;
                    }

                    ConnectionBuilder builder = new ConnectionBuilder(connectionString);

                    Backup backup = new Backup();
                    backup.Action = BackupActionType.Database;
                    backup.Database = builder.DatabaseName;
                    backup.BackupSetName = Localization.Localizer.Localize("{0} Backup", builder.DatabaseName);
                    backup.BackupSetDescription = Localization.Localizer.Localize("Full backup of {0} database", builder.DatabaseName);
                    backup.Incremental = false;
                    backup.Devices.AddDevice(backupFilename, DeviceType.File);
                    // An empty password gives an unprotected backup. A null password throws on
                    // Length and ends in the catch below with success false.
                    if (backupPassword.Length > 0)
                    {
                        backup.SetPassword(backupPassword);
                    }
                    // SqlBackup runs synchronously and throws on failure, so success is set only
                    // after it returns.
                    backup.SqlBackup(server);

                    success = true;
                }
            }
            catch (Exception ex)
            {
                EventManager.LogException(ex);
                errorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    errorMessage += ex.InnerException.Message;
                }
            }

            return success;
        }
        
        /// <summary>
        /// Restores the database named in connectionString from backupFilename and overwrites any
        /// database of that name. It runs the same connection and version guards as BackupDatabase,
        /// plus a CREATE ANY DATABASE permission check.
        /// </summary>
        public bool RestoreDatabase(string connectionString, string backupFilename, string backupPassword, out string errorMessage)
        {
            errorMessage = String.Empty;
            bool success = false;
            try
            {
                using (SqlConnection dbConn = new SqlConnection(ConnectionBuilder.GetServerConnectionString(connectionString)))
                {
                    Server server = new Server(new ServerConnection(dbConn));
                    if (!CanConnectToServer(server, out errorMessage))
                    {
                        errorMessage = Localization.Localizer.Localize("The specified server {0} is not accessible or cannot be found.  Please verify that the name is correct and that SQL Server is configured to allow remote connections\n\n{1}", server.Name, errorMessage);
                        return false;
                    }

                    if (!IsSqlServer2005(server))
                    {
                        errorMessage = Localization.Localizer.Localize("This operation can only be performed on a SQL Server 2005 database.  The server you are attached to is version {0}.", server.Information.VersionString);
                        return false;
                    }

                    if (!HasPermissionToCreateDatabase(server))
                    {
                        errorMessage = Localization.Localizer.Localize("This operation can only be performed by a user that is granted permission to create a database.  You do not have the 'CREATE ANY DATABASE' permission.  You may need to be an administrator on this machine.  ");
                        if (Machine.IsRunningVista())
                        {
                            errorMessage += Localization.Localizer.Localize("For Windows Vista users, you may also need to run in an elevated privilege.  You can exit the application, right-click on the EXE and select 'Run as Administrator'.");
                        }
                        return false;
                    }

                    ConnectionBuilder builder = new ConnectionBuilder(connectionString);

                    Restore restore = new Restore();
                    restore.Action = RestoreActionType.Database;
                    restore.Database = builder.DatabaseName;
                    // NoRecovery false brings the database online when the restore finishes.
                    // ReplaceDatabase lets the restore overwrite an existing database of the same
                    // name instead of failing.
                    restore.NoRecovery = false;
                    restore.ReplaceDatabase = true;
                    restore.Devices.AddDevice(backupFilename, DeviceType.File);
                    
                    // The header has one row per backup set in the file, and the Position of the
                    // last row listed becomes FileNumber. With sets at positions 1 to 3, the set
                    // at position 3 is restored. An empty header makes the index -1, which throws
                    // and ends in the catch.
                    DataTable backupTable = restore.ReadBackupHeader(server);
                    restore.FileNumber = Sql.ReadShortInt(backupTable.Rows[backupTable.Rows.Count-1], "Position");
                    
                    if (backupPassword.Length > 0)
                    {
                        restore.SetPassword(backupPassword);
                    }

                    // Relocation has to be configured before SqlRestore. If it fails, errorMessage
                    // carries its reason, SqlRestore is skipped and success stays false.
                    if (AddRelocationFiles(restore, server, builder.DatabaseName, out errorMessage))
                    {
                        restore.SqlRestore(server);
                        success = true;
                    }
                }
            }
            catch (Exception ex)
            {
                EventManager.LogException(ex);
                errorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    errorMessage += ex.InnerException.Message;
                }
            }

            return success;
        }
        /// <summary>
        /// Points the backup's logical files at the server's default data and log folders, named
        /// after the target database: restoring into "Sales" writes Sales.mdf and Sales.ldf. With
        /// several files of one type, the last one listed wins. A missing data or log entry is only
        /// traced by CheckNonEmpty.
        /// </summary>
        private bool AddRelocationFiles(Restore restore, Server server, string databaseName, out string errorMessage)
        {
            errorMessage = String.Empty;
            bool success = false;
            try
            {
                // ReadFileList returns the logical files of the selected backup set, with Type D
                // for data and L for log. Any other type falls through the switch and is ignored.
                DataTable fileList = restore.ReadFileList(server);
                string dataLogicalName = String.Empty;
                string logLogicalName = String.Empty;
                foreach (DataRow row in fileList.Rows)
                {
                    switch (Sql.ReadString(row, "Type"))
                    {
                        case "D": dataLogicalName = Sql.ReadString(row, "LogicalName"); break;
                        case "L": logLogicalName = Sql.ReadString(row, "LogicalName"); break;
                    }
                }

                ArgumentValidation.CheckNonEmpty(dataLogicalName, "dataLogicalName");
                ArgumentValidation.CheckNonEmpty(logLogicalName, "logLogicalName");

                // MasterDBPath and MasterDBLogPath are the folders of the master database's data
                // and log files, joined to the file name with a backslash. The restored files
                // therefore land beside master, whatever paths the backup recorded.
                restore.RelocateFiles.Add(new RelocateFile(dataLogicalName, server.Information.MasterDBPath + @"\" + databaseName + DATABASE_EXTENSION));
                restore.RelocateFiles.Add(new RelocateFile(logLogicalName, server.Information.MasterDBLogPath + @"\" + databaseName + LOGFILE_EXTENSION));
                success = true;
            }
            catch (Exception ex)
            {
                EventManager.LogException(ex);
                errorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    errorMessage += ex.InnerException.Message;
                }
            }
            return success;
        }

        /// <summary>
        /// Drops the database named in connectionString, but refuses when it is the database this
        /// application is using through Sql. Unlike the other operations, it runs no connection,
        /// version or permission check before KillDatabase.
        /// </summary>
        public bool DeleteDatabase(string connectionString, out string errorMessage)
        {
            errorMessage = String.Empty;
            bool success = false;
            try
            {
                ConnectionBuilder builder = new ConnectionBuilder(connectionString);
                // Both names are compared case-insensitively, so SERVER1 with Clinic matches
                // server1 with clinic. The refusal returns false with a message and throws
                // nothing.
                if (builder.ServerName.ToLower() == Sql.ServerName.ToLower() && builder.DatabaseName.ToLower() == Sql.DatabaseName.ToLower())
                {
                    errorMessage = Localization.Localizer.Localize("A database cannnot be deleted when it is currently being used.");
                }
                else
                {
                    using (SqlConnection dbConn = new SqlConnection(ConnectionBuilder.GetServerConnectionString(connectionString)))
                    {
                        Server server = new Server(new ServerConnection(dbConn));

                        // KillDatabase closes the connections using the database and then drops
                        // it, so other clients lose their sessions.
                        server.KillDatabase(builder.DatabaseName);

                        success = true;
                    }
                }
            }
            catch (Exception ex)
            {
                EventManager.LogException(ex);
                errorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    errorMessage += ex.InnerException.Message;
                }
            }

            return success;
        }

        /// <summary>
        /// Creates an empty database named in connectionString after four guards in order:
        /// reachable server, major version 9, CREATE ANY DATABASE permission, and no existing
        /// database of that name. The first guard that fails sets errorMessage and returns false.
        /// </summary>
        public bool CreateDatabase(string connectionString, out string errorMessage)
        {
            errorMessage = String.Empty;
            bool success = false;
            try
            {
                ConnectionBuilder builder = new ConnectionBuilder(connectionString);
                using (SqlConnection dbConn = new SqlConnection(ConnectionBuilder.GetServerConnectionString(connectionString)))
                {
                    Server server = new Server(new ServerConnection(dbConn));
                    if (!CanConnectToServer(server, out errorMessage))
                    {
                        errorMessage = Localization.Localizer.Localize("The specified server {0} is not accessible or cannot be found.  Please verify that the name is correct and that SQL Server is configured to allow remote connections.\n\n{1}", server.Name, errorMessage);
                        return false;
                    }

                    if (!IsSqlServer2005(server))
                    {
                        errorMessage = Localization.Localizer.Localize("This operation can only be performed on a SQL Server 2005 database.  The server you are attached to is version {0}.", server.Information.VersionString);
                        return false;
                    }

                    if (!HasPermissionToCreateDatabase(server))
                    {
                        errorMessage = Localization.Localizer.Localize("This operation can only be performed by a user that is granted permission to create a database.  You do not have the 'CREATE ANY DATABASE' permission on the server {0}.  You may need to be an administrator on the server.  ", server.Name);
                        if (Machine.IsRunningVista())
                        {
                            errorMessage += Localization.Localizer.Localize("For Windows Vista users, you may also need to run in an elevated privilege.  You can exit the application, right-click on the EXE and select 'Run as Administrator'.");
                        }
                        return false;
                    }

                    if (IsDatabaseAlreadyOnServer(server, builder.DatabaseName))
                    {
                        errorMessage = Localization.Localizer.Localize("The database {0} already exists on this SQL Server.  Please choose an alternate name.", builder.DatabaseName);
                        return false;
                    }

                    // Create uses the server's default file locations and sizes, with auto-shrink
                    // on and the full recovery model.
                    Database newDatabase = new Database(server, builder.DatabaseName);
                    newDatabase.DatabaseOptions.AutoShrink = true;
                    newDatabase.DatabaseOptions.RecoveryModel = RecoveryModel.Full;
                    newDatabase.Create();

                    success = true;
                }
            }
            catch (Exception ex)
            {
                EventManager.LogException(ex);
                errorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    errorMessage += ex.InnerException.Message;
                }
            }

            return success;
        }

        /// <summary>
        /// fn_my_permissions(NULL,'SERVER') lists the current login's effective server-level
        /// permissions, including those held through roles. Any returned row means CREATE ANY
        /// DATABASE is held. Sql.GetSingleTable reduces the returned DataSet to a table.
        /// </summary>
        private bool HasPermissionToCreateDatabase(Server server)
        {
            string sSql = "SELECT * from sys.fn_my_permissions(NULL,'SERVER') WHERE permission_name='CREATE ANY DATABASE'";
            DataTable resultTable = Sql.GetSingleTable(server.ConnectionContext.ExecuteWithResults(sSql));
            return resultTable.Rows.Count > 0;
        }

        private bool IsDatabaseAlreadyOnServer(Server server, string databaseName)
        {
            return server.Databases.Contains(databaseName);
        }

        /// <summary>
        /// Reading server.Information.Version forces SMO to open the connection and query the
        /// server, so the value itself is discarded. Any failure, such as an unknown host or a
        /// rejected login, is logged and returned as false with the exception text.
        /// </summary>
        private bool CanConnectToServer(Server server, out string errorMessage)
        {
            errorMessage = String.Empty;
            bool success = false;

            try
            {
                int versionMajor = server.Information.Version.Major;

                success = true;
            }
            catch (Exception ex)
            {
                EventManager.LogException(ex);
                errorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    errorMessage += ex.InnerException.Message;
                }
            }

            return success;
        }
    }
}
