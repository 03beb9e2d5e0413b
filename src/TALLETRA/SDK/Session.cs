/*
 * Session owns one DatabaseManager and one instance of each entity data manager, all built in the
 * constructor and exposed through read-only properties. A caller first opens a database or
 * connects to one. Both paths then read the latest software version history and reject a database
 * whose version text does not parse to exactly SDK_DATABASE_VERSION. Closing, disconnecting and
 * disposing all end in Dispose(bool), which nulls the managers and releases the connection held by
 * Sql.ConnectionManager. Because disposal is detected by databaseManager being null, a session
 * cannot be opened again after that; a new Session must be created.
 */
using System;
using System.Data.SqlTypes;
using System.Windows.Forms;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Exceptions;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Configuration;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ReportInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Misc;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo.DataManager;

namespace TORSATRA.TALLETRA.SDK
{
	public class Session : IDisposable
	{
		#region Constructors

		/// <summary>
		/// Nothing here touches the database; only ConnectToDatabase or OpenDatabase do. After this
		/// constructor, every data-manager property is non-null until the session is disposed.
		/// </summary>
		public Session()
		{
			databaseManager 				= new DatabaseManager();

			accountAdjustmentDataManager	= new AccountAdjustmentDataManager();
			customerAccountDataManager		= new CustomerAccountDataManager();
			customerPaymentDataManager 		= new CustomerPaymentDataManager();
			appointmentDataManager 			= new AppointmentDataManager();
			appointmentTemplateDataManager	= new AppointmentTemplateDataManager();
			appointmentSeriesDataManager 	= new AppointmentSeriesDataManager();
			contactDataManager 				= new ContactDataManager();
			contactInfoDataManager 			= new ContactInfoDataManager();
			customInfoDataManager 			= new CustomInfoDataManager();
			definitionCategoryDataManager 	= new DefinitionCategoryDataManager();
			definitionDataManager 			= new DefinitionDataManager();
			appUserDataManager 				= new AppUserDataManager();
			businessInformationDataManager 	= new BusinessInformationDataManager();
			laborRateDataManager 			= new LaborRateDataManager();
			providerDataManager 			= new ProviderDataManager();
			providerGroupDataManager 		= new ProviderGroupDataManager();
			resourceDataManager 			= new ResourceDataManager();
			resourceGroupDataManager 		= new ResourceGroupDataManager();
			taskDataManager 				= new TaskDataManager();
			timeCardDataManager 			= new TimeCardDataManager();
			timeLogDataManager 				= new TimeLogDataManager();
			configurationDataManager 		= new ConfigurationDataManager();
			alertDataManager 				= new AlertDataManager();
			customerCommunicationDataManager= new CustomerCommunicationDataManager();
			customerDataManager 			= new CustomerDataManager();
			jobDataManager 					= new JobDataManager();
			invoiceDataManager 				= new InvoiceDataManager();
			referralHistoryDataManager 		= new ReferralHistoryDataManager();
			itemCategoryDataManager 		= new ItemCategoryDataManager();
			itemDataManager 				= new ItemDataManager();
			itemGroupDataManager 			= new ItemGroupDataManager();
			itemPriceLevelDataManager 		= new ItemPriceLevelDataManager();
			synchronizationLogDataManager 	= new SynchronizationLogDataManager();
			reportTemplateDataManager 		= new ReportTemplateDataManager();
			salesTaxDataManager 			= new SalesTaxDataManager();
			salesTaxGroupDataManager 		= new SalesTaxGroupDataManager();
			paymentTermDataManager 			= new PaymentTermDataManager();
			tenderDataManager 				= new TenderDataManager();
			tenderEntryDataManager 			= new TenderEntryDataManager();
		}

		#endregion
		
		#region Fields

		/// <summary>
		/// It is compared with == against the parsed version text, so only an exact double match
		/// passes. For example, text that parses to 2.0 fails, and the session rejects that
		/// database.
		/// </summary>
		const double SDK_DATABASE_VERSION = 2.001;

		/// <summary>
		/// Also serves as the disposal marker: IsDisposed is true exactly when this is null, which
		/// is why Dispose(bool) clears it last.
		/// </summary>
		DatabaseManager					databaseManager;

