/*
 * Loads and saves Alert rows through the Sql helper, copying each column onto an Alert property.
 * Read and ReadAll run SELECT queries and pass each row to Populate, which fills the entity and
 * leaves it marked clean. For each entity, Save picks delete, insert or update. The insert reads
 * back the generated key, and a successful delete also writes a DatabaseUpdateLog row. Create and
 * Update both bind their column values through AddParameters, so the two statements always take
 * the same eight values.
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
	internal static class AlertPersistence
	{
		#region Public Methods
		/// <summary>
		/// When id is 0 the query is skipped, and when no row matches nothing is filled in. In both
		/// cases the caller gets a new, unpopulated Alert rather than null.
		/// </summary>
		internal static Alert Read(ConnectionWrapper connection, int id)
		{
			Alert alert = new Alert();
			if (id != 0)
			{
				const string sqlQuery = "SELECT * FROM [Alert] WHERE ID = @id";

				CommandWrapper cmd = Sql.CreateCommand(sqlQuery, connection);
				cmd.AddParameter("@id", SqlDbType.Int).Value = id;

				DataSet ds = Sql.ExecuteDataSet(cmd);

				DataRow row = Sql.GetSingleRow(ds);
				if (row != null)
				{
					Populate(alert, connection, row);
				}
			}

			return alert;
		}
		/// <summary>
		/// Returns every Alert in the table. An empty table gives an empty list, never null.
		/// </summary>
		internal static List<Alert> ReadAll(ConnectionWrapper connection)
		{
			List<Alert> alerts = new List<Alert>();

			const string sqlQuery = "SELECT * FROM [Alert]";

			CommandWrapper cmd = Sql.CreateCommand(sqlQuery, connection);

			DataSet ds = Sql.ExecuteDataSet(cmd);

			DataTable table = Sql.GetSingleTable(ds);
			foreach (DataRow row in table.Rows)
			{
				Alert alert = new Alert();
				Populate(alert, connection, row);

				alerts.Add(alert);
			}

			return alerts;
		}
		internal static void Populate(Alert entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, Schema.Alert.ID);
			// Only the key is loaded for the customer. The Customer is built from CustomerID
			// alone, so its other fields keep whatever that constructor gives them.
			entity.Customer = new Customer(Sql.ReadInt(row, Schema.Alert.CustomerID));
			entity.StartDate = Sql.ReadDateTime(row, Schema.Alert.StartDate);
			entity.EndDate = Sql.ReadDateTime(row, Schema.Alert.EndDate);
			entity.SkipDate = Sql.ReadDateTime(row, Schema.Alert.SkipDate);
			entity.Description = Sql.ReadString(row, Schema.Alert.Description);
			entity.DisplayInAppointment = Sql.ReadBoolean(row, Schema.Alert.DisplayInAppointment);
			entity.IsActive = Sql.ReadBoolean(row, Schema.Alert.IsActive);
			entity.Notes = Sql.ReadString(row, Schema.Alert.Notes);
			entity.DateCreated = Sql.ReadDateTime(row, Schema.Alert.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.Alert.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.Alert.DBRowVersion);

			// Cleared last, so that whatever the assignments above did to IsDirty, a freshly
			// loaded entity counts as unchanged and Save issues no Update for it.
			entity.IsDirty = false;
		}
		/// <summary>
		/// Deletion wins over everything else. After that, an ID of 0 means insert, and a nonzero
		/// ID with IsDirty means update. A clean, saved entity sends no SQL and returns true.
		/// Example: an entity with ID 0 that is MarkedForDeletion goes to Delete, which sees ID 0
		/// and returns true without touching the database.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, Alert entity)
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
		/// <summary>
		/// Nothing is sent for ID 0. The log insert runs only after the delete reports success, so
		/// a failed delete leaves no DatabaseUpdateLog row.
		/// </summary>
		private static bool Delete(ConnectionWrapper connection, Alert entity)
		{
			bool success = true;

			int rowCount = 0;
			if (entity.ID != 0)
			{
				const string sqlDelete = "DELETE FROM [Alert] WHERE ID = @id";

				CommandWrapper cmd = Sql.CreateCommand(sqlDelete, connection);
				cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

				success &= Sql.Execute(cmd, out rowCount);
				if (success)
				{
					const string sqlDatabaseUpdateLog = "INSERT INTO DatabaseUpdateLog" +
						"(TableName, PrimaryKey, IsDeleteAction) " +
						"VALUES ('Alert', @id, 1)";

					cmd = Sql.CreateCommand(sqlDatabaseUpdateLog, connection);
					cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

					success &= Sql.Execute(cmd, out rowCount);
				}
			}
			return success;
		}
		private static bool Create(ConnectionWrapper connection, Alert entity)
		{
			bool success = true;

			// The INSERT and SELECT @@IDENTITY run as one batch, so the key generated for this row
			// comes back through ExecuteInsert's out value. DateCreated and LastUpdated are set by
			// the server's getdate(), not taken from the entity.
			const string sqlInsert = "INSERT INTO [Alert] " +
				"(CustomerID, StartDate, EndDate, SkipDate, Description, DisplayInAppointment, IsActive, Notes, LastUpdated, DateCreated) VALUES" +
				"(	@customerID, @startDate, @endDate, @skipDate, @description, @displayInAppointment, @isActive, @notes, getdate(), getdate()) " +
				"SELECT	@@IDENTITY";

			CommandWrapper cmd = Sql.CreateCommand(sqlInsert, connection);
			AddParameters(cmd, entity);

			int id = 0;
			success &= Sql.ExecuteInsert(cmd, out id);

			// Storing the new key makes later calls to Save route to Update instead of inserting
			// again.
			entity.ID = id;
			entity.IsDirty = false;

			return success;
		}
		private static bool Update(ConnectionWrapper connection, Alert entity)
		{
			bool success = true;

			int rowCount = 0;
			const string sqlUpdate = "UPDATE [Alert]" +
				"	SET" +
				"	CustomerID = @customerID," +
				"	StartDate = @startDate," +
				"	EndDate = @endDate," +
				"	SkipDate = @skipDate," +
				"	Description = @description," +
				"	DisplayInAppointment = @displayInAppointment," +
				"	IsActive = @isActive," +
				"	Notes = @notes," +
				"	LastUpdated = getdate()" +
				"WHERE ID = @id";

			CommandWrapper cmd = Sql.CreateCommand(sqlUpdate, connection);
			AddParameters(cmd, entity);
			// @id is added here rather than in AddParameters because the insert does not bind it.
			cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

			success &= Sql.Execute(cmd, out rowCount);

			// On failure IsDirty stays set, so the next Save tries the update again.
			if (success)
				entity.IsDirty = false;

			return success;
		}
		private static void AddParameters(CommandWrapper command, Alert entity)
		{
			Sql.SetParameter(command, "@customerID", Schema.Alert.CustomerID, entity.Customer.ID);
			Sql.SetParameter(command, "@startDate", Schema.Alert.StartDate, entity.StartDate);
			Sql.SetParameter(command, "@endDate", Schema.Alert.EndDate, entity.EndDate);
			Sql.SetParameter(command, "@skipDate", Schema.Alert.SkipDate, entity.SkipDate);
			Sql.SetParameter(command, "@description", Schema.Alert.Description, entity.Description);
			Sql.SetParameter(command, "@displayInAppointment", Schema.Alert.DisplayInAppointment, entity.DisplayInAppointment);
			Sql.SetParameter(command, "@isActive", Schema.Alert.IsActive, entity.IsActive);
			Sql.SetParameter(command, "@notes", Schema.Alert.Notes, entity.Notes);
		}
		#endregion
	}
}
