/*
 * Represents one line item on an appointment: an Item with its description, quantity, unit, list
 * and cost prices, a billable flag, dates and a row version. Setters follow the change-only dirty
 * rule, the IsDirty override adds the attached Item's state, and TotalPrice is computed from
 * quantity and unit price instead of stored. The full constructor loads every field directly and
 * clears the dirty flag, as for a row read back from storage.
 */
using System;

using TORSATRA.Framework;
using TORSATRA.Framework.Schema;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;
using Item = TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo.Item;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
    public class AppointmentItem : BaseEntity
	{
		private int id;
		private int appointmentID;
		private Item item;
		private string itemDescription = string.Empty;
		/// <summary>
		/// Quantity defaults to 1, so a new line prices at one unit until changed.
		/// </summary>
		private double quantity = Convert.ToDouble(1);
		private decimal unitPrice = new decimal(0);
		private decimal listUnitPrice = new decimal(0);
		private decimal unitCost = new decimal(0);
		private bool isBillable = true;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion = null;

		/// <summary>
		/// A public field outside the property pattern: changing it never marks the entity dirty.
		/// </summary>
		public int ItemGroupID; 

		public decimal TotalPrice
        {
			get
            {
				// Converts the double quantity to decimal before multiplying, then rounds with
				// MathUtility.RoundDecimal; for example 2.5 units at 4.00 gives 10.00 before
				// rounding. The cast throws OverflowException for NaN, infinity or values beyond
				// decimal range.
				return MathUtility.RoundDecimal((decimal)this.Quantity * this.UnitPrice);
			}
			set
            {
				// Folds the whole total into one unit: setting 12 on a 3 x 5 line leaves Quantity
				// 1 and UnitPrice 12, so the getter then returns 12 rounded.
				this.Quantity = 1;
				this.UnitPrice = value; // Keeps in line with current total
			}
		}

		public AppointmentItem()
			: base()
        {
			this.id = 0;
			this.appointmentID = 0;
			this.item = new Item();
			this.itemDescription = string.Empty;
			this.quantity = 1;
			this.unitPrice = new decimal(0);
			this.listUnitPrice = new decimal(0);
			this.unitCost = new decimal(0);
			this.isBillable = true;
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
			this.dBRowVersion = null;
			this.SetDefaults();
			this.IsDirty = false;
		}
        
		/// <summary>
		/// Writes the id to the field, bypassing the setter, so the entity still starts clean.
		/// </summary>
		public AppointmentItem(int id)
            : this ()
        {
			this.id = id;
			this.IsDirty = false;
		}
        
		/// <summary>
		/// Chains to the default constructor for SetDefaults, then overwrites every field directly,
		/// bypassing the setters, so the defaults are replaced and the result starts clean. A null
		/// item is accepted; IsDirty treats it as unchanged.
		/// </summary>
		public AppointmentItem(int id, int appointmentID, Item item, string itemDescription, double quantity, decimal unitPrice, decimal listUnitPrice, 
            decimal unitCost, bool isBillable, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion)
            : this ()
        {
			this.id = id;
			this.appointmentID = appointmentID;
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

		public  int ID {
			get {
				return this.id;
			}
			set {
				if (this.id != value)
                {
					this.id = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  int AppointmentID {
			get {
				return this.appointmentID;
			}
			set {
				if (this.appointmentID != value)
                {
					this.appointmentID = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  Item Item {
			get {
				return this.item;
			}
			set {
				if (this.item != value)
                {
					this.item = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  string ItemDescription {
			get {
				return this.itemDescription;
			}
			set {
				if (this.itemDescription != value)
                {
					this.itemDescription = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  double Quantity {
			get {
				return this.quantity;
			}
			set {
				if (this.quantity != value)
                {
					this.quantity = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  decimal UnitPrice {
			get {
				return this.unitPrice;
			}
			set {
				if (this.unitPrice != value)
                {
					this.unitPrice = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  decimal ListUnitPrice {
			get {
				return this.listUnitPrice;
			}
			set {
				if (this.listUnitPrice != value)
                {
					this.listUnitPrice = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  decimal UnitCost {
			get {
				return this.unitCost;
			}
			set {
				if (this.unitCost != value)
                {
					this.unitCost = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  bool IsBillable {
			get {
				return this.isBillable;
			}
			set {
				if (this.isBillable != value)
                {
					this.isBillable = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  DateTime DateCreated {
			get {
				return this.dateCreated;
			}
			set {
				if (this.dateCreated != value)
                {
					this.dateCreated = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  DateTime LastUpdated {
			get {
				return this.lastUpdated;
			}
			set {
				if (this.lastUpdated != value)
                {
					this.lastUpdated = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  byte[] DBRowVersion {
			get {
				return this.dBRowVersion;
			}
			set {
				// Arrays compare by reference here, so assigning a new array with the same bytes
				// still marks the entity dirty.
				if (this.dBRowVersion != value)
                {
					this.dBRowVersion = value;
					this.IsDirty = true;
				}
			}
		}
        
		/// <summary>
		/// Base flag ored with the Item's flag; a null Item adds nothing, and clearing IsDirty does
		/// not clean the Item.
		/// </summary>
		public override bool IsDirty {
			get {
				bool dirty = base.IsDirty;
				dirty |= (this.item != null && item.IsDirty);
				return dirty;
			}
		}
	}
}
