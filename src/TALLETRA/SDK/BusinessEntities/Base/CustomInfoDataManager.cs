namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
	using System.Collections.Generic;

	using TORSATRA.Framework;
	using TORSATRA.SqlDriver;

	/// <summary>
	/// Data manager for custom information (the user-defined text, date, number and checkbox fields); each call opens its own connection and disposes it before
	/// returning.
	/// </summary>
	public class CustomInfoDataManager : BaseDataManager
	{
		internal CustomInfoDataManager()
			: base()
		{
		}

		#region Public Methods

		public CustomInfo ReadCustomInfo(int customInfoID)
		{
			CustomInfo result = null;

			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				result = CustomInfoPersistence.Read(connection, customInfoID);
			}//using connection

			return result;
		}

		public List<CustomInfo> ReadCustomInfos()
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				return CustomInfoPersistence.ReadAll(connection);
			}
		}

		/// <summary>
		/// Builds an ID-keyed lookup from ReadCustomInfos; a duplicate ID in the list makes
		/// Dictionary.Add throw.
		/// </summary>
		public Dictionary<int, CustomInfo> ReadCustomInfoDictionary()
		{
			Dictionary<int, CustomInfo> result = new Dictionary<int, CustomInfo>();

			List<CustomInfo> list = this.ReadCustomInfos();
			foreach(CustomInfo c in list)
			{
				result.Add(c.ID, c);
			}

			return result;
		}


		/// <summary>
		/// Saves inside a transaction that is completed only when the save reports success;
		/// otherwise disposing the wrapper leaves it uncompleted.
		/// </summary>
		public bool SaveCustomInfo(CustomInfo customInfo)
		{
			bool result = true;

			ArgumentValidation.CheckNull(customInfo, "customInfo");

			using (TransactionWrapper transaction = Sql.GetTransaction())
			{
				using (ConnectionWrapper connection = Sql.GetConnection())
				{
					result &= CustomInfoPersistence.Save(connection, customInfo);
				}//using connection

				if (result)
				{
					transaction.Complete();
				}
			}//using transaction

			return result;
		}

		#endregion Public Methods
	}//class CustomInfoDataManager
}//namespace
