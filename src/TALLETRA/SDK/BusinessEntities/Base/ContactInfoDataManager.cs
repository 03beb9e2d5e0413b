namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
	using System.Collections.Generic;

	using TORSATRA.Framework;
	using TORSATRA.SqlDriver;

	/// <summary>
	/// Data manager for contact information (names, addresses, phone numbers); each call opens its own connection and disposes it before
	/// returning.
	/// </summary>
	public class ContactInfoDataManager : BaseDataManager
	{
		internal ContactInfoDataManager()
			: base()
		{
		}

		#region Public Methods

		public ContactInfo ReadContactInfo(int contactInfoID)
		{
			ContactInfo result = null;

			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				result = ContactInfoPersistence.Read(connection, contactInfoID);
			}//using connection

			return result;
		}

		public List<ContactInfo> ReadContactInfos()
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				return ContactInfoPersistence.ReadAll(connection);
			}
		}

		/// <summary>
		/// Builds an ID-keyed lookup from ReadContactInfos; a duplicate ID in the list makes
		/// Dictionary.Add throw.
		/// </summary>
		public Dictionary<int, ContactInfo> ReadContactInfoDictionary()
		{
			Dictionary<int, ContactInfo> result = new Dictionary<int, ContactInfo>();

			List<ContactInfo> list = this.ReadContactInfos();
			foreach(ContactInfo c in list)
			{
				result.Add(c.ID, c);
			}

			return result;
		}


		/// <summary>
		/// Saves inside a transaction that is completed only when the save reports success;
		/// otherwise disposing the wrapper leaves it uncompleted.
		/// </summary>
		public bool SaveContactInfo(ContactInfo contactInfo)
		{
			bool result = true;

			ArgumentValidation.CheckNull(contactInfo, "contactInfo");

			using (TransactionWrapper transaction = Sql.GetTransaction())
			{
				using (ConnectionWrapper connection = Sql.GetConnection())
				{
					result &= ContactInfoPersistence.Save(connection, contactInfo);
				}//using connection

				if (result)
				{
					transaction.Complete();
				}
			}//using transaction

			return result;
		}

		#endregion Public Methods
	}//class ContactInfoDataManager
}//namespace
