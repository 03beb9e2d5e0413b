using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using TORSATRA.Framework;

namespace TORSATRA.SqlDriver
{
    /// <summary>
    /// Wraps one SqlCommand started with BeginExecuteReader together with its IAsyncResult, so the
    /// caller can poll for completion or timeout and then collect the rows. The command is owned
    /// here: Dispose releases it, and GetDataSet also disposes its connection.
    /// </summary>
    public class AsyncManager : IDisposable
    {
        private SqlCommand command;
        private readonly IAsyncResult result;
        private DateTime executionStartTime;

        /// <summary>
        /// The timeout clock starts when this object is constructed, not when the command was
        /// begun, so it should be created right after BeginExecuteReader.
        /// </summary>
        public AsyncManager(SqlCommand command, IAsyncResult result)
        {
            this.command = command;
            this.result = result;
            this.executionStartTime = DateTime.Now;
        }
        /// <summary>
        /// Pattern on IDisposable.
        /// The method is responsible or cleaning up resources used by assigned objects.
        /// The method can be called several times, since resources are checked for null
        /// before being disposed
        /// </summary>
        public void Dispose()
        {
            // The command and its connection are both released here, even if GetDataSet was never
            // called.
            if (this.command != null)
            {
                if (this.command.Connection != null)
                {
                    this.command.Connection.Dispose();
                }
                this.command.Dispose();
                this.command = null;
            }
        }
        /// <summary>
        /// Assigned operation status flag that indicates if asynchronous operation is completed.
        /// </summary>
        public bool IsCompleted
        {
            // Polling this is how the caller decides GetDataSet will not block.
            get { return (ArgumentValidation.CheckNull(result, "this.result") && result.IsCompleted); }
        }
        /// <summary>
        /// Returns TRUE if the operation execution is not completed when timeout period expires.
        /// </summary>
        public bool IsTimeOutError
        {
            // Compares the wall clock against start time plus CommandTimeout in seconds; e.g.
            // started 10:00:00 with CommandTimeout 30 reports a timeout after 10:00:30. A
            // CommandTimeout of 0 makes this true almost at once. Throws if called after Dispose,
            // because command is then null.
            get { return (DateTime.Now > executionStartTime.AddSeconds((double)command.CommandTimeout)); }
        }
        /// <summary>
        /// Extracts the data from asynchronous operation and returns it as DataSet.
        /// </summary>
        public DataSet GetDataSet()
        {
            // prepare container for asynchronous execution result
            DataSet ds = new DataSet();

            // check if the target object is valid and the operation is completed
            if (ArgumentValidation.CheckNull(this.result, "this.result") &&
                ArgumentValidation.CheckNull(this.command, "this.command") &&
                ArgumentValidation.CheckValue(true, this.result.IsCompleted, "this.result.IsCompleted"))
            {
                // EndExecuteReader may be called only once per IAsyncResult, so GetDataSet is
                // single use per manager.
                using (SqlDataReader reader = this.command.EndExecuteReader(this.result))
                {
                    // The whole result is loaded into one unnamed table; only the first result set
                    // is kept.
                    DataTable dummyTable = new DataTable();
                    dummyTable.Load(reader);

                    ds.Tables.Add(dummyTable);
                }

                // Closing the connection here means the command cannot be executed again; Dispose
                // still has to be called to release the command itself.
                this.command.Connection.Dispose();
            }
            // When any check fails, an empty DataSet with no tables is returned instead of
            // throwing, so callers must check Tables.Count.
            return ds;
        }
    }
}
