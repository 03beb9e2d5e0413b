/*
 * Reads and saves Contact records through ContactPersistence and opens a new connection for each
 * call. SaveContact wraps its one save in a transaction and completes it only when the save
 * returns true.
 */
namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
	using System.Collections.Generic;

	using TORSATRA;
	using TORSATRA.TALLETRA.SDK;
	using TORSATRA.TALLETRA.SDK.BusinessEntities;
	using TORSATRA.TALLETRA.SDK.Schema.View;
	using TORSATRA.Framework;
	using TORSATRA.Framework.Localization;
	using TORSATRA.SqlDriver;

	public class ContactDataManager : BaseDataManager
	{
		internal ContactDataManager()
			: base()
		{
		}

		#region Public Methods

		/// <summary>
		/// Returns whatever ContactPersistence.Read gives for contactID; the connection is disposed
		/// before the method returns.
		/// </summary>
		public Contact ReadContact(int contactID)
		{
			Contact result = null;

			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				result = ContactPersistence.Read(connection, contactID);
			}//using connection

			return result;
		}

		public List<Contact> ReadContacts()
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				return ContactPersistence.ReadAll(connection);
			}
		}

		public Dictionary<int, Contact> ReadContactDictionary()
		{
			Dictionary<int, Contact> result = new Dictionary<int, Contact>();

			List<Contact> list = this.ReadContacts();
			foreach(Contact c in list)
			{
				// Dictionary.Add throws ArgumentException if two contacts share an ID.
				result.Add(c.ID, c);
			}

			return result;
		}


		/// <summary>
		/// contact must not be null. Returns false, and leaves the transaction uncompleted, when
		/// the save returns false.
		/// </summary>
		public bool SaveContact(Contact contact)
		{
			bool result = true;

			ArgumentValidation.CheckNull(contact, "contact");

			using (TransactionWrapper transaction = Sql.GetTransaction())
			{
				using (ConnectionWrapper connection = Sql.GetConnection())
				{
					result &= ContactPersistence.Save(connection, contact);
				}//using connection

				if (result)
				{
					transaction.Complete();
				}
			}//using transaction

			return result;
		}

		#endregion Public Methods

		#region Protected Methods

		#endregion Protected Methods
	}//class ContactDataManager
}//namespace
