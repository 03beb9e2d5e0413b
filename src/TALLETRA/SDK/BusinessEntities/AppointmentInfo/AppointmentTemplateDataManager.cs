/*
 * Loads appointment templates with their owners, attendees and items, and saves a template with
 * its children in one transaction. The read methods fetch template rows, then pass the list to
 * three populate methods. Each of these reads child rows for all templates at once, attaches them
 * by AppointmentTemplateID and clears the dirty flags set while filling. Owners and items take
 * referenced objects from dictionaries built by reading each whole table, while attendees read
 * their customer and contact one by one. Saving writes a kept parent before its children and a
 * deleted parent after them.
 */
#region Namespace declarations

using System.Collections.Generic;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;
using TORSATRA.SqlDriver;

#endregion

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
    public class AppointmentTemplateDataManager : BusinessEntities.Base.BaseDataManager
    {
        //Constructor
        internal AppointmentTemplateDataManager() { }

        public AppointmentTemplate ReadAppointmentTemplate(int appointmentTemplateID)
        {
            // This connection stays open across the populate calls, which ask Sql.GetConnection
            // for their own connections.
            using (ConnectionWrapper cw = Sql.GetConnection())
            {
                AppointmentTemplate appointmentTemplate = AppointmentTemplatePersistence.Read(
                    cw, appointmentTemplateID);

                //Referenced Item, Provider, ProviderGroup, Resource and ResourceGroup objects
                //are read in bulk rather than once per child object.

                List<AppointmentTemplate> appointmentTemplates = new List<AppointmentTemplate>();
                // The single template is wrapped in a list so the same bulk populate methods used
                // by ReadAppointmentTemplateList can fill it.
                appointmentTemplates.Add(appointmentTemplate);

                // Owners, attendees and items are filled independently, each clearing and
                // refilling its own collection, so the order of these three calls does not change
                // the result.
                PopulateAppointmentTemplateOwners(appointmentTemplates);
                PopulateAppointmentTemplateAttendees(appointmentTemplates);
                PopulateAppointmentTemplateItems(appointmentTemplates);

                appointmentTemplate.IsDirty = false;

                return appointmentTemplate;
            }
        }
        
        public List<AppointmentTemplate> ReadAppointmentTemplateList()
        {
            using (ConnectionWrapper cw = Sql.GetConnection())
            {
                // The three bulk steps below fill children for the whole list with one read per
                // child table rather than one per template.
                List<AppointmentTemplate>  appointmentTemplates = AppointmentTemplatePersistence.ReadAll(cw);

                //Referenced Item, Provider, ProviderGroup, Resource and ResourceGroup objects
                //are read in bulk rather than once per child object.

                PopulateAppointmentTemplateOwners(appointmentTemplates);
                PopulateAppointmentTemplateAttendees(appointmentTemplates);
                PopulateAppointmentTemplateItems(appointmentTemplates);

                foreach (AppointmentTemplate appointmentTemplate in appointmentTemplates)
                {
                    appointmentTemplate.IsDirty = false;
                }

                return appointmentTemplates;
            }
        }

        /// <summary>
        /// Reads item rows for all given templates plus every Item record, then attaches each row
        /// to its template and swaps the row's Item for the full record with the same ID. A row
        /// whose Item ID has no match keeps the Item object it was read with. Matching uses a
        /// nested loop, so the work grows with templates times item rows.
        /// </summary>
        private void PopulateAppointmentTemplateItems(List<AppointmentTemplate> appointmentTemplates)
        {
            using (ConnectionWrapper cw = Sql.GetConnection())
            {
                List<AppointmentTemplateItem> appointmentTemplateItems =
                    AppointmentTemplateItemPersistence.ReadAll(cw, appointmentTemplates);

                // Dictionary.Add throws on a repeated key, so two Item records with the same ID
                // would make this read fail.
                Dictionary<int, Item> itemDictionary = new Dictionary<int, Item>();
                foreach (Item item in ItemPersistence.ReadAll(cw))
                {
                    itemDictionary.Add(item.ID, item);
                }

                foreach (AppointmentTemplate appointmentTemplate in appointmentTemplates)
                {
                    // Clearing first means repeated calls replace the children rather than append
                    // duplicates.
                    appointmentTemplate.AppointmentTemplateItems.Clear();
                    foreach (AppointmentTemplateItem appointmentTemplateItem in appointmentTemplateItems)
                    {
                        if (appointmentTemplateItem.AppointmentTemplateID == appointmentTemplate.ID)
                        {
                            if (itemDictionary.ContainsKey(appointmentTemplateItem.Item.ID))
                            {
                                appointmentTemplateItem.Item = itemDictionary[appointmentTemplateItem.Item.ID];
                            }
                            
                            appointmentTemplate.AppointmentTemplateItems.Add(appointmentTemplateItem);
                        }
                    }
                    // Reset so that filling the collection does not leave a freshly read template
                    // marked as changed.
                    appointmentTemplate.IsDirty = false;
                }               
            }
         }

        /// <summary>
        /// Works like the items step, but each owner row carries four references: provider,
        /// provider group, resource and resource group. Each is resolved against its own dictionary
        /// of all records. Every owner must hold non-null objects for all four, since each lookup
        /// reads their ID. An ID with no match leaves that reference as it was read.
        /// </summary>
        private void PopulateAppointmentTemplateOwners(List<AppointmentTemplate> appointmentTemplates)
        {
            using (ConnectionWrapper cw = Sql.GetConnection())
            {
                List<AppointmentTemplateOwner> appointmentTemplateOwners =
                    AppointmentTemplateOwnerPersistence.ReadAll(cw, appointmentTemplates);

                // The four lookup tables are built from full reads of the provider, provider
                // group, resource and resource group tables, whatever IDs the owners actually use.
                Dictionary<int, Provider> providerDictionary = new Dictionary<int, Provider>();
                foreach (Provider provider in ProviderPersistence.ReadAll(cw))
                {
                    providerDictionary.Add(provider.ID, provider);
                }
                Dictionary<int, ProviderGroup> providerGroupDictionary = new Dictionary<int, ProviderGroup>();
                foreach (ProviderGroup providerGroup in ProviderGroupPersistence.ReadAll(cw))
                {
                    providerGroupDictionary.Add(providerGroup.ID, providerGroup);
                }
                Dictionary<int, Resource> resourceDictionary = new Dictionary<int, Resource>();
                foreach (Resource resource in ResourcePersistence.ReadAll(cw))
                {
                    resourceDictionary.Add(resource.ID, resource);
                }
                Dictionary<int, ResourceGroup> resourceGroupDictionary = new Dictionary<int, ResourceGroup>();
                foreach (ResourceGroup resourceGroup in ResourceGroupPersistence.ReadAll(cw))
                {
                    resourceGroupDictionary.Add(resourceGroup.ID, resourceGroup);
                }

                foreach (AppointmentTemplate appointmentTemplate in appointmentTemplates)
                {
                    appointmentTemplate.AppointmentTemplateOwners.Clear();
                    foreach (AppointmentTemplateOwner appointmentTemplateOwner in appointmentTemplateOwners)
                    {
                        // Owners read for all templates are split back out by matching
                        // AppointmentTemplateID.
                        if (appointmentTemplateOwner.AppointmentTemplateID == appointmentTemplate.ID)
                        {
                            if (providerDictionary.ContainsKey(appointmentTemplateOwner.Provider.ID))
                            {
                                appointmentTemplateOwner.Provider = providerDictionary[appointmentTemplateOwner.Provider.ID];
                            }
                            if (providerGroupDictionary.ContainsKey(appointmentTemplateOwner.ProviderGroup.ID))
                            {
                                appointmentTemplateOwner.ProviderGroup = providerGroupDictionary[appointmentTemplateOwner.ProviderGroup.ID];
                            }
                            if (resourceDictionary.ContainsKey(appointmentTemplateOwner.Resource.ID))
                            {
                                appointmentTemplateOwner.Resource = resourceDictionary[appointmentTemplateOwner.Resource.ID];
                            }
                            if (resourceGroupDictionary.ContainsKey(appointmentTemplateOwner.ResourceGroup.ID))
                            {
                                appointmentTemplateOwner.ResourceGroup = resourceGroupDictionary[appointmentTemplateOwner.ResourceGroup.ID];
                            }

                            // Owners are marked clean after their references are swapped, so the
                            // swap itself is not seen as an edit.
                            appointmentTemplateOwner.IsDirty = false;
                            appointmentTemplate.AppointmentTemplateOwners.Add(appointmentTemplateOwner);
                        }
                    }
                    appointmentTemplate.IsDirty = false;
                }
            }
        }

        /// <summary>
        /// Unlike owners and items, each matching attendee triggers two single-record reads, one
        /// for its customer and one for its contact. A list with 50 attendees therefore makes 100
        /// extra reads.
        /// </summary>
        private void PopulateAppointmentTemplateAttendees(List<AppointmentTemplate> appointmentTemplates)
        {
            using (ConnectionWrapper cw = Sql.GetConnection())
            {
                List<AppointmentTemplateAttendee> appointmentTemplateAttendees =
                    AppointmentTemplateAttendeePersistence.ReadAll(cw, appointmentTemplates);

                foreach (AppointmentTemplate appointmentTemplate in appointmentTemplates)
                {
                    appointmentTemplate.AppointmentTemplateAttendees.Clear();
                    foreach (AppointmentTemplateAttendee appointmentTemplateAttendee in appointmentTemplateAttendees)
                    {
                        if (appointmentTemplateAttendee.AppointmentTemplateID == appointmentTemplate.ID)
                        {
                            // The attendee's Customer and Contact must be non-null here, since
                            // their IDs are read to fetch the full records.
                            appointmentTemplateAttendee.Customer = CustomerPersistence.Read(cw, appointmentTemplateAttendee.Customer.ID);
                            appointmentTemplateAttendee.Contact = SDK.BusinessEntities.Base.ContactPersistence.Read(
                                cw, appointmentTemplateAttendee.Contact.ID);
                                
                            appointmentTemplateAttendee.IsDirty = false;
                            appointmentTemplate.AppointmentTemplateAttendees.Add(appointmentTemplateAttendee);
                        }
                    }
                    appointmentTemplate.IsDirty = false;
                }
            }
        }        

        /// <summary>
        /// Saves the template and all three child collections inside one transaction and returns
        /// true only when every individual save returned true. success is combined with &amp;=,
        /// which does not short-circuit, so later saves still run after a failed one. The
        /// transaction is completed only when none failed.
        /// </summary>
        public bool SaveAppointmentTemplate(AppointmentTemplate appointmentTemplate)
        {
            bool success = true;

            using (TransactionWrapper tw = Sql.GetTransaction())
            {
                using (ConnectionWrapper cw = Sql.GetConnection())
                {
                    //save the main AppointmentTemplate
                    if (!appointmentTemplate.MarkedForDeletion)
                    {
                        // A kept parent is saved before its children, whose AppointmentTemplateID
                        // is copied from the parent's ID below.
                        success &= AppointmentTemplatePersistence.Save(cw, appointmentTemplate);
                    }

                    //save the child AppointmentTemplateItems
                    foreach (AppointmentTemplateItem appointmentTemplateItem in appointmentTemplate.AppointmentTemplateItems)
                    {
                        //if the associated object is marked for deletion, mark this object
                        //as marked for deletion as well
                        appointmentTemplateItem.MarkedForDeletion |= appointmentTemplate.MarkedForDeletion;
                        // An item row whose Item ID is 0 is saved as a deletion even when the
                        // template is kept. Because both lines use |=, a child already marked for
                        // deletion stays marked when the parent is not.
                        appointmentTemplateItem.MarkedForDeletion |= appointmentTemplateItem.Item.ID == 0;

                        //pass the parent's ID to this object
                        appointmentTemplateItem.AppointmentTemplateID = appointmentTemplate.ID;
                        //save the AppointmentTemplateItem object
                        success &= AppointmentTemplateItemPersistence.Save(cw, appointmentTemplateItem);
                    }

                    //save the child AppointmentTemplateOwners
                    foreach (AppointmentTemplateOwner appointmentTemplateOwner in appointmentTemplate.AppointmentTemplateOwners)
                    {
                        //if the associated object is marked for deletion, mark this object
                        //as marked for deletion as well
                        appointmentTemplateOwner.MarkedForDeletion |= appointmentTemplate.MarkedForDeletion;

                        //pass the parent's ID to this object
                        appointmentTemplateOwner.AppointmentTemplateID = appointmentTemplate.ID;
                        //save the AppointmentTemplateOwner object
                        success &= AppointmentTemplateOwnerPersistence.Save(cw, appointmentTemplateOwner);
                    }

                    //save the child AppointmentTemplateAttendees
                    foreach (AppointmentTemplateAttendee appointmentTemplateAttendee in appointmentTemplate.AppointmentTemplateAttendees)
                    {
                        //if the associated object is marked for deletion, mark this object
                        //as marked for deletion as well
                        appointmentTemplateAttendee.MarkedForDeletion |= appointmentTemplate.MarkedForDeletion;

                        //pass the parent's ID to this object
                        appointmentTemplateAttendee.AppointmentTemplateID = appointmentTemplate.ID;
                        //save the AppointmentTemplateAttendee object
                        success &= AppointmentTemplateAttendeePersistence.Save(cw, appointmentTemplateAttendee);
                    }

                    //if the AppointmentTemplate object was marked as deleted, we will need to save that deletion back to the database
                    //as that was not taken care of within the code above.
                    //if deletion then save the parent AppointmentTemplate object
                    if (appointmentTemplate.MarkedForDeletion)
                    {
                        // Running last means the child rows, already saved as deletions above, are
                        // handled before the parent row is removed.
                        success &= AppointmentTemplatePersistence.Save(cw, appointmentTemplate);
                    }
                }

                //if all database transactions succeed, complete the transaction
                if (success)
                {
                    tw.Complete();
                }
            }
            return success;
        }
    }
}
