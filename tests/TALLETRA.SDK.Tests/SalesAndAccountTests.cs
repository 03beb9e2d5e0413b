/*
 * Exercises the invoice, referral, payment, adjustment, customer account, payment term and tender
 * data managers of one Session, against one database that every test in the class shares. Because
 * of that sharing, tests that read per customer make a new customer first and check those results
 * exactly, while whole-table reads are checked only with Contains. Helpers build saved customers,
 * tenders, invoices worth 110.00 and payments applied to a single invoice. Most tests save, read
 * back, change and resave, then set MarkedForDeletion and save once more, after which a read by ID
 * gives an object with ID 0 and the fixture confirms the delete was logged.
 */
using System;
using System.Linq;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo;
using Xunit;

namespace TORSATRA.Tests
{
    /// <summary>
    /// Jobs 32-36 and 40-42: invoices, referral histories, customer payments, account adjustments,
    /// the customer account views, payment terms, tenders and tender entries.
    /// </summary>
    public class SalesAndAccountTests : IClassFixture<TestDatabase>
    {
        /// <summary>
        /// Fixture shared by the whole class; its Count and Logged queries look at the same
        /// database the session writes to.
        /// </summary>
        private readonly TestDatabase db;
        /// <summary>
        /// One Session for every test in the class, so settings saved through it, such as the VAT
        /// flag, are seen by all the other tests.
        /// </summary>
        private readonly Session session;

        public SalesAndAccountTests(TestDatabase fixture)
        {
            db = fixture;
            session = fixture.Session;
        }

        /// <summary>
        /// Saves the customer, with its code equal to its name, and fails the test if the save does
        /// not succeed; later queries depend on the customer's ID.
        /// </summary>
        private Customer NewCustomer(string name)
        {
            Customer customer = new Customer { Name = name, Code = name };
            Assert.True(session.CustomerDataManager.SaveCustomer(customer));
            return customer;
        }

        /// <summary>
        /// Reads the stored Definition row for an invoice type, so that the invoice refers to a
        /// saved definition.
        /// </summary>
        private Definition Def(Definition.InvoiceType type) { return session.DefinitionDataManager.ReadDefinition(type); }

        /// <summary>
        /// An invoice of the customer with entries worth 100.00 and a 10.00 tax line.
        /// </summary>
        private Invoice NewInvoice(Customer customer, Definition.InvoiceType type, DateTime date)
        {
            // The number is built from the date's ticks, so invoices made for different dates get
            // different numbers.
            Invoice invoice = new Invoice { InvoiceNumber = "N" + date.Ticks, InvoiceType = Def(type), Customer = customer, InvoiceDate = date };
            invoice.QuoteStatus = session.DefinitionDataManager.ReadDefinition(Definition.QuoteStatus.Open);
            // The totals add up as 2 x 30.00 = 60.00 plus 40.00 at the default quantity, which is
            // 100.00; with the 10.00 tax below, the invoice totals 110.00.
            invoice.InvoiceEntries.Add(new InvoiceEntry { ItemDescription = "Cut", Quantity = 2, UnitPrice = 30m });
            invoice.InvoiceEntries.Add(new InvoiceEntry { ItemDescription = "Wash", UnitPrice = 40m });
            invoice.InvoiceSalesTaxes.Add(new InvoiceSalesTax { SalesTax = new SalesTax(1), TaxableAmount = 100m, SalesTaxAmount = 10m });
            Assert.True(session.InvoiceDataManager.SaveInvoice(invoice));
            return invoice;
        }

