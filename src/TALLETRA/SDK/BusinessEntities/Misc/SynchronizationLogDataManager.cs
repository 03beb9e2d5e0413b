/*
 * Reads and saves SynchronizationLog entities together with their SynchronizationLogEntry
 * children. Each read method loads logs through SynchronizationLogPersistence and then calls
 * PopulateSynchronizationLogEntries. That method fetches the entries for those logs in one call,
 * groups them by SynchronizationLogID and replaces each log's entry list. SaveSynchronizationLog
 * writes a log and its entries inside one transaction. It orders the parent and child saves so
 * that a log's ID exists before its entries copy it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Misc
{
    public class SynchronizationLogDataManager : BaseDataManager
    {
        #region Constructors

        internal SynchronizationLogDataManager()
            : base()
        {
        }

        #endregion

        #region SynchronizationLog-Related Methods

        /// <summary>
        /// Reads the synchronization log.
        /// </summary>
        /// <param name="synchronizationLogID">The synchronization log id.</param>
        /// <returns></returns>
        public SynchronizationLog ReadSynchronizationLog(int synchronizationLogID)
        {
            SynchronizationLog synchronizationLog = null;

            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                synchronizationLog = SynchronizationLogPersistence.Read(connection, synchronizationLogID);

                // The single log is wrapped in a list so the shared entry loader can be reused
                // unchanged.
                List<SynchronizationLog> synchronizationLogs = new List<SynchronizationLog>();
                synchronizationLogs.Add(synchronizationLog);
                this.PopulateSynchronizationLogEntries(synchronizationLogs);
            }

            return synchronizationLog;
        }

        /// <summary>
        /// Reads the synchronization logs.
        /// </summary>
        /// <returns></returns>
        public List<SynchronizationLog> ReadSynchronizationLogs()
        {
			List<SynchronizationLog> synchronizationLogs = null;

            using (ConnectionWrapper connection = Sql.GetConnection())
            {
				synchronizationLogs = SynchronizationLogPersistence.ReadAll(connection);
                this.PopulateSynchronizationLogEntries(synchronizationLogs);
            }

            return synchronizationLogs;
        }
		
	    public Dictionary<int, SynchronizationLog> ReadSynchronizationLogDictionary()
	    {
	        Dictionary<int, SynchronizationLog> lookup = new Dictionary<int, SynchronizationLog>();

	        // Every call rereads all logs and their entries. Dictionary.Add throws
	        // ArgumentException if two logs share an ID.
	        foreach (SynchronizationLog item in ReadSynchronizationLogs())
	        {
	            lookup.Add(item.ID, item);
	        }

	        return lookup;
	    }

        /// <summary>
        /// Saves the synchronization log.
        /// </summary>
        /// <param name="synchronizationLog">The synchronization log to save.</param>
        /// <returns></returns>
        public bool SaveSynchronizationLog(SynchronizationLog synchronizationLog)
        {
            bool success = true;
            ArgumentValidation.CheckNull(synchronizationLog, "synchronizationLog");

            using (TransactionWrapper transaction = Sql.GetTransaction())
            {
                using (ConnectionWrapper connection = Sql.GetConnection())
                {

                    // When the log is not being deleted, it is saved first. A newly created log
                    // then has its ID before the entries copy it into SynchronizationLogID.
                    if (!synchronizationLog.MarkedForDeletion)
                    {
                        success &= SynchronizationLogPersistence.Save(connection, synchronizationLog);
                    }

                    foreach (SynchronizationLogEntry synchronizationLogEntry in synchronizationLog.SynchronizationLogEntries)
                    {
                        // The |= keeps an entry that is already marked for deletion marked. It
                        // also marks every entry when the log itself is being deleted.
                        synchronizationLogEntry.MarkedForDeletion |= synchronizationLog.MarkedForDeletion;
                        synchronizationLogEntry.SynchronizationLogID = synchronizationLog.ID;
                        success &= SynchronizationLogEntryPersistence.Save(connection, synchronizationLogEntry);
                    }

                    // When the log is being deleted, it is saved last, after its entries. The
                    // parent row is therefore removed only once its children have been processed.
                    if (synchronizationLog.MarkedForDeletion)
                    {
                        success &= SynchronizationLogPersistence.Save(connection, synchronizationLog);
                    }
                        
                }

                // Complete is called only if every save returned true. Otherwise the using block
                // ends without it.
                if (success)
                {
                    transaction.Complete();
                }
            }

            return success;
        }

        #endregion

        #region Private Methods

        private void PopulateSynchronizationLogEntries(List<SynchronizationLog> synchronizationLogs)
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // Entries for all the given logs come back from a single read, not one query per
                // log.
                List<SynchronizationLogEntry> synchronizationLogEntries = SynchronizationLogEntryPersistence.ReadAll(connection, synchronizationLogs);

                // Groups entries by parent. For example, entries with log IDs 5, 5 and 7 give {5:
                // [e1, e2], 7: [e3]}.
                Dictionary<int, List<SynchronizationLogEntry>> lookup = new Dictionary<int, List<SynchronizationLogEntry>>();
                
                foreach (SynchronizationLogEntry synchronizationLogEntry in synchronizationLogEntries)
                {
                    List<SynchronizationLogEntry> synchronizationLogEntryCollection = null;

                    if (lookup.ContainsKey(synchronizationLogEntry.SynchronizationLogID))
                    {
                        synchronizationLogEntryCollection = lookup[synchronizationLogEntry.SynchronizationLogID];
                    }
                    else
                    {
                        synchronizationLogEntryCollection = new List<SynchronizationLogEntry>();
                        lookup.Add(synchronizationLogEntry.SynchronizationLogID, synchronizationLogEntryCollection);
                    }

                    synchronizationLogEntryCollection.Add(synchronizationLogEntry);
                }
            
                foreach (SynchronizationLog synchronizationLog in synchronizationLogs)
                {
                    // Each list is cleared first, so populating the same logs again does not
                    // duplicate entries. A log with no matching entries, such as ID 9 in the
                    // example above, ends with an empty list.
                    synchronizationLog.SynchronizationLogEntries.Clear();
                    
                    if (lookup.ContainsKey(synchronizationLog.ID))
                    {
                        synchronizationLog.SynchronizationLogEntries.AddRange(lookup[synchronizationLog.ID]);
                    }
                }
            }
        }

        #endregion
    }
}
