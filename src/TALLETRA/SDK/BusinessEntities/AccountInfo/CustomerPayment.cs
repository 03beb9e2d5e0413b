/*
 * Holds one customer payment record with change tracking. Each property setter marks the entity
 * dirty only when the new value differs from the stored one. The constructors clear that flag
 * after filling the fields, so a freshly built or loaded payment starts clean. The IsDirty getter
 * also reports dirty when the attached customer or app user reports dirty, so the entity-level
 * flag covers those two objects too. The payment entry and tender entry lists are created empty by
 * the default constructor, which the other two constructors chain to, and they are exposed without
 * setters.
 */
using System;
using System.Collections.Generic;

using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
    public class CustomerPayment : BusinessEntities.Base.BaseEntity
    {
        private int id;
        private bool isVoided;
        private DateTime paymentDate = DateTime.Today;
        private string customerPaymentNumber = String.Empty;
        private string reference = String.Empty;
        private decimal amount;
        private CustomerInfo.Customer customer;
        private AppUser appUser;
        private string notes = String.Empty;
        private DateTime dateCreated = DateTime.Today;
        private DateTime lastUpdated = DateTime.MinValue;
        /// <summary>
        /// The DBRowVersion setter compares this by reference, because arrays do not override
        /// equality.
        /// </summary>
        private byte[] dBRowVersion;

        private List<CustomerPaymentEntry> customerPaymentEntries;
        private List<TenderEntry> tenderEntries;

        #region Constructors

        //Default Constructor
        public CustomerPayment()
        {
            id = 0;          
            isVoided = false;
            paymentDate = DateTime.Today;
            customerPaymentNumber = String.Empty;
            reference = String.Empty;
            amount = 0.0M;
            customer = new CustomerInfo.Customer();
            appUser = new BusinessInfo.AppUser();     
            notes = String.Empty;
            dateCreated = DateTime.Today;
            lastUpdated = DateTime.MinValue;
            dBRowVersion = null;
            customerPaymentEntries = new List<CustomerPaymentEntry>();
            tenderEntries = new List<TenderEntry>();

            // IsDirty is reset after SetDefaults so that any property it assigns does not leave a
            // new payment marked as changed.
            SetDefaults();
            this.IsDirty = false;
        }

        //Constructor for searches
        public CustomerPayment(int id)
            : this()
        {
            // Assigns the field rather than the ID property, so setting the search key does not
            // mark the entity dirty.
            this.id = id;

            IsDirty = false;
        }

        //Full Parameterized Constructor
        public CustomerPayment(int id,
            bool isVoided,
            DateTime paymentDate, string customerPaymentNumber, string reference,
            decimal amount, CustomerInfo.Customer customer,
            BusinessInfo.AppUser appUser, string notes, DateTime dateCreated, DateTime lastUpdated,
            byte[] dBRowVersion)
            : this()
        {
            // Runs after the default constructor, so the two lists stay fresh and empty. The
            // default Customer and AppUser objects are replaced by the passed ones, which may be
            // null because the IsDirty getter checks for null.
            this.id = id;
            this.isVoided = isVoided;
            this.paymentDate = paymentDate;
            this.customerPaymentNumber = customerPaymentNumber;
            this.reference = reference;
            this.amount = amount;
            this.customer = customer;
            this.appUser = appUser;
            this.notes = notes;
            this.dateCreated = dateCreated;
            this.lastUpdated = lastUpdated;
            this.dBRowVersion = dBRowVersion;

            // Because IsDirty overrides only the getter, this assignment goes to the base setter.
            // The getter still returns true if the passed customer or app user is itself dirty.
            this.IsDirty = false;
        }

        #endregion

        #region Public Properties

        public int ID
        {
            get { return id; }
            set
            {
                // Every setter follows this pattern: assigning an equal value leaves the dirty
                // flag alone.
                if (id != value)
                {
                    id = value;
                    this.IsDirty = true;
                }
            }
        }

        public bool IsVoided
        {
            get { return isVoided; }
            set
            {
                if (isVoided != value)
                {
                    isVoided = value;
                    this.IsDirty = true;
                }
            }
        }

        public DateTime PaymentDate
        {
            get { return paymentDate; }
            set
            {
                // DateTime equality compares ticks and ignores Kind, so the same clock value with
                // a different Kind counts as unchanged.
                if (paymentDate != value)
                {
                    paymentDate = value;
                    this.IsDirty = true;
                }
            }
        }

        public String CustomerPaymentNumber
        {
            get { return customerPaymentNumber; }
            set
            {
                if (customerPaymentNumber != value)
                {
                    customerPaymentNumber = value;
                    this.IsDirty = true;
                }
            }
        }

        public String Reference
        {
            get { return reference; }
            set
            {
                if (reference != value)
                {
                    reference = value;
                    this.IsDirty = true;
                }
            }
        }

        public decimal Amount
        {
            get { return amount; }
            set
            {
                // Decimal equality compares numeric value, so changing 10.0M to 10.00M does not
                // mark the payment dirty even though the scale differs.
                if (amount != value)
                {
                    amount = value;
                    this.IsDirty = true;
                }
            }
        }

        public CustomerInfo.Customer Customer
        {
            get { return customer; }
            set
            {
                if (customer != value)
                {
                    customer = value;
                    this.IsDirty = true;
                }
            }
        }

        public AppUser AppUser
        {
            get { return appUser; }
            set
            {
                if (appUser != value)
                {
                    appUser = value;
                    this.IsDirty = true;
                }
            }
        }
        
        public String Notes
        {
            get { return notes; }
            set
            {
                if (notes != value)
                {
                    notes = value;
                    this.IsDirty = true;
                }
            }
        }

        public DateTime DateCreated
        {
            get { return dateCreated; }
            set
            {
                if (dateCreated != value)
                {
                    dateCreated = value;
                    this.IsDirty = true;
                }
            }
        }

        public DateTime LastUpdated
        {
            get { return lastUpdated; }
            set
            {
                if (lastUpdated != value)
                {
                    lastUpdated = value;
                    this.IsDirty = true;
                }
            }
        }

        public byte[] DBRowVersion
        {
            get { return dBRowVersion; }
            set
            {
                // This is a reference comparison. Assigning a new array with identical bytes marks
                // the payment dirty, while changing bytes inside the current array does not.
                if (dBRowVersion != value)
                {
                    dBRowVersion = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Adding to or removing from this list, or the tender list below, does not affect IsDirty,
        /// which only looks at the base flag, the customer and the app user.
        /// </summary>
        public List<CustomerPaymentEntry> CustomerPaymentEntries
        {
            get { return customerPaymentEntries; }
        }

        public List<TenderEntry> TenderEntries
        {
            get { return tenderEntries; }
        }

        public override bool IsDirty
        {
            get
            {
                // The result is the base flag ORed with the dirty state of customer and appUser,
                // where a null object counts as clean. For example, a clean payment whose customer
                // has a changed field reports true.
                bool tmpIsDirty = base.IsDirty;

                tmpIsDirty |= this.customer == null ? false : this.customer.IsDirty;
                tmpIsDirty |= this.appUser == null ? false : this.appUser.IsDirty;

                return tmpIsDirty;
            }
        }

        #endregion
    }
}
