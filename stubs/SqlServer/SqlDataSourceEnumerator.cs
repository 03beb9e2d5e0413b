// Stand-in for SQL Server 2005's server discovery (System.Data.Sql.SqlDataSourceEnumerator) over
// the stand-in's server folders; see README.md beside this file.
using System;
using System.Data.SqlClient;
using System.IO;

namespace System.Data.Sql
{
    /// <summary>
    /// Lists the stand-in's servers: every ROOT/SERVER/INSTANCE folder (SqlServerHost), the
    /// default instance MSSQLSERVER with an empty InstanceName.
    /// </summary>
    public sealed class SqlDataSourceEnumerator
    {
        private static readonly SqlDataSourceEnumerator instance = new SqlDataSourceEnumerator();

        private SqlDataSourceEnumerator()
        {
        }

        public static SqlDataSourceEnumerator Instance
        {
            get { return instance; }
        }

        public DataTable GetDataSources()
        {
            DataTable table = new DataTable("SqlDataSources");
            table.Columns.Add("ServerName", typeof(string));
            table.Columns.Add("InstanceName", typeof(string));
            table.Columns.Add("IsClustered", typeof(string));
            table.Columns.Add("Version", typeof(string));

            string root = SqlServerHost.Root;
            if (Directory.Exists(root))
                foreach (string server in Directory.GetDirectories(root))
                    foreach (string folder in Directory.GetDirectories(server))
                    {
                        string instanceName = Path.GetFileName(folder);
                        table.Rows.Add(Path.GetFileName(server), instanceName == SqlServerHost.DefaultInstance ? string.Empty : instanceName, "No", Microsoft.SqlServer.Management.Smo.ServerInformation.Version9String);
                    }
            return table;
        }
    }
}
