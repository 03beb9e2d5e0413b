/*
 * Describes the columns of the CustomerAccountBalanceAged database view: an ID and money columns
 * named for balance age brackets over 90, 61 to 90, 31 to 60, 1 to 30 and current, plus a total
 * and the last payment date.
 */
using System;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema.View
{
    internal static class CustomerAccountBalanceAged
    {
		public const string DatabaseViewName = "CustomerAccountBalanceAged";
        /// <summary>
        /// Passes the DatabaseViewName constant instead of a literal, and unlike the table ID
        /// fields the last flag is not set here.
        /// </summary>
        public static readonly Field ID = new Field(DatabaseViewName, "ID", SqlDbType.Int, typeof(int), false, false, false);
        public static readonly Field BalanceOver90 = new Field(DatabaseViewName, "BalanceOver90", SqlDbType.Money, typeof(decimal), true, false, false);
        public static readonly Field Balance61To90 = new Field(DatabaseViewName, "Balance61To90", SqlDbType.Money, typeof(decimal), true, false, false);
        public static readonly Field Balance31To60 = new Field(DatabaseViewName, "Balance31To60", SqlDbType.Money, typeof(decimal), true, false, false);
        public static readonly Field Balance1To30 = new Field(DatabaseViewName, "Balance1To30", SqlDbType.Money, typeof(decimal), true, false, false);
        public static readonly Field BalanceCurrent = new Field(DatabaseViewName, "BalanceCurrent", SqlDbType.Money, typeof(decimal), true, false, false);
        public static readonly Field TotalBalance = new Field(DatabaseViewName, "TotalBalance", SqlDbType.Money, typeof(decimal), true, false, false);
        public static readonly Field LastPaymentDate = new Field(DatabaseViewName, "LastPaymentDate", SqlDbType.DateTime, typeof(DateTime), true, false, false);
    }
}
