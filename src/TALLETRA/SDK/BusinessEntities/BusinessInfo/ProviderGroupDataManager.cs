/*
 * Loads provider groups with their entry lists filled, and saves a group together with its entries
 * in one transaction. Both read paths first fetch the groups, then pass them to
 * PopulateProviderGroupEntries. That method reads every entry for those groups at once and shares
 * them out by ProviderGroupID. Saving orders the writes by MarkedForDeletion: entries are written
 * after a kept group and before a deleted one.
 */
using System.Collections.Generic;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    /// <summary>
    /// Reads and saves provider groups with their entries as one unit.
    /// </summary>
    public class ProviderGroupDataManager : BaseDataManager
    {
        internal ProviderGroupDataManager()
        {
        }

        public ProviderGroup ReadProviderGroup(int providerGroupID)
        {
            ProviderGroup providerGroup = null;
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // Read providerGroup info
                providerGroup = ProviderGroupPersistence.Read(connection, providerGroupID);
                // Wrapped in a one-item list so the batched entry loader shared with
                // ReadProviderGroups can fill this single group.
                List<ProviderGroup> providerGroups = new List<ProviderGroup>();
                providerGroups.Add(providerGroup);
                // PopulateProviderGroupEntries opens its own connection while this one is still
                // open; the outer connection serves only the group read.
                PopulateProviderGroupEntries(providerGroups);
            }
            return providerGroup;
        }

        public List<ProviderGroup> ReadProviderGroups()
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                List<ProviderGroup> providerGroups = ProviderGroupPersistence.ReadAll(connection);
                PopulateProviderGroupEntries(providerGroups);

                return providerGroups;
            }
        }

        public Dictionary<int, ProviderGroup> ReadProviderGroupDictionary()
        {
            Dictionary<int, ProviderGroup> dictionary = new Dictionary<int, ProviderGroup>();
            foreach (ProviderGroup providerGroup in ReadProviderGroups())
            {
                dictionary.Add(providerGroup.ID, providerGroup);
            }

            return dictionary;
        }

        public bool SaveProviderGroup(ProviderGroup providerGroup)
        {
            // Each step is folded in with &=, which still runs every later save after one has
            // failed; the transaction is then left uncompleted.
            bool saved = true;
            ArgumentValidation.CheckNull(providerGroup, "providerGroup");

            using (TransactionWrapper transaction = Sql.GetTransaction())
            {
                using (ConnectionWrapper connection = Sql.GetConnection())
                {
                    // A kept group is saved before its entries, so the ID copied into each entry
                    // below is read after that save.
                    if (!providerGroup.MarkedForDeletion)
                    {
                        saved &= ProviderGroupPersistence.Save(connection, providerGroup);
                    }

                    foreach (ProviderGroupEntry providerGroupEntry in providerGroup.ProviderGroupEntries)
                    {
                        // Deleting the group marks every entry for deletion; |= never clears an
                        // entry's own mark, so an entry marked on its own is still deleted while
                        // its group is kept.
                        providerGroupEntry.MarkedForDeletion |= providerGroup.MarkedForDeletion;
                        providerGroupEntry.ProviderGroupID = providerGroup.ID;
                        saved &= ProviderGroupEntryPersistence.Save(connection, providerGroupEntry);
                    }

                    if (providerGroup.MarkedForDeletion)
                    {
                        saved &= ProviderGroupPersistence.Save(connection, providerGroup);
                    }
                }

                if (saved)
                {
                    transaction.Complete();
                }
            }

            return saved;
        }

        /// <summary>
        /// Refills each given group's ProviderGroupEntries from one ReadAll over all the groups.
        /// Example: entries with ProviderGroupID 3, 3 and 5 give group 3 two entries and group 5
        /// one, and a group 7 ends with an empty list.
        /// </summary>
        private void PopulateProviderGroupEntries(List<ProviderGroup> providerGroups)
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                List<ProviderGroupEntry> providerGroupEntries = ProviderGroupEntryPersistence.ReadAll(connection,
                    providerGroups);
                Dictionary<int, List<ProviderGroupEntry>> dictionary = new Dictionary<int, List<ProviderGroupEntry>>();
                List<ProviderGroupEntry> providerGroupEntryList;
                foreach (ProviderGroupEntry providerGroupEntry in providerGroupEntries)
                {
                    providerGroupEntryList = null;
                    if (dictionary.ContainsKey(providerGroupEntry.ProviderGroupID))
                    {
                        providerGroupEntryList = dictionary[providerGroupEntry.ProviderGroupID];
                    }
                    else
                    {
                        providerGroupEntryList = new List<ProviderGroupEntry>();
                        dictionary.Add(providerGroupEntry.ProviderGroupID, providerGroupEntryList);
                    }

                    providerGroupEntryList.Add(providerGroupEntry);
                }
                foreach (ProviderGroup providerGroup in providerGroups)
                {
                    // Cleared first so entries already in the list are replaced, not added to,
                    // when a group is read again.
                    providerGroup.ProviderGroupEntries.Clear();
                    if (dictionary.ContainsKey(providerGroup.ID))
                    {
                        providerGroup.ProviderGroupEntries.AddRange(dictionary[providerGroup.ID]);
                    }
                }
            }
        }
    }
}
