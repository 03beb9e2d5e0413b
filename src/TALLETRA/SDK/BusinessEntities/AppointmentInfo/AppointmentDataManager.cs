/*
 * Reads appointments from the database, attaches the related records chosen by ReadOptions flags,
 * and writes an appointment with its child rows in one transaction. Each read method runs a query
 * and turns each row into an Appointment through AppointmentPersistence.Populate. It then passes
 * the resulting list to PopulateAppointmentChildren, which tests each flag and calls one loader
 * per requested collection. Each loader reads the children for the whole list with a single
 * ReadAll call, groups them by AppointmentID and replaces each appointment's collection. Loaders
 * open their own connections, so a read method can hold several connections at once.
 * SaveAppointment saves the parent before its children, or after them when the parent is being
 * deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;

using TORSATRA.SqlDriver;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
    public class AppointmentDataManager : BaseDataManager
    {
        #region enums

        /// <summary>
        /// Flags selecting which related data is read together with appointments.
        /// </summary>
        public enum ReadOptions
        {
            /// <summary>
            /// Reads no related data
            /// </summary>
            ReadNoChildren = 0,

            /// <summary>
            /// Replaces each appointment's Customer with a full record read by the ID the
            /// appointment already carries.
            /// </summary>
            ReadCustomer = 1,

            ReadAppointmentOwnerCollection = 2,

            /// <summary>
            /// A Details flag is only consulted when its collection flag is also set. For example,
            /// 4 alone reads nothing, while 2 | 4 = 6 reads owners and then their providers,
            /// provider groups, resources and resource groups.
            /// </summary>
            ReadAppointmentOwnerCollectionDetails = 4,

            ReadAppointmentAttendeeCollection = 16,

            ReadAppointmentAttendeeCollectionDetails = 32,

            ReadAppointmentReminderCollection = 64,

            ReadAppointmentReminderCollectionDetails = 128,

            ReadAppointmentItemCollection = 256,

            /// <summary>
            /// Reads the full Item for every appointment item, and only takes effect together with
            /// ReadAppointmentItemCollection (256 | 512 = 768).
            /// </summary>
            ReadAppointmentItemCollectionItem = 512,

            /// <summary>
            /// Reads all related data
            /// </summary>
            ReadAllChildren = 65535
        }

        #endregion enums

        #region constructors

        /// <summary>
        /// The constructor is internal, so only code in the same assembly creates instances.
        /// </summary>
        internal AppointmentDataManager()
        {
        }
        #endregion constructors

        #region methods

        #region read methods


        /// <summary>
        /// Reads one appointment by ID and wraps it in a one-element list so the batch child loader
        /// can be reused.
        /// </summary>
        public Appointment ReadAppointment(int appointmentID, ReadOptions readOptions)
        {
            using (ConnectionWrapper sqlConnection = Sql.GetConnection())
            {
                Appointment appointment = AppointmentPersistence.Read(sqlConnection, appointmentID);

                List<Appointment> appointments = new List<Appointment>();
                appointments.Add(appointment);

                this.PopulateAppointmentChildren(appointments, readOptions);

                // The flag is cleared after PopulateAppointmentChildren, so whatever the child
                // assignments did to it, the caller receives a clean object.
                appointment.IsDirty = false;

                return appointment;
            }
        }

        /// <summary>
        /// Loads every appointment row with no filter. A null table from GetSingleTable yields an
        /// empty list, which the child loader still receives.
        /// </summary>
        public List<Appointment> ReadAppointments(ReadOptions readOptions)
        {
            List<Appointment> appointments = new List<Appointment>();

            using (ConnectionWrapper sqlConnection = Sql.GetConnection())
            {
                string commandText = "SELECT * FROM Appointment";


                CommandWrapper sqlCommand = Sql.CreateCommand(commandText, sqlConnection);

                DataTable recordset = Sql.GetSingleTable(Sql.ExecuteDataSet(sqlCommand));

                if (recordset != null)
                {
                    foreach (DataRow record in recordset.Rows)
                    {
                        Appointment appointment = new Appointment();
                        AppointmentPersistence.Populate(appointment, sqlConnection, record);
                        appointments.Add(appointment);
                    }
                }

                // Called while this method's connection is still open, and each loader opens
                // another connection.
                this.PopulateAppointmentChildren(appointments, readOptions);

                return appointments;
            }
        }

        /// <summary>
        /// Returns appointments updated strictly after minLastUpdated whose status definition has
        /// the short description mapped from appointmentStatus, keyed by appointment ID.
        /// </summary>
        public Dictionary<int, Appointment> ReadAppointments(Base.Definition.AppointmentStatus appointmentStatus, DateTime minLastUpdated, ReadOptions readOptions)
        {
            Dictionary<int, Appointment> appointmentDictionary = new Dictionary<int, Appointment>();

            using (ConnectionWrapper sqlConnection = Sql.GetConnection())
            {
                // The WHERE test on the joined ShortDescription drops rows that have no matching
                // Definition, so the LEFT JOIN acts as an inner join here.
                string commandText = "SELECT Appointment.* FROM Appointment LEFT JOIN Definition AS AppointmentStatusDefinition " +
                                                              "ON Appointment.AppointmentStatus_DefID = AppointmentStatusDefinition.ID " +
                                                              "WHERE (Appointment.LastUpdated > @minLastUpdated) AND (AppointmentStatusDefinition.ShortDescription = @statusShortDescription) ";
                string statusDescription = Base.Definition.AppointmentStatusToShortDescription(appointmentStatus);

                CommandWrapper sqlCommand = Sql.CreateCommand(commandText, sqlConnection);
                Sql.SetParameter(sqlCommand, "@minLastUpdated", Schema.Appointment.LastUpdated, minLastUpdated);
                Sql.SetParameter(sqlCommand, "@statusShortDescription", Schema.Definition.ShortDescription, statusDescription);

                DataTable recordset = Sql.GetSingleTable(Sql.ExecuteDataSet(sqlCommand));

                if (recordset != null)
                {
                    foreach (DataRow record in recordset.Rows)
                    {
                        Appointment appointment = new Appointment();
                        AppointmentPersistence.Populate(appointment, sqlConnection, record);

                        // Dictionary.Add throws ArgumentException if two rows share an ID.
                        appointmentDictionary.Add(appointment.ID, appointment);
                    }
                }
            }

            // Children are loaded after the connection is closed. The list holds the same
            // Appointment objects, so the dictionary's values receive the children too.
            List<Appointment> appointments = new List<Appointment>(appointmentDictionary.Values);
            this.PopulateAppointmentChildren(appointments, readOptions);

            return appointmentDictionary;
        }

        /// <summary>
        /// Builds the dictionary from ReadAppointments after children have been loaded. A repeated
        /// ID makes Add throw ArgumentException.
        /// </summary>
        public Dictionary<int, Appointment> ReadAppointmentDictionary(ReadOptions readOptions)
        {
            Dictionary<int, Appointment> appointmentDictionary = new Dictionary<int, Appointment>();

            List<Appointment> appointments = this.ReadAppointments(readOptions);
            foreach (Appointment appointment in appointments)
            {
                appointmentDictionary.Add(appointment.ID, appointment);
            }

            return appointmentDictionary;
        }

        /// <summary>
        /// Returns appointments linked to the provider through AppointmentsByProvider whose time
        /// falls from startDate up to the end of endDate's day, ordered by time.
        /// </summary>
        public List<Appointment> ReadAppointmentsByProvider(int providerID, DateTime startDate, DateTime endDate, ReadOptions readOptions)
        {
            List<Appointment> appointments = new List<Appointment>();

            using (ConnectionWrapper sqlConnection = Sql.GetConnection())
            {
                // The upper bound is midnight after endDate's day, computed in SQL. An endDate of
                // 15:30 is sent as 00:00 of that day and DATEADD moves it one day on. An
                // appointment at 23:59 that day is included, and one at 00:00 the next day is not.
                // startDate keeps its time of day.
                string commandText = "SELECT Appointment.* FROM Appointment " +
                                                              "LEFT JOIN AppointmentsByProvider ON Appointment.ID = AppointmentsByProvider.AppointmentID " +
                                                              "WHERE (AppointmentTime >= @startDate) AND (AppointmentTime < DATEADD(day, 1, @endDate)) AND (ProviderID = @providerID) ";
                commandText += "ORDER BY AppointmentTime ";
                CommandWrapper sqlCommand = Sql.CreateCommand(commandText, sqlConnection);

                Sql.SetParameter(sqlCommand, "@startDate", Schema.Appointment.AppointmentTime, startDate);
                // Only the date part is sent, and the one-day step happens in the query.
                Sql.SetParameter(sqlCommand, "@endDate", Schema.Appointment.AppointmentTime, endDate.Date);
                Sql.SetParameter(sqlCommand, "@providerID", Schema.Provider.ID, providerID);

                DataTable recordset = Sql.GetSingleTable(Sql.ExecuteDataSet(sqlCommand));

                if (recordset != null)
                {
                    foreach (DataRow record in recordset.Rows)
                    {
                        Appointment appointment = new Appointment();
                        AppointmentPersistence.Populate(appointment, sqlConnection, record);
                        appointments.Add(appointment);
                    }
                }

                this.PopulateAppointmentChildren(appointments, readOptions);

                return appointments;
            }
        }

        /// <summary>
        /// Uses the same time window as ReadAppointmentsByProvider, but filters through
        /// AppointmentsByResource instead.
        /// </summary>
        public List<Appointment> ReadAppointmentsByResource(int resourceID, DateTime startDate, DateTime endDate, ReadOptions readOptions)
        {
            List<Appointment> appointments = new List<Appointment>();

            using (ConnectionWrapper sqlConnection = Sql.GetConnection())
            {
                string commandText = "SELECT Appointment.* "
                    + "FROM Appointment "
                    + "LEFT JOIN AppointmentsByResource ON Appointment.ID = AppointmentsByResource.AppointmentID "
                    + "WHERE (AppointmentTime >= @startDate) "
                    + "AND (AppointmentTime < @endDate) "
                    + "AND (resourceID = @resourceID) ";

                commandText += "ORDER BY AppointmentTime ";
                CommandWrapper sqlCommand = Sql.CreateCommand(commandText, sqlConnection);

                Sql.SetParameter(sqlCommand, "@startDate", Schema.Appointment.AppointmentTime, startDate);
                // Here the exclusive upper bound is computed in C#: endDate.Date.AddDays(1) is
                // midnight after endDate's day. An endDate on the day of DateTime.MaxValue makes
                // AddDays throw ArgumentOutOfRangeException.
                Sql.SetParameter(sqlCommand, "@endDate", Schema.Appointment.AppointmentTime, endDate.Date.AddDays(1));
                Sql.SetParameter(sqlCommand, "@resourceID", Schema.Provider.ID, resourceID);

                DataTable recordset = Sql.GetSingleTable(Sql.ExecuteDataSet(sqlCommand));

                if (recordset != null)
                {
                    foreach (DataRow record in recordset.Rows)
                    {
                        Appointment appointment = new Appointment();
                        AppointmentPersistence.Populate(appointment, sqlConnection, record);
                        appointments.Add(appointment);
                    }
                }

                this.PopulateAppointmentChildren(appointments, readOptions);

                return appointments;
            }
        }

        /// <summary>
        /// Returns all appointments with the given CustomerID. The query has no ORDER BY, so the
        /// list comes back in whatever order the database returns.
        /// </summary>
        public List<Appointment> ReadAppointmentsByCustomer(int customerID, ReadOptions readOptions)
        {
            List<Appointment> appointments = new List<Appointment>();

            using (ConnectionWrapper sqlConnection = Sql.GetConnection())
            {
                string commandText = "SELECT   Appointment.*  ";
                commandText += "FROM Appointment ";
                commandText += "WHERE Appointment.CustomerID =  @customerID";

                CommandWrapper sqlCommand = Sql.CreateCommand(commandText, sqlConnection);

                Sql.SetParameter(sqlCommand, "@customerID", Schema.Appointment.CustomerID, customerID);

                DataTable recordset = Sql.GetSingleTable(Sql.ExecuteDataSet(sqlCommand));

                if (recordset != null)
                {
                    foreach (DataRow record in recordset.Rows)
                    {
                        Appointment appointment = new Appointment();
                        AppointmentPersistence.Populate(appointment, sqlConnection, record);
                        appointments.Add(appointment);
                    }
                }

                this.PopulateAppointmentChildren(appointments, readOptions);

                return appointments;
            }
        }

        /// <summary>
        /// Finds the earliest appointment for the customer strictly after fromTime whose status
        /// short description is the literal 'SC'.
        /// </summary>
        public Appointment ReadNextScheduledAppointment(int customerID, DateTime fromTime, ReadOptions readOptions)
        {
            // Created up front so that, when no row matches, a blank Appointment is returned
            // instead of null. Children are still looked up for that blank appointment.
            Appointment appointment = new Appointment();

            using (ConnectionWrapper sqlConnection = Sql.GetConnection())
            {
                // TOP 1 with ascending AppointmentTime picks the earliest match, and the database
                // decides between appointments with equal times.
                string commandText = "SELECT TOP 1 Appointment.* FROM Appointment " +
                                                              "LEFT JOIN Definition AS AppointmentStatusDefinition " +
                                                              "ON Appointment.AppointmentStatus_DefID = AppointmentStatusDefinition.ID " +
                                                              "WHERE (Appointment.CustomerID = @customerID) " +
                                                              "AND (Appointment.AppointmentTime > @fromTime) " +
                                                              "AND (AppointmentStatusDefinition.ShortDescription = 'SC') " +
                                                              "ORDER BY Appointment.AppointmentTime ";

                CommandWrapper sqlCommand = Sql.CreateCommand(commandText, sqlConnection);

                Sql.SetParameter(sqlCommand, "@customerID", Schema.Customer.ID, customerID);
                Sql.SetParameter(sqlCommand, "@fromTime", Schema.Appointment.AppointmentTime, fromTime);

                DataRow record = Sql.GetSingleRow(Sql.ExecuteDataSet(sqlCommand));

                if (record != null)
                {
                    AppointmentPersistence.Populate(appointment, sqlConnection, record);
                }
            }

            List<Appointment> appointments = new List<Appointment>();
            appointments.Add(appointment);
            this.PopulateAppointmentChildren(appointments, readOptions);

            return appointment;
        }

        #endregion read methods

        #region save methods

        /// <summary>
        /// Saves the appointment and its items, owners, attendees and reminders inside one
        /// transaction. Returns true only if every save reported success.
        /// </summary>
        public bool SaveAppointment(Appointment appointment, bool removeFromSeries)
        {
            bool success = true;
            ArgumentValidation.CheckNull(appointment, "appointment");

            using (TransactionWrapper transaction = Sql.GetTransaction())
            {
                using (ConnectionWrapper sqlConnection = Sql.GetConnection())
                {
                    // Detaching from a series is done by zeroing AppointmentSeriesID before the
                    // appointment row is written.
                    if (removeFromSeries)
                    {
                        appointment.AppointmentSeriesID = 0;
                    }

                    // An appointment that is kept is written before its children, and the loops
                    // below copy appointment.ID into each child after that write.
                    if (!appointment.MarkedForDeletion)
                    {
                        // &= on bool does not short-circuit, so later saves still run after one
                        // fails, and the failure is only recorded in success.
                        success &= AppointmentPersistence.Save(sqlConnection, appointment);

                    }

                    foreach (AppointmentItem appointmentItem in appointment.AppointmentItems)
                    {
                        // Deleting the parent marks every item for deletion too. The flag is only
                        // raised here, never cleared.
                        appointmentItem.MarkedForDeletion |= appointment.MarkedForDeletion;
                        // An item whose Item.ID is 0 is also deleted, even when the appointment
                        // itself is kept.
                        appointmentItem.MarkedForDeletion |= (appointmentItem.Item.ID == 0);
                        appointmentItem.AppointmentID = appointment.ID;
                        success &= AppointmentItemPersistence.Save(sqlConnection, appointmentItem);
                    }

                    foreach (AppointmentOwner owner in appointment.AppointmentOwners)
                    {
                        owner.MarkedForDeletion |= appointment.MarkedForDeletion;
                        owner.AppointmentID = appointment.ID;
                        success &= AppointmentOwnerPersistence.Save(sqlConnection, owner);
                    }

                    foreach (AppointmentAttendee attendee in appointment.AppointmentAttendees)
                    {
                        attendee.MarkedForDeletion |= appointment.MarkedForDeletion;
                        attendee.AppointmentID = appointment.ID;
                        success &= AppointmentAttendeePersistence.Save(sqlConnection, attendee);
                    }

                    foreach (AppointmentReminder reminder in appointment.AppointmentReminders)
                    {
                        reminder.MarkedForDeletion |= appointment.MarkedForDeletion;
                        reminder.AppointmentID = appointment.ID;
                        success &= AppointmentReminderPersistence.Save(sqlConnection, reminder);
                    }

                    // A deleted appointment is written last, after its children have been saved
                    // with their deletion flags.
                    if (appointment.MarkedForDeletion)
                    {
                        success &= AppointmentPersistence.Save(sqlConnection, appointment);
                    }
                }
                // Complete is called only when every save succeeded; otherwise the transaction is
                // disposed without it.
                if (success)
                {
                    transaction.Complete();
                }
            }

            return success;
        }


        #endregion save methods


        #region auxilliary methods

        /// <summary>
        /// readDetails is recomputed before each loader call from that collection's Details flag.
        /// For example, 2 | 16 | 32 = 50 loads owners without details and attendees with their
        /// customers and contacts.
        /// </summary>
        private void PopulateAppointmentChildren(List<Appointment> appointments, ReadOptions readOptions)
        {
            bool readDetails = false;

            if ((readOptions & ReadOptions.ReadCustomer) != 0)
            {
                using (ConnectionWrapper sqlConnection = Sql.GetConnection())
                {
                    foreach (Appointment appointment in appointments)
                    {
                        // Uses the Customer ID already on each appointment, with one query per
                        // appointment on a connection of its own.
                        appointment.Customer = CustomerPersistence.Read(sqlConnection, appointment.Customer.ID);
                    }
                }
            }

            if ((readOptions & ReadOptions.ReadAppointmentOwnerCollection) != 0)
            {
                readDetails = ((readOptions & ReadOptions.ReadAppointmentOwnerCollectionDetails) != 0);
                this.PopulateAppointmentOwners(appointments, readDetails);
            }

            if ((readOptions & ReadOptions.ReadAppointmentAttendeeCollection) != 0)
            {
                readDetails = ((readOptions & ReadOptions.ReadAppointmentAttendeeCollectionDetails) != 0);
                this.PopulateAppointmentAttendees(appointments, readDetails);
            }

            if ((readOptions & ReadOptions.ReadAppointmentReminderCollection) != 0)
            {
                readDetails = ((readOptions & ReadOptions.ReadAppointmentReminderCollectionDetails) != 0);
                this.PopulateAppointmentReminders(appointments, readDetails);
            }

            if ((readOptions & ReadOptions.ReadAppointmentItemCollection) != 0)
            {
                readDetails = ((readOptions & ReadOptions.ReadAppointmentItemCollectionItem) != 0);
                this.PopulateAppointmentItems(appointments, readDetails);
            }
        }

        /// <summary>
        /// Loads all appointment items for the list in one ReadAll call, then gives each
        /// appointment the items whose AppointmentID matches its ID.
        /// </summary>
        private void PopulateAppointmentItems(List<Appointment> appointments, bool readDetails)
        {
            using (ConnectionWrapper sqlConnection = Sql.GetConnection())
            {
                // read the list of appointment items
                List<AppointmentItem> appointmentItems = AppointmentItemPersistence.ReadAll(sqlConnection, appointments);

                Dictionary<int, List<AppointmentItem>> appointmentItemToAppointmentDictionary = new Dictionary<int, List<AppointmentItem>>();
                List<AppointmentItem> finalList;

                foreach (AppointmentItem appointmentItem in appointmentItems)
                {
                    if (readDetails)
                    {
                        // One extra read per appointment item, on the same connection, replacing
                        // the item reference with the full record.
                        appointmentItem.Item = ItemPersistence.Read(sqlConnection, appointmentItem.Item.ID);
                    }

                    finalList = null;

                    // Grouping example: items with AppointmentID 7, 7 and 9 give {7: [first,
                    // second], 9: [third]}.
                    if (appointmentItemToAppointmentDictionary.ContainsKey(appointmentItem.AppointmentID))
                    {
                        finalList = appointmentItemToAppointmentDictionary[appointmentItem.AppointmentID];
                    }
                    else
                    {
                        finalList = new List<AppointmentItem>();
                        appointmentItemToAppointmentDictionary.Add(appointmentItem.AppointmentID, finalList);
                    }

                    finalList.Add(appointmentItem);
                }

                foreach (Appointment appointment in appointments)
                {
                    // Clearing first means an appointment with no matching items ends with an
                    // empty collection. Items grouped under an ID that is not in the list are
                    // dropped.
                    appointment.AppointmentItems.Clear();

                    if (appointmentItemToAppointmentDictionary.ContainsKey(appointment.ID))
                    {
                        appointment.AppointmentItems.AddRange(appointmentItemToAppointmentDictionary[appointment.ID]);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same batch-and-group pattern as PopulateAppointmentItems, applied to owners.
        /// </summary>
        private void PopulateAppointmentOwners(List<Appointment> appointments, bool readDetails)
        {
            using (ConnectionWrapper sqlConnection = Sql.GetConnection())
            {
                // read the list of appointment owners
                List<AppointmentOwner> appointmentOwners = AppointmentOwnerPersistence.ReadAll(sqlConnection, appointments);

                if (readDetails)
                {
                    foreach (AppointmentOwner owner in appointmentOwners)
                    {
                        // Only references with a positive ID are read again; the others keep the
                        // object they were first read with.
                        if (owner.Provider.ID > 0)
                        {
                            owner.Provider = ProviderPersistence.Read(sqlConnection, owner.Provider.ID);
                        }
                        if (owner.ProviderGroup.ID > 0)
                        {
                            owner.ProviderGroup = ProviderGroupPersistence.Read(sqlConnection, owner.ProviderGroup.ID);
                        }
                        if (owner.Resource.ID > 0)
                        {
                            owner.Resource = ResourcePersistence.Read(sqlConnection, owner.Resource.ID);
                        }
                        if (owner.ResourceGroup.ID > 0)
                        {
                            owner.ResourceGroup = ResourceGroupPersistence.Read(sqlConnection, owner.ResourceGroup.ID);
                        }
                    }
                }

                // now, some dictionary magic to clump together all the owners by owning appointment
                Dictionary<int, List<AppointmentOwner>> appointmentOwnersDictionary = new Dictionary<int, List<AppointmentOwner>>();
                List<AppointmentOwner> finalList;

                foreach (AppointmentOwner owner in appointmentOwners)
                {
                    finalList = null;

                    if (appointmentOwnersDictionary.ContainsKey(owner.AppointmentID))
                    {
                        finalList = appointmentOwnersDictionary[owner.AppointmentID];
                    }
                    else
                    {
                        finalList = new List<AppointmentOwner>();
                        appointmentOwnersDictionary.Add(owner.AppointmentID, finalList);
                    }

                    finalList.Add(owner);
                }

                foreach (Appointment appointment in appointments)
                {
                    // The collection is replaced rather than appended to, so loading twice does
                    // not duplicate owners.
                    appointment.AppointmentOwners.Clear();

                    if (appointmentOwnersDictionary.ContainsKey(appointment.ID))
                    {
                        appointment.AppointmentOwners.AddRange(appointmentOwnersDictionary[appointment.ID]);
                    }
                }
            }
        }

        /// <summary>
        /// Attendees follow the same pattern. When details are requested, the Customer and Contact
        /// of each attendee are replaced if their IDs are positive.
        /// </summary>
        private void PopulateAppointmentAttendees(List<Appointment> appointments, bool readDetails)
        {
            using (ConnectionWrapper sqlConnection = Sql.GetConnection())
            {
                // read the list of appointment attendees
                List<AppointmentAttendee> appointmentAttendees = AppointmentAttendeePersistence.ReadAll(sqlConnection, appointments);

                if (readDetails)
                {
                    foreach (AppointmentAttendee attendee in appointmentAttendees)
                    {
                        if (attendee.Customer.ID > 0)
                        {
                            attendee.Customer = CustomerPersistence.Read(sqlConnection, attendee.Customer.ID);
                        }
                        if (attendee.Contact.ID > 0)
                        {
                            attendee.Contact = ContactPersistence.Read(sqlConnection, attendee.Contact.ID);
                        }
                    }
                }

                // now, some dictionary magic to clump together all the attendees by owning appointment
                Dictionary<int, List<AppointmentAttendee>> appointmentAttendeeDictionary = new Dictionary<int, List<AppointmentAttendee>>();
                List<AppointmentAttendee> finalList;

                foreach (AppointmentAttendee attendee in appointmentAttendees)
                {
                    finalList = null;

                    if (appointmentAttendeeDictionary.ContainsKey(attendee.AppointmentID))
                    {
                        finalList = appointmentAttendeeDictionary[attendee.AppointmentID];
                    }
                    else
                    {
                        finalList = new List<AppointmentAttendee>();
                        appointmentAttendeeDictionary.Add(attendee.AppointmentID, finalList);
                    }

                    finalList.Add(attendee);
                }

                foreach (Appointment appointment in appointments)
                {
                    appointment.AppointmentAttendees.Clear();

                    if (appointmentAttendeeDictionary.ContainsKey(appointment.ID))
                    {
                        appointment.AppointmentAttendees.AddRange(appointmentAttendeeDictionary[appointment.ID]);
                    }
                }
            }
        }

        /// <summary>
        /// Reminders follow the same pattern. When details are requested, only the Provider is read
        /// again, and only for IDs greater than zero.
        /// </summary>
        private void PopulateAppointmentReminders(List<Appointment> appointments, bool readDetails)
        {

            using (ConnectionWrapper sqlConnection = Sql.GetConnection())
            {
                // read the list of appointment reminders
                List<AppointmentReminder> appointmentReminders = AppointmentReminderPersistence.ReadAll(sqlConnection, appointments);

                if (readDetails)
                {
                    foreach (AppointmentReminder reminder in appointmentReminders)
                    {
                        if (reminder.Provider.ID > 0)
                        {
                            reminder.Provider = ProviderPersistence.Read(sqlConnection, reminder.Provider.ID);
                        }
                    }
                }

                // now, some dictionary magic to clump together all the reminders by owning appointment
                Dictionary<int, List<AppointmentReminder>> appointmentReminderDictionary = new Dictionary<int, List<AppointmentReminder>>();
                List<AppointmentReminder> finalList;

                foreach (AppointmentReminder reminder in appointmentReminders)
                {
                    finalList = null;

                    if (appointmentReminderDictionary.ContainsKey(reminder.AppointmentID))
                    {
                        finalList = appointmentReminderDictionary[reminder.AppointmentID];
                    }
                    else
                    {
                        finalList = new List<AppointmentReminder>();
                        appointmentReminderDictionary.Add(reminder.AppointmentID, finalList);
                    }

                    finalList.Add(reminder);
                }

                foreach (Appointment appointment in appointments)
                {
                    // Each reminder list is rebuilt from this batch alone, so reminders added in
                    // memory but not yet saved are discarded.
                    appointment.AppointmentReminders.Clear();

                    if (appointmentReminderDictionary.ContainsKey(appointment.ID))
                    {
                        appointment.AppointmentReminders.AddRange(appointmentReminderDictionary[appointment.ID]);
                    }
                }
            }
        }

        #endregion auxilliary methods

        #endregion methods
    }
}
