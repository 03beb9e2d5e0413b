/*
 * Holds an appointment template: scalar scheduling settings, five Definition references for status
 * and status details, a CustomInfo, and lists of template items, owners and attendees. Change
 * tracking goes through BaseEntity's IsDirty. Each property setter marks the object dirty only
 * when the value actually changes, and the constructors clear the flag after assigning fields. The
 * IsDirty override also reports dirty when any nested Definition or the CustomInfo is dirty. The
 * three child lists are exposed directly and are not consulted by IsDirty. Read-only properties
 * derive display text and a price total from the lists, and the Find methods look up owners by ID.
 */
using System;
using System.Collections.Generic;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.Framework;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
    public class AppointmentTemplate : BaseEntity
    {
        private int id;
        private string description = string.Empty;
        private Definition appointmentStatus;
        private Definition tentativeAppointmentStatusDetail;
        private Definition scheduledAppointmentStatusDetail;
        private Definition noShowAppointmentStatusDetail;
        private Definition blockedAppointmentStatusDetail;
        /// <summary>
        /// Duration in minutes; ElapsedTimeSpan converts it to and from a TimeSpan.
        /// </summary>
        private int elapsedTime;
        private bool isAllDay;
        private bool isReminderSet;
        private int reminderMinutes;
        private string additionalInformation = string.Empty;
        private string notes = string.Empty;
        private CustomInfo customInfo;
        private DateTime dateCreated = DateTime.Today;
        private DateTime lastUpdated = DateTime.MinValue;
        private byte[] dBRowVersion;
        private List<AppointmentTemplateItem> appointmentTemplateItems;
        private List<AppointmentTemplateOwner> appointmentTemplateOwners;
        private List<AppointmentTemplateAttendee> appointmentTemplateAttendees;

        /// <summary>
        /// Builds a template with non-null Definitions, a CustomInfo and empty child lists, then
        /// applies SetDefaults. IsDirty is cleared last, so whatever SetDefaults assigns does not
        /// count as a change.
        /// </summary>
        public AppointmentTemplate()
        {
            this.id = 0;
            this.description = string.Empty;
            this.appointmentStatus = new Definition();
            this.tentativeAppointmentStatusDetail = new Definition();
            this.scheduledAppointmentStatusDetail = new Definition();
            this.noShowAppointmentStatusDetail = new Definition();
            this.blockedAppointmentStatusDetail = new Definition();
            this.elapsedTime = 0;
            this.isAllDay = false;
            this.isReminderSet = false;
            this.reminderMinutes = 0;
            this.additionalInformation = string.Empty;
            this.notes = string.Empty;
            this.customInfo = new CustomInfo();
            this.dateCreated = DateTime.Today;
            this.lastUpdated = DateTime.MinValue;
            this.dBRowVersion = null;

            this.appointmentTemplateItems = new List<AppointmentTemplateItem>();
            this.appointmentTemplateOwners = new List<AppointmentTemplateOwner>();
            this.appointmentTemplateAttendees = new List<AppointmentTemplateAttendee>();

            SetDefaults();

            base.IsDirty = false;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the lists and defaults exist first. The id
        /// is written to the field directly, bypassing the setter, and the flag is cleared so the
        /// object starts clean.
        /// </summary>
        public AppointmentTemplate(int id) : this()
        {
            this.id = id;
            base.IsDirty = false;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the child lists start empty and the
        /// arguments then overwrite any defaults. Arguments are stored as given, including null
        /// Definitions or a null CustomInfo, which the IsDirty getter tolerates.
        /// </summary>
        public AppointmentTemplate(int id, string description, Definition appointmentStatus, Definition tentativeAppointmentStatusDetail, Definition scheduledAppointmentStatusDetail, Definition noShowAppointmentStatusDetail, Definition blockedAppointmentStatusDetail, int elapsedTime, bool isAllDay, bool isReminderSet, int reminderMinutes, string additionalInformation, string notes, CustomInfo customInfo, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this()
        {
            this.id = id;
            this.description = description;
            this.appointmentStatus = appointmentStatus;
            this.tentativeAppointmentStatusDetail = tentativeAppointmentStatusDetail;
            this.scheduledAppointmentStatusDetail = scheduledAppointmentStatusDetail;
            this.noShowAppointmentStatusDetail = noShowAppointmentStatusDetail;
            this.blockedAppointmentStatusDetail = blockedAppointmentStatusDetail;
            this.elapsedTime = elapsedTime;
            this.isAllDay = isAllDay;
            this.isReminderSet = isReminderSet;
            this.reminderMinutes = reminderMinutes;
            this.additionalInformation = additionalInformation;
            this.notes = notes;
            this.customInfo = customInfo;
            this.dateCreated = dateCreated;
            this.lastUpdated = lastUpdated;
            this.dBRowVersion = dBRowVersion;

            base.IsDirty = false;
        }

        /// <summary>
        /// Every setter below follows this pattern: assign and mark dirty only on change, so
        /// setting the same value keeps a clean object clean. Strings compare by value.
        /// </summary>
        public int ID
        {
            get { return id; }
            set { if (id != value) { id = value; IsDirty = true; } }
        }

        public string Description
        {
            get { return description; }
            set { if (description != value) { description = value; IsDirty = true; } }
        }

        /// <summary>
        /// Replacing the Definition reference marks this object dirty here. Edits made inside the
        /// referenced Definition are picked up by the IsDirty override instead.
        /// </summary>
        public Definition AppointmentStatus
        {
            get { return appointmentStatus; }
            set { if (appointmentStatus != value) { appointmentStatus = value; IsDirty = true; } }
        }

        public Definition TentativeAppointmentStatusDetail
        {
            get { return tentativeAppointmentStatusDetail; }
            set { if (tentativeAppointmentStatusDetail != value) { tentativeAppointmentStatusDetail = value; IsDirty = true; } }
        }

        public Definition ScheduledAppointmentStatusDetail
        {
            get { return scheduledAppointmentStatusDetail; }
            set { if (scheduledAppointmentStatusDetail != value) { scheduledAppointmentStatusDetail = value; IsDirty = true; } }
        }

        public Definition NoShowAppointmentStatusDetail
        {
            get { return noShowAppointmentStatusDetail; }
            set { if (noShowAppointmentStatusDetail != value) { noShowAppointmentStatusDetail = value; IsDirty = true; } }
        }

        public Definition BlockedAppointmentStatusDetail
        {
            get { return blockedAppointmentStatusDetail; }
            set { if (blockedAppointmentStatusDetail != value) { blockedAppointmentStatusDetail = value; IsDirty = true; } }
        }

        public int ElapsedTime
        {
            get { return elapsedTime; }
            set { if (elapsedTime != value) { elapsedTime = value; IsDirty = true; } }
        }

        public bool IsAllDay
        {
            get { return isAllDay; }
            set { if (isAllDay != value) { isAllDay = value; IsDirty = true; } }
        }

        public bool IsReminderSet
        {
            get { return isReminderSet; }
            set { if (isReminderSet != value) { isReminderSet = value; IsDirty = true; } }
        }

        public int ReminderMinutes
        {
            get { return reminderMinutes; }
            set { if (reminderMinutes != value) { reminderMinutes = value; IsDirty = true; } }
        }

        public string AdditionalInformation
        {
            get { return additionalInformation; }
            set { if (additionalInformation != value) { additionalInformation = value; IsDirty = true; } }
        }

        public string Notes
        {
            get { return notes; }
            set { if (notes != value) { notes = value; IsDirty = true; } }
        }

        public CustomInfo CustomInfo
        {
            get { return customInfo; }
            set { if (customInfo != value) { customInfo = value; IsDirty = true; } }
        }

        public DateTime DateCreated
        {
            get { return dateCreated; }
            set { if (dateCreated != value) { dateCreated = value; IsDirty = true; } }
        }

        public DateTime LastUpdated
        {
            get { return lastUpdated; }
            set { if (lastUpdated != value) { lastUpdated = value; IsDirty = true; } }
        }

        /// <summary>
        /// Arrays compare by reference, so assigning a new array with identical bytes still marks
        /// the object dirty.
        /// </summary>
        public byte[] DBRowVersion
        {
            get { return dBRowVersion; }
            set { if (dBRowVersion != value) { dBRowVersion = value; IsDirty = true; } }
        }

        /// <summary>
        /// Returns the live list. Adding or removing entries changes the template but does not
        /// affect IsDirty.
        /// </summary>
        public List<AppointmentTemplateItem> AppointmentTemplateItems
        {
            get { return this.appointmentTemplateItems; }
        }

        public List<AppointmentTemplateOwner> AppointmentTemplateOwners
        {
            get { return this.appointmentTemplateOwners; }
        }

        public List<AppointmentTemplateAttendee> AppointmentTemplateAttendees
        {
            get { return this.appointmentTemplateAttendees; }
        }

        /// <summary>
        /// Combines the base flag with the dirty state of each non-null nested Definition and of
        /// the CustomInfo. This override supplies only the getter, so the IsDirty = true
        /// assignments in the setters go to the base setter.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                bool isDirty = base.IsDirty;

                isDirty |= (appointmentStatus != null && appointmentStatus.IsDirty);
                isDirty |= (tentativeAppointmentStatusDetail != null && tentativeAppointmentStatusDetail.IsDirty);
                isDirty |= (scheduledAppointmentStatusDetail != null && scheduledAppointmentStatusDetail.IsDirty);
                isDirty |= (noShowAppointmentStatusDetail != null && noShowAppointmentStatusDetail.IsDirty);
                isDirty |= (blockedAppointmentStatusDetail != null && blockedAppointmentStatusDetail.IsDirty);
                isDirty |= (customInfo != null && customInfo.IsDirty);

                return isDirty;
            }
        }

        public TimeSpan ElapsedTimeSpan
        {
            get
            {
                // Treats ElapsedTime as minutes: 90 gives 1:30:00. The setter truncates fractional
                // minutes, so 90 minutes 45 seconds (90.75) stores 90.
                return new TimeSpan(0, ElapsedTime, 0);
            }
            set
            {
                this.ElapsedTime = (int) value.TotalMinutes;
            }
        }

        public string ItemCodes
        {
            get
            {
                // Collects the code of every item, including items MarkedForDeletion, unlike
                // TotalItemPrice. Formatter.FormatList joins the codes.
                List<string> codes = new List<string>();

                foreach (AppointmentTemplateItem aptItem in appointmentTemplateItems)
                    codes.Add(aptItem.Item.Code);

                return Formatter.FormatList(codes);
            }
        }

        public string ProviderNames
        {
            get
            {
                List<string> names = new List<string>();

                // Each owner adds at most one name, from the first of Provider, ProviderGroup or
                // Specialty with a non-zero ID. An owner with both a provider and a group yields
                // only the provider name, and an owner whose three IDs are all 0 adds nothing.
                foreach (AppointmentTemplateOwner aptOwner in appointmentTemplateOwners)
                {
                    if (aptOwner.Provider.ID != 0)
                        names.Add(aptOwner.Provider.Name);
                    else if (aptOwner.ProviderGroup.ID != 0)
                        names.Add(aptOwner.ProviderGroup.Name);
                    else if (aptOwner.Specialty.ID != 0)
                        names.Add(aptOwner.Specialty.Description);
                }

                return Formatter.FormatList(names);
            }
        }

        public string ResourceNames
        {
            get
            {
                List<string> names = new List<string>();
                
                // Uses the same precedence on the resource side: Resource, then ResourceGroup,
                // then ResourceType, with ResourceType contributing its Description.
                foreach (AppointmentTemplateOwner aptOwner in appointmentTemplateOwners) 
                {
                    if (aptOwner.Resource.ID != 0)
                        names.Add(aptOwner.Resource.Name);
                    else if (aptOwner.ResourceGroup.ID != 0)
                        names.Add(aptOwner.ResourceGroup.Name);
                    else if (aptOwner.ResourceType.ID != 0)
                        names.Add(aptOwner.ResourceType.Description);
                }

                return Formatter.FormatList(names);
            }
        }

        public decimal TotalItemPrice
        {
            get
            {
                // Starts at zero, so an empty list, or one whose items are all MarkedForDeletion,
                // totals 0.
                decimal totalPrice = new decimal();

                foreach (AppointmentTemplateItem item in appointmentTemplateItems)
                {
                    if (!item.MarkedForDeletion)
                        totalPrice += item.TotalPrice;
                }

                return totalPrice;
            }
        }

        // Search for an owner that matches by ID
        public AppointmentTemplateOwner FindProviderOwner(int providerID)
        {
            // Returns the first owner in list order whose Provider.ID matches, or null when none
            // does. Passing 0 matches the first owner whose Provider.ID is 0.
            foreach (AppointmentTemplateOwner aptOwner in appointmentTemplateOwners)
            {
                if (aptOwner.Provider.ID == providerID)
                    return aptOwner;
            }

            return null;
        }

        // Search for an owner that matches by ID
        public AppointmentTemplateOwner FindProviderGroupOwner(int providerGroupID)
        {
            // Works like FindProviderOwner but matches ProviderGroup.ID; the first match wins, and
            // null comes back when none matches.
            foreach (AppointmentTemplateOwner aptOwner in appointmentTemplateOwners)
            {
                if (aptOwner.ProviderGroup.ID == providerGroupID)
                    return aptOwner;
            }

            return null;
        }

        // Search for an owner that matches by ID
        public AppointmentTemplateOwner FindResourceOwner(int resourceID)
        {
            // Works like FindProviderOwner but matches Resource.ID; the first match wins, and null
            // comes back when none matches.
            foreach (AppointmentTemplateOwner aptOwner in appointmentTemplateOwners)
            {
                if (aptOwner.Resource.ID == resourceID)
                    return aptOwner;
            }

            return null;
        }

        // Search for an owner that matches by ID
        public AppointmentTemplateOwner FindResourceGroupOwner(int resourceGroupID)
        {
            // Works like FindProviderOwner but matches ResourceGroup.ID; the first match wins, and
            // null comes back when none matches.
            foreach (AppointmentTemplateOwner aptOwner in appointmentTemplateOwners)
            {
                if (aptOwner.ResourceGroup.ID == resourceGroupID)
                    return aptOwner;
            }

            return null;
        }
    }
}
