/*
 * Describes the columns of the CustomerPaymentCredit database view as Field descriptors keyed by
 * DatabaseViewName. They combine payment details such as date, number, reference and amount with
 * InvoiceID, IsSelected, TotalApplied, Credit and AmountToApply.
 */
using System;
using System.Data;

using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema.View
{
    internal static class CustomerPaymentCredit
    {
        public const string DatabaseViewName = "CustomerPaymentCredit";

        /// <summary>
        /// Every field passes false for the last two flags, ID included, unlike the table schemas,
        /// where ID's last flag is true.
        /// </summary>
        public static readonly Field ID = new Field(DatabaseViewName, "ID", SqlDbType.Int, typeof(Int32), false, false, false);
        public static readonly Field CustomerID = new Field(DatabaseViewName, "CustomerID", SqlDbType.Int, typeof(Int32), false, false, false);
        /// <summary>
        /// Bit columns map to Boolean, and the two NVarChar fields below carry sizes 20 and 80.
        /// </summary>
        public static readonly Field IsVoided = new Field(DatabaseViewName, "IsVoided", SqlDbType.Bit, typeof(Boolean), false, false, false);

        /// <summary>
        /// The first flag is true here and for IsSelected, Reference, TotalApplied, Credit and
        /// AmountToApply, and false for the remaining fields.
        /// </summary>
        public static readonly Field InvoiceID = new Field(DatabaseViewName, "InvoiceID", SqlDbType.Int, typeof(Int32), true, false, false);
        public static readonly Field IsSelected = new Field(DatabaseViewName, "IsSelected", SqlDbType.Bit, typeof(Boolean), true, false, false);
        public static readonly Field PaymentDate = new Field(DatabaseViewName, "PaymentDate", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field CustomerPaymentNumber = new Field(DatabaseViewName, "CustomerPaymentNumber", SqlDbType.NVarChar, typeof(String), 20, false, false, false);
        public static readonly Field Reference = new Field(DatabaseViewName, "Reference", SqlDbType.NVarChar, typeof(String), 80, true, false, false);
        public static readonly Field Amount = new Field(DatabaseViewName, "Amount", SqlDbType.Money, typeof(Decimal), false, false, false);
        public static readonly Field TotalApplied = new Field(DatabaseViewName, "TotalApplied", SqlDbType.Money, typeof(Decimal), true, false, false);
        public static readonly Field Credit = new Field(DatabaseViewName, "Credit", SqlDbType.Money, typeof(Decimal), true, false, false);
        public static readonly Field AmountToApply = new Field(DatabaseViewName, "AmountToApply", SqlDbType.Money, typeof(Decimal), true, false, false);
    }
}
