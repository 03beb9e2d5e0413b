/*
 * Reads InvoiceBalance entities from the InvoiceBalance view through the SqlDriver wrappers. Read
 * fetches one row by ID and ReadAll fetches every row. Both pass each row to Populate, which
 * copies the columns named by the view's schema fields into the entity and then clears its dirty
 * flag.
 */
using System;
using System.Data;
using System.Collections.Generic;

using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.Schema.View;
using TORSATRA.SqlDriver;
using InvoiceBalanceView = TORSATRA.TALLETRA.SDK.Schema.View.InvoiceBalance;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo
{
	internal static class InvoiceBalancePersistence
	{
		internal static InvoiceBalance Read(ConnectionWrapper connection, Int32 id)
		{
			InvoiceBalance entity = new InvoiceBalance();
			// An id of 0 skips the query, and an id with no matching row skips Populate; both
			// return a new, clean entity with ID 0.
			if (id != 0) 
			{
				string commandText = "SELECT * FROM [InvoiceBalance] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(commandText, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = id;
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
				if (row != null) InvoiceBalancePersistence.Populate(entity, connection, row);
			}
			return entity;
		}

		internal static List<InvoiceBalance> ReadAll(ConnectionWrapper connection)
		{
			List<InvoiceBalance> entityList = new List<InvoiceBalance>();
			string commandText = "SELECT * FROM [InvoiceBalance]";
			CommandWrapper command = Sql.CreateCommand(commandText, connection);
			DataTable dataTable = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
			// An empty table yields an empty list.
			foreach (DataRow row in dataTable.Rows)
			{
				InvoiceBalance entity = new InvoiceBalance();
				InvoiceBalancePersistence.Populate(entity, connection, row);
				entityList.Add(entity);
			}
			return entityList;
		}

		internal static void Populate(InvoiceBalance entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");
			
			entity.ID = Sql.ReadInt(row, InvoiceBalanceView.ID);
			entity.TotalAmount = Sql.ReadDecimal(row, InvoiceBalanceView.TotalAmount);
			entity.AmountPaid = Sql.ReadDecimal(row, InvoiceBalanceView.AmountPaid);
			entity.Balance = Sql.ReadDecimal(row, InvoiceBalanceView.Balance);

			// Assigning through the setters above marks the entity dirty; this reset makes a
			// freshly loaded entity clean.
			entity.IsDirty = false;
		}
	}
}