		// Information and operations on financial records.
		AccountAdjustmentDataManager			accountAdjustmentDataManager;
		CustomerAccountDataManager			customerAccountDataManager;
		CustomerPaymentDataManager			customerPaymentDataManager;

		// Information and operational for appointments and booking.
		AppointmentDataManager				appointmentDataManager;
		AppointmentTemplateDataManager		appointmentTemplateDataManager;
		AppointmentSeriesDataManager		appointmentSeriesDataManager;

		// Contact and demographic information.
		ContactDataManager					contactDataManager;
		ContactInfoDataManager				contactInfoDataManager;
		CustomInfoDataManager				customInfoDataManager;
		DefinitionCategoryDataManager		definitionCategoryDataManager;
		DefinitionDataManager				definitionDataManager;
		
		// General business information and operation.
		AppUserDataManager					appUserDataManager;
		BusinessInformationDataManager		businessInformationDataManager;
		LaborRateDataManager				laborRateDataManager;
		ProviderDataManager					providerDataManager;
		ProviderGroupDataManager			providerGroupDataManager;
		ResourceDataManager					resourceDataManager;
		ResourceGroupDataManager			resourceGroupDataManager;
		TaskDataManager						taskDataManager;
		TimeCardDataManager					timeCardDataManager;
		TimeLogDataManager					timeLogDataManager;

		// Configuration and setup data.
		ConfigurationDataManager			configurationDataManager;
		
		// Customer related information and business relationships.
		AlertDataManager					alertDataManager;
		CustomerCommunicationDataManager	customerCommunicationDataManager;
		CustomerDataManager					customerDataManager;
		JobDataManager						jobDataManager;

		// Information and operational for invoices and sales.
		InvoiceDataManager					invoiceDataManager;
		ReferralHistoryDataManager			referralHistoryDataManager;

		// Information and operations on items.
		ItemCategoryDataManager				itemCategoryDataManager;
		ItemDataManager						itemDataManager;
		ItemGroupDataManager				itemGroupDataManager;
		ItemPriceLevelDataManager			itemPriceLevelDataManager;

		// Information and operations for keeping the database intact.
		SynchronizationLogDataManager		synchronizationLogDataManager;

		// Information and operations on report templates.
		ReportTemplateDataManager			reportTemplateDataManager;

		// Information and operations on taxes.
		SalesTaxDataManager					salesTaxDataManager;
		SalesTaxGroupDataManager			salesTaxGroupDataManager;

		// Information and operations on tenders.
		PaymentTermDataManager				paymentTermDataManager;
		TenderDataManager					tenderDataManager;
		TenderEntryDataManager				tenderEntryDataManager;

		#endregion

		#region Properties

		//
		// The database version this SDK works with.
		//
		public double Version
		{
			// Returns the constant only; the connected database's own version is read just inside
			// ConnectToDatabase and OpenDatabase and is not kept.
			get
			{
				return SDK_DATABASE_VERSION;
			}
		}

		#endregion
		
		#region Methods

		//
		// Connects to the database using the given connection string.
		//
		public void ConnectToDatabase(string connectionString)
		{
			try
			{
				// The check sits inside the try, so the SessionDisposedException below reaches the
				// caller wrapped in DatabaseOperationException, not on its own.
				if(IsDisposed == false)
				{
					// This path sets the connection string on Sql.ConnectionManager directly and
					// does not go through databaseManager.OpenDatabase. The string is not cleared
					// again if a later step here fails.
					Sql.ConnectionManager.SetConnectionString(connectionString);

					// Check to ensure we are connecting to the right type of database schema.
					SoftwareVersionDataManager dataManager	= new SoftwareVersionDataManager();
					// Has to come after the connection string is set, since reading the last
					// version history goes through the database. The record's Version text is then
					// parsed for the exact comparison below.
					SoftwareVersionHistory history = dataManager.ReadLastSoftwareVersionHistory();

					if(Framework.Formatter.StringToSystemDouble(history.Version) != SDK_DATABASE_VERSION)
					{
						// Parsed only to put the database name into the message.
						ConnectionBuilder brokenDownConnectionString = new ConnectionBuilder(connectionString);

						throw new InvalidDatabaseVersionException(string.Format("This SDK only works with a database of version {0} and the database {1} is version {2}.", SDK_DATABASE_VERSION, brokenDownConnectionString.DatabaseName, history.Version));
					}
					
				}
				else
				{
					throw new SessionDisposedException(string.Format("This session object has already been disposed."));
				}
			}
			catch(Exception exc)
			{
				// Every exception from the try, including the version mismatch and the
				// disposed-session case, is rethrown here as DatabaseOperationException with the
				// original as InnerException. A caller must therefore inspect InnerException to
				// tell those cases apart.
				ConnectionBuilder brokenDownConnectionString = new ConnectionBuilder(connectionString);
				
				throw new DatabaseOperationException(string.Format("The database {0} on server {1} was not successfully opened.", brokenDownConnectionString.DatabaseName, brokenDownConnectionString.ServerName), exc);
			}
		}

