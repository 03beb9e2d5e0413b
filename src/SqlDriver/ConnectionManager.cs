/*
 * Opens SQL Server connections from a stored connection string and runs commands against them,
 * turning each SqlException into a log entry plus an event instead of a thrown error.
 * SetConnectionString must be called before GetConnection or GetAsyncConnection, because both read
 * the connectionString field. A failed open still returns the unopened connection. A failed
 * command returns an empty DataSet, false, or an AsyncManager with no result. TestConnection is
 * separate: it uses its own string with pooling turned off, lists the tables, and then calls
 * ReleaseConnection. Subscribers to ExecuteFailed receive the message and SQL error number, and
 * the Action defaults to Ignore.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Management;
using Microsoft.Win32;
using TORSATRA.Framework;

namespace TORSATRA.SqlDriver
{
	/// <summary>
	///	<para>Responsibilities of the ConnectionManager are to return a connection that the application
	/// can use, and to execute commands against it.</para>
	///
	///	<para>When opening a connection or executing a command fails, the failure is logged and reported through
	/// the ConnectionFailed and ExecuteFailed events rather than being thrown to the caller.</para>
	/// </summary>
	internal class ConnectionManager
	{
		/// <summary>
		/// Starts empty, so GetConnection called before SetConnectionString uses an empty string.
		/// </summary>
		private string		connectionString		=	string.Empty;

		public delegate void				ConnectionFailedHandler(object sender, ConnectionFailedEventArgs e);
		/// <summary>
		/// Raised only for a SqlException thrown while opening; an InvalidOperationException from
		/// GetConnection is logged but not raised here.
		/// </summary>
		public event	ConnectionFailedHandler		ConnectionFailed;

        public delegate void				ExecuteFailedHandler(object sender, ExecuteFailedEventArgs e);
		/// <summary>
		/// Raised by ExecuteDataSet, ExecuteDataSetAsync, Execute and ExecuteInsert whenever they
		/// catch a SqlException.
		/// </summary>
		public event	ExecuteFailedHandler		ExecuteFailed;

		/// <summary>
		/// Holds the arguments of the most recent connection failure and is never reset, so after a
		/// later successful open it still describes the old failure.
		/// </summary>
		private ConnectionFailedEventArgs			lastConnectionFailedEventArgs;
		public ConnectionFailedEventArgs			LastConnectionFailedEventArgs {get{return lastConnectionFailedEventArgs;}}

		#region Constructor

		public ConnectionManager()
		{
		}

		#endregion

		/// <summary>
		/// Affects only connections created after this call.
		/// </summary>
		public void SetConnectionString(
			string				connectionString	)
		{
			this.connectionString	=	connectionString;
		}

		public string GetConnectionString()
		{
			return connectionString;
		}

		/// <summary>
		/// Returns the wrapper whether or not Open succeeded, so the caller must check its state.
		/// An InvalidOperationException is only logged: it raises no event and leaves
		/// LastConnectionFailedEventArgs unchanged. Other exception types propagate to the caller.
		/// </summary>
		public ConnectionWrapper GetConnection()
		{
			ConnectionWrapper	connection	=	new ConnectionWrapper(connectionString);

			try
			{
				connection.Open();
			}
			catch (SqlException ee)
			{
                RaiseConnectionFailedEvent(ee);
			}
            catch (InvalidOperationException eee)
            {
				EventManager.LogException(eee);
            }

			return connection;
		}

        /// <summary>
        /// Opens a bare SqlConnection for asynchronous commands, and the caller owns it and must
        /// dispose it. Unlike GetConnection, an InvalidOperationException is not caught here.
        /// </summary>
        public SqlConnection GetAsyncConnection()
        {
            SqlConnection   conn    =   new SqlConnection();
            conn.ConnectionString   =   connectionString;

            try
            {
                conn.Open();
            }
            catch (SqlException ee)
            {
                RaiseConnectionFailedEvent(ee);
            }
            return conn;
        }

        /// <summary>
        /// This method attempts to estabilish a connection with the provided connectionString.
        /// </summary>
        /// <param name="connectionString">The connectionString to validate.</param>
        /// <param name="expectedTableName">The name of a table expected in the Database.</param>
        /// <param name="tableCount">The number of available tables found.</param>
        /// <param name="tableFound">Whether the expectedTableName was found in the Database's table list.</param>
        /// <param name="errorMessage">If errors are encountered an explanation is returned to the caller.</param>
        /// <returns>Whether a successful connection was estabilish.</returns>
        public bool TestConnection(string connectionString, string expectedTableName, out int tableCount, out bool tableFound, out string errorMessage)
        {
            // The out values are set up front so that every failure path returns 0, false and
            // either an empty string or the exception message.
            errorMessage    =   string.Empty;
            tableCount      =   0;
            tableFound      =   false;
            bool    success =   false;

            // The connectionString parameter shadows the field, so rebuilding it with Pooling set
            // to false changes only this test and leaves the manager's stored string untouched.
            ConnectionBuilder	connectionBuilder   =	new ConnectionBuilder(connectionString);
			connectionBuilder.Pooling		        =	false;
			connectionString				        =	connectionBuilder.ConnectionString;

            using (ConnectionWrapper connection = new ConnectionWrapper(connectionString))
            {
                try
                {
                    connection.Open();
                    // sys.Tables is the SQL Server catalog view that lists user tables, with one
                    // row per table.
                    CommandWrapper cw   =   new CommandWrapper("SELECT * FROM sys.Tables", connection);
                    // A SqlException during the fill is handled inside ExecuteDataSet, which
                    // raises ExecuteFailed, rather than by the catch below.
                    DataTable      dt   =   Sql.GetSingleTable(ExecuteDataSet(cw));
                    tableCount          =	dt.Rows.Count;
                    // The match ignores case because both sides are lowercased, so "SalesTaxGroup"
                    // matches "salestaxgroup". A null expectedTableName throws here and ends up in
                    // errorMessage.
                    foreach (DataRow row in dt.Rows)
                        if (Sql.ReadString(row, "name").ToLower() == expectedTableName.ToLower())
                            tableFound	=	true;
                    // Success means the open and the query completed; it does not depend on
                    // tableFound.
                    success =   true;
                }
                catch (Exception ee)
                {
				    errorMessage    =   ee.Message;
                    EventManager.LogException(ee);
                }
            }
            // Runs after the using block has disposed the connection, and runs on failure as well
            // as on success.
            ReleaseConnection();
            return  success;
        }

        public void ReleaseConnection()
        {
            ConnectionWrapper.ReleaseConnection();
        }

        private void RaiseConnectionFailedEvent(SqlException e)
        {
            // The arguments are stored before subscribers are notified, so
            // LastConnectionFailedEventArgs is set even when nobody subscribes.
            ConnectionFailedEventArgs   args    =   new ConnectionFailedEventArgs(e.Message);
            EventManager.LogException(e);
            lastConnectionFailedEventArgs   =   args;
            if (ConnectionFailed != null)
                ConnectionFailed(this, args);
        }

        /// <summary>
        /// Fills through the command's own connection. On a SqlException it returns whatever was
        /// filled, which may be an empty DataSet. Any other exception propagates before da.Dispose
        /// runs.
        /// </summary>
        public DataSet ExecuteDataSet(CommandWrapper commandWrapper)
        {
            DataSet	ds  =   new DataSet();
            SqlDataAdapter  da  =   new SqlDataAdapter(commandWrapper.Command);
            try
            {
                da.Fill(ds);
            }
            catch (SqlException ee)
            {
                RaiseExecuteFailedEvent(ee);
            }
            da.Dispose();
			return ds;
        }

        public AsyncManager ExecuteDataSetAsync(CommandWrapper commandWrapper)
        {
            try
            {
                // The delay is prepended to the caller's command text itself, so passing the same
                // wrapper again stacks another WAITFOR in front.
                commandWrapper.Command.CommandText  =   "WAITFOR DELAY '00:00:00:50' " + commandWrapper.Command.CommandText;
                // BeginExecuteReader needs an open connection, such as one from
                // GetAsyncConnection.
                IAsyncResult    result              =   commandWrapper.Command.BeginExecuteReader(CommandBehavior.SingleResult);
                return    new    AsyncManager(commandWrapper.Command, result);
            }
            catch (SqlException ee)
            {
                RaiseExecuteFailedEvent(ee);
            }
            // Reached only after a caught SqlException, and hands AsyncManager a null
            // IAsyncResult.
            return  new AsyncManager(commandWrapper.Command, null);
        }

        public bool Execute (CommandWrapper commandWrapper, out int rowsAffected)
        {
            // ExecuteNonQuery returns -1 for statements that affect no counted rows and never
            // returns -2. So success is true whenever the call returns: an UPDATE matching no rows
            // gives 0 and still counts as success.
            rowsAffected    =   -2;
            bool success    =   false;

            try
			{
				rowsAffected	=	commandWrapper.Command.ExecuteNonQuery();
                success =   (rowsAffected != -2);
            }
            catch (SqlException ee)
            {
                RaiseExecuteFailedEvent(ee);
            }
            return success;
        }

        public bool ExecuteInsert(CommandWrapper commandWrapper, out int newID)
        {
            bool    success =   false;
            newID           =   0;

            try
            {
                object  scalar  =   commandWrapper.Command.ExecuteScalar();
                newID   =   (scalar == DBNull.Value) ? 0 : Convert.ToInt32(scalar);
                success =   (newID != 0);
            }
            catch (SqlException ee)
            {
                RaiseExecuteFailedEvent(ee);
            }

            return success;
        }

        /// <summary>
        /// Logs first, then lets handlers set Action, starting from Ignore, and returns whatever
        /// Action they chose.
        /// </summary>
        private ExecuteFailedEventArgs.ExecuteAction RaiseExecuteFailedEvent(SqlException e)
        {
            EventManager.LogException(e);
            ExecuteFailedEventArgs  args    =   new ExecuteFailedEventArgs(e.Message, e.Number);
            if (ExecuteFailed != null)
                ExecuteFailed(this, args);
            return  args.Action;
        }
    }

	[Serializable()]
	public class ConnectionFailedEventArgs : EventArgs
	{
		public  string   Message =   string.Empty;

		public ConnectionFailedEventArgs(string message)
		{
			Message =   message;
		}
	}

	[Serializable()]
	public class ExecuteFailedEventArgs : EventArgs
	{
		/// <summary>
		/// The choices a handler can set on Action.
		/// </summary>
		public enum     ExecuteAction   {Abort, Retry, Ignore};

        public  int             SqlErrorNumber;
		public  string          Message     =   string.Empty;
        public  ExecuteAction   Action      =   ExecuteAction.Ignore;

        public ExecuteFailedEventArgs(string message, int sqlErrorNumber)
        {
            Message         =   message;
            SqlErrorNumber  =   sqlErrorNumber;
            Action          =   ExecuteAction.Ignore;
        }
    }
}
