/*
 * Represents one line of an invoice with its quantity, prices, cost, tax flag and linked type,
 * items, provider and discount reason, and tracks whether anything has changed. Setters raise the
 * inherited dirty flag only when a value actually differs, and IsDirty also reports true when any
 * linked entity is dirty. Constructors build a blank entry with empty linked objects, run
 * SetDefaults and clear the flag. TotalPrice and TotalCost derive rounded line totals from
 * quantity times the unit amount.
 */
using System;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo
{
	/// <summary>
	/// InvoiceEntry Entity class definition.
	/// </summary>
	
	public class InvoiceEntry : BaseEntity
	{
		#region Internal Instance Variables
		/// <summary>
		/// Plain field with no setter, so changing it never marks the entry dirty; no constructor
		/// sets it, so it stays zero until assigned.
		/// </summary>
		internal int ItemGroupID;
		#endregion

		#region Private Instance Variables
		private int					id;
		private int					invoiceID;
		private DateTime			transactionDate = DateTime.Today;
		private Definition			invoiceEntryType;	// FK will be resolved
		private Item				appointmentItem; 	// FK will be resolved
		private Item				item; 				// FK will be resolved
		private bool				isTaxable;
		private string				itemDescription = string.Empty;
		private Provider			provider;			// FK will be resolved
		/// <summary>
		/// Starts at 1, so a new entry's total equals its unit price.
		/// </summary>
		private double				quantity = 1.0;	
		private decimal				unitPrice;
		private decimal				listUnitPrice;
		private decimal				unitCost;
		private Definition			discountReason;			// FK will be resolved
		private string				notes = string.Empty;
		private DateTime			dateCreated = DateTime.Today;
		private DateTime			lastUpdated = DateTime.MinValue;
		private byte[]				dBRowVersion;
		#endregion

		// Convienice properties

		public decimal TotalPrice
		{
			// Quantity is a double cast to decimal before multiplying, for example 2.5 × 19.99 =
			// 49.975 before RoundDecimal; a NaN or out-of-range quantity makes the cast throw
			// OverflowException.
			get { return MathUtility.RoundDecimal((decimal)this.Quantity * UnitPrice); }
			// Setting a total collapses the line to quantity 1 with the total as unit price, so
			// setting 30 on a 3 × 10 line gives 1 × 30; both steps go through setters and mark the
			// entry dirty when they change.
			set { Quantity = 1; UnitPrice = value; }
		}

		public decimal TotalCost
		{
			get { return MathUtility.RoundDecimal((decimal)this.Quantity * UnitCost); }
			// Same collapse for cost; because Quantity becomes 1, this also changes TotalPrice, so
			// a 3 × 10 line then totals 10.
			set { Quantity = 1; UnitCost = value; }
		}

		#region Constructors
		/// <summary>
		/// Linked entities start as blank objects rather than null, so callers can read through
		/// them without null checks.
		/// </summary>
		public InvoiceEntry() 
		{
			this.id = 0;
			this.invoiceID = 0;
			this.transactionDate = DateTime.Today;
			invoiceEntryType = new Definition();
			appointmentItem = new Item();
			item = new Item();
			this.isTaxable = false;
			this.itemDescription = string.Empty;
			provider = new Provider();
			quantity = 1.0;
			unitPrice = 0;
			listUnitPrice = 0;
			unitCost = 0;
			discountReason = new Definition();
			this.notes = string.Empty;
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
			this.dBRowVersion = null;
			SetDefaults();
			IsDirty = false;
		}

		/// <summary>
		/// Writes the ID field directly after the blank constructor, so the entry is clean despite
		/// having an ID.
		/// </summary>
		public InvoiceEntry(int id) : this()
		{
			this.id = id;
			IsDirty = false;
		}

		/// <summary>
		/// Stores the given objects as is, replacing the blank ones made by the chained
		/// constructor; a null passed here stays null, and since no setters run nothing is marked
		/// dirty.
		/// </summary>
		public InvoiceEntry(int id, int invoiceID, DateTime transactionDate, Definition invoiceEntryType, Item appointmentItem, Item item, bool isTaxable, string itemDescription, Provider provider, double quantity, decimal unitPrice, decimal listUnitPrice, decimal unitCost, Definition discountReason, string notes, 
			DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this()
		{
			this.id = id;
			this.invoiceID = invoiceID;
			this.transactionDate = transactionDate;
			this.invoiceEntryType = invoiceEntryType;
			this.appointmentItem = appointmentItem;
			this.item = item;
			this.isTaxable = isTaxable;
			this.itemDescription = itemDescription;
			this.provider = provider;
			this.quantity = quantity;
			this.unitPrice = unitPrice;
			this.listUnitPrice = listUnitPrice;
			this.unitCost = unitCost;
			this.discountReason = discountReason;
			this.notes = notes;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			IsDirty = false;
		}

		#endregion

		#region Public Properties
		public int ID
		{
			get { return id; }
			set { if (id != value) { id = value; IsDirty = true; } }
		}

		public int InvoiceID
		{
			get { return invoiceID; }
			set { if (invoiceID != value) { invoiceID = value; IsDirty = true; } }
		}

		public DateTime TransactionDate
		{
			get { return transactionDate; }
			set { if (transactionDate != value) { transactionDate = value; IsDirty = true; } }
		}

		public Definition InvoiceEntryType
		{
			get { return invoiceEntryType; }
			// Only swapping in another object raises the flag here; edits made inside the linked
			// object are picked up by IsDirty instead.
			set { if (invoiceEntryType != value) { invoiceEntryType = value; IsDirty = true; } }
		}

		public Item AppointmentItem
		{
			get { return appointmentItem; }
			set { if (appointmentItem != value) { appointmentItem = value; IsDirty = true; } }
		}

		public Item Item
		{
			get { return item; }
			set { if (item != value) { item = value; IsDirty = true; } }
		}

		public bool IsTaxable
		{
			get { return isTaxable; }
			set { if (isTaxable != value) { isTaxable = value; IsDirty = true; } }
		}

		public string ItemDescription
		{
			get { return itemDescription; }
			set { if (itemDescription != value) { itemDescription = value; IsDirty = true; } }
		}

		public Provider Provider
		{
			get { return provider; }
			set { if (provider != value) { provider = value; IsDirty = true; } }
		}

		public double Quantity
		{
			get { return quantity; }
			// Exact double comparison: any difference, however small, marks the entry dirty.
			set { if (quantity != value) { quantity = value;  IsDirty = true; } }
		}

		public decimal UnitPrice
		{
			get { return unitPrice; }
			set { if (unitPrice != value) { unitPrice = value;  IsDirty = true; } }
		}

		public decimal ListUnitPrice
		{
			get { return listUnitPrice; }
			set { if (listUnitPrice != value) { listUnitPrice = value;  IsDirty = true; } }
		}

		public decimal UnitCost
		{
			get { return unitCost; }
			set { if (unitCost != value) { unitCost = value;  IsDirty = true; } }
		}

		public Definition DiscountReason
		{
			get { return discountReason; }
			set { if (discountReason != value) { discountReason = value; IsDirty = true; } }
		}

		public string Notes
		{
			get { return notes; }
			set { if (notes != value) { notes = value; IsDirty = true; } }
		}

		public DateTime DateCreated
		{
			get { return dateCreated; }
			set { if (dateCreated != value) { dateCreated = value;  IsDirty = true; } }
		}

		public DateTime LastUpdated
		{
			get { return lastUpdated; }
			set { if (lastUpdated != value) { lastUpdated = value;  IsDirty = true; } }
		}
		public byte[] DBRowVersion
		{
			get { return dBRowVersion; }
			set { if (dBRowVersion != value) { dBRowVersion = value; IsDirty = true; } }
		}
		#endregion

		#region Public Properties - IsDirty
		
		/// <summary>
		/// Combines its own flag with each linked entity's flag, skipping any that are null; for
		/// example, editing fields of the linked Item makes this entry report dirty although no
		/// setter here ran.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				bool isDirty = base.IsDirty;

				isDirty = isDirty || (invoiceEntryType != null && invoiceEntryType.IsDirty);
				isDirty = isDirty || (appointmentItem != null && appointmentItem.IsDirty);
				isDirty = isDirty || (item != null && item.IsDirty);
				isDirty = isDirty || (provider != null && provider.IsDirty);
				isDirty = isDirty || (discountReason != null && discountReason.IsDirty);

				return isDirty;
			}
		}
		#endregion
	}
}
