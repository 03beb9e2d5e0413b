using System;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo
{
    /// <summary>
    /// Represents an item.
    /// </summary>
    public class ItemGroupEntry : BaseEntity
    {
        #region Private Members

        // Private members need to be initialized to defaults in the constructor.
        private int id;
        /// <summary>
        /// The item reference is owned by this entry, and its dirty state adds to this entry's
        /// dirty state.
        /// </summary>
        private Item item;
        private int itemGroupID;
        private DateTime dateCreated = DateTime.Today;
        private DateTime lastUpdated = DateTime.MinValue;
        private byte[] dBRowVersion;

        #endregion Private Members

        /// <summary>
        /// Public constructor.
        /// </summary>
        public ItemGroupEntry()
        {
            ////
            // Initialize all properties to their default values.
            ////

            id = 0;
            // A fresh Item is created so the Item property is never null on a new entry.
            item = new Item();
            itemGroupID = 0;
            dateCreated = DateTime.Today;
            lastUpdated = DateTime.MinValue;
            dBRowVersion = null;

            // Set all the default values from the database (specified in
            // the database schema file).
            this.SetDefaults();

            // When creating a new object, override the IsDirty flag that is
            // set to true by the SetDefaults call.
            this.IsDirty = false;
        }

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="id">The ID.</param>
        public ItemGroupEntry(int id) : this()
        {
            // Runs after the parameterless constructor, so defaults are applied first and then the
            // ID is overwritten without marking dirty.
            this.id = id;

            // When creating a new object, override the IsDirty flag that is
            // set to true by the SetDefaults call.
            this.IsDirty = false;
        }

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <param name="item">The item.</param>
        /// <param name="itemGroupID">The itemGroupID.</param>
        /// <param name="dateCreated">The dateCreated.</param>
        /// <param name="lastUpdated">The lastUpdated.</param>
        /// <param name="dBRowVersion">The dBRowVersion.</param>
        public ItemGroupEntry(
            int id,
            Item item,
            int itemGroupID,
            DateTime dateCreated,
            DateTime lastUpdated,
            byte[] dBRowVersion) : this()
        {
            this.id = id;
            // The passed item is stored as is and may be null; the IsDirty override tolerates a
            // null item.
            this.item = item;
            this.itemGroupID = itemGroupID;
            this.dateCreated = dateCreated;
            this.lastUpdated = lastUpdated;
            this.dBRowVersion = dBRowVersion;

            // When creating a new object, override the IsDirty flag that is
            // set to true by the SetDefaults call.
            this.IsDirty = false;
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [PreventObfuscation]
        public int ID
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the item.
        /// </summary>
        /// <value>The item.</value>
        [PreventObfuscation]
        public Item Item
        {
            get { return item; }
            set
            {
                // Reference comparison, so assigning an equal but distinct Item instance still
                // marks the entry dirty.
                if (item != value)
                {
                    item = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the itemGroupID.
        /// </summary>
        /// <value>The itemGroupID.</value>
        [PreventObfuscation]
        public int ItemGroupID
        {
            get { return itemGroupID; }
            set
            {
                if (itemGroupID != value)
                {
                    itemGroupID = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the dateCreated.
        /// </summary>
        /// <value>The dateCreated.</value>
        [PreventObfuscation]
        public DateTime DateCreated
        {
            get { return dateCreated; }
            set
            {
                if (dateCreated != value)
                {
                    dateCreated = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the lastUpdated.
        /// </summary>
        /// <value>The lastUpdated.</value>
        [PreventObfuscation]
        public DateTime LastUpdated
        {
            get { return lastUpdated; }
            set
            {
                if (lastUpdated != value)
                {
                    lastUpdated = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the dBRowVersion.
        /// </summary>
        /// <value>The dBRowVersion.</value>
        [PreventObfuscation]
        public byte[] DBRowVersion
        {
            get { return dBRowVersion; }
            set
            {
                // Arrays compare by reference, so a new array with the same bytes still marks the
                // entry dirty.
                if (dBRowVersion != value)
                {
                    dBRowVersion = value;
                    IsDirty = true;
                }
            }
        }

        #endregion Public Properties

        #region Public Properties

        /// <summary>
        /// Gets whether this object is dirty.
        /// </summary>
        /// <value>True when this object is dirty, false otherwise.</value>
        [PreventObfuscation]
        public override bool IsDirty
        {
            get
            {
                bool result = base.IsDirty;

                // A change inside the referenced item makes this entry dirty even when none of its
                // own fields changed.
                result |= (item != null && item.IsDirty);

                return result;
            }
        }

        #endregion Public Properties
    }
}
