/*
 * Holds one software version record as a BaseEntity that tracks unsaved changes. The record has
 * version text, a description, release, creation and update dates, and a row-version byte array.
 * Constructors write the backing fields directly and then clear IsDirty, so a freshly built or
 * loaded record starts clean. Each property setter marks the record dirty only when the new value
 * differs from the stored one.
 */
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using System;
using System.Drawing.Imaging;
using TORSATRA.Framework;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Misc
{
    public class SoftwareVersionHistory : BaseEntity
    {
        private int id;
        private string version = string.Empty;
        private string description = string.Empty;
        /// <summary>
        /// Stays DateTime.MinValue until a release date is assigned.
        /// </summary>
        private DateTime releaseDate = DateTime.MinValue;
        /// <summary>
        /// DateTime.Today is evaluated when the object is built, giving that day's date at midnight
        /// local time.
        /// </summary>
        private DateTime dateCreated = DateTime.Today;
        private DateTime lastUpdated = DateTime.MinValue;
        /// <summary>
        /// Null on a new record; the full constructor stores whatever array it receives.
        /// </summary>
        private byte[] dBRowVersion;

        public SoftwareVersionHistory()
        {
            this.id = 0;
            this.version = string.Empty;
            this.description = string.Empty;
            this.releaseDate = DateTime.MinValue;
            this.dateCreated = DateTime.Today;
            this.lastUpdated = DateTime.MinValue;
            this.dBRowVersion = null;

            // SetDefaults runs after the fields get their defaults. IsDirty is cleared afterwards
            // so that any values SetDefaults sets don't leave a new record marked as changed.
            this.SetDefaults();

            this.IsDirty = false;
        }

        public SoftwareVersionHistory(int id) : this()
        {
            this.id = id;
            this.IsDirty = false;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so SetDefaults runs before these values
        /// overwrite the fields. Assigning the fields rather than the properties keeps the setters
        /// from flagging the record.
        /// </summary>
        public SoftwareVersionHistory(
            int id,
            string version,
            string description,
            DateTime releaseDate,
            DateTime dateCreated,
            DateTime lastUpdated,
            byte[] dBRowVersion)
            : this()
        {
            this.id = id;
            this.version = version;
            this.description = description;
            this.releaseDate = releaseDate;
            this.dateCreated = dateCreated;
            this.lastUpdated = lastUpdated;
            this.dBRowVersion = dBRowVersion;

            this.IsDirty = false;
        }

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

        public string Version
        {
            get { return this.version; }
            set
            {
                // Uses string value comparison, so assigning an equal string leaves IsDirty
                // unchanged.
                if (this.version != value)
                {
                    this.version = value;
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

        public DateTime ReleaseDate
        {
            get { return this.releaseDate; }
            set
            {
                if (this.releaseDate != value)
                {
                    this.releaseDate = value;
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
                // Arrays compare by reference here, so a new array holding the same bytes still
                // marks the record dirty.
                if (this.dBRowVersion != value)
                {
                    this.dBRowVersion = value;
                    this.IsDirty = true;
                }
            }
        }

        #region Overrides
        /// <summary>
        /// Overrides only the getter and returns the base value; the assignments in this class go
        /// to the base setter.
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
