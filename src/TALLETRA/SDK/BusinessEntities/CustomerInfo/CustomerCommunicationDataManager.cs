/*
 * Loads and saves customer communications together with their attachments. Each read method first
 * builds the list of communications, either by its own query or through
 * CustomerCommunicationPersistence. It then fills all their attachments in one batch through
 * PopulateCustomerCommunicationAttachments. Saving writes a communication and its attachments
 * inside one transaction. The writes are ordered so that attachments are saved after a kept parent
 * but deleted before a deleted parent.
 */
using System.Collections.Generic;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo
{
public class CustomerCommunicationDataManager : BaseDataManager
{
	#region Constructor
	
	internal CustomerCommunicationDataManager(): base() {}

	#endregion

	#region Read

	/// <summary>
	/// Selects every communication for one customer with a parameterized query and builds each
	/// entity from its row on the same connection. All their attachments are then loaded in one
	/// extra read. No matching rows gives an empty list.
	/// </summary>
	public List<CustomerCommunication> ReadCommunicationsByCustomer(int customerID)
	{
		List<CustomerCommunication> list = new List<CustomerCommunication>();

		using (ConnectionWrapper connection = Sql.GetConnection())
		{
			string sql = "SELECT * FROM CustomerCommunication " 
				+ "   WHERE CustomerCommunication.CustomerID = @customerID";

			CommandWrapper command = Sql.CreateCommand(sql, connection);
			Sql.SetParameter(command, "@customerID", Schema.CustomerCommunication.CustomerID, customerID);
			
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

			if (table != null)
			{
				foreach (DataRow dataRow in table.Rows)
				{
					CustomerCommunication entity = new CustomerCommunication();
					CustomerCommunicationPersistence.Populate(entity, connection, dataRow);
					list.Add(entity);
				}
			}

			PopulateCustomerCommunicationAttachments(list);

			return list;
		}
	}

	/// <summary>
	/// Same steps as ReadCommunicationsByCustomer, filtered on the JobID column instead.
	/// </summary>
	public List<CustomerCommunication> ReadCommunicationsRelatedToJob(int jobID)
	{
		List<CustomerCommunication> list = new List<CustomerCommunication>();

		using (ConnectionWrapper connection = Sql.GetConnection())
		{
			string sql = "SELECT * FROM CustomerCommunication " 
				+ "   WHERE CustomerCommunication.JobID = @jobID";

			CommandWrapper command = Sql.CreateCommand(sql, connection);
			Sql.SetParameter(command, "@jobID", Schema.CustomerCommunication.JobID, jobID);
			
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

			if (table != null)
			{
				foreach (DataRow dataRow in table.Rows)
				{
					CustomerCommunication entity = new CustomerCommunication();
					CustomerCommunicationPersistence.Populate(entity, connection, dataRow);
					list.Add(entity);
				}
			}

			PopulateCustomerCommunicationAttachments(list);

			return list;
		}
	}
	
	
	/// <summary>
	/// Wraps the single entity in a list so the batch attachment loader can be reused for it.
	/// </summary>
	public CustomerCommunication ReadCustomerCommunication(int customerCommunicationID)
	{
		CustomerCommunication entity = null;
		using (ConnectionWrapper connection = Sql.GetConnection())
		{
			entity = CustomerCommunicationPersistence.Read(connection, customerCommunicationID);
			List<CustomerCommunication> list = new List<CustomerCommunication>();
			list.Add(entity);
			PopulateCustomerCommunicationAttachments(list);
		}
		return entity;
	}

	public List<CustomerCommunication> ReadCustomerCommunications()
	{
		using (ConnectionWrapper connection = Sql.GetConnection())
		{
			List<CustomerCommunication> list = CustomerCommunicationPersistence.ReadAll(connection);
			PopulateCustomerCommunicationAttachments(list);
			return list;
		}
	}

	/// <summary>
	/// Keyed by ID. Dictionary.Add throws if two communications share an ID.
	/// </summary>
	public Dictionary<int, CustomerCommunication> ReadCustomerCommunicationDictionary()
	{
		Dictionary<int, CustomerCommunication> entityDictionary = new Dictionary<int, CustomerCommunication>();

		foreach (CustomerCommunication entity in ReadCustomerCommunications())
		{
			entityDictionary.Add(entity.ID, entity);
		}

		return entityDictionary;
	}

	#endregion

	#region Save

	/// <summary>
	/// Returns true only when every write succeeded. Because result &amp;= evaluates its right side
	/// every time, later saves still run after an earlier one fails. The transaction is completed
	/// only when all of them returned true.
	/// </summary>
	public bool SaveCustomerCommunication(CustomerCommunication customerCommunication)
	{
		bool result = true;
		ArgumentValidation.CheckNull(customerCommunication, "customerCommunication");

		using (TransactionWrapper transaction = Sql.GetTransaction())
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				// A kept communication is saved before its attachments, so the ID copied into them
				// below is the one it holds after that save.
				if (!customerCommunication.MarkedForDeletion)
					result &= CustomerCommunicationPersistence.Save(connection, customerCommunication);
				
				foreach (CustomerCommunicationAttachment customerCommunicationAttach in customerCommunication.CustomerCommunicationAttachments)
				{
					// Deleting the parent forces deletion of each attachment. An attachment that
					// was already marked stays marked because of the OR.
					customerCommunicationAttach.MarkedForDeletion |= customerCommunication.MarkedForDeletion;
					customerCommunicationAttach.CustomerCommunicationID = customerCommunication.ID;
					result &= CustomerCommunicationAttachmentPersistence.Save(connection, customerCommunicationAttach);
				}

				// A deleted communication is removed only after its attachments, the reverse of
				// the order used for a save.
				if (customerCommunication.MarkedForDeletion)
					result &= CustomerCommunicationPersistence.Save(connection, customerCommunication);
			}

			if (result)
				transaction.Complete();
		}
		return result;
	}

	#endregion

	#region Populate

	/// <summary>
	/// Replaces each communication's attachment list with attachments read for the whole list in
	/// one call. Attachments are grouped by CustomerCommunicationID and handed out by ID. For
	/// example, attachments belonging to communications 5, 5 and 7 give communication 5 two entries
	/// and 7 one, while communication 9 ends with an empty list.
	/// </summary>
	private void PopulateCustomerCommunicationAttachments(List<CustomerCommunication> customerCommunications)
	{
		using (ConnectionWrapper connection = Sql.GetConnection())
		{
			List<CustomerCommunicationAttachment> ccAttachList = CustomerCommunicationAttachmentPersistence.ReadAll(connection, customerCommunications);

			//build a dictionary of lists of CustomerCommunicationAttachments by CustomerCommunicationID
			Dictionary<int, List<CustomerCommunicationAttachment>> dictionaryOfLists = new Dictionary<int, List<CustomerCommunicationAttachment>>();
			foreach (CustomerCommunicationAttachment ccAttach in ccAttachList)
			{
				List<CustomerCommunicationAttachment> valueList = null;
				if (dictionaryOfLists.ContainsKey(ccAttach.CustomerCommunicationID))
				{
					valueList = dictionaryOfLists[ccAttach.CustomerCommunicationID];
				}
				else
				{
					valueList = new List<CustomerCommunicationAttachment>();
					dictionaryOfLists.Add(ccAttach.CustomerCommunicationID, valueList);
				}
				valueList.Add(ccAttach);
			}

			foreach (CustomerCommunication customerCommunication in customerCommunications)
			{
				// Cleared first, so calling this again on the same objects does not duplicate
				// attachments.
				customerCommunication.CustomerCommunicationAttachments.Clear();
				if (dictionaryOfLists.ContainsKey(customerCommunication.ID))
				{
					customerCommunication.CustomerCommunicationAttachments.AddRange(dictionaryOfLists[customerCommunication.ID]);
				}
			}
		}
	}
	#endregion
}
}
