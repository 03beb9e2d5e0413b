/*
 * Lets callers outside this layer read and save item categories. Each public method opens and
 * disposes its own connection around a call into ItemCategoryPersistence. The dictionary read
 * builds on the list read. Saving runs inside a transaction wrapper that is completed only when
 * the persistence call reports success.
 */
using System;
using System.Collections.Generic;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo
{
    public class ItemCategoryDataManager : BaseDataManager
    {
        #region Constructors

        internal ItemCategoryDataManager() { }

        #endregion

        #region Methods

        public ItemCategory ReadItemCategory(Int32 itemCategoryID)
        {
            ItemCategory itemCategory = null;

            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                itemCategory = ItemCategoryPersistence.Read(connection, itemCategoryID);
            }

            return itemCategory;
        }

        public List<ItemCategory> ReadItemCategories()
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                return ItemCategoryPersistence.ReadAll(connection);
            }
        }

        /// <summary>
        /// Keys each category by its ID. A repeated ID makes Dictionary.Add throw
        /// ArgumentException, which aborts the whole read.
        /// </summary>
        public Dictionary<int, ItemCategory> ReadItemCategoryDictionary()
        {
            Dictionary<int, ItemCategory> itemCategoryDictionary = new Dictionary<int, ItemCategory>();

            foreach (ItemCategory itemCategory in ReadItemCategories())
            {
                itemCategoryDictionary.Add(itemCategory.ID, itemCategory);
            }

            return itemCategoryDictionary;
        }

        public bool SaveItemCategory(ItemCategory itemCategory)
        {
            bool success = true;

            ArgumentValidation.CheckNull(itemCategory, "itemCategory");

            using (TransactionWrapper transaction = Sql.GetTransaction())
            {
                using (ConnectionWrapper connection = Sql.GetConnection())
                {
                    success &= ItemCategoryPersistence.Save(connection, itemCategory);
                }

                // A false result from ItemCategoryPersistence.Save leaves the transaction
                // uncompleted when it is disposed.
                if (success)
                {
                    transaction.Complete();
                }
            }

            return success;
        }

        #endregion
    }
}
