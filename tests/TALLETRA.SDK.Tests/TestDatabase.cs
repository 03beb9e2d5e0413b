using System;
using System.Data;
using System.IO;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using Xunit;

namespace TORSATRA.Tests
{
    /// <summary>
    /// A fresh database made from the library's schema script on the SQL Server stand-in, with a
    /// Session opened on it: the class fixture of the data tests.
    /// </summary>
    public class TestDatabase : IDisposable
    {
        public const string ScriptName = "TALLETRA.SDK.CreateDatabase.sql";

        public static readonly string Root = Path.Combine(Path.GetTempPath(), "talletra-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly string Server = Environment.MachineName + @"\SQLEXPRESS";

        public readonly string ConnectionString;
        public readonly Session Session;

        public TestDatabase()
        {
            UseRoot();
            ConnectionString = Create("Test" + Guid.NewGuid().ToString("N"));
            Session = new Session();
            Session.OpenDatabase(ConnectionString);
        }

        /// <summary>
        /// Points the stand-in at this run's root, which holds one server, .\SQLEXPRESS.
        /// </summary>
        public static void UseRoot()
        {
            Environment.SetEnvironmentVariable("TALLETRA_SQLSERVER_ROOT", Root);
            Directory.CreateDirectory(Path.Combine(Root, Environment.MachineName.ToUpperInvariant(), "SQLEXPRESS"));
        }

        public static string Create(string database)
        {
            string script, error;
            Assert.True(Resource.ReadFile(ScriptName, out script));
            string connectionString = "Data Source=" + Server + ";Initial Catalog=" + database + ";Integrated Security=True";
            Assert.True(new DatabaseManager().CreateDatabase(connectionString, script, out error), error);
            return connectionString;
        }

        /// <summary>
        /// Runs a query on the session's database and returns its first column of its first row;
        /// the values are its parameters @p0, @p1 and so on.
        /// </summary>
        public object Scalar(string sql, params object[] values)
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                CommandWrapper command = Sql.CreateCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                    command.AddParameter("@p" + i, values[i] is int ? SqlDbType.Int : SqlDbType.NVarChar).Value = values[i];
                DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
                return row == null ? null : row[0];
            }
        }

        /// <summary>
        /// The rows of the table whose column holds the value.
        /// </summary>
        public int Count(string table, string column, object value)
        {
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [" + table + "] WHERE [" + column + "] = @p0", value));
        }

        /// <summary>
        /// Whether the delete of the table's row was logged.
        /// </summary>
        public bool Logged(string table, int id)
        {
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM DatabaseUpdateLog WHERE IsDeleteAction = 1 AND TableName = @p0 AND PrimaryKey = @p1", table, id)) == 1;
        }

        public static void DeleteRoot()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
        }

        public void Dispose()
        {
            Session.Dispose();
            Sql.ReleaseConnection();
            DeleteRoot();
        }
    }
}
