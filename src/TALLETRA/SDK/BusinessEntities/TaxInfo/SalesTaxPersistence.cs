/*
 * Reads and writes SalesTax rows over a ConnectionWrapper owned by the caller. Reads build
 * entities through Populate, which clears the dirty flag after copying the columns. Save routes to
 * Delete, Create or Update, and Create and Update share AddParameters for Code, Description and
 * IsActive. A successful delete is followed by a DatabaseUpdateLog insert for the removed key.
 */
using System.Data;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Schema;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo
{
	internal static class SalesTaxPersistence
	{
		#region Methods
		/// <summary>
		/// An id of 0 returns a default SalesTax without querying, and an id with no matching row
		/// returns one that is likewise unpopulated.
		/// </summary>
		internal static SalesTax Read(ConnectionWrapper connection, int id)
		{
			SalesTax result = new SalesTax();
			if (id != 0)
			{
				string query = "SELECT * FROM [SalesTax] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(query, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = id;
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
				if (row != null)
				{
					Populate(result, connection, row);
				}
			}
			return result;
		}

		internal static System.Collections.Generic.List<SalesTax> ReadAll(ConnectionWrapper connection)
		{
			System.Collections.Generic.List<SalesTax> list = new System.Collections.Generic.List<SalesTax>();
			string query = "SELECT * FROM [SalesTax]";
			CommandWrapper command = Sql.CreateCommand(query, connection);
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
			foreach (DataRow row in table.Rows)
			{
				SalesTax item = new SalesTax();
				SalesTaxPersistence.Populate(item, connection, row);
				list.Add(item);
			}
			return list;
		}

		internal static void Populate(SalesTax entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");
			entity.ID = Sql.ReadInt(row, Schema.SalesTax.ID);
			entity.Code = Sql.ReadString(row, Schema.SalesTax.Code);
			entity.Description = Sql.ReadString(row, Schema.SalesTax.Description);
			// IsActive is read as a boolean column, and the timestamps and row version are loaded
			// even though Create and Update never send them.
			entity.IsActive = Sql.ReadBoolean(row, Schema.SalesTax.IsActive);
			entity.DateCreated = Sql.ReadDateTime(row, Schema.SalesTax.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.SalesTax.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.SalesTax.DBRowVersion);
			entity.IsDirty = false;
		}

		internal static bool Save(ConnectionWrapper connection, SalesTax entity)
		{
			bool success = true;
			if (success)
			{
				// A marked entry goes to Delete first, even if new. Otherwise ID 0 means Create,
				// and a nonzero ID means Update only when IsDirty is true.
				if (entity.MarkedForDeletion)
				{
					success &= SalesTaxPersistence.Delete(connection, entity);
				}
				else if (entity.ID == 0)
				{
					success &= SalesTaxPersistence.Create(connection, entity);
				}
				else if (entity.IsDirty)
				{
					success &= SalesTaxPersistence.Update(connection, entity);
				}
			}
			return success;
		}

		private static bool Delete(ConnectionWrapper connection, SalesTax entity)
		{
			bool success = true;
			int rowsAffected = 0;
			if (entity.ID != 0)
			{
				string queryDelete = "DELETE FROM [SalesTax] WHERE ID = @id";
				CommandWrapper commandDelete = Sql.CreateCommand(queryDelete, connection);
				commandDelete.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				success &= Sql.Execute(commandDelete, out rowsAffected);
				if (success)
				{
					// Runs only if the delete succeeded, so this method never logs a key whose
					// delete failed.
					queryDelete = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('SalesTax', @id, 1)";
					commandDelete = Sql.CreateCommand(queryDelete, connection);
					commandDelete.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					success &= Sql.Execute(commandDelete, out rowsAffected);
				}
			}
			return success;
		}

		private static bool Create(ConnectionWrapper connection, SalesTax entity)
		{
			bool success = true;
			// The server fills both dates with getdate(), and SELECT @@IDENTITY returns the
			// generated key through ExecuteInsert.
			string queryInsert = "INSERT INTO [SalesTax] (" 
				+ "Code, " 
				+ "Description, " 
				+ "IsActive, " 
				+ "LastUpdated, " 
				+ "DateCreated) VALUES\t( @code, @description, @isActive, getdate(), getdate()) SELECT\t@@IDENTITY";
			CommandWrapper commandInsert = Sql.CreateCommand(queryInsert, connection);
			AddParameters(commandInsert, entity);
			int newID = 0;
			success &= Sql.ExecuteInsert(commandInsert, out newID);
			// The new ID is assigned even when the insert fails, in which case it is whatever
			// ExecuteInsert left in newID.
			entity.ID = newID;
			entity.IsDirty = false;
			return success;
		}

		private static bool Update(ConnectionWrapper connection, SalesTax entity)
		{
			bool success = true;
			int rowsAffected = 0;
			// Rewrites Code, Description and IsActive for the row with this ID, refreshes
			// LastUpdated and leaves DateCreated as inserted.
			string queryUpdate = "UPDATE [SalesTax]"
				+ "\tSET\t"
				+ "Code = @code, " 
				+ "Description = @description, " 
				+ "IsActive = @isActive, " 
				+ "LastUpdated = getdate()" 
				+ "WHERE ID = @id";
			CommandWrapper commandUpdate = Sql.CreateCommand(queryUpdate, connection);
			AddParameters(commandUpdate, entity);
			commandUpdate.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			success &= Sql.Execute(commandUpdate, out rowsAffected);
			// The dirty flag is cleared only on success, so a failed update stays pending for the
			// next Save.
			if (success)
				entity.IsDirty = false;
			return success;
		}

		private static void AddParameters(CommandWrapper command, SalesTax entity)
		{
			Sql.SetParameter(command, "@code", Schema.SalesTax.Code, entity.Code);
			Sql.SetParameter(command, "@description", Schema.SalesTax.Description, entity.Description);
			Sql.SetParameter(command, "@isActive", Schema.SalesTax.IsActive, entity.IsActive);
		}
		#endregion Methods
	}
}
