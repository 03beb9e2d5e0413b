/*
 * Holds one appointment series as an entity with change tracking and an owned list of its
 * appointments. The parameterless constructor sets defaults, creates an empty list, calls
 * SetDefaults and clears the dirty flag, and the other constructors run it first. Setters mark the
 * series dirty only when a value changes. The appointment list can be edited through its getter
 * without affecting that flag, because the IsDirty override returns the base flag alone.
 */
using System;
using System.Collections.Generic;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
    public class AppointmentSeries : BaseEntity
    {
        private Int32 id;
        private string notes = string.Empty;
        private DateTime dateCreated = DateTime.Today;
        private DateTime lastUpdated = DateTime.MinValue;
        private byte[] dBRowVersion;
        private List<Appointment> appointments;

        public Appointment FindAppointment(int appointmentID)
        {
            // Scans Appointments in order and returns the first with a matching ID, so with
            // duplicate IDs the earliest wins; null means no match, and an empty list returns null
            // at once.
            foreach (Appointment appointment in Appointments)
            {
                if (appointment.ID == appointmentID)
                {
                    return appointment;
                }
            }

            return null;
        }

        public AppointmentSeries()
        {
            id = 0;
            notes = string.Empty;
            dateCreated = DateTime.Today;
            lastUpdated = DateTime.MinValue;
            dBRowVersion = null;
            // The list is created here and the class has no setter for it, so callers add and
            // remove appointments through the list the getter returns.
            appointments = new List<Appointment>();

            SetDefaults();

            IsDirty = false;
        }

        public AppointmentSeries(Int32 id) : this()
        {
            this.id = id;

            IsDirty = false;
        }

        public AppointmentSeries
            (
            Int32 id,
            String notes,
            DateTime dateCreated,
            DateTime lastUpdated,
            byte[] dBRowVersion
            )
            : this()
        {
            this.id = id;
            // Notes is taken as given, so a null here replaces the empty-string default.
            this.notes = notes;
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

        public String Notes
        {
            get
            {
                return notes;
            }
            set
            {
                // String != compares contents, so assigning an equal string does not mark the
                // series dirty.
                if (notes != value)
                {
                    notes = value;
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
                // A new array with the same bytes still counts as a change, since arrays compare
                // by reference.
                if (dBRowVersion != value)
                {
                    dBRowVersion = value;
                    IsDirty = true;
                }
            }
        }

        public List<Appointment> Appointments
        {
            get { return appointments; }
        }

        public override bool IsDirty
        {
            get
            {
                return base.IsDirty;
            }
        }
    }
}
