/*
 * Holds one contact's name, address, phone, email and do-not-contact preferences in an entity that
 * tracks whether it has changed since it was built or loaded. Every property setter compares the
 * new value with the stored one and sets IsDirty only when they differ, so assigning an equal
 * value leaves the entity clean. Constructors reset all fields first, then overwrite the values
 * they are given, and clear IsDirty last, so a newly built object starts clean. The IsDirty getter
 * also folds in the dirty state of the attached communication-type Definition, so a change made
 * inside that child object shows up on this entity.
 */
#region USING DIRECTIVES

using System;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;

using TORSATRA.TALLETRA.SDK.Schema;

#endregion

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
	/// <summary>
	///	This class represents a ContactInfo.
	/// </summary>
	public class ContactInfo : BaseEntity
	{
		#region FIELDS

		/// <summary>
		/// Zero until an ID is assigned; the persistence classes shown here treat an ID of 0 as a
		/// record that is not yet stored.
		/// </summary>
		private Int32 id;
		private Boolean doNotFax;
		private Boolean doNotPhone;
		private Boolean doNotEmail;
		private Boolean doNotBulkEmail;
		private Boolean doNotPostalMail;
		private Boolean doNotBulkPostalMail;
		/// <summary>
		/// Starts as a new Definition rather than null, so the IsDirty getter and callers can reach
		/// it without a null check unless a caller sets it to null.
		/// </summary>
		private Definition communicationType;
		/// <summary>
		/// Null until set, and compared by reference in its setter rather than byte by byte.
		/// </summary>
		private Byte[] dBRowVersion;
		private string lastName = string.Empty;
		private string firstName = string.Empty;
		private string middleName = string.Empty;
		private string salutation = string.Empty;
		private string nameSuffix = string.Empty;
		private string businessName = string.Empty;
		private string address = string.Empty;
		private string city = string.Empty;
		private string state = string.Empty;
		private string postalCode = string.Empty;
		private string countryCode = string.Empty;
		private string mailingAddress = string.Empty;
		private string homePhone = string.Empty;
		private string workPhone = string.Empty;
		private string mobilePhone = string.Empty;
		private string otherPhone = string.Empty;
		private string fax = string.Empty;
		private string emailAddress = string.Empty;
		/// <summary>
		/// DateTime.Today is the local date at midnight when the object is built, not the full
		/// current time.
		/// </summary>
		private DateTime dateCreated = DateTime.Today;
		/// <summary>
		/// Stays at MinValue until a value is assigned.
		/// </summary>
		private DateTime lastUpdated = DateTime.MinValue;

		#endregion

        #region CONSTRUCTORS

		/// <summary>
		/// Resets every field to its default, lets SetDefaults adjust them, then clears IsDirty;
		/// these assignments run after the field initializers and repeat the same values.
		/// </summary>
		public ContactInfo()
		{
			id = 0;
			lastName = string.Empty;
			firstName = string.Empty;
			middleName = string.Empty;
			salutation = string.Empty;
			nameSuffix = string.Empty;
			businessName = string.Empty;
			address = string.Empty;
			city = string.Empty;
			state = string.Empty;
			postalCode = string.Empty;
			countryCode = string.Empty;
			mailingAddress = string.Empty;
			homePhone = string.Empty;
			workPhone = string.Empty;
			mobilePhone = string.Empty;
			otherPhone = string.Empty;
			fax = string.Empty;
			emailAddress = string.Empty;
			doNotFax = false;
			doNotPhone = false;
			doNotEmail = false;
			doNotBulkEmail = false;
			doNotPostalMail = false;
			doNotBulkPostalMail = false;
            communicationType = new Definition();
            dateCreated = DateTime.Today;
            lastUpdated = DateTime.MinValue;
            dBRowVersion = null;

            // Runs after the resets so that any value it sets is kept; the next line discards any
            // change flag it raised.
            SetDefaults();
		    // Goes through BaseEntity's setter, because the override below replaces only the
		    // getter; the Definition's own flag is not touched, so reading IsDirty can still
		    // return true.
		    IsDirty = false;
		}

        /// <summary>
		/// Overload Constructor to create a ContactInfo with an ID
		/// </summary>
		public ContactInfo(Int32 id):this()
		{
			// Assigns the field rather than the ID property, so no dirty flag is raised; the next
			// line clears the flag anyway.
			this.id = id;
            IsDirty = false;
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so the new Definition it creates is then
		/// replaced by the communicationType argument. Every value, including a null string or a
		/// null Definition, is stored as given without checks.
		/// </summary>
		public ContactInfo(Int32 id, 
			string lastName, 
			string firstName, 
			string middleName, 
			string salutation, 
			string nameSuffix, 
			string businessName, 
			string address, 
			string city, 
			string state, 
			string postalCode, 
			string countryCode, 
			string mailingAddress, 
			string homePhone, 
			string workPhone, 
			string mobilePhone, 
			string otherPhone, 
			string fax, 
			string emailAddress, 
			Boolean doNotFax, 
			Boolean doNotPhone, 
			Boolean doNotEmail, 
			Boolean doNotBulkEmail, 
			Boolean doNotPostalMail, 
			Boolean doNotBulkPostalMail, 
			Definition communicationType, 
			DateTime dateCreated, 
			DateTime lastUpdated, 
			Byte[] dBRowVersion):this()
		{
			this.id = id;
			this.lastName = lastName;
			this.firstName = firstName;
			this.middleName = middleName;
			this.salutation = salutation;
			this.nameSuffix = nameSuffix;
			this.businessName = businessName;
			this.address = address;
			this.city = city;
			this.state = state;
			this.postalCode = postalCode;
			this.countryCode = countryCode;
			this.mailingAddress = mailingAddress;
			this.homePhone = homePhone;
			this.workPhone = workPhone;
			this.mobilePhone = mobilePhone;
			this.otherPhone = otherPhone;
			this.fax = fax;
			this.emailAddress = emailAddress;
			this.doNotFax = doNotFax;
			this.doNotPhone = doNotPhone;
			this.doNotEmail = doNotEmail;
			this.doNotBulkEmail = doNotBulkEmail;
			this.doNotPostalMail = doNotPostalMail;
			this.doNotBulkPostalMail = doNotBulkPostalMail;
			this.communicationType = communicationType;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			// Cleared last so that the direct field assignments above and anything SetDefaults
			// flagged still leave the object clean.
			IsDirty = false;
		}

        
        #endregion

        #region ACCESSORS

			///	<summary>
			///	Unique identifer  
			///	</summary>	
		public Int32 ID
		{
			get { return id; }
			set
			{
				// Like every setter in this class, raises IsDirty only on a real change: setting
				// ID from 5 to 5 leaves it clean, while setting it from 5 to 6 marks it dirty.
				if (id != value)
				{
					id = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Last name  
			///	</summary>	
		public string LastName
		{
			get { return lastName; }
			set
			{
				// String comparison is by value, so assigning an equal but separate string
				// instance does not mark the entity dirty.
				if (lastName != value)
				{
					lastName = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	First name  
			///	</summary>	
		public string FirstName
		{
			get { return firstName; }
			set
			{
				if (firstName != value)
				{
					firstName = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Middle initial  
			///	</summary>	
		public string MiddleName
		{
			get { return middleName; }
			set
			{
				if (middleName != value)
				{
					middleName = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Honorable salutation  
			///	</summary>	
		public string Salutation
		{
			get { return salutation; }
			set
			{
				if (salutation != value)
				{
					salutation = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Name suffix  
			///	</summary>	
		public string NameSuffix
		{
			get { return nameSuffix; }
			set
			{
				if (nameSuffix != value)
				{
					nameSuffix = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Provider business name  
			///	</summary>	
		public string BusinessName
		{
			get { return businessName; }
			set
			{
				if (businessName != value)
				{
					businessName = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Address  
			///	</summary>	
		public string Address
		{
			get { return address; }
			set
			{
				if (address != value)
				{
					address = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	City  
			///	</summary>	
		public string City
		{
			get { return city; }
			set
			{
				if (city != value)
				{
					city = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	State  
			///	</summary>	
		public string State
		{
			get { return state; }
			set
			{
				if (state != value)
				{
					state = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Postal code  
			///	</summary>	
		public string PostalCode
		{
			get { return postalCode; }
			set
			{
				if (postalCode != value)
				{
					postalCode = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Country code  
			///	</summary>	
		public string CountryCode
		{
			get { return countryCode; }
			set
			{
				if (countryCode != value)
				{
					countryCode = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Mailing address  
			///	</summary>	
		public string MailingAddress
		{
			get { return mailingAddress; }
			set
			{
				if (mailingAddress != value)
				{
					mailingAddress = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Home phone number  
			///	</summary>	
		public string HomePhone
		{
			get { return homePhone; }
			set
			{
				if (homePhone != value)
				{
					homePhone = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Work phone number  
			///	</summary>	
		public string WorkPhone
		{
			get { return workPhone; }
			set
			{
				if (workPhone != value)
				{
					workPhone = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Mobile phone number  
			///	</summary>	
		public string MobilePhone
		{
			get { return mobilePhone; }
			set
			{
				if (mobilePhone != value)
				{
					mobilePhone = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Other phone number  
			///	</summary>	
		public string OtherPhone
		{
			get { return otherPhone; }
			set
			{
				if (otherPhone != value)
				{
					otherPhone = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Fax number  
			///	</summary>	
		public string Fax
		{
			get { return fax; }
			set
			{
				if (fax != value)
				{
					fax = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Email address  
			///	</summary>	
		public string EmailAddress
		{
			get { return emailAddress; }
			set
			{
				if (emailAddress != value)
				{
					emailAddress = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Do not fax flag  
			///	</summary>	
		public Boolean DoNotFax
		{
			get { return doNotFax; }
			set
			{
				if (doNotFax != value)
				{
					doNotFax = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Do not phone flag  
			///	</summary>	
		public Boolean DoNotPhone
		{
			get { return doNotPhone; }
			set
			{
				if (doNotPhone != value)
				{
					doNotPhone = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Do not email flag  
			///	</summary>	
		public Boolean DoNotEmail
		{
			get { return doNotEmail; }
			set
			{
				if (doNotEmail != value)
				{
					doNotEmail = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Do not bulk email flag  
			///	</summary>	
		public Boolean DoNotBulkEmail
		{
			get { return doNotBulkEmail; }
			set
			{
				if (doNotBulkEmail != value)
				{
					doNotBulkEmail = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Do not postal mail flag  
			///	</summary>	
		public Boolean DoNotPostalMail
		{
			get { return doNotPostalMail; }
			set
			{
				if (doNotPostalMail != value)
				{
					doNotPostalMail = value;
					IsDirty = true;
				}					
			}
		}

			///	<summary>
			///	Do not bulk postal mail flag  
			///	</summary>	
		public Boolean DoNotBulkPostalMail
		{
			get { return doNotBulkPostalMail; }
			set
			{
				if (doNotBulkPostalMail != value)
				{
					doNotBulkPostalMail = value;
					IsDirty = true;
				}					
			}
		}

		///	<summary>
		///	Communication type  
		///	</summary>	
		public Definition CommunicationType
		{
			get { return communicationType; }
			set
			{
                // Compared by reference, so a different Definition instance with the same contents
                // still marks the entity dirty. Edits made inside the current instance are picked
                // up by the IsDirty getter instead.
                if (!ReferenceEquals(communicationType, value))
				{
					communicationType = value;
					IsDirty = true;
				}					
			}
		}

		///	<summary>
		///	Date Created  
		///	</summary>	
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

		///	<summary>
		///	Last Updated  
		///	</summary>	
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

		///	<summary>
		///	Row's version number in the database  
		///	</summary>	
		public Byte[] DBRowVersion
		{
			get { return dBRowVersion; }
			set
			{
				// Arrays compare by reference here, so assigning a new array with identical bytes
				// still sets IsDirty.
				if (dBRowVersion != value)
				{
					dBRowVersion = value;
					IsDirty = true;
				}					
			}
		}
		
		#endregion
		
		#region CHANGE MANAGEMENT

        /// <summary>
        /// Only the getter is overridden; writes go to BaseEntity's setter and change only this
        /// entity's own flag.
        /// </summary>
        public override bool IsDirty
        {
            get 
            {
                bool dirty = base.IsDirty;

		        // A null communication type contributes nothing. Otherwise its flag is ORed in:
		        // for example, an own flag of false with a dirty Definition gives true.
		        if (communicationType != null)
		        {
                    dirty |= communicationType.IsDirty;
			    }

                return dirty;
            }
        }

		#endregion
	}
}
