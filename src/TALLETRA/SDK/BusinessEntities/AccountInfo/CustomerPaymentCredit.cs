/*
 * Holds the values of one customer payment credit record and tracks whether any of them has
 * changed. Each property setter compares the new value with the stored one. It sets the inherited
 * IsDirty flag only when the value really changes, so assigning the current value leaves the
 * object clean. The constructor resets every field, runs SetDefaults and then clears IsDirty, so a
 * new instance starts out unchanged.
 */
using System;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
    public partial class CustomerPaymentCredit: BaseEntity
    {
        #region fields

        private int id;
        /// <summary>
        /// DateTime.MinValue is what PaymentDate returns until a date is assigned, and the
        /// constructor assigns the same value again.
        /// </summary>
        private DateTime paymentDate = DateTime.MinValue;
        private string customerPaymentNumber = string.Empty;
        private string reference = string.Empty;
        private int customerID;
        private bool isVoided;
        private int invoiceID;
        private bool isSelected;
        private decimal amount;
        private decimal totalApplied;
        
        private decimal credit;
        private decimal amountToApply;

        #endregion fields

        #region constructors

        /// <summary>
        /// Resets each field directly and then runs SetDefaults. These field assignments bypass the
        /// property setters, so they never touch IsDirty.
        /// </summary>
        public CustomerPaymentCredit()
        {
            this.id = 0;
            this.customerID = 0;
            this.isVoided = false;
            this.invoiceID = 0;
            this.isSelected = false;
            this.paymentDate = DateTime.MinValue;
            this.customerPaymentNumber = string.Empty;
            this.reference = string.Empty;
            this.amount = 0;
            this.totalApplied = 0;
            this.credit = 0;
            this.amountToApply = 0;
            this.SetDefaults();
            // IsDirty is cleared last, after SetDefaults, so a newly built object reports no
            // changes whatever SetDefaults assigned through the setters.
            this.IsDirty = false;
        }

        #endregion constructors

        #region properties

        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                // The change check keeps the flag meaningful: assigning the ID the object already
                // holds, such as 0 on a new object, leaves IsDirty false. Every setter in this
                // class follows the same pattern.
                if(id != value)
                {
                    id = value;
                    this.IsDirty = true;
                }
            }
        }

        public int CustomerID
        {
            get
            {
                return customerID;
            }
            set
            {
                if(customerID != value)
                {
                    customerID = value;
                    this.IsDirty = true;
                }
            }
        }

        public bool IsVoided
        {
            get
            {
                return isVoided;
            }
            set
            {
                if(isVoided != value)
                {
                    isVoided = value;
                    this.IsDirty = true;
                }
            }
        }

        public int InvoiceID
        {
            get
            {
                return invoiceID;
            }
            set
            {
                if(invoiceID != value)
                {
                    invoiceID = value;
                    this.IsDirty = true;
                }
            }
        }

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    this.IsDirty = true;
                }
            }
        }

        public DateTime PaymentDate
        {
            get
            {
                return paymentDate;
            }
            set
            {
                // DateTime inequality compares ticks only, so assigning the same instant with a
                // different Kind does not mark the object dirty.
                if(paymentDate != value)
                {
                    paymentDate = value;
                    this.IsDirty = true;
                }
            }
        }

        public string CustomerPaymentNumber
        {
            get
            {
                return customerPaymentNumber;
            }
            set
            {
                // String != compares contents, not references, so an equal string built elsewhere
                // leaves IsDirty unchanged. Assigning null where the field holds an empty string
                // does count as a change.
                if(customerPaymentNumber != value)
                {
                    customerPaymentNumber = value;
                    this.IsDirty = true;
                }
            }
        }

        public string Reference
        {
            get
            {
                return reference;
            }
            set
            {
                if(reference != value)
                {
                    reference = value;
                    this.IsDirty = true;
                }
            }
        }

        public decimal Amount
        {
            get
            {
                return amount;
            }
            set
            {
                // Decimal comparison ignores scale: changing 5.0 to 5.00 is not a change, while
                // changing 5.00 to 5.01 sets IsDirty.
                if(amount != value)
                {
                    amount = value;
                    this.IsDirty = true;
                }
            }
        }

        public decimal TotalApplied
        {
            get
            {
                return totalApplied;
            }
            set
            {
                if (totalApplied != value)
                {
                    totalApplied = value;
                    this.IsDirty = true;
                }
            }
        }

        public decimal Credit
        {
            get
            {
                return credit;
            }
            set
            {
                if (credit != value)
                {
                    credit = value;
                    this.IsDirty = true;
                }
            }
        }

        public decimal AmountToApply
        {
            get
            {
                return amountToApply;
            }
            set
            {
                if (amountToApply != value)
                {
                    amountToApply = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Only the getter is overridden, and it returns the base value. The IsDirty assignments in
        /// this class therefore still go through the base setter.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return base.IsDirty;
            }
        }

        #endregion properties
    }
}
