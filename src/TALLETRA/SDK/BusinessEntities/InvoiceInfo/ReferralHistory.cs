/*
 * Holds one referral record linking a referral type, a customer, a referring customer and a
 * contact, plus its own scalar fields. Setters mark the entity dirty only when a value actually
 * changes, and constructors clear the flag last so new and loaded objects start clean. IsDirty
 * also looks into the four child objects, so an edit made through a child counts as a change to
 * this record.
 */
using System;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo
{
	public class ReferralHistory : BaseEntity
	{
		#region Constructors/Destructors
		public ReferralHistory()
		{
			this.id = 0;
			// The default constructor gives every child object a fresh instance, so a default
			// record never has null children.
			this.referralType = new Definition();
			this.customer = new Customer();
			this.referringCustomer = new Customer();
			this.referralContact = new Contact();
			this.isReferredOut = false;
			this.referralDate = DateTime.Today;
			this.notes = String.Empty;
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
			this.dBRowVersion = null;

			this.SetDefaults();
			this.IsDirty = false;
		}

		public ReferralHistory(int id) :
			this()
		{
			this.id = id;
			this.IsDirty = false;
		}

		/// <summary>
		/// Children are stored as passed in and may be null; IsDirty tolerates null children.
		/// </summary>
		public ReferralHistory(int id, Definition referralType, Customer customer, Customer referringCustomer, Contact referralContact, bool isReferredOut, DateTime referralDate, String notes, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) :
			this()
		{
			this.id = id;
			this.referralType = referralType;
			this.customer = customer;
			this.referringCustomer = referringCustomer;
			this.referralContact = referralContact;
			this.isReferredOut = isReferredOut;
			this.referralDate = referralDate;
			this.notes = notes;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			this.IsDirty = false;
		}
		#endregion

		#region Public Properties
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
		public Definition ReferralType
		{
			get
			{
				return this.referralType;
			}
			set
			{
				// The != here compares the Definition references, so replacing it with another
				// instance counts as a change even if both hold the same data.
				if (this.referralType != value)
				{
					this.referralType = value;
					this.IsDirty = true;
				}
			}
		}
		public Customer Customer
		{
			get
			{
				return this.customer;
			}
			set
			{
				if (this.customer != value)
				{
					this.customer = value;
					this.IsDirty = true;
				}
			}
		}
		public Customer ReferringCustomer
		{
			get
			{
				return this.referringCustomer;
			}
			set
			{
				if (this.referringCustomer != value)
				{
					this.referringCustomer = value;
					this.IsDirty = true;
				}
			}
		}
		public Contact ReferralContact
		{
			get
			{
				return this.referralContact;
			}
			set
			{
				if (this.referralContact != value)
				{
					this.referralContact = value;
					this.IsDirty = true;
				}
			}
		}
		public bool IsReferredOut
		{
			get
			{
				return this.isReferredOut;
			}
			set
			{
				if (this.isReferredOut != value)
				{
					this.isReferredOut = value;
					this.IsDirty = true;
				}
			}
		}
		public DateTime ReferralDate
		{
			get
			{
				return this.referralDate;
			}
			set
			{
				if (this.referralDate != value)
				{
					this.referralDate = value;
					this.IsDirty = true;
				}
			}
		}
		public String Notes
		{
			get
			{
				return this.notes;
			}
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
		public byte[] DBRowVersion
		{
			get
			{
				return this.dBRowVersion;
			}
			set
			{
				if (this.dBRowVersion != value)
				{
					this.dBRowVersion = value;
					this.IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Read only property indicating that an object or any of its child object 
		/// has been updated since it was read.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				// Combines the record's own flag with each non-null child's; for example, with
				// only the customer edited, the base flag is false, customer.IsDirty is true, and
				// the result is true.
				bool dirty = base.IsDirty;
				dirty |= ((this.referralType != null && this.referralType.IsDirty) ||
					(this.customer != null && this.customer.IsDirty) ||
					(this.referringCustomer != null && this.referringCustomer.IsDirty) ||
					(this.referralContact != null && this.referralContact.IsDirty));
				return dirty;
			}
		}
		#endregion

		#region Private Fields
		private int id;
		private Definition referralType;
		private Customer customer;
		private Customer referringCustomer;
		private Contact referralContact;
		private bool isReferredOut;
		/// <summary>
		/// These initializers are overwritten by the constructors, which all run the default
		/// constructor first.
		/// </summary>
		private DateTime referralDate = DateTime.Today;
		private String notes = String.Empty;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion;
		#endregion
	}
}
