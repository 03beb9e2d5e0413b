/*
 * Represents one attendee slot of an appointment template: an OrdinalValue within the template
 * named by AppointmentTemplateID, linked to a Customer and a Contact, with creation and update
 * times and a database row version. Edits are tracked through the inherited dirty flag, which a
 * setter raises only on an actual change. The IsDirty override also reports edits inside the
 * linked customer or contact. Constructors assign fields directly and clear the flag last, so a
 * newly built object starts clean.
 */
using System;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
	public class AppointmentTemplateAttendee : BaseEntity
	{
		#region Fields

		private int id;
		private int appointmentTemplateID;
		private int ordinalValue;
		private TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo.Customer customer;
		private TORSATRA.TALLETRA.SDK.BusinessEntities.Base.Contact contact;
		private byte[] dBRowVersion;
		private DateTime dateCreated = System.DateTime.Today;
		private DateTime lastUpdated = System.DateTime.MinValue;

		#endregion // Fields

		#region Default and constructors

		/// <summary>
		/// Creates empty Customer and Contact objects so both references are non-null from the
		/// start. All IDs and the ordinal start at 0.
		/// </summary>
		public AppointmentTemplateAttendee()
		{
			this.id = 0;
			this.appointmentTemplateID = 0;
			this.ordinalValue = 0;
			this.customer = new Customer();
			this.contact = new Contact();
			this.dateCreated = System.DateTime.Today;
			this.lastUpdated = System.DateTime.MinValue;			
			this.dBRowVersion = null;
			this.SetDefaults();
			this.IsDirty = false;	// important: only set to true after property assignment
		}

		/// <summary>
		/// Chains to the default constructor, so Customer and Contact are still the fresh empty
		/// objects. Only the key is set.
		/// </summary>
		public AppointmentTemplateAttendee(int id) : this()
		{
			this.id = id;
			this.IsDirty = false;	// important: only set to true after property assignment
		}
	
		/// <summary>
		/// Keeps the given customer and contact references as passed. If either is null, the
		/// IsDirty override skips it rather than failing.
		/// </summary>
		public AppointmentTemplateAttendee(int id, int appointmentTemplateID, int ordinalValue, TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo.Customer customer, TORSATRA.TALLETRA.SDK.BusinessEntities.Base.Contact contact, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this()
		{
			this.id = id;
			this.appointmentTemplateID = appointmentTemplateID;
			this.ordinalValue = ordinalValue;			
			this.customer = customer;
			this.contact = contact;			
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
		
		public int AppointmentTemplateID
		{
			get { return this.appointmentTemplateID; }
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
		/// Stored as given. Nothing here checks its range or keeps it unique within a template.
		/// </summary>
		public int OrdinalValue
		{
			get { return this.ordinalValue; }
			set 
			{
				if (this.ordinalValue != value)
				{
					this.ordinalValue = value;
					this.IsDirty = true;
				}
			}
		}
		
		public TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo.Customer Customer
		{
			get { return this.customer; }
			set 
			{
				if (this.customer != value)
				{
					this.customer = value;
					this.IsDirty = true;
				}
			}
		}
		public TORSATRA.TALLETRA.SDK.BusinessEntities.Base.Contact Contact
		{
			get { return this.contact; }
			set 
			{
				if (this.contact != value)
				{
					this.contact = value;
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
		/// Arrays compare by reference, so an equal copy of the row version still raises the dirty
		/// flag.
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
		/// Example: with the attendee's own fields untouched, an edit to Contact alone makes this
		/// return true. A null Customer or Contact counts as clean.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				bool b = base.IsDirty;
				b = b || ((this.customer != null) && (this.customer.IsDirty));
				b = b || ((this.contact != null) && (this.contact.IsDirty));
				return b;
			}
		}

		#endregion
	}
}
