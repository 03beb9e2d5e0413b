/*
 * Holds an invoice and its related objects, with entry, cash-payment and sales-tax lists as
 * children. Setters mark the invoice dirty only when a value actually changes. IsDirty also
 * reports dirty when any referenced object, such as Customer or Job, has changed. Subtotal,
 * TotalSalesTax and TotalAmount sum the child lists on every call and skip items marked for
 * deletion. A true VAT flag treats entry prices as already including the tax.
 */
using System;
using System.Collections.Generic;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ReportInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo
{
	[Serializable]
	public class Invoice : BaseEntity
	{
		#region Private Members
		private int id;
		private string invoiceNumber = string.Empty;
		private Definition invoiceType;
		private Definition quoteStatus;
		private string reference = string.Empty;
		private Customer customer;
		private ContactInfo contactInfo;
		private ReportTemplate reportTemplate;
		private Job job;
		private AppUser appUser;
		private DateTime invoiceDate = DateTime.Today;
		private DateTime dueDate = DateTime.MinValue;
		private PaymentTerm paymentTerm;
		private SalesTaxGroup salesTaxGroup;
		private bool isVoided;
		private string notes = string.Empty;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion;
		#endregion

		#region Child Collections
		private List<InvoiceEntry> invoiceEntries;
		private List<CashSalePayment> cashSalePayments;
		private List<InvoiceSalesTax> invoiceSalesTaxes;
		#endregion

		#region Calculated/Derived Columns
		/// <summary>
		/// A public field that is not covered by IsDirty and is not set by any constructor here
		/// beyond this initializer.
		/// </summary>
		public InvoiceBalance InvoiceBalance = new InvoiceBalance();
		#endregion

		#region Constructors
		/// <summary>
		/// Every reference member gets a fresh empty instance, so the getters return non-null
		/// objects until a caller assigns null.
		/// </summary>
		public Invoice () : base()
		{
			id = 0;
			invoiceNumber = string.Empty;
			invoiceType = new Definition();
			quoteStatus = new Definition();
			reference = string.Empty;
			customer = new Customer();
			contactInfo = new ContactInfo();
			reportTemplate = new ReportTemplate();
			job = new Job();
			appUser = new AppUser();
			invoiceDate = DateTime.Today;
			dueDate = DateTime.MinValue;
			paymentTerm = new PaymentTerm();
			salesTaxGroup = new SalesTaxGroup();
			isVoided = false;
			notes = string.Empty;
			dateCreated = DateTime.Today;
			lastUpdated = DateTime.MinValue;
			dBRowVersion = null;
			invoiceEntries = new List<InvoiceEntry>();
			cashSalePayments = new List<CashSalePayment>();
			invoiceSalesTaxes = new List<InvoiceSalesTax>();
			SetDefaults();
			IsDirty = false;
		}
		public Invoice (int id) : this()
		{
			this.id = id;
			IsDirty = false;
		}
		/// <summary>
		/// The objects passed in are stored as given, with no copying and no null checks. IsDirty
		/// tolerates null references.
		/// </summary>
		public Invoice (
			int id,
			string invoiceNumber,
			Definition invoiceType,
			Definition quoteStatus,
			string reference,
			Customer customer,
			ContactInfo contactInfo,
			ReportTemplate reportTemplate,
			Job job,
			AppUser appUser,
			DateTime invoiceDate,
			DateTime dueDate,
			PaymentTerm paymentTerm,
			SalesTaxGroup salesTaxGroup,
			bool isVoided,
			string notes,
			DateTime dateCreated,
			DateTime lastUpdated,
			byte[] dBRowVersion) : this()
		{
			this.id = id;
			this.invoiceNumber = invoiceNumber;
			this.invoiceType = invoiceType;
			this.quoteStatus = quoteStatus;
			this.reference = reference;
			this.customer = customer;
			this.contactInfo = contactInfo;
			this.reportTemplate = reportTemplate;
			this.job = job;
			this.appUser = appUser;
			this.invoiceDate = invoiceDate;
			this.dueDate = dueDate;
			this.paymentTerm = paymentTerm;
			this.salesTaxGroup = salesTaxGroup;
			this.isVoided = isVoided;
			this.notes = notes;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			IsDirty = false;
		}
		#endregion

		#region Public Properties
		public int ID
		{
			get {return id; }
			set
			{
				if (id != value)
				{
					id = value;
					IsDirty = true;
				}
			}
		}
		public string InvoiceNumber
		{
			get {return invoiceNumber; }
			set
			{
				// Strings compare by value, so assigning equal text does not mark the invoice
				// dirty.
				if (invoiceNumber != value)
				{
					invoiceNumber = value;
					IsDirty = true;
				}
			}
		}
		public Definition InvoiceType
		{
			get {return invoiceType; }
			set
			{
				if (invoiceType != value)
				{
					invoiceType = value;
					IsDirty = true;
				}
			}
		}
		public Definition QuoteStatus
		{
			get {return quoteStatus; }
			set
			{
				if (quoteStatus != value)
				{
					quoteStatus = value;
					IsDirty = true;
				}
			}
		}
		public string Reference
		{
			get {return reference; }
			set
			{
				if (reference != value)
				{
					reference = value;
					IsDirty = true;
				}
			}
		}
		public Customer Customer
		{
			get {return customer; }
			set
			{
				if (customer != value)
				{
					customer = value;
					IsDirty = true;
				}
			}
		}
		public ContactInfo ContactInfo
		{
			get {return contactInfo; }
			set
			{
				if (contactInfo != value)
				{
					contactInfo = value;
					IsDirty = true;
				}
			}
		}
		public ReportTemplate ReportTemplate
		{
			get {return reportTemplate; }
			set
			{
				if (reportTemplate != value)
				{
					reportTemplate = value;
					IsDirty = true;
				}
			}
		}
		public Job Job
		{
			get {return job; }
			set
			{
				if (job != value)
				{
					job = value;
					IsDirty = true;
				}
			}
		}
		public AppUser AppUser
		{
			get {return appUser; }
			set
			{
				if (appUser != value)
				{
					appUser = value;
					IsDirty = true;
				}
			}
		}
		public DateTime InvoiceDate
		{
			get {return invoiceDate; }
			set
			{
				if (invoiceDate != value)
				{
					invoiceDate = value;
					IsDirty = true;
				}
			}
		}
		public DateTime DueDate
		{
			get {return dueDate; }
			set
			{
				if (dueDate != value)
				{
					dueDate = value;
					IsDirty = true;
				}
			}
		}
		public PaymentTerm PaymentTerm
		{
			get {return paymentTerm; }
			set
			{
				if (paymentTerm != value)
				{
					paymentTerm = value;
					IsDirty = true;
				}
			}
		}
		public SalesTaxGroup SalesTaxGroup
		{
			get {return salesTaxGroup; }
			set
			{
				if (salesTaxGroup != value)
				{
					salesTaxGroup = value;
					IsDirty = true;
				}
			}
		}
		public bool IsVoided
		{
			get {return isVoided; }
			set
			{
				if (isVoided != value)
				{
					isVoided = value;
					IsDirty = true;
				}
			}
		}
		public string Notes
		{
			get {return notes; }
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
			get {return dateCreated; }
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
			get {return lastUpdated; }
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
				// Arrays compare by reference. A new array with the same bytes still marks the
				// invoice dirty.
				if (dBRowVersion != value)
				{
					dBRowVersion = value;
					IsDirty = true;
				}
			}
		}
		public List<InvoiceEntry> InvoiceEntries
		{
			get { return invoiceEntries; }
		}
		public List<CashSalePayment> CashSalePayments
		{
			get { return cashSalePayments; }
		}
		public List<InvoiceSalesTax> InvoiceSalesTaxes
		{
			get { return invoiceSalesTaxes; }
		}
		#endregion

		#region Entity Properties
		/// <summary>
		/// Combines the invoice's own flag with the flags of nine referenced objects, skipping any
		/// that are null. The three child lists are not part of this check.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				bool hasChanged = base.IsDirty;

				hasChanged |= invoiceType != null && invoiceType.IsDirty;
				hasChanged |= quoteStatus != null && quoteStatus.IsDirty;
				hasChanged |= customer != null && customer.IsDirty;
				hasChanged |= contactInfo != null && contactInfo.IsDirty;
				hasChanged |= reportTemplate != null && reportTemplate.IsDirty;
				hasChanged |= job != null && job.IsDirty;
				hasChanged |= appUser != null && appUser.IsDirty;
				hasChanged |= paymentTerm != null && paymentTerm.IsDirty;
				hasChanged |= salesTaxGroup != null && salesTaxGroup.IsDirty;

				return hasChanged;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Sums TotalPrice over entries not marked for deletion. Example: entries of 100 and 50,
		/// with the 50 marked for deletion, give 100. With isVAT true and sales tax of 20 the
		/// result is 80; with isVAT false it is 100.
		/// </summary>
		public decimal Subtotal(bool isVAT)
		{
			decimal subtotal = 0;

			foreach (InvoiceEntry invoiceEntry in invoiceEntries)
			{
				if (!invoiceEntry.MarkedForDeletion)
				{
					subtotal += invoiceEntry.TotalPrice;
				}
			}

			// With VAT, entry prices are treated as tax-inclusive, so the tax is taken back out to
			// get the net subtotal.
			if (isVAT == true)
			{
				return subtotal - this.TotalSalesTax;
			}
			else
			{
				return subtotal;
			}

			
		}
		/// <summary>
		/// Recomputed on each read from the sales-tax list, skipping lines marked for deletion. An
		/// empty list gives 0.
		/// </summary>
		public decimal TotalSalesTax
		{
			get 
			{
				decimal totalSalesTax = 0;

				foreach (InvoiceSalesTax invoiceSalesTax in this.InvoiceSalesTaxes)
				{
					if (!invoiceSalesTax.MarkedForDeletion)
					{
						totalSalesTax += invoiceSalesTax.SalesTaxAmount;
					}
				}
				return totalSalesTax;
			}
		}
		/// <summary>
		/// With the figures above, isVAT true gives 80 + 20 = 100, the entry total unchanged. isVAT
		/// false gives 100 + 20 = 120, with the tax added on top.
		/// </summary>
		public decimal TotalAmount(bool isVAT)
		{
			return this.Subtotal(isVAT) + this.TotalSalesTax;
		}
		#endregion
	}
}
