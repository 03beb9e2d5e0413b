/*
 * Loads CustomerAccountBalance entities from the CustomerAccountBalance table over a connection
 * the caller passes in, either one row by ID or every row. Both readers run a SELECT through Sql
 * and hand each DataRow to Populate, which copies the columns named in View.CustomerAccountBalance
 * onto the entity and clears its dirty flag. Nothing here opens or disposes the connection.
 */
using System.Data;
using System.Collections.Generic;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo;
using View = TORSATRA.TALLETRA.SDK.Schema.View;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
	/// <summary>
	/// CustomerAccountBalance Entity Persistence layer implementation
	/// </summary>
	internal static class CustomerAccountBalancePersistence
	{
		#region Public Methods

		internal static CustomerAccountBalance Read(ConnectionWrapper connection, int id)
		{
			CustomerAccountBalance entity = new CustomerAccountBalance();
			// An ID of zero skips the query entirely, so the caller gets a fresh blank entity
			// rather than null.
			if (id != 0)
			{
				string text = "SELECT * FROM [CustomerAccountBalance] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(text, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = id;
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
				// When no row matches, the blank entity is returned as is, so a missing record and
				// an ID of zero look the same to the caller.
				if(row != null)
				{
					Populate(entity, connection, row);
				}
			}
			return entity;
		}

		internal static List<CustomerAccountBalance> ReadAll(ConnectionWrapper connection)
		{
			List<CustomerAccountBalance> list = new List<CustomerAccountBalance>();
			string text = "SELECT * FROM [CustomerAccountBalance]";
			CommandWrapper command = Sql.CreateCommand(text, connection);
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

			CustomerAccountBalance entity;
			// Each row gets its own new entity; an empty table yields an empty list.
			foreach (DataRow row in table.Rows)
			{
				entity = new CustomerAccountBalance();
				CustomerAccountBalancePersistence.Populate(entity, connection, row);
				list.Add(entity);
			}

			return list;

		}
		#endregion

		#region Internal Methods

		/// <summary>
		/// Overwrites every mapped property of the given entity from the row, so an entity can be
		/// refilled in place.
		/// </summary>
		internal static void Populate(CustomerAccountBalance entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, View.CustomerAccountBalance.ID);
            entity.LastDate = Sql.ReadDateTime(row, View.CustomerAccountBalance.LastDate);
			entity.TotalInvoiceAmount = Sql.ReadDecimal(row, View.CustomerAccountBalance.TotalInvoiceAmount);
			entity.TotalCustomerPaymentAmount = Sql.ReadDecimal(row, View.CustomerAccountBalance.TotalCustomerPaymentAmount);
			entity.TotalAdjustmentAmount = Sql.ReadDecimal(row, View.CustomerAccountBalance.TotalAdjustmentAmount);
			entity.TotalCharge = Sql.ReadDecimal(row, View.CustomerAccountBalance.TotalCharge);
			entity.TotalCredit = Sql.ReadDecimal(row, View.CustomerAccountBalance.TotalCredit);
			entity.TotalBalance = Sql.ReadDecimal(row, View.CustomerAccountBalance.TotalBalance);
            // Reset only after all assignments, so the loaded entity starts out unchanged whatever
            // the setters above did to the flag.
            entity.IsDirty = false;
		}

        #endregion

	}
}
