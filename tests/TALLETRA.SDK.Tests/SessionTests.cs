/*
 * Checks how a Session opens, connects to, closes and disconnects from databases built from the
 * embedded schema script, and how it refuses databases it cannot use. Each refusal is a
 * DatabaseOperationException whose inner exception gives the reason. A new instance is made for
 * each test, so every test starts by pointing at a fresh root and ends by releasing the shared Sql
 * connection and deleting that root.
 */
using System;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.Exceptions;
using Xunit;

namespace TORSATRA.Tests
{
    /// <summary>
    /// Job 1 (Session) and job 49 (Resource.ReadFile of the schema script).
    /// </summary>
    public class SessionTests : IDisposable
    {
        public SessionTests()
        {
            TestDatabase.UseRoot();
        }

        public void Dispose()
        {
            Sql.ReleaseConnection();
            TestDatabase.DeleteRoot();
        }

        [Fact]
        public void OpensADatabaseMadeFromTheScriptAndClosesIt()
        {
            string connectionString = TestDatabase.Create("Session" + Guid.NewGuid().ToString("N"));
            Session session = new Session();
            session.OpenDatabase(connectionString);
            // Right after opening, the data managers are available and can read from the new
            // database.
            Assert.NotNull(session.CustomerDataManager.ReadCustomers());

            session.CloseDatabase();
            // Closing clears the data managers and disposes the session, so opening it again is
            // refused with SessionDisposedException as the inner exception.
            Assert.Null(session.CustomerDataManager);
            DatabaseOperationException refused = Assert.Throws<DatabaseOperationException>(() => session.OpenDatabase(connectionString));
            Assert.IsType<SessionDisposedException>(refused.InnerException);
        }

        [Fact]
        public void ConnectsToADatabaseAndDisconnects()
        {
            string connectionString = TestDatabase.Create("Session" + Guid.NewGuid().ToString("N"));
            Session session = new Session();
            session.ConnectToDatabase(connectionString);
            // Connecting sets the connection string that the shared Sql connection manager uses.
            Assert.Equal(connectionString, Sql.ConnectionManager.GetConnectionString());
            Assert.NotNull(session.ItemDataManager.ReadItems());

            session.DisconnectFromDatabase();
            DatabaseOperationException refused = Assert.Throws<DatabaseOperationException>(() => session.DisconnectFromDatabase());
            Assert.IsType<SessionDisposedException>(refused.InnerException);
        }

        [Fact]
        public void RefusesADatabaseOfAnotherVersion()
        {
            string connectionString = TestDatabase.Create("Session" + Guid.NewGuid().ToString("N"));
            // Opening through DatabaseManager sets up the shared connection that the version
            // change below runs on.
            new DatabaseManager().OpenDatabase(connectionString, out _);
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                int rows;
                Assert.True(Sql.Execute(Sql.CreateCommand("UPDATE SoftwareVersionHistory SET Version = '2.002'", connection), out rows));
            }

            // Both ways of opening a session must refuse the changed version.
            foreach (Action<Session> open in new Action<Session>[] { s => s.OpenDatabase(connectionString), s => s.ConnectToDatabase(connectionString) })
            {
                DatabaseOperationException refused = Assert.Throws<DatabaseOperationException>(() => open(new Session()));
                Assert.IsType<InvalidDatabaseVersionException>(refused.InnerException);
            }
        }

        [Fact]
        public void RefusesADatabaseThatCannotBeOpened()
        {
            DatabaseOperationException refused = Assert.Throws<DatabaseOperationException>(
                () => new Session().OpenDatabase("Data Source=" + TestDatabase.Server + ";Initial Catalog=Missing;Integrated Security=True"));
            // A catalog that does not exist causes a failure wrapped inside another
            // DatabaseOperationException.
            Assert.IsType<DatabaseOperationException>(refused.InnerException);
        }

        [Fact]
        public void ReadsTheEmbeddedSchemaScript()
        {
            string text;
            Assert.True(Resource.ReadFile(TestDatabase.ScriptName, out text));
            Assert.Contains("SoftwareVersionHistory", text);

            // A name with no matching resource returns false and sets the text to empty rather
            // than null.
            Assert.False(Resource.ReadFile("Missing.sql", out text));
            Assert.Equal(string.Empty, text);
        }
    }
}
