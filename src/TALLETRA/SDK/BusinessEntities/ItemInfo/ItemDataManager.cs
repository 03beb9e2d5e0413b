/*
 * Handles item lookups and saves, each opening and disposing its own connection. Several reads run
 * their own queries on the Item table and pass every row to ItemPersistence.Populate. These filter
 * by last-update time, by item type through its Definition short description, by code or by
 * category. The ID read, the all-items read and the save delegate to ItemPersistence instead.
 * Saving wraps the persistence call in a transaction that is completed only on success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo
{
    public class ItemDataManager : BaseDataManager
    {
        #region Constructors

        /// <summary>
        /// This constructor is declared internal so that the only consumers are in the same assembly
        /// </summary>
        internal ItemDataManager() { }

        #endregion

        #region Methods

        /// <summary>
        /// Returns items whose LastUpdated is at or after minLastUpdated, keyed by ID. For example,
        /// a cutoff equal to an item's LastUpdated includes that item.
        /// </summary>
        public Dictionary<Int32, Item> ReadItems(DateTime minLastUpdated)
        {
            Dictionary<Int32, Item> itemDictionary = new Dictionary<int, Item>();

            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                string query = "SELECT * FROM [Item] WHERE LastUpdated >= @minLastUpdated";

                CommandWrapper command = Sql.CreateCommand(query, connection);
                Sql.SetParameter(command, "@minLastUpdated", Schema.Item.LastUpdated, minLastUpdated);

                DataTable dataTable = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

                // A null table is treated as no rows, which leaves the dictionary empty.
                if (dataTable != null)
                {
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        Item item = new Item();
                        ItemPersistence.Populate(item, connection, dataRow);
                        
                        // A repeated ID makes Add throw ArgumentException, which aborts the read.
                        itemDictionary.Add(item.ID, item);
                    }
                }
            }

            return itemDictionary;
        }

        public Dictionary<Int32, Item> ReadItems(Base.Definition.ItemType itemType, DateTime minLastUpdated)
        {
            Dictionary<Int32, Item> itemDictionary = new Dictionary<int, Item>();

            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // Items with no matching definition get a NULL ShortDescription from the join and
                // fail the equality test, so in effect only typed matches are kept. The time test
                // is strictly greater, so an item updated exactly at minLastUpdated is left out,
                // unlike in the overload without a type.
                string query = "SELECT Item.* " +
                               "FROM [Item] LEFT JOIN Definition AS ItemTypeDefinition ON Item.ItemType_DefID = ItemTypeDefinition.ID " +
                               "WHERE ItemTypeDefinition.ShortDescription = @itemTypeShortDescription AND Item.LastUpdated > @minLastUpdated";

                CommandWrapper command = Sql.CreateCommand(query, connection);

                // Converts the enum into the short-description text that the Definition table is
                // matched on.
                string shortDescription = Base.Definition.ItemTypeToShortDescription(itemType);
                Sql.SetParameter(command, "@itemTypeShortDescription", Schema.Definition.ShortDescription, shortDescription);
                Sql.SetParameter(command, "@minLastUpdated", Schema.Item.LastUpdated, minLastUpdated);

                DataTable dataTable = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

                if (dataTable != null)
                {
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        Item item = new Item();
                        ItemPersistence.Populate(item, connection, dataRow);
                        
                        itemDictionary.Add(item.ID, item);
                    }
                }
            }

            return itemDictionary;
        }

        public Item ReadItem(string code)
        {
            // Starts as a new Item rather than null, so a code with no matching row returns an
            // unpopulated Item. Callers cannot test for null to detect a miss.
            Item item = new Item();

            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                string query = "SELECT * FROM [Item] WHERE Code = @code";

                CommandWrapper command = Sql.CreateCommand(query, connection);
                Sql.SetParameter(command, "@code", Schema.Item.Code, code);

                DataTable dataTable = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

                // If several items share the code, only the first returned row is used. Without an
                // ORDER BY, which row comes first is up to the database.
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    ItemPersistence.Populate(item, connection, dataTable.Rows[0]);
                }
            }

            return item;
        }

        public List<Item> ReadItems(Base.Definition.ItemType itemType)
        {
            List<Item> itemList = new List<Item>();

            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                string shortDescription = Base.Definition.ItemTypeToShortDescription(itemType);

                // Uses the same type filter as the timed overload but has no update cutoff.
                // Results go into a list, so repeated IDs do not throw here.
                string query = "SELECT Item.* " +
                               "FROM Item LEFT JOIN Definition AS ItemTypeDefinition ON Item.ItemType_DefID = ItemTypeDefinition.ID " +
                               "WHERE ItemTypeDefinition.ShortDescription = @itemTypeShortDescription " ;

                CommandWrapper command = Sql.CreateCommand(query, connection);
                Sql.SetParameter(command, "@itemTypeShortDescription", Schema.Definition.ShortDescription, shortDescription);

                DataTable dataTable = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

                if (dataTable != null)
                {
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        Item item = new Item();
                        ItemPersistence.Populate(item, connection, dataRow);
                        
                        itemList.Add(item);
                    }
                }
            }

            return itemList;
        }
        
        public List<Item> ReadItemsByCategory(Int32 itemCategoryID)
        {
            List<Item> itemList = new List<Item>();

            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // Filters by ItemCategoryID alone. A category with no items gives an empty list.
                string query = "SELECT Item.* " +
                               "FROM Item WHERE ItemCategoryID = @itemCategoryID ";

                CommandWrapper command = Sql.CreateCommand(query, connection);
                Sql.SetParameter(command, "@itemCategoryID", Schema.Item.ItemCategoryID, itemCategoryID);

                DataTable dataTable = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

                if (dataTable != null)
                {
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        Item item = new Item();
                        ItemPersistence.Populate(item, connection, dataRow);

                        itemList.Add(item);
                    }
                }
            }

            return itemList;
        }
        

        public Item ReadItem(Int32 itemID)
        {
            // Unlike ReadItem(string), this returns whatever ItemPersistence.Read yields for the
            // ID.
            Item item = null;

            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                item = ItemPersistence.Read(connection, itemID);
            }

            return item;
        }

        public List<Item> ReadItems()
        {
            // The list is returned from inside the using block, so the connection is disposed only
            // after ReadAll has finished.
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                return ItemPersistence.ReadAll(connection);
            }
        }

        public Dictionary<int, Item> ReadItemDictionary()
        {
            Dictionary<int, Item> itemDictionary = new Dictionary<int, Item>();

            // Builds on ReadItems(), so the whole load uses one connection. Duplicate IDs make Add
            // throw.
            foreach (Item item in ReadItems())
            {
                itemDictionary.Add(item.ID, item);
            }

            return itemDictionary;
        }

        public bool SaveItem(Item item)
        {
            bool success = true;

            ArgumentValidation.CheckNull(item, "item");

            // Complete is reached only when ItemPersistence.Save reports success, and only after
            // the connection has been disposed.
            using (TransactionWrapper transaction = Sql.GetTransaction())
            {
                using (ConnectionWrapper connection = Sql.GetConnection())
                {
                    success &= ItemPersistence.Save(connection, item);
                }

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
