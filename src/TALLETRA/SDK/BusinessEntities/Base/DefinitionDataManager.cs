/*
 * Gives callers the localized lookup lists, which are definition categories with their
 * definitions, and saves a whole category with its entries as one unit. Reads load categories and
 * definitions through the persistence classes and pass every description through
 * Localizer.Replace. They then attach the matching definitions to the category before returning
 * it. SaveDefinitionCategory runs inside a transaction and orders its writes so that a category is
 * saved before its definitions and is deleted only after them. The typed ReadDefinition overloads
 * map an enum value to its category and short description and return the matching definition,
 * re-reading the database on each call.
 */
using System;
using System.Collections.Generic;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.SqlDriver;
using TORSATRA.Framework;
using TORSATRA.Framework.Localization;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
    public class DefinitionDataManager : BaseDataManager
    {
        /// <summary>
        /// Internal constructor: code outside this assembly cannot create the manager directly.
        /// </summary>
        internal DefinitionDataManager() { }

        #region Definition
        /// <summary>
        /// Lookup a DefinitionCategory by category id
        /// </summary>
        /// <param name="category">CategoryEnum</param>
        /// <returns>DefinitionCategory</returns>
        public DefinitionCategory ReadDefinitionCategory(DefinitionCategory.CategoryEnum category)
        {
            List<DefinitionCategory> definitionCategories;

            using(ConnectionWrapper connection = Sql.GetConnection())
            {
                // All categories are loaded and scanned in memory, and the first one whose
                // CategoryCode equals the requested value is returned.
                definitionCategories = DefinitionCategoryPersistence.ReadAll(connection);

                foreach( DefinitionCategory definitionCategory in definitionCategories)
                {
                    if (definitionCategory.CategoryCode == category)
                    {
                        definitionCategory.Description = Localizer.Replace(definitionCategory.Description);
                        // PopulateDefinitions opens its own connection, so a second connection is
                        // open while this one is still inside its using block.
                        PopulateDefinitions(definitionCategory);
                        // Returning from inside the using block still disposes the connection.
                        return definitionCategory;
                    }
                }
            }
            // Reached only when no category matched; if Fail returns instead of throwing, the
            // caller gets an empty DefinitionCategory rather than null.
            ArgumentValidation.Fail(string.Format("DefinitionCategory [{0}] was not found in the dictionary.", category.ToString()));
            return new DefinitionCategory();
        }

        /// <summary>
        /// Lookup a definition category by ID
        /// </summary>
        /// <param name="definitionCategoryID">DefinitionCategoryID</param>
        /// <returns>DefinitionCategory</returns>
        public DefinitionCategory ReadDefinitionCategory(int definitionCategoryID)
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                DefinitionCategory definitionCategory;
                // Unlike the enum overload, this one does not report a missing category; whatever
                // Read returns is localized and filled in.
                definitionCategory = DefinitionCategoryPersistence.Read(connection, definitionCategoryID);
                definitionCategory.Description = Localizer.Replace(definitionCategory.Description);
                PopulateDefinitions(definitionCategory);
                return definitionCategory;
            }
        }

        /// <summary>
        /// Add all Definitions for a given DefinitionCategory to the definitions collection
        /// </summary>
        /// <param name="definitionCategory">The DefinitionCategory to append the Definitions to</param>
        private void PopulateDefinitions(DefinitionCategory definitionCategory)
        {
            // Clearing first makes repeated calls on the same category replace its definitions
            // instead of appending duplicates.
            definitionCategory.Definitions.Clear();
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // Every definition in the table is read and then filtered here by
                // DefinitionCategoryID, so each category load costs a full read of the
                // definitions.
                List<Definition> definitions = DefinitionPersistence.ReadAll(connection);
                foreach (Definition definition in definitions)
                {
                    if (definition.DefinitionCategoryID == definitionCategory.ID)
                    {
                        definition.Description = Localizer.Replace(definition.Description);
                        definitionCategory.Definitions.Add(definition);
                    }
                }
            }
            // Sorting happens once, after all definitions are added, so the list comes back in the
            // order Sort gives rather than in read order.
            definitionCategory.Sort();
        }


        /// <summary>
        /// Read a single Definition by ID
        /// </summary>
        /// <param name="definitionID">DefinitionID</param>
        /// <returns>Definition</returns>
        internal Definition ReadDefinition(int definitionID)
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // Returns the definition as read; its description is not passed through Localizer,
                // unlike the ones attached by PopulateDefinitions.
                return DefinitionPersistence.Read(connection, definitionID);
            }
        }

        #endregion

        #region	SaveDefinitionCategory
        /// <summary>
        /// Saves a Definition Category, which represents a whole dictionary.
        /// </summary>
        /// <param name="definitionCategory">The DefinitionCategory to save</param>
        /// <returns>bool indicating success</returns>
        public bool SaveDefinitionCategory(DefinitionCategory definitionCategory)
        {
            // status accumulates with &=, so a failing step does not stop the remaining saves, but
            // any single failure keeps the transaction from completing.
            bool status = true;
            ArgumentValidation.CheckNull(definitionCategory, "definitionCategory");

            using (TransactionWrapper transaction = Sql.GetTransaction())
            {
                using (ConnectionWrapper connection = Sql.GetConnection())
                {
                    // A category that is being kept is saved first, so a new one receives its ID
                    // before the definitions below copy it; a new category inserted with ID 15
                    // gives each of its definitions DefinitionCategoryID 15.
                    if (!definitionCategory.MarkedForDeletion)
                    {
                        status &= DefinitionCategoryPersistence.Save(connection, definitionCategory);
                    }

                    foreach (Definition definition in definitionCategory.Definitions)
                    {
                        // The |= keeps definitions that were already marked for deletion marked,
                        // and marks every one of them when the whole category is being deleted.
                        definition.MarkedForDeletion |= definitionCategory.MarkedForDeletion;
                        definition.DefinitionCategoryID = definitionCategory.ID;
                        status &= DefinitionPersistence.Save(connection, definition);
                    }

                    // A category being deleted is saved last, after each of its definitions has
                    // gone through Save with the deletion mark.
                    if (definitionCategory.MarkedForDeletion)
                    {
                        status &= DefinitionCategoryPersistence.Save(connection, definitionCategory);
                    }
                }

                // Complete is called only when every save reported success; otherwise the
                // transaction is disposed without it.
                if (status)
                {
                    transaction.Complete();
                }
            }

            return status;
        }
        #endregion SaveDefinitionCategory


        #region ReadDefinition Overloads
        /// <summary>
        /// Each typed overload loads the whole category, which means reading all categories and all
        /// definitions. It then searches that category for the definition whose short description
        /// matches the enum value.
        /// </summary>
        public Definition ReadDefinition(Definition.AppointmentStatus appointmentStatus)
        {
            DefinitionCategory definitionCategory = this.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.AppointmentStatus);
            Definition definition = definitionCategory.FindDefinition(Definition.AppointmentStatusToShortDescription(appointmentStatus));
            // CheckNull reports a missing definition; if it returns without throwing, the empty
            // Definition below is returned instead of null.
            ArgumentValidation.CheckNull(definition, "FindDefinition()");
            if (definition == null)
            {
                return new Definition();
            }
            return definition;
        }

        /// <summary>
        /// Same lookup as the AppointmentStatus overload; only the category and the
        /// enum-to-short-description conversion differ.
        /// </summary>
        public Definition ReadDefinition(Definition.InvoiceType invoiceType)
        {
            DefinitionCategory definitionCategory = this.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.InvoiceType);
            Definition definition = definitionCategory.FindDefinition(Definition.InvoiceTypeToShortDescription(invoiceType));
            ArgumentValidation.CheckNull(definition, "FindDefinition()");
            if (definition == null)
            {
                return new Definition();
            }
            return definition;
        }
        public Definition ReadDefinition(Definition.QuoteStatus quoteStatus)
        {
            DefinitionCategory definitionCategory = this.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.QuoteStatus);
            Definition definition = definitionCategory.FindDefinition(Definition.QuoteStatusToShortDescription(quoteStatus));
            ArgumentValidation.CheckNull(definition, "FindDefinition()");
            if (definition == null)
            {
                return new Definition();
            }
            return definition;
        }
        public Definition ReadDefinition(Definition.InvoiceEntryType invoiceEntryType)
        {
            DefinitionCategory definitionCategory = this.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.InvoiceEntryType);
            Definition definition = definitionCategory.FindDefinition(Definition.InvoiceEntryTypeToShortDescription(invoiceEntryType));
            ArgumentValidation.CheckNull(definition, "FindDefinition()");
            if (definition == null)
            {
                return new Definition();
            }
            return definition;
        }
        public Definition ReadDefinition(Definition.ItemType itemType)
        {
            DefinitionCategory definitionCategory = this.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.ItemType);
            Definition definition = definitionCategory.FindDefinition(Definition.ItemTypeToShortDescription(itemType));
            ArgumentValidation.CheckNull(definition, "FindDefinition()");
            if (definition == null)
            {
                return new Definition();
            }
            return definition;
        }
        /// <summary>
        /// A TenderType whose short description is absent from its category yields an empty
        /// Definition rather than null once CheckNull has returned.
        /// </summary>
        public Definition ReadDefinition(Definition.TenderType tenderType)
        {
            DefinitionCategory definitionCategory = this.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.TenderType);
            Definition definition = definitionCategory.FindDefinition(Definition.TenderTypeToShortDescription(tenderType));
            ArgumentValidation.CheckNull(definition, "FindDefinition()");
            if (definition == null)
            {
                return new Definition();
            }
            return definition;
        }
        public Definition ReadDefinition(Definition.TaskType taskType)
        {
            DefinitionCategory definitionCategory = this.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.TaskType);
            Definition definition = definitionCategory.FindDefinition(Definition.TaskTypeToShortDescription(taskType));
            ArgumentValidation.CheckNull(definition, "FindDefinition()");
            if (definition == null)
            {
                return new Definition();
            }
            return definition;
        }
        public Definition ReadDefinition(Definition.TaskStatus taskStatus)
        {
            DefinitionCategory definitionCategory = this.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.TaskStatus);
            Definition definition = definitionCategory.FindDefinition(Definition.TaskStatusToShortDescription(taskStatus));
            ArgumentValidation.CheckNull(definition, "FindDefinition()");
            if (definition == null)
            {
                return new Definition();
            }
            return definition;
        }
        public Definition ReadDefinition(Definition.ContactType contactType)
        {
            DefinitionCategory definitionCategory = this.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.ContactType);
            Definition definition = definitionCategory.FindDefinition(Definition.ContactTypeToShortDescription(contactType));
            ArgumentValidation.CheckNull(definition, "FindDefinition()");
            if (definition == null)
            {
                return new Definition();
            }
            return definition;
        }
        public Definition ReadDefinition(Definition.TemplateType templateType)
        {
            DefinitionCategory definitionCategory = this.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.TemplateType);
            Definition definition = definitionCategory.FindDefinition(Definition.TemplateTypeToShortDescription(templateType));
            ArgumentValidation.CheckNull(definition, "FindDefinition()");
            if (definition == null)
            {
                return new Definition();
            }
            return definition;
        }
        public Definition ReadDefinition(Definition.ExternalSourceType externalSourceType)
        {
            DefinitionCategory definitionCategory = this.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.ExternalSourceType);
            Definition definition = definitionCategory.FindDefinition(Definition.ExternalSourceTypeToShortDescription(externalSourceType));
            ArgumentValidation.CheckNull(definition, "FindDefinition()");
            if (definition == null)
            {
                return new Definition();
            }
            return definition;
        }
        public Definition ReadDefinition(Definition.SynchronizationEntityType synchronizationEntityType)
        {
            DefinitionCategory definitionCategory = this.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.SynchronizationEntityType);
            Definition definition = definitionCategory.FindDefinition(Definition.SynchronizationEntityTypeToShortDescription(synchronizationEntityType));
            ArgumentValidation.CheckNull(definition, "FindDefinition()");
            if (definition == null)
            {
                return new Definition();
            }
            return definition;
        }
        public Definition ReadDefinition(Definition.SynchronizationAction synchronizationAction)
        {
            DefinitionCategory definitionCategory = this.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.SynchronizationAction);
            Definition definition = definitionCategory.FindDefinition(Definition.SynchronizationActionToShortDescription(synchronizationAction));
            ArgumentValidation.CheckNull(definition, "FindDefinition()");
            if (definition == null)
            {
                return new Definition();
            }
            return definition;
        }
        /// <summary>
        /// No result is cached: reading several values of one category repeats the full read each
        /// time, whereas one ReadDefinitionCategory call followed by FindDefinition on the result
        /// reads it only once.
        /// </summary>
        public Definition ReadDefinition(Definition.CommunicationType communicationType)
        {
            DefinitionCategory definitionCategory = this.ReadDefinitionCategory(DefinitionCategory.CategoryEnum.CommunicationType);
            Definition definition = definitionCategory.FindDefinition(Definition.CommunicationTypeToShortDescription(communicationType));
            ArgumentValidation.CheckNull(definition, "FindDefinition()");
            if (definition == null)
            {
                return new Definition();
            }
            return definition;
        }

        #endregion	Definition
    }
}
