/*
 * Reads, creates, updates and deletes ReferralHistory rows, turning each row into a
 * ReferralHistory entity through Populate. Read and ReadAll run SELECT commands and pass each
 * returned row to Populate. Populate loads the referral type with its own read and wraps the
 * customer, referring customer and contact IDs in new objects. Save chooses one action per entity:
 * delete when it is marked for deletion, insert when its ID is 0, otherwise update only when it is
 * dirty. Create and Update share AddParameters for the column values, and Delete writes a
 * DatabaseUpdateLog entry after removing the row.
 */
using System.Collections.Generic;
using System.Data;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using ReferralHistoryColumns = TORSATRA.TALLETRA.SDK.Schema.ReferralHistory;
using Customer = TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo.Customer;
using Contact = TORSATRA.TALLETRA.SDK.BusinessEntities.Base.Contact;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo
{
	/// <summary>
	/// Provides persistent storage and retrieval of referral history data.
	/// </summary>
	internal static class ReferralHistoryPersistence
	{
		/// <summary>
		/// Executes a read operation against the database for an existing referral history.
		/// </summary>
		internal static ReferralHistory Read(ConnectionWrapper connection, int id)
		{
			ReferralHistory entity = new ReferralHistory();

			// An ID of 0 means there is no stored row, so an empty entity is returned without a
			// query. A nonzero ID with no matching row also returns the empty entity, because
			// Populate only runs when a row comes back.
			if (id == 0)		// if default ID then return empty object
				return entity;

			string sql = "SELECT * FROM [ReferralHistory] WHERE ID = @id";

			CommandWrapper command = Sql.CreateCommand(sql, connection);
			command.AddParameter("@id", SqlDbType.Int).Value = id;

			DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
			if (row != null)
			{
				Populate(entity, connection, row);
			}

			return entity;
		}

		/// <summary>
		/// Executes a read operation against the database for all referral histories.
		/// </summary>
		internal static List<ReferralHistory> ReadAll(ConnectionWrapper connection)
		{
			List<ReferralHistory> collection = new List<ReferralHistory>();

			string sql = "SELECT * FROM [ReferralHistory]";

			CommandWrapper command = Sql.CreateCommand(sql, connection);

			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
			foreach (DataRow row in table.Rows)
			{
				ReferralHistory entity = new ReferralHistory();
				Populate(entity, connection, row);
				collection.Add(entity);
			}

			return collection;
		}

		/// <summary>
		/// Converts a row of a database result set into a referral history.
		/// </summary>
		internal static void Populate(ReferralHistory entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, ReferralHistoryColumns.ID);
			// The referral type is fetched by a separate DefinitionPersistence read on the same
			// connection, so each populated row costs one more query. The three related entities
			// below are built from their IDs alone.
			entity.ReferralType = DefinitionPersistence.Read(connection, Sql.ReadInt(row, ReferralHistoryColumns.ReferralType_DefID));
			entity.Customer = new Customer(Sql.ReadInt(row, ReferralHistoryColumns.CustomerID));
			entity.ReferringCustomer = new Customer(Sql.ReadInt(row, ReferralHistoryColumns.ReferringCustomerID));
			entity.ReferralContact = new Contact(Sql.ReadInt(row, ReferralHistoryColumns.ReferralContactID));
			entity.IsReferredOut = Sql.ReadBoolean(row, ReferralHistoryColumns.IsReferredOut);
			entity.ReferralDate = Sql.ReadDateTime(row, ReferralHistoryColumns.ReferralDate);

			entity.Notes = Sql.ReadString(row, ReferralHistoryColumns.Notes);
			entity.DateCreated = Sql.ReadDateTime(row, ReferralHistoryColumns.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, ReferralHistoryColumns.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, ReferralHistoryColumns.DBRowVersion);
			// IsDirty is cleared after all the assignments, so the loaded entity counts as
			// unchanged and Save skips the update branch for it.
			entity.IsDirty = false;
		}

		/// <summary>
		/// Saves a referral history to the database, creating, updating or deleting it as needed.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, ReferralHistory entity)
		{
			bool result = true;

			if (result)
			{
				// The deletion check comes before the others. An entity marked for deletion with
				// ID 0 goes to Delete, which does nothing for ID 0 and returns true.
				if (entity.MarkedForDeletion)
				{
					result &= Delete(connection, entity);
				}
				else if (entity.ID == 0)
				{
					result &= Create(connection, entity);
				}
				else if (entity.IsDirty)
				{
					// An existing entity that is not dirty matches no branch, so no database call
					// is made and result stays true.
					result &= Update(connection, entity);
				}
			}

			return result;
		}

		/// <summary>
		/// Deletes a referral history from the database.
		/// </summary>
		private static bool Delete(ConnectionWrapper connection, ReferralHistory entity)
		{
			bool result = true;
			int rows = 0;

			if (entity.ID != 0)
			{
				string sql = "DELETE FROM [ReferralHistory] WHERE ID = @id";

				CommandWrapper command = Sql.CreateCommand(sql, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

				result &= Sql.Execute(command, out rows);

				// add to update log so can be synced with other machines
				if (result)
				{
					// The log row records the table name, the deleted key and IsDeleteAction 1. It
					// is written only when Sql.Execute reported success for the DELETE; the
					// affected row count is not consulted.
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('ReferralHistory', @id, 1)";

					command = Sql.CreateCommand(sql, connection);
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

					result &= Sql.Execute(command, out rows);
				}
			}

			return result;
		}

		/// <summary>
		/// Adds a new referral history to the database.
		/// </summary>
		private static bool Create(ConnectionWrapper connection, ReferralHistory entity)
		{
			bool result = true;

			// The batch inserts the row with getdate() for both timestamps and then selects
			// @@IDENTITY as the new key, which is read back through ExecuteInsert's out parameter.
			string sql =
				"INSERT INTO [ReferralHistory] (ReferralType_DefID, CustomerID, ReferringCustomerID, ReferralContactID, IsReferredOut, ReferralDate, Notes, LastUpdated, DateCreated) VALUES\t" +
				"( @referralType_DefID, @customerID, @referringCustomerID, @referralContactID, @isReferredOut, @referralDate, @notes, getdate(), getdate()) SELECT\t@@IDENTITY";

			CommandWrapper command = Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);

			int id;
			result &= Sql.ExecuteInsert(command, out id);
			// The returned id becomes the entity's key, so a later Save takes the update branch
			// instead of inserting again.
			entity.ID = id;

			entity.IsDirty = false;

			return result;
		}

		/// <summary>
		/// Updates an existing referral history in the database.
		/// </summary>
		private static bool Update(ConnectionWrapper connection, ReferralHistory entity)
		{
			bool result = true;
			int rows = 0;

			// LastUpdated is set from the server's getdate(). DateCreated is not in the SET list,
			// so it keeps the value written at insert.
			string sql =
				"UPDATE [ReferralHistory]\t" +
				"SET\t" +
				"ReferralType_DefID = @referralType_DefID, " +
				"CustomerID = @customerID, " +
				"ReferringCustomerID = @referringCustomerID, " +
				"ReferralContactID = @referralContactID, " +
				"IsReferredOut = @isReferredOut, " +
				"ReferralDate = @referralDate, " +
				"Notes = @notes, " +
				"LastUpdated = getdate()" +
				"WHERE ID = @id";

			CommandWrapper command = Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);

			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

			result &= Sql.Execute(command, out rows);

			// On failure IsDirty stays set, so a later Save attempts the update again.
			if (result)
				entity.IsDirty = false;
			return result;
		}

		/// <summary>
		/// Adds parameters to a command.
		/// </summary>
		private static void AddParameters(CommandWrapper command, ReferralHistory entity)
		{
			// Each related entity contributes only its ID. ReferralType, Customer,
			// ReferringCustomer and ReferralContact must therefore be non-null before Create or
			// Update runs.
			Sql.SetParameter(command, "@referralType_DefID"	, ReferralHistoryColumns.ReferralType_DefID, entity.ReferralType.ID);
			Sql.SetParameter(command, "@customerID"			, ReferralHistoryColumns.CustomerID, entity.Customer.ID);
			Sql.SetParameter(command, "@referringCustomerID", ReferralHistoryColumns.ReferringCustomerID, entity.ReferringCustomer.ID);
			Sql.SetParameter(command, "@referralContactID"	, ReferralHistoryColumns.ReferralContactID, entity.ReferralContact.ID);
			Sql.SetParameter(command, "@isReferredOut"		, ReferralHistoryColumns.IsReferredOut, entity.IsReferredOut);
			Sql.SetParameter(command, "@referralDate"		, ReferralHistoryColumns.ReferralDate, entity.ReferralDate);
			Sql.SetParameter(command, "@notes"				, ReferralHistoryColumns.Notes, entity.Notes);
		}
	}
}
