/*
 * A tender entity with change tracking. Each setter sets IsDirty only when the new value differs
 * from the stored one. Every constructor clears IsDirty as its last step, so a new or fully
 * specified object starts clean. The IsDirty override also reports a change made inside the nested
 * tender type. TenderPersistence uses this state: Populate assigns values through the setters and
 * then clears IsDirty, and Save creates a row when ID is 0 but updates only when IsDirty is true.
 */
using System;

using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.SqlDriver;

using DBField = TORSATRA.TALLETRA.SDK.Schema.Tender;
using TORSATRA.Framework.Localization;


namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo
{
	public class Tender : BaseEntity
	{
        /// <summary>
        /// Zero marks a tender that has no stored row; TenderPersistence.Create writes back the
        /// identity value it gets from the insert.
        /// </summary>
        private int id;
        private string code = string.Empty;
        private int displayOrder;
        private string description = string.Empty;
        /// <summary>
        /// Its own dirty flag counts toward this entity's IsDirty (see the override below).
        /// </summary>
        private Definition tenderType;
        private bool isEDCVerificationRequired;
        private bool isActive = true;
        private string notes = string.Empty;
        private DateTime dateCreated = DateTime.Today;
        /// <summary>
        /// Stays MinValue until a value is read from a stored row or assigned.
        /// </summary>
        private DateTime lastUpdated = DateTime.MinValue;
        /// <summary>
        /// Null on a new entity; Populate fills it from the DBRowVersion column.
        /// </summary>
        private byte[] dBRowVersion;

		/// <summary>
		/// The default constructor repeats the field initializers, then calls SetDefaults. Clearing
		/// IsDirty afterward means any setter calls made by SetDefaults do not count as edits.
		/// </summary>
		public Tender()
		{
            id = 0;
            code = string.Empty;
            displayOrder = 0;
            description = string.Empty;
            // Gives the entity a non-null tender type, so the IsDirty override and AddParameters,
            // which reads TenderType.ID, have an object to use.
            tenderType = new Definition();
            isEDCVerificationRequired = false;
            isActive = true;
            notes = string.Empty;
            dateCreated = DateTime.Today;
            lastUpdated = DateTime.MinValue;
            dBRowVersion = null;

            SetDefaults();
            IsDirty = false;
		}


        /// <summary>
        /// Writes the field directly instead of using the ID setter, so the entity stays clean with
        /// the given id.
        /// </summary>
        public Tender(int id)
            : this()
        {
            this.id = id;
			IsDirty = false;
        }


        /// <summary>
        /// Every value goes straight into its field without passing through the setters. A null
        /// tenderType is accepted here.
        /// </summary>
        public Tender(
            int id,
            string code,
            int displayOrder,
            string description,
            Definition tenderType,
            bool isEDCVerificationRequired,
            bool isActive,
            string notes,
            DateTime dateCreated,
            DateTime lastUpdated,
            byte[] dBRowVersion)
            : this()
        {
            this.id = id;
            this.code = code;
            this.displayOrder = displayOrder;
            this.description = description;
            this.tenderType = tenderType;
            this.isEDCVerificationRequired = isEDCVerificationRequired;
            this.isActive = isActive;
            this.notes = notes;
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
                // Assigning an equal value leaves IsDirty unchanged. The same pattern is used by
                // every setter below.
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
                if (code != value)
                {
                    code = value;
                    IsDirty = true;
                }
			}
		}


        public int DisplayOrder
		{
            get { return displayOrder; }
            set
			{
                if (displayOrder != value)
                {
                    displayOrder = value;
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


        public Definition TenderType
		{
            get { return tenderType; }
            set
			{
                // Replacing the tender type with a different object marks the entity dirty. Edits
                // made inside the same object are reported by the IsDirty override instead.
                if (tenderType != value)
                {
                    tenderType = value;
                    IsDirty = true;
                }
			}
		}


        public bool IsEDCVerificationRequired
		{
            get { return isEDCVerificationRequired; }
            set
			{
                if (isEDCVerificationRequired != value)
                {
                    isEDCVerificationRequired = value;
                    IsDirty = true;
                }
			}
		}


        public bool IsActive
		{
            get { return isActive; }
            set
			{
                if (isActive != value)
                {
                    isActive = value;
                    IsDirty = true;
                }
			}
		}


        public string Notes
		{
            get { return notes; }
            set
			{
                if (notes != value)
                {
                    notes = value;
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
                // Arrays compare by reference, so assigning a new array with identical bytes still
                // marks the entity dirty.
                if (dBRowVersion != value)
                {
                    dBRowVersion = value;
                    IsDirty = true;
                }
			}
		}


        /// <summary>
        /// Only the getter is overridden; setting IsDirty still goes to the base property.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                bool result = base.IsDirty;

                // Example: base flag false and tenderType dirty gives true. Clearing IsDirty does
                // not reset the tenderType's own flag, so this getter can still return true
                // afterward.
                result |= (this.tenderType != null && this.tenderType.IsDirty);

                 return result;
            }
        }
    }
}
