/*
 * Loads and saves item groups with their entries. After ItemGroupPersistence returns the groups,
 * PopulateItemGroupEntries fetches entries for all of them in one call and attaches them by
 * ItemGroupID to each group's ItemGroupEntries list. Saving runs in a transaction. A kept group is
 * written before its entries and a deleted group after them, and the entries follow the group into
 * deletion. Complete is called only when every write reports success.
 */
using System.Collections.Generic;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo
{
    public class ItemGroupDataManager : BaseDataManager
    {
        internal ItemGroupDataManager()
        {
        }

        public ItemGroup ReadItemGroup(int itemGroupID)
        {
            ItemGroup itemGroup = null;
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // Read itemGroup info
                itemGroup = ItemGroupPersistence.Read(connection, itemGroupID);
                // A one-element list lets the single read reuse the batch entry loader.
                List<ItemGroup> itemGroups = new List<ItemGroup>();
                itemGroups.Add(itemGroup);
                // Read the item group entries
                PopulateItemGroupEntries(itemGroups);
            }
            return itemGroup;
        }

        public List<ItemGroup> ReadItemGroups()
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                List<ItemGroup> itemGroups = ItemGroupPersistence.ReadAll(connection);
                // Read the item group entries
                PopulateItemGroupEntries(itemGroups);

                return itemGroups;
            }
        }

        public Dictionary<int, ItemGroup> ReadItemGroupDictionary()
        {
            Dictionary<int, ItemGroup> dictionary = new Dictionary<int, ItemGroup>();
            foreach (ItemGroup itemGroup in ReadItemGroups())
            {
                dictionary.Add(itemGroup.ID, itemGroup);
            }

            return dictionary;
        }

        public bool SaveItemGroup(ItemGroup itemGroup)
        {
            bool saved = true;
            ArgumentValidation.CheckNull(itemGroup, "itemGroup");

            using (TransactionWrapper transaction = Sql.GetTransaction())
            {
                using (ConnectionWrapper connection = Sql.GetConnection())
                {
                    // A kept group is saved first, so the entries below copy its stored ID.
                    if (!itemGroup.MarkedForDeletion)
                    {
                        saved &= ItemGroupPersistence.Save(connection, itemGroup);
                    }

                    foreach (ItemGroupEntry itemGroupEntry in itemGroup.ItemGroupEntries)
                    {
                        // Group deletion cascades to every entry. Because |= is used, an entry
                        // marked for deletion on its own stays marked when the group is kept.
                        itemGroupEntry.MarkedForDeletion |= itemGroup.MarkedForDeletion;
                        // The group's ID is copied onto each entry before the entry's save,
                        // whether the entry is new or already stored.
                        itemGroupEntry.ItemGroupID = itemGroup.ID;
                        saved &= ItemGroupEntryPersistence.Save(connection, itemGroupEntry);
                    }

                    // A deleted group is removed only after its entries have been processed.
                    if (itemGroup.MarkedForDeletion)
                    {
                        saved &= ItemGroupPersistence.Save(connection, itemGroup);
                    }
                }

                // Any failed write leaves saved false, so the transaction is disposed without
                // Complete.
                if (saved)
                {
                    transaction.Complete();
                }
            }

            return saved;
        }

        /// <summary>
        /// Builds a map from ItemGroupID to entries, then clears and refills each group's list from
        /// that map. For example, entries for groups 3, 5 and 3 give 3:[e1, e3] and 5:[e2]. A group
        /// with no entries ends with an empty list.
        /// </summary>
        private void PopulateItemGroupEntries(List<ItemGroup> itemGroups)
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                List<ItemGroupEntry> itemGroupEntries = ItemGroupEntryPersistence.ReadAll(connection,
                    itemGroups);
                Dictionary<int, List<ItemGroupEntry>> dictionary = new Dictionary<int, List<ItemGroupEntry>>();
                List<ItemGroupEntry> itemGroupEntryList;
                foreach (ItemGroupEntry itemGroupEntry in itemGroupEntries)
                {
                    itemGroupEntryList = null;
                    if (dictionary.ContainsKey(itemGroupEntry.ItemGroupID))
                    {
                        itemGroupEntryList = dictionary[itemGroupEntry.ItemGroupID];
                    }
                    else
                    {
                        itemGroupEntryList = new List<ItemGroupEntry>();
                        dictionary.Add(itemGroupEntry.ItemGroupID, itemGroupEntryList);
                    }

                    itemGroupEntryList.Add(itemGroupEntry);
                }
                foreach (ItemGroup itemGroup in itemGroups)
                {
                    // Clearing before refilling means a second load of the same objects does not
                    // duplicate entries.
                    itemGroup.ItemGroupEntries.Clear();
                    if (dictionary.ContainsKey(itemGroup.ID))
                    {
                        itemGroup.ItemGroupEntries.AddRange(dictionary[itemGroup.ID]);
                    }
                }
            }
        }
    }
}