        /// <summary>
        /// Covers the whole life of an invoice: save, every kind of read, update, then delete.
        /// </summary>
        [Fact]
        public void Job32_InvoiceWithEntriesAndTaxesIsSavedReadAndDeleted()
        {
            var invoices = session.InvoiceDataManager;
            Customer customer = NewCustomer("Invoiced");
            DateTime day = new DateTime(2020, 3, 5);
            // The invoice time is 23:30 on the day, so the read by date range below finds it only
            // if the end date covers the whole day.
            Invoice invoice = NewInvoice(customer, Definition.InvoiceType.Invoice, day.AddHours(23.5));

            Invoice read = invoices.ReadInvoice(invoice.ID);
            Assert.Equal("INV", read.InvoiceType.ShortDescription);
            Assert.Equal(110m, read.TotalAmount(false));
            Assert.Contains(invoices.ReadInvoices(), i => i.ID == invoice.ID && i.InvoiceSalesTaxes.Count == 1);
            Assert.Equal(2, invoices.ReadInvoiceDictionary()[invoice.ID].InvoiceEntries.Count);
            Assert.Equal(invoice.ID, invoices.ReadInvoicesByCustomer(customer.ID).Single().ID);
            // The end date counts as a whole day; the type must match.
            Assert.Contains(invoices.ReadInvoices(Definition.InvoiceType.Invoice, day, day), i => i.ID == invoice.ID);
            // A Quote filter leaves out this invoice even though its date is in range.
            Assert.Empty(invoices.ReadInvoices(Definition.InvoiceType.Quote, day, day));
            // A range that starts on the next day leaves out an invoice from late on the day
            // before.
            Assert.Empty(invoices.ReadInvoices(Definition.InvoiceType.Invoice, day.AddDays(1), day.AddDays(9)));
            InvoiceBalance balance = invoices.ReadInvoiceBalance(invoice.ID);
            // No payments have been made, so the amount paid is 0 and the balance equals the
            // 110.00 total.
            Assert.Equal(new[] { 110m, 0m, 110m }, new[] { balance.TotalAmount, balance.AmountPaid, balance.Balance });

            read.Notes = "changed";
            // The quantity goes from 2 to 3, so this entry becomes 3 x 30.00 = 90.00, and flagging
            // the other entry removes it when the invoice is saved.
            read.InvoiceEntries[0].Quantity = 3;
            read.InvoiceEntries[1].MarkedForDeletion = true;
            Assert.True(invoices.SaveInvoice(read));
            read = invoices.ReadInvoice(invoice.ID);
            Assert.Equal("changed", read.Notes);
            Assert.Equal(90m, read.InvoiceEntries.Single().TotalPrice);

            read.MarkedForDeletion = true;
            Assert.True(invoices.SaveInvoice(read));
            // A deleted invoice reads back as an empty object with ID 0 rather than as null.
            Assert.Equal(0, invoices.ReadInvoice(invoice.ID).ID);
            // Deleting the invoice also removes its entries, and the delete of its tax line is
            // logged as well.
            Assert.Equal(0, db.Count("InvoiceEntry", "InvoiceID", invoice.ID));
            Assert.True(db.Logged("Invoice", invoice.ID) && db.Logged("InvoiceSalesTax", read.InvoiceSalesTaxes[0].ID));
        }

        /// <summary>
        /// The cash sale payment and its tender entry are saved only through the invoice that holds
        /// them, so the invoice's save must also store its child rows.
        /// </summary>
        [Fact]
        public void Job32_CashSalePaymentWithTenderEntriesIsSavedReadAndDeleted()
        {
            Tender cash = NewTender("Cash");
            Invoice sale = new Invoice { InvoiceNumber = "CS1", InvoiceType = Def(Definition.InvoiceType.CashSale), Customer = NewCustomer("Cash buyer") };
            sale.InvoiceEntries.Add(new InvoiceEntry { ItemDescription = "Comb", UnitPrice = 12.5m });
            CashSalePayment payment = new CashSalePayment { Amount = 12.5m };
            payment.TenderEntries.Add(new TenderEntry { Description = "Cash", Tender = cash, Amount = 12.5m });
            sale.CashSalePayments.Add(payment);
            Assert.True(session.InvoiceDataManager.SaveInvoice(sale));

            CashSalePayment read = session.InvoiceDataManager.ReadCashSalePayment(payment.ID);
            Assert.Equal(12.5m, read.TenderEntries.Single().Amount);
            // A freshly read payment is not dirty, so resaving it unchanged would not count as a
            // change.
            Assert.False(read.IsDirty);
            Assert.Equal(cash.ID, session.InvoiceDataManager.ReadInvoice(sale.ID).CashSalePayments.Single().TenderEntries.Single().Tender.ID);
            InvoiceBalance balance = session.InvoiceDataManager.ReadInvoiceBalance(sale.ID);
            // The payment of 12.50 covers the single entry of 12.50 at the default quantity, so
            // the balance is 0.
            Assert.Equal(new[] { 12.5m, 12.5m, 0m }, new[] { balance.TotalAmount, balance.AmountPaid, balance.Balance });

            // Deleting the sale removes its payment and that payment's tender entries.
            sale.MarkedForDeletion = true;
            Assert.True(session.InvoiceDataManager.SaveInvoice(sale));
            Assert.Equal(0, session.InvoiceDataManager.ReadCashSalePayment(payment.ID).ID);
            Assert.Equal(0, db.Count("TenderEntry", "CashSalePaymentID", payment.ID));
            Assert.True(db.Logged("CashSalePayment", payment.ID));
        }

