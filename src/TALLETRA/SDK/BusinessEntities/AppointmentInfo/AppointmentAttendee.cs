/*
 * Holds one attendee row of an appointment as an in-memory entity that tracks unsaved changes.
 * Each constructor first runs the parameterless one, which fills defaults, calls the base
 * SetDefaults and then clears the dirty flag, so a newly built attendee starts clean whatever data
 * it was given. Property setters raise the flag only when the new value differs. The IsDirty
 * getter also reports dirty when the attached Customer or Contact says it is dirty, so edits to
 * those child objects count as edits to the attendee.
 */
using System;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
    public class AppointmentAttendee : BaseEntity
    {
        private Int32 id;
        private Int32 appointmentID;
        private Int32 ordinalValue;
        private Customer customer;
        private Contact contact;
        /// <summary>
        /// DateCreated starts as today's date at midnight and LastUpdated as DateTime.MinValue; the
        /// parameterless constructor assigns the same values again.
        /// </summary>
        private DateTime dateCreated = DateTime.Today;
        private DateTime lastUpdated = DateTime.MinValue;
        private byte[] dBRowVersion;

        /// <summary>
        /// Constructs default entity.
        /// </summary>
        public AppointmentAttendee()
        {
            id = 0;
            appointmentID = 0;
            ordinalValue = 0;
            customer = new Customer();
            contact = new Contact();
            dateCreated = DateTime.Today;
            lastUpdated = DateTime.MinValue;
            dBRowVersion = null;

            // SetDefaults runs after the fields are set and before the flag is cleared, so any
            // property it changes does not leave the new entity dirty.
            SetDefaults();

            IsDirty = false;
        }

        /// <summary>
        /// Constructs entity with data.
        /// </summary>
        public AppointmentAttendee(Int32 id)
            : this()
        {
            // The field is written directly rather than through the ID property, so the new ID
            // raises no dirty flag.
            this.id = id;

            IsDirty = false;
        }

        /// <summary>
        /// Constructs entity with all properties filled.
        /// </summary>
        public AppointmentAttendee
            (
            Int32 id,
            Int32 appointmentID, 
            Int32 ordinalValue, 
            Customer customer, 
            Contact contact,
            DateTime dateCreated,
            DateTime lastUpdated,
            byte[] dBRowVersion
            )
            : this()
        {
            this.id = id;
            this.appointmentID = appointmentID;
            this.ordinalValue = ordinalValue;
            // Customer and Contact may be passed as null here; the IsDirty getter checks for null
            // before asking them.
            this.customer = customer;
            this.contact = contact;
            this.dateCreated = dateCreated;
            this.lastUpdated = lastUpdated;
            this.dBRowVersion = dBRowVersion;

            IsDirty = false;
        }

        public Int32 ID
        {
            get
            {
                return id;
            }
            set
            {
                if (id != value)
                {
                    id = value;
                    IsDirty = true;
                }
            }
        }

        public Int32 AppointmentID
        {
            get
            {
                return appointmentID;
            }
            set
            {
                if (appointmentID != value)
                {
                    appointmentID = value;
                    IsDirty = true;
                }
            }
        }

        public Int32 OrdinalValue
        {
            get
            {
                return ordinalValue;
            }
            set
            {
                if (ordinalValue != value)
                {
                    ordinalValue = value;
                    IsDirty = true;
                }
            }
        }

        public Customer Customer
        {
            get
            {
                return customer;
            }
            set
            {
                // Comparison is by reference: assigning a different Customer object with identical
                // data marks the attendee dirty, while reassigning the same instance does not,
                // even if that instance was edited; such edits still show through the IsDirty
                // getter.
                if (!Object.ReferenceEquals(customer, value))
                {
                    customer = value;
                    IsDirty = true;
                }
            }
        }

        public Contact Contact
        {
            get
            {
                return contact;
            }
            set
            {
                if (!Object.ReferenceEquals(contact, value))
                {
                    contact = value;
                    IsDirty = true;
                }
            }
        }

        public DateTime DateCreated
        {
            get
            {
                return dateCreated;
            }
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
            get
            {
                return lastUpdated;
            }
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
            get
            {
                return dBRowVersion;
            }
            set
            {
                // For arrays != compares references, so a new byte array holding the same bytes
                // still marks the entity dirty.
                if (dBRowVersion != value)
                {
                    dBRowVersion = value;
                    IsDirty = true;
                }
            }
        }

        public override bool IsDirty
        {
            get
            {
                bool isDirty = base.IsDirty;

                // Example: with the base flag cleared by a constructor but a Customer whose
                // IsDirty is true, false | true yields true, so the attendee reads dirty. Setting
                // IsDirty to false cannot hide child changes, because that assignment only clears
                // the base flag.
                isDirty |= customer != null && customer.IsDirty;
                isDirty |= contact != null && contact.IsDirty;

                return isDirty;
            }
        }
    }
}
