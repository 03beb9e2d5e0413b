/*
 * Links one SalesTax to a sales tax group by the group's id, with creation and update dates and a
 * row version. Setters mark the entity dirty only on a real change, and IsDirty also reports
 * changes inside the attached SalesTax. The constructors load fields directly and end by clearing
 * the dirty flag.
 */
using System;

using TORSATRA.Framework;
using TORSATRA.Framework.Schema;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo
{
    public class SalesTaxGroupEntry : BaseEntity
	{
		private int id;
		private int salesTaxGroupID;
		private SalesTax salesTax;
		/// <summary>
		/// DateCreated defaults to today's date with no time part, LastUpdated to
		/// DateTime.MinValue.
		/// </summary>
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion = null;

		public SalesTaxGroupEntry()
			: base()
        {
			this.id = 0;
			this.salesTaxGroupID = 0;
			this.salesTax = new SalesTax();
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
			this.dBRowVersion = null;
			this.SetDefaults();
			this.IsDirty = false;
		}
        
		public SalesTaxGroupEntry(int id)
            : this ()
        {
			this.id = id;
			this.IsDirty = false;
		}
        
		/// <summary>
		/// Fields are written directly, so the new entry starts clean even though every value
		/// differs from the defaults; a null salesTax is kept as given.
		/// </summary>
		public SalesTaxGroupEntry(int id, int salesTaxGroupID, SalesTax salesTax, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion)
            : this ()
        {
			this.id = id;
			this.salesTaxGroupID = salesTaxGroupID;
			this.salesTax = salesTax;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			this.IsDirty = false;
		}

		public  int ID {
			get {
				return this.id;
			}
			set {
				if (this.id != value)
                {
					this.id = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  int SalesTaxGroupID {
			get {
				return this.salesTaxGroupID;
			}
			set {
				if (this.salesTaxGroupID != value)
                {
					this.salesTaxGroupID = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  SalesTax SalesTax {
			get {
				return this.salesTax;
			}
			set {
				if (this.salesTax != value)
                {
					this.salesTax = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  DateTime DateCreated {
			get {
				return this.dateCreated;
			}
			set {
				if (this.dateCreated != value)
                {
					this.dateCreated = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  DateTime LastUpdated {
			get {
				return this.lastUpdated;
			}
			set {
				if (this.lastUpdated != value)
                {
					this.lastUpdated = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  byte[] DBRowVersion {
			get {
				return this.dBRowVersion;
			}
			set {
				// Byte arrays compare by reference, so a fresh array holding the same row version
				// still counts as a change.
				if (this.dBRowVersion != value)
                {
					this.dBRowVersion = value;
					this.IsDirty = true;
				}
			}
		}
        
		/// <summary>
		/// Clearing IsDirty resets only the base flag; a dirty SalesTax keeps this entry reporting
		/// dirty.
		/// </summary>
		public override bool IsDirty {
			get {
				bool dirty = base.IsDirty;
				dirty |= (this.salesTax != null && salesTax.IsDirty);
				return dirty;
			}
		}
	}
}
