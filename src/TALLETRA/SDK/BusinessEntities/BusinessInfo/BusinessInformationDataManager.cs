/*
 * Loads and saves the business information record together with its work schedules, each through
 * its own persistence class. Reading fetches every BusinessInformation row, attaches schedules
 * grouped by BusinessInformationID, and returns the first entry. Saving runs inside a
 * TransactionWrapper and commits only when every individual save reports success.
 */
namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    using System.Collections.Generic;

    using SqlDriver;
    using Framework;

    public class BusinessInformationDataManager : Base.BaseDataManager
    {
        internal BusinessInformationDataManager()
        { }

        public BusinessInformation ReadBusinessInformation()
        {
            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                List<BusinessInformation> bizInfoList = BusinessInformationPersistence.ReadAll(conn);
                PopulateWorkSchedules(bizInfoList);
                // Only the first row is returned; if the table is empty, indexing the empty list
                // throws ArgumentOutOfRangeException.
                return bizInfoList[0];
            }
        }

        /// <summary>
        /// Saves the provided BusinessInformation object. The entire object is always saved.  Deleted work schedules are physically deleted from the database.
        /// </summary>
        /// <param name="businessInformation">A BusinessInformation instance.</param>
        /// <returns>True indicating success, otherwise false.</returns>
        public bool SaveBusinessInformation(BusinessInformation businessInformation)
        {
            bool saved = true;

            // Validate method arguments
            ArgumentValidation.CheckNull(businessInformation, "businessInformation");

            // Execute in transaction
            using (TransactionWrapper trans = Sql.GetTransaction())
            {
                using (ConnectionWrapper conn = Sql.GetConnection())
                {
                    // Order matters here. A kept parent is saved before its schedules, so the ID
                    // copied into each schedule is the one that save produced. A deleted parent is
                    // saved only after its schedules have been deleted.
                    if (!businessInformation.MarkedForDeletion)
                    {
                        saved &= BusinessInformationPersistence.Save(conn, businessInformation);
                    }

                    foreach (WorkSchedule schedule in businessInformation.WorkSchedules)
                    {
                        // When businessInformation is marked for deletion, we also force deletion of the info's child workSchedules
                        schedule.MarkedForDeletion |= businessInformation.MarkedForDeletion;
                        schedule.BusinessInformationID = businessInformation.ID;
                        saved &= WorkSchedulePersistence.Save(conn, schedule);
                    }
                    
                    // If we deleted the businessInformation object, save it here which will set its values appropriately.
                    if (businessInformation.MarkedForDeletion)
                    {
                        saved &= BusinessInformationPersistence.Save(conn, businessInformation);
                    }
                }

                // Complete is called only when everything succeeded. Leaving the using block
                // without it disposes the scope uncompleted, so the work is rolled back.
                if (saved)
                {
                    trans.Complete();
                }
            }

            return saved;
        }

        private void PopulateWorkSchedules(List<BusinessInformation> businessInformations)
        {
            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                // All schedules are read in one query and grouped in memory by owner ID, instead
                // of querying once per BusinessInformation.
                List<WorkSchedule> schedules = WorkSchedulePersistence.ReadAll(conn);

                Dictionary<int, List<WorkSchedule>> schedulesIndexedByBizInfoID = new Dictionary<int,List<WorkSchedule>>();
                foreach (WorkSchedule schedule in schedules)
                {
                    List<WorkSchedule> bizInfoSchedules = null;
                    if (schedulesIndexedByBizInfoID.ContainsKey(schedule.BusinessInformationID))
                    {
                        bizInfoSchedules = schedulesIndexedByBizInfoID[schedule.BusinessInformationID];
                    }
                    else
                    {
                        bizInfoSchedules = new List<WorkSchedule>();
                        schedulesIndexedByBizInfoID.Add(schedule.BusinessInformationID, bizInfoSchedules);
                    }
                    bizInfoSchedules.Add(schedule);
                }

                foreach (BusinessInformation info in businessInformations)
                {
                    // Each list is cleared first so repeated loads do not duplicate entries; an
                    // owner with no schedules ends up with an empty list.
                    info.WorkSchedules.Clear();
                    if (schedulesIndexedByBizInfoID.ContainsKey(info.ID))
                    {
                        info.WorkSchedules.AddRange(schedulesIndexedByBizInfoID[info.ID]);
                    }
                }
            }
        }
    }
}
