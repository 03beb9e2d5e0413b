using System.Data;
using System.Collections.Generic;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.SqlDriver;
using TORSATRA.Framework;
using Schema = TORSATRA.TALLETRA.SDK.Schema;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo.DataManager
{
    public class TenderEntryDataManager : BaseDataManager
    {
        #region CONSTRUCTORS / FINALIZERS

        /// <summary>
        /// This constructor is only accessible within the business layer and is only called from 
        /// the DataManagerFactory.
        /// </summary>
        internal TenderEntryDataManager() : base()
        {
        }

        #endregion CONSTRUCTORS / FINALIZERS

        /// <summary>
        /// Gets all of the tender entries for a customer payment.
        /// </summary>
        /// <param name="customerPaymentID"></param>
        /// <returns></returns>
        public List<TenderEntry> ReadCustomerPaymentTenderEntries(int customerPaymentID)
        {
            List<TenderEntry> retval = new List<TenderEntry>();

            // Each call opens its own connection, closed when the block ends.
            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                // Build the query.
                string query = "SELECT TenderEntry.* FROM TenderEntry WHERE CustomerPaymentID = @customerPaymentID";
                CommandWrapper command = Sql.CreateCommand(query, conn);
                Sql.SetParameter(command, "@customerPaymentID", Schema.TenderEntry.CustomerPaymentID, customerPaymentID);
                DataTable dt = Sql.GetSingleTable( Sql.ExecuteDataSet( command ));

                // The null check guards against GetSingleTable returning no table, which the
                // persistence ReadAll methods do not check.
                if ( dt != null )
                {
                    foreach(DataRow dr in dt.Rows)
                    {
                        TenderEntry te = new TenderEntry();
                        TenderEntryPersistence.Populate(te, conn, dr);
                        retval.Add(te);
                    }
                }
            }

            return retval;
        }
        
        /// <summary>
        /// Reads the TenderEntry from the database.This method will read a complete grouping of 
        /// business entities and return the PK object in the group.
        /// </summary>
        public TenderEntry ReadTenderEntry(int tenderEntryID)
        {
            TenderEntry te = null;

            // Start a connection.
            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                // Returns an empty entity with ID 0 when no record matches, never null.
                te = TenderEntryPersistence.Read(conn, tenderEntryID);
            }

            return te;
        }

        /// <summary>
        /// Reads ALL of the tenderEntries from the database.
        /// </summary>
        public List<TenderEntry> ReadTenderEntries()
        {
            // The list is fully built before return, so disposing the connection afterwards does
            // not affect it.
            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                return TenderEntryPersistence.ReadAll(conn);
            }
        }


        /// <summary>
        /// Returns a Dictionary containing all of the TenderEntry, with the ID as the
        /// key and the TenderEntry itself as the value.
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, TenderEntry> ReadTenderEntryDictionary()
        {
            Dictionary<int, TenderEntry> tenderEntryDictionary = new Dictionary<int, TenderEntry>();

            // Iterate through all of the TenderEntry and populate the dictionary.
            foreach (TenderEntry tenderEntry in this.ReadTenderEntries())
            {
                // Add throws on a duplicate key; IDs come from the table's primary key so each
                // appears once.
                tenderEntryDictionary.Add(tenderEntry.ID, tenderEntry);
            }

            return tenderEntryDictionary;
        }


        /// <summary>
        /// Saves the currently specified tenderEntry.
        /// </summary>
        public bool SaveTenderEntry(TenderEntry tenderEntry)
        {
            bool success = true;

            ArgumentValidation.CheckNull(tenderEntry, "tenderEntry");


            // The transaction is opened before the connection so the connection enlists in it,
            // covering the delete and its log row together.
            using (TransactionWrapper tran = Sql.GetTransaction())
            {
                using (ConnectionWrapper conn = Sql.GetConnection())
                {
                    // Save the tender entry
                    success &= TenderEntryPersistence.Save(conn, tenderEntry);
                }

                // Without Complete the transaction rolls back on dispose, undoing partial work
                // such as a delete without its log row.
                if (success)
                {
                    tran.Complete();
                }
            }

            return success;
        }
    }
}
