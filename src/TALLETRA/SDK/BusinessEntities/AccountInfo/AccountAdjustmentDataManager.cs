/*
 * Reads and saves account adjustments, opening a fresh connection for each call and leaving row
 * mapping and writes to AccountAdjustmentPersistence. The date-range read first queries only
 * matching IDs. It then loads each adjustment through ReadAccountAdjustment, so every match costs
 * one more query on its own connection. The dictionary read is built on the read-all method. The
 * save wraps a single persistence call in a transaction that is completed only when that call
 * reports success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
    public class AccountAdjustmentDataManager : BaseDataManager
    {
        /// <summary>
        /// The internal constructor means instances can only be created inside this assembly.
        /// </summary>
        internal AccountAdjustmentDataManager()
        {
        }

        public List<AccountAdjustment> ReadAccountAdjustments(int customerID, DateTime startDate, DateTime endDate)
        {
            List<AccountAdjustment> accountAdjustments = new List<AccountAdjustment>();

            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // The upper bound uses a strict less-than, so the end value passed below is
                // excluded. Rows come back in ID order, and the returned list keeps that order.
                string sql = @"SELECT ID FROM AccountAdjustment WHERE AccountAdjustment.CustomerID = @customerID AND AccountAdjustment.Date >= @startDate AND AccountAdjustment.Date < @endDate ORDER BY AccountAdjustment.ID ";

                CommandWrapper command = Sql.CreateCommand(sql, connection);
                Sql.SetParameter(command, "@customerID", Schema.AccountAdjustment.CustomerID, customerID);
                Sql.SetParameter(command, "@startDate", Schema.AccountAdjustment.Date, startDate.Date);
                // Both bounds are truncated to midnight and the end is moved one day forward. For
                // example, a start of day 3 at 14:00 and an end of day 5 at 09:00 match rows from
                // day 3 at 00:00 up to, but not including, day 6 at 00:00. That covers both end
                // days in full.
                Sql.SetParameter(command, "@endDate", Schema.AccountAdjustment.Date, endDate.Date.AddDays(1));

                // A null table is skipped, so the caller gets an empty list rather than an
                // exception.
                DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
                if (table != null)
                {
                    AccountAdjustment accountAdjustment;
                    foreach (DataRow row in table.Rows)
                    {
                        // Each ID is loaded with its own connection and query, so N matches cost
                        // N+1 round trips in total.
                        accountAdjustment = this.ReadAccountAdjustment(Sql.ReadInt(row, Schema.AccountAdjustment.ID));
                        accountAdjustments.Add(accountAdjustment);
                    }
                }
            }

            return accountAdjustments;
        }

        public AccountAdjustment ReadAccountAdjustment(int accountAdjustmentID)
        {
            AccountAdjustment accountAdjustment = null;
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // Read accountAdjustment info
                accountAdjustment = AccountAdjustmentPersistence.Read(connection, accountAdjustmentID);
            }

            return accountAdjustment;
        }

        public List<AccountAdjustment> ReadAccountAdjustments()
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                return AccountAdjustmentPersistence.ReadAll(connection);
            }
        }

        public Dictionary<int, AccountAdjustment> ReadAccountAdjustmentDictionary()
        {
            Dictionary<int, AccountAdjustment> dictionary = new Dictionary<int, AccountAdjustment>();
            foreach (AccountAdjustment accountAdjustment in ReadAccountAdjustments())
            {
                // Dictionary.Add throws ArgumentException if two adjustments share an ID.
                dictionary.Add(accountAdjustment.ID, accountAdjustment);
            }

            return dictionary;
        }

        public bool SaveAccountAdjustment(AccountAdjustment accountAdjustment)
        {
            bool saved = true;
            ArgumentValidation.CheckNull(accountAdjustment, "accountAdjustment");

            // Complete is reached only when the save reports success; otherwise the transaction is
            // disposed without it.
            using (TransactionWrapper transaction = Sql.GetTransaction())
            {
                using (ConnectionWrapper connection = Sql.GetConnection())
                {
                    // With a single call, saved simply equals what Persistence.Save returns.
                    saved &= AccountAdjustmentPersistence.Save(connection, accountAdjustment);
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
