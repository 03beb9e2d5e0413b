/*
 * Lets callers outside this layer read and save jobs. Each public method opens its own connection,
 * passes it to JobPersistence and disposes it before returning. ReadJobDictionary builds on
 * ReadJobs, so it also uses a single connection. SaveJob wraps the persistence call in a
 * transaction wrapper and completes it only when the save reports success.
 */
using System;
using System.Collections.Generic;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo
{
    public class JobDataManager : BaseDataManager
    {
        #region Constructors

        /// <summary>
        /// This constructor is declared internal so that the only consumers are in the same assembly
        /// </summary>
        internal JobDataManager() { }

        #endregion

        #region Methods

        public Job ReadJob(Int32 jobID)
        {
            Job job = null;

            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                job = JobPersistence.Read(connection, jobID);
            }

            return job;
        }

        public List<Job> ReadJobs()
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                return JobPersistence.ReadAll(connection);
            }
        }

        /// <summary>
        /// Keys each job by its ID. Dictionary.Add throws ArgumentException if two jobs share an
        /// ID, so the whole call fails instead of keeping one of them.
        /// </summary>
        public Dictionary<int, Job> ReadJobDictionary()
        {
            Dictionary<int, Job> jobDictionary = new Dictionary<int, Job>();

            foreach (Job job in ReadJobs())
            {
                jobDictionary.Add(job.ID, job);
            }

            return jobDictionary;
        }

        public bool SaveJob(Job job)
        {
            bool success = true;

            ArgumentValidation.CheckNull(job, "job");

            // The transaction is opened before the connection, and the connection is disposed
            // before Complete is reached. A false result from JobPersistence.Save skips Complete
            // entirely.
            using (TransactionWrapper transaction = Sql.GetTransaction())
            {
                using (ConnectionWrapper connection = Sql.GetConnection())
                {
                    success &= JobPersistence.Save(connection, job);
                }

                if (success)
                {
                    transaction.Complete();
                }
            }

            return success;
        }

        #endregion
    }
}
