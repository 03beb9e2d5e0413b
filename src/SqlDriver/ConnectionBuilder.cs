/*
 * Composes SQL Server connection strings on top of a SqlConnectionStringBuilder that the
 * parameterless constructor seeds with application defaults: the product name, integrated
 * security, asynchronous processing, a 90-second connect timeout and pooling. Every property reads
 * or writes the matching builder keyword, so the object is a thin typed view over one builder.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

namespace TORSATRA.SqlDriver
{
    internal class ConnectionBuilder
    {
        /// <summary>
        /// The single store for every setting; no property keeps its own copy.
        /// </summary>
        private SqlConnectionStringBuilder builder;

        public ConnectionBuilder()
        {
            this.builder = new SqlConnectionStringBuilder();
            this.builder.ApplicationName = Application.ProductName;
            this.builder.IntegratedSecurity = true;
            this.builder.AsynchronousProcessing = true;
            // ConnectTimeout is in seconds, so 90 gives a slow server a minute and a half before
            // opening fails.
            this.builder.ConnectTimeout = 90;
            this.builder.Pooling = true;
        }

        /// <summary>
        /// Runs the default constructor first, then assigns the string; assigning ConnectionString
        /// on the builder reparses it, so keywords the string omits do not keep the defaults set
        /// above.
        /// </summary>
        public ConnectionBuilder(string connectionString) : this()
        {
            this.ConnectionString = connectionString;
        }

        public string ServerName
        {
            get
            {
                return this.builder.DataSource;
            }

            set
            {
                this.builder.DataSource = value;
            }
        }

        public string DatabaseName
        {
            get
            {
                return this.builder.InitialCatalog;
            }

            set
            {
                this.builder.InitialCatalog = value;
            }
        }

        public string UserID
        {
            get
            {
                return this.builder.UserID;
            }

            set
            {
                this.builder.UserID = value;
            }
        }

        public string Password
        {
            get
            {
                return this.builder.Password;
            }

            set
            {
                this.builder.Password = value;
            }
        }

        public bool IntegratedSecurity
        {
            get
            {
                return this.builder.IntegratedSecurity;
            }

            set
            {
                this.builder.IntegratedSecurity = value;
            }
        }

        public bool Pooling
        {
            get
            {
                return this.builder.Pooling;
            }

            set
            {
                this.builder.Pooling = value;
            }
        }

        public string ConnectionString
        {
            get
            {
                return this.builder.ConnectionString;
            }

            set
            {
                this.builder.ConnectionString = value;
            }
        }

        /// <summary>
        /// Returns the given connection string with the initial catalog blanked, so a connection
        /// opened with it is not tied to one database; for example "Data Source=S;Initial
        /// Catalog=Sales" comes back naming server S with an empty catalog. ConnectionString must
        /// be set before DatabaseName, since that assignment would otherwise overwrite the blanked
        /// value.
        /// </summary>
        public static string GetServerConnectionString(string connectionString)
        {
            ConnectionBuilder builder = new ConnectionBuilder();
            builder.ConnectionString = connectionString;
            builder.DatabaseName = string.Empty;
            return builder.ConnectionString;
        }
    }
}
