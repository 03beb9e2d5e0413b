/*
 * Moves SalesTaxEntry entities to and from rows of the [SalesTaxEntry] table through the Sql
 * helper and CommandWrapper. The read paths run a SELECT and pass each resulting row to Populate,
 * which copies the columns named by the schema fields and clears IsDirty. Save chooses Delete,
 * Create or Update from the entity's MarkedForDeletion flag, its ID and its IsDirty flag. Create
 * and Update share AddParameters for the data columns. Delete also writes a DatabaseUpdateLog row
 * once the delete has run.
 */
using System.Data;
using System.Collections.Generic;

using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.Framework;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo {
    internal static class SalesTaxEntryPersistence {
        #region Read Methods

        /// <summary>
        /// An id of 0 skips the query. When id is 0 or no row matches, the result is a newly
        /// constructed entity with nothing read into it, never null.
        /// </summary>
        internal static SalesTaxEntry Read(
                ConnectionWrapper connection, int id) {

            SalesTaxEntry entity = new SalesTaxEntry();

            if (id != 0) {
                string query = "SELECT * " +
                    "FROM [SalesTaxEntry] " +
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
        /// Builds one entity per row; the query has no ORDER BY, so the list follows the order the
        /// database returns.
        /// </summary>
        internal static List<SalesTaxEntry> ReadAll(
                ConnectionWrapper connection) {

            List<SalesTaxEntry> entries = new List<SalesTaxEntry>();

            string sql = "SELECT * FROM [SalesTaxEntry]";

            CommandWrapper command = Sql.CreateCommand(sql, connection);
            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

            foreach (DataRow row in table.Rows) {
                SalesTaxEntry entryEntity = new SalesTaxEntry();
                Populate(entryEntity, connection, row);
                entries.Add(entryEntity);
            }
            return entries;
        }

        /// <summary>
        /// Loads the entries of several SalesTax parents in a single query by joining their IDs,
        /// separated by ", ", into an IN list.
        /// </summary>
        internal static List<SalesTaxEntry> ReadAll(
                ConnectionWrapper connection,
                List<SalesTax> parents) {

            List<SalesTaxEntry> entries = new List<SalesTaxEntry>();

            // An empty parent list returns an empty result without running any query; an empty IN
            // () would not be valid SQL.
            if (parents.Count > 0) {
                string parentIDs = string.Empty;
                foreach (SalesTax parent in parents) {
                    if (parentIDs.Length > 0) { parentIDs += ", "; }
                    parentIDs += Formatter.FormatInteger(parent.ID);
                }

                string sql = string.Format(
                    "SELECT * FROM [SalesTaxEntry] " +
                    "WHERE SalesTaxID IN ({0})",
                    parentIDs);

                CommandWrapper command = Sql.CreateCommand(sql, connection);
                DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

                foreach (DataRow row in table.Rows) {
                    SalesTaxEntry entryEntity = new SalesTaxEntry();
                    Populate(entryEntity, connection, row);
                    entries.Add(entryEntity);
                }
            }

            return entries;
        }

        /// <summary>
        /// Every column is read through its schema field after the row has been checked. IsDirty is
        /// cleared after all the assignments, so the entity starts out matching the row.
        /// </summary>
        internal static void Populate(
                SalesTaxEntry entity,
                ConnectionWrapper connection,
                DataRow row) {

            ArgumentValidation.CheckNull(row, "row");

            entity.ID = Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.SalesTaxEntry.ID);
            entity.SalesTaxID = Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.SalesTaxEntry.SalesTaxID);
            entity.TaxRate = Sql.ReadDouble(row, TORSATRA.TALLETRA.SDK.Schema.SalesTaxEntry.TaxRate);
            entity.EffectiveDate = Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.SalesTaxEntry.EffectiveDate);

            entity.DateCreated = Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.SalesTaxEntry.DateCreated);
            entity.LastUpdated = Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.SalesTaxEntry.LastUpdated);
            entity.DBRowVersion = Sql.ReadBinary(row, TORSATRA.TALLETRA.SDK.Schema.SalesTaxEntry.DBRowVersion);

            entity.IsDirty = false;
        }
        #endregion

        #region Save Methods

        /// <summary>
        /// The order of the checks decides the action. An entity marked for deletion is deleted
        /// even if it is also new or changed; a new entity (ID 0) marked for deletion reaches
        /// Delete, which skips its ID 0 case and returns true. A clean, existing entity matches no
        /// branch and returns true without touching the database.
        /// </summary>
        internal static bool Save(
                ConnectionWrapper connection,
                SalesTaxEntry entity) {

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
        /// The log insert runs only after the DELETE succeeds, and it reuses the entity's ID as
        /// PrimaryKey; an entity with ID 0 executes nothing and reports success.
        /// </summary>
        private static bool Delete(ConnectionWrapper connection,
                SalesTaxEntry entity) {

            bool ok = true;
            int recordsAffected = 0;

            if (entity.ID != 0) {
                string sql = "DELETE FROM [SalesTaxEntry] WHERE ID = @id";

                CommandWrapper command = Sql.CreateCommand(sql, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

                ok = ok && Sql.Execute(command, out recordsAffected);
                if (ok) {
                    sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) " +
                        "VALUES ('SalesTaxEntry', @id, 1)";

                    command = Sql.CreateCommand(sql, connection);
                    command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

                    ok = ok && Sql.Execute(command, out recordsAffected);
                }
            }

            return ok;
        }

        private static bool Create(ConnectionWrapper connection,
                SalesTaxEntry entity) {

            bool ok = true;
            string sql = "INSERT INTO [SalesTaxEntry] " +
                    "(SalesTaxID, TaxRate, EffectiveDate, " +
                        "LastUpdated, DateCreated) " +
                    "VALUES\t( @salesTaxID, @taxRate, @effectiveDate, " +
                        "getdate(), getdate()) " +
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
        /// LastUpdated is set on the server. The entity's own LastUpdated and DBRowVersion keep the
        /// values read earlier, because this method does not reload them.
        /// </summary>
        private static bool Update(ConnectionWrapper connection,
                SalesTaxEntry entity) {

            bool ok = true;
            int recordsAffected = 0;

            string sql = "UPDATE [SalesTaxEntry]" +
                "\tSET" +
                    "\tSalesTaxID = @salesTaxID, " +
                    "TaxRate = @taxRate, " +
                    "EffectiveDate = @effectiveDate, " +
                    "LastUpdated = getdate()" +
                "WHERE ID = @id";

            CommandWrapper command = Sql.CreateCommand(sql, connection);
            AddParameters(command, entity);
            // @id is added here and not in AddParameters, because the INSERT has no @id
            // placeholder.
            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

            ok = ok && Sql.Execute(command, out recordsAffected);

            if (ok)
                entity.IsDirty = false;

            return ok;
        }

        /// <summary>
        /// Binds the three data columns that are common to INSERT and UPDATE, each paired with its
        /// schema field, so the two statements stay in step.
        /// </summary>
        private static void AddParameters(
                CommandWrapper command,
                SalesTaxEntry entity) {

            Sql.SetParameter(command, "@salesTaxID",
                TORSATRA.TALLETRA.SDK.Schema.SalesTaxEntry.SalesTaxID, entity.SalesTaxID);
            Sql.SetParameter(command, "@taxRate",
                TORSATRA.TALLETRA.SDK.Schema.SalesTaxEntry.TaxRate, entity.TaxRate);
            Sql.SetParameter(command, "@effectiveDate",
                TORSATRA.TALLETRA.SDK.Schema.SalesTaxEntry.EffectiveDate, entity.EffectiveDate);
        }

        #endregion
    }
}
