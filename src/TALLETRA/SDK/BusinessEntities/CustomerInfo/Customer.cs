/*
 * Holds one customer's data in memory and tracks whether it needs saving. Each setter stores a
 * value and sets IsDirty only when it differs from the current field. The IsDirty override also
 * reports a change when any non-null related object, such as the contact info, a definition, the
 * provider, price level, tax group, payment term or custom info, is itself dirty. Calculated
 * properties build names and the address from ContactInfo and count whole years from BirthDate and
 * FirstVisit. The constructors create empty related objects, call SetDefaults and leave the entity
 * clean.
 */
using System;
using System.Drawing;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;

using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo
{
	public class Customer : BaseEntity
	{
		//
		// Private Attributes
		//
		private int id;
		/// <summary>
		/// Text fields start as empty strings rather than null.
		/// </summary>
		private string code = string.Empty;
		private string name = string.Empty;
		private bool isActive = true;
		private ContactInfo contactInfo;

		private Definition gender;
		private Definition maritalStatus;
		private Definition customerGroup;

		/// <summary>
		/// Unset dates hold DateTime.MinValue; Age and YearsAsCustomer skip their calculation only
		/// when the date equals Sql.NullDate.
		/// </summary>
		private System.DateTime birthDate = System.DateTime.MinValue;
		private string socialSecurityNumber = string.Empty;
		private string driverLicenseNumber = string.Empty;
		private string bestTimeToCall = string.Empty;
		private System.DateTime firstVisit = System.DateTime.MinValue;
		private System.DateTime lastVisit = System.DateTime.MinValue;

		private Provider defaultProvider;
		private string emergencyContactName = string.Empty;
		private string emergencyContactPhone1 = string.Empty;
		private string emergencyContactPhone2 = string.Empty;

		private ItemPriceLevel itemPriceLevel;
		private SalesTaxGroup salesTaxGroup;
		private PaymentTerm defaultPaymentTerm;

		private bool isCreditLimit;
		private decimal creditLimit;

		private string notes = string.Empty;
		private Image picture;

		private CustomInfo customInfo;

		/// <summary>
		/// The creation date defaults to today's date with no time part.
		/// </summary>
		private System.DateTime dateCreated = System.DateTime.Today;
		private System.DateTime lastUpdated = System.DateTime.MinValue;

		/// <summary>
		/// Null for a customer built by the default constructor.
		/// </summary>
		private byte[] dBRowVersion;

		//
		// Calculated Fields
		//
		public string FullName
		{
			get
			{
				// Reads through contactInfo without a null check, so it throws if ContactInfo was
				// set to null; the FirstLast option is passed along with all five name parts.
				return Formatter.FormatName(contactInfo.Salutation, contactInfo.FirstName, contactInfo.MiddleName,
					contactInfo.LastName, contactInfo.NameSuffix, Formatter.FormatNameOptions.FirstLast);
			}
		}

		public string ContactName
		{
			get
			{
				// Uses only the first and last name, with no salutation, middle name or suffix.
				return Formatter.FormatName(contactInfo.FirstName, contactInfo.LastName);
			}
		}

		public string Address
		{
			get
			{
				// Combines street, city, state, postal code and country code from the contact info
				// into one string.
				return Formatter.FormatAddress(contactInfo.Address, contactInfo.City, contactInfo.State, contactInfo.PostalCode,
					contactInfo.CountryCode);
			}
		}

		public int Age
		{
			get
			{
				// Starts at 0, so an unset birth date yields an age of 0.
				int age = 0;

				if (birthDate != Sql.NullDate)
				{
					// we cannot simply subtract birthDate.Year from Today.Year... we need to be more
					// precise than that subtraction. We need to make sure that this year has come to
					// the point in the year that the current current year has come too.
					System.DateTime birth = birthDate;
					System.DateTime today = System.DateTime.Today;

					// The year difference is one too high until the birthday month and day are
					// reached. Example: born on the 15th of June in year Y, today is the 14th of
					// June in Y+24, so 24 - 1 = 23.
					age = today.Year - birth.Year;

					if (today.Month < birth.Month || (today.Month == birth.Month && today.Day < birth.Day))
					{
						age--;
					}
				}

				// Clamps to 0, so a birth date later than today gives 0 instead of a negative age.
				return Math.Max(0, age);
			}
		}

		public int YearsAsCustomer
		{
			get
			{
				// Starts at 0, so an unset first visit gives 0 years.
				int yearsAsCustomer = 0;

				if (firstVisit != Sql.NullDate)
				{
					// we cannot simply subtract firstVisit.Year from Today.Year... we need to be more
					// precise than that subtraction. We need to make sure that this year has come to
					// the point in the year that the current current year has come too.
					System.DateTime first = firstVisit;
					System.DateTime today = System.DateTime.Today;

					// The same anniversary rule as Age: a first visit in March of year Y counts 5
					// years in April of Y+5, but only 4 in February of Y+5.
					yearsAsCustomer = today.Year - first.Year;

					if (today.Month < first.Month || (today.Month == first.Month && today.Day < first.Day))
					{
						yearsAsCustomer--;
					}
				}

				// A first visit dated in the future is clamped to 0 years.
				return Math.Max(0, yearsAsCustomer);
			}
		}


		//
		// Constructors
		//
		public Customer()
		{
			// Every related object is created here, so a new customer's properties are non-null
			// until a caller replaces them.
			id = 0;
			code = string.Empty;
			name = string.Empty;
			isActive = true;
			contactInfo = new ContactInfo();

			gender = new Definition();
			maritalStatus = new Definition();
			customerGroup = new Definition();

			birthDate = System.DateTime.MinValue;
			socialSecurityNumber = string.Empty;
			driverLicenseNumber = string.Empty;
			bestTimeToCall = string.Empty;
			firstVisit = System.DateTime.MinValue;
			lastVisit = System.DateTime.MinValue;

			defaultProvider = new Provider();
			emergencyContactName = string.Empty;
			emergencyContactPhone1 = string.Empty;
			emergencyContactPhone2 = string.Empty;

			itemPriceLevel = new ItemPriceLevel();
			salesTaxGroup = new SalesTaxGroup();
			defaultPaymentTerm = new PaymentTerm();

			isCreditLimit = false;
			creditLimit = 0;

			notes = string.Empty;
			picture = null;

			customInfo = new CustomInfo();

			dateCreated = System.DateTime.Today;
			lastUpdated = System.DateTime.MinValue;

			dBRowVersion = null;

			// Runs after every field has its initial value, and IsDirty is cleared afterwards, so
			// nothing set during construction makes a new customer count as changed.
			this.SetDefaults();
			this.IsDirty = false;
		}

		public Customer(int id)
			:this()
		{
			// Writes the field directly rather than through the ID setter, then clears IsDirty
			// again; the result stands for a customer known only by its key.
			this.id = id;
			this.IsDirty = false;
		}

		/// <summary>
		/// Chains to the default constructor first, so the objects built there are replaced by the
		/// arguments, null ones included; no argument is checked here, and the entity ends clean.
		/// </summary>
		public Customer(int id, string code, string name, bool isActive, ContactInfo contactInfo,
			Definition gender, Definition maritalStatus, Definition customerGroup,
			System.DateTime birthDate, string socialSecurityNumber, string driverLicenseNumber, string bestTimeToCall,
			System.DateTime firstVisit, System.DateTime lastVisit,
			Provider defaultProvider, string emergencyContactName, string emergencyContactPhone1, 
			string emergencyContactPhone2,
			ItemPriceLevel itemPriceLevel, SalesTaxGroup salesTaxGroup, PaymentTerm defaultPaymentTerm,
			bool isCreditLimit, decimal creditLimit, string notes, Image picture,
			CustomInfo customInfo, System.DateTime dateCreated, System.DateTime lastUpdated, byte[] dBRowVersion)
			: this()
		{
			this.id = id;
			this.code = code;
			this.name = name;
			this.isActive = isActive;
			this.contactInfo = contactInfo;

			this.gender = gender;
			this.maritalStatus = maritalStatus;
			this.customerGroup = customerGroup;

			this.birthDate = birthDate;
			this.socialSecurityNumber = socialSecurityNumber;
			this.driverLicenseNumber = driverLicenseNumber;
			this.bestTimeToCall = bestTimeToCall;
			this.firstVisit = firstVisit;
			this.lastVisit = lastVisit;

			this.defaultProvider = defaultProvider;
			this.emergencyContactName = emergencyContactName;
			this.emergencyContactPhone1 = emergencyContactPhone1;
			this.emergencyContactPhone2 = emergencyContactPhone2;

			this.itemPriceLevel = itemPriceLevel;
			this.salesTaxGroup = salesTaxGroup;
			this.defaultPaymentTerm = defaultPaymentTerm;

			this.isCreditLimit = isCreditLimit;
			this.creditLimit = creditLimit;

			this.notes = notes;
			this.picture = picture;

			this.customInfo = customInfo;

			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;

			this.dBRowVersion = dBRowVersion;

			this.IsDirty = false;
		}

		//
		// Public Properties
		//
		public int ID
		{
			get { return this.id; }
			set
			{
				// Every setter here follows this pattern: assigning the current value leaves
				// IsDirty untouched, and only a different value marks the entity dirty.
				if (this.id != value)
				{
					this.id = value;
					this.IsDirty = true;
				}
			}
		}

		public string Code
		{
			get { return this.code; }
			set
			{
				// String != compares content, so assigning equal text from another string instance
				// is not treated as a change.
				if (this.code != value)
				{
					this.code = value;
					this.IsDirty = true;
				}
			}
		}

		public string Name
		{
			get { return this.name; }
			set
			{
				if (this.name != value)
				{
					this.name = value;
					this.IsDirty = true;
				}
			}
		}

		public bool IsActive
		{
			get { return this.isActive; }
			set
			{
				if (this.isActive != value)
				{
					this.isActive = value;
					this.IsDirty = true;
				}
			}
		}

		public ContactInfo ContactInfo
		{
			get { return this.contactInfo; }
			set
			{
				// Replacing the ContactInfo object marks this customer dirty, while edits inside
				// the current ContactInfo surface through the IsDirty override.
				if (this.contactInfo != value)
				{
					this.contactInfo = value;
					this.IsDirty = true;
				}
			}
		}

		public Definition Gender
		{
			get { return this.gender; }
			set
			{
				if (this.gender != value)
				{
					this.gender = value;
					this.IsDirty = true;
				}
			}
		}

		public Definition MaritalStatus
		{
			get { return this.maritalStatus; }
			set
			{
				if (this.maritalStatus != value)
				{
					this.maritalStatus = value;
					this.IsDirty = true;
				}
			}
		}

		public Definition CustomerGroup
		{
			get { return this.customerGroup; }
			set
			{
				if (this.customerGroup != value)
				{
					this.customerGroup = value;
					this.IsDirty = true;
				}
			}
		}

		public System.DateTime BirthDate
		{
			get { return this.birthDate; }
			set
			{
				// DateTime comparison looks only at ticks, so the same moment with a different
				// Kind does not count as a change.
				if (this.birthDate != value)
				{
					this.birthDate = value;
					this.IsDirty = true;
				}
			}
		}

		public string SocialSecurityNumber
		{
			get { return this.socialSecurityNumber; }
			set
			{
				if (this.socialSecurityNumber != value)
				{
					this.socialSecurityNumber = value;
					this.IsDirty = true;
				}
			}
		}

		public string DriverLicenseNumber
		{
			get { return this.driverLicenseNumber; }
			set
			{
				if (this.driverLicenseNumber != value)
				{
					this.driverLicenseNumber = value;
					this.IsDirty = true;
				}
			}
		}

		public string BestTimeToCall
		{
			get { return this.bestTimeToCall; }
			set
			{
				if (this.bestTimeToCall != value)
				{
					this.bestTimeToCall = value;
					this.IsDirty = true;
				}
			}
		}

		public System.DateTime FirstVisit
		{
			get { return this.firstVisit; }
			set
			{
				if (this.firstVisit != value)
				{
					this.firstVisit = value;
					this.IsDirty = true;
				}
			}
		}

		public System.DateTime LastVisit
		{
			get { return this.lastVisit; }
			set
			{
				if (this.lastVisit != value)
				{
					this.lastVisit = value;
					this.IsDirty = true;
				}
			}
		}

		public Provider DefaultProvider
		{
			get { return this.defaultProvider; }
			set
			{
				if (this.defaultProvider != value)
				{
					this.defaultProvider = value;
					this.IsDirty = true;
				}
			}
		}

		public string EmergencyContactName
		{
			get { return this.emergencyContactName; }
			set
			{
				if (this.emergencyContactName != value)
				{
					this.emergencyContactName = value;
					this.IsDirty = true;
				}
			}
		}

		public string EmergencyContactPhone1
		{
			get { return this.emergencyContactPhone1; }
			set
			{
				if (this.emergencyContactPhone1 != value)
				{
					this.emergencyContactPhone1 = value;
					this.IsDirty = true;
				}
			}
		}

		public string EmergencyContactPhone2
		{
			get { return this.emergencyContactPhone2; }
			set
			{
				if (this.emergencyContactPhone2 != value)
				{
					this.emergencyContactPhone2 = value;
					this.IsDirty = true;
				}
			}						
		}

		public ItemPriceLevel ItemPriceLevel
		{
			get { return itemPriceLevel; }
			set
			{
				if (this.itemPriceLevel != value)
				{
					this.itemPriceLevel = value;
					this.IsDirty = true;
				}
			}
		}

		public SalesTaxGroup SalesTaxGroup
		{
			get { return this.salesTaxGroup; }
			set
			{
				if (this.salesTaxGroup != value)
				{
					this.salesTaxGroup = value;
					this.IsDirty = true;
				}
			}
		}

		public PaymentTerm DefaultPaymentTerm
		{
			get { return this.defaultPaymentTerm; }
			set
			{
				if (this.defaultPaymentTerm != value)
				{
					this.defaultPaymentTerm = value;
					this.IsDirty = true;
				}
			}
		}

		public bool IsCreditLimit
		{
			get { return this.isCreditLimit; }
			set
			{
				if (this.isCreditLimit != value)
				{
					this.isCreditLimit = value;
					this.IsDirty = true;
				}
			}
		}

		public decimal CreditLimit
		{
			get { return this.creditLimit; }
			set
			{
				// Decimal comparison is by value, so changing 1.0 to 1.00 does not mark the entity
				// dirty.
				if (this.creditLimit != value)
				{
					this.creditLimit = value;
					this.IsDirty = true;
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
					this.IsDirty = true;
				}
			}
		}

		public System.Drawing.Image Picture
		{
			get { return this.picture; }
			set
			{
				// Image has no value equality, so assigning a different Image object with the same
				// pixels still marks the entity dirty.
				if (this.picture != value)
				{
					this.picture = value;
					this.IsDirty = true;
				}
			}
		}

		public CustomInfo CustomInfo
		{
			get { return this.customInfo; }
			set
			{
				if (customInfo != value)
				{
					customInfo = value;
					this.IsDirty = true;
				}
			}
		}

		public System.DateTime DateCreated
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

		public System.DateTime LastUpdated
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

		public byte[] DBRowVersion
		{
			get { return this.dBRowVersion; }
			set
			{
				// Arrays compare by reference, so assigning a new array holding the same bytes
				// still counts as a change.
				if (this.dBRowVersion != value)
				{
					this.dBRowVersion = value;
					this.IsDirty = true;
				}
			}
		}

		public override bool IsDirty
		{
			get
			{
				// Assignments such as IsDirty = false reset only this base flag, so the getter can
				// still return true while a related object is dirty.
				bool isDirty = base.IsDirty;

				// Null checks are needed because the full constructor and the setters accept null
				// for related objects. Example: a clean customer whose contact info then changes
				// reports true here while base.IsDirty stays false.
				if (contactInfo != null)
					isDirty |= contactInfo.IsDirty;

				if (gender != null)
					isDirty |= gender.IsDirty;

				if (maritalStatus != null)
					isDirty |= maritalStatus.IsDirty;

				if (customerGroup != null)
					isDirty |= customerGroup.IsDirty;

				if (defaultProvider != null)
					isDirty |= defaultProvider.IsDirty;

				if (itemPriceLevel != null)
					isDirty |= itemPriceLevel.IsDirty;

				if (salesTaxGroup != null)
					isDirty |= salesTaxGroup.IsDirty;

				if (defaultPaymentTerm != null)
					isDirty |= defaultPaymentTerm.IsDirty;

				if (customInfo != null)
					isDirty |= customInfo.IsDirty;

				return isDirty;
			}
		}
	} // Customer
} // namespace
