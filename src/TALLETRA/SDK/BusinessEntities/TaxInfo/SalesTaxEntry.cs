namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo
{
	using System;

	using Base;

	/// <summary>
	/// Dated tax rate for a sales tax, with change tracking through IsDirty.
	/// </summary>
	public class SalesTaxEntry : BaseEntity
	{
		private int id;
		private int salesTaxID;
		private double taxRate;
		/// <summary>
		/// These initializers are repeated in the constructor below, which assigns the same values
		/// again.
		/// </summary>
		private DateTime effectiveDate = DateTime.Today;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion;

		public SalesTaxEntry() : base()
		{
			//default constructor
			this.id = 0;
			this.salesTaxID = 0;
			this.taxRate = 0;
			this.effectiveDate = DateTime.Today;
			this.dateCreated = DateTime.Today;
			// MinValue stands for "no value" in the nullable LastUpdated column.
			this.lastUpdated = DateTime.MinValue; //nullable
			this.dBRowVersion = null;

			//set the defaults
			this.SetDefaults();

			//make sure we're clean
			this.IsDirty = false;
		}

		/// <summary>
		///Construct an object with the supplied id for power programmers
		/// </summary>
		/// <param name="id"></param>
		public SalesTaxEntry(int id)
			: this()
		{
			// Setting the field directly bypasses the property, and the flag is cleared again
			// anyway.
			this.id = id;

			this.IsDirty = false;
		}

		/// <summary>
		///Construct an object from the database supplied fields
		/// </summary>
		/// <param name="id"></param>
		/// <param name="salesTaxID"></param>
		/// <param name="taxRate"></param>
		/// <param name="effectiveDate"></param>
		/// <param name="dateCreated"></param>
		/// <param name="lastUpdated"></param>
		/// <param name="dBRowVersion"></param>
		public SalesTaxEntry(int id, int salesTaxID, double taxRate, DateTime effectiveDate, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion)
			: this()
		{
			this.id = id;
			this.salesTaxID = salesTaxID;
			this.taxRate = taxRate;
			this.effectiveDate = effectiveDate;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated; //nullable
			this.dBRowVersion = dBRowVersion;

			this.IsDirty = false;
		}

		public int ID
		{
            get { return this.id; }
			// Setters mark the entity dirty only when the value actually changes.
			set
			{
				if (this.id != value)
				{
                    this.id = value;
					this.IsDirty = true;
				}
			}
		}

		public int SalesTaxID
		{
            get { return this.salesTaxID; }
			set
			{
                if (this.salesTaxID != value)
				{
                    this.salesTaxID = value;
					this.IsDirty = true;
				}
			}
		}

		public double TaxRate
		{
            get { return this.taxRate; }
			set
			{
                if (this.taxRate != value)
				{
                    this.taxRate = value;
					this.IsDirty = true;
				}
			}
		}

		public DateTime EffectiveDate
		{
            get { return this.effectiveDate; }
			set
			{
                if (this.effectiveDate != value)
				{
                    this.effectiveDate = value;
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

		public byte[] DBRowVersion
		{
            get { return this.dBRowVersion; }
			set
			{
                // This compares array references, so a new array with the same bytes still marks
                // the entity dirty.
                if (this.dBRowVersion != value)
				{
                    this.dBRowVersion = value;
					this.IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is dirty.
		/// </summary>
		/// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
		public override bool IsDirty
		{
			get
			{
                return base.IsDirty;
			}
		}





	}//class SalesTaxEntry
}//namespace
