using System;
using System.Data;
using System.Data.SqlClient;

namespace TORSATRA.SqlDriver
{
    /// <summary>
    /// Wrapper class for SQLCommand
    /// We do this so that we can easily change database datatypes
    /// without having to rely directly on ADO.NET
    /// </summary>
    public class CommandWrapper
    {
        /// <summary>
        /// Holds the ADO.NET command so callers work through this wrapper and the SqlDriver
        /// helpers.
        /// </summary>
        private SqlCommand command;

        public CommandWrapper(string SQL, ConnectionWrapper connectionWrapper)
        {
            // No timeout is set here, so this path keeps ADO.NET's default.
            command = new SqlCommand(SQL, connectionWrapper.Connection);
        }

        public CommandWrapper(String SQL, SqlConnection connection)
        {
            command = new SqlCommand(SQL, connection);
            // Only this constructor sets an explicit 30-second timeout.
            command.CommandTimeout = 30;
        }

        internal SqlCommand Command
        {
            get { return command; }
        }

        internal SqlParameter AddParameter(string parameterName, SqlDbType sqlDbType)
        {
            return command.Parameters.Add(parameterName, sqlDbType);
        }

        internal SqlParameter AddParameter(string parameterName, SqlDbType sqlDbType, int size)
        {
            return command.Parameters.Add(parameterName, sqlDbType, size);
        }
    }
}
