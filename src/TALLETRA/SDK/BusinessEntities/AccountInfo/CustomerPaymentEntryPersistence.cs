/*
 * Moves CustomerPaymentEntry objects between the CustomerPaymentEntry table and memory, through
 * the Sql helper and the column definitions in Schema. Reads build a new entity per row and hand
 * it to Populate, which clears the dirty flag at the end. Save picks one of Delete, Create or
 * Update from the entity's state, and each runs parameterized SQL on the caller's connection.
 * Deletes are also recorded in DatabaseUpdateLog. Invoices are attached only as objects carrying
 * their ID.
 */
using System.Data;
using System.Collections.Generic;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
	internal static class CustomerPaymentEntryPersistence
	{
		/// <summary>
		/// ID 0 returns a blank entity without running a query. When GetSingleRow returns null, the
		/// same blank entity with ID 0 is returned rather than null.
		/// </summary>
		internal static CustomerPaymentEntry Read(ConnectionWrapper connection, int id)
		{
			CustomerPaymentEntry entity = new CustomerPaymentEntry();
			if (id == 0)
			{
				return entity;			
			}
			
			string sql = "SELECT * FROM [CustomerPaymentEntry] WHERE ID = @id";
			CommandWrapper command = Sql.CreateCommand(sql, connection);
			command.AddParameter("@id", SqlDbType.Int).Value = id;

			DataSet dataSet = Sql.ExecuteDataSet(command);
			DataRow row = Sql.GetSingleRow(dataSet);
			
			if (row != null) Populate(entity, connection, row);
			return entity;
		}
		
		/// <summary>
		/// Loads every row in the table, with no filter or ordering.
		/// </summary>
		internal static List<CustomerPaymentEntry> ReadAll(ConnectionWrapper connection)
		{
			List<CustomerPaymentEntry> entities = new List<CustomerPaymentEntry>();
			
			string sql = "SELECT * FROM [CustomerPaymentEntry]";
			CommandWrapper command = Sql.CreateCommand(sql, connection);

			DataSet dataSet = Sql.ExecuteDataSet(command);
			DataTable table = Sql.GetSingleTable(dataSet);
			
			foreach (DataRow row in table.Rows)
			{
				CustomerPaymentEntry entity = new CustomerPaymentEntry();
				Populate(entity, connection, row);
				entities.Add(entity);
			}
			
			return entities;
		}
		
		/// <summary>
		/// Loads the entries of several payments in one query by formatting the parent IDs into an
		/// IN list. For example, parents with IDs 4, 7 and 12 give IN (4, 7, 12). An empty parents
		/// list returns an empty list without touching the database, which also avoids an empty IN
		/// ().
		/// </summary>
		internal static List<CustomerPaymentEntry> ReadAll(ConnectionWrapper connection, List<CustomerPayment> parents)
		{
			List<CustomerPaymentEntry> entities = new List<CustomerPaymentEntry>();
			
			if (parents.Count > 0)
			{
				string sqlIn = string.Empty;
				foreach (CustomerPayment parent in parents)
				{
					// The separator goes before every ID except the first.
					if (sqlIn.Length > 0) sqlIn += ", ";
					sqlIn += Formatter.FormatInteger(parent.ID);
				}
				
				string sql = string.Format("SELECT * FROM [CustomerPaymentEntry] WHERE CustomerPaymentID IN ({0})", sqlIn);					
				CommandWrapper command = Sql.CreateCommand(sql, connection);

				DataSet dataSet = Sql.ExecuteDataSet(command);
				DataTable table = Sql.GetSingleTable(dataSet);
				
				
				foreach (DataRow row in table.Rows)
				{
					CustomerPaymentEntry entity = new CustomerPaymentEntry();
					Populate(entity, connection, row);
					entities.Add(entity);
				}
			}
			return entities;
		}
		
		/// <summary>
		/// Assigns through the property setters, which raise the dirty flag, so the flag has to be
		/// cleared at the end.
		/// </summary>
		internal static void Populate(CustomerPaymentEntry entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");
			
			entity.ID = Sql.ReadInt(row, Schema.CustomerPaymentEntry.ID);
			entity.CustomerPaymentID = Sql.ReadInt(row, Schema.CustomerPaymentEntry.CustomerPaymentID);
			// Only the invoice's ID is read from this row, and the Invoice object is built from
			// that ID alone.
			entity.Invoice = new Invoice(Sql.ReadInt(row, Schema.CustomerPaymentEntry.InvoiceID));
			entity.Amount = Sql.ReadDecimal(row, Schema.CustomerPaymentEntry.Amount);
			entity.Notes = Sql.ReadString(row, Schema.CustomerPaymentEntry.Notes);
			entity.DateCreated = Sql.ReadDateTime(row, Schema.CustomerPaymentEntry.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.CustomerPaymentEntry.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.CustomerPaymentEntry.DBRowVersion);

			entity.IsDirty = false;
		}
		
		/// <summary>
		/// The order of checks matters. Deletion wins over everything, then ID 0 means insert, then
		/// a dirty entity is updated, and a clean stored entity is left alone and counts as
		/// success. Example: an entity with ID 0 that is marked for deletion goes to Delete, which
		/// does nothing for ID 0 and returns true.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, CustomerPaymentEntry entity)
		{
			bool success = true;

			if (success)
			{			
				if (entity.MarkedForDeletion)
				{
					success = success && Delete(connection, entity);
				}
				else if (entity.ID == 0)
				{
					success = success && Create(connection, entity);
				}
				else if (entity.IsDirty)
				{
					success = success && Update(connection, entity);
				}
			}
			
			return success;
		}
	
		/// <summary>
		/// Removes the row. Only if that command reports success does it write a DatabaseUpdateLog
		/// row with IsDeleteAction 1, naming the table and the key.
		/// </summary>
		private static bool Delete(ConnectionWrapper connection, CustomerPaymentEntry entity)
		{
			bool success = true;
			int rowsAffected = 0;
			
			if ((entity.ID != 0))
			{
				string sql = "DELETE FROM [CustomerPaymentEntry] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(sql, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				
				success = success && Sql.Execute(command, out rowsAffected);
				
				// Database Only replication
				if (success)
				{
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('CustomerPaymentEntry', @id, 1)";
					command = Sql.CreateCommand(sql, connection);
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					
					success = success && Sql.Execute(command, out rowsAffected);
				}
			}

			return success;
		}
		
		private static bool Create(ConnectionWrapper connection, CustomerPaymentEntry entity)
		{
			bool success = true;

			// default timestamp...
			string sql = "INSERT INTO [CustomerPaymentEntry] (CustomerPaymentID, InvoiceID, Amount, Notes, LastUpdated, DateCreated)" + "\n" +
				"VALUES	( @customerPaymentID, @invoiceID, @amount, @notes, getdate(), getdate())" + "\n" +
				"SELECT	@@IDENTITY";
			
			CommandWrapper command = Sql.CreateCommand(sql, connection);			
			AddParameters(command, entity);

			int identity = 0;
			success = success && Sql.ExecuteInsert(command, out identity);
			entity.ID = identity;
			entity.IsDirty = false;
			
			return success;
		}
		
		private static bool Update(ConnectionWrapper connection, CustomerPaymentEntry entity)
		{
			bool success = true;
			int rowsAffected = 0;
			
			// should update timestamp
			string sql = "UPDATE [CustomerPaymentEntry]" + "\n" +
				"SET" + "\n" +
				"CustomerPaymentID = @customerPaymentID, InvoiceID = @invoiceID, Amount = @amount, Notes = @notes, LastUpdated = getdate()" + "\n" +
				"WHERE ID = @id";

			CommandWrapper command = Sql.CreateCommand(sql, connection);
			// Reuses the column parameters from Create, then adds @id. Only the ID selects the
			// row, and DateCreated is left as it was.
			AddParameters(command, entity);
			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			
			success = success && Sql.Execute(command, out rowsAffected);
			// IsDirty is cleared only when the update succeeds.
			if (success) entity.IsDirty = false;

			return success;
		}
		
		/// <summary>
		/// Reads entity.Invoice.ID, so Invoice must be non-null before Create or Update. Each
		/// parameter takes its column settings from the matching Schema field.
		/// </summary>
		private static void AddParameters(CommandWrapper command, CustomerPaymentEntry entity)
		{
			Sql.SetParameter(command, "@customerPaymentID", Schema.CustomerPaymentEntry.CustomerPaymentID, entity.CustomerPaymentID);
			Sql.SetParameter(command, "@invoiceID", Schema.CustomerPaymentEntry.InvoiceID, entity.Invoice.ID);
			Sql.SetParameter(command, "@amount", Schema.CustomerPaymentEntry.Amount, entity.Amount);
			Sql.SetParameter(command, "@notes", Schema.CustomerPaymentEntry.Notes, entity.Notes);
		}
	}
}