		//
		// Disconnects from the database, since the connection has changed.
		//
		public void DisconnectFromDatabase()
		{
			try
			{
				if(IsDisposed == false)
				{
					// Releases the connection first; Dispose(false) below also calls
					// ReleaseConnection and nulls every manager, so this session is finished after
					// a disconnect.
					Sql.ConnectionManager.ReleaseConnection();
					Dispose(false);
				}
				else
				{
					throw new SessionDisposedException(string.Format("This session object has already been disposed."));
				}
			}
			catch(Exception exc)
			{
				throw new DatabaseOperationException(string.Format("The database connection was not successfully closed."), exc);
			}
		}
		
		//
		// Opens a database using the given connection string.
		//
		public void OpenDatabase(string connectionString)
		{
			string errorDescription = string.Empty;
			// Parsed before the try so that both the failure message inside and the catch can name
			// the database and server.
			ConnectionBuilder brokenDownConnectionString = new ConnectionBuilder(connectionString);

			try
			{
				if(IsDisposed == false)
				{
					// databaseManager.OpenDatabase reports failure through its return value and
					// errorDescription rather than by throwing. That description appears only in
					// this message, and the catch below wraps it once more, so it ends up in the
					// inner exception's Message.
					if(databaseManager.OpenDatabase(connectionString, out errorDescription) == false)
					{
						throw new DatabaseOperationException(string.Format("The database {0} on server {1} was not successfully opened.\n\n{2}", brokenDownConnectionString.DatabaseName, brokenDownConnectionString.ServerName, errorDescription));
					}

					// Check to ensure we are connecting to the right type of database schema.
					SoftwareVersionDataManager dataManager	= new SoftwareVersionDataManager();
					// Runs only after a successful open and applies the same exact version
					// comparison as ConnectToDatabase.
					SoftwareVersionHistory history = dataManager.ReadLastSoftwareVersionHistory();

					if(Framework.Formatter.StringToSystemDouble(history.Version) != SDK_DATABASE_VERSION)
					{
						throw new InvalidDatabaseVersionException(string.Format("This SDK only works with a database of version {0} and the database {1} is version {2}.", SDK_DATABASE_VERSION, brokenDownConnectionString.DatabaseName, history.Version));
					}
					
				}
				else
				{
					throw new SessionDisposedException(string.Format("This session object has already been disposed."));
				}
			}
			catch(Exception exc)
			{
				// Wraps every failure, including the DatabaseOperationException thrown above for a
				// failed open, so a failed open produces a DatabaseOperationException nested
				// inside another.
				throw new DatabaseOperationException(string.Format("The database {0} on server {1} was not successfully opened.", brokenDownConnectionString.DatabaseName, brokenDownConnectionString.ServerName), exc);
			}
		}

		//
		// Closes the database opened or attached to this session.
		//
		public void CloseDatabase()
		{
			try
			{
				if(IsDisposed == false)
				{
					// There is no separate ReleaseConnection call here; Dispose(false) releases
					// the connection and leaves the session disposed, so it cannot open another
					// database.
					Dispose(false);
				}
				else
				{
					throw new SessionDisposedException(string.Format("This session object has already been disposed."));
				}
			}
			catch(Exception exc)
			{
				throw new DatabaseOperationException(string.Format("The database was not successfully closed."), exc);
			}
		}

