/*
 * Holds one customer alert in memory, with its start, end and skip dates, description, notes and
 * whether it shows in appointments, together with change tracking. Each setter raises the
 * inherited IsDirty flag only when the value really changes. The constructors write fields
 * directly and clear the flag. The IsDirty getter also reports true when the referenced Customer
 * is dirty.
 */
using System;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo
{
    public class Alert : BaseEntity
    {	
		private int id;
		private Customer customer;
		private DateTime startDate = DateTime.MinValue;
		private DateTime endDate = DateTime.MinValue;
		private DateTime skipDate = DateTime.MinValue;
		private string description = string.Empty;
		private bool displayInAppointment = true;
		private bool isActive = true;
		private string notes = string.Empty;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
        private byte[] dBRowVersion;
		
        public Alert()
        {
			id = 0;
			// The parameterless constructor always leaves a Customer in place; the full
			// constructor replaces it with whatever is passed, including null.
			customer = new Customer();
			startDate = DateTime.MinValue;
			endDate = DateTime.MinValue;
			skipDate = DateTime.MinValue;
			description = string.Empty;
			displayInAppointment = true;
			isActive = true;
			notes = string.Empty;
			dateCreated = DateTime.Today;
			lastUpdated = DateTime.MinValue;
            dBRowVersion = null;
			// SetDefaults runs once every field has its starting value, and the flag is cleared
			// afterwards so whatever it assigns does not leave the alert's own flag raised.
			SetDefaults();
			IsDirty = false;
        }
		/// <summary>
		/// Chaining to the parameterless constructor runs the defaults first; the id is then
		/// written straight to the field, which skips the setter and its dirty marking.
		/// </summary>
		public Alert(int id) : this()
		{
			this.id = id;
			IsDirty = false;
		}
		public Alert(int id, 
						Customer customer, 
						DateTime startDate, 
						DateTime endDate, 
						DateTime skipDate, 
						string description, 
						bool displayInAppointment, 
						bool isActive, 
						string notes, 
						DateTime dateCreated, 
						DateTime lastUpdated,
                        byte[] dBRowVersion) : this()
		{
			this.id = id;
			this.customer = customer;
			this.startDate = startDate;
			this.endDate = endDate;
			this.skipDate = skipDate;
			this.description = description;
			this.displayInAppointment = displayInAppointment;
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
				if (id != value)
				{
					id = value;
					IsDirty = true;
				}
			}			
		}

		public Customer Customer
		{
			get { return customer; }
			set							
			{
				// Uses the != operator of Customer, so unless that type overloads it, only
				// assigning a different instance counts as a change.
				if (customer != value)
				{
					customer = value;
					IsDirty = true;
				}
			}									
		}

		public DateTime StartDate
		{
			get { return startDate; }
			set 
			{ 
				if (startDate != value)
				{
					startDate = value;
					IsDirty = true;
				}
			}			
		}

		public DateTime EndDate
		{
			get { return endDate; }
			set 
			{ 
				if (endDate != value)
				{
					endDate = value;
					IsDirty = true;
				}
			}			
		}

		public DateTime SkipDate
		{
			get { return skipDate; }
			set 
			{ 
				if (skipDate != value)
				{
					skipDate = value;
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

		public bool DisplayInAppointment
		{
			get { return displayInAppointment; }
			set 
			{ 
				if (displayInAppointment != value)
				{
					displayInAppointment = value;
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
		        // Arrays compare by reference here, so assigning a new array with identical bytes
		        // still marks the alert dirty.
		        if (dBRowVersion != value)
		        {
                    dBRowVersion = value;
                    IsDirty = true;
		        }
	        }
        }

		/// <summary>
		/// Only the getter is overridden, so IsDirty = false goes to the base setter. A null
		/// customer counts as clean, while a dirty customer makes the alert report true even when
		/// none of its own fields changed.
		/// </summary>
		public override bool IsDirty
		{	
			get 
			{ 
				bool isDirty = base.IsDirty;
				isDirty |= (customer != null && customer.IsDirty);
								
				return isDirty;
			}
		}	
	}
}
