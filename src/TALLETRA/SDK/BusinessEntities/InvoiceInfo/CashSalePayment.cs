/*
 * Holds one cash payment recorded against an invoice: an amount, the invoice key, timestamps and a
 * row version, plus a list of tender entries. Each property setter marks the entity dirty only
 * when the new value differs from the old one. The constructors finish by clearing IsDirty, so a
 * freshly built payment starts clean.
 */
using System;
using System.Collections.Generic;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo
{
	[Serializable]
	public class CashSalePayment : BaseEntity
	{
		#region Private Members
		private int id;
		private decimal amount;
		private int invoiceID;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion;
		#endregion

		#region Child Collections
		private List<TenderEntry> tenderEntries;
		#endregion

		#region Calculated/Derived Columns
		#endregion

		#region Constructors
		/// <summary>
		/// Fields are reset, then SetDefaults runs, and IsDirty is cleared last, so a new payment
		/// counts as unchanged.
		/// </summary>
		public CashSalePayment () : base()
		{
			id = 0;
			amount = 0;
			invoiceID = 0;
			dateCreated = DateTime.Today;
			lastUpdated = DateTime.MinValue;
			dBRowVersion = null;
			tenderEntries = new List<TenderEntry>();
			SetDefaults();
			IsDirty = false;
		}
		/// <summary>
		/// Chains to the default constructor, then sets only the key. IsDirty is cleared again
		/// because the fields are assigned directly rather than through the setters.
		/// </summary>
		public CashSalePayment (int id) : this()
		{
			this.id = id;
			IsDirty = false;
		}
		public CashSalePayment (
			int id,
			decimal amount,
			int invoiceID,
			DateTime dateCreated,
			DateTime lastUpdated,
			byte[] dBRowVersion) : this()
		{
			this.id = id;
			this.amount = amount;
			this.invoiceID = invoiceID;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			IsDirty = false;
		}
		#endregion

		#region Public Properties
		public int ID
		{
			get {return id; }
			set
			{
				if (id != value)
				{
					id = value;
					IsDirty = true;
				}
			}
		}
		public decimal Amount
		{
			get {return amount; }
			set
			{
				if (amount != value)
				{
					amount = value;
					IsDirty = true;
				}
			}
		}
		public int InvoiceID
		{
			get {return invoiceID; }
			set
			{
				if (invoiceID != value)
				{
					invoiceID = value;
					IsDirty = true;
				}
			}
		}
		public DateTime DateCreated
		{
			get {return dateCreated; }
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
			get {return lastUpdated; }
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
				// Arrays compare by reference here. Assigning a different array with identical
				// bytes still marks the payment dirty.
				if (dBRowVersion != value)
				{
					dBRowVersion = value;
					IsDirty = true;
				}
			}
		}
		/// <summary>
		/// Read-only reference to the list. Adding or removing tender entries does not change
		/// IsDirty.
		/// </summary>
		public List<TenderEntry> TenderEntries
		{
			get { return tenderEntries; }
		}
		#endregion

		#region Entity Properties
		/// <summary>
		/// Reports only the base flag. The tender entries are not consulted.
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
