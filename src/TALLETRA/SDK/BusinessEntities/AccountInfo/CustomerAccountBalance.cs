/*
 * Holds a customer's account totals (invoices, payments, adjustments, charges, credits and
 * balance) plus an ID and a last date, as a BaseEntity that tracks changes. Each property setter
 * writes its field and raises IsDirty only when the new value differs, so assigning the current
 * value leaves a loaded object clean. No setter derives one total from the others; TotalBalance is
 * stored exactly as given. The constructor resets every field, runs SetDefaults and clears the
 * dirty flag last, and the IsDirty override only passes the base value through.
 */
using System;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
    public class CustomerAccountBalance : BaseEntity
    {
		#region Attributes
		private int id;
        private DateTime lastDate = DateTime.MinValue;
        private decimal totalInvoiceAmount;
        private decimal totalCustomerPaymentAmount;
        private decimal totalAdjustmentAmount;
        private decimal totalCharge;
        private decimal totalCredit;
        private decimal totalBalance;
		#endregion

        /// <summary>
        /// Fields are reset here even where an initializer already set them; IsDirty is cleared
        /// after SetDefaults so the new object starts clean whatever that call assigns.
        /// </summary>
        public CustomerAccountBalance()
        {
			id = 0;
			lastDate = DateTime.MinValue;
			totalInvoiceAmount = 0;
			totalCustomerPaymentAmount = 0;
			totalAdjustmentAmount = 0;
			totalCharge = 0;
			totalCredit = 0;
			totalBalance = 0;
			SetDefaults();
            IsDirty = false;
        }
        public int ID
        {
            get { return id; }
            set
            {
                // The equality check keeps reassignment of the current value from flagging the
                // entity; every setter in this class uses the same pattern.
                if (id != value)
                {
                    id = value;
                    IsDirty = true;
                }
            }
        }
        public DateTime LastDate
        {
            get { return lastDate; }
            set
            {
                if (lastDate != value)
                {
                    lastDate = value;
                    IsDirty = true;
                }
            }
        }
        public decimal TotalInvoiceAmount
        {
            get { return totalInvoiceAmount; }
            set
            {
                if (totalInvoiceAmount != value)
                {
                    totalInvoiceAmount = value;
                    IsDirty = true;
                }
            }
        }
        public decimal TotalCustomerPaymentAmount
        {
            get { return totalCustomerPaymentAmount; }
            set
            {
                if (totalCustomerPaymentAmount != value)
                {
                    totalCustomerPaymentAmount = value;
                    IsDirty = true;
                }
            }
        }
        public decimal TotalAdjustmentAmount
        {
            get { return totalAdjustmentAmount; }
            set
            {
                if (totalAdjustmentAmount != value)
                {
                    totalAdjustmentAmount = value;
                    IsDirty = true;
                }
            }
        }
        public decimal TotalCharge
        {
            get { return totalCharge; }
            set
            {
                if (totalCharge != value)
                {
                    totalCharge = value;
                    IsDirty = true;
                }
            }
        }
        public decimal TotalCredit
        {
            get { return totalCredit; }
            set
            {
                if (totalCredit != value)
                {
                    totalCredit = value;
                    IsDirty = true;
                }
            }
        }
        public decimal TotalBalance
        {
            get { return totalBalance; }
            set
            {
                if (totalBalance != value)
                {
                    totalBalance = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Only the getter is overridden, so assignments such as IsDirty = true in the setters go
        /// to the base setter. This entity holds no related entities, so nothing is folded into the
        /// base flag.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return base.IsDirty;
            }
        }
    }
}
