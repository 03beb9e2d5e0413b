using System.Collections.Generic;
using System.Transactions;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;

using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    /// <summary>
    /// Handles all operations for TimeCard objects.
    /// </summary>
    /// <remarks>
    /// An object of this type can be obtained through the <see cref="TheTALLETRABranch.GetDataManager"/> method.
    /// </remarks>
    /// <example>
    /// This sample demonstrates how to obtain a <see cref="TimeCardDataManager"/> object.
    /// <code>
    ///     TimeCardDataManager timeCardDM = TheTALLETRABranch.GetDataManager().TimeCardDataManager;
    /// </code>
    /// </example>
    public class TimeCardDataManager : BaseDataManager
    {
		#region Constructor

		/// <summary>
		/// Assigned to the scope of Internal since this is a utility class for the BusinessEntities assembly.
		/// </summary>
        internal TimeCardDataManager()
        {
        }

		#endregion

		#region Reading

		/// <summary>
		/// Reads a specific <see cref="TimeCard"/>.
		/// </summary>
		/// <param name="timeCardID">The unique id of the time card to look up.</param>
		/// <exception cref="TORSATRA.Framework.DataConcurrencyException">This exception is thrown when another user has edited the record since the Read.</exception>
		/// <example>
		/// This sample demonstrates how to read a <see cref="TimeCard"/>.
		/// <code>
		///     TimeCard result = timeCardDM.ReadTimeCard(1);
		/// </code>
		/// </example>
		public TimeCard ReadTimeCard(int timeCardID)
		{
			TimeCard result = null;

			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				// A missing ID gives an empty card with ID 0.
				result = TimeCardPersistence.Read(connection, timeCardID);
			}
			return result;
		}

		/// <summary>
		/// Reads all <see cref="TimeCard"/>s in the system.
		/// </summary>
		/// <exception cref="TORSATRA.Framework.DataConcurrencyException">This exception is thrown when another user has edited the record since the Read.</exception>
		/// <example>
		/// This sample demonstrates how to read all <see cref="TimeCard"/>s.
		/// <code>
		///     List&lt;TimeCard&gt; result = timeCardDM.ReadTimeCards();
		/// </code>
		/// </example>
		public List<TimeCard> ReadTimeCards()
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				return TimeCardPersistence.ReadAll(connection);
			}
		}

        /// <summary>
        /// Reads all <see cref="TimeCard"/>s objects and puts them into a dictionary based on ID.
        /// </summary>
        /// <exception cref="TORSATRA.Framework.DataConcurrencyException">This exception is thrown when another user has edited the record since the Read.</exception>
        /// <example>
        /// This sample demonstrates how to read a Dictionary of all <see cref="TimeCard"/>s.
        /// <code>
        ///     Dictionary&lt;int, TimeCard&gt; result = timeCardDM.ReadTimeCardDictionary();
        /// </code>
        /// </example>
        public Dictionary<int, TimeCard> ReadTimeCardDictionary()
        {
            Dictionary<int, TimeCard> timeCardDictionary = new Dictionary<int, TimeCard>();
            List<TimeCard> timeCardList = ReadTimeCards();
            foreach (TimeCard timeCard in timeCardList)
            {
				// Add throws on a duplicate key. Unsaved cards, which all have an ID of 0, would
				// collide.
				timeCardDictionary.Add(timeCard.ID, timeCard);
            }
            return timeCardDictionary;
        }
		#endregion

		#region Saving
        /// <summary>
        /// Saves an existing time card.
        /// If the object is marked for deletion, the data record will be deleted.
        /// </summary>
        /// <param name="timeCard">the time card to save.</param>
        /// <returns>True if successful.</returns>
        /// <exception cref="TORSATRA.Framework.DataConcurrencyException">This exception is thrown when another user has edited the record since the Read.</exception>
        /// <example>
        /// This sample demonstrates how to save a <see cref="TimeCard"/> object.
        /// <code>
        ///     bool success = timeCardDM.SaveTimeCard(timeCard);
        /// </code>
        /// </example>
        public bool SaveTimeCard(TimeCard timeCard)
        {
            bool success = true;
			ArgumentValidation.CheckNull(timeCard, "timeCard");

            // The transaction is opened before the connection, so the connection enlists in it.
            // Disposing the transaction without calling Complete rolls the work back.
            using (TransactionWrapper trans = Sql.GetTransaction())
            {
                using (ConnectionWrapper connection = Sql.GetConnection())
                {
                    success &= TimeCardPersistence.Save(connection, timeCard);
                }

                if (success)
                {
                    // A save that returns false rolls back. An exception also rolls back, because
                    // the using block disposes the transaction without Complete.
                    trans.Complete();
                }
			}

            return success;
        }
		#endregion
	}
}