        /// <summary>
        /// Runs with no database; it checks only the totals the Invoice computes in memory.
        /// </summary>
        [Fact]
        public void InvoiceTotalsFollowTheVatSetting()
        {
            Invoice invoice = new Invoice();
            invoice.InvoiceEntries.Add(new InvoiceEntry { Quantity = 2.5, UnitPrice = 10.01m });
            // Rows marked for deletion are left out of every total: the 85.00 entry here and the
            // 3.00 tax below.
            invoice.InvoiceEntries.Add(new InvoiceEntry { UnitPrice = 85m, MarkedForDeletion = true });
            invoice.InvoiceEntries.Add(new InvoiceEntry { UnitPrice = 84.98m });
            invoice.InvoiceSalesTaxes.Add(new InvoiceSalesTax { SalesTaxAmount = 10m });
            invoice.InvoiceSalesTaxes.Add(new InvoiceSalesTax { SalesTaxAmount = 3m, MarkedForDeletion = true });

            // 2.5 x 10.01 = 25.025 rounds to the even cent, 25.02.
            Assert.Equal(25.02m, invoice.InvoiceEntries[0].TotalPrice);
            // Without VAT the entries give the subtotal, 25.02 + 84.98 = 110.00, and the 10.00 tax
            // is added on top, giving 120.00.
            Assert.Equal(110m, invoice.Subtotal(false));
            Assert.Equal(120m, invoice.TotalAmount(false));
            // With VAT the entry prices already include tax, so the subtotal is 110.00 - 10.00 =
            // 100.00 and the total stays at 110.00.
            Assert.Equal(100m, invoice.Subtotal(true));
            Assert.Equal(110m, invoice.TotalAmount(true));
        }

        [Fact]
        public void InvoiceBalanceLeavesOutTaxUnderVatAndVoidedPaymentsAndInvoices()
        {
            Customer customer = NewCustomer("Balances");
            Invoice invoice = NewInvoice(customer, Definition.InvoiceType.Invoice, DateTime.Today);
            // The 60.00 payment is saved as voided, so the balance below still shows the full
            // 110.00.
            NewPayment(customer, invoice, 60m, DateTime.Today, true);
            Assert.Equal(110m, session.InvoiceDataManager.ReadInvoiceBalance(invoice.ID).Balance);

            var business = session.BusinessInformationDataManager;
            BusinessInformation information = business.ReadBusinessInformation();
            // Under VAT the balance total is the entry sum of 100.00, and the 10.00 tax line is
            // not added to it.
            information.IsVAT = true;
            Assert.True(business.SaveBusinessInformation(information));
            try
            {
                Assert.Equal(100m, session.InvoiceDataManager.ReadInvoiceBalance(invoice.ID).TotalAmount);
            }
            finally
            {
                information.IsVAT = false;
                Assert.True(business.SaveBusinessInformation(information));
            }

            // Once the invoice is voided, neither its balance nor the customer's account counts
            // it, and the earlier voided payment counts for nothing either, so both come to 0.
            invoice.IsVoided = true;
            Assert.True(session.InvoiceDataManager.SaveInvoice(invoice));
            Assert.Equal(0m, session.InvoiceDataManager.ReadInvoiceBalance(invoice.ID).Balance);
            Assert.Equal(0m, session.CustomerAccountDataManager.ReadCustomerAccountBalance(customer.ID).TotalBalance);
        }

