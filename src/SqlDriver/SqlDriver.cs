namespace TORSATRA.SqlDriver
{
    using System.Data.SqlClient;
    using System.Security.Principal;
    using System.Management;

    using TORSATRA.Framework;

    using Microsoft.Win32;

    /// <summary>
    /// Provides failure information when a connection attempt fails.
    /// </summary>
    public delegate void ConnectionFailedHandler(object sender, ConnectionFailedEventArgs e);

    /// <summary>
    /// Provides failure information when a database query attempt fails.
    /// </summary>
    public delegate void ExecuteFailedHandler(object sender, ExecuteFailedEventArgs e);
}
