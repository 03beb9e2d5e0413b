/*
 * Tests the database administration API: DatabaseManager creates, opens, tests, backs up, restores
 * and deletes databases, and MaintenanceManager lists servers and databases. xUnit builds a new
 * instance for each test, so the constructor and Dispose bracket every test: the constructor sets
 * TALLETRA_SQLSERVER_ROOT to a new temporary root and creates a folder named after the upper-cased
 * machine name with a SQLEXPRESS folder inside. Dispose releases the connection, clears the
 * connection string and the variable, and deletes the root. The helpers build connection strings,
 * create databases from Script, run SQL through Sql and count Item rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TORSATRA.SqlDriver;
using Xunit;

namespace TORSATRA.Tests
{
    /// <summary>
    /// Jobs 2-6: creating, opening, testing, backing up, restoring and deleting databases, and
    /// listing servers and databases, on the SQL Server stand-in in a fresh root per test.
    /// </summary>
    public class DatabaseAdministrationTests : IDisposable
    {
        /// <summary>
        /// GO-separated batches create one Item table with one row, which is why tests expect one
        /// table and a count of 1.
        /// </summary>
        private const string Script =
            "CREATE TABLE [dbo].[Item] (\r\n\t[ID] [int] IDENTITY(1,1) NOT NULL,\r\n\t[Code] [nvarchar](20) NOT NULL,\r\n" +
            "\t[DBRowVersion] [timestamp] NOT NULL,\r\n CONSTRAINT [PK_Item] PRIMARY KEY CLUSTERED ([ID] ASC)\r\n) ON [PRIMARY]\r\nGO\r\n" +
            "INSERT INTO [Item] ([Code]) VALUES (N'A1')\r\nGO\r\n";

        /// <summary>
        /// The GUID makes each test's root distinct.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "talletra-sqlserver-" + Guid.NewGuid().ToString("N"));
        private readonly DatabaseManager manager = new DatabaseManager();
        /// <summary>
        /// Receives error messages from the manager calls; it is passed as the assertion message so
        /// a failure shows why.
        /// </summary>
        private string error;

        public DatabaseAdministrationTests()
        {
            Environment.SetEnvironmentVariable("TALLETRA_SQLSERVER_ROOT", root);
            Directory.CreateDirectory(Path.Combine(root, Environment.MachineName.ToUpperInvariant(), "SQLEXPRESS"));
        }

        public void Dispose()
        {
            // The open connection is released first, so nothing uses the database when the root is
            // removed.
            Sql.ReleaseConnection();
            Sql.ConnectionManager.SetConnectionString(string.Empty);
            Environment.SetEnvironmentVariable("TALLETRA_SQLSERVER_ROOT", null);
            Directory.Delete(root, true);
        }

        private static string ConnectionString(string database, string server = null)
        {
            // With no server given, the fixture's server is used; callers pass another name to
            // reach an unknown server.
            return "Data Source=" + (server ?? TestDatabase.Server) + ";Initial Catalog=" + database + ";Integrated Security=True";
        }

        private string Create(string database)
        {
            // The returned connection string is the one later calls use to open this database.
            Assert.True(manager.CreateDatabase(ConnectionString(database), Script, out error), error);
            return ConnectionString(database);
        }

        private static int Execute(string sql)
        {
            int rows;
            using (ConnectionWrapper connection = Sql.GetConnection())
                Assert.True(Sql.Execute(Sql.CreateCommand(sql, connection), out rows));
            return rows;
        }

        private static int ItemCount()
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
                return Sql.ReadInt(Sql.GetSingleRow(Sql.ExecuteDataSet(Sql.CreateCommand("SELECT COUNT(*) AS N FROM Item", connection))), "N");
        }

        private List<string> Databases()
        {
            List<string> databases = new List<string>();
            // An empty Initial Catalog connects at the server level to list its databases.
            Assert.True(MaintenanceManager.CreateIfSQLInstalled(out error).GetDatabases(ConnectionString(string.Empty), databases, out error), error);
            return databases;
        }

        [Fact]
        public void CreatesOpensAndTestsADatabase()
        {
            string shop = Create("Shop");
            int tables;
            Assert.True(manager.TestDatabaseConnection(shop, out tables, out error), error);
            // Script creates exactly one table.
            Assert.Equal(1, tables);
            Assert.True(manager.OpenDatabase(shop, out error), error);
            // The lower-case table name is accepted, so the check does not depend on case.
            Assert.True(manager.OpenDatabase(shop, "item", out error), error);
            Assert.Equal(shop, manager.GetConnectionString());
            Assert.Equal(1, ItemCount());

            // A database without the named table is rejected.
            Assert.False(manager.OpenDatabase(shop, "Customer", out error));
            Assert.Contains("does not appear to be designed for this application", error);
            Assert.False(manager.CreateDatabase(shop, Script, out error));
            Assert.Contains("already exists", error);
            Assert.False(manager.TestDatabaseConnection(ConnectionString("Shop", "NOSUCHSERVER"), out tables, out error));
            Assert.NotEqual(string.Empty, error);
        }

        // CreateDatabase opens the new database (making it the one in use) before it runs the
        // script; on failure it lets that database go, so DeleteDatabase drops it.
        [Fact]
        public void CreateDropsTheDatabaseWhenTheScriptFails()
        {
            // A broken final batch makes the script fail after the database exists.
            Assert.False(manager.CreateDatabase(ConnectionString("Broken"), Script + "CREATE TABLE Broken (\r\nGO\r\n", out error));
            Assert.DoesNotContain("Broken", Databases());
        }

        [Fact]
        public void BacksUpAndRestoresWithAndWithoutAPassword()
        {
            string shop = Create("Shop");
            string plain = Path.Combine(root, "plain.bak"), locked = Path.Combine(root, "locked.bak");
            Assert.True(manager.BackupDatabase(shop, plain, string.Empty, out error), error);
            Assert.True(manager.BackupDatabase(shop, locked, "secret", out error), error);
            Assert.True(manager.OpenDatabase(shop, out error), error);
            Execute("DELETE FROM Item");
            // Released so the restore does not run while this process holds the connection.
            Sql.ReleaseConnection();

            Assert.False(manager.RestoreDatabase(shop, locked, string.Empty, out error));
            Assert.False(manager.RestoreDatabase(shop, locked, "wrong", out error));
            Assert.Contains("password", error);
            // A restore with a missing or wrong password changes nothing.
            Assert.Equal(0, ItemCount());
            Assert.True(manager.RestoreDatabase(shop, locked, "secret", out error), error);
            Assert.Equal(1, ItemCount());

            Execute("DELETE FROM Item");
            Sql.ReleaseConnection();
            Assert.True(manager.RestoreDatabase(shop, plain, string.Empty, out error), error);
            Assert.Equal(1, ItemCount());
        }

        [Fact]
        public void DeletesADatabaseButNotTheOneInUse()
        {
            string shop = Create("Shop"), other = Create("Other");
            Assert.True(manager.OpenDatabase(shop, out error), error);
            // The database currently open cannot be deleted.
            Assert.False(manager.DeleteDatabase(shop, out error));
            Assert.Contains("currently being used", error);

            // Opening another database frees the first for deletion.
            Assert.True(manager.OpenDatabase(other, out error), error);
            Assert.True(manager.DeleteDatabase(shop, out error), error);
            Assert.Equal(new List<string> { "Other" }, Databases());
            Assert.False(manager.OpenDatabase(shop, out error));
        }

        [Fact]
        public void ListsServersAndDatabases()
        {
            Create("Shop");
            Create("Archive");
            MaintenanceManager maintenance = MaintenanceManager.CreateIfSQLInstalled(out error);
            Assert.Contains(TestDatabase.Server.ToUpperInvariant(), maintenance.GetSqlServers());
            Assert.Equal(new List<string> { TestDatabase.Server }, maintenance.GetLocalSqlServers());
            // Databases are listed in name order.
            Assert.Equal(new List<string> { "Archive", "Shop" }, Databases());

            List<string> databases = new List<string> { "stale" };
            Assert.False(maintenance.GetDatabases(ConnectionString(string.Empty, "NOSUCHSERVER"), databases, out error));
            Assert.Contains("not accessible", error);
            // Even on failure the list is cleared, so stale entries do not remain.
            Assert.Empty(databases);
        }

        [Fact]
        public void TransactionCommitsOnlyWhenCompleted()
        {
            Assert.True(manager.OpenDatabase(Create("Shop"), out error), error);
            using (Sql.GetTransaction())
                Execute("INSERT INTO Item (Code) VALUES ('rolled back')");
            Assert.Equal(1, ItemCount());

            using (TransactionWrapper transaction = Sql.GetTransaction())
            {
                Execute("INSERT INTO Item (Code) VALUES ('kept')");
                // Complete before disposal keeps the insert, giving two rows.
                transaction.Complete();
            }
            Assert.Equal(2, ItemCount());
        }
    }
}
