namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo
{
	using System.Data;
	using System.Data.SqlClient;
	using System.Collections.Generic;

	using TORSATRA;
	using TORSATRA.Framework;
	using TORSATRA.SqlDriver;
	using TORSATRA.TALLETRA.SDK;
	using TORSATRA.TALLETRA.SDK.Schema;
	using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
	using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
	using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;

	using AccountAdjustmentSchema = TORSATRA.TALLETRA.SDK.Schema.AccountAdjustment;
	using Customer = TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo.Customer;
	using AppUser = TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo.AppUser;

	/// <summary>
	/// Provides Peristence services for the <see cref="AccountAdjustment"/> class.
	/// </summary>
	internal static class AccountAdjustmentPersistence
	{
		#region Public Methods

		/// <summary>
		/// Reads the specified entity from the database.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		internal static AccountAdjustment Read(ConnectionWrapper connection, int id)
		{
			AccountAdjustment retVal = new AccountAdjustment();
			// An ID of 0 is never queried; the caller gets an empty new entity, the same as when
			// no row matches.
			if(id != 0)
			{
				string query = "SELECT * FROM [AccountAdjustment] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(query, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = id;
				DataSet ds = Sql.ExecuteDataSet(command);
				DataRow row = Sql.GetSingleRow(ds);
				if(row != null)
				{
					Populate(retVal, connection, row);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Reads all.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <returns></returns>
		internal static List<AccountAdjustment> ReadAll(ConnectionWrapper connection)
		{
			List<AccountAdjustment> retVal = new List<AccountAdjustment>();
			string query = "SELECT * FROM [AccountAdjustment]";
			CommandWrapper command = Sql.CreateCommand(query, connection);
			DataSet ds = Sql.ExecuteDataSet(command);
			DataTable dt = Sql.GetSingleTable(ds);
			foreach(DataRow row in dt.Rows)
			{
				AccountAdjustment entity = new AccountAdjustment();
				Populate(entity, connection, row);
				retVal.Add(entity);
			}

			return retVal;
		}

		/// <summary>
		/// Populates the specified entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="connection">The connection.</param>
		/// <param name="row">The row.</param>
		internal static void Populate(AccountAdjustment entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");
			entity.ID = Sql.ReadInt(row, AccountAdjustmentSchema.ID);
			// Customer and AppUser are built from the stored IDs only, while the adjustment reason
			// is read from the database on the same connection, one extra query per row.
			entity.Customer = new Customer(Sql.ReadInt(row, AccountAdjustmentSchema.CustomerID));
			entity.Date = Sql.ReadDateTime(row, AccountAdjustmentSchema.Date);
			entity.Amount = Sql.ReadDecimal(row, AccountAdjustmentSchema.Amount);
			entity.AppUser = new AppUser(Sql.ReadInt(row, AccountAdjustmentSchema.AppUserID));
			entity.AdjustmentReason = DefinitionPersistence.Read(connection, Sql.ReadInt(row, AccountAdjustmentSchema.AdjustmentReason_DefID));
			entity.Notes = Sql.ReadString(row, AccountAdjustmentSchema.Notes);
			entity.DateCreated = Sql.ReadDateTime(row, AccountAdjustmentSchema.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, AccountAdjustmentSchema.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, AccountAdjustmentSchema.DBRowVersion);
			// Freshly loaded values match the database, so the entity starts clean and Save will
			// not update it until it is changed.
			entity.IsDirty = false;
		}

		/// <summary>
		/// Saves the specified entity: deletes it when marked for deletion, creates it when new,
		/// or updates it when changed.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="entity">The entity.</param>
		/// <returns></returns>
		internal static bool Save(ConnectionWrapper connection, AccountAdjustment entity)
		{
			bool retVal = true;

			if(retVal)
			{
				// Deletion is checked first, so an entity marked for deletion is deleted even when
				// it is also new or dirty; a new one (ID 0) then becomes a no-op in Delete.
				if(entity.MarkedForDeletion)
				{
					retVal &= Delete(connection, entity);
				}
				else if(entity.ID == 0)
				{
					retVal &= Create(connection, entity);
				}
				else if(entity.IsDirty)
				{
					retVal &= Update(connection, entity);
				}
			}

			return retVal;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Deletes the specified entity.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="entity">The entity.</param>
		/// <returns></returns>
		private static bool Delete(ConnectionWrapper connection, AccountAdjustment entity)
		{
			bool retVal = true;
			int rowsAffected = 0;
			// An entity with ID 0 was never stored, so nothing is deleted or logged and the call
			// reports success.
			if(entity.ID != 0)
			{
				string query = "DELETE FROM [AccountAdjustment] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(query, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				retVal &= Sql.Execute(command, out rowsAffected);

				if(retVal)
				{
					// The log row is written only after the delete call reports success, so a
					// failed delete leaves no log entry; a delete that matched no row still logs,
					// since rowsAffected is not checked.
					query = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) " +
						"VALUES ('AccountAdjustment', @id, 1)";
					command = Sql.CreateCommand(query, connection);
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					retVal &= Sql.Execute(command, out rowsAffected);
				}
			}

			return retVal;
		}
		/// <summary>
		/// Creates the specified entity.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="entity">The entity.</param>
		/// <returns></returns>
		private static bool Create(ConnectionWrapper connection, AccountAdjustment entity)
		{
			bool retVal = true;
			string query =
				"INSERT INTO [AccountAdjustment] (CustomerID, Date, Amount, AppUserID, AdjustmentReason_DefID, " +
					"Notes, LastUpdated, DateCreated) " +
				"VALUES\t( @customerID, @date, @amount, @appUserID, @adjustmentReason_DefID, " +
					"@notes, getdate(), getdate()) " +
				"SELECT\t@@IDENTITY";
						
			CommandWrapper command = Sql.CreateCommand(query, connection);
			AddParameters(command, entity);
			int id = 0;
			retVal &= Sql.ExecuteInsert(command, out id);
			// The ID is assigned whether or not the insert succeeded, so after a failure it holds
			// whatever ExecuteInsert left in id.
			entity.ID = id;
			entity.IsDirty = false;
			return retVal;
		}
		
		/// <summary>
		/// Updates the specified entity.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="entity">The entity.</param>
		/// <returns></returns>
		private static bool Update(ConnectionWrapper connection, AccountAdjustment entity)
		{
			bool retVal = true;
			int rowsAffected = 0;

			string query =
				"UPDATE [AccountAdjustment]" +
				"\tSET\t" +
				"CustomerID = @customerID, Date = @date, Amount = @amount, AppUserID = @appUserID, " +
					"AdjustmentReason_DefID = @adjustmentReason_DefID, Notes = @notes, LastUpdated = getdate()" +
				"WHERE ID = @id";
					
			CommandWrapper command = Sql.CreateCommand(query, connection);
			AddParameters(command, entity);
			// AddParameters does not add @id, so Update adds it separately for the WHERE clause.
			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			retVal &= Sql.Execute(command, out rowsAffected);

			// The entity is marked clean only when the update succeeds, so a retried Save will
			// try the update again.
			if(retVal)
			{
				entity.IsDirty = false;
			}
			return retVal;
		}
		
		/// <summary>
		/// Adds the parameters.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="entity">The entity.</param>
		private static void AddParameters(CommandWrapper command, AccountAdjustment entity)
		{
			// Customer, AppUser and AdjustmentReason must be set before saving, since their IDs
			// are read here.
			Sql.SetParameter(command, "@customerID", AccountAdjustmentSchema.CustomerID, entity.Customer.ID);
			Sql.SetParameter(command, "@date", AccountAdjustmentSchema.Date, entity.Date);
			Sql.SetParameter(command, "@amount", AccountAdjustmentSchema.Amount, entity.Amount);
			Sql.SetParameter(command, "@appUserID", AccountAdjustmentSchema.AppUserID, entity.AppUser.ID);
			Sql.SetParameter(command, "@adjustmentReason_DefID", AccountAdjustmentSchema.AdjustmentReason_DefID, entity.AdjustmentReason.ID);
			Sql.SetParameter(command, "@notes", AccountAdjustmentSchema.Notes, entity.Notes);
		}
		#endregion
	}
}
