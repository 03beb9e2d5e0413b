using System.Collections.Generic;
using System.Data;
using System.Transactions;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;

using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using ResourceTable = TORSATRA.TALLETRA.SDK.Schema.Resource;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    /// <summary>
    /// Handles all operations for Resource objects.
    /// </summary>
    /// <remarks>
    /// An object of this type can be obtained through the <see cref="TheTALLETRABranch.GetDataManager"/> method.
    /// </remarks>
    /// <example>
    /// This sample demonstrates how to obtain a <see cref="ResourceDataManager"/> object.
    /// <code>
    ///     ResourceDataManager resourceDM = TheTALLETRABranch.GetDataManager().ResourceDataManager;
    /// </code>
    /// </example>
    public class ResourceDataManager : BaseDataManager
    {
		#region Constructor

		/// <summary>
		/// Assigned to the scope of Internal since this is a utility class for the BusinessEntities assembly.
		/// </summary>
        internal ResourceDataManager()
        {
        }

		#endregion

		#region Reading

        /// <summary>
        /// Reads a specific <see cref="Resource"/> by its unique code.
        /// </summary>
        /// <param name="code">The unique code of the resource to look up.</param>
        /// <exception cref="TORSATRA.Framework.DataConcurrencyException">This exception is thrown when another user has edited the record since the Read.</exception>
        /// <example>
        /// This sample demonstrates how to read a <see cref="Resource"/>.
        /// <code>
        ///     Resource result = resourceDM.ReadResource("R1");
        /// </code>
        /// </example>
        public Resource ReadResource(string code)
        {
            // If no row matches the code, a default Resource is returned rather than null. Its
            // work schedules are not loaded by this overload.
            Resource resource = new Resource();

			using (ConnectionWrapper connection = Sql.GetConnection())
			{
                string sql = "SELECT * FROM [Resource] WHERE Code = @code";
                CommandWrapper command = Sql.CreateCommand(sql, connection);
                Sql.SetParameter(command, "@code", ResourceTable.Code, code);
                DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
                if (table != null && table.Rows.Count > 0)
                {
                    // Only the first matching row is used if more than one resource has the code.
                    ResourcePersistence.Populate(resource, connection, table.Rows[0]);
                }
            }
            return resource;
        }

		/// <summary>
		/// Reads a specific <see cref="Resource"/>.
		/// </summary>
		/// <param name="resourceID">The unique id of the resource to look up.</param>
		/// <exception cref="TORSATRA.Framework.DataConcurrencyException">This exception is thrown when another user has edited the record since the Read.</exception>
		/// <example>
		/// This sample demonstrates how to read a <see cref="Resource"/>.
		/// <code>
		///     Resource result = resourceDM.ReadResource(1);
		/// </code>
		/// </example>
		public Resource ReadResource(int resourceID)
		{
			Resource result = null;

			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				result = ResourcePersistence.Read(connection, resourceID);

                // Populate work schedules
                List<Resource> resources = new List<Resource>();
                resources.Add(result);
                // PopulateWorkSchedules opens its own connection, separate from the one used for
                // the read above.
                PopulateWorkSchedules(resources);
			}
			return result;
		}

		/// <summary>
		/// Reads all <see cref="Resource"/>s in the system.
        /// </summary>
        /// <exception cref="TORSATRA.Framework.DataConcurrencyException">This exception is thrown when another user has edited the record since the Read.</exception>
		/// <example>
		/// This sample demonstrates how to read all <see cref="Resource"/>s.
		/// <code>
		///     List&lt;Resource&gt; result = resourceDM.ReadResources();
		/// </code>
		/// </example>
		public List<Resource> ReadResources()
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				List<Resource> result = ResourcePersistence.ReadAll(connection);
                PopulateWorkSchedules(result);
                return result;
			}
		}

        /// <summary>
        /// Reads all <see cref="Resource"/>s objects and puts them into a dictionary based on ID.
        /// </summary>
        /// <exception cref="TORSATRA.Framework.DataConcurrencyException">This exception is thrown when another user has edited the record since the Read.</exception>
        /// <example>
        /// This sample demonstrates how to read a Dictionary of all <see cref="Resource"/>s.
        /// <code>
        ///     Dictionary&lt;int, Resource&gt; result = resourceDM.ReadResourceDictionary();
        /// </code>
        /// </example>
        public Dictionary<int, Resource> ReadResourceDictionary()
        {
            Dictionary<int, Resource> resourceDictionary = new Dictionary<int, Resource>();
            List<Resource> resourceList = ReadResources();
            foreach (Resource resource in resourceList)
            {
                // A duplicate ID, such as 0, makes Add throw.
                resourceDictionary.Add(resource.ID, resource);
            }
            return resourceDictionary;
        }
		#endregion

		#region Saving
        /// <summary>
        /// Saves an existing resource.
        /// If the object is marked for deletion, the data record will be deleted.
        /// </summary>
        /// <param name="resource">the resource to save.</param>
        /// <returns>True if successful.</returns>
        /// <exception cref="TORSATRA.Framework.DataConcurrencyException">This exception is thrown when another user has edited the record since the Read.</exception>
        /// <example>
        /// This sample demonstrates how to save a <see cref="Resource"/> object.
        /// <code>
        ///     bool success = resourceDM.SaveResource(resource);
        /// </code>
        /// </example>
        public bool SaveResource(Resource resource)
        {
            bool success = true;
			ArgumentValidation.CheckNull(resource, "resource");

            using (TransactionWrapper trans = Sql.GetTransaction())
            {
                using (ConnectionWrapper connection = Sql.GetConnection())
                {
                    // Order matters. A resource being kept is saved first so that a new resource
                    // gets its ID before its schedules copy ResourceID from it. A resource being
                    // deleted is removed last, after its schedules.
                    if (!resource.MarkedForDeletion)
                    {
                        success &= ResourcePersistence.Save(connection, resource);
                    }

                    // loop through work schedules
                    foreach (WorkSchedule workSchedule in resource.WorkSchedules)
                    {
                        // Deleting a resource also marks every schedule for deletion. The |= keeps
                        // any schedule that was already marked for deletion.
                        workSchedule.MarkedForDeletion |= resource.MarkedForDeletion;
                        workSchedule.ResourceID = resource.ID;
                        success &= WorkSchedulePersistence.Save(connection, workSchedule);
                    }

                    if (resource.MarkedForDeletion)
                    {
                        success &= ResourcePersistence.Save(connection, resource);
                    }
                }

                // Schedule saves continue after a failure, but any false result rolls back the
                // whole save.
                if (success)
                {
                    trans.Complete();
                }
			}

            return success;
        }
		#endregion

        #region Private Methods

        /// <summary>
        /// Populates the work schedules for all the specified resources.
        /// </summary>
        private void PopulateWorkSchedules(List<Resource> resources)
        {
            using (ConnectionWrapper connection = Sql.GetConnection())
            {
                // All schedules for the given resources are fetched in one query and grouped by
                // ResourceID, instead of running one query per resource.
                List<WorkSchedule> workScheduleList = WorkSchedulePersistence.ReadAll(connection, resources);
                Dictionary<int, List<WorkSchedule>> workScheduleResourceMap = new Dictionary<int, List<WorkSchedule>>();
                foreach (WorkSchedule workSchedule in workScheduleList)
                {
                    List<WorkSchedule> workSchedules = null;
                    if (workScheduleResourceMap.ContainsKey(workSchedule.ResourceID))
                        workSchedules = workScheduleResourceMap[workSchedule.ResourceID];
                    else
                    {
                        workSchedules = new List<WorkSchedule>();
                        workScheduleResourceMap.Add(workSchedule.ResourceID, workSchedules);
                    }

                    workSchedules.Add(workSchedule);
                }

                foreach (Resource thisResource in resources)
                {
                    // Existing schedules are always cleared, so a resource with no rows ends up
                    // with an empty list. Duplicate resources in the list share the same schedule
                    // objects.
                    thisResource.WorkSchedules.Clear();
                    if (workScheduleResourceMap.ContainsKey(thisResource.ID))
                        thisResource.WorkSchedules.AddRange(workScheduleResourceMap[thisResource.ID]);
                }
            }
        }

        #endregion
    }
}
