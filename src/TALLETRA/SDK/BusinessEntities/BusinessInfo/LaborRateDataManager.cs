using System.Collections.Generic;

using TORSATRA.Framework;

using TORSATRA.SqlDriver;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    /// <summary>
    /// A class representing a data manager for labor rates.
    /// </summary>
    public class LaborRateDataManager : BaseDataManager
    {
        /// <summary>
        /// Disallows the instantiation of this class outside the assembly.
        /// </summary>
        internal LaborRateDataManager()
        {
        }

        /// <summary>
        /// Reads the labor rate given the labor rate ID.
        /// </summary>
        /// <param name="laborRateID">The labor rate id.</param>
        /// <returns>The labor rate with the given id.</returns>
        public LaborRate ReadLaborRate(int laborRateID)
        {
            LaborRate laborRate = null;

            // The connection is disposed as soon as the read finishes. The returned object does
            // not depend on it staying open.
            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                laborRate = LaborRatePersistence.Read(conn, laborRateID);
            }

            return laborRate;
        }


        /// <summary>
        /// Reads all labor rates.
        /// </summary>
        /// <returns>A list of all the labor rates.</returns>
        public List<LaborRate> ReadLaborRates()
        {
            List<LaborRate> laborRateList;

            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                laborRateList = LaborRatePersistence.ReadAll(conn);
            }
            return laborRateList;
        }

        /// <summary>
        /// Builds a lookup of all labor rates keyed by ID. Dictionary.Add throws ArgumentException
        /// if the list holds two rates with the same ID. An empty list gives an empty dictionary.
        /// </summary>
        public Dictionary<int, LaborRate> ReadLaborRateDictionary()
        {
            Dictionary<int, LaborRate> laborRateDictionary = new Dictionary<int, LaborRate>();

            foreach (LaborRate laborRate in this.ReadLaborRates())
            {
                laborRateDictionary.Add(laborRate.ID, laborRate);
            }

            return laborRateDictionary;
        }

        /// <summary>
        /// Saves the specified labor rate.
        /// </summary>
        /// <param name="laborRate">The labor rate.</param>
        /// <returns>Whether this operation succeeds.</returns>
        public bool SaveLaborRate(LaborRate laborRate)
        {
            // inspect arguments
            bool returnFlag = true;

            ArgumentValidation.CheckNull(laborRate, "laborRate");

            // The transaction is opened before the connection, so the connection is created inside
            // its scope and the save takes part in it.
            using (TransactionWrapper tx = Sql.GetTransaction())
            {

                using (ConnectionWrapper conn = Sql.GetConnection())
                {
                    returnFlag &= LaborRatePersistence.Save(conn, laborRate);
                }

                // If the save reports false, Complete is not called, and disposing the wrapper
                // rolls the work back, assuming it behaves like a TransactionScope.
                if (returnFlag)
                {
                    tx.Complete();
                }
            }

            return returnFlag;
        }
    }
}
