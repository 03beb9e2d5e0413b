/*
 * Holds a business's name, contact, tax and default finance-charge values as an entity that tracks
 * its own changes. Each property setter compares the new value with the stored one and sets the
 * base IsDirty flag only when they differ. The constructors clear that flag after assigning, so a
 * freshly built object starts clean. The IsDirty override also reports changes inside the
 * ContactInfo and FinanceChargeCalculationMethod objects, while the contents of the read-only
 * WorkSchedules list are not part of that check.
 */
using System;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	public class BusinessInformation : BaseEntity
	{
		#region Fields
		private int id;
		private string name = string.Empty;
		private ContactInfo contactInfo;
		private string federalTaxIDNumber = string.Empty;
		private string bankDepositNumber = string.Empty;
		private double defaultAnnualInterestRate;
		private decimal defaultMinimumFinanceCharge;
		private int defaultGraceDays;
		private Definition financeChargeCalculationMethod;
		private string vATRegistrationNumber = string.Empty;
		private string vATDetailInformation = string.Empty;
		private bool isVAT;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion;
		private System.Collections.Generic.List<WorkSchedule> workSchedules;
		#endregion Fields

		#region Constructors
		/// <summary>
		/// Gives every reference field a starting object or empty string, except dBRowVersion,
		/// which stays null. It then calls SetDefaults before clearing the dirty flag, so anything
		/// SetDefaults assigns does not count as a change.
		/// </summary>
		public BusinessInformation()
			: base()
		{
			this.id = 0;
			this.name = String.Empty;
			this.contactInfo = new ContactInfo();
			this.federalTaxIDNumber = String.Empty;
			this.bankDepositNumber = String.Empty;
			this.defaultAnnualInterestRate = 0;
			this.defaultMinimumFinanceCharge = 0;
			this.defaultGraceDays = 0;
			this.financeChargeCalculationMethod = new Definition();
			this.vATRegistrationNumber = String.Empty;
			this.vATDetailInformation = String.Empty;
			this.isVAT = false;
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
			this.dBRowVersion = null;
			this.workSchedules = new System.Collections.Generic.List<WorkSchedule>();
			SetDefaults();
			base.IsDirty = false;
		}
		
		/// <summary>
		/// Assigns the id field directly rather than through ID and clears IsDirty again, so the
		/// result is clean and carries the given ID.
		/// </summary>
		public BusinessInformation(int id)
			: this()
		{
			this.id = id;
			base.IsDirty = false;
		}
		
		/// <summary>
		/// Chains to the parameterless constructor first, so workSchedules is created and
		/// SetDefaults runs before these arguments are stored, and the arguments take precedence
		/// over anything it set on the same fields. A null contactInfo or
		/// financeChargeCalculationMethod is stored as given, and the IsDirty override tolerates
		/// it.
		/// </summary>
		public BusinessInformation(int id, string name, ContactInfo contactInfo, string federalTaxIDNumber, string bankDepositNumber, double defaultAnnualInterestRate, decimal defaultMinimumFinanceCharge, int defaultGraceDays, Definition financeChargeCalculationMethod, string vATRegistrationNumber, string vATDetailInformation, bool isVAT, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion)
			: this()
		{
			this.id = id;
			this.name = name;
			this.contactInfo = contactInfo;
			this.federalTaxIDNumber = federalTaxIDNumber;
			this.bankDepositNumber = bankDepositNumber;
			this.defaultAnnualInterestRate = defaultAnnualInterestRate;
			this.defaultMinimumFinanceCharge = defaultMinimumFinanceCharge;
			this.defaultGraceDays = defaultGraceDays;
			this.financeChargeCalculationMethod = financeChargeCalculationMethod;
			this.vATRegistrationNumber = vATRegistrationNumber;
			this.vATDetailInformation = vATDetailInformation;
			this.isVAT = isVAT;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			base.IsDirty = false;
		}
		#endregion Constructors

		#region Properties
		public int ID
		{
			get
			{
				return id;
			}
			set
			{
				// Setting the same value leaves IsDirty untouched. Any different value, including
				// 0 over a nonzero ID, marks the entity dirty. The other setters follow the same
				// compare-then-mark pattern.
				if (id != value)
				{
					id = value;
					base.IsDirty = true;
				}
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				if (name != value)
				{
					name = value;
					base.IsDirty = true;
				}
			}
		}

		public ContactInfo ContactInfo
		{
			get
			{
				return contactInfo;
			}
			set
			{
				// For reference-typed properties the comparison uses the type's != operator, so
				// assigning a different object with equal content still marks the entity dirty
				// unless that type overloads the operator.
				if (contactInfo != value)
				{
					contactInfo = value;
					base.IsDirty = true;
				}
			}
		}

		public string FederalTaxIDNumber
		{
			get
			{
				return federalTaxIDNumber;
			}
			set
			{
				if (federalTaxIDNumber != value)
				{
					federalTaxIDNumber = value;
					base.IsDirty = true;
				}
			}
		}

		public string BankDepositNumber
		{
			get
			{
				return bankDepositNumber;
			}
			set
			{
				if (bankDepositNumber != value)
				{
					bankDepositNumber = value;
					base.IsDirty = true;
				}
			}
		}

		public double DefaultAnnualInterestRate
		{
			get
			{
				return defaultAnnualInterestRate;
			}
			set
			{
				// NaN never equals itself under double comparison, so assigning NaN marks the
				// entity dirty every time, even when the stored rate is already NaN.
				if (defaultAnnualInterestRate != value)
				{
					defaultAnnualInterestRate = value;
					base.IsDirty = true;
				}
			}
		}

		public decimal DefaultMinimumFinanceCharge
		{
			get
			{
				return defaultMinimumFinanceCharge;
			}
			set
			{
				if (defaultMinimumFinanceCharge != value)
				{
					defaultMinimumFinanceCharge = value;
					base.IsDirty = true;
				}
			}
		}

		public int DefaultGraceDays
		{
			get
			{
				return defaultGraceDays;
			}
			set
			{
				if (defaultGraceDays != value)
				{
					defaultGraceDays = value;
					base.IsDirty = true;
				}
			}
		}

		public Definition FinanceChargeCalculationMethod
		{
			get
			{
				return financeChargeCalculationMethod;
			}
			set
			{
				if (financeChargeCalculationMethod != value)
				{
					financeChargeCalculationMethod = value;
					base.IsDirty = true;
				}
			}
		}

		public string VATRegistrationNumber
		{
			get
			{
				return vATRegistrationNumber;
			}
			set
			{
				if (vATRegistrationNumber != value)
				{
					vATRegistrationNumber = value;
					base.IsDirty = true;
				}
			}
		}

		public string VATDetailInformation
		{
			get
			{
				return vATDetailInformation;
			}
			set
			{
				if (vATDetailInformation != value)
				{
					vATDetailInformation = value;
					base.IsDirty = true;
				}
			}
		}

		public bool IsVAT
		{
			get
			{
				return isVAT;
			}
			set
			{
				if (isVAT != value)
				{
					isVAT = value;
					base.IsDirty = true;
				}
			}
		}

		public DateTime DateCreated
		{
			get
			{
				return dateCreated;
			}
			set
			{
				if (dateCreated != value)
				{
					dateCreated = value;
					base.IsDirty = true;
				}
			}
		}

		public DateTime LastUpdated
		{
			get
			{
				return lastUpdated;
			}
			set
			{
				if (lastUpdated != value)
				{
					lastUpdated = value;
					base.IsDirty = true;
				}
			}
		}

		public byte[] DBRowVersion
		{
			get
			{
				return dBRowVersion;
			}
			set
			{
				// Arrays compare by reference here, so a new array holding the same bytes as the
				// stored one still counts as a change.
				if (dBRowVersion != value)
				{
					dBRowVersion = value;
					base.IsDirty = true;
				}
			}
		}

		public System.Collections.Generic.List<WorkSchedule> WorkSchedules
		{
			// There is no setter, so callers add or remove schedules on this one list, and such
			// edits do not affect IsDirty.
			get { 
				return this.workSchedules;
			}
		}

		public override bool IsDirty
		{
			get
			{
				// Dirty if the entity's own flag is set or either nested object reports changes,
				// with a null nested object counting as clean. For example, if ContactInfo.IsDirty
				// is true while base.IsDirty is false, this still returns true.
				bool isDirty = base.IsDirty;
				isDirty |= (ContactInfo != null && ContactInfo.IsDirty);
				isDirty |= (FinanceChargeCalculationMethod != null && FinanceChargeCalculationMethod.IsDirty);
				return isDirty;
			}
		}
		#endregion Properties
	}
}
