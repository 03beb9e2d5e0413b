/*
 * Moves InvoiceSalesTax entities between memory and the [InvoiceSalesTax] table. The read methods
 * fetch rows by ID, for the whole table, or for a set of invoices, and pass each row to Populate,
 * which copies the columns and clears IsDirty. Save chooses Delete, Create or Update from the
 * entity's state. Unlike the customer code, it saves no owned records before or after. Create and
 * Update share AddParameters, and the invoice link is written from the plain InvoiceID value.
 */
#region Using Statements
using System.Data;
using System.Collections.Generic;

using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
#endregion

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo
{
	internal static class InvoiceSalesTaxPersistence
	{
		#region Read Methods
		
		/// <summary>
		/// Returns a new, unpopulated InvoiceSalesTax rather than null when the ID is 0 or no row
		/// matches.
		/// </summary>
		internal static InvoiceSalesTax Read(
			ConnectionWrapper connection,
			int id)
		{
			InvoiceSalesTax result = new InvoiceSalesTax();

			if (id != 0)
			{
				string query = "SELECT * FROM [InvoiceSalesTax] WHERE ID = @id";

				CommandWrapper command = Sql.CreateCommand(query, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = id;

				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));;

				if (row != null)
				{
					Populate(result, connection, row);
				}
			}

			return result;
		}

		internal static List<InvoiceSalesTax> ReadAll(
			ConnectionWrapper connection) 
		{
			List<InvoiceSalesTax> result = new List<InvoiceSalesTax>();
			
			string query = "SELECT * FROM [InvoiceSalesTax]";

			CommandWrapper command = Sql.CreateCommand(query, connection);

			DataTable data = Sql.GetSingleTable(Sql.ExecuteDataSet(command)); 

			foreach (DataRow row in data.Rows) 
			{
				InvoiceSalesTax entity = new InvoiceSalesTax();
				Populate(entity, connection, row);
				result.Add(entity);
			}

			return result;
		}
		
		/// <summary>
		/// Reads all InvoiceSalesTax entities from the database that are
		/// associated with any of a list of parent Invoice entities.
		/// </summary>
		/// <param name="connection">The database connection.</param>
		/// <param name="parents">List of Invoice entities.</param>
		/// <returns>List of InvoiceSalesTax entities that belong to the given Invoice entities.</returns>
		internal static List<InvoiceSalesTax> ReadAll(
			ConnectionWrapper connection,
			List<Invoice> parents)
		{
			List<InvoiceSalesTax> result = new List<InvoiceSalesTax>();

			//Only read the entities if there are parent objects which could have children.
			if (parents.Count > 0)
			{
				// Builds a comma-separated ID list for the IN clause, adding the separator before
				// every ID but the first. For parents with IDs 4, 9 and 12, if FormatInteger
				// renders them as plain digits, the query ends in "InvoiceID IN (4, 9, 12)".
				string idString = string.Empty;
				foreach (Invoice parent in parents)
				{
					if (idString.Length > 0)
					{
						idString += ", ";
					}
					idString += Formatter.FormatInteger(parent.ID);
				}
			
				string query = string.Format("SELECT * FROM [InvoiceSalesTax] WHERE InvoiceID IN ({0})", idString);

				CommandWrapper command = Sql.CreateCommand(query, connection);

				DataTable data = Sql.GetSingleTable(Sql.ExecuteDataSet(command)); 

				// The query has no ORDER BY, so rows arrive in whatever order the server returns.
				// The result is one flat list, not grouped by invoice.
				foreach (DataRow row in data.Rows) 
				{
					InvoiceSalesTax entity = new InvoiceSalesTax();
					Populate(entity, connection, row);
					result.Add(entity);
				}
			}

			return result;
		}
		
		/// <summary>
		/// A null row is rejected before any field is set.
		/// </summary>
		internal static void Populate(
			InvoiceSalesTax entity,
			ConnectionWrapper connection,
			DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, Schema.InvoiceSalesTax.ID);
			// SalesTax is built only from its stored ID, with no query here, so only its ID is
			// known after reading. InvoiceID stays a plain integer.
			entity.SalesTax = new TaxInfo.SalesTax(Sql.ReadInt(row, Schema.InvoiceSalesTax.SalesTaxID));
			entity.InvoiceID = Sql.ReadInt(row, Schema.InvoiceSalesTax.InvoiceID);
			entity.TaxableAmount = Sql.ReadDecimal(row, Schema.InvoiceSalesTax.TaxableAmount);
			entity.SalesTaxAmount = Sql.ReadDecimal(row, Schema.InvoiceSalesTax.SalesTaxAmount);
			entity.DateCreated = Sql.ReadDateTime(row, Schema.InvoiceSalesTax.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.InvoiceSalesTax.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.InvoiceSalesTax.DBRowVersion);
			
			// Cleared last so the setter calls above do not leave a freshly read record marked as
			// edited.
			entity.IsDirty = false;
		}
		#endregion

		#region Save Methods
		
		/// <summary>
		/// There are no owned records to save first, so one of the three branches is chosen
		/// directly. A stored record that is not dirty writes nothing and returns true.
		/// </summary>
		internal static bool Save(
			ConnectionWrapper connection,
			InvoiceSalesTax entity) 
		{
			bool success = true;
			
			if (success)
			{
				if (entity.MarkedForDeletion) 
				{
					success &= Delete(connection, entity);
				} 
				else if (entity.ID == 0) 
				{
					success &= Create(connection, entity);
				} 
				else if (entity.IsDirty) 
				{
					success &= Update(connection, entity);
				}
			}

			return success;
		}
		
		/// <summary>
		/// Does nothing and returns true for ID 0. After a successful delete, it logs the table
		/// name and key in DatabaseUpdateLog with IsDeleteAction 1.
		/// </summary>
		private static bool Delete(
			ConnectionWrapper connection,
			InvoiceSalesTax entity) 
		{
			bool success = true;
			
			int rowsAffected = 0;
			
			if (entity.ID != 0)
			{
				string query = "DELETE FROM [InvoiceSalesTax] WHERE ID = @id";

				CommandWrapper command = Sql.CreateCommand(query, connection);

				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

				success &= Sql.Execute(command, out rowsAffected);
				
				if (success)
				{
					query = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('InvoiceSalesTax', @id, 1)";
					
					command = Sql.CreateCommand(query, connection);
		
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					success &= Sql.Execute(command, out rowsAffected);
				}
			}
			
			return success;
		}
		
		/// <summary>
		/// Creates a new InvoiceSalesTax record in the database based on the values in
		/// the given InvoiceSalesTax entity.
		/// </summary>
		/// <param name="connection">The database connection.</param>
		/// <param name="entity">The InvoiceSalesTax entity containing values to use.</param>
		private static bool Create(
			ConnectionWrapper connection,
			InvoiceSalesTax entity) 
		{
			bool success = true;
			
			// Both dates come from the server's getdate(), and SELECT @@IDENTITY returns the new
			// key, which is then copied into the entity's ID.
			string query = "INSERT INTO [InvoiceSalesTax] (SalesTaxID, InvoiceID, TaxableAmount, SalesTaxAmount, LastUpdated, DateCreated) VALUES\t( @salesTaxID, @invoiceID, @taxableAmount, @salesTaxAmount, getdate(), getdate()) SELECT\t@@IDENTITY";
			
			CommandWrapper command = Sql.CreateCommand(query, connection);
			AddParameters(command, entity);
			
			int newID = 0;
			
			success &= Sql.ExecuteInsert(command, out newID);
			
			// With the ID set, a later Save on this entity updates the row instead of inserting
			// another.
			entity.ID = newID;
			entity.IsDirty = false;
			
			return success;
		}
		
		private static bool Update(
			ConnectionWrapper connection,
			InvoiceSalesTax entity) 
		{
			bool success = true;
			
			int rowsAffected = 0;
			
			// Only SalesTaxID, InvoiceID and the two amounts are rewritten, with LastUpdated taken
			// from the server clock. DateCreated is left as inserted.
			string query = "UPDATE [InvoiceSalesTax]\tSET\tSalesTaxID = @salesTaxID, InvoiceID = @invoiceID, TaxableAmount = @taxableAmount, SalesTaxAmount = @salesTaxAmount, LastUpdated = getdate()WHERE ID = @id";
			
			CommandWrapper command = Sql.CreateCommand(query, connection);
			AddParameters(command, entity);
			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			
			success &= Sql.Execute(command, out rowsAffected);

			// Cleared only when the update succeeds, so a failed write stays pending for another
			// Save.
			if (success)
				entity.IsDirty = false;

			return success;
		}

		/// <summary>
		/// Binds the four values shared by INSERT and UPDATE. SalesTax must be non-null, and
		/// InvoiceID must already hold the parent invoice's key, since the row is linked to its
		/// invoice only through that value.
		/// </summary>
		private static void AddParameters(
			CommandWrapper command,
			InvoiceSalesTax entity)
		{
			Sql.SetParameter(command, "@salesTaxID", Schema.InvoiceSalesTax.SalesTaxID, entity.SalesTax.ID);
			Sql.SetParameter(command, "@invoiceID", Schema.InvoiceSalesTax.InvoiceID, entity.InvoiceID);
			Sql.SetParameter(command, "@taxableAmount", Schema.InvoiceSalesTax.TaxableAmount, entity.TaxableAmount);
			Sql.SetParameter(command, "@salesTaxAmount", Schema.InvoiceSalesTax.SalesTaxAmount, entity.SalesTaxAmount);
		}
		#endregion
	}
}
