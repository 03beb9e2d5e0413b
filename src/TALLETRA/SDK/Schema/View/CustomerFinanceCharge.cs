/*
 * Describes the columns of the CustomerFinanceCharge database view as Field descriptors, keyed by
 * DatabaseViewName rather than a table name, and giving per-customer figures such as the overdue
 * invoice count, overdue balance and unapplied credits.
 */
using System;
using System.Data;

using TORSATRA.Framework.Schema;


namespace TORSATRA.TALLETRA.SDK.Schema.View
{
    internal static class CustomerFinanceCharge
    {
        public const string DatabaseViewName = "CustomerFinanceCharge";

        /// <summary>
        /// Every field here passes true, false, false for its three flags, so even ID differs from
        /// the table schemas, where ID's last flag is true.
        /// </summary>
        public static readonly Field ID = new Field(DatabaseViewName, "ID",SqlDbType.Int,typeof(Int32),true,false,false);
        public static readonly Field CustomerID = new Field(DatabaseViewName, "CustomerID", SqlDbType.Int, typeof(Int32), true, false, false);
        public static readonly Field CustomerName = new Field(DatabaseViewName, "CustomerName", SqlDbType.NVarChar, typeof(String), 60, true, false, false);
        public static readonly Field LastAssessmentDate = new Field(DatabaseViewName, "LastAssessmentDate", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field OverdueInvoices = new Field(DatabaseViewName, "OverdueInvoices", SqlDbType.Int, typeof(Int32), true, false, false);
        public static readonly Field UnappliedCredits = new Field(DatabaseViewName, "UnappliedCredits", SqlDbType.Money, typeof(Decimal), true, false, false);
        public static readonly Field OverdueBalance = new Field(DatabaseViewName, "OverdueBalance", SqlDbType.Money, typeof(Decimal), true, false, false);
        public static readonly Field FinanceChargeToAssess = new Field(DatabaseViewName, "FinanceChargeToAssess", SqlDbType.Money, typeof(Decimal), true, false, false);
    }
}