		//
		// Disposes of resources used by this session.
		//
		public void Dispose()
		{
			// Calling it a second time does nothing, because Dispose(bool) returns early once
			// databaseManager is null.
			Dispose(true);
		}

		/// <summary>
		/// Shared teardown for Dispose, CloseDatabase and DisconnectFromDatabase. The IsDisposed
		/// guard makes any repeated call return without doing anything.
		/// </summary>
		private void Dispose(bool cancelDatabase)
		{
			if(IsDisposed == false)
			{
				// Nullify objects to speed the garbage collection process.
				accountAdjustmentDataManager				= null;
				customerAccountDataManager					= null;
				customerPaymentDataManager					= null;
				appointmentDataManager						= null;
				appointmentTemplateDataManager				= null;
				appointmentSeriesDataManager				= null;
				contactDataManager							= null;
				contactInfoDataManager						= null;
				customInfoDataManager						= null;
				definitionCategoryDataManager				= null;
				definitionDataManager						= null;
				appUserDataManager							= null;
				businessInformationDataManager				= null;
				laborRateDataManager						= null;
				providerDataManager							= null;
				providerGroupDataManager					= null;
				resourceDataManager							= null;
				resourceGroupDataManager					= null;
				taskDataManager								= null;
				timeCardDataManager							= null;
				timeLogDataManager							= null;
				configurationDataManager					= null;
				alertDataManager							= null;
				customerCommunicationDataManager			= null;
				customerDataManager							= null;
				jobDataManager								= null;
				invoiceDataManager							= null;
				referralHistoryDataManager					= null;
				itemCategoryDataManager						= null;
				itemDataManager								= null;
				itemGroupDataManager						= null;
				itemPriceLevelDataManager					= null;
				synchronizationLogDataManager				= null;
				reportTemplateDataManager					= null;
				salesTaxDataManager							= null;
				salesTaxGroupDataManager					= null;
				paymentTermDataManager						= null;
				tenderDataManager							= null;
				tenderEntryDataManager						= null;
				
				// Destroy database context and allow the user to open a new database.
				Sql.ConnectionManager.ReleaseConnection();

				// Cleared only after ReleaseConnection returns; if that call throws, the managers
				// are already null but IsDisposed still reads false.
				databaseManager								= null;
			}
		}

		//
		// Determines whether or not this session has been disposed.
		//
		private bool IsDisposed
		{
			get
			{
				// Disposal is read from databaseManager alone, so the OpenDatabase and Connect
				// paths and Dispose(bool) all depend on that field staying non-null until
				// teardown.
				return databaseManager == null;
			}
		}

		#endregion
		
		#region Data Management Properties

		/// <summary>
		/// Each getter in this region returns its field as is: non-null from construction until the
		/// session is closed, disconnected or disposed, and null after that. None of them checks
		/// IsDisposed or throws.
		/// </summary>
		public AccountAdjustmentDataManager AccountAdjustmentDataManager
		{
			get
			{
				return accountAdjustmentDataManager;
			}
		}

		public CustomerAccountDataManager CustomerAccountDataManager
		{
			get
			{
				return customerAccountDataManager;
			}
		}

		public CustomerPaymentDataManager CustomerPaymentDataManager
		{
			get
			{
				return customerPaymentDataManager;
			}
		}

		public AppointmentDataManager AppointmentDataManager
		{
			get
			{
				return appointmentDataManager;
			}
		}

		public AppointmentTemplateDataManager AppointmentTemplateDataManager
		{
			get
			{
				return appointmentTemplateDataManager;
			}
		}

		public AppointmentSeriesDataManager AppointmentSeriesDataManager
		{
			get
			{
				return appointmentSeriesDataManager;
			}
		}

		public ContactDataManager ContactDataManager
		{
			get
			{
				return contactDataManager;
			}
		}

		public ContactInfoDataManager ContactInfoDataManager
		{
			get
			{
				return contactInfoDataManager;
			}
		}

		public CustomInfoDataManager CustomInfoDataManager
		{
			get
			{
				return customInfoDataManager;
			}
		}

