// Stand-in for SQL Server 2005's management objects (SMO: Microsoft.SqlServer.Management.Common
// and .Smo) over the stand-in's server folders and SQLite files; see README.md beside this file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Mono.Data.Sqlite;
using Microsoft.SqlServer.Management.Smo;

namespace Microsoft.SqlServer.Management.Common
{
    /// <summary>
    /// The connection SMO works through; it opens the given SqlConnection when first needed and
    /// leaves closing it to its owner.
    /// </summary>
    public sealed class ServerConnection
    {
        private readonly SqlConnection connection;

        public ServerConnection(SqlConnection sqlConnection)
        {
            this.connection = sqlConnection;
        }

        internal SqlConnection SqlConnectionObject
        {
            get { return connection; }
        }

        public DataSet ExecuteWithResults(string sqlCommand)
        {
            Connect();
            DataSet dataSet = new DataSet();
            using (SqlCommand command = new SqlCommand(sqlCommand, connection))
            using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                adapter.Fill(dataSet);
            return dataSet;
        }

        internal void Connect()
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();
        }
    }
}

namespace Microsoft.SqlServer.Management.Smo
{
    using Microsoft.SqlServer.Management.Common;

    public enum RecoveryModel
    {
        Full = 1,
    }

    /// <summary>
    /// A server (one instance folder). Every member that needs the server connects first, so an
    /// unreachable server throws its SqlException there.
    /// </summary>
    public sealed class Server
    {
        private readonly ServerConnection connectionContext;

        public Server(ServerConnection serverConnection)
        {
            this.connectionContext = serverConnection;
        }

        public ServerConnection ConnectionContext
        {
            get { return connectionContext; }
        }

        public string Name
        {
            get { return connectionContext.SqlConnectionObject.DataSource; }
        }

        public ServerInformation Information
        {
            get { return new ServerInformation(Folder); }
        }

        /// <summary>
        /// The system databases, then one user database per database file.
        /// </summary>
        public DatabaseCollection Databases
        {
            get
            {
                List<Database> databases = new List<Database>();
                foreach (string name in SqlServerHost.SystemDatabases)
                    databases.Add(new Database(this, name, true));
                foreach (string name in SqlServerHost.UserDatabases(Folder))
                    databases.Add(new Database(this, name, false));
                return new DatabaseCollection(databases);
            }
        }

        /// <summary>
        /// Every property is read at once here, so there is nothing to choose.
        /// </summary>
        public void SetDefaultInitFields(Type typeObject, string[] fields)
        {
        }

        public void KillDatabase(string database)
        {
            string file = SqlServerHost.DatabaseFile(Folder, database);
            if (!File.Exists(file))
                throw new SqlException(string.Format("Cannot drop the database '{0}', because it does not exist or you do not have permission.", database), 3701, null);
            SqlServerHost.DeleteDatabaseFiles(file);
        }

        /// <summary>
        /// The server's folder, once connected.
        /// </summary>
        internal string Folder
        {
            get
            {
                connectionContext.Connect();
                return connectionContext.SqlConnectionObject.ServerFolder;
            }
        }
    }

    /// <summary>
    /// The facts of a SQL Server 2005 (version 9) instance; its data and log files live in its
    /// folder.
    /// </summary>
    public sealed class ServerInformation
    {
        internal const string Version9String = "9.00.5000.00";

        private readonly string folder;

        internal ServerInformation(string folder)
        {
            this.folder = folder;
        }

        public Version Version
        {
            get { return new Version(9, 0, 5000, 0); }
        }

        public string VersionString
        {
            get { return Version9String; }
        }

        public string MasterDBPath
        {
            get { return folder; }
        }

        public string MasterDBLogPath
        {
            get { return folder; }
        }
    }

    public sealed class DatabaseCollection : IEnumerable
    {
        private readonly List<Database> databases;

        internal DatabaseCollection(List<Database> databases)
        {
            this.databases = databases;
        }

        public bool Contains(string name)
        {
            foreach (Database database in databases)
                if (string.Equals(database.Name, name, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        public IEnumerator GetEnumerator()
        {
            return databases.GetEnumerator();
        }
    }

    public sealed class DatabaseOptions
    {
        public bool AutoShrink { get; set; }

        public RecoveryModel RecoveryModel { get; set; }
    }

    /// <summary>
    /// A database: one SQLite file NAME.mdf in the server's folder.
    /// </summary>
    public sealed class Database
    {
        private readonly Server parent;
        private readonly string name;
        private readonly bool isSystemObject;
        private readonly DatabaseOptions databaseOptions = new DatabaseOptions();

        public Database(Server server, string name) : this(server, name, false)
        {
        }

        internal Database(Server server, string name, bool isSystemObject)
        {
            this.parent = server;
            this.name = name;
            this.isSystemObject = isSystemObject;
        }

        public string Name
        {
            get { return name; }
        }

        public bool IsSystemObject
        {
            get { return isSystemObject; }
        }

        public DatabaseOptions DatabaseOptions
        {
            get { return databaseOptions; }
        }

        /// <summary>
        /// Creates the empty database file; AutoShrink becomes SQLite's full auto-vacuum.
        /// </summary>
        public void Create()
        {
            if (parent.Databases.Contains(name))
                throw new SqlException(string.Format("Database '{0}' already exists. Choose a different database name.", name), 1801, null);
            using (SqliteConnection connection = SqlConnection.OpenFile(SqlServerHost.DatabaseFile(parent.Folder, name)))
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = (databaseOptions.AutoShrink ? "PRAGMA auto_vacuum = FULL; " : string.Empty) + "VACUUM";
                command.ExecuteNonQuery();
            }
        }
    }
}
