/*
 * Loads rows of the CustomerAccountDetail database view into CustomerAccountDetail entities,
 * either the one row with a given ID or every row. Read and ReadAll build a command on the
 * connection the caller supplies, run it into a DataSet through Sql, and hand each row to
 * Populate. Populate copies the columns named by the View.CustomerAccountDetail field descriptors
 * and then clears the dirty flag. Nothing in this class writes to the database.
 */
namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
	using System.Collections.Generic;
	using System.Data;

	using View = TORSATRA.TALLETRA.SDK.Schema.View;
	using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
	using TORSATRA.TALLETRA.SDK.Schema;
	using TORSATRA.Framework;
	using TORSATRA.SqlDriver;
	using Customer = TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo.Customer;

	internal static class CustomerAccountDetailPersistence
	{
		#region Properties

		#endregion Properties


		#region Methods

		/// <summary>
		/// Never returns null: when id is 0 or no row matches, the caller gets a default entity
		/// that Populate has not filled.
		/// </summary>
		internal static CustomerAccountDetail Read(ConnectionWrapper connection, int id)
		{
			CustomerAccountDetail result = new CustomerAccountDetail();

			// An id of 0 skips the query entirely.
			if (id != 0)
			{
				string sql = "SELECT * FROM [CustomerAccountDetail] WHERE ID = @id";

				CommandWrapper command = Sql.CreateCommand(sql, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = id;

				DataSet dataSet = Sql.ExecuteDataSet(command);

				// A null row leaves result as the unfilled default entity.
				DataRow dataRow = Sql.GetSingleRow(dataSet);

				if (dataRow != null)
				{
					CustomerAccountDetailPersistence.Populate(result, connection, dataRow);
				}//if (dataRow != null)
			}//if (id != 0)

			return result;
		}

		/// <summary>
		/// Returns one entity per view row; the SQL has no ORDER BY, so the database decides the
		/// row order.
		/// </summary>
		internal static List<CustomerAccountDetail> ReadAll(ConnectionWrapper connection)
		{
			List<CustomerAccountDetail> result = new List<CustomerAccountDetail>();

			string sql = "SELECT * FROM [CustomerAccountDetail]";

			CommandWrapper command = Sql.CreateCommand(sql, connection);

			DataSet dataSet = Sql.ExecuteDataSet(command);

			DataTable dataTable = Sql.GetSingleTable(dataSet);
			foreach (DataRow dataRow in dataTable.Rows)
			{
				CustomerAccountDetail item = new CustomerAccountDetail();

				CustomerAccountDetailPersistence.Populate(item, connection, dataRow);

				result.Add(item);
			}//foreach (DataRow dataRow in dataTable.Rows)

			return result;
		}

		/// <summary>
		/// Fills entity from one view row, looking up each column through its
		/// View.CustomerAccountDetail field descriptor; ArgumentValidation rejects a null row
		/// before any field is read.
		/// </summary>
		internal static void Populate(CustomerAccountDetail entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, View.CustomerAccountDetail.ID);
			// Only the customer's ID goes into a new Customer; no customer record is loaded here.
			entity.Customer = new Customer(Sql.ReadInt(row, View.CustomerAccountDetail.CustomerID));
			entity.CustomerCode = Sql.ReadString(row, View.CustomerAccountDetail.CustomerCode);
			entity.CustomerName = Sql.ReadString(row, View.CustomerAccountDetail.CustomerName);
			entity.JobDescription = Sql.ReadString(row, View.CustomerAccountDetail.JobDescription);
			// IsVoided comes from an Int column and stays an int, not a bool.
			entity.IsVoided = Sql.ReadInt(row, View.CustomerAccountDetail.IsVoided);
			entity.SourceTable = Sql.ReadString(row, View.CustomerAccountDetail.SourceTable);
			entity.ActivityCode = Sql.ReadString(row, View.CustomerAccountDetail.ActivityCode);
			entity.Activity = Sql.ReadString(row, View.CustomerAccountDetail.Activity);
			entity.Date = Sql.ReadDateTime(row, View.CustomerAccountDetail.Date);
			entity.DueDate = Sql.ReadDateTime(row, View.CustomerAccountDetail.DueDate);
			entity.DocumentNumber = Sql.ReadString(row, View.CustomerAccountDetail.DocumentNumber);
			entity.InvoiceAmount = Sql.ReadDecimal(row, View.CustomerAccountDetail.InvoiceAmount);
			entity.InvoiceAmountPaid = Sql.ReadDecimal(row, View.CustomerAccountDetail.InvoiceAmountPaid);
			entity.InvoiceBalance = Sql.ReadDecimal(row, View.CustomerAccountDetail.InvoiceBalance);
			entity.CustomerPaymentAmount = Sql.ReadDecimal(row, View.CustomerAccountDetail.CustomerPaymentAmount);
			entity.CustomerPaymentAmountAppliedToInvoices = Sql.ReadDecimal(row, View.CustomerAccountDetail.CustomerPaymentAmountAppliedToInvoices);
			entity.CustomerPaymentBalance = Sql.ReadDecimal(row, View.CustomerAccountDetail.CustomerPaymentBalance);
			entity.AdjustmentAmount = Sql.ReadDecimal(row, View.CustomerAccountDetail.AdjustmentAmount);
			entity.Charge = Sql.ReadDecimal(row, View.CustomerAccountDetail.Charge);
			entity.Credit = Sql.ReadDecimal(row, View.CustomerAccountDetail.Credit);
			entity.Total = Sql.ReadDecimal(row, View.CustomerAccountDetail.Total);
			entity.Balance = Sql.ReadDecimal(row, View.CustomerAccountDetail.Balance);
			entity.RunningTotal = Sql.ReadDecimal(row, View.CustomerAccountDetail.RunningTotal);

			// Cleared last, so a freshly loaded entity starts out unchanged even if the
			// assignments above marked it dirty.
			entity.IsDirty = false;
		}

        #endregion Methods
	}
}
