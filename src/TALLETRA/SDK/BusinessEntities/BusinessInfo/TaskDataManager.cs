namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    using System;
    using System.Collections.Generic;

    using SqlDriver;
    using Framework;

    /// <summary>
    /// Data access for staff tasks. Instances are created only inside this assembly, since the
    /// constructor is internal.
    /// </summary>
    public class TaskDataManager : Base.BaseDataManager
    {
        internal TaskDataManager()
        { }

        /// <summary>
        /// Retrieves the selected task for the provided identifier.
        /// </summary>
        /// <param name="taskID">Identifier of the task to be returned.</param>
        /// <returns>Task object.</returns>
        public Task ReadTask(int taskID)
        {
            Task retrievedTask = null;

            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                // The connection is disposed on leaving the using block, so the task is fully read
                // before this returns.
                retrievedTask = TaskPersistence.Read(conn, taskID);
            }

            return retrievedTask;
        }

        /// <summary>
        /// Retrieves all tasks.
        /// </summary>
        /// <returns>Generic list of Task objects.</returns>
        public List<Task> ReadTasks()
        {
            using (ConnectionWrapper conn = Sql.GetConnection())
            {
                return TaskPersistence.ReadAll(conn);
            }
        }

        /// <summary>
        /// Retrieves all tasks as a dictionary indexed by ID.
        /// </summary>
        /// <returns>Dictionary mapping of Task objects.</returns>
        public Dictionary<Int32, Task> ReadTaskDictionary()
        {
            Dictionary<Int32, Task> taskDictionary = new Dictionary<int, Task>();

            foreach (Task t in ReadTasks())
            {
                // Dictionary.Add throws on a repeated key, so two tasks with the same ID make this
                // method fail instead of one overwriting the other.
                taskDictionary.Add(t.ID, t);
            }

            return taskDictionary;
        }

        /// <summary>
        /// Saves the provided task. 
        /// </summary>
        /// <param name="task">The task object to be saved.</param>
        /// <returns>True indicating the save succeeded, otherwise false.</returns>
        public bool SaveTask(Task task)
        {
            // Starts true so that the &= below records any failed step as false.
            bool saved = true;

            // Validate the method arguments.
            ArgumentValidation.CheckNull(task, "task");

            // Execute inside a transaction.
            using (TransactionWrapper trans = Sql.GetTransaction())
            {
                using (ConnectionWrapper conn = Sql.GetConnection())
                {
                    saved &= TaskPersistence.Save(conn, task);
                }

                if (saved)
                {
                    // The transaction is completed only when the save reported success. Otherwise
                    // disposing the wrapper without Complete rolls the work back.
                    trans.Complete();
                }
            }

            return saved;
        }
    }
}