        [Fact]
        public void AFailingEntryRollsTheWholeInvoiceBack()
        {
            Customer customer = NewCustomer("Rollback");
            Invoice invoice = new Invoice { InvoiceNumber = "R1", InvoiceType = Def(Definition.InvoiceType.Invoice), Customer = customer };
            // The null description makes saving the entry fail after the invoice row has been
            // written.
            invoice.InvoiceEntries.Add(new InvoiceEntry { ItemDescription = null });

            Assert.False(session.InvoiceDataManager.SaveInvoice(invoice));
            // The failed save must leave no invoice behind, so the invoice and its entries are
            // written as one unit that is undone as a whole.
            Assert.Empty(session.InvoiceDataManager.ReadInvoicesByCustomer(customer.ID));
        }

        [Fact]
        public void Job33_ReferralHistoryIsSavedReadAndDeleted()
        {
            DefinitionCategory types = session.DefinitionDataManager.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.ReferralType);
            // Adds a referral type to the category and saves it; the first definition in the
            // category is then used, and the FR check below confirms it is the one just added.
            types.Definitions.Add(new Definition { Description = "Friend", ShortDescription = "FR" });
            Assert.True(session.DefinitionDataManager.SaveDefinitionCategory(types));
            var referrals = session.ReferralHistoryDataManager;
            // The referred customer and the referring customer are two distinct saved customers,
            // and the read below checks that the referrer's ID survives the round trip.
            ReferralHistory referral = new ReferralHistory { ReferralType = types.Definitions[0], Customer = NewCustomer("Referred"), ReferringCustomer = NewCustomer("Referrer") };
            Assert.True(referrals.SaveReferralHistory(referral));

            ReferralHistory read = referrals.ReadReferralHistory(referral.ID);
            Assert.Equal("FR", read.ReferralType.ShortDescription);
            Assert.Equal(referral.ReferringCustomer.ID, read.ReferringCustomer.ID);
            Assert.Contains(referrals.ReadReferralHistories(), r => r.ID == referral.ID);
            Assert.True(referrals.ReadReferralHistoryDictionary().ContainsKey(referral.ID));

            read.IsReferredOut = true;
            Assert.True(referrals.SaveReferralHistory(read));
            Assert.True(referrals.ReadReferralHistory(referral.ID).IsReferredOut);
            read.MarkedForDeletion = true;
            Assert.True(referrals.SaveReferralHistory(read));
            Assert.Equal(0, referrals.ReadReferralHistory(referral.ID).ID);
            Assert.True(db.Logged("ReferralHistory", referral.ID));
        }

        private Tender NewTender(string description)
        {
            // Every tender made here has the Cash tender type and is active.
            Tender tender = new Tender { Description = description, TenderType = session.DefinitionDataManager.ReadDefinition(Definition.TenderType.Cash), IsActive = true };
            Assert.True(session.TenderDataManager.SaveTender(tender));
            return tender;
        }

        /// <summary>
        /// Saves a payment with a single entry that applies the whole amount to one invoice; the
        /// number is built from the amount, and isVoided lets a test make a payment that is not
        /// counted.
        /// </summary>
        private CustomerPayment NewPayment(Customer customer, Invoice invoice, decimal amount, DateTime date, bool isVoided)
        {
            CustomerPayment payment = new CustomerPayment { Customer = customer, PaymentDate = date, CustomerPaymentNumber = "P" + amount, Amount = amount, IsVoided = isVoided };
            payment.CustomerPaymentEntries.Add(new CustomerPaymentEntry { Invoice = invoice, Amount = amount });
            Assert.True(session.CustomerPaymentDataManager.SaveCustomerPayment(payment));
            return payment;
        }

