/*
 * Maps Configuration entities to and from the [Configuration] table through the Sql helper. Read
 * and ReadAll run a SELECT and pass each row to Populate, which copies the columns and builds
 * ReportTemplate objects from the stored IDs. Populate also loads the email schedule template
 * through DefinitionPersistence on the same connection, then clears IsDirty. Save picks one action
 * from the entity's state: delete, insert or update. Create and Update share AddParameters for the
 * column values, and the server stamps the date columns with getdate(). A successful delete is
 * followed by a row in DatabaseUpdateLog.
 */
using System.Collections.Generic;
using System.Data;

using TORSATRA.SqlDriver;
using TORSATRA.Framework;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ReportInfo;
using ConfigurationTable = TORSATRA.TALLETRA.SDK.Schema.Configuration;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Configuration
{
    /// <summary>
    /// Handles database persistence operations for Configuration objects.
    /// </summary>
    internal static class ConfigurationPersistence
    {
		#region SQL Statements

		private const string kSelectSingleSql = "SELECT * FROM [Configuration] WHERE ID = @id";
		private const string kSelectAllSql = "SELECT * FROM [Configuration]";
		private const string kDeleteSql = "DELETE FROM [Configuration] WHERE ID = @id";
		private const string kInsertSql = "INSERT INTO [Configuration] (AppointmentOptionsXML, LastInvoiceNumber, LastQuoteNumber, LastFinanceChargeNumber, LastCashSaleNumber, LastCustomerPaymentNumber, LastCustomerCode, LastItemCode, LastInvoiceReportTemplateID, LastQuoteReportTemplateID, LastFinanceChargeReportTemplateID, LastCashSaleReportTemplateID, FromName, FromEmailAddress, SmtpHost, SmtpPort, SmtpUseCredentials, SmtpUseSsl, SmtpUserName, SmtpPassword, EmailScheduleTemplate_DefID, LastUpdated, DateCreated) VALUES\t( @appointmentOptionsXML, @lastInvoiceNumber, @lastQuoteNumber, @lastFinanceChargeNumber, @lastCashSaleNumber, @lastCustomerPaymentNumber, @lastCustomerCode, @lastItemCode, @lastInvoiceReportTemplateID, @lastQuoteReportTemplateID, @lastFinanceChargeReportTemplateID, @lastCashSaleReportTemplateID, @fromName, @fromEmailAddress, @smtpHost, @smtpPort, @smtpUseCredentials, @smtpUseSsl, @smtpUserName, @smtpPassword, @emailScheduleTemplate_DefID, getdate(), getdate()) SELECT\t@@IDENTITY";
		private const string kUpdateSql = "UPDATE [Configuration]\tSET\tAppointmentOptionsXML = @appointmentOptionsXML, LastInvoiceNumber = @lastInvoiceNumber, LastQuoteNumber = @lastQuoteNumber, LastFinanceChargeNumber = @lastFinanceChargeNumber, LastCashSaleNumber = @lastCashSaleNumber, LastCustomerPaymentNumber = @lastCustomerPaymentNumber, LastCustomerCode = @lastCustomerCode, LastItemCode = @lastItemCode, LastInvoiceReportTemplateID = @lastInvoiceReportTemplateID, LastQuoteReportTemplateID = @lastQuoteReportTemplateID, LastFinanceChargeReportTemplateID = @lastFinanceChargeReportTemplateID, LastCashSaleReportTemplateID = @lastCashSaleReportTemplateID, FromName = @fromName, FromEmailAddress = @fromEmailAddress, SmtpHost = @smtpHost, SmtpPort = @smtpPort, SmtpUseCredentials = @smtpUseCredentials, SmtpUseSsl = @smtpUseSsl, SmtpUserName = @smtpUserName, SmtpPassword = @smtpPassword, EmailScheduleTemplate_DefID = @emailScheduleTemplate_DefID, LastUpdated = getdate()WHERE ID = @id";

		#endregion

		#region Public Methods

		/// <summary>
		/// Reads the Configuration object for the specified unique ID.
		/// </summary>
		/// <param name="connection">Current ConnectionWrapper object.</param>
		/// <param name="id">Unique ID of the Configuration to read.</param>
		/// <returns>A newly instanciated and filled Configuration object.</returns>
		internal static Configuration Read(ConnectionWrapper connection, int id)
        {
			// An ID of 0 skips the query and returns this default object. An ID with no matching
			// row also returns it unpopulated rather than null.
			Configuration entity = new Configuration();
			if (id != 0)
			{
				CommandWrapper command = Sql.CreateCommand(kSelectSingleSql, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = id;
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
				if (row != null)
				{
					Populate(entity, connection, row);
				}
			}
            return entity;
        }

        /// <summary>
        /// Reads all Configuration objects.
        /// </summary>
        /// <param name="connection">Current ConnectionWrapper object.</param>
        /// <returns>An list of fully populated Configuration objects.</returns>
        internal static List<Configuration> ReadAll(ConnectionWrapper connection)
        {
            List<Configuration> list = new List<Configuration>();
			CommandWrapper command = Sql.CreateCommand(kSelectAllSql, connection);
            DataTable dataTable = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
            // Each row gets its own entity and its own Populate call, so
            // DefinitionPersistence.Read is called once per row.
            foreach (DataRow dataRow in dataTable.Rows)
            {
                Configuration entity = new Configuration();
                Populate(entity, connection, dataRow);
				list.Add(entity);
			}
            return list;
        }

        /// <summary>
        /// Populates a single object based on a data row.
        /// </summary>
        /// <param name="entity">Configuration entity to populate.</param>
		/// <param name="connection">Current ConnectionWrapper object.</param>
		/// <param name="row">The source data row.</param>
        internal static void Populate(Configuration entity, ConnectionWrapper connection, DataRow row)
        {
            ArgumentValidation.CheckNull(row, "row");
			entity.ID = Sql.ReadInt(row, ConfigurationTable.ID);
			// The options are stored as an XML string. AddParameters serializes them back with
			// AppointmentOptions.Serialize, so the two methods must stay matched.
			entity.AppointmentOptions = AppointmentOptions.Deserialize(Sql.ReadString(row, ConfigurationTable.AppointmentOptionsXML));
			entity.LastInvoiceNumber = Sql.ReadString(row, ConfigurationTable.LastInvoiceNumber);
			entity.LastQuoteNumber = Sql.ReadString(row, ConfigurationTable.LastQuoteNumber);
			entity.LastFinanceChargeNumber = Sql.ReadString(row, ConfigurationTable.LastFinanceChargeNumber);
			entity.LastCashSaleNumber = Sql.ReadString(row, ConfigurationTable.LastCashSaleNumber);
			entity.LastCustomerPaymentNumber = Sql.ReadString(row, ConfigurationTable.LastCustomerPaymentNumber);
			entity.LastCustomerCode = Sql.ReadString(row, ConfigurationTable.LastCustomerCode);
			entity.LastItemCode = Sql.ReadString(row, ConfigurationTable.LastItemCode);
			// Only the template IDs are stored in this table, so these objects are built from the
			// ID alone. AddParameters writes back nothing but each template's ID.
			entity.LastInvoiceReportTemplate = new ReportTemplate(Sql.ReadInt(row, ConfigurationTable.LastInvoiceReportTemplateID));
			entity.LastQuoteReportTemplate = new ReportTemplate(Sql.ReadInt(row, ConfigurationTable.LastQuoteReportTemplateID));
			entity.LastFinanceChargeReportTemplate = new ReportTemplate(Sql.ReadInt(row, ConfigurationTable.LastFinanceChargeReportTemplateID));
			entity.LastCashSaleReportTemplate = new ReportTemplate(Sql.ReadInt(row, ConfigurationTable.LastCashSaleReportTemplateID));
			entity.FromName = Sql.ReadString(row, ConfigurationTable.FromName);
			entity.FromEmailAddress = Sql.ReadString(row, ConfigurationTable.FromEmailAddress);
			entity.SmtpHost = Sql.ReadString(row, ConfigurationTable.SmtpHost);
			entity.SmtpPort = Sql.ReadInt(row, ConfigurationTable.SmtpPort);
			entity.SmtpUseCredentials = Sql.ReadBoolean(row, ConfigurationTable.SmtpUseCredentials);
			entity.SmtpUseSsl = Sql.ReadBoolean(row, ConfigurationTable.SmtpUseSsl);
			entity.SmtpUserName = Sql.ReadString(row, ConfigurationTable.SmtpUserName);
			entity.SmtpPassword = Sql.ReadString(row, ConfigurationTable.SmtpPassword);
			// A nested read on the same connection loads the template from its stored definition
			// ID. On save, only EmailScheduleTemplate.ID is written.
			entity.EmailScheduleTemplate = DefinitionPersistence.Read(connection, Sql.ReadInt(row, ConfigurationTable.EmailScheduleTemplate_DefID));
			entity.DateCreated = Sql.ReadDateTime(row, ConfigurationTable.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, ConfigurationTable.LastUpdated);
			// The row version is loaded for callers; neither SQL statement in this class sends it.
			entity.DBRowVersion = Sql.ReadBinary(row, ConfigurationTable.DBRowVersion);
			// Cleared after every assignment above, so any dirtiness they raised is reset. A
			// freshly loaded entity is skipped by Save until something changes.
			entity.IsDirty = false;
		}

		/// <summary>
		/// Saves(inserts/updates/deletes) a single entity to and from the database.
		/// </summary>
		/// <param name="connection">>Current ConnectionWrapper object.</param>
		/// <param name="entity">Configuration entity to save.</param>
		/// <returns>True if successful.</returns>
		internal static bool Save(ConnectionWrapper connection, Configuration entity)
        {
			bool success = true;
			if (success)
			{
				// The order of the checks decides the action. Deletion wins even when ID is 0, and
				// Delete then runs no SQL and returns true. An entity with ID 0 is inserted
				// whether or not it is dirty. An existing clean entity runs no SQL and returns
				// true.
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
		#endregion

	    #region Private Methods

        /// <summary>
        /// Deletes a single Data Entity.  
        /// </summary>
        /// <param name="connection">Current ConnectionWrapper object.</param>
        /// <param name="entity">The Configuration entity to delete.</param>
        /// <returns>True if successful.</returns>
        private static bool Delete(ConnectionWrapper connection, Configuration entity)
        {
            bool success = true;
            int rowsAffected = 0;
			
			// Are we deleting an existing object?
			if (entity.ID != 0)
			{
			
				// Delete the object.
				CommandWrapper command = Sql.CreateCommand(kDeleteSql, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				// The result comes from Sql.Execute alone; rowsAffected is not consulted.
				success &= Sql.Execute(command, out rowsAffected);

				// Log the delete.
				if (success)
				{
					// Runs only after a successful delete. It records the table name and key with
					// IsDeleteAction = 1, and its outcome also feeds the returned result. The
					// entity's ID is left unchanged.
					command = Sql.CreateCommand(@"INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('Configuration', @id, 1)", connection);
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					success &= Sql.Execute(command, out rowsAffected);
				}
			}

            return success;
        }

        /// <summary>
        /// Creates a new data row in the Configuration table.
        /// </summary>
        /// <param name="connection">Current ConnectionWrapper object.</param>
        /// <param name="entity">The Configuration entity to create.</param>
        /// <returns>True if successful.</returns>
        private static bool Create(ConnectionWrapper connection, Configuration entity)
        {
          	bool success = true;

            CommandWrapper command = Sql.CreateCommand(kInsertSql, connection);
			AddParameters(command, entity);
			int newID = 0;
			// The returned key becomes the entity's ID. A later Save then takes the update branch
			// instead of inserting a second row.
			success &= Sql.ExecuteInsert(command, out newID);
			entity.ID = newID;
			entity.IsDirty = false;

            return success;
        }
		
		/// <summary>
		/// Updates a data row in the Configuration table.
		/// </summary>
		/// <param name="connection">Current ConnectionWrapper object.</param>
		/// <param name="entity">The Configuration entity to update.</param>
        /// <returns>True if successful.</returns>
		private static bool Update(ConnectionWrapper connection, Configuration entity)
        {
          	bool success = true;
            int rowsAffected = 0;
			
			CommandWrapper command = Sql.CreateCommand(kUpdateSql, connection);
			// AddParameters supplies every column value but not @id, so the key is added next for
			// the WHERE clause.
			AddParameters(command, entity);
			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			success &= Sql.Execute(command, out rowsAffected);

			// The flag is cleared only on success, so after a failed update the entity stays dirty
			// and the next Save tries the update again.
			if (success)
				entity.IsDirty = false;
            return success;
        }

		/// <summary>
		/// Adds parameters to a SqlCommand for an insert or update operation.
		/// </summary>
		/// <param name="command">The SqlCommand to add parameters to.</param>
		/// <param name="entity">The Configuration entity.</param>
		private static void AddParameters(CommandWrapper command, Configuration entity)
		{
			// Every value is read straight from the entity. The four report templates and
			// EmailScheduleTemplate must be non-null because their ID is dereferenced below.
			Sql.SetParameter(command, "@appointmentOptionsXML", ConfigurationTable.AppointmentOptionsXML, AppointmentOptions.Serialize(entity.AppointmentOptions));
			Sql.SetParameter(command, "@lastInvoiceNumber", ConfigurationTable.LastInvoiceNumber, entity.LastInvoiceNumber);
			Sql.SetParameter(command, "@lastQuoteNumber", ConfigurationTable.LastQuoteNumber, entity.LastQuoteNumber);
			Sql.SetParameter(command, "@lastFinanceChargeNumber", ConfigurationTable.LastFinanceChargeNumber, entity.LastFinanceChargeNumber);
			Sql.SetParameter(command, "@lastCashSaleNumber", ConfigurationTable.LastCashSaleNumber, entity.LastCashSaleNumber);
			Sql.SetParameter(command, "@lastCustomerPaymentNumber", ConfigurationTable.LastCustomerPaymentNumber, entity.LastCustomerPaymentNumber);
			Sql.SetParameter(command, "@lastCustomerCode", ConfigurationTable.LastCustomerCode, entity.LastCustomerCode);
			Sql.SetParameter(command, "@lastItemCode", ConfigurationTable.LastItemCode, entity.LastItemCode);
			Sql.SetParameter(command, "@lastInvoiceReportTemplateID", ConfigurationTable.LastInvoiceReportTemplateID, entity.LastInvoiceReportTemplate.ID);
			Sql.SetParameter(command, "@lastQuoteReportTemplateID", ConfigurationTable.LastQuoteReportTemplateID, entity.LastQuoteReportTemplate.ID);
			Sql.SetParameter(command, "@lastFinanceChargeReportTemplateID", ConfigurationTable.LastFinanceChargeReportTemplateID, entity.LastFinanceChargeReportTemplate.ID);
			Sql.SetParameter(command, "@lastCashSaleReportTemplateID", ConfigurationTable.LastCashSaleReportTemplateID, entity.LastCashSaleReportTemplate.ID);
			Sql.SetParameter(command, "@fromName", ConfigurationTable.FromName, entity.FromName);
			Sql.SetParameter(command, "@fromEmailAddress", ConfigurationTable.FromEmailAddress, entity.FromEmailAddress);
			Sql.SetParameter(command, "@smtpHost", ConfigurationTable.SmtpHost, entity.SmtpHost);
			// SmtpPort goes through as the int read back by Sql.ReadInt in Populate.
			Sql.SetParameter(command, "@smtpPort", ConfigurationTable.SmtpPort, entity.SmtpPort);
			Sql.SetParameter(command, "@smtpUseCredentials", ConfigurationTable.SmtpUseCredentials, entity.SmtpUseCredentials);
			Sql.SetParameter(command, "@smtpUseSsl", ConfigurationTable.SmtpUseSsl, entity.SmtpUseSsl);
			Sql.SetParameter(command, "@smtpUserName", ConfigurationTable.SmtpUserName, entity.SmtpUserName);
			Sql.SetParameter(command, "@smtpPassword", ConfigurationTable.SmtpPassword, entity.SmtpPassword);
			// The template is written by ID only, matching how Populate reloads it through
			// DefinitionPersistence.
			Sql.SetParameter(command, "@emailScheduleTemplate_DefID", ConfigurationTable.EmailScheduleTemplate_DefID, entity.EmailScheduleTemplate.ID);
		}

        #endregion
    }
}
