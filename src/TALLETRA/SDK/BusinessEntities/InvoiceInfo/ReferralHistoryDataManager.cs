/*
 * Gives public read and save entry points for ReferralHistory, opening a new connection for each
 * call and passing the SQL work to ReferralHistoryPersistence. Saving also runs inside a
 * transaction that is completed only when the save succeeds.
 */
using System.Collections.Generic;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo
{
	public class ReferralHistoryDataManager : BaseDataManager
	{
		internal ReferralHistoryDataManager() : base()
		{
		}

		public ReferralHistory ReadReferralHistory(int referralHistoryID)
		{
			ReferralHistory result = null;
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				result = ReferralHistoryPersistence.Read(connection, referralHistoryID);
			}
			return result;
		}

		public List<ReferralHistory> ReadReferralHistories()
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				return ReferralHistoryPersistence.ReadAll(connection);
			}
		}

		public Dictionary<int, ReferralHistory> ReadReferralHistoryDictionary()
		{
			Dictionary<int, ReferralHistory> dictionary = new Dictionary<int, ReferralHistory>();
			foreach (ReferralHistory referralHistory in ReadReferralHistories())
			{
				// Dictionary.Add throws ArgumentException on a repeated key, so the IDs returned
				// by ReadReferralHistories must be distinct.
				dictionary.Add(referralHistory.ID, referralHistory);
			}
			return dictionary;
		}

		public bool SaveReferralHistory(ReferralHistory referralHistory)
		{
			bool success = true;
			ArgumentValidation.CheckNull(referralHistory, "referralHistory");
			// The transaction is opened before the connection, so the connection is created within
			// its scope; transaction.Complete is skipped when Save returns false.
			using (TransactionWrapper transaction = Sql.GetTransaction())
			{
				using (ConnectionWrapper connection = Sql.GetConnection())
				{
					success &= ReferralHistoryPersistence.Save(connection, referralHistory);
				}
				if (success)
				{
					transaction.Complete();
				}
			}
			return success;
		}

	}
}
