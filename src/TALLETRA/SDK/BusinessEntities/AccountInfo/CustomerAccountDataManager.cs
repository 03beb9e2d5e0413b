/*
 * Reads a customer's account data: the detail rows in a date range, the current balance and the
 * aged balance. Each method opens its own connection, passes it to a persistence class that builds
 * the entity, and disposes it when the method returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.Schema.View;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
	public class CustomerAccountDataManager : BaseDataManager
	{
		/// <summary>
		/// With an internal constructor, only code in this assembly can create instances.
		/// </summary>
		internal CustomerAccountDataManager ( )
		{ }

		public List<CustomerAccountDetail> ReadCustomerAccountDetails(int customerID, DateTime startDate, DateTime endDate)
		{
			List<CustomerAccountDetail> entities = new List<CustomerAccountDetail>();

			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				// The query returns only IDs, and each detail is then loaded by ID on the same
				// connection, so N matching rows cost N+1 queries and come back in ID order.
				string commandString = "SELECT ID FROM CustomerAccountDetail WHERE CustomerAccountDetail.CustomerID = @customerID AND CustomerAccountDetail.Date >= @startDate AND CustomerAccountDetail.Date < @endDate ORDER BY CustomerAccountDetail.ID ";

				CommandWrapper command = Sql.CreateCommand(commandString, connection);
				Sql.SetParameter(command, "@customerID", Schema.View.CustomerAccountDetail.CustomerID, customerID);
				// Times are dropped and the end moves to the next midnight with a strict <, so the
				// whole end day is included: an end of 14:30 becomes the midnight that starts the
				// following day.
				Sql.SetParameter(command, "@startDate", Schema.View.CustomerAccountDetail.Date, startDate.Date);
				Sql.SetParameter(command, "@endDate", Schema.View.CustomerAccountDetail.Date, endDate.Date.AddDays(1));
				DataTable dataTable = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
				// If no table comes back, the method returns an empty list rather than null.
				if (dataTable != null)
				{
					foreach (DataRow row in dataTable.Rows)
					{
						CustomerAccountDetail entity = CustomerAccountDetailPersistence.Read(connection, Sql.ReadInt(row, Schema.View.CustomerAccountDetail.ID));
						entities.Add(entity);
					}
				}
			}

			return entities;
		}

		public CustomerAccountBalance ReadCustomerAccountBalance(int customerID)
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				return CustomerAccountBalancePersistence.Read(connection, customerID);
			}
		}

		public CustomerAccountBalanceAged ReadCustomerAccountBalanceAged(int customerID)
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				return CustomerAccountBalanceAgedPersistence.Read(connection, customerID);
			}
		}
	}

}
