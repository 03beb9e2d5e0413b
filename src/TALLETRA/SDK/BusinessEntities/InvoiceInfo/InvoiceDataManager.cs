/*
 * Loads invoices with their entries, sales taxes, cash sale payments and, for cash sale invoices,
 * the payments' tender entries. It also saves an invoice with all of those children in one
 * transaction. Each read method first builds a list of invoices through InvoicePersistence and
 * then hands the whole list to PopulateInvoiceChildren, which fetches each child kind for the
 * list, groups it by InvoiceID and replaces the invoices' collections. Saving runs in a fixed
 * order: a kept invoice is written before its children and a deleted one after them. A deletion
 * mark flows down from the invoice to its children and from a payment to its tender entries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo;
using TORSATRA.Framework;


namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo
{
    /// <summary>
    /// This class is used for communicating about Invoices with the datalayer.
    /// </summary>
    public class InvoiceDataManager : BaseDataManager
    {
        #region Ctor

        /// <summary>
        /// The constructor is internal, so instances can only be created from inside this assembly.
        /// </summary>
        internal InvoiceDataManager() { }

        #endregion

        #region Read methods

        /// <summary>
        /// Returns invoices of one type whose InvoiceDate runs from startDate, time of day
        /// included, through the whole calendar day of endDate.
        /// </summary>
        public List<Invoice> ReadInvoices(Definition.InvoiceType invoiceType,
                    DateTime startDate,
                    DateTime endDate)
        {
            List<Invoice> invoices = new List<Invoice>();
            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                // The WHERE tests a column of the LEFT JOINed definition, so invoices with no
                // matching definition row are excluded, just as with an inner join.
                string sql = "SELECT Invoice.* " +
                              "FROM Invoice " +
                              "   LEFT JOIN Definition AS InvoiceTypeDefinition ON Invoice.InvoiceType_DefID = InvoiceTypeDefinition.ID " +
                              "WHERE InvoiceTypeDefinition.ShortDescription = @invoiceDefinition  " +
                              "  AND (InvoiceDate >= @startDate) AND (InvoiceDate < @endDate) ";

                CommandWrapper command = Sql.CreateCommand(sql, conn);
                DefinitionDataManager definitionManager = new DefinitionDataManager();
                // The enum value is turned into its definition row so the query can match on that
                // row's ShortDescription text.
                Definition def = definitionManager.ReadDefinition(invoiceType);
                Sql.SetParameter(command, "@invoiceDefinition", Schema.Definition.ShortDescription, def.ShortDescription);
                Sql.SetParameter(command, "@startDate", Schema.Invoice.InvoiceDate, startDate);
                // The upper bound is exclusive and moved to midnight after endDate's day. An
                // endDate of 14:30 on some day becomes 00:00 of the next day, so an invoice
                // stamped 18:00 on the end day is still included, whatever time endDate carried.
                Sql.SetParameter(command, "@endDate", Schema.Invoice.InvoiceDate, endDate.Date.AddDays(1));

                DataTable result = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
                // A null table skips the loop, and the method returns an empty list.
                if (result != null)
                {
                    foreach (DataRow row in result.Rows)
                    {
                        // Each row only supplies the ID; the full invoice is loaded by
                        // InvoicePersistence.Read on the same open connection, one call per row.
                        Invoice invoice = InvoicePersistence.Read(conn, Sql.ReadInt(row, Schema.Invoice.ID));
                       
                        invoices.Add(invoice);
                    }
                }

                // Children are attached after all rows are read, so entries, taxes and payments
                // are each fetched once for the whole list rather than once per invoice.
                PopulateInvoiceChildren(invoices);
            }
            return invoices;
        }
        
    

        /// <summary>
        /// Gets all the invoices this this customer is associated with.
        /// </summary>
        /// <param name="customerID">The ID of the customer</param>
        /// <returns>All Invoices associated with this customer.</returns>
        public List<Invoice> ReadInvoicesByCustomer(int customerID)
        {
            List<Invoice> invoices = new List<Invoice>();
            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                // Follows the same flow as the date-range read but filters only on CustomerID; a
                // customer with no invoices gives an empty list.
                string sql = "SELECT Invoice.* " +
                             "FROM Invoice " +
                             "WHERE Invoice.CustomerID = @customerID ";
                             

                CommandWrapper command = Sql.CreateCommand(sql, conn);
                Sql.SetParameter(command, "@customerID", Schema.Invoice.CustomerID, customerID);


                DataTable result = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
                if (result != null)
                {
                    foreach (DataRow row in result.Rows)
                    {
                        Invoice invoice = InvoicePersistence.Read(conn, Sql.ReadInt(row, Schema.Invoice.ID));
                        
                        invoices.Add(invoice);
                    }
                }
                PopulateInvoiceChildren(invoices);
            }
            return invoices;
        }

        /// <summary>
        /// Loads the balance for one invoice and clears its dirty flag, so a freshly read balance
        /// does not count as changed.
        /// </summary>
        public InvoiceBalance ReadInvoiceBalance(int invoiceID)
        {
            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                InvoiceBalance balance = InvoiceBalancePersistence.Read(conn, invoiceID);
                balance.IsDirty = false;
                return balance;
            }
        }

        
        public CashSalePayment ReadCashSalePayment(int cashSalePaymentID)
        {
            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                CashSalePayment payment = CashSalePaymentPersistence.Read(conn, cashSalePaymentID);
                // Tender entries are attached before the dirty flag is cleared, so the payment
                // reports clean with its entries in place.
                PopulateCashSalePaymentTenderEntries(payment);
                payment.IsDirty = false;
                return payment;
            }
        }

        /// <summary>
        /// Gets an invoice by its ID
        /// </summary>
        /// <param name="invoiceID">The ID of the invoice to look for</param>
        /// <returns>The Invoice</returns>
        public Invoice ReadInvoice(int invoiceID)
        {
            Invoice invoice = null;
            using(ConnectionWrapper conn = Sql.GetConnection())
            {
                invoice = InvoicePersistence.Read(conn, invoiceID);

                // The single invoice is wrapped in a list so it goes through the same child
                // population as the bulk reads.
                List<Invoice> invoices = new List<Invoice>();
                invoices.Add(invoice);

                PopulateInvoiceChildren(invoices);
            }
            return invoice;
        }

        public List<Invoice> ReadInvoices()
        {
            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                List<Invoice> invoices = InvoicePersistence.ReadAll(conn);

                PopulateInvoiceChildren(invoices);

                return invoices;
            }
        }

        /// <summary>
        /// Builds on ReadInvoices, keyed by invoice ID; Dictionary.Add throws ArgumentException if
        /// two invoices share an ID.
        /// </summary>
        public Dictionary<int, Invoice> ReadInvoiceDictionary()
        {
            Dictionary<int, Invoice> invoices = new Dictionary<int, Invoice>();

            foreach (Invoice invoice in ReadInvoices())
            {
                invoices.Add(invoice.ID, invoice);
            }
            return invoices;
        }
        #endregion

        #region Save Methods

        /// <summary>
        /// Saves a invoice an it's collections
        /// </summary>
        /// <param name="invoice">The invoice to be saved</param>
        /// <returns>True, if the save was a success</returns>
        public bool SaveInvoice(Invoice invoice)
        {
            // The flag starts true and is combined with &= below. Because & does not
            // short-circuit, every later save still runs after one returns false; the flag only
            // decides whether the transaction is completed and what is returned.
            bool success = true;

            // A null invoice throws here, before any transaction or connection is opened.
            ArgumentValidation.CheckNull(invoice, "invoice");

            // The transaction is taken before the connection is opened, and Complete is called
            // only after the connection's block has closed.
            using (TransactionWrapper trans = Sql.GetTransaction())
            {
                using (ConnectionWrapper conn = Sql.GetConnection())
                {
                    // A kept invoice is saved first, so the children below take invoice.ID after
                    // that save. A deleted invoice is saved last, after every child row.
                    if (!invoice.MarkedForDeletion)
                        success &= InvoicePersistence.Save(conn, invoice);
                    
                    // save any new or dirty invoice entries for this invoice 
                    foreach (InvoiceEntry invoiceEntry in invoice.InvoiceEntries)
                    {
                        // Using |= means deleting the invoice deletes each entry, while an entry
                        // already marked for deletion stays marked when the invoice is kept.
                        invoiceEntry.MarkedForDeletion |= invoice.MarkedForDeletion;
                        invoiceEntry.InvoiceID = invoice.ID;
                        success &= InvoiceEntryPersistence.Save(conn, invoiceEntry);
                    }
                    
                    // save any new or dirty cash sale payments for this invoice 
                    foreach (CashSalePayment payment in invoice.CashSalePayments)
                    {
                        payment.MarkedForDeletion |= invoice.MarkedForDeletion;
                        payment.InvoiceID = invoice.ID;
                        if (!payment.MarkedForDeletion)
                            success &= CashSalePaymentPersistence.Save(conn, payment);

                        // The payment's tender entries go with it, tied to its (new) ID; on a
                        // delete the payment row goes last.
                        foreach (TenderEntry tenderEntry in payment.TenderEntries)
                        {
                            // Tender entries inherit the payment's mark, which may itself come
                            // from the invoice, so deleting an invoice reaches down two levels.
                            tenderEntry.MarkedForDeletion |= payment.MarkedForDeletion;
                            tenderEntry.CashSalePaymentID = payment.ID;
                            success &= TenderEntryPersistence.Save(conn, tenderEntry);
                        }

                        if (payment.MarkedForDeletion)
                            success &= CashSalePaymentPersistence.Save(conn, payment);
                    }
                    
                    // save any new or dirty invoice taxes for this invoice 
                    foreach (InvoiceSalesTax invoiceTax in invoice.InvoiceSalesTaxes)
                    {
                        // Sales taxes follow the same pattern as entries: they inherit the
                        // invoice's deletion mark and take its ID.
                        invoiceTax.MarkedForDeletion |= invoice.MarkedForDeletion;
                        invoiceTax.InvoiceID = invoice.ID;
                        success &= InvoiceSalesTaxPersistence.Save(conn, invoiceTax);
                    }

                    if (invoice.MarkedForDeletion)
                        success &= InvoicePersistence.Save(conn, invoice);
                }

                // Complete is reached only when every save returned true; otherwise the wrapper is
                // disposed without it.
                if (success)
                    trans.Complete();
            }
            
            return success;
        }

        #endregion

        #region Miscellaneous methods

        private void PopulateInvoiceChildren(List<Invoice> invoices)
        {
            // Order matters here: payments must be populated before the loop below walks
            // invoice.CashSalePayments to load their tender entries.
            PopulateInvoiceEntries(invoices);
            PopulateInvoiceSalesTaxes(invoices);
            PopulateCashSalePayments(invoices);
            
            foreach (Invoice invoice in invoices)
            {
                // Tender entries are loaded only for invoices whose type's ShortDescription maps
                // to CashSale, with one query per payment; payments on other invoice types get no
                // tender entries here.
                Definition.InvoiceType invoiceType = Definition.ShortDescriptionToInvoiceType(invoice.InvoiceType.ShortDescription);
                if (invoiceType == Definition.InvoiceType.CashSale)
                {
                    foreach (CashSalePayment cashSalePayment in invoice.CashSalePayments)
                    {
                        PopulateCashSalePaymentTenderEntries(cashSalePayment);
                    }
                }
            }
        }

        /// <summary>
        /// Groups all loaded entries by InvoiceID, then swaps each invoice's list. For example,
        /// entries for InvoiceIDs 7, 7 and 9 give {7: [first, second], 9: [third]}. Invoice 7 then
        /// gets two entries and invoice 9 gets one, while any other invoice in the list ends with
        /// an empty collection. Entries whose InvoiceID matches no invoice in the list are dropped.
        /// </summary>
        private void PopulateInvoiceEntries(List<Invoice> invoices)
        {
            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                List<InvoiceEntry> allInvoiceEntries = InvoiceEntryPersistence.ReadAll(conn, invoices);
                Dictionary<int, List<InvoiceEntry>> invoiceEntryDictionary = new Dictionary<int, List<InvoiceEntry>>();
                foreach (InvoiceEntry invoiceEntry in allInvoiceEntries)
                {
                    List<InvoiceEntry> invoiceEntries = null;
                    if (invoiceEntryDictionary.ContainsKey(invoiceEntry.InvoiceID))
                    {
                        invoiceEntries = invoiceEntryDictionary[invoiceEntry.InvoiceID];
                    }
                    else
                    {
                        invoiceEntries = new List<InvoiceEntry>();
                        invoiceEntryDictionary.Add(invoiceEntry.InvoiceID, invoiceEntries);
                    }

                    invoiceEntries.Add(invoiceEntry);
                }

                foreach (Invoice invoice in invoices)
                {
                    // Clearing first means re-populating an invoice replaces its entries instead
                    // of appending duplicates.
                    invoice.InvoiceEntries.Clear();
                    if (invoiceEntryDictionary.ContainsKey(invoice.ID))
                    {
                        invoice.InvoiceEntries.AddRange(invoiceEntryDictionary[invoice.ID]);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same grouping as PopulateInvoiceEntries, for cash sale payments; each populate
        /// method opens its own connection.
        /// </summary>
        private void PopulateCashSalePayments(List<Invoice> invoices)
        {
            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                List<CashSalePayment> allCashSalePayments = CashSalePaymentPersistence.ReadAll(conn, invoices);
                Dictionary<int, List<CashSalePayment>> cashSalePaymentDictionary = new Dictionary<int, List<CashSalePayment>>();
                foreach (CashSalePayment payment in allCashSalePayments)
                {
                    List<CashSalePayment> payments = null;
                    if (cashSalePaymentDictionary.ContainsKey(payment.InvoiceID))
                    {
                        payments = cashSalePaymentDictionary[payment.InvoiceID];
                    }
                    else
                    {
                        payments = new List<CashSalePayment>();
                        cashSalePaymentDictionary.Add(payment.InvoiceID, payments);
                    }
                    payments.Add(payment);
                }

                foreach (Invoice invoice in invoices)
                {
                    invoice.CashSalePayments.Clear();
                    if (cashSalePaymentDictionary.ContainsKey(invoice.ID))
                    {
                        invoice.CashSalePayments.AddRange(cashSalePaymentDictionary[invoice.ID]);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same grouping and clear-then-fill step for sales taxes.
        /// </summary>
        private void PopulateInvoiceSalesTaxes(List<Invoice> invoices)
        {
            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                List<InvoiceSalesTax> allInvSalesTaxes = InvoiceSalesTaxPersistence.ReadAll(conn, invoices);
                Dictionary<int, List<InvoiceSalesTax>> invoiceSalesTaxDictionary = new Dictionary<int, List<InvoiceSalesTax>>();
                foreach (InvoiceSalesTax invoiceSalesTax in allInvSalesTaxes)
                {
                    List<InvoiceSalesTax> invoiceSalesTaxes = null;
                    if (invoiceSalesTaxDictionary.ContainsKey(invoiceSalesTax.InvoiceID))
                    {
                        invoiceSalesTaxes = invoiceSalesTaxDictionary[invoiceSalesTax.InvoiceID];
                    }
                    else
                    {
                        invoiceSalesTaxes = new List<InvoiceSalesTax>();
                        invoiceSalesTaxDictionary.Add(invoiceSalesTax.InvoiceID, invoiceSalesTaxes);
                    }
                    invoiceSalesTaxes.Add(invoiceSalesTax);
                }

                foreach (Invoice invoice in invoices)
                {
                    invoice.InvoiceSalesTaxes.Clear();
                    if (invoiceSalesTaxDictionary.ContainsKey(invoice.ID))
                    {
                        invoice.InvoiceSalesTaxes.AddRange(invoiceSalesTaxDictionary[invoice.ID]);
                    }
                }
            }
        }

        /// <summary>
        /// Always leaves the payment with a fresh list. An ID of zero yields an empty list without
        /// any query; any other ID runs one query to fill it.
        /// </summary>
        private void PopulateCashSalePaymentTenderEntries(CashSalePayment cashSalePayment)
        {
            cashSalePayment.TenderEntries.Clear();

            if (cashSalePayment.ID != 0)
            {
                using (ConnectionWrapper conn = Sql.GetConnection())
                {
                    string sql = "SELECT * " +
                                  "FROM TenderEntry " +
                                  "WHERE CashSalePaymentID = @cashSalePaymentID ";

                    CommandWrapper command = Sql.CreateCommand(sql, conn);
                    Sql.SetParameter(command, "@cashSalePaymentID", Schema.TenderEntry.CashSalePaymentID, cashSalePayment.ID);
                    DataTable result = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

                    if (result != null)
                    {
                        foreach (DataRow row in result.Rows)
                        {
                            // Each entry is built from its ID and then filled from the same row by
                            // TenderEntryPersistence.Populate, rather than being re-read by ID.
                            TenderEntry tenderEntry = new TenderEntry(Sql.ReadInt(row, Schema.TenderEntry.ID));
                            TenderEntryPersistence.Populate(tenderEntry, conn, row);
                            cashSalePayment.TenderEntries.Add(tenderEntry);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
