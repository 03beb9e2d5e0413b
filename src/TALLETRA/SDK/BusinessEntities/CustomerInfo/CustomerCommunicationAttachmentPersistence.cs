/*
 * Reads and writes CustomerCommunicationAttachment rows through the Sql helper. There are three
 * read paths: by key, the whole table, and every attachment belonging to a given list of
 * CustomerCommunication parents. Each fetched row goes through Populate, which maps the columns
 * and leaves the entity clean. Save chooses delete, insert or update from the entity's state. A
 * successful delete also records the removed key in DatabaseUpdateLog. Insert and update bind the
 * same three column values through AddParameters.
 */
using System.Data;
using System.Collections.Generic;
using TORSATRA.SqlDriver;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo
{
	internal static class CustomerCommunicationAttachmentPersistence
	{
		#region Public Methods
		/// <summary>
		/// A zero id or a key with no matching row both return a new, unpopulated attachment rather
		/// than null.
		/// </summary>
		internal static CustomerCommunicationAttachment Read(ConnectionWrapper connection, int id)
		{
			CustomerCommunicationAttachment customerCommunicationAttachment = new CustomerCommunicationAttachment();
			if (id != 0)
			{
				const string sqlQuery = "SELECT * FROM [CustomerCommunicationAttachment] WHERE ID = @id";

				CommandWrapper cmd = Sql.CreateCommand(sqlQuery, connection);
				cmd.AddParameter("@id", SqlDbType.Int).Value = id;

				DataSet ds = Sql.ExecuteDataSet(cmd);

				DataRow row = Sql.GetSingleRow(ds);
				if (row != null)
				{
					Populate(customerCommunicationAttachment, connection, row);
				}
			}

			return customerCommunicationAttachment;
		}
		/// <summary>
		/// Loads the whole table. An empty table gives an empty list.
		/// </summary>
		internal static List<CustomerCommunicationAttachment> ReadAll(ConnectionWrapper connection)
		{
			List<CustomerCommunicationAttachment> customerCommunicationAttachments =
				new List<CustomerCommunicationAttachment>();

			const string sqlQuery = "SELECT * FROM [CustomerCommunicationAttachment]";

			CommandWrapper cmd = Sql.CreateCommand(sqlQuery, connection);

			DataSet ds = Sql.ExecuteDataSet(cmd);

			DataTable table = Sql.GetSingleTable(ds);
			foreach (DataRow row in table.Rows)
			{
				CustomerCommunicationAttachment customerCommunicationAttachment = new CustomerCommunicationAttachment();
				Populate(customerCommunicationAttachment, connection, row);

				customerCommunicationAttachments.Add(customerCommunicationAttachment);
			}

			return customerCommunicationAttachments;
		}
		/// <summary>
		/// Fetches the attachments for many communications in one query rather than one query per
		/// parent. parents must not be null, since its Count is read first.
		/// </summary>
		internal static List<CustomerCommunicationAttachment> ReadAll(ConnectionWrapper connection,
			List<CustomerCommunication> parents)
		{
			List<CustomerCommunicationAttachment> customerCommunicationAttachments =
				new List<CustomerCommunicationAttachment>();
			// With no parents, no query is run and an empty list comes back. This keeps the SQL
			// from ever containing an empty IN ().
			if (parents.Count > 0)
			{
				string ids = string.Empty;
				foreach (CustomerCommunication parent in parents)
				{
					// The separator is added before every ID except the first. For parents with
					// IDs 4, 9 and 12, ids grows to "4", then "4, 9", then "4, 9, 12", giving IN
					// (4, 9, 12). A repeated parent ID simply repeats in the list, which IN
					// tolerates.
					if (ids.Length > 0)
					{
						ids += ", ";
					}
					ids += Formatter.FormatInteger(parent.ID);
				}

				// The IDs are placed directly into the statement text, so this command carries no
				// parameters.
				string sqlQuery = string.Format(
					"SELECT * FROM [CustomerCommunicationAttachment] WHERE CustomerCommunicationID IN ({0})",
					ids );

				CommandWrapper cmd = Sql.CreateCommand(sqlQuery, connection);

				DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(cmd));
				foreach(DataRow row in table.Rows)
				{
					CustomerCommunicationAttachment customerCommunicationAttachment =
						new CustomerCommunicationAttachment();
					Populate(customerCommunicationAttachment, connection, row);

					customerCommunicationAttachments.Add(customerCommunicationAttachment);
				}
			}

			return customerCommunicationAttachments;
		}
		/// <summary>
		/// entity must not be null. Only row is checked here.
		/// </summary>
		internal static void Populate(CustomerCommunicationAttachment entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, Schema.CustomerCommunicationAttachment.ID);
			entity.CustomerCommunicationID = Sql.ReadInt(row,
				Schema.CustomerCommunicationAttachment.CustomerCommunicationID);
			entity.DocumentLocation = Sql.ReadString(row, Schema.CustomerCommunicationAttachment.DocumentLocation);
			entity.Notes = Sql.ReadString(row, Schema.CustomerCommunicationAttachment.Notes);
			entity.DateCreated = Sql.ReadDateTime(row, Schema.CustomerCommunicationAttachment.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.CustomerCommunicationAttachment.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.CustomerCommunicationAttachment.DBRowVersion);

			// Reset after the assignments so that a freshly read attachment does not look changed
			// to Save.
			entity.IsDirty = false;
		}
		/// <summary>
		/// The order of checks matters. A deleted mark is honoured before the ID 0 test, so a new
		/// attachment that is marked for deletion goes to Delete, which sends nothing for ID 0 and
		/// returns true. A saved, clean attachment issues no SQL.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, CustomerCommunicationAttachment entity)
		{
			bool success = true;
			if(success)
			{
				if(entity.MarkedForDeletion)
				{
					success &= Delete(connection, entity);
				}
				else if(entity.ID == 0)
				{
					success &= Create(connection, entity);
				}
				else if(entity.IsDirty)
				{
					success &= Update(connection, entity);
				}
			}
			return success;
		}
		#endregion

		#region Private Methods
		private static bool Delete(ConnectionWrapper connection, CustomerCommunicationAttachment entity)
		{
			bool success = true;

			int rowCount = 0;
			if (entity.ID != 0)
			{
				const string sqlDelete = "DELETE FROM [CustomerCommunicationAttachment] WHERE ID = @id";

				CommandWrapper cmd = Sql.CreateCommand(sqlDelete, connection);
				cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

				success &= Sql.Execute(cmd, out rowCount);
				// The log row, with IsDeleteAction 1 and TableName
				// 'CustomerCommunicationAttachment', is written only when the delete itself
				// reported success.
				if (success)
				{
					const string sqlDatabaseUpdateLog = "INSERT INTO DatabaseUpdateLog" +
						"(TableName, PrimaryKey, IsDeleteAction) " +
						"VALUES ('CustomerCommunicationAttachment', @id, 1)";

					cmd = Sql.CreateCommand(sqlDatabaseUpdateLog, connection);
					cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

					success &= Sql.Execute(cmd, out rowCount);
				}
			}
			return success;
		}
		private static bool Create(ConnectionWrapper connection, CustomerCommunicationAttachment entity)
		{
			bool success = true;

			// The key generated by the insert is read back by the trailing SELECT @@IDENTITY in
			// the same batch. The two timestamps come from the server's getdate().
			const string sqlInsert = "INSERT INTO [CustomerCommunicationAttachment] " +
				"(CustomerCommunicationID, DocumentLocation, Notes, LastUpdated, DateCreated) VALUES" +
				"(	@customerCommunicationID, @documentLocation, @notes, getdate(), getdate()) " +
				"SELECT	@@IDENTITY";

			CommandWrapper cmd = Sql.CreateCommand(sqlInsert, connection);
			AddParameters(cmd, entity);

			int id = 0;
			success &= Sql.ExecuteInsert(cmd, out id);

			// Storing the returned key sends later calls to Save down the Update path.
			entity.ID = id;
			entity.IsDirty = false;

			return success;
		}
		private static bool Update(ConnectionWrapper connection, CustomerCommunicationAttachment entity)
		{
			bool success = true;

			int rowCount = 0;
			// Rewrites the parent link, location and notes, and refreshes LastUpdated on the
			// server. DateCreated is left as stored.
			const string sqlUpdate = "UPDATE [CustomerCommunicationAttachment]" +
				"	SET" +
				"	CustomerCommunicationID = @customerCommunicationID," +
				"	DocumentLocation = @documentLocation," +
				"	Notes = @notes," +
				"	LastUpdated = getdate()" +
				"WHERE ID = @id";

			CommandWrapper cmd = Sql.CreateCommand(sqlUpdate, connection);
			AddParameters(cmd, entity);
			cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

			success &= Sql.Execute(cmd, out rowCount);

			// IsDirty is kept on failure, so a later Save retries the update.
			if (success)
				entity.IsDirty = false;

			return success;
		}
		private static void AddParameters(CommandWrapper command, CustomerCommunicationAttachment entity)
		{
			Sql.SetParameter(command, "@customerCommunicationID", Schema.CustomerCommunicationAttachment.CustomerCommunicationID,
				entity.CustomerCommunicationID);
			Sql.SetParameter(command, "@documentLocation", Schema.CustomerCommunicationAttachment.DocumentLocation,
				entity.DocumentLocation);
			Sql.SetParameter(command, "@notes", Schema.CustomerCommunicationAttachment.Notes, entity.Notes);
		}
		#endregion
	}
}
