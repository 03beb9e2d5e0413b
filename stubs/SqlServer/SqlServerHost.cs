// Stand-in for a SQL Server 2005 installation (its servers, instances and database files) over
// SQLite; see README.md beside this file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    /// <summary>
    /// Where the stand-in keeps its servers: a root folder (TALLETRA_SQLSERVER_ROOT, else a folder
    /// under the temp folder) holding ROOT/MACHINE/INSTANCE folders, one per SQL Server instance
    /// ("MACHINE" alone is instance MSSQLSERVER), and in each one SQLite file DATABASE.mdf per
    /// database.
    /// </summary>
    internal static class SqlServerHost
    {
        public const string DefaultInstance = "MSSQLSERVER";
        public const string DatabaseExtension = ".mdf";

        /// <summary>
        /// The text form every datetime value takes in the files, so stored values, parameters
        /// and getdate() compare as text in time order.
        /// </summary>
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        public static readonly string[] SystemDatabases = { "master", "tempdb", "model", "msdb" };

        private static string registeredInstances;

        static SqlServerHost()
        {
            TSqlFunctions.Register();
        }

        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("TALLETRA_SQLSERVER_ROOT");
                return string.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), "talletra-sqlserver") : root;
            }
        }

        /// <summary>
        /// "NAME\INSTANCE" is ROOT/NAME/INSTANCE, "NAME" is ROOT/NAME/MSSQLSERVER, both upper case;
        /// ".", "(local)" and "localhost" name this machine.
        /// </summary>
        public static string ServerFolder(string dataSource)
        {
            string host = (dataSource ?? string.Empty).Trim();
            string instance = DefaultInstance;
            int slash = host.IndexOf('\\');
            if (slash >= 0)
            {
                instance = host.Substring(slash + 1);
                host = host.Substring(0, slash);
            }
            if (host.Length == 0 || host == "." || host.ToLowerInvariant() == "(local)" || host.ToLowerInvariant() == "localhost")
                host = Environment.MachineName;
            return Path.Combine(Path.Combine(Root, host.ToUpperInvariant()), instance.ToUpperInvariant());
        }

        public static string DatabaseFile(string serverFolder, string database)
        {
            return Path.Combine(serverFolder, database + DatabaseExtension);
        }

        /// <summary>
        /// The user databases of a server: its .mdf files.
        /// </summary>
        public static List<string> UserDatabases(string serverFolder)
        {
            List<string> names = new List<string>();
            foreach (string file in Directory.GetFiles(serverFolder, "*" + DatabaseExtension))
                names.Add(Path.GetFileNameWithoutExtension(file));
            names.Sort(StringComparer.OrdinalIgnoreCase);
            return names;
        }

        /// <summary>
        /// Writes the instance folders of this machine to the registry value SQL Server's setup
        /// keeps (HKLM\SOFTWARE\Microsoft\Microsoft SQL Server, InstalledInstances), when they
        /// changed since the last call.
        /// </summary>
        public static void RegisterLocalInstances()
        {
            string machineFolder = Path.Combine(Root, Environment.MachineName.ToUpperInvariant());
            List<string> instances = new List<string>();
            if (Directory.Exists(machineFolder))
                foreach (string folder in Directory.GetDirectories(machineFolder))
                    instances.Add(Path.GetFileName(folder));
            instances.Sort(StringComparer.Ordinal);

            string joined = string.Join("\n", instances.ToArray());
            if (joined == registeredInstances)
                return;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server"))
                    key.SetValue("InstalledInstances", instances.ToArray(), RegistryValueKind.MultiString);
                registeredInstances = joined;
            }
            catch (Exception ex)
            {
                if (!(ex is UnauthorizedAccessException || ex is IOException || ex is System.Security.SecurityException))
                    throw;
            }
        }

        /// <summary>
        /// Lets go of every SQLite handle this process may still hold, so a database file can be
        /// dropped or replaced.
        /// </summary>
        public static void ReleaseFiles()
        {
            SqliteConnection.ClearAllPools();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Removes a database file with the journal files SQLite may have left beside it.
        /// </summary>
        public static void DeleteDatabaseFiles(string file)
        {
            ReleaseFiles();
            foreach (string suffix in new string[] { "-journal", "-wal", "-shm", "" })
                if (File.Exists(file + suffix))
                    File.Delete(file + suffix);
        }

        public static string FormatDate(DateTime value)
        {
            return value.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Turns an error of SQLite into the SqlException SQL Server would raise, numbered as SQL
        /// Server numbers it.
        /// </summary>
        public static SqlException Error(SqliteException ex)
        {
            string[] lines = ex.Message.Trim().Split('\n');
            string message = lines[lines.Length - 1].Trim();
            int number = 50000;
            if (message.Contains("no such table"))
                number = 208;
            else if (message.Contains("no such column"))
                number = 207;
            else if (message.Contains("UNIQUE constraint") || message.Contains("not unique") || message.Contains("must be unique"))
                number = 2627;
            else if (message.Contains("NOT NULL constraint") || message.Contains("may not be NULL"))
                number = 515;
            else if (message.Contains("FOREIGN KEY constraint"))
                number = 547;
            else if (message.Contains("already exists"))
                number = 2714;
            else if (message.Contains("syntax error"))
                number = 102;
            else if (message.Contains("locked") || message.Contains("busy"))
                number = 1222;
            return new SqlException(message, number, ex);
        }
    }
}
