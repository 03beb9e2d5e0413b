/*
 * Loads and stores AppointmentSeries rows through the shared Sql helpers, on a connection the
 * caller supplies; Notes is the only column the caller sets. Read and ReadAll turn result rows
 * into entities via Populate, which also marks them clean. Save is the single write entry point.
 * It picks Delete, Create or Update from the entity's deletion mark, its ID and its dirty flag,
 * and Create and Update share AddParameters for the columns they both write. Timestamps are set by
 * the database with getdate(), not taken from the entity.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using TORSATRA.SqlDriver;
using TORSATRA.Framework;

using TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
    internal static class AppointmentSeriesPersistence
	{
        #region	Methods:Read
        /// <summary>
        /// Returns a new, unpopulated AppointmentSeries with ID 0 when id is 0, without querying,
        /// and also when no row matches, so callers test ID rather than null.
        /// </summary>
        internal static AppointmentSeries Read(ConnectionWrapper connection, int id)
        {
            AppointmentSeries entity = new AppointmentSeries();
            if (id != 0)
            {
                string commandText = @"SELECT * FROM [AppointmentSeries] WHERE ID = @id";
                CommandWrapper	command = Sql.CreateCommand(commandText, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = id;
                DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));    
                if (null != row)
                {
                    Populate(entity, connection, row);
                }
            }
            return entity;
        }

        internal static List<AppointmentSeries> ReadAll(ConnectionWrapper connection)
        {
            List<AppointmentSeries> list = new List<AppointmentSeries>();
            string commandText = @"SELECT * FROM [AppointmentSeries]";
            CommandWrapper command = Sql.CreateCommand(commandText, connection);
            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
            foreach (DataRow row in table.Rows)
            {
                AppointmentSeries entity = new AppointmentSeries();
                Populate(entity, connection, row);
                list.Add(entity);
            }
            return list;
        }

        /// <summary>
        /// Copies one result row onto the entity; IsDirty is cleared last so a just-loaded series
        /// counts as unchanged and Save skips it until it is marked dirty again.
        /// </summary>
        internal static void Populate(AppointmentSeries entity, ConnectionWrapper connection, DataRow row)
        {
            ArgumentValidation.CheckNull(row, "row");
            entity.ID = Sql.ReadInt(row, Schema.AppointmentSeries.ID);
            entity.Notes = Sql.ReadString(row, Schema.AppointmentSeries.Notes);
            entity.DateCreated = Sql.ReadDateTime(row, Schema.AppointmentSeries.DateCreated);
            entity.LastUpdated = Sql.ReadDateTime(row, Schema.AppointmentSeries.LastUpdated);
            entity.DBRowVersion = Sql.ReadBinary(row, Schema.AppointmentSeries.DBRowVersion);
            entity.IsDirty = false;
        }
        #endregion

        #region	Methods:Save
        /// <summary>
        /// Deletion wins over everything: a series marked for deletion goes to Delete even when its
        /// ID is 0, where Delete does nothing and reports true. An unmarked series with ID 0 is
        /// inserted, and otherwise only a dirty one is updated; a clean one returns true with no
        /// database call.
        /// </summary>
        internal static bool Save(ConnectionWrapper connection, AppointmentSeries entity)
        {
            bool status = true;
            if (status)
            {
                if (entity.MarkedForDeletion)
                {
                    status &= Delete(connection, entity);
                }
                else
                {
                    if (entity.ID == 0)
                    {
                        status &= Create(connection, entity);
                    }
                    else
                    {
                        if (entity.IsDirty)
                        {
                            status &= Update(connection, entity);
                        }
                    }
                }
            }
            return status;
        }

        private static bool Delete(ConnectionWrapper connection, AppointmentSeries entity)
        {
            bool status = true;
            int numRowsAffected = 0;
            if (entity.ID != 0)
            {
                string commandText = @"DELETE FROM [AppointmentSeries] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(commandText, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                status &= Sql.Execute(command, out numRowsAffected);

                // The DatabaseUpdateLog row, flagged as a delete of this table's key, is written
                // only after the DELETE itself succeeded.
                if (status)
                {
                    commandText = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('AppointmentSeries', @id, 1)";
                    command = Sql.CreateCommand(commandText, connection);
                    command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                    status &= Sql.Execute(command, out numRowsAffected);
                }
            }
            return status;
        }

        private static bool Create(ConnectionWrapper connection, AppointmentSeries entity)
        {
            bool status = true;
            // The trailing SELECT @@IDENTITY returns the key generated by the insert, which
            // ExecuteInsert hands back as newID; if the table's next identity is 42, the entity's
            // ID becomes 42 and a later Save takes the Update path.
            string commandText = @"INSERT INTO [AppointmentSeries]
				(Notes, LastUpdated, DateCreated) VALUES
				(
					@notes, getdate(), getdate()
				)
				SELECT
					@@IDENTITY";
            CommandWrapper command = Sql.CreateCommand(commandText, connection);
            AddParameters(command, entity);
            int newID = 0;
            status &= Sql.ExecuteInsert(command, out newID);
            entity.ID = newID;
            entity.IsDirty = false;
            return status;
        }

        private static bool Update(ConnectionWrapper connection, AppointmentSeries entity)
        {
            bool status = true;
            int numRowsAffected = 0;
            // LastUpdated is set on the server, so the in-memory LastUpdated and DBRowVersion keep
            // the values from the last read.
            string commandText = @"UPDATE [AppointmentSeries]
				SET
					Notes = @notes, LastUpdated = getdate()
				WHERE ID = @id";
            CommandWrapper command = Sql.CreateCommand(commandText, connection);
            AddParameters(command, entity);
            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
            status &= Sql.Execute(command, out numRowsAffected);
            // IsDirty stays set when the command fails, so the next Save tries the update again.
            if (status)
                entity.IsDirty = false;
            return status;
        }

        private static void AddParameters(CommandWrapper command, AppointmentSeries entity)
        {
            Sql.SetParameter(command, "@notes", Schema.AppointmentSeries.Notes, entity.Notes);
        }
        #endregion
	}
}
