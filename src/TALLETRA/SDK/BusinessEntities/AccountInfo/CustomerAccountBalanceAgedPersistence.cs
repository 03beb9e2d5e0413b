/*
 * Loads aged customer balance rows from the CustomerAccountBalanceAged source into
 * CustomerAccountBalanceAged entities, and offers only reads, with no save path. Read fetches one
 * row by ID and ReadAll fetches every row. Both hand each DataRow to Populate, which copies the
 * ID, five aged balance buckets, the total and the last payment date onto the entity and then
 * clears its dirty flag. Column definitions come from the Schema.View class of the same name,
 * which is why that type is written fully qualified to keep it apart from the entity type.
 */
using System.Collections.Generic;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.Framework.Schema;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Schema.View;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
    internal static class CustomerAccountBalanceAgedPersistence
    {
        /// <summary>
        /// Read the specified connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns></returns>
        internal static CustomerAccountBalanceAged Read(ConnectionWrapper connection, int id)
        {
			// The entity is created before the ID check, so an ID of 0, or an ID with no matching
			// row, still returns a default non-null entity instead of null.
			CustomerAccountBalanceAged entity = new CustomerAccountBalanceAged();

            if (id != 0)
            {
                string selectCommand = 
@"SELECT * FROM [CustomerAccountBalanceAged] WHERE ID = @id";
                
                CommandWrapper command = Sql.CreateCommand(selectCommand, connection);
                // The ID is passed as a typed Int parameter rather than being placed in the SQL
                // text.
                command.AddParameter("@id", SqlDbType.Int).Value = id;

                DataSet results = Sql.ExecuteDataSet(command);
                DataRow row = Sql.GetSingleRow(results);

                // A null row means no record matched, and the default entity is returned
                // unchanged.
                if (row != null)
                    Populate(entity, connection, row);

            }

            return entity;
		}


		/// <summary>
		/// ReadAll the specified connection.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <returns></returns>
		internal static List<CustomerAccountBalanceAged> ReadAll(ConnectionWrapper connection)
		{
			List<CustomerAccountBalanceAged> entityList = new List<CustomerAccountBalanceAged>();

			string selectCommand = @"SELECT * FROM [CustomerAccountBalanceAged]";

			CommandWrapper command = Sql.CreateCommand(selectCommand, connection);

			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

			// An empty table yields an empty list, not null.
			foreach (DataRow row in table.Rows)
			{
				CustomerAccountBalanceAged entity = new CustomerAccountBalanceAged();
				Populate(entity, connection, row);
				entityList.Add(entity);
			}

			return entityList;
		}
                
        /// <summary>
        /// Populates the specified CustomerAccountBalanceAged entity.
        /// </summary>
        /// <param name="entity">The CustomerAccountBalanceAged.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="row">The row.</param>
        internal static void Populate
            (CustomerAccountBalanceAged entity, ConnectionWrapper connection, DataRow row)
        {
            ArgumentValidation.CheckNull(row, "row");

            entity.ID = Sql.ReadInt(row, TORSATRA.TALLETRA.SDK.Schema.View.CustomerAccountBalanceAged.ID);
            entity.BalanceOver90 = Sql.ReadDecimal(row, TORSATRA.TALLETRA.SDK.Schema.View.CustomerAccountBalanceAged.BalanceOver90);
            entity.Balance61To90 = Sql.ReadDecimal(row, TORSATRA.TALLETRA.SDK.Schema.View.CustomerAccountBalanceAged.Balance61To90);
            entity.Balance31To60 = Sql.ReadDecimal(row, TORSATRA.TALLETRA.SDK.Schema.View.CustomerAccountBalanceAged.Balance31To60);
            entity.Balance1To30 = Sql.ReadDecimal(row, TORSATRA.TALLETRA.SDK.Schema.View.CustomerAccountBalanceAged.Balance1To30);
            entity.BalanceCurrent = Sql.ReadDecimal(row, TORSATRA.TALLETRA.SDK.Schema.View.CustomerAccountBalanceAged.BalanceCurrent);
            entity.TotalBalance = Sql.ReadDecimal(row, TORSATRA.TALLETRA.SDK.Schema.View.CustomerAccountBalanceAged.TotalBalance);
            entity.LastPaymentDate = Sql.ReadDateTime(row, TORSATRA.TALLETRA.SDK.Schema.View.CustomerAccountBalanceAged.LastPaymentDate);
            // Cleared after every assignment above, so a freshly loaded entity reads as unchanged.
            entity.IsDirty = false;
        }
    }
}
