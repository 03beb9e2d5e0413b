/*
 * Describes the InvoiceSalesTax table's columns as Field descriptors, linking a SalesTaxID and an
 * InvoiceID with a TaxableAmount and a SalesTaxAmount, both Money columns mapped to Decimal.
 */
using System;
using System.Data;

using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
    static class InvoiceSalesTax
    {
        public const string DatabaseTableName = "InvoiceSalesTax";

        /// <summary>
        /// As in the other table schemas, ID is the one field whose last flag is true.
        /// </summary>
        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(Int32), false, false, true);
        /// <summary>
        /// SalesTaxID and InvoiceID both pass true as the second flag, as the other ID-referencing
        /// columns in these schemas do.
        /// </summary>
        public static readonly Field SalesTaxID = new Field(DatabaseTableName, "SalesTaxID", SqlDbType.Int, typeof(Int32), false, true, false);
        public static readonly Field InvoiceID = new Field(DatabaseTableName, "InvoiceID", SqlDbType.Int, typeof(Int32), false, true, false);
        public static readonly Field TaxableAmount = new Field(DatabaseTableName, "TaxableAmount", SqlDbType.Money, typeof(Decimal), false, false, false);
        public static readonly Field SalesTaxAmount = new Field(DatabaseTableName, "SalesTaxAmount", SqlDbType.Money, typeof(Decimal), false, false, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
