namespace TORSATRA.SqlDriver {
	using System;
	using TORSATRA.Framework;

	/// <summary>
	/// Nests transactions on one thread: only the outermost wrapper creates the TransactionScope,
	/// and all inner ones share it through the thread-static counter.
	/// </summary>
	public class TransactionWrapper : IDisposable {

        #region Fields
        // This is per-thread storage so each thread can potentially have the same value.
        // It is incremented/decremented here in the corresponding Constructor/Dispose methods.

        [ThreadStatic]
        private static int counter = 0;

        // This is per-thread storage so each thread will have its own TransactionScope object.
        [ThreadStatic]
        private static System.Transactions.TransactionScope scope = null;

        // This is per-instance storage so each TransactionWrapper instance will have its own ConnectionWrapper object.
        private ConnectionWrapper connectionWrapper = null;

        private bool disposed = false;
        #endregion

        internal TransactionWrapper(ConnectionManager connectionManager) {
            // A counter of zero or below means no wrapper is active on this thread, so this one
            // becomes the outermost and owns the scope.
            if (TransactionWrapper.counter <= 0)
            {
                // Since the counter is exactly zero, we need to initialize for the first nested usage of TransactionWrapper.
                EventManager.TraceVerbose("TransactionWrapper Constructor.  Counter={0} so creating a new transaction scope object.", TransactionWrapper.counter);
                if (TransactionWrapper.scope == null) // It should always be null since counter=0 but lets verify it.
                {
                    TransactionWrapper.scope = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Required);
                }
                else
                {
                    ArgumentValidation.Fail(string.Format("The scope has already been set which means the counter value {0} has been corrupted.",TransactionWrapper.counter));
                }
                // Resets a negative counter to zero before incrementing, so the outermost wrapper
                // always leaves it at 1.
                TransactionWrapper.counter = 0;
            }
            else
            {
                // The counter is some value greater than zero so this means we already have a TransactionWrapper active so don't initialize again.
                EventManager.TraceVerbose("TransactionWrapper Constructor.  Counter={0} so NOT creating a new transaction scope object.", TransactionWrapper.counter);
            }
            TransactionWrapper.counter++;

            // Each wrapper holds its own connection, opened after the scope exists so it can
            // enlist in the transaction.
            try
            {
                this.connectionWrapper = connectionManager.GetConnection();
            }
            catch
            {
                // Undo this wrapper's share of the nesting, releasing the scope if this one owned it.
                this.Dispose();
                throw;
            }
        }


        public void Complete() {
            // Only the outermost wrapper marks the scope complete. Calls from inner wrappers have
            // no effect, so an inner rollback cannot override an outer Complete.
            if (TransactionWrapper.counter == 1)
            {
                // We're exiting the last nested TransactionWrapper (or there was only one).
                EventManager.TraceVerbose("TransactionWrapper.Complete().  Counter={0} so marking transaction scope object as complete.", TransactionWrapper.counter);
                if (TransactionWrapper.scope != null)
                {
                    TransactionWrapper.scope.Complete();
                }
                else
                {
                    ArgumentValidation.Fail(string.Format("The scope has a value of null which means the counter value {0} has been corrupted.", TransactionWrapper.counter));
                }
            }
            else
            {
                // The counter should always be greater than zero at this point.
                EventManager.TraceVerbose("TransactionWrapper.Complete().  Counter={0} so NOT marking transaction scope object as complete.", TransactionWrapper.counter);
            }
        }

        #region Dispose
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the connection and, when the last nested wrapper is disposed, the transaction scope.
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing) {
            // Check to see if Dispose has already been called.
            if (!this.disposed) {
                // If disposing equals true, dispose all managed and unmanaged 
                // resources.
                if (disposing) {

                    // Dispose must run in reverse order of construction on the same thread,
                    // because the counter and scope are per thread.
                    TransactionWrapper.counter--;
                    if (TransactionWrapper.counter <= 0)
                    {
                        // We've exited the last nested TransactionWrapper (or there was only one).
                        EventManager.TraceVerbose("TransactionWrapper.Dispose().  Counter={0} so disposing of transaction scope object.", TransactionWrapper.counter);
                        if (TransactionWrapper.scope != null)
                        {
                            // Disposing a scope that was never completed rolls back all work done
                            // inside the nested wrappers.
                            TransactionWrapper.scope.Dispose();
                            TransactionWrapper.scope = null;
                        }
                        else
                        {
                            ArgumentValidation.Fail(string.Format("The scope is already set to null which means the counter value has been corrupted."));
                        }
                        TransactionWrapper.counter = 0;
                    }
                    else
                    {
                        // The counter should always be greater than zero at this point.
                        EventManager.TraceVerbose("TransactionWrapper.Dispose().  Counter={0} so NOT disposing of transaction scope object.", TransactionWrapper.counter);
                    }

                    // The connection is released after the scope, whatever the nesting level; it is
                    // null when opening it failed in the constructor.
                    if (this.connectionWrapper != null)
                    {
                        this.connectionWrapper.Dispose();
                    }
                    this.connectionWrapper = null;
                }

                // Note disposing has been done.
                disposed = true;
            }
        }
        #endregion
    }
}
