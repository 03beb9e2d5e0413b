/*
 * Loads and saves item price levels by opening a connection from Sql for each call and handing it
 * to ItemPriceLevelPersistence. Reads use a plain connection. A save wraps its connection in a
 * transaction that is completed only when the persistence save reports success.
 * ReadItemPriceLevelDictionary builds on ReadItemPriceLevels and indexes that list by ID.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo
{
    public class ItemPriceLevelDataManager : BaseDataManager
    {
        #region Constructor

        /// <summary>
        /// Internal, so only code in the same assembly can create a manager.
        /// </summary>
        internal ItemPriceLevelDataManager()
        {
        }
        #endregion

        #region ItemPriceLevel

        /// <summary>
        /// Reads an item price level based upon a specific ID.
        /// </summary>
        /// <param name="itemPriceLevelID">ItemPriceLevel ID</param>
        /// <returns></returns>
        public ItemPriceLevel ReadItemPriceLevel(int itemPriceLevelID)
        {
            ItemPriceLevel result = null;

            // The connection is disposed when the block ends, after Read has produced its result.
            using (ConnectionWrapper sqlConn = Sql.GetConnection())
            {
                result = ItemPriceLevelPersistence.Read(
                    sqlConn,
                    itemPriceLevelID);
            }

            return result;
        }

        /// <summary>
        /// Load a list of item price levels
        /// </summary>
        /// <returns></returns>
        public List<ItemPriceLevel> ReadItemPriceLevels()
        {
            List<ItemPriceLevel> result = null;

            using (ConnectionWrapper sqlConn = Sql.GetConnection())
            {
                result = ItemPriceLevelPersistence.ReadAll(sqlConn);
                
                return result;
            }
        }

        public Dictionary<int, ItemPriceLevel> ReadItemPriceLevelDictionary()
        {
            Dictionary<int, ItemPriceLevel> result = new Dictionary<int, ItemPriceLevel>();

            foreach (ItemPriceLevel itemPriceLevel
                in this.ReadItemPriceLevels())
            {
                // Add throws ArgumentException if two price levels share an ID, so the IDs
                // returned by ReadAll must be unique.
                result.Add(itemPriceLevel.ID, itemPriceLevel);
            }
            return result;
        }

        /// <summary>
        /// Saves an item price level to the database.
        /// </summary>
        /// <param name="itemPriceLevel"></param>
        /// <returns></returns>
        public bool SaveItemPriceLevel(ItemPriceLevel itemPriceLevel)
        {

            // Starts true so that the &= below leaves it equal to the Save result.
            bool result = true;

            ArgumentValidation.CheckNull(itemPriceLevel, "itemPriceLevel");

            // The connection is opened inside the transaction's block, so it is disposed before
            // the transaction is.
            using (TransactionWrapper sqlTrans = Sql.GetTransaction())
            {

                using (ConnectionWrapper sqlConn = Sql.GetConnection())
                {
                    result &= ItemPriceLevelPersistence.Save(sqlConn, itemPriceLevel);
                }

                // When Save returns false, Complete is never called, the transaction is disposed
                // uncompleted, and the method returns false.
                if (result)
                {
                    sqlTrans.Complete();
                }
            }

            return result;
        }
        #endregion
    }
}
