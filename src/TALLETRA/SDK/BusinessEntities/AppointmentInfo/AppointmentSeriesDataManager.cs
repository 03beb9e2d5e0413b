/*
 * Reads appointment series, attaches to each series the appointments that point at it, and saves a
 * series together with its appointments in one transaction. Both list-building read methods pass
 * their series to PopulateAppointments. That method reads the appointments for the whole list in
 * one ReadAll call, groups them by AppointmentSeriesID and replaces each series' Appointments
 * collection. The attached appointments get no items, owners, attendees or reminders here.
 * SaveAppointmentSeries writes only each appointment's own row.
 */
using System.Collections.Generic;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;


namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
    public class AppointmentSeriesDataManager : BaseDataManager
    {
        #region constructors

        internal AppointmentSeriesDataManager()
        {
        }
        #endregion constructors

        #region methods

        #region read methods

        /// <summary>
        /// Wraps the single series in a list to reuse PopulateAppointments, which opens a second
        /// connection while this one is still open.
        /// </summary>
        public AppointmentSeries ReadAppointmentSeries(int appointmentSeriesID)
        {
            AppointmentSeries appointmentSeries = null;

            using (ConnectionWrapper sqlConnection = Sql.GetConnection())
            {
                appointmentSeries = AppointmentSeriesPersistence.Read(sqlConnection, appointmentSeriesID);

                List<AppointmentSeries> appointmentSerieses = new List<AppointmentSeries>();
                appointmentSerieses.Add(appointmentSeries);

                this.PopulateAppointments(appointmentSerieses);
            }

            return appointmentSeries;
        }

        /// <summary>
        /// Every series row is loaded, and the appointments for all of them are attached in one
        /// batch.
        /// </summary>
        public List<AppointmentSeries> ReadAppointmentSerieses()
        {
            using (ConnectionWrapper sqlConnection = Sql.GetConnection())
            {
                List<AppointmentSeries> appointmentSerieses = AppointmentSeriesPersistence.ReadAll(sqlConnection);

                this.PopulateAppointments(appointmentSerieses);

                return appointmentSerieses;
            }
        }

        /// <summary>
        /// Keys the series by ID, and a repeated ID makes Add throw ArgumentException.
        /// </summary>
        public Dictionary<int, AppointmentSeries> ReadAppointmentSeriesDictionary()
        {
            Dictionary<int, AppointmentSeries> appointmentSeriesDictionary = new Dictionary<int, AppointmentSeries>();

            List<AppointmentSeries> appointmentSerieses = ReadAppointmentSerieses();
            foreach(AppointmentSeries appointmentSeries in appointmentSerieses)
            {
                appointmentSeriesDictionary.Add(appointmentSeries.ID, appointmentSeries);
            }

            return appointmentSeriesDictionary;
        }

        #endregion read methods

        #region save methods

        /// <summary>
        /// Follows the same ordering as SaveAppointment: a kept series is written before its
        /// appointments and a deleted one after them. Complete runs only when every save returned
        /// true.
        /// </summary>
        public bool SaveAppointmentSeries(AppointmentSeries appointmentSeries)
        {
            bool success = true;
            ArgumentValidation.CheckNull(appointmentSeries, "appointmentSeries");

            using (TransactionWrapper sqlTransaction = Sql.GetTransaction())
            {
                using (ConnectionWrapper sqlConnection = Sql.GetConnection())
                {
                    if (!appointmentSeries.MarkedForDeletion)
                    {
                        success &= AppointmentSeriesPersistence.Save(sqlConnection, appointmentSeries);
                    }

                    foreach (Appointment appointment in appointmentSeries.Appointments)
                    {
                        // Deleting the series marks each appointment for deletion. The series ID
                        // is copied onto each appointment after a kept series row has been
                        // written.
                        appointment.MarkedForDeletion |= appointmentSeries.MarkedForDeletion;
                        appointment.AppointmentSeriesID = appointmentSeries.ID;

                        // &= keeps saving the remaining appointments after a failure and only
                        // records the failure in success.
                        success &= AppointmentPersistence.Save(sqlConnection, appointment);
                    }

                    if (appointmentSeries.MarkedForDeletion)
                    {
                        success &= AppointmentSeriesPersistence.Save(sqlConnection, appointmentSeries);
                    }
                }
                if (success)
                {
                    sqlTransaction.Complete();
                }
            }

            return success;
        }

        #endregion save methods

        #region auxilliary methods

        /// <summary>
        /// Groups the batch by AppointmentSeriesID. For example, appointments with series IDs 3, 3
        /// and 5 give {3: [two], 5: [one]}, and a series with no match ends with an empty list
        /// after Clear.
        /// </summary>
        private void PopulateAppointments(List<AppointmentSeries> appointmentSerieses)
        {
            using (ConnectionWrapper sqlConnection = Sql.GetConnection())
            {
                List<Appointment> appointments = AppointmentPersistence.ReadAll(sqlConnection, appointmentSerieses);

                Dictionary<int, List<Appointment>> appointmentDictionary = new Dictionary<int, List<Appointment>>();
                List<Appointment> final;

                foreach (Appointment appointment in appointments)
                {
                    final = null;

                    if (appointmentDictionary.ContainsKey(appointment.AppointmentSeriesID))
                    {
                        final = appointmentDictionary[appointment.AppointmentSeriesID];
                    }
                    else
                    {
                        final = new List<Appointment>();
                        appointmentDictionary.Add(appointment.AppointmentSeriesID, final);
                    }

                    final.Add(appointment);
                }

                foreach (AppointmentSeries appointmentSeries in appointmentSerieses)
                {
                    appointmentSeries.Appointments.Clear();

                    if (appointmentDictionary.ContainsKey(appointmentSeries.ID))
                    {
                        appointmentSeries.Appointments.AddRange(appointmentDictionary[appointmentSeries.ID]);
                    }
                }
            }
        }

        #endregion auxilliary methods

        #endregion methods
    }
}