        [Fact]
        public void Job34_CustomerPaymentWithEntriesAndTenderEntriesIsSavedReadAndDeleted()
        {
            var payments = session.CustomerPaymentDataManager;
            Customer customer = NewCustomer("Payer");
            Invoice invoice = NewInvoice(customer, Definition.InvoiceType.Invoice, DateTime.Today);
            CustomerPayment payment = new CustomerPayment { Customer = customer, PaymentDate = DateTime.Today, CustomerPaymentNumber = "P1", Amount = 60m };
            payment.CustomerPaymentEntries.Add(new CustomerPaymentEntry { Invoice = invoice, Amount = 60m });
            // The tender entry carries its own tender, saved first by NewTender, along with a
            // check number that the read below checks.
            payment.TenderEntries.Add(new TenderEntry { Description = "Check", Tender = NewTender("Check"), Amount = 60m, CheckNumber = "1001" });
            Assert.True(payments.SaveCustomerPayment(payment));

            CustomerPayment read = payments.ReadCustomerPayment(payment.ID);
            Assert.Equal(invoice.ID, read.CustomerPaymentEntries.Single().Invoice.ID);
            Assert.Equal("1001", read.TenderEntries.Single().CheckNumber);
            Assert.Contains(payments.ReadCustomerPayments(), p => p.ID == payment.ID && p.TenderEntries.Count == 1);
            Assert.Single(payments.ReadCustomerPaymentDictionary()[payment.ID].CustomerPaymentEntries);
            Assert.Equal(payment.CustomerPaymentEntries[0].ID, payments.ReadCustomerPaymentEntriesForInvoice(invoice.ID).Single().ID);
            // The 60.00 payment reduces the 110.00 invoice to a balance of 50.00.
            Assert.Equal(50m, session.InvoiceDataManager.ReadInvoiceBalance(invoice.ID).Balance);

            read.Reference = "changed";
            // Changing the entry amount from 60.00 to 55.00 and resaving updates the existing
            // entry in place, so exactly one entry remains, now holding 55.00.
            read.CustomerPaymentEntries[0].Amount = 55m;
            Assert.True(payments.SaveCustomerPayment(read));
            Assert.Equal("changed", payments.ReadCustomerPayment(payment.ID).Reference);
            Assert.Equal(55m, payments.ReadCustomerPaymentEntriesForInvoice(invoice.ID).Single().Amount);

            // Deleting the payment also removes its entries and tender entries, and both deletes
            // are logged.
            read.MarkedForDeletion = true;
            Assert.True(payments.SaveCustomerPayment(read));
            Assert.Equal(0, payments.ReadCustomerPayment(payment.ID).ID);
            Assert.Empty(payments.ReadCustomerPaymentEntriesForInvoice(invoice.ID));
            Assert.Empty(session.TenderEntryDataManager.ReadCustomerPaymentTenderEntries(payment.ID));
            Assert.True(db.Logged("CustomerPayment", payment.ID) && db.Logged("TenderEntry", read.TenderEntries[0].ID));
        }

