/*
 * Reads customer payments with their payment entries and tender entries attached, and saves a
 * payment together with its children. Each read path loads the payments first.
 * PopulateCustomerPaymentEntries and PopulateTenderEntries then each fetch the child rows for the
 * whole list on their own connection, group them by CustomerPaymentID and replace each payment's
 * child list. SaveCustomerPayment works inside one transaction. It saves the parent before the
 * children on an ordinary save but after them when deleting, copies the parent's ID into every
 * child, and completes the transaction only if every save call returned true.
 */
namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
	using System.Collections.Generic;
	using System.Data;

	using TORSATRA;
	using TORSATRA.TALLETRA.SDK;
	using TORSATRA.TALLETRA.SDK.BusinessEntities;
	using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
	using TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo;
	using TORSATRA.TALLETRA.SDK.Schema;
	using TORSATRA.Framework;
	using TORSATRA.Framework.Localization;
	using TORSATRA.SqlDriver;
	using TenderEntry = TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo.TenderEntry;

	public class CustomerPaymentDataManager : BaseDataManager
	{
		internal CustomerPaymentDataManager()
			: base()
		{
		}

		#region Public Methods

		#region Read

		/// <summary>
		/// The single payment is wrapped in a one-item list so that the same batch loaders serve
		/// both single and bulk reads; they open their own connections while this one is still
		/// open.
		/// </summary>
		public CustomerPayment ReadCustomerPayment(int customerPaymentID)
		{
			CustomerPayment result = null;

			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				result = CustomerPaymentPersistence.Read(connection, customerPaymentID);

				List<CustomerPayment> customerPayments = new List<CustomerPayment>();
				customerPayments.Add(result);
				PopulateCustomerPaymentEntries(customerPayments);
				PopulateTenderEntries(customerPayments);
			}//using connection

			return result;
		}

		public List<CustomerPayment> ReadCustomerPayments()
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				List<CustomerPayment> items = CustomerPaymentPersistence.ReadAll(connection);
				PopulateCustomerPaymentEntries(items);
				PopulateTenderEntries(items);

				return items;
			}
		}

		/// <summary>
		/// Reuses ReadCustomerPayments, so every payment arrives with both of its child lists
		/// filled.
		/// </summary>
		public Dictionary<int, CustomerPayment> ReadCustomerPaymentDictionary()
		{
			Dictionary<int, CustomerPayment> result = new Dictionary<int, CustomerPayment>();

			List<CustomerPayment> list = this.ReadCustomerPayments();
			foreach(CustomerPayment c in list)
			{
				// Dictionary.Add throws ArgumentException if two payments share an ID.
				result.Add(c.ID, c);
			}

			return result;
		}


		public List<CustomerPaymentEntry> ReadCustomerPaymentEntriesForInvoice(int invoiceID)
		{
			List<CustomerPaymentEntry> result = new List<CustomerPaymentEntry>();

			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				string sql = "SELECT * FROM CustomerPaymentEntry WHERE InvoiceID = @invoiceID ";

				CommandWrapper command = Sql.CreateCommand(sql, connection);

				// The value is passed together with the schema field descriptor for InvoiceID
				// instead of a bare SqlDbType.
				Sql.SetParameter(command, "@invoiceID", Schema.CustomerPaymentEntry.InvoiceID, invoiceID);

				DataSet data = Sql.ExecuteDataSet(command);

				DataTable table = Sql.GetSingleTable(data);
				// A null table yields an empty list.
				if (table != null)
				{
					CustomerPaymentEntry item;

					foreach (DataRow row in table.Rows)
					{
						item = new CustomerPaymentEntry();
						CustomerPaymentEntryPersistence.Populate(item, connection, row);

						result.Add(item);
					}// foreach (DataRow row in table.Rows)
				}//if (table != null)
			}//using connection

			return result;
		}





		#endregion Read


		#region Save

		/// <summary>
		/// customerPayment must not be null. Returns false if any Save call returns false, and in
		/// that case Complete is never called on the transaction.
		/// </summary>
		public bool SaveCustomerPayment(CustomerPayment customerPayment)
		{
			// result starts true and is combined with &= after each Save; &= does not
			// short-circuit, so every later Save still runs after one fails.
			bool result = true;

			ArgumentValidation.CheckNull(customerPayment, "customerPayment");

			using (TransactionWrapper transaction = Sql.GetTransaction())
			{
				using (ConnectionWrapper connection = Sql.GetConnection())
				{
					// On a normal save the parent is saved first, so any ID that Save gives it is
					// already set when the children copy customerPayment.ID below.
					if (!customerPayment.MarkedForDeletion)
					{
						result &= CustomerPaymentPersistence.Save(connection, customerPayment);
					}//if (!customerPayment.MarkedForDeletion)

					foreach (CustomerPaymentEntry item in customerPayment.CustomerPaymentEntries)
					{
						// |= can only add deletion: a child that is already marked stays marked,
						// and deleting the parent marks every child.
						item.MarkedForDeletion |= customerPayment.MarkedForDeletion;

						item.CustomerPaymentID = customerPayment.ID;
						result &= CustomerPaymentEntryPersistence.Save(connection, item);
					}//foreach (CustomerPaymentEntry item in customerPayment.CustomerPaymentEntries)

					foreach (TenderEntry item in customerPayment.TenderEntries)
					{
						item.MarkedForDeletion |= customerPayment.MarkedForDeletion;

						item.CustomerPaymentID = customerPayment.ID;
						result &= TenderEntryPersistence.Save(connection, item);
					}//foreach (TenderEntry item in customerPayment.TenderEntries)

					// When deleting, the parent is saved last, after its children have been saved
					// as deleted.
					if (customerPayment.MarkedForDeletion)
					{
						//do this last
						result &= CustomerPaymentPersistence.Save(connection, customerPayment);
					}//if (customerPayment.MarkedForDeletion)
				}//using connection

				if (result)
				{
					transaction.Complete();
				}
			}//using transaction

			return result;
		}



		#endregion Save

		#endregion Public Methods

		#region Protected Methods

		/// <summary>
		/// Replaces each payment's CustomerPaymentEntries with the entries whose CustomerPaymentID
		/// matches its ID. Example: entries for IDs 7, 7 and 9 group into {7: two entries, 9: one
		/// entry}, and a payment with ID 8 is left with an empty list.
		/// </summary>
		private void PopulateCustomerPaymentEntries(List<CustomerPayment> customerPayments)
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				// One query covers the whole payment list instead of one query per payment.
				List<CustomerPaymentEntry> entries = CustomerPaymentEntryPersistence.ReadAll(connection, customerPayments);

				// Grouping by CustomerPaymentID lets each payment find its entries with one
				// dictionary lookup.
				Dictionary<int, List<CustomerPaymentEntry>> dictionary = new Dictionary<int, List<CustomerPaymentEntry>>();

				List<CustomerPaymentEntry> list;
				foreach (CustomerPaymentEntry entry in entries)
				{
					list = null;

					//find the list for this customerPaymentID
					if (dictionary.ContainsKey(entry.CustomerPaymentID))
					{
						list = dictionary[entry.CustomerPaymentID];
					}//if (dictionary.ContainsKey(entry.CustomerPaymentID))
					else
					{
						list = new List<CustomerPaymentEntry>();

						dictionary.Add(entry.CustomerPaymentID, list);
					}//else of if (dictionary.ContainsKey(entry.CustomerPaymentID))

					list.Add(entry);
				}//foreach (CustomerPaymentEntry entry in entries)

				//Populate the given customer payments
				foreach (CustomerPayment customerPayment in customerPayments)
				{
					//clear existing, then add folks
					customerPayment.CustomerPaymentEntries.Clear();

					if (dictionary.ContainsKey(customerPayment.ID))
					{
						customerPayment.CustomerPaymentEntries.AddRange(dictionary[customerPayment.ID]);
					}//dictionary.ContainsKey(customerPayment.ID)
				}//foreach(CustomerPayment customerPayment in customerPayments)

			}//using connection
		}

		/// <summary>
		/// Same grouping and replacement as PopulateCustomerPaymentEntries, applied to
		/// TenderEntries through TenderEntryPersistence.
		/// </summary>
		private void PopulateTenderEntries(List<CustomerPayment> customerPayments)
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				List<TenderEntry> entries = TenderEntryPersistence.ReadAll(connection, customerPayments);

				Dictionary<int, List<TenderEntry>> dictionary = new Dictionary<int, List<TenderEntry>>();

				List<TenderEntry> list;
				foreach (TenderEntry entry in entries)
				{
					list = null;

					//find the list for this customerPaymentID
					if (dictionary.ContainsKey(entry.CustomerPaymentID))
					{
						list = dictionary[entry.CustomerPaymentID];
					}//if (dictionary.ContainsKey(entry.CustomerPaymentID))
					else
					{
						list = new List<TenderEntry>();

						dictionary.Add(entry.CustomerPaymentID, list);
					}//else of if (dictionary.ContainsKey(entry.CustomerPaymentID))

					list.Add(entry);
				}//foreach (TenderEntry entry in entries)

				//Populate the given customer payments
				foreach (CustomerPayment customerPayment in customerPayments)
				{
					//clear existing, then add folks
					customerPayment.TenderEntries.Clear();

					if (dictionary.ContainsKey(customerPayment.ID))
					{
						customerPayment.TenderEntries.AddRange(dictionary[customerPayment.ID]);
					}//dictionary.ContainsKey(customerPayment.ID)
				}//foreach(CustomerPayment customerPayment in customerPayments)

			}//using connection
		}

		#endregion Protected Methods
	}//class CustomerPaymentDataManager
}//namespace
