// Stand-in for SQL Server 2005's client (System.Data.SqlClient) over SQLite: the error SQL Server
// reports; see README.md beside this file.
using System;
using System.Data.Common;

namespace System.Data.SqlClient
{
    /// <summary>
    /// An error raised by the stand-in server, numbered as SQL Server numbers it (208 invalid
    /// object, 2627 duplicate key, 4060 cannot open database, 53 server not found, ...; 50000 for
    /// the rest).
    /// </summary>
    [Serializable]
    public sealed class SqlException : DbException
    {
        private readonly int number;

        internal SqlException(string message, int number, Exception innerException)
            : base(message, innerException)
        {
            this.number = number;
        }

        public int Number
        {
            get { return number; }
        }
    }
}
