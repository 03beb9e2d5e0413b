/*
 * A change-tracked business entity for one line of an appointment template: an item, its
 * description, quantity, prices, cost and billable flag, plus the parent template ID, audit dates
 * and a row version. Each property setter writes its field and sets IsDirty only when the new
 * value differs. All three constructors end by clearing IsDirty, so a new or fully built object
 * starts clean. TotalPrice is derived from Quantity and UnitPrice, and the IsDirty override also
 * reports changes made inside the referenced Item.
 */
using System;
using System.Xml.Serialization;
using TORSATRA.Framework;
using TORSATRA.Framework.Schema;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
    public class AppointmentTemplateItem : BaseEntity
    {
        #region Constructors

        #region Default

        /// <summary>
        /// Initializes a new instance of the <see cref="T:AppointmentTemplateItem"/> class.
        /// </summary>
        public AppointmentTemplateItem() : base()
        {
			// These assignments repeat the field initializers below and give a blank line its
			// starting state: quantity 1, billable, created today, never updated, no row version,
			// and a fresh Item rather than null.
			this.id = 0;
			this.appointmentTemplateID = 0;
			this.item = new TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo.Item();
			this.itemDescription = string.Empty;
			this.quantity = 1;
			this.unitPrice = 0;
			this.listUnitPrice = 0;
			this.unitCost = 0;
			this.isBillable = true;
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
			this.dBRowVersion = null;

            // SetDefaults runs after the hard-coded values so it can override them. IsDirty is
            // cleared afterwards, so neither the hard-coded values nor the defaults count as user
            // changes.
            this.SetDefaults();
            this.IsDirty = false;
        }

        #endregion

        #region Single-Key

        public AppointmentTemplateItem(int id) : this()
        { 
          // Writes the field directly rather than through the ID setter, so no dirty flag is
          // raised here. The flag is still cleared below after the chained default constructor.
          this.id = id;

          this.IsDirty = false;
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AppointmentTemplateItem"/> class.
        /// </summary>
		public AppointmentTemplateItem(
			int id, 
			int appointmentTemplateID, 
			TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo.Item item, 
			string itemDescription, 
			double quantity, 
			decimal unitPrice, 
			decimal listUnitPrice, 
			decimal unitCost, 
			bool isBillable, 
			DateTime dateCreated, 
			DateTime lastUpdated, 
			byte[] dBRowVersion) : this()
    {
				// The chained default constructor has already run, so each assignment here
				// replaces a default. A null item passed in is stored as null, and IsDirty then
				// treats it as clean.
				this.id = id;
				this.appointmentTemplateID = appointmentTemplateID;
				this.item = item;
				this.itemDescription = itemDescription;
				this.quantity = quantity;
				this.unitPrice = unitPrice;
				this.listUnitPrice = listUnitPrice;
				this.unitCost = unitCost;
				this.isBillable = isBillable;
				this.dateCreated = dateCreated;
				this.lastUpdated = lastUpdated;
				this.dBRowVersion = dBRowVersion;
				this.IsDirty = false;
        }

        #endregion

        #region Properties
		
		private int id;

		private int appointmentTemplateID;

		private TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo.Item item;

		private string itemDescription = string.Empty;

		private double quantity = 1;

		private decimal unitPrice = 0;

		private decimal listUnitPrice = 0;

		private decimal unitCost = 0;

		private bool isBillable = true;

		private DateTime dateCreated = DateTime.Today;

		private DateTime lastUpdated = DateTime.MinValue;

		private byte[] dBRowVersion;

        #region ID
		
        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                if (this.id != value)
                {
                    this.id = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region AppointmentTemplateID
		
        public int AppointmentTemplateID
        {
            get
            {
                return this.appointmentTemplateID;
            }
            set
            {
                if (this.appointmentTemplateID != value)
                {
                    this.appointmentTemplateID = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets the total price.
        /// </summary>
        /// <value>The total price.</value>
        public decimal TotalPrice
        {
            get
            {
                // Quantity is a double and is cast to decimal before multiplying. For example,
                // quantity 2.5 and unit price 4.00 give 10.00 before MathUtility.RoundDecimal is
                // applied. A NaN quantity, or one outside the decimal range, makes the cast throw
                // OverflowException.
                return MathUtility.RoundDecimal((decimal)quantity * this.UnitPrice);
            }
            set
            {
                // Setting a total collapses the line to one unit priced at that total. For
                // example, 3 x 5.00 followed by TotalPrice = 12 leaves Quantity 1 and UnitPrice
                // 12. Both values go through their setters, so each marks the entity dirty if it
                // changes.
                this.Quantity = 1;
                this.UnitPrice = value;
            }
        }
		
        #endregion


        #region Item
		
        public TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo.Item Item
        {
            get
            {
                return this.item;
            }
            set
            {
                // Only an Item that differs under the != operator marks this entity dirty. Edits
                // made inside the same Item object are picked up by the IsDirty override instead.
                if (this.item != value)
                {
                    this.item = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region ItemDescription
		
        public string ItemDescription
        {
            get
            {
                return this.itemDescription;
            }
            set
            {
                // String != compares content, so assigning an equal string leaves the entity
                // clean.
                if (this.itemDescription != value)
                {
                    this.itemDescription = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region Quantity
		
        public double Quantity
        {
            get
            {
                return this.quantity;
            }
            set
            {
                // This is an exact double comparison, so any different value, however small the
                // difference, marks the entity dirty.
                if (this.quantity != value)
                {
                    this.quantity = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region UnitPrice
		
        public decimal UnitPrice
        {
            get
            {
                return this.unitPrice;
            }
            set
            {
                if (this.unitPrice != value)
                {
                    this.unitPrice = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region ListUnitPrice
		
        public decimal ListUnitPrice
        {
            get
            {
                return this.listUnitPrice;
            }
            set
            {
                if (this.listUnitPrice != value)
                {
                    this.listUnitPrice = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region UnitCost
		
        public decimal UnitCost
        {
            get
            {
                return this.unitCost;
            }
            set
            {
                if (this.unitCost != value)
                {
                    this.unitCost = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region IsBillable
		
        public bool IsBillable
        {
            get
            {
                return this.isBillable;
            }
            set
            {
                if (this.isBillable != value)
                {
                    this.isBillable = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region DateCreated
		
        public DateTime DateCreated
        {
            get
            {
                return this.dateCreated;
            }
            set
            {
                if (this.dateCreated != value)
                {
                    this.dateCreated = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region LastUpdated
		
        public DateTime LastUpdated
        {
            get
            {
                return this.lastUpdated;
            }
            set
            {
                if (this.lastUpdated != value)
                {
                    this.lastUpdated = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region DBRowVersion
		
        public byte[] DBRowVersion
        {
            get
            {
                return this.dBRowVersion;
            }
            set
            {
                // Byte arrays compare by reference here, so assigning a new array that holds the
                // same bytes still marks the entity dirty.
                if (this.dBRowVersion != value)
                {
                    this.dBRowVersion = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion




				
		/// <summary>
		/// Gets a value indicating whether this instance is dirty, and any child business entities are dirty.
		/// </summary>
		/// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
		public override bool IsDirty
		{
			get
			{
				bool isDirty = base.IsDirty;
				// A null item counts as clean. A non-null dirty Item makes this entity report
				// dirty even when none of its own fields changed. Only the getter is overridden,
				// so after IsDirty = false this getter still returns true for as long as the Item
				// stays dirty.
				isDirty |= (this.item != null && this.item.IsDirty);

				
				return isDirty;
			}
		}

        #endregion

		
    }
}
