/*
 * Describes the columns of the CustomerAccountBalance database view in the same Field form as the
 * table classes, but keyed by DatabaseViewName instead of DatabaseTableName. It has no
 * DateCreated, LastUpdated or DBRowVersion fields.
 */
using System;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema.View
{
    internal static class CustomerAccountBalance
    {
        public const string DatabaseViewName = "CustomerAccountBalance";

        /// <summary>
        /// Unlike the ID fields in the table classes, this ID passes false as its last boolean.
        /// </summary>
        public static readonly Field ID = new Field(DatabaseViewName           , "ID"                          , SqlDbType.Int             ,                            typeof(int), false, false, false);
        /// <summary>
        /// Every field here except ID passes true as its first boolean.
        /// </summary>
        public static readonly Field LastDate = new Field(DatabaseViewName     , "LastDate"                    , SqlDbType.DateTime        ,                       typeof(DateTime), true , false, false);
        /// <summary>
        /// Money columns pair with decimal; each total below follows the same pattern.
        /// </summary>
        public static readonly Field TotalInvoiceAmount = new Field(DatabaseViewName, "TotalInvoiceAmount"        , SqlDbType.Money         ,                        typeof(decimal), true , false, false);
        public static readonly Field TotalCustomerPaymentAmount = new Field(DatabaseViewName, "TotalCustomerPaymentAmount"        , SqlDbType.Money         ,                        typeof(decimal), true , false, false);
        public static readonly Field TotalAdjustmentAmount = new Field(DatabaseViewName, "TotalAdjustmentAmount"        , SqlDbType.Money         ,                        typeof(decimal), true , false, false);
        public static readonly Field TotalCharge = new Field(DatabaseViewName, "TotalCharge"        , SqlDbType.Money         ,                        typeof(decimal), true , false, false);
        public static readonly Field TotalCredit = new Field(DatabaseViewName, "TotalCredit"        , SqlDbType.Money         ,                        typeof(decimal), true , false, false);
        public static readonly Field TotalBalance = new Field(DatabaseViewName, "TotalBalance"        , SqlDbType.Money         ,                        typeof(decimal), true , false, false);
    }
}
