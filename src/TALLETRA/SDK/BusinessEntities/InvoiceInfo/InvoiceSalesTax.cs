/*
 * Carries one invoice sales-tax line in memory: the linked SalesTax object, the owning invoice's
 * ID as a plain integer, and the taxable and tax amounts, each behind a setter that raises the
 * base dirty flag only when the value actually changes. Construction always passes through the
 * parameterless constructor, so defaults and SetDefaults apply before any arguments, and the flag
 * is cleared at the end of each constructor. The amounts are stored as given; nothing here derives
 * one from the other.
 */
using System;
using System.Data.SqlClient;
using TORSATRA.SqlDriver;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo;
using SalesTax = TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo.SalesTax;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo
{
	public partial class InvoiceSalesTax : BaseEntity
	{
		private int id;
        private SalesTax salesTax;
		private int invoiceID;
		private decimal taxableAmount;
		private decimal salesTaxAmount;
		private DateTime dateCreated = System.DateTime.Today;
		private DateTime lastUpdated = System.DateTime.MinValue;
		private byte[] dBRowVersion;

		public InvoiceSalesTax()
		{
			this.id = 0;
			this.salesTax = new SalesTax();
			this.invoiceID = 0;
			this.taxableAmount = 0;
			this.salesTaxAmount = 0;
			this.dateCreated = System.DateTime.Today;
			this.lastUpdated = System.DateTime.MinValue;
			this.dBRowVersion = null;
			
			this.SetDefaults();
			base.IsDirty = false;
		}

		public InvoiceSalesTax(int id)
			: this()
		{
			this.id = id;
			base.IsDirty = false;
		}

		/// <summary>
		/// The SalesTax argument replaces the one built by this(); a null is kept as is, and
		/// IsDirty then ignores it.
		/// </summary>
		public InvoiceSalesTax(int id, SalesTax salesTax, int invoiceID, decimal taxableAmount, 
				decimal salesTaxAmount, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion)
			: this()
		{
			this.id = id;
			this.salesTax = salesTax;
			this.invoiceID = invoiceID;
			this.taxableAmount = taxableAmount;
			this.salesTaxAmount = salesTaxAmount;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			base.IsDirty = false;
		}

		public int ID
		{
			get { return this.id; }
			set
			{
				if (this.id != value)
				{
					this.id = value;
					base.IsDirty = true;
				}
			}
		}

        public SalesTax SalesTax
		{
			get { return this.salesTax; }
			set
			{
				if (this.salesTax != value)
				{
					this.salesTax = value;
					base.IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Only an ID is held for the invoice, so changes to the invoice itself never show up in
		/// this entity's IsDirty.
		/// </summary>
		public int InvoiceID
		{
			get { return this.invoiceID; }
			set
			{
				if (this.invoiceID != value)
				{
					this.invoiceID = value;
					base.IsDirty = true;
				}
			}
		}

		public decimal TaxableAmount
		{
			get { return this.taxableAmount; }
			set
			{
				if (this.taxableAmount != value)
				{
					this.taxableAmount = value;
					base.IsDirty = true;
				}
			}
		}

		public decimal SalesTaxAmount
		{
			get { return this.salesTaxAmount; }
			set
			{
				if (this.salesTaxAmount != value)
				{
					this.salesTaxAmount = value;
					base.IsDirty = true;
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
					base.IsDirty = true;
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
					base.IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Compared by reference, so a new array with identical bytes still counts as a change.
		/// </summary>
		public byte[] DBRowVersion
		{
			get { return this.dBRowVersion; }
			set
			{
				if (this.dBRowVersion != value)
				{
					this.dBRowVersion = value;
					base.IsDirty = true;
				}
			}
		}

		
		/// <summary>
		/// A SalesTax edited in place, without reassigning the property, is still caught here
		/// because its own flag is read.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				bool isDirty = base.IsDirty;
				isDirty |= (this.salesTax != null && this.salesTax.IsDirty);
				return isDirty;
			}
		}
	}

}
