/*
 * Loads, saves and deletes TimeCard rows through the ConnectionWrapper each caller passes in. Read
 * and ReadAll build entities with Populate. Populate creates the AppUser from its stored ID with a
 * constructor instead of a persistence read, so building a time card sends no further queries.
 * Save picks one of Delete, Create or Update from the deletion flag, the ID and the dirty flag,
 * with no dependent entities saved first. Create and Update share AddParameters, so their SQL
 * parameter names must match it.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    // typed interface to TimeCard
    internal static class TimeCardPersistence
    {
        // reads object given a timeCardID
        // throws SqlException
        internal static TimeCard Read(ConnectionWrapper connection, int id)
        {
            // Read never returns null: for id 0 or no matching row, the caller gets this new
            // TimeCard with nothing populated.
            TimeCard returnData = new TimeCard();

            // An id of 0 means no stored record, so the query is skipped.
            if (id != 0)
            {
                // create command
                string sqlCommand = "SELECT * FROM [TimeCard] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
                // The id is passed as a typed int parameter, not joined into the SQL.
                command.AddParameter("@id", SqlDbType.Int).Value = id;

                // execute the command
                DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));

                // if nothing found, return an empty entity
                if (row != null)
                {
                    // populate entity
                    Populate(returnData, connection, row);
                }       
            }

            return returnData;
        }

        // return all objects in this table
        internal static List<TimeCard> ReadAll(ConnectionWrapper connection)
        {
            // The list is empty when the table has no rows.
            List<TimeCard> returnData = new List<TimeCard>();

            // create command
            string sqlCommand = "SELECT * FROM [TimeCard]";
            CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);

             // execute the command
            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

            // populate entities
            foreach (DataRow row in table.Rows)
            {
                // create the new TimeCard and populate it
                TimeCard timeCard = new TimeCard();
                // Each row becomes its own entity. Populate runs no extra queries per row.
                Populate(timeCard, connection, row);
                
                returnData.Add(timeCard);
            }

            // return the list
            return returnData;
        }

        // assigns all of the values from the row to the entity
        internal static void Populate(TimeCard entity, ConnectionWrapper connection, DataRow row)
        {
            // Only row is null-checked. Entity is used without a check.
            ArgumentValidation.CheckNull(row, "row");

            entity.ID = Sql.ReadInt(row, Schema.TimeCard.ID);
            // Only the AppUser ID comes from the row, and it is passed to the AppUser constructor.
            entity.AppUser = new AppUser(Sql.ReadInt(row, Schema.TimeCard.AppUserID));
            entity.WorkstationName = Sql.ReadString(row, Schema.TimeCard.WorkstationName);
            entity.TimeIn = Sql.ReadDateTime(row, Schema.TimeCard.TimeIn);
            entity.TimeOut = Sql.ReadDateTime(row, Schema.TimeCard.TimeOut);
            entity.PunchOutReason = Sql.ReadString(row, Schema.TimeCard.PunchOutReason);
            // Hours is read as a stored double and is not worked out here from TimeIn and TimeOut.
            entity.Hours = Sql.ReadDouble(row, Schema.TimeCard.Hours);
            entity.DBRowVersion = Sql.ReadBinary(row, Schema.TimeCard.DBRowVersion);

            // since we just read in the values, make it not dirty
            entity.IsDirty = false;
        }

        /// <summary>
        /// Unlike Save for resources, nothing dependent is saved first, so the chosen branch is the
        /// only work done.
        /// </summary>
        internal static bool Save(ConnectionWrapper connection, TimeCard entity)
        {
            bool isSuccessful = true;

            // isSuccessful starts true, so this branch always runs.
            if (isSuccessful)
            {
                // Deletion wins over create and update. A marked card with ID 0 reaches Delete,
                // which then does nothing.
                if (entity.MarkedForDeletion)
                {
                    isSuccessful &= Delete(connection, entity);
                }
                else if (entity.ID == 0)
                {
                    isSuccessful &= Create(connection, entity);
                }
                else if (entity.IsDirty)
                {
                    isSuccessful &= Update(connection, entity);
                }
            }

            // True when no branch ran, for example when the card has an ID and is not dirty.
            return isSuccessful;
        }

        // removes the row with the corresponding ID from the database
        private static bool Delete(ConnectionWrapper connection, TimeCard entity)
        {
            bool isSuccessful = true;

            int rowsAffected = 0;

            // ID 0 means nothing was stored, so nothing is deleted and true is returned.
            if (entity.ID != 0)
            {
                // step 1: delete the object from the database
                string sqlCommand = "DELETE FROM [TimeCard] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

                // rowsAffected is ignored, so success rests only on Execute's result.
                isSuccessful &= Sql.Execute(command, out rowsAffected);

                if (isSuccessful)
                {
                    // step 2: create an entry in the DatabaseUpdateLog table
                    sqlCommand = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('TimeCard', @id, 1)";
                    command = Sql.CreateCommand(sqlCommand, connection);
                    // The delete-log insert runs only after the row delete succeeds and records
                    // the removed ID with IsDeleteAction 1.
                    command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

                    isSuccessful &= Sql.Execute(command, out rowsAffected);
                }
            }

            // return whether or not the operation succeeded
            return isSuccessful;
        }

        // creates the new database entry
        private static bool Create(ConnectionWrapper connection, TimeCard entity)
        {
            bool isSuccessful = true;

            // DateCreated and LastUpdated are set by the server's getdate(). SELECT @@IDENTITY
            // returns the new ID, which ExecuteInsert reads into newID.
            string sqlCommand = 
                "INSERT INTO [TimeCard] " +
                    "(AppUserID, WorkstationName, TimeIn, TimeOut, PunchOutReason, Hours, LastUpdated, DateCreated) VALUES " +
                "( @appUserID, @workstationName, @timeIn, @timeOut, @punchOutReason, @hours, getdate(), getdate()) " +
                "SELECT @@IDENTITY";

            CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
            // AddParameters fills the six caller-supplied columns. The timestamps come from the
            // SQL itself.
            AddParameters(command, entity);
            // execute the command
            int newID = 0;
            isSuccessful &= Sql.ExecuteInsert(command, out newID);

            // mark some states
            entity.ID = newID;
            // After newID becomes the card's ID, later Saves update this row instead of inserting.
            entity.IsDirty = false;

            return isSuccessful;
        }

        // saves all changes to the database
        private static bool Update(ConnectionWrapper connection, TimeCard entity)
        {
            bool isSuccessful = true;

            int rowsAffected = 0;

            // create the update statement
            string sqlCommand = 
                "UPDATE [TimeCard] " +
                "SET " +
                    "AppUserID = @appUserID, WorkstationName = @workstationName, TimeIn = @timeIn, TimeOut = @timeOut, PunchOutReason = @punchOutReason, Hours = @hours, LastUpdated = getdate()" +
                "WHERE ID = @id";

            CommandWrapper command = Sql.CreateCommand(sqlCommand, connection);
            AddParameters(command, entity);
            // @id is added here because only Update filters by it, and AddParameters covers just
            // the shared columns.
            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

            // execute the command
            isSuccessful &= Sql.Execute(command, out rowsAffected);

            // mark some states
            if (isSuccessful)
            {
                // Dirty is cleared only on success, so a failed update is tried again on the next
                // Save.
                entity.IsDirty = false;
            }

            return isSuccessful;
        }

        // adds the Command Parameters using the entity's fields
        private static void AddParameters(CommandWrapper command, TimeCard entity)
        {
            // AppUser must be non-null, since only its ID is written to AppUserID.
            Sql.SetParameter(command, "@appUserID", Schema.TimeCard.AppUserID, entity.AppUser.ID);
            Sql.SetParameter(command, "@workstationName", Schema.TimeCard.WorkstationName, entity.WorkstationName);
            Sql.SetParameter(command, "@timeIn", Schema.TimeCard.TimeIn, entity.TimeIn);
            Sql.SetParameter(command, "@timeOut", Schema.TimeCard.TimeOut, entity.TimeOut);
            Sql.SetParameter(command, "@punchOutReason", Schema.TimeCard.PunchOutReason, entity.PunchOutReason);
            Sql.SetParameter(command, "@hours", Schema.TimeCard.Hours, entity.Hours);
        }

    }
}
