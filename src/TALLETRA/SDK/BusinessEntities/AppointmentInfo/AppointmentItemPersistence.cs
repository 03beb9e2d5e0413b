/*
 * Maps rows of the AppointmentItem table to AppointmentItem entities and writes entity changes
 * back through the Sql helper and CommandWrapper. Read and both ReadAll overloads run a SELECT,
 * then hand each returned row to Populate, which copies the columns into the entity and clears its
 * dirty flag. Save is the single write entry point: it picks Delete, Create or Update from the
 * entity's state. Create and Update share AddParameters, so both statements bind the same column
 * values. A successful delete also adds a row to DatabaseUpdateLog keyed by the deleted ID.
 */
using System.Collections.Generic;
using System.Data;
 
using TORSATRA.SqlDriver;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
    static class AppointmentItemPersistence
    {
        //*********************************************
        //
        // Database reads

        static internal AppointmentItem Read(ConnectionWrapper connection, int id)
        {
            AppointmentItem entity = new AppointmentItem();

            // An id of 0 skips the query; both that case and an id with no matching row return the
            // freshly constructed, unpopulated entity rather than null.
            if (id != 0)
            {
                //
                // Read...return new Item() if Id not found

                string sql = "SELECT * FROM [AppointmentItem] WHERE ID = @id";

                CommandWrapper command = Sql.CreateCommand(sql, connection);

                command.AddParameter("@id", SqlDbType.Int).Value = id;

                DataSet dataSet = Sql.ExecuteDataSet(command);

                DataRow row = Sql.GetSingleRow(dataSet);

                // A null row from GetSingleRow means there was no match, and Populate is skipped.
                if (row != null)
                {
                    Populate(entity, connection, row);
                }
            }

            return entity;
        }

        /// <summary>
        /// Loads every row of the table with no filter; each row gets its own new entity, and an
        /// empty table gives an empty list.
        /// </summary>
        static internal List<AppointmentItem> ReadAll(ConnectionWrapper connection)
        {
            List<AppointmentItem> list = new List<AppointmentItem>();

            string sql = "SELECT * FROM [AppointmentItem]";

            CommandWrapper command = Sql.CreateCommand(sql, connection);

            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

            foreach (DataRow row in table.Rows)
            {
                AppointmentItem item = new AppointmentItem();

                Populate(item, connection, row);

                list.Add(item);
            }

            return list;
        }

        static internal List<AppointmentItem> ReadAll
            (
            ConnectionWrapper connection,
            List<Appointment> parents
            )
        {
            ///
            /// As an optimization the caller may pass in a list of parent
            /// entities that are to be made the parents of the items
            /// 
            /// The contained 'item' object will not be populated, the caller
            /// may cache these items and populate them in a multi-threaded
            /// fashion


            List<AppointmentItem> list = new List<AppointmentItem>();

            // An empty parent list returns an empty list without querying, which also keeps the IN
            // clause from being built with nothing inside it.
            if (parents.Count > 0)
            {
                string parentIDs = string.Empty;

                foreach (Appointment parent in parents)
                {
                    // The separator is added before every ID except the first: for two parents
                    // whose IDs format as 3 and 7 the string becomes "3, 7", giving the clause IN
                    // (3, 7).
                    if (parentIDs.Length > 0) parentIDs += ", ";

                    parentIDs += Formatter.FormatInteger(parent.ID);
                }

                string sql
                    = string.Format("SELECT * FROM [AppointmentItem] " +
                                        "WHERE AppointmentID IN ({0})",
                                        parentIDs);

                CommandWrapper command = Sql.CreateCommand(sql, connection);

                DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

                foreach (DataRow row in table.Rows)
                {
                    AppointmentItem item = new AppointmentItem();

                    Populate(item, connection, row);

                    list.Add(item);
                }
            }

            return list;
        }


        static internal void Populate(AppointmentItem entity, ConnectionWrapper connection, DataRow row)
        {
            ArgumentValidation.CheckNull(row, "row");

            // Load the object from data base.

            entity.ID        = Sql.ReadInt(row, Schema.AppointmentItem.ID);
            entity.AppointmentID = Sql.ReadInt(row, Schema.AppointmentItem.AppointmentID);
            // Only the item's ID is loaded here: Item is a new ItemInfo.Item built from the ItemID
            // column, and this method reads none of its other data.
            entity.Item            = new ItemInfo.Item(Sql.ReadInt(row, Schema.AppointmentItem.ItemID));
            entity.ItemDescription = Sql.ReadString(row, Schema.AppointmentItem.ItemDescription);
            entity.Quantity          = Sql.ReadDouble(row, Schema.AppointmentItem.Quantity);
            entity.UnitPrice       = Sql.ReadDecimal(row, Schema.AppointmentItem.UnitPrice);
            entity.ListUnitPrice   = Sql.ReadDecimal(row, Schema.AppointmentItem.ListUnitPrice);
            entity.UnitCost        = Sql.ReadDecimal(row, Schema.AppointmentItem.UnitCost);
            entity.IsBillable        = Sql.ReadBoolean(row, Schema.AppointmentItem.IsBillable);
            entity.DateCreated       = Sql.ReadDateTime(row, Schema.AppointmentItem.DateCreated);
            entity.LastUpdated       = Sql.ReadDateTime(row, Schema.AppointmentItem.LastUpdated);
            entity.DBRowVersion      = Sql.ReadBinary(row, Schema.AppointmentItem.DBRowVersion);

            // Clearing the flag after all assignments means a just-read entity counts as
            // unchanged, so Save will not send an Update for it until a property changes.
            entity.IsDirty = false;
        }

        //
        //  Persist
        //
        static internal bool Save(ConnectionWrapper connection, AppointmentItem entity)
        {
            bool retVal = true;

            if (retVal == true)
            {
                // Deletion is checked first, so an unsaved entity marked for deletion reaches
                // Delete, which does nothing for ID 0 and returns true; a saved entity that is not
                // dirty falls through every branch and also returns true.
                if (entity.MarkedForDeletion == true)
                {
                    retVal &= Delete(connection, entity);
                }
                else if (entity.ID == 0)
                {
                    // Any entity with ID 0 is inserted whether or not it is dirty.
                    retVal &= Create(connection, entity);
                }
                else if (entity.IsDirty == true)
                {
                    retVal &= Update(connection, entity);
                }
            }
            return retVal;
        }

        //
        //  Delete from the database
        //
        private static bool Delete(ConnectionWrapper connection, AppointmentItem entity)
        {
            bool result = true;
            int  rowsAffected = 0;

            // With ID 0 there is no row to remove, so no statement runs and result stays true.
            if (entity.ID != 0)
            {
                string sql = "DELETE FROM [AppointmentItem] WHERE ID = @id";

                CommandWrapper command = Sql.CreateCommand(sql, connection);

                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

                result &= Sql.Execute(command, out rowsAffected);

                //
                // Mark it if the delete went throw

                if (result == true)
                {
                    // The log row is written only after the DELETE succeeded, recording the table
                    // name, the deleted key and 1 for IsDeleteAction.
                    sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('AppointmentItem', @id, 1)";

                    command = Sql.CreateCommand(sql, connection);

                    command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

                    result &= Sql.Execute(command, out rowsAffected);
                }
            }
            return result;
        }

        //
        //  Create in the database
        //
        private static bool Create(ConnectionWrapper connection, AppointmentItem entity)
        {
            bool retVal = true;

            // DateCreated and LastUpdated come from the server's getdate() rather than the
            // entity's values, and the trailing SELECT @@IDENTITY returns the identity value
            // generated for the new row as a result.
            string sql = "INSERT INTO [AppointmentItem] " +
                            "(" +
                            "AppointmentID, " +
                            "ItemID, " +
                            "ItemDescription, " +
                            "Quantity, " +
                            "UnitPrice, " +
                            "ListUnitPrice, " +
                            "UnitCost, " +
                            "IsBillable, " +
                            "LastUpdated, " +
                            "DateCreated" +
                            ") " +
                            "VALUES " +
                            "(" +
                            "@appointmentID, " +
                            "@itemID, " +
                            "@itemDescription, " +
                            "@quantity, " +
                            "@unitPrice, " +
                            "@listUnitPrice, " +
                            "@unitCost, " +
                            "@isBillable, " +
                            "getdate(), " +
                            "getdate()" +
                            ") " +
                            "SELECT	@@IDENTITY";

            CommandWrapper command = Sql.CreateCommand(sql, connection);

            AddParameters(command, entity);

            int id = 0;

            retVal &= Sql.ExecuteInsert(command, out id);

            //
            // Persist the id and mark it not dirty

            entity.ID = id;

            // Clearing the flag after the new ID is stored leaves the entity clean, so an
            // immediate second Save finds a nonzero ID and no changes and does nothing.
            entity.IsDirty = false;
          
            return retVal;
        }

        private static bool Update(ConnectionWrapper connection, AppointmentItem entity)
        {
            bool result = true;
            int rowsAffected = 0;

            // Update the actual record
            string sql =
                "UPDATE [AppointmentItem] " +
                    "SET " +
                    "AppointmentID = @appointmentID, " +
                    "ItemID = @itemID, " +
                    "ItemDescription = @itemDescription, " +
                    "Quantity = @quantity, " +
                    "UnitPrice = @unitPrice, " +
                    "ListUnitPrice = @listUnitPrice, " +
                    "UnitCost = @unitCost, " +
                    "IsBillable = @isBillable, " +
                    "LastUpdated = getdate()" +
                "WHERE ID = @id";

            // LastUpdated is reset by the server's getdate() and DateCreated is left untouched.
            CommandWrapper command = Sql.CreateCommand(sql, connection);

            AddParameters(command, entity);

            // Only Update needs @id, so it is bound here rather than in AddParameters, which
            // Create also uses.
            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

            result &= Sql.Execute(command, out rowsAffected);

            // The flag is cleared only on success, so a failed update leaves the entity dirty and
            // a later Save tries the Update again.
            if (result)
                entity.IsDirty = false;

            return result;
        }

        private static void AddParameters(CommandWrapper command, AppointmentItem entity)
        {
            // Each value is bound together with its Schema field; Item must be non-null because
            // its ID supplies @itemID.
            Sql.SetParameter(command, "@appointmentID",  Schema.AppointmentItem.AppointmentID, entity.AppointmentID);
            Sql.SetParameter(command, "@itemID",         Schema.AppointmentItem.ItemID, entity.Item.ID);
            Sql.SetParameter(command, "@itemDescription",Schema.AppointmentItem.ItemDescription, entity.ItemDescription);
            Sql.SetParameter(command, "@quantity",       Schema.AppointmentItem.Quantity, entity.Quantity);
            Sql.SetParameter(command, "@unitPrice",      Schema.AppointmentItem.UnitPrice, entity.UnitPrice);
            Sql.SetParameter(command, "@listUnitPrice",  Schema.AppointmentItem.ListUnitPrice, entity.ListUnitPrice);
            Sql.SetParameter(command, "@unitCost",       Schema.AppointmentItem.UnitCost, entity.UnitCost);
            Sql.SetParameter(command, "@isBillable",     Schema.AppointmentItem.IsBillable, entity.IsBillable);
        }
    }
}
