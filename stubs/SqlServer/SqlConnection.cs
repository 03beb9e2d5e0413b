// Stand-in for SQL Server 2005's client (System.Data.SqlClient) over SQLite: a connection to a
// server folder or one database file in it; see README.md beside this file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Transactions;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    /// <summary>
    /// Data Source names the server folder (SqlServerHost.ServerFolder), Initial Catalog the
    /// database file in it; an empty catalog connects to the server itself (master), which holds
    /// no file. Opened inside a TransactionScope, the connection works in that transaction.
    /// </summary>
    public sealed class SqlConnection : IDisposable
    {
        private string connectionString = string.Empty;
        private SqliteConnection inner;
        private TransactionEnlistment enlistment;

        public SqlConnection()
        {
        }

        public SqlConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public string ConnectionString
        {
            get { return connectionString; }
            // Nothing checks State here: SqlClient throws InvalidOperationException when
            // ConnectionString is set on an open connection, while this stub takes the new string
            // and keeps the already open file in use until Close.
            set { connectionString = value ?? string.Empty; }
        }

        public ConnectionState State
        {
            get { return inner != null ? ConnectionState.Open : ConnectionState.Closed; }
        }

        /// <summary>
        /// Internal here, as is Database below, while SqlClient's SqlConnection exposes DataSource
        /// and Database publicly; both are parsed afresh from the current connection string on each
        /// read.
        /// </summary>
        internal string DataSource
        {
            get { return new SqlConnectionStringBuilder(connectionString).DataSource; }
        }

        internal string Database
        {
            get { return new SqlConnectionStringBuilder(connectionString).InitialCatalog; }
        }

        internal string ServerFolder
        {
            get { return SqlServerHost.ServerFolder(DataSource); }
        }

        internal SqliteConnection Inner
        {
            get { return inner; }
        }

        internal SqliteTransaction InnerTransaction
        {
            get { return enlistment != null ? enlistment.Transaction : null; }
        }

        public void Open()
        {
            if (inner != null)
                throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");

            string folder = ServerFolder;
            if (!Directory.Exists(folder))
                throw new SqlException(string.Format(
                    "A network-related or instance-specific error occurred while establishing a connection to SQL Server. " +
                    "The server was not found or was not accessible. (provider: SQL Network Interfaces, error: 26 - Error Locating Server/Instance Specified: {0})",
                    DataSource), 53, null);

            string database = Database;
            if (database.Length == 0)
            {
                inner = OpenMaster(folder);
                return;
            }

            string file = SqlServerHost.DatabaseFile(folder, database);
            if (!File.Exists(file))
                throw new SqlException(string.Format("Cannot open database \"{0}\" requested by the login. The login failed.", database), 4060, null);

            // Any ambient transaction is joined whatever the connection string says, whereas
            // SqlClient skips enlisting when the string holds Enlist=false.
            if (Transaction.Current != null)
            {
                enlistment = TransactionEnlistment.Join(Transaction.Current, file);
                inner = enlistment.Connection;
            }
            else
                inner = OpenFile(file);
        }

        internal static SqliteConnection OpenFile(string file)
        {
            SqliteConnection connection = new SqliteConnection("Data Source=" + file + ";Enlist=N");
            try
            {
                connection.Open();
            }
            catch (SqliteException ex)
            {
                connection.Dispose();
                throw SqlServerHost.Error(ex);
            }
            return connection;
        }

        /// <summary>
        /// The server level: a private in-memory catalog holding the server permissions of the
        /// stand-in's login, which may create databases when this process can write the server's
        /// folder.
        /// </summary>
        private static SqliteConnection OpenMaster(string folder)
        {
            SqliteConnection connection = new SqliteConnection("Data Source=:memory:;Enlist=N");
            connection.Open();
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText =
                    "CREATE TEMP TABLE fn_my_permissions_server (entity_name nvarchar, subentity_name nvarchar, permission_name nvarchar);" +
                    "INSERT INTO fn_my_permissions_server VALUES ('server', '', 'CONNECT SQL');" +
                    (CanWrite(folder) ? "INSERT INTO fn_my_permissions_server VALUES ('server', '', 'CREATE ANY DATABASE');" : "") +
                    "INSERT INTO fn_my_permissions_server VALUES ('server', '', 'VIEW ANY DATABASE')";
                command.ExecuteNonQuery();
            }
            return connection;
        }

        private static bool CanWrite(string folder)
        {
            string probe = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".tmp");
            try
            {
                File.WriteAllBytes(probe, new byte[0]);
                File.Delete(probe);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        public void Close()
        {
            if (enlistment != null)
                enlistment.Leave();
            else if (inner != null)
                inner.Dispose();
            enlistment = null;
            inner = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>
    /// One SQLite connection and transaction per System.Transactions transaction and database
    /// file, shared by the SqlConnections opened in it: the scope's Complete commits it,
    /// disposing the scope without Complete rolls it back. The SQLite connection closes when the
    /// transaction has ended and no SqlConnection uses it any more.
    /// </summary>
    internal sealed class TransactionEnlistment : IEnlistmentNotification
    {
        private static readonly Dictionary<string, TransactionEnlistment> active = new Dictionary<string, TransactionEnlistment>();

        private readonly string key;
        private int users;

        public readonly SqliteConnection Connection;
        public SqliteTransaction Transaction;

        private TransactionEnlistment(string key, SqliteConnection connection)
        {
            this.key = key;
            this.Connection = connection;
            this.Transaction = connection.BeginTransaction();
        }

        public static TransactionEnlistment Join(System.Transactions.Transaction transaction, string file)
        {
            string key = transaction.TransactionInformation.LocalIdentifier + "|" + Path.GetFullPath(file);
            TransactionEnlistment enlistment;
            lock (active)
            {
                if (!active.TryGetValue(key, out enlistment))
                {
                    enlistment = new TransactionEnlistment(key, SqlConnection.OpenFile(file));
                    transaction.EnlistVolatile(enlistment, EnlistmentOptions.None);
                    active.Add(key, enlistment);
                }
                enlistment.users++;
            }
            return enlistment;
        }

        public void Leave()
        {
            lock (active)
            {
                if (--users == 0 && Transaction == null)
                    Connection.Dispose();
            }
        }

        private void End(bool commit)
        {
            lock (active)
            {
                if (Transaction == null)
                    return;
                active.Remove(key);
                try
                {
                    if (commit)
                        Transaction.Commit();
                    else
                    {
                        Dictionary<string, long> counters = ReadIdentityCounters();
                        Transaction.Rollback();
                        KeepIdentityCounters(counters);
                    }
                }
                finally
                {
                    Transaction = null;
                    if (users == 0)
                        Connection.Dispose();
                }
            }
        }

        private const string CountersTableExistsQuery = "SELECT name FROM sqlite_master WHERE name = 'sqlite_sequence'";

        /// <summary>
        /// The AUTOINCREMENT counters that stand for IDENTITY roll back with the transaction, but
        /// SQL Server never hands out an identity value twice: after a rollback each counter is
        /// put back to the highest value the transaction handed out.
        /// </summary>
        private Dictionary<string, long> ReadIdentityCounters()
        {
            Dictionary<string, long> counters = new Dictionary<string, long>();
            using (SqliteCommand command = Connection.CreateCommand())
            {
                command.CommandText = CountersTableExistsQuery;
                if (command.ExecuteScalar() == null)
                    return counters;
                command.CommandText = "SELECT name, seq FROM sqlite_sequence";
                using (SqliteDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                        counters[reader.GetString(0)] = Convert.ToInt64(reader[1]);
            }
            return counters;
        }

        private void KeepIdentityCounters(Dictionary<string, long> counters)
        {
            using (SqliteCommand command = Connection.CreateCommand())
            {
                command.CommandText = CountersTableExistsQuery;
                if (command.ExecuteScalar() == null)
                    return;
                command.CommandText =
                    "UPDATE sqlite_sequence SET seq = @seq WHERE name = @name AND seq < @seq;" +
                    "INSERT INTO sqlite_sequence (name, seq) SELECT @name, @seq " +
                    "WHERE NOT EXISTS (SELECT 1 FROM sqlite_sequence WHERE name = @name) AND EXISTS (SELECT 1 FROM sqlite_master WHERE name = @name)";
                foreach (KeyValuePair<string, long> counter in counters)
                {
                    command.Parameters.Clear();
                    command.Parameters.AddWithValue("@name", counter.Key);
                    command.Parameters.AddWithValue("@seq", counter.Value);
                    command.ExecuteNonQuery();
                }
            }
        }

        public void Prepare(PreparingEnlistment preparingEnlistment)
        {
            try
            {
                // The SQLite transaction already commits in the prepare phase, so if another
                // participant then forces a rollback, End finds Transaction null and these changes
                // stay; SQL Server commits its part only after all participants have prepared.
                End(true);
                preparingEnlistment.Prepared();
            }
            catch (SqliteException ex)
            {
                preparingEnlistment.ForceRollback(SqlServerHost.Error(ex));
            }
        }

        public void Commit(Enlistment enlistment)
        {
            enlistment.Done();
        }

        public void Rollback(Enlistment enlistment)
        {
            End(false);
            enlistment.Done();
        }

        public void InDoubt(Enlistment enlistment)
        {
            End(false);
            enlistment.Done();
        }
    }
}
