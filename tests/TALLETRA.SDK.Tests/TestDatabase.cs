using System;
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
        /// Runs a query on the session's database and returns its first column of its first row.
        /// </summary>
        public object Scalar(string sql)
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                System.Data.DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(Sql.CreateCommand(sql, connection)));
                return row == null ? null : row[0];
            }
        }

        public void Dispose()
        {
            Session.Dispose();
            Sql.ReleaseConnection();
        }
    }
}