        [Fact]
        public void Job35_AccountAdjustmentIsSavedReadByCustomerAndDatesAndDeleted()
        {
            var adjustments = session.AccountAdjustmentDataManager;
            Customer customer = NewCustomer("Adjusted");
            // The adjustment falls at 18:00 on the last day of the month and is negative, which
            // checks that a credit amount round-trips.
            AccountAdjustment adjustment = new AccountAdjustment { Customer = customer, Date = new DateTime(2021, 6, 30, 18, 0, 0), Amount = -7.5m, Notes = "goodwill" };
            Assert.True(adjustments.SaveAccountAdjustment(adjustment));

            // Counting from this first day of the month, june.AddDays(29) is the day of the
            // adjustment and june.AddDays(30) is the day after it.
            DateTime june = new DateTime(2021, 6, 1);
            Assert.Equal(-7.5m, adjustments.ReadAccountAdjustment(adjustment.ID).Amount);
            Assert.Contains(adjustments.ReadAccountAdjustments(), a => a.ID == adjustment.ID);
            Assert.True(adjustments.ReadAccountAdjustmentDictionary().ContainsKey(adjustment.ID));
            // The end date counts as a whole day.
            Assert.Equal(adjustment.ID, adjustments.ReadAccountAdjustments(customer.ID, june, june.AddDays(29)).Single().ID);
            // A range that starts the day after the adjustment leaves it out.
            Assert.Empty(adjustments.ReadAccountAdjustments(customer.ID, june.AddDays(30), june.AddDays(60)));
            // The same dates queried for a different customer ID return nothing, so the customer
            // filter applies on top of the dates.
            Assert.Empty(adjustments.ReadAccountAdjustments(customer.ID + 1, june, june.AddDays(29)));
            // A time of day on either date is ignored.
            Assert.Single(adjustments.ReadAccountAdjustments(customer.ID, june.AddDays(29).AddHours(20), june.AddDays(29).AddHours(20)));
            // The end date's time is dropped, so a range ending at 20:00 the day before covers
            // only that day and leaves out the adjustment at 18:00 on the next day.
            Assert.Empty(adjustments.ReadAccountAdjustments(customer.ID, june, june.AddDays(28).AddHours(20)));

            // An adjustment can be resaved after its first save, and the new amount replaces the
            // old one.
            adjustment.Amount = 8m;
            Assert.True(adjustments.SaveAccountAdjustment(adjustment));
            Assert.Equal(8m, adjustments.ReadAccountAdjustment(adjustment.ID).Amount);
            adjustment.MarkedForDeletion = true;
            Assert.True(adjustments.SaveAccountAdjustment(adjustment));
            Assert.Equal(0, adjustments.ReadAccountAdjustment(adjustment.ID).ID);
            Assert.True(db.Logged("AccountAdjustment", adjustment.ID));
        }

        [Fact]
        public void Job36_AccountDetailsBalanceAndAgedBalanceAddUpTheSavedRecords()
        {
            var account = session.CustomerAccountDataManager;
            Customer customer = NewCustomer("Account");
            DateTime today = DateTime.Today;
            // Invoice dated 45 days ago; the quote 40 days ago must not appear in any account
            // view.
            Invoice invoice = NewInvoice(customer, Definition.InvoiceType.Invoice, today.AddDays(-45));
            NewInvoice(customer, Definition.InvoiceType.Quote, today.AddDays(-40));
            NewPayment(customer, invoice, 60m, today.AddDays(-10), false);
            // This 20.00 payment is voided, so it shows up as a line in the details but changes no
            // total.
            NewPayment(customer, invoice, 20m, today.AddDays(-5), true);
            Assert.True(session.AccountAdjustmentDataManager.SaveAccountAdjustment(new AccountAdjustment { Customer = customer, Date = today, Amount = 5m }));

            // Invoice 110.00, payment 60.00 applied to it, a voided payment and a quote that count
            // for nothing, and an adjustment of 5.00.
            var details = account.ReadCustomerAccountDetails(customer.ID, today.AddDays(-60), today);
            // The lines come in date order, each with the running total after it.
            Assert.Equal(new[] { "Invoice", "CustomerPayment", "CustomerPayment", "AccountAdjustment" }, details.Select(d => d.SourceTable));
            // 110.00 for the invoice, minus 60.00 gives 50.00, the voided payment leaves 50.00,
            // and the 5.00 adjustment raises it to 55.00, so an adjustment adds to what the
            // customer owes.
            Assert.Equal(new[] { 110m, 50m, 50m, 55m }, details.Select(d => d.RunningTotal));
            CustomerAccountDetail invoiceLine = details[0];
            // The invoice line shows the payments applied to it: 110.00 - 60.00 = 50.00 still
            // owed, with the whole 110.00 as the charge.
            Assert.Equal(new[] { 110m, 60m, 50m, 110m }, new[] { invoiceLine.InvoiceAmount, invoiceLine.InvoiceAmountPaid, invoiceLine.InvoiceBalance, invoiceLine.Charge });
            // From 9 days ago to today, the payment 10 days ago drops out, leaving the voided
            // payment and the adjustment.
            Assert.Equal(2, account.ReadCustomerAccountDetails(customer.ID, today.AddDays(-9), today).Count);
            // An end at noon yesterday still covers all of yesterday but not today, so only the
            // voided payment 5 days ago is left.
            Assert.Single(account.ReadCustomerAccountDetails(customer.ID, today.AddDays(-9), today.AddDays(-1).AddHours(12)));

            CustomerAccountBalance balance = account.ReadCustomerAccountBalance(customer.ID);
            // The totals give 110.00 - 60.00 + 5.00 = 55.00, with the voided payment and the quote
            // left out.
            Assert.Equal(new[] { 110m, 60m, 5m, 55m }, new[] { balance.TotalInvoiceAmount, balance.TotalCustomerPaymentAmount, balance.TotalAdjustmentAmount, balance.TotalBalance });
            // The last date is that of the most recent record, the adjustment made today.
            Assert.Equal(today, balance.LastDate);

            CustomerAccountBalanceAged aged = account.ReadCustomerAccountBalanceAged(customer.ID);
            // The 50.00 still owed on the 45-day-old invoice falls in the 31 to 60 day bucket, and
            // today's 5.00 adjustment counts as current.
            Assert.Equal(new[] { 0m, 0m, 50m, 0m, 5m, 55m }, new[] { aged.BalanceOver90, aged.Balance61To90, aged.Balance31To60, aged.Balance1To30, aged.BalanceCurrent, aged.TotalBalance });
            // The last payment date is 10 days ago, not the voided payment 5 days ago.
            Assert.Equal(today.AddDays(-10), aged.LastPaymentDate);
        }

