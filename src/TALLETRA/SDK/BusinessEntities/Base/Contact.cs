/*
 * Holds one contact's fields in memory and tracks whether anything has changed since it was built
 * or loaded. Each property setter raises the inherited IsDirty flag only when the new value
 * differs from the stored one. The constructors write fields directly and then clear the flag. The
 * IsDirty getter also folds in the state of the three owned child objects, so editing a child
 * marks the contact as changed.
 */
using System;
using TORSATRA.Framework;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
    public class Contact : BaseEntity
    {	
		private int id;
		private Definition contactType;
		private ContactInfo contactInfo;
		private CustomInfo customInfo;
		private bool isActive = true;
		private string name = string.Empty;
		private string notes = string.Empty;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
        private byte[] dBRowVersion;
		
        public Contact()
        {
			id = 0;
			isActive = true;
			name = string.Empty;
			contactType = new Definition();
			contactInfo = new ContactInfo();
			customInfo = new CustomInfo();
			notes = string.Empty;
			dateCreated = DateTime.Today;
			lastUpdated = DateTime.MinValue;
            dBRowVersion = null;
			// SetDefaults runs once every field has its starting value, and the flag is cleared
			// afterwards so whatever it assigns does not leave the contact's own flag raised.
			SetDefaults();
			IsDirty = false;
        }
		/// <summary>
		/// Chaining to the parameterless constructor creates the children and defaults first; the
		/// id is then written straight to the field, which skips the setter and its dirty marking.
		/// </summary>
		public Contact(int id) : this()
		{
			this.id = id;
			IsDirty = false;
		}
		/// <summary>
		/// The supplied objects are stored as given, so a null child stays null and is simply
		/// skipped by the IsDirty getter.
		/// </summary>
		public Contact(int id, 
						bool isActive, 
						string name, 
						Definition contactType, 
						ContactInfo contactInfo, 
						CustomInfo customInfo, 
						string notes, 
						DateTime dateCreated, 
						DateTime lastUpdated,
                        byte[] dBRowVersion) : this()
		{
			this.id = id;
			this.isActive = isActive;
			this.name = name;
			this.contactType = contactType;
			this.contactInfo = contactInfo;
			this.customInfo = customInfo;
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

		public string Name
		{
			get { return name; }
			set 
			{ 
				if (name != value)
				{
					name = value;
					IsDirty = true;
				}
			}			
		}

		public Definition ContactType
		{
			get { return contactType; }
			set							
			{
				if (contactType != value)
				{
					contactType = value;
					IsDirty = true;
				}
			}									
		}

		public ContactInfo ContactInfo
		{
			get { return contactInfo; }
			set							
			{
				if (contactInfo != value)
				{
					contactInfo = value;
					IsDirty = true;
				}
			}									
		}

		public CustomInfo CustomInfo
		{
			get { return customInfo; }
			set							
			{
				if (customInfo != value)
				{
					customInfo = value;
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
		        // still marks the contact dirty.
		        if (dBRowVersion != value)
		        {
                    dBRowVersion = value;
                    IsDirty = true;
		        }
	        }
        }

		/// <summary>
		/// Only the getter is overridden, so assignments such as IsDirty = false go to the base
		/// setter. The result is true when the base flag is set or any non-null child is dirty:
		/// base false with a dirty ContactInfo gives true.
		/// </summary>
		public override bool IsDirty
		{	
			get 
			{ 
				bool isDirty = base.IsDirty;
				isDirty |= (contactType != null && contactType.IsDirty);
				isDirty |= (contactInfo != null && contactInfo.IsDirty);
				isDirty |= (customInfo != null && customInfo.IsDirty);
								
				return isDirty;
			}
		}	
	}
}
