/*
 * Holds one payment term in memory: a code, a description, a number of grace days and the usual
 * bookkeeping columns. Every setter raises IsDirty only when the value actually changes, and every
 * constructor ends by clearing it, so a new or freshly filled object starts clean. It references
 * no other entities, so its dirty state is only its own flag.
 */
using System;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo
{
    public class PaymentTerm : BaseEntity
    {
        // Fields
        private int id;
        private string code = string.Empty;
        private string description = string.Empty;
        /// <summary>
        /// Starts at 0 until set through the property or the full constructor.
        /// </summary>
        private int graceDays;
        private DateTime dateCreated = DateTime.Today;
        private DateTime lastUpdated = DateTime.MinValue;
        private byte[] dBRowVersion;

        public PaymentTerm()
        {
            id = 0;
            code = string.Empty;
            description = string.Empty;
            graceDays = 0;
            dateCreated = DateTime.Today;
            lastUpdated = DateTime.MinValue;
            dBRowVersion = null;
            // The flag is cleared after SetDefaults so that nothing it applies leaves a new object
            // looking edited.
            SetDefaults();
            IsDirty = false;
        }

        /// <summary>
        /// Sets only the key; everything else keeps the parameterless constructor's values.
        /// </summary>
        public PaymentTerm(int id)
        : this()
        {
            this.id = id;
            IsDirty = false;
        }

        /// <summary>
        /// Writes the fields directly instead of through the setters, so filling the object never
        /// marks it dirty.
        /// </summary>
        public PaymentTerm(int id, string code, string description, int graceDays, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion)
        : this()
        {
            this.id = id;
            this.code = code;
            this.description = description;
            this.graceDays = graceDays;
            this.dateCreated = dateCreated;
            this.lastUpdated = lastUpdated;
            this.dBRowVersion = dBRowVersion;
            IsDirty = false;
        }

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

        public string Code
        {
            get { return code; }
            set
            {
                // Strings compare by value, so assigning equal text leaves the flag unchanged.
                if (code != value)
                {
                    code = value;
                    IsDirty = true;
                }
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                if (description != value)
                {
                    description = value;
                    IsDirty = true;
                }
            }
        }

        public int GraceDays
        {
            get { return graceDays; }
            set
            {
                if (graceDays != value)
                {
                    graceDays = value;
                    IsDirty = true;
                }
            }
        }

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

        public byte[] DBRowVersion
        {
            get { return dBRowVersion; }
            set
            {
                // Arrays compare by reference, so a new array with identical bytes still marks the
                // term dirty.
                if (dBRowVersion != value)
                {
                    dBRowVersion = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Overridden only to return the base flag, since there are no child entities to check.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return base.IsDirty;
            }
        }
    }
}
