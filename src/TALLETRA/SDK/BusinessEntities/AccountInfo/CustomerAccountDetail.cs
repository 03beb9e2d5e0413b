/*
 * Holds one row of a customer account's activity: document dates, invoice and payment amounts,
 * adjustments, charges, credits and running balances, all as plain values the class stores without
 * computing. Each setter marks the entity dirty only when the new value differs, and the IsDirty
 * override also reports a change inside the attached Customer. The constructor assigns every
 * field, runs the base SetDefaults and then clears the dirty flag, so a fresh object starts
 * unchanged.
 */
using System;

using TORSATRA.Framework;
using TORSATRA.Framework.Schema;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using Customer = TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo.Customer;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
    public class CustomerAccountDetail : BaseEntity
    {
		private int id;
		/// <summary>
		/// Starts as a new Customer rather than null, though the Customer setter accepts null;
		/// IsDirty handles both.
		/// </summary>
		private Customer customer;
		private string customerCode = string.Empty;
		private string customerName = string.Empty;
		private string jobDescription = string.Empty;
		/// <summary>
		/// Stored as an int, not a bool; this class attaches no meaning to particular values.
		/// </summary>
		private int isVoided;
		private string sourceTable = string.Empty;
		private string activityCode = string.Empty;
		private string activity = string.Empty;
		/// <summary>
		/// DateTime.MinValue is the default for both dates; nothing in the class tells it apart
		/// from a real date.
		/// </summary>
		private DateTime date = DateTime.MinValue;
		private DateTime dueDate = DateTime.MinValue;
		private string documentNumber = string.Empty;
		private decimal invoiceAmount = new decimal(0);
		private decimal invoiceAmountPaid = new decimal(0);
		private decimal invoiceBalance = new decimal(0);
		private decimal customerPaymentAmount = new decimal(0);
		private decimal customerPaymentAmountAppliedToInvoices = new decimal(0);
		private decimal customerPaymentBalance = new decimal(0);
		private decimal adjustmentAmount = new decimal(0);
		private decimal charge = new decimal(0);
		private decimal credit = new decimal(0);
		private decimal total = new decimal(0);
		private decimal balance = new decimal(0);
		/// <summary>
		/// Kept like every other amount: nothing here derives it from Charge, Credit or Balance, so
		/// whoever fills the row must set it.
		/// </summary>
		private decimal runningTotal = new decimal(0);

		public CustomerAccountDetail()
			: base()
        {
			this.id = 0;
			this.customer = new Customer();
			this.customerCode = string.Empty;
			this.customerName = string.Empty;
			this.jobDescription = string.Empty;
			this.isVoided = 0;
			this.sourceTable = string.Empty;
			this.activityCode = string.Empty;
			this.activity = string.Empty;
			this.date = DateTime.MinValue;
			this.dueDate = DateTime.MinValue;
			this.documentNumber = string.Empty;
			this.invoiceAmount = new decimal(0);
			this.invoiceAmountPaid = new decimal(0);
			this.invoiceBalance = new decimal(0);
			this.customerPaymentAmount = new decimal(0);
			this.customerPaymentAmountAppliedToInvoices = new decimal(0);
			this.customerPaymentBalance = new decimal(0);
			this.adjustmentAmount = new decimal(0);
			this.charge = new decimal(0);
			this.credit = new decimal(0);
			this.total = new decimal(0);
			this.balance = new decimal(0);
			this.runningTotal = new decimal(0);
			// SetDefaults runs after the explicit assignments so its values win, and IsDirty is
			// cleared afterward so nothing done during construction counts as a change.
			this.SetDefaults();
			this.IsDirty = false;
		}

		public  int ID {
			get {
				return this.id;
			}
			set {
				// Assigning the current value is a no-op: the dirty flag is set only on an actual
				// change, so re-binding the same data keeps the entity clean.
				if (this.id != value)
                {
					this.id = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  Customer Customer {
			get {
				return this.customer;
			}
			set {
				// Replacing the Customer marks this entity dirty; edits made inside the same
				// Customer instance are reported through the IsDirty override instead.
				if (this.customer != value)
                {
					this.customer = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  string CustomerCode {
			get {
				return this.customerCode;
			}
			set {
				// String != compares contents, so assigning an equal string built elsewhere does
				// not mark the entity dirty.
				if (this.customerCode != value)
                {
					this.customerCode = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  string CustomerName {
			get {
				return this.customerName;
			}
			set {
				if (this.customerName != value)
                {
					this.customerName = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  string JobDescription {
			get {
				return this.jobDescription;
			}
			set {
				if (this.jobDescription != value)
                {
					this.jobDescription = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  int IsVoided {
			get {
				return this.isVoided;
			}
			set {
				if (this.isVoided != value)
                {
					this.isVoided = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  string SourceTable {
			get {
				return this.sourceTable;
			}
			set {
				if (this.sourceTable != value)
                {
					this.sourceTable = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  string ActivityCode {
			get {
				return this.activityCode;
			}
			set {
				if (this.activityCode != value)
                {
					this.activityCode = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  string Activity {
			get {
				return this.activity;
			}
			set {
				if (this.activity != value)
                {
					this.activity = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  DateTime Date {
			get {
				return this.date;
			}
			set {
				// DateTime comparison ignores Kind, so the same tick count with a different Kind
				// is not treated as a change and the stored Kind is kept.
				if (this.date != value)
                {
					this.date = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  DateTime DueDate {
			get {
				return this.dueDate;
			}
			set {
				if (this.dueDate != value)
                {
					this.dueDate = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  string DocumentNumber {
			get {
				return this.documentNumber;
			}
			set {
				if (this.documentNumber != value)
                {
					this.documentNumber = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  decimal InvoiceAmount {
			get {
				return this.invoiceAmount;
			}
			set {
				// Decimal equality ignores scale: with 10.5 stored, assigning 10.50 compares
				// equal, so the field keeps 10.5 and the entity stays clean.
				if (this.invoiceAmount != value)
                {
					this.invoiceAmount = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  decimal InvoiceAmountPaid {
			get {
				return this.invoiceAmountPaid;
			}
			set {
				if (this.invoiceAmountPaid != value)
                {
					this.invoiceAmountPaid = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  decimal InvoiceBalance {
			get {
				return this.invoiceBalance;
			}
			set {
				if (this.invoiceBalance != value)
                {
					this.invoiceBalance = value;
					this.IsDirty = true;
				}
			}
		}
        
		/// <summary>
		/// Payment amount, applied amount and payment balance are independent fields; the class
		/// does not check that the applied amount plus the balance equals the payment.
		/// </summary>
		public  decimal CustomerPaymentAmount {
			get {
				return this.customerPaymentAmount;
			}
			set {
				if (this.customerPaymentAmount != value)
                {
					this.customerPaymentAmount = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  decimal CustomerPaymentAmountAppliedToInvoices {
			get {
				return this.customerPaymentAmountAppliedToInvoices;
			}
			set {
				if (this.customerPaymentAmountAppliedToInvoices != value)
                {
					this.customerPaymentAmountAppliedToInvoices = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  decimal CustomerPaymentBalance {
			get {
				return this.customerPaymentBalance;
			}
			set {
				if (this.customerPaymentBalance != value)
                {
					this.customerPaymentBalance = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  decimal AdjustmentAmount {
			get {
				return this.adjustmentAmount;
			}
			set {
				if (this.adjustmentAmount != value)
                {
					this.adjustmentAmount = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  decimal Charge {
			get {
				return this.charge;
			}
			set {
				if (this.charge != value)
                {
					this.charge = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  decimal Credit {
			get {
				return this.credit;
			}
			set {
				if (this.credit != value)
                {
					this.credit = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  decimal Total {
			get {
				return this.total;
			}
			set {
				if (this.total != value)
                {
					this.total = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  decimal Balance {
			get {
				return this.balance;
			}
			set {
				if (this.balance != value)
                {
					this.balance = value;
					this.IsDirty = true;
				}
			}
		}
        
		public  decimal RunningTotal {
			get {
				return this.runningTotal;
			}
			set {
				if (this.runningTotal != value)
                {
					this.runningTotal = value;
					this.IsDirty = true;
				}
			}
		}
        
		/// <summary>
		/// Ors the base flag with the Customer's own flag. Only the getter is overridden, so
		/// IsDirty = false clears just the base flag: with a dirty Customer attached, IsDirty still
		/// reads true until that Customer is cleaned. A null Customer contributes false.
		/// </summary>
		public override bool IsDirty {
			get {
				bool dirty = base.IsDirty;
				dirty |= (this.customer != null && customer.IsDirty);
				return dirty;
			}
		}
	}
}
