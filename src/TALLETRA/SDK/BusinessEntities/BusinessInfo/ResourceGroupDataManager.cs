/*
 * Loads and saves resource groups with their entries. Reads fetch groups through
 * ResourceGroupPersistence, then attach the entries. PopulateResourceGroupEntries gets the entries
 * for all the groups in a single query and spreads them over each group's ResourceGroupEntries
 * list by ResourceGroupID. Saving happens in one transaction that orders the writes around
 * deletion: a kept group is written before its entries and a deleted group after them. Complete is
 * called only when every write succeeds.
 */
using System.Collections.Generic;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    public class ResourceGroupDataManager : BaseDataManager
    {
        internal ResourceGroupDataManager()
        {
        }

        public ResourceGroup ReadResourceGroup(int resourceGroupID)
        {
            ResourceGroup resourceGroup = null;
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // Read resourceGroup info
                resourceGroup = ResourceGroupPersistence.Read(connection, resourceGroupID);
                // A one-element list lets the single-group read share the batch entry loader.
                List<ResourceGroup> resourceGroups = new List<ResourceGroup>();
                resourceGroups.Add(resourceGroup);
                // Read the resource group entries
                PopulateResourceGroupEntries(resourceGroups);
            }
            return resourceGroup;
        }

        public List<ResourceGroup> ReadResourceGroups()
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                List<ResourceGroup> resourceGroups = ResourceGroupPersistence.ReadAll(connection);
                // Read the resource group entries
                PopulateResourceGroupEntries(resourceGroups);

                return resourceGroups;
            }
        }

        public Dictionary<int, ResourceGroup> ReadResourceGroupDictionary()
        {
            Dictionary<int, ResourceGroup> dictionary = new Dictionary<int, ResourceGroup>();
            foreach (ResourceGroup resourceGroup in ReadResourceGroups())
            {
                dictionary.Add(resourceGroup.ID, resourceGroup);
            }

            return dictionary;
        }

        public bool SaveResourceGroup(ResourceGroup resourceGroup)
        {
            bool saved = true;
            ArgumentValidation.CheckNull(resourceGroup, "resourceGroup");

            using (TransactionWrapper transaction = Sql.GetTransaction())
            {
                using (ConnectionWrapper connection = Sql.GetConnection())
                {
                    // A kept group is written first, so the entries below can copy a stored group
                    // ID.
                    if (!resourceGroup.MarkedForDeletion)
                    {
                        saved &= ResourceGroupPersistence.Save(connection, resourceGroup);
                    }

                    foreach (ResourceGroupEntry resourceGroupEntry in resourceGroup.ResourceGroupEntries)
                    {
                        // When the group is marked for deletion, every entry is marked too.
                        // Entries already marked for deletion stay marked whatever the group's
                        // state.
                        resourceGroupEntry.MarkedForDeletion |= resourceGroup.MarkedForDeletion;
                        // The parent ID is copied onto each entry just before its save, including
                        // entries that were loaded under the group.
                        resourceGroupEntry.ResourceGroupID = resourceGroup.ID;
                        saved &= ResourceGroupEntryPersistence.Save(connection, resourceGroupEntry);
                    }

                    // A deleted group is written after its entries, so its entries are processed
                    // before it is removed.
                    if (resourceGroup.MarkedForDeletion)
                    {
                        saved &= ResourceGroupPersistence.Save(connection, resourceGroup);
                    }
                }

                // One failed write anywhere leaves saved false, and the transaction is then
                // disposed without Complete.
                if (saved)
                {
                    transaction.Complete();
                }
            }

            return saved;
        }

        /// <summary>
        /// Loads all entries for the given groups with one IN query, buckets them by
        /// ResourceGroupID, and then clears and refills each group's list from its bucket. For
        /// example, entries for groups 2, 2 and 8 give 2:[e1, e2] and 8:[e3]. A group with no
        /// bucket keeps an empty list. Entries stay in the order the query returned them.
        /// </summary>
        private void PopulateResourceGroupEntries(List<ResourceGroup> resourceGroups)
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // When the list is empty, ReadAll returns no entries without running a query, and
                // every group ends with an empty entry list.
                List<ResourceGroupEntry> resourceGroupEntries = ResourceGroupEntryPersistence.ReadAll(connection,
                    resourceGroups);
                Dictionary<int, List<ResourceGroupEntry>> dictionary = new Dictionary<int, List<ResourceGroupEntry>>();
                List<ResourceGroupEntry> resourceGroupEntryList;
                foreach (ResourceGroupEntry resourceGroupEntry in resourceGroupEntries)
                {
                    resourceGroupEntryList = null;
                    if (dictionary.ContainsKey(resourceGroupEntry.ResourceGroupID))
                    {
                        resourceGroupEntryList = dictionary[resourceGroupEntry.ResourceGroupID];
                    }
                    else
                    {
                        resourceGroupEntryList = new List<ResourceGroupEntry>();
                        dictionary.Add(resourceGroupEntry.ResourceGroupID, resourceGroupEntryList);
                    }

                    resourceGroupEntryList.Add(resourceGroupEntry);
                }
                foreach (ResourceGroup resourceGroup in resourceGroups)
                {
                    // Clearing first stops entries from being added twice when the same objects
                    // are loaded again.
                    resourceGroup.ResourceGroupEntries.Clear();
                    if (dictionary.ContainsKey(resourceGroup.ID))
                    {
                        resourceGroup.ResourceGroupEntries.AddRange(dictionary[resourceGroup.ID]);
                    }
                }
            }
        }
    }
}
