using System;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo
{
    /// <summary>
    /// Represents finance charge resulting from an overdue invoice.
    /// </summary>
    public class CustomerFinanceCharge : BaseEntity
    {
        #region Private Members

        // Private members need to be initialized to defaults in the constructor.
        private int id;
        private int customerID;
        private int overdueInvoices;
        private decimal unappliedCredits;
        private decimal overdueBalance;
        private decimal financeChargeToAssess;
        /// <summary>
        /// Initialized to empty rather than null so the name is never null until a caller sets it.
        /// </summary>
        private string customerName = String.Empty;
        private DateTime lastAssessmentDate = DateTime.MinValue;

        #endregion Private Members

        /// <summary>
        /// Public constructor.
        /// </summary>
        public CustomerFinanceCharge()
        {
            ////
            // Initialize all properties to their default values.
            ////

            id = 0;
            customerID = 0;
            customerName = string.Empty;
            lastAssessmentDate = DateTime.MinValue;
            overdueInvoices = 0;
            unappliedCredits = 0;
            overdueBalance = 0;
            // All amounts and counts start at zero; SetDefaults below may overwrite them from the
            // schema defaults.
            financeChargeToAssess = 0;

            // Set all the default values from the database (specified in
            // the database schema file).
            this.SetDefaults();

            // When creating a new object, override the IsDirty flag that is
            // set to true by the SetDefaults call.
            this.IsDirty = false;
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [PreventObfuscation]
        public int ID
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the customerID.
        /// </summary>
        /// <value>The customerID.</value>
        [PreventObfuscation]
        public int CustomerID
        {
            get { return customerID; }
            set
            {
                if (customerID != value)
                {
                    customerID = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the customerName.
        /// </summary>
        /// <value>The customerName.</value>
        [PreventObfuscation]
        public string CustomerName
        {
            get { return customerName; }
            set
            {
                // String comparison by value, so setting the same text again does not mark the
                // object dirty.
                if (customerName != value)
                {
                    customerName = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the lastAssessmentDate.
        /// </summary>
        /// <value>The lastAssessmentDate.</value>
        [PreventObfuscation]
        public DateTime LastAssessmentDate
        {
            get { return lastAssessmentDate; }
            set
            {
                // Exact DateTime comparison; the same moment with a different Kind still compares
                // equal.
                if (lastAssessmentDate != value)
                {
                    lastAssessmentDate = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the overdueInvoices.
        /// </summary>
        /// <value>The overdueInvoices.</value>
        [PreventObfuscation]
        public int OverdueInvoices
        {
            get { return overdueInvoices; }
            set
            {
                if (overdueInvoices != value)
                {
                    overdueInvoices = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the unapplied credits.
        /// </summary>
        /// <value>The unapplied credits.</value>
        [PreventObfuscation]
        public decimal UnappliedCredits
        {
            get { return unappliedCredits; }
            set
            {
                if (unappliedCredits != value)
                {
                    unappliedCredits = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the overdueBalance.
        /// </summary>
        /// <value>The overdueBalance.</value>
        [PreventObfuscation]
        public decimal OverdueBalance
        {
            get { return overdueBalance; }
            set
            {
                if (overdueBalance != value)
                {
                    overdueBalance = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the financeChargeToAssess.
        /// </summary>
        /// <value>The financeChargeToAssess.</value>
        [PreventObfuscation]
        public decimal FinanceChargeToAssess
        {
            get { return financeChargeToAssess; }
            set
            {
                if (financeChargeToAssess != value)
                {
                    financeChargeToAssess = value;
                    this.IsDirty = true;
                }
            }
        }

        #endregion Public Properties

        /// <summary>
        /// Gets whether this object is dirty.
        /// </summary>
        /// <value>True when this object is dirty, false otherwise.</value>
        [PreventObfuscation]
        public override bool IsDirty
        {
            get
            {
                // No child objects are held, so only the base flag decides dirtiness.
                return base.IsDirty;
            }
        }
    }
}
