/*
 * Represents one line of a customer payment: the amount applied to a single invoice, with notes,
 * creation and update times and a database row version. Every setter raises the inherited dirty
 * flag only when the value actually changes. The IsDirty override also reports true when the
 * referenced invoice has unsaved edits. CustomerPaymentEntryPersistence fills the entity from rows
 * and writes it back, clearing the flag after loading or saving.
 */
using System;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities;
using TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo;


namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
	public class CustomerPaymentEntry : BaseEntity
	{	
		#region Fields

		private int id;
		private int customerPaymentID;
		private TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo.Invoice invoice;
		private decimal amount;
		private byte[] dBRowVersion;
		private string notes = String.Empty;
		private DateTime dateCreated = System.DateTime.Today;
		private DateTime lastUpdated = System.DateTime.MinValue;

		#endregion // Fields

		#region Default and constructors

		/// <summary>
		/// Starts with ID 0, which the persistence Save treats as not yet stored. It also gets a
		/// fresh empty Invoice, so Invoice.ID can be read without a null check.
		/// </summary>
		public CustomerPaymentEntry()
		{
			this.id = 0;
			this.customerPaymentID = 0;
			this.invoice = new Invoice();
			this.amount = (decimal)0;
			this.notes = String.Empty;
			this.dateCreated = System.DateTime.Today;
			this.lastUpdated = System.DateTime.MinValue;			
			this.dBRowVersion = null;
			this.SetDefaults();
			this.IsDirty = false;	// important: only set to true after property assignment
		}

		/// <summary>
		/// Sets only the key. Chaining through the default constructor gives every other field its
		/// default, and the flag is cleared again afterwards.
		/// </summary>
		public CustomerPaymentEntry(int id) : this()
		{
			this.id = id;
			this.IsDirty = false;	// important: only set to true after property assignment
		}
	
		/// <summary>
		/// Writes fields directly rather than through the setters, so the object ends up clean. The
		/// invoice reference is kept as passed, not copied.
		/// </summary>
		public CustomerPaymentEntry(int id, int customerPaymentID, TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo.Invoice invoice, decimal amount, string notes, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this()
		{
			this.id = id;
			this.customerPaymentID = customerPaymentID;
			this.invoice = invoice;
			this.amount = amount;
			this.notes = notes;			
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			this.IsDirty = false;	// important: only set to true after property assignment
		}

		#endregion // Default and constructors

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
		
		public int CustomerPaymentID
		{
			get { return this.customerPaymentID; }
			set 
			{
				if (this.customerPaymentID != value)
				{
					this.customerPaymentID = value;
					this.IsDirty = true;
				}
			}
		}
		
		/// <summary>
		/// An entry loaded by the persistence Populate holds an Invoice built from its ID alone.
		/// The other fields of that invoice are not loaded.
		/// </summary>
		public TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo.Invoice Invoice
		{
			get { return this.invoice; }
			set 
			{
				if (this.invoice != value)
				{
					this.invoice = value;
					this.IsDirty = true;
				}
			}
		}
		
		public decimal Amount
		{
			get { return this.amount; }
			set 
			{
				if (this.amount != value)
				{
					this.amount = value;
					this.IsDirty = true;
				}
			}
		}
		
		/// <summary>
		/// Plain string comparison: null and empty are different values, so switching between them
		/// marks the entry dirty.
		/// </summary>
		public string Notes
		{
			get { return this.notes; }
			set 
			{
				if (this.notes != value)
				{
					this.notes = value;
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
						
		/// <summary>
		/// Byte arrays compare by reference here. Assigning a new array holding the same bytes
		/// still marks the entry dirty.
		/// </summary>
		public Byte[] DBRowVersion
		{
			get { return this.dBRowVersion; }
			set 
			{
				if (this.dBRowVersion != value)
				{
					this.dBRowVersion = value;
					this.IsDirty = true;
				}
			}
		}
				
		#endregion // Properties

		#region Base overrides

		/// <summary>
		/// Example: an entry whose own fields are unchanged but whose Invoice has been edited
		/// reports true. Save then sends an UPDATE for it even though none of its own columns
		/// changed.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				bool b = base.IsDirty;
				b = b || ((this.invoice != null) && (this.invoice.IsDirty));
				return b;
			}
		}

		#endregion
	}
}
