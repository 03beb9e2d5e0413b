/*
 * Holds one adjustment to a customer's account in memory: the customer, date, amount, user,
 * reason, notes and the bookkeeping columns, with change tracking built on BaseEntity. Each
 * property setter compares the new value with the stored one and raises IsDirty only when they
 * differ. Each constructor ends by clearing the flag, so a new or freshly filled object starts
 * clean. The IsDirty getter also reports a change when any of the three referenced entities is
 * dirty, so code that saves the adjustment sees edits made through them.
 */
using System;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
    public class AccountAdjustment : BaseEntity
    {
        // Fields
        private int id;
        private Customer customer;
        /// <summary>
        /// Stays at DateTime.MinValue until a caller or the full constructor supplies a date.
        /// </summary>
        private DateTime date = DateTime.MinValue;
        private decimal amount;
        private AppUser appUser;
        private Definition adjustmentReason;
        private string notes = string.Empty;
        /// <summary>
        /// DateTime.Today carries no time part, so a new object's creation date is midnight of the
        /// current local day.
        /// </summary>
        private DateTime dateCreated = DateTime.Today;
        private DateTime lastUpdated = DateTime.MinValue;
        private byte[] dBRowVersion;

        public AccountAdjustment()
        {
            id = 0;
            // The referenced entities start as new empty objects rather than null, so reading
            // Customer.ID on a fresh adjustment works; the setters still accept null, which is why
            // the IsDirty getter checks for it.
            customer = new Customer();
            date = DateTime.MinValue;
            amount = 0m;
            appUser = new AppUser();
            adjustmentReason = new Definition();
            notes = string.Empty;
            dateCreated = DateTime.Today;
            lastUpdated = DateTime.MinValue;
            dBRowVersion = null;
            // The flag is cleared after SetDefaults so that nothing it applies leaves a new object
            // looking edited.
            SetDefaults();
            IsDirty = false;
        }

        /// <summary>
        /// Only the key is set here; every other value keeps what the parameterless constructor,
        /// which runs first, gave it.
        /// </summary>
        public AccountAdjustment(int id)
        : this()
        {
            this.id = id;
            IsDirty = false;
        }

        /// <summary>
        /// Values go straight into the fields instead of through the setters, so filling the object
        /// never marks it dirty; the objects passed in are held as given.
        /// </summary>
        public AccountAdjustment(int id, Customer customer, DateTime date, decimal amount, AppUser appUser, Definition adjustmentReason, string notes, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion)
        : this()
        {
            this.id = id;
            this.customer = customer;
            this.date = date;
            this.amount = amount;
            this.appUser = appUser;
            this.adjustmentReason = adjustmentReason;
            this.notes = notes;
            this.dateCreated = dateCreated;
            this.lastUpdated = lastUpdated;
            this.dBRowVersion = dBRowVersion;
            IsDirty = false;
        }

        public int ID
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    IsDirty = true;
                }
            }
        }

        public Customer Customer
        {
            get { return customer; }
            set
            {
                // This uses whatever != the Customer type defines; without an overload it compares
                // references, so assigning a different object with the same content still marks
                // the adjustment dirty.
                if (customer != value)
                {
                    customer = value;
                    IsDirty = true;
                }
            }
        }

        public DateTime Date
        {
            get { return date; }
            set
            {
                if (date != value)
                {
                    date = value;
                    IsDirty = true;
                }
            }
        }

        public decimal Amount
        {
            get { return amount; }
            set
            {
                if (amount != value)
                {
                    amount = value;
                    IsDirty = true;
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
                    IsDirty = true;
                }
            }
        }

        public Definition AdjustmentReason
        {
            get { return adjustmentReason; }
            set
            {
                if (adjustmentReason != value)
                {
                    adjustmentReason = value;
                    IsDirty = true;
                }
            }
        }

        public string Notes
        {
            get { return notes; }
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
            get { return dateCreated; }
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
            get { return lastUpdated; }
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
                // Arrays compare by reference, so assigning a new array with identical bytes still
                // counts as a change.
                if (dBRowVersion != value)
                {
                    dBRowVersion = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Only the getter is overridden, so assigning false goes to the base setter and clears
        /// this object's own flag only; a dirty Customer, AppUser or reason still makes this return
        /// true.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                bool localIsDirty = base.IsDirty;

                // A null reference is skipped instead of throwing, and contributes nothing to the
                // result.
                localIsDirty |= customer != null && customer.IsDirty;
                localIsDirty |= appUser != null && appUser.IsDirty;
                localIsDirty |= adjustmentReason != null && adjustmentReason.IsDirty;

                return localIsDirty;
            }
        }
    }

}
