// Stand-in for SQL Server 2005's client (System.Data.SqlClient) over SQLite: T-SQL commands and
// their parameters; see README.md beside this file.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    /// <summary>
    /// Runs its T-SQL, rewritten by TSqlTranslator, on the connection's SQLite file (in the
    /// connection's transaction, if any). SQLite's errors surface as SqlException.
    /// </summary>
    public sealed class SqlCommand : IDisposable
    {
        private readonly SqlParameterCollection parameters = new SqlParameterCollection();

        public SqlCommand(string cmdText, SqlConnection connection)
        {
            CommandText = cmdText;
            CommandTimeout = 30;
            Connection = connection;
        }

        public string CommandText { get; set; }

        public int CommandTimeout { get; set; }

        public SqlConnection Connection { get; set; }

        public SqlParameterCollection Parameters
        {
            get { return parameters; }
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = Prepare("ExecuteNonQuery"))
            {
                try
                {
                    return command.ExecuteNonQuery();
                }
                catch (SqliteException ex)
                {
                    throw SqlServerHost.Error(ex);
                }
            }
        }

        public object ExecuteScalar()
        {
            using (SqliteCommand command = Prepare("ExecuteScalar"))
            {
                try
                {
                    return command.ExecuteScalar();
                }
                catch (SqliteException ex)
                {
                    throw SqlServerHost.Error(ex);
                }
            }
        }

        /// <summary>
        /// Internal here, while SqlClient's ExecuteReader overloads are public, so code outside
        /// this assembly can reach a reader only through BeginExecuteReader and EndExecuteReader.
        /// </summary>
        internal SqlDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        internal SqlDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqliteCommand command = Prepare("ExecuteReader");
            try
            {
                return new SqlDataReader(command, command.ExecuteReader(behavior));
            }
            catch (SqliteException ex)
            {
                command.Dispose();
                throw SqlServerHost.Error(ex);
            }
        }

        /// <summary>
        /// Starts the command on a worker thread; the returned IAsyncResult completes when its
        /// first rows are ready.
        /// </summary>
        public IAsyncResult BeginExecuteReader(CommandBehavior behavior)
        {
            Prepare("BeginExecuteReader").Dispose();
            return Task.Factory.StartNew(() => ExecuteReader(behavior), CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        public SqlDataReader EndExecuteReader(IAsyncResult asyncResult)
        {
            try
            {
                return ((Task<SqlDataReader>)asyncResult).Result;
            }
            catch (AggregateException ex)
            {
                throw ex.InnerException;
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The SQLite command for CommandText and Parameters (a query of no rows when the text holds
        /// no statement); a WAITFOR DELAY in the text is waited out here.
        /// </summary>
        private SqliteCommand Prepare(string method)
        {
            if (Connection == null || Connection.State != ConnectionState.Open)
                throw new InvalidOperationException(method + " requires an open and available Connection. The connection's current state is closed.");

            int delay;
            string sql = TSqlTranslator.Translate(CommandText, out delay);
            if (sql.Length == 0)
                sql = "SELECT NULL WHERE 0";
            // The delay is slept out in full on the calling thread whatever CommandTimeout says,
            // whereas SqlClient gives up with a timeout SqlException once the wait outlasts
            // CommandTimeout.
            if (delay > 0 && method != "BeginExecuteReader")
                Thread.Sleep(delay);

            SqliteCommand command = new SqliteCommand(sql, Connection.Inner);
            command.CommandTimeout = CommandTimeout;
            command.Transaction = Connection.InnerTransaction;
            foreach (SqlParameter parameter in parameters)
                command.Parameters.Add(parameter.ToSqlite());
            return command;
        }
    }

    public sealed class SqlParameter
    {
        /// <summary>
        /// This constructor and the three properties below are internal, and the properties are set
        /// only here; in SqlClient all of them are public and the properties settable, so outside
        /// code gets a parameter here only from SqlParameterCollection.Add.
        /// </summary>
        internal SqlParameter(string parameterName, SqlDbType dbType, int size)
        {
            ParameterName = parameterName;
            SqlDbType = dbType;
            Size = size;
        }

        internal string ParameterName { get; private set; }

        internal SqlDbType SqlDbType { get; private set; }

        internal int Size { get; private set; }

        public object Value { get; set; }

        /// <summary>
        /// The value as the SQLite file keeps it: dates as text in SqlServerHost.DateFormat, bits
        /// as 0/1, money as a double; strings and bytes cut to Size as SqlClient does.
        /// </summary>
        internal SqliteParameter ToSqlite()
        {
            object value = Value;
            DbType type = DbType.String;
            if (value == null || value is DBNull)
                return new SqliteParameter(ParameterName, DbType.Object) { Value = DBNull.Value };

            switch (SqlDbType)
            {
                case SqlDbType.Int:
                case SqlDbType.SmallInt:
                case SqlDbType.TinyInt:
                    type = DbType.Int32;
                    value = Convert.ToInt32(value);
                    break;
                case SqlDbType.BigInt:
                    type = DbType.Int64;
                    value = Convert.ToInt64(value);
                    break;
                case SqlDbType.Bit:
                    type = DbType.Int32;
                    value = Convert.ToBoolean(value) ? 1 : 0;
                    break;
                case SqlDbType.Money:
                case SqlDbType.SmallMoney:
                // Decimal values pass through a double here, so digits beyond a double's precision
                // are lost, whereas SqlClient sends a decimal exactly.
                case SqlDbType.Decimal:
                case SqlDbType.Float:
                case SqlDbType.Real:
                    type = DbType.Double;
                    value = Convert.ToDouble(value);
                    break;
                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                case SqlDbType.Date:
                    value = SqlServerHost.FormatDate(Convert.ToDateTime(value));
                    break;
                case SqlDbType.Image:
                case SqlDbType.VarBinary:
                case SqlDbType.Binary:
                case SqlDbType.Timestamp:
                    type = DbType.Binary;
                    byte[] bytes = (byte[])value;
                    if (Size > 0 && bytes.Length > Size)
                        Array.Resize(ref bytes, Size);
                    value = bytes;
                    break;
                default:
                    string text = Convert.ToString(value);
                    value = Size > 0 && text.Length > Size ? text.Substring(0, Size) : text;
                    break;
            }
            return new SqliteParameter(ParameterName, type) { Value = value };
        }
    }

    public sealed class SqlParameterCollection : IEnumerable<SqlParameter>
    {
        private readonly List<SqlParameter> items = new List<SqlParameter>();

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType)
        {
            return Add(parameterName, sqlDbType, 0);
        }

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType, int size)
        {
            SqlParameter parameter = new SqlParameter(parameterName, sqlDbType, size);
            items.Add(parameter);
            return parameter;
        }

        public IEnumerator<SqlParameter> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        Collections.IEnumerator Collections.IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
