/*
 * Exposes reads and a transactional save for time logs, opening a connection per call and leaving
 * all SQL to TimeLogPersistence. The dictionary read is built on the read-all method, and time
 * logs have no child collection to load or save.
 */
using System.Collections.Generic;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    public class TimeLogDataManager : BaseDataManager
    {
        internal TimeLogDataManager()
        {
        }

        public TimeLog ReadTimeLog(int timeLogID)
        {
            TimeLog timeLog = null;
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // Read timeLog info
                timeLog = TimeLogPersistence.Read(connection, timeLogID);
            }

            return timeLog;
        }

        public List<TimeLog> ReadTimeLogs()
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                return TimeLogPersistence.ReadAll(connection);
            }
        }

        public Dictionary<int, TimeLog> ReadTimeLogDictionary()
        {
            Dictionary<int, TimeLog> dictionary = new Dictionary<int, TimeLog>();
            foreach (TimeLog timeLog in ReadTimeLogs())
            {
                // Dictionary.Add throws ArgumentException if two time logs share an ID.
                dictionary.Add(timeLog.ID, timeLog);
            }

            return dictionary;
        }

        public bool SaveTimeLog(TimeLog timeLog)
        {
            bool saved = true;
            ArgumentValidation.CheckNull(timeLog, "timeLog");

            // The transaction is completed only when the single persistence save reports success.
            using (TransactionWrapper transaction = Sql.GetTransaction())
            {
                using (ConnectionWrapper connection = Sql.GetConnection())
                {
                    saved &= TimeLogPersistence.Save(connection, timeLog);
                }

                if (saved)
                {
                    transaction.Complete();
                }
            }

            return saved;
        }
    }
}
