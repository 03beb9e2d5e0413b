using System;
using System.Data;
using System.Data.SqlClient;

namespace TORSATRA.SqlDriver
{
    /// <summary>
    /// Wrapper class for SqlConnection. Wrappers opened on one thread with the same connection
    /// string share one open connection, so nested using blocks (and a TransactionWrapper around
    /// them) run their work on it; the connection closes when the last wrapper sharing it is
    /// disposed, or when ReleaseConnection is called.
    /// </summary>
    public class ConnectionWrapper : IDisposable
    {
        [ThreadStatic]
        private static SqlConnection sharedConnection;

        [ThreadStatic]
        private static int sharedCount;

        private readonly string connectionString;
        private SqlConnection connection;
        private bool isShared;

        public ConnectionWrapper(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// The connection this wrapper works on; null until Open has been called.
        /// </summary>
        public SqlConnection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Joins the thread's open connection when it has the same connection string; otherwise
        /// opens a new one, which becomes the shared one when none is open.
        /// </summary>
        public void Open()
        {
            if (connection != null)
                return;

            if (sharedConnection != null && sharedConnection.State == ConnectionState.Open && sharedConnection.ConnectionString == connectionString)
            {
                connection = sharedConnection;
                isShared = true;
                sharedCount++;
                return;
            }

            connection = new SqlConnection(connectionString);
            connection.Open();
            if (sharedCount <= 0)
            {
                sharedConnection = connection;
                sharedCount = 1;
                isShared = true;
            }
        }

        public void Dispose()
        {
            if (connection == null)
                return;

            if (isShared)
            {
                if (--sharedCount <= 0)
                    ReleaseConnection();
            }
            else
            {
                connection.Dispose();
            }
            connection = null;
        }

        /// <summary>
        /// Closes the connection shared on this thread, whoever still holds it.
        /// </summary>
        public static void ReleaseConnection()
        {
            if (sharedConnection != null)
            {
                sharedConnection.Dispose();
                sharedConnection = null;
            }
            sharedCount = 0;
        }
    }
}