        [Fact]
        public void InvoiceBalanceRoundsEachEntryAsTheInvoiceDoes()
        {
            Customer customer = NewCustomer("HalfCent");
            Invoice invoice = new Invoice { InvoiceNumber = "HC", InvoiceType = Def(Definition.InvoiceType.Invoice), Customer = customer, InvoiceDate = DateTime.Today };
            invoice.QuoteStatus = session.DefinitionDataManager.ReadDefinition(Definition.QuoteStatus.Open);
            invoice.InvoiceEntries.Add(new InvoiceEntry { Quantity = 2, UnitPrice = 14m });
            invoice.InvoiceEntries.Add(new InvoiceEntry { UnitPrice = 45m });
            // 1.5 x 3.35 = 5.025 rounds to 5.02, so the total is 28.00 + 45.00 + 5.02 = 78.02.
            invoice.InvoiceEntries.Add(new InvoiceEntry { Quantity = 1.5, UnitPrice = 3.35m });
            Assert.True(session.InvoiceDataManager.SaveInvoice(invoice));
            Assert.Equal(78.02m, invoice.TotalAmount(false));

            NewPayment(customer, invoice, 78.02m, DateTime.Today, false);
            InvoiceBalance balance = session.InvoiceDataManager.ReadInvoiceBalance(invoice.ID);
            // The balance read from the database reaches the same 78.02 the invoice computes, so a
            // payment of exactly that amount clears it to 0.
            Assert.Equal(new[] { 78.02m, 0m }, new[] { balance.TotalAmount, balance.Balance });
        }

        [Fact]
        public void APaymentOnAVoidedInvoiceIsACreditInEveryAccountView()
        {
            var account = session.CustomerAccountDataManager;
            Customer customer = NewCustomer("VoidedInvoice");
            DateTime paid = DateTime.Today.AddDays(-40);
            Invoice invoice = NewInvoice(customer, Definition.InvoiceType.Invoice, paid);
            // A payment of 20.00 made 40 days ago on the same day as the invoice, after which the
            // invoice is voided.
            NewPayment(customer, invoice, 20m, paid, false);
            invoice.IsVoided = true;
            Assert.True(session.InvoiceDataManager.SaveInvoice(invoice));

            // The voided invoice counts 0 while the payment still counts, so the customer is owed
            // 20.00 and the balance is -20.00.
            Assert.Equal(-20m, account.ReadCustomerAccountBalance(customer.ID).TotalBalance);
            CustomerAccountBalanceAged aged = account.ReadCustomerAccountBalanceAged(customer.ID);
            // The credit is aged by the payment date, 40 days ago, so it lands in the 31 to 60 day
            // bucket.
            Assert.Equal(new[] { -20m, -20m }, new[] { aged.Balance31To60, aged.TotalBalance });
            Assert.Equal(-20m, account.ReadCustomerAccountDetails(customer.ID, paid, DateTime.Today).Single(d => d.SourceTable == "CustomerPayment").Balance);
        }

