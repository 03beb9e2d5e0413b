/*
 * Business entity for a single customer communication. It holds references to a job, customer,
 * provider, communication-type definition, custom info, contact, task and user, plus sent and
 * received dates, direction, subject, notes, creation and update dates, a row version and a list
 * of attachments. Every setter marks the entity dirty only when the new value differs from the
 * stored one. The constructors write fields directly and finish by clearing IsDirty. The IsDirty
 * getter also reports true when any non-null related object reports itself dirty, so an edit
 * inside a nested object surfaces here.
 */
using System;

using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using System.Collections.Generic;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo
{
	public class CustomerCommunication : BaseEntity
	{
		private int id = 0;
		private Job job = null;
		private Customer customer = null;
		private Provider provider = null;
		private Definition communicationType = null;
		private DateTime dateSent = DateTime.MinValue;
		private DateTime dateReceived = DateTime.MinValue;
		private CustomInfo customInfo = null;
		private Contact contact = null;
		private Task task = null;
		private bool isInbound = false;
		private string subject = string.Empty;
		private AppUser appUser = null;
		private string notes = string.Empty;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion = null;
		/// <summary>
		/// Created empty by the parameterless constructor and never replaced; only a getter is
		/// exposed.
		/// </summary>
		private List<CustomerCommunicationAttachment> customerCommunicationAttachments = null;

		public CustomerCommunication() : base()
		{
			this.id = 0;
			// Related objects start as new empty instances rather than null, so their getters
			// return usable objects until a caller assigns null.
			this.job = new Job();
			this.customer = new Customer();
			this.provider = new Provider();
			this.communicationType = new Definition();
			this.dateSent = DateTime.MinValue;
			this.dateReceived = DateTime.MinValue;
			this.customInfo = new CustomInfo();
			this.contact = new Contact();
			this.task = new Task();
			this.isInbound = false;
			this.subject = string.Empty;
			this.appUser = new AppUser();
			this.notes = string.Empty;
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
			this.dBRowVersion = null;
			this.customerCommunicationAttachments = new List<CustomerCommunicationAttachment>();
			// SetDefaults runs after all fields hold their defaults. Clearing IsDirty afterwards
			// resets only the base flag, so a nested object that already reports dirty still makes
			// this entity dirty.
			SetDefaults();
		    IsDirty = false;
		}
		
		public CustomerCommunication(Int32 id) : this()
		{
			// Writing the field instead of the ID property keeps the new entity clean.
			this.id = id;
		    IsDirty = false;
		}
		
		public CustomerCommunication(Int32 id, Job job, Customer customer, Provider provider, Definition communicationType, DateTime dateSent, DateTime dateReceived, CustomInfo customInfo, Contact contact, Task task, bool isInbound, string subject, AppUser appUser, string notes, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this()
		{
			// this() has already built default objects and the attachment list. Each argument,
			// null included, replaces its default, and the attachment list stays the fresh empty
			// one.
			this.id = id;
			this.job = job;
			this.customer = customer;
			this.provider = provider;
			this.communicationType = communicationType;
			this.dateSent = dateSent;
			this.dateReceived = dateReceived;
			this.customInfo = customInfo;
			this.contact = contact;
			this.task = task;
			this.isInbound = isInbound;
			this.subject = subject;
			this.appUser = appUser;
			this.notes = notes;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
		    IsDirty = false;
		}

		public Int32 ID
		{
			get { return this.id; }
			set 
			{
				// Reassigning the same value leaves the flag untouched: setting ID to 5 when it is
				// already 5 keeps a clean entity clean.
				if (this.id != value)
				{
					this.id = value;
					IsDirty = true;
				}
			}
		}

		public Job Job
		{
			get { return this.job; }
			set 
			{
				if (this.job != value)
				{
					this.job = value;
					IsDirty = true;
				}
			}
		}

		public Customer Customer
		{
			get { return this.customer; }
			set 
			{
				if (this.customer != value)
				{
					this.customer = value;
					IsDirty = true;
				}
			}
		}

		public Provider Provider
		{
			get { return this.provider; }
			set 
			{
				if (this.provider != value)
				{
					this.provider = value;
					IsDirty = true;
				}
			}
		}

		public Definition CommunicationType
		{
			get { return this.communicationType; }
			set 
			{
				if (this.communicationType != value)
				{
					this.communicationType = value;
					IsDirty = true;
				}
			}
		}

		public DateTime DateSent
		{
			get { return this.dateSent; }
			set 
			{
				if (this.dateSent != value)
				{
					this.dateSent = value;
					IsDirty = true;
				}
			}
		}

		public DateTime DateReceived
		{
			get { return this.dateReceived; }
			set 
			{
				if (this.dateReceived != value)
				{
					this.dateReceived = value;
					IsDirty = true;
				}
			}
		}

		public CustomInfo CustomInfo
		{
			get { return this.customInfo; }
			set 
			{
				if (this.customInfo != value)
				{
					this.customInfo = value;
					IsDirty = true;
				}
			}
		}

		public Contact Contact
		{
			get { return this.contact; }
			set 
			{
				if (this.contact != value)
				{
					this.contact = value;
					IsDirty = true;
				}
			}
		}

		public Task Task
		{
			get { return this.task; }
			set 
			{
				if (this.task != value)
				{
					this.task = value;
					IsDirty = true;
				}
			}
		}

		public bool IsInbound
		{
			get { return this.isInbound; }
			set 
			{
				if (this.isInbound != value)
				{
					this.isInbound = value;
					IsDirty = true;
				}
			}
		}

		public string Subject
		{
			get { return this.subject; }
			set 
			{
				// String != compares contents, so assigning an equal string built elsewhere does
				// not mark the entity dirty.
				if (this.subject != value)
				{
					this.subject = value;
					IsDirty = true;
				}
			}
		}

		public AppUser AppUser
		{
			get { return this.appUser; }
			set 
			{
				if (this.appUser != value)
				{
					this.appUser = value;
					IsDirty = true;
				}
			}
		}

		public string Notes
		{
			get { return this.notes; }
			set 
			{
				if (this.notes != value)
				{
					this.notes = value;
					IsDirty = true;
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
					IsDirty = true;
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
					IsDirty = true;
				}
			}
		}

		public byte[] DBRowVersion
		{
			get { return this.dBRowVersion; }
			set 
			{
				// Arrays compare by reference, so assigning a new array with identical bytes still
				// marks the entity dirty.
				if (this.dBRowVersion != value)
				{
					this.dBRowVersion = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Callers change the list itself; adding or removing attachments does not affect IsDirty.
		/// </summary>
		public List<CustomerCommunicationAttachment> CustomerCommunicationAttachments
		{
			get { return this.customerCommunicationAttachments; }
		}

		/// <summary>
		/// Only the getter is overridden, so assignments still go to BaseEntity's setter. IsDirty =
		/// false clears this entity's own flag but cannot clear nested ones.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				bool isDirty = base.IsDirty;
				// A related object set to null counts as clean; the attachment list is not
				// consulted.
				isDirty |= ((this.job != null) && this.job.IsDirty);
				isDirty |= ((this.customer != null) && this.customer.IsDirty);
				isDirty |= ((this.provider != null) && this.provider.IsDirty);
				isDirty |= ((this.communicationType != null) && this.communicationType.IsDirty);
				isDirty |= ((this.customInfo != null) && this.customInfo.IsDirty);
				isDirty |= ((this.contact != null) && this.contact.IsDirty);
				isDirty |= ((this.task != null) && this.task.IsDirty);
				isDirty |= ((this.appUser != null) && this.appUser.IsDirty);
				return isDirty;
			}
		}
	}
}