		public DefinitionCategoryDataManager DefinitionCategoryDataManager
		{
			get
			{
				return definitionCategoryDataManager;
			}
		}

		public DefinitionDataManager DefinitionDataManager
		{
			get
			{
				return definitionDataManager;
			}
		}
		
		public AppUserDataManager AppUserDataManager
		{
			get
			{
				return appUserDataManager;
			}
		}

		public BusinessInformationDataManager BusinessInformationDataManager
		{
			get
			{
				return businessInformationDataManager;
			}
		}

		public LaborRateDataManager LaborRateDataManager
		{
			get
			{
				return laborRateDataManager;
			}
		}

		public ProviderDataManager ProviderDataManager
		{
			get
			{
				return providerDataManager;
			}
		}

		public ProviderGroupDataManager ProviderGroupDataManager
		{
			get
			{
				return providerGroupDataManager;
			}
		}

		public ResourceDataManager ResourceDataManager
		{
			get
			{
				return resourceDataManager;
			}
		}

		public ResourceGroupDataManager ResourceGroupDataManager
		{
			get
			{
				return resourceGroupDataManager;
			}
		}

		public TaskDataManager TaskDataManager
		{
			get
			{
				return taskDataManager;
			}
		}

		public TimeCardDataManager TimeCardDataManager
		{
			get
			{
				return timeCardDataManager;
			}
		}

		public TimeLogDataManager TimeLogDataManager
		{
			get
			{
				return timeLogDataManager;
			}
		}

		/// <summary>
		/// Like the other getters here, this gives no sign of a closed session other than returning
		/// null, so callers holding a closed Session must check the result before use.
		/// </summary>
		public ConfigurationDataManager ConfigurationDataManager
		{
			get
			{
				return configurationDataManager;
			}
		}

		public AlertDataManager AlertDataManager
		{
			get
			{
				return alertDataManager;
			}
		}

		public CustomerCommunicationDataManager CustomerCommunicationDataManager
		{
			get
			{
				return customerCommunicationDataManager;
			}
		}

		public CustomerDataManager CustomerDataManager
		{
			get
			{
				return customerDataManager;
			}
		}

		public JobDataManager JobDataManager
		{
			get
			{
				return jobDataManager;
			}
		}

		public InvoiceDataManager InvoiceDataManager
		{
			get
			{
				return invoiceDataManager;
			}
		}

		public ReferralHistoryDataManager ReferralHistoryDataManager
		{
			get
			{
				return referralHistoryDataManager;
			}
		}

		public ItemCategoryDataManager ItemCategoryDataManager
		{
			get
			{
				return itemCategoryDataManager;
			}
		}

		public ItemDataManager ItemDataManager
		{
			get
			{
				return itemDataManager;
			}
		}

		public ItemGroupDataManager ItemGroupDataManager
		{
			get
			{
				return itemGroupDataManager;
			}
		}

		public ItemPriceLevelDataManager ItemPriceLevelDataManager
		{
			get
			{
				return itemPriceLevelDataManager;
			}
		}

		public SynchronizationLogDataManager SynchronizationLogDataManager
		{
			get
			{
				return synchronizationLogDataManager;
			}
		}

		public ReportTemplateDataManager ReportTemplateDataManager
		{
			get
			{
				return reportTemplateDataManager;
			}
		}

		public SalesTaxDataManager SalesTaxDataManager
		{
			get
			{
				return salesTaxDataManager;
			}
		}

		public SalesTaxGroupDataManager SalesTaxGroupDataManager
		{
			get
			{
				return salesTaxGroupDataManager;
			}
		}

		public PaymentTermDataManager PaymentTermDataManager
		{
			get
			{
				return paymentTermDataManager;
			}
		}

		public TenderDataManager TenderDataManager
		{
			get
			{
				return tenderDataManager;
			}
		}

		/// <summary>
		/// After Dispose(bool) runs, this returns null along with every other data-manager
		/// property, and no method of Session re-creates the managers.
		/// </summary>
		public TenderEntryDataManager TenderEntryDataManager
		{
			get
			{
				return tenderEntryDataManager;
			}
		}

		#endregion
	}
}