        [Fact]
        public void Job40_PaymentTermIsSavedReadAndDeleted()
        {
            var terms = session.PaymentTermDataManager;
            // Grace days start at 30 and are changed to 45 below to check that an update is
            // stored.
            PaymentTerm term = new PaymentTerm { Code = "NET30", Description = "Net 30 days", GraceDays = 30 };
            Assert.True(terms.SavePaymentTerm(term));

            Assert.Contains(terms.ReadPaymentTerms(), t => t.ID == term.ID);
            Assert.Equal("NET30", terms.ReadPaymentTermDictionary()[term.ID].Code);
            term.GraceDays = 45;
            Assert.True(terms.SavePaymentTerm(term));
            Assert.Equal(45, terms.ReadPaymentTerm(term.ID).GraceDays);
            term.MarkedForDeletion = true;
            Assert.True(terms.SavePaymentTerm(term));
            Assert.Equal(0, terms.ReadPaymentTerm(term.ID).ID);
            Assert.True(db.Logged("PaymentTerm", term.ID));
        }

        [Fact]
        public void Job41_TenderIsSavedReadAndDeleted()
        {
            var tenders = session.TenderDataManager;
            Tender tender = NewTender("Visa");

            Tender read = tenders.ReadTender(tender.ID);
            // NewTender gives every tender the Cash type, whose short description is CS.
            Assert.Equal("CS", read.TenderType.ShortDescription);
            Assert.Contains(tenders.ReadTenders(), t => t.ID == tender.ID);
            Assert.True(tenders.ReadTenderDictionary().ContainsKey(tender.ID));
            read.IsEDCVerificationRequired = true;
            Assert.True(tenders.SaveTender(read));
            Assert.True(tenders.ReadTender(tender.ID).IsEDCVerificationRequired);
            read.MarkedForDeletion = true;
            Assert.True(tenders.SaveTender(read));
            Assert.Equal(0, tenders.ReadTender(tender.ID).ID);
            Assert.True(db.Logged("Tender", tender.ID));
        }

        [Fact]
        public void Job42_TenderEntryIsSavedReadByPaymentAndDeleted()
        {
            var entries = session.TenderEntryDataManager;
            Customer customer = NewCustomer("Tendered");
            CustomerPayment payment = NewPayment(customer, NewInvoice(customer, Definition.InvoiceType.Invoice, DateTime.Today), 30m, DateTime.Today, false);
            // The tender entry is linked to an existing payment only through CustomerPaymentID and
            // is saved directly through the tender entry manager.
            TenderEntry entry = new TenderEntry { Description = "Card", Tender = NewTender("Card"), CustomerPaymentID = payment.ID, Amount = 30m, CardNumber = "4111" };
            Assert.True(entries.SaveTenderEntry(entry));

            Assert.Contains(entries.ReadTenderEntries(), e => e.ID == entry.ID);
            Assert.True(entries.ReadTenderEntryDictionary().ContainsKey(entry.ID));
            Assert.Equal(entry.ID, entries.ReadCustomerPaymentTenderEntries(payment.ID).Single().ID);

            entry.Amount = 25m;
            Assert.True(entries.SaveTenderEntry(entry));
            Assert.Equal(25m, entries.ReadTenderEntry(entry.ID).Amount);
            entry.MarkedForDeletion = true;
            Assert.True(entries.SaveTenderEntry(entry));
            // After the delete, the payment has no tender entries left, though the payment itself
            // remains.
            Assert.Empty(entries.ReadCustomerPaymentTenderEntries(payment.ID));
            Assert.True(db.Logged("TenderEntry", entry.ID));
        }
    }
}
