/*
 * Loads customer finance charge records into entities and offers read operations only. Read and
 * ReadAll query the given connection and pass each returned row to Populate. Populate copies eight
 * columns named by the Schema.View.CustomerFinanceCharge constants, then clears IsDirty so a
 * freshly loaded entity counts as unchanged.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo;
using TORSATRA.TALLETRA.SDK.Schema;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo
{
    internal static class CustomerFinanceChargePersistence
    {
        #region Read

        internal static CustomerFinanceCharge Read(ConnectionWrapper connection, Int32 id)
        {
            CustomerFinanceCharge customerFinanceCharge = new CustomerFinanceCharge();

            // An ID of 0 skips the query, so Read(connection, 0) returns a new, unpopulated
            // entity. That is the same result as an ID with no stored row, so the two cases cannot
            // be told apart from the return value.
            if (id != 0)
            {
                string query = "SELECT * FROM [CustomerFinanceCharge] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(query, connection);

                command.AddParameter("@id", SqlDbType.Int).Value = id;

                DataRow dataRow = Sql.GetSingleRow(Sql.ExecuteDataSet(command));

                if (dataRow != null)
                {
                    Populate(customerFinanceCharge, connection, dataRow);
                }
            }

            return customerFinanceCharge;
        }

        internal static List<CustomerFinanceCharge> ReadAll(ConnectionWrapper connection)
        {
            List<CustomerFinanceCharge> customerFinanceChargeList = new List<CustomerFinanceCharge>();

            string query = "SELECT * FROM [CustomerFinanceCharge]";

            CommandWrapper command = Sql.CreateCommand(query, connection);

            // Each row becomes a fresh entity. An empty table yields an empty list, not null.
            DataTable dataTable =  Sql.GetSingleTable(Sql.ExecuteDataSet(command));

            foreach (DataRow dataRow in dataTable.Rows)
            {
                CustomerFinanceCharge customerFinanceCharge = new CustomerFinanceCharge();
                Populate(customerFinanceCharge, connection, dataRow);
                customerFinanceChargeList.Add(customerFinanceCharge);
            }

            return customerFinanceChargeList;
        }

        internal static void Populate(CustomerFinanceCharge entity, ConnectionWrapper connection, DataRow row)
        {
            // Throws for a null row before any field of the entity is assigned.
            ArgumentValidation.CheckNull(row, "row");

            entity.ID = Sql.ReadInt(row, Schema.View.CustomerFinanceCharge.ID);
            entity.CustomerID = Sql.ReadInt(row, Schema.View.CustomerFinanceCharge.CustomerID);
            entity.CustomerName = Sql.ReadString(row, Schema.View.CustomerFinanceCharge.CustomerName);
            entity.LastAssessmentDate = Sql.ReadDateTime(row, Schema.View.CustomerFinanceCharge.LastAssessmentDate);
            entity.OverdueInvoices = Sql.ReadInt(row, Schema.View.CustomerFinanceCharge.OverdueInvoices);
            entity.UnappliedCredits = Sql.ReadDecimal(row, Schema.View.CustomerFinanceCharge.UnappliedCredits);
            entity.OverdueBalance = Sql.ReadDecimal(row, Schema.View.CustomerFinanceCharge.OverdueBalance);
            entity.FinanceChargeToAssess = Sql.ReadDecimal(row, Schema.View.CustomerFinanceCharge.FinanceChargeToAssess);

            // Cleared after every assignment, so the loaded entity reports no pending changes
            // whatever the setters above did to the flag.
            entity.IsDirty = false;
        }

        #endregion
    }
}
