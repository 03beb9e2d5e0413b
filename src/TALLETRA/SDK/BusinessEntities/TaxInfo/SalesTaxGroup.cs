/*
 * Holds a sales tax group and its list of entries as a BaseEntity that tracks unsaved changes. The
 * group has a code, a description, an active flag, creation and update dates, and a row-version
 * byte array. Constructors set the backing fields directly and then clear IsDirty, so a new or
 * loaded group starts clean. Each setter flags the group dirty only when the value actually
 * changes. The entry list is exposed without a setter, and changes to its contents are not tracked
 * by the dirty flag.
 */
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using TORSATRA.Framework;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo
{
    /// <summary>
    /// Represents a sales tax group and its entries.
    /// </summary>
    public class SalesTaxGroup:BaseEntity
    {
        int id;
        string code = string.Empty;
        string description = string.Empty;
        /// <summary>
        /// A group is active by default; both the field initializer and the parameterless
        /// constructor set this to true.
        /// </summary>
        bool isActive = true;
        DateTime dateCreated = DateTime.Today;
        DateTime lastUpdated = DateTime.MinValue;
        byte[] dBRowVersion;
        List<SalesTaxGroupEntry> salesTaxGroupEntries;

        #region Constructors

        public SalesTaxGroup()
        {
            this.id = 0;
            this.code = string.Empty;
            this.description = string.Empty;
            this.isActive = true;
            this.dateCreated = DateTime.Today;
            this.lastUpdated = DateTime.MinValue;
            this.dBRowVersion = null;

            // Created here, and both other constructors chain through this one, so
            // SalesTaxGroupEntries is never null after construction.
            this.salesTaxGroupEntries = new List<SalesTaxGroupEntry>();

            this.SetDefaults();

            // Cleared last so that any field changes made by SetDefaults don't leave a new group
            // marked dirty.
            this.IsDirty = false;
        }

        public SalesTaxGroup(
            int id)
            : this()
        {
            this.id = id;
            this.IsDirty = false;
        }

        /// <summary>
        /// Takes no entries, so the group starts with the empty list from the parameterless
        /// constructor; entries are added through SalesTaxGroupEntries.
        /// </summary>
        public SalesTaxGroup(
            int id,
            string code,
            string description,
            bool isActive,
            DateTime dateCreated,
            DateTime lastUpdated,
            byte[] dBRowVersion)
            : this()
        {
            this.id = id;
            this.code = code;
            this.description = description;
            this.isActive = isActive;
            this.dateCreated = dateCreated;
            this.lastUpdated = lastUpdated;
            this.dBRowVersion = dBRowVersion;

            this.IsDirty = false;
        }
        #endregion

        #region Properties

        public int ID
        {
            get { return this.id; }
            set
            {
                if (this.id != value)
                {
                    this.id = value;
                    this.IsDirty = true;
                }
            }
        }

        public string Code
        {
            get { return this.code; }
            set
            {
                if (this.code != value)
                {
                    this.code = value;
                    this.IsDirty = true;
                }
            }
        }

        public string Description
        {
            get { return this.description; }
            set
            {
                if (this.description != value)
                {
                    this.description = value;
                    this.IsDirty = true;
                }
            }
        }

        public bool IsActive
        {
            get { return this.isActive; }
            set
            {
                // Setting the same flag value again leaves IsDirty untouched.
                if (this.isActive != value)
                {
                    this.isActive = value;
                    this.IsDirty = true;
                }
            }
        }

        public DateTime DateCreated
        {
            get { return this.dateCreated; }
            set
            {
                if (this.dateCreated != value)
                {
                    this.dateCreated = value;
                    this.IsDirty = true;
                }
            }
        }

        public DateTime LastUpdated
        {
            get { return this.lastUpdated; }
            set
            {
                if (this.lastUpdated != value)
                {
                    this.lastUpdated = value;
                    this.IsDirty = true;
                }
            }
        }

        public byte[] DBRowVersion
        {
            get { return this.dBRowVersion; }
            set
            {
                // Compares array references, so a different array holding identical bytes still
                // sets IsDirty.
                if (this.dBRowVersion != value)
                {
                    this.dBRowVersion = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Returns the live list, so adding or removing entries changes the group without setting
        /// IsDirty. There is no setter, so the list itself can't be replaced.
        /// </summary>
        public List<SalesTaxGroupEntry> SalesTaxGroupEntries
        {
            get { return this.salesTaxGroupEntries; }
        }

        #endregion

        #region Overrides
        /// <summary>
        /// Only the getter is overridden, and it returns the base value; IsDirty assignments in
        /// this class use the base setter.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return base.IsDirty;
            }
        }
        #endregion

    }
}
