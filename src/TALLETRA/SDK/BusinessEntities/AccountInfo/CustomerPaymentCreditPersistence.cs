/*
 * Maps rows of CustomerPaymentCredit to CustomerPaymentCredit objects and offers reads only, with
 * no save or delete. Read loads one row by ID and ReadAll loads every row. Both hand each row to
 * Populate, which copies the columns listed in the view schema onto the entity and then clears its
 * dirty flag. Callers pass in an open connection; the class opens none itself.
 */
using System.Data;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Schema.View;

using TORSATRA.TALLETRA.SDK.Schema;
using CustomerPaymentCreditViewSchema = TORSATRA.TALLETRA.SDK.Schema.View.CustomerPaymentCredit;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
    internal static class CustomerPaymentCreditPersistence
    {
        internal static CustomerPaymentCredit Read(ConnectionWrapper connection, int id)
        {
            CustomerPaymentCredit CustomerPaymentCredit = new CustomerPaymentCredit();


            // An ID of 0 skips the query. A lookup that finds no row also skips Populate. In both
            // cases the caller gets a blank entity, never null.
            if (id != 0)
            {
                string sql = "SELECT * FROM [CustomerPaymentCredit] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(sql, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = id;
                DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
                if (row != null)
                {
                    Populate(CustomerPaymentCredit, connection, row);
                }
            }

            return CustomerPaymentCredit;
        }

        internal static System.Collections.Generic.List<CustomerPaymentCredit> ReadAll(ConnectionWrapper connection)
        {
            System.Collections.Generic.List<CustomerPaymentCredit> CustomerPaymentCredits = new System.Collections.Generic.List<CustomerPaymentCredit>();
            string sql = "SELECT * FROM [CustomerPaymentCredit]";
            CommandWrapper command = Sql.CreateCommand(sql, connection);
            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
            CustomerPaymentCredit CustomerPaymentCredit;
            foreach (DataRow row in table.Rows)
            {
                // A new entity is created for each row, so no two list items share an instance.
                CustomerPaymentCredit = new CustomerPaymentCredit();
                Populate(CustomerPaymentCredit, connection, row);
                CustomerPaymentCredits.Add(CustomerPaymentCredit);
            }

            return CustomerPaymentCredits;
        }

        // Command Methods
        internal static void Populate(CustomerPaymentCredit entity, ConnectionWrapper connection, DataRow row)
        {
            // Every mapped field, including ID, is overwritten from the row. IsDirty is cleared
            // last, after all the assignments, so a freshly loaded entity counts as unchanged.
            ArgumentValidation.CheckNull(row, "row");
            entity.ID = Sql.ReadInt(row, CustomerPaymentCreditViewSchema.ID);
            entity.CustomerID = Sql.ReadInt(row, CustomerPaymentCreditViewSchema.CustomerID);
            entity.IsVoided = Sql.ReadBoolean(row, CustomerPaymentCreditViewSchema.IsVoided);
            entity.InvoiceID = Sql.ReadInt(row, CustomerPaymentCreditViewSchema.InvoiceID);
            entity.IsSelected = Sql.ReadBoolean(row, CustomerPaymentCreditViewSchema.IsSelected);
            entity.PaymentDate = Sql.ReadDateTime(row, CustomerPaymentCreditViewSchema.PaymentDate);
            entity.CustomerPaymentNumber = Sql.ReadString(row, CustomerPaymentCreditViewSchema.CustomerPaymentNumber);
            entity.Reference = Sql.ReadString(row, CustomerPaymentCreditViewSchema.Reference);
            entity.Amount = Sql.ReadDecimal(row, CustomerPaymentCreditViewSchema.Amount);
            entity.TotalApplied = Sql.ReadDecimal(row, CustomerPaymentCreditViewSchema.TotalApplied);
            entity.Credit = Sql.ReadDecimal(row, CustomerPaymentCreditViewSchema.Credit);
            entity.AmountToApply = Sql.ReadDecimal(row, CustomerPaymentCreditViewSchema.AmountToApply);
            entity.IsDirty = false;
        }
    }
}
