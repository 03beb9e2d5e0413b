/*
 * Moves SalesTaxGroupEntry entities to and from rows of the [SalesTaxGroupEntry] table through the
 * Sql helper, in the same shape as the sales-tax entry persistence. Each row links a sales tax
 * group to a sales tax: Populate stores the SalesTaxID column as a SalesTax object built from that
 * ID, and AddParameters reads the ID back from that object. Save chooses Delete, Create or Update
 * from MarkedForDeletion, ID and IsDirty. Delete also writes a DatabaseUpdateLog row after the
 * delete has run.
 */
using System.Data;
using System.Collections.Generic;

using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.Framework;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo {
    internal static class SalesTaxGroupEntryPersistence {
        #region Read Methods

        /// <summary>
        /// An id of 0 or a missing row gives back a newly constructed entity with nothing read into
        /// it, never null.
        /// </summary>
        internal static SalesTaxGroupEntry Read(
                ConnectionWrapper connection, int id) {

            SalesTaxGroupEntry entity = new SalesTaxGroupEntry();

            if (id != 0) {
                string query = "SELECT * " +
                    "FROM [SalesTaxGroupEntry] " +
                    "WHERE ID = @id";

                CommandWrapper command = Sql.CreateCommand(query, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = id;

                DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));

                if (row != null) {
                    Populate(entity, connection, row);
                }
            }

            return entity;
        }

        /// <summary>
        /// Returns every row of the table, one entity per row, in whatever order the database
        /// returns them.
        /// </summary>
        internal static List<SalesTaxGroupEntry> ReadAll(
                ConnectionWrapper connection) {

            List<SalesTaxGroupEntry> entries = new List<SalesTaxGroupEntry>();

            string sql = "SELECT * FROM [SalesTaxGroupEntry]";

            CommandWrapper command = Sql.CreateCommand(sql, connection);
            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

            foreach (DataRow row in table.Rows) {
                SalesTaxGroupEntry entryEntity = new SalesTaxGroupEntry();
                Populate(entryEntity, connection, row);
                entries.Add(entryEntity);
            }
            return entries;
        }

        /// <summary>
        /// Fetches the entries of several SalesTaxGroup parents in one query by joining their IDs,
        /// separated by ", ", into an IN list.
        /// </summary>
        internal static List<SalesTaxGroupEntry> ReadAll(
                ConnectionWrapper connection,
                List<SalesTaxGroup> parents) {

            List<SalesTaxGroupEntry> entries = new List<SalesTaxGroupEntry>();

            // With no parents, no query runs and an empty list comes back; an empty IN () list
            // would not be valid SQL.
            if (parents.Count > 0) {
                string parentIDs = string.Empty;
                foreach (SalesTaxGroup parent in parents) {
                    if (parentIDs.Length > 0) { parentIDs += ", "; }
                    parentIDs += Formatter.FormatInteger(parent.ID);
                }

                string sql = string.Format(
                    "SELECT * FROM [SalesTaxGroupEntry] " +
                    "WHERE SalesTaxGroupID IN ({0})",
                    parentIDs);

                CommandWrapper command = Sql.CreateCommand(sql, connection);
                DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

                foreach (DataRow row in table.Rows) {
                    SalesTaxGroupEntry entryEntity = new SalesTaxGroupEntry();
                    Populate(entryEntity, connection, row);
                    entries.Add(entryEntity);
                }
            }

            return entries;
        }

        /// <summary>
        /// Only the SalesTaxID column feeds the SalesTax object, through its constructor; no
        /// sales-tax row is loaded here. IsDirty is cleared after all the assignments, so the
        /// entity starts out matching the row.
        /// </summary>
        internal static void Populate(
                SalesTaxGroupEntry entity,
                ConnectionWrapper connection,
                DataRow row) {

            ArgumentValidation.CheckNull(row, "row");

            entity.ID = Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.SalesTaxGroupEntry.ID);
            entity.SalesTaxGroupID = Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.SalesTaxGroupEntry.SalesTaxGroupID);
            entity.SalesTax = new SalesTax(Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.SalesTaxGroupEntry.SalesTaxID));

            entity.DateCreated = Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.SalesTaxGroupEntry.DateCreated);
            entity.LastUpdated = Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.SalesTaxGroupEntry.LastUpdated);
            entity.DBRowVersion = Sql.ReadBinary(row, TORSATRA.TALLETRA.SDK.Schema.SalesTaxGroupEntry.DBRowVersion);

            entity.IsDirty = false;
        }
        #endregion

        #region Save Methods

        /// <summary>
        /// The deletion flag is tested first, so it wins over both the new and changed states. A
        /// new entity marked for deletion goes to Delete, which skips its ID 0 case and returns
        /// true. An unchanged, saved entity falls through and returns true with no statement run.
        /// </summary>
        internal static bool Save(
                ConnectionWrapper connection,
                SalesTaxGroupEntry entity) {

            // if ok so far
            bool ok = true;

            // the entity is being deleted
            if (ok) {
                if (entity.MarkedForDeletion) {
                    ok = ok && Delete(connection, entity);
                }

                // the entity is being created
                else if (entity.ID == 0) {
                    ok = ok && Create(connection, entity);
                }

                // the entity is being updated
                else if (entity.IsDirty) {
                    ok = ok && Update(connection, entity);
                }
            }

            return ok;
        }

        /// <summary>
        /// The DatabaseUpdateLog insert is attempted only after the DELETE succeeds, and it records
        /// this table's name and the deleted ID; an ID of 0 runs nothing.
        /// </summary>
        private static bool Delete(ConnectionWrapper connection,
                SalesTaxGroupEntry entity) {

            bool ok = true;
            int recordsAffected = 0;

            if (entity.ID != 0) {
                string sql = "DELETE FROM [SalesTaxGroupEntry] WHERE ID = @id";

                CommandWrapper command = Sql.CreateCommand(sql, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

                ok = ok && Sql.Execute(command, out recordsAffected);
                if (ok) {
                    sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) " +
                        "VALUES ('SalesTaxGroupEntry', @id, 1)";

                    command = Sql.CreateCommand(sql, connection);
                    command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

                    ok = ok && Sql.Execute(command, out recordsAffected);
                }
            }

            return ok;
        }

        private static bool Create(ConnectionWrapper connection,
                SalesTaxGroupEntry entity) {

            bool ok = true;
            string sql = "INSERT INTO [SalesTaxGroupEntry] " +
                    "(SalesTaxGroupID, SalesTaxID, LastUpdated, DateCreated) " +
                    "VALUES\t( @salesTaxGroupID, @salesTaxID, getdate(), getdate()) " +
                    "SELECT\t@@IDENTITY";

            CommandWrapper command = Sql.CreateCommand(sql, connection);
            AddParameters(command, entity);

            int newID = 0;
            ok = ok && Sql.ExecuteInsert(command, out newID);

            entity.ID = newID;
            entity.IsDirty = false;

            return ok;
        }

        /// <summary>
        /// Rewrites both link columns and refreshes LastUpdated on the server; the entity's
        /// LastUpdated and DBRowVersion are not reloaded here.
        /// </summary>
        private static bool Update(ConnectionWrapper connection,
                SalesTaxGroupEntry entity) {

            bool ok = true;
            int recordsAffected = 0;

            string sql = "UPDATE [SalesTaxGroupEntry]" +
                "\tSET" +
                    "\tSalesTaxGroupID = @salesTaxGroupID, " +
                    "SalesTaxID = @salesTaxID, " +
                    "LastUpdated = getdate()" +
                "WHERE ID = @id";

            CommandWrapper command = Sql.CreateCommand(sql, connection);
            AddParameters(command, entity);
            // @id is bound separately because the INSERT statement, which shares AddParameters,
            // has no @id placeholder.
            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

            ok = ok && Sql.Execute(command, out recordsAffected);

            if (ok)
                entity.IsDirty = false;

            return ok;
        }

        private static void AddParameters(
                CommandWrapper command,
                SalesTaxGroupEntry entity) {

            Sql.SetParameter(command, "@salesTaxGroupID",
                TORSATRA.TALLETRA.SDK.Schema.SalesTaxGroupEntry.SalesTaxGroupID, entity.SalesTaxGroupID);

            Sql.SetParameter(command, "@salesTaxID",
                TORSATRA.TALLETRA.SDK.Schema.SalesTaxGroupEntry.SalesTaxID, entity.SalesTax.ID);
        }

        #endregion
    }
}
