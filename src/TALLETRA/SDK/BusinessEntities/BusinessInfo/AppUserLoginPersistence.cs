/*
 * Maps rows of the AppUserLogin table to AppUserLogin entities and writes them back, on a
 * connection the caller supplies. The read methods fill entities through Populate. Save chooses
 * Delete, Create or Update from MarkedForDeletion, ID and IsDirty, and each successful delete also
 * writes a row to DatabaseUpdateLog. Only AppUserID and LoginName are editable; the timestamps are
 * set by the server.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	/// <summary>
	/// Summary description for AppUserLoginPersistence.
	/// </summary>
	static class AppUserLoginPersistence
	{
		/// <summary>
		/// If id is 0 or no row is found, the caller gets back an empty new AppUserLogin instead of
		/// null.
		/// </summary>
		internal static AppUserLogin Read(ConnectionWrapper connection, int id)
		{
			AppUserLogin entity = new AppUserLogin();
			if (id != 0)
			{
				// SQL statement used for selecting this row
				var sql = "SELECT * FROM [AppUserLogin] WHERE ID = @id";
				// this one does not expect more than one row
				var command = Sql.CreateCommand(sql, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = id;
				var rowToPopulate = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
				if (rowToPopulate != null)
				{
					Populate(entity, connection, rowToPopulate);
				}
			}
			return entity;
		}
		
		/// <summary>
		/// Reads every login row without a filter.
		/// </summary>
		internal static List<AppUserLogin> ReadAll(ConnectionWrapper connection)
		{
			var list = new List<AppUserLogin>();
			// SQL statement used for reading all rows
			var sql = "SELECT * FROM [AppUserLogin]";
			// this one expects more than one row
			var command = Sql.CreateCommand(sql, connection);
			var table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
			foreach (DataRow row in table.Rows)
			{
				var entity = new AppUserLogin();
				Populate(entity, connection, row);
				list.Add(entity);
			}
			return list;
		}

		/// <summary>
		/// Fetches the logins of several users in one query, matched on AppUserID. An empty parents
		/// list returns an empty list and sends no query.
		/// </summary>
		internal static List<AppUserLogin> ReadAll(ConnectionWrapper connection, List<AppUser> parents)
		{
			var list = new List<AppUserLogin>();
			if (parents.Count > 0)
			{
				string sParent = String.Empty;
				
				foreach (AppUser parent in parents)
				{
					// Builds the IN list with a comma between IDs only; for example, users 2 and 7
					// give "2, 7".
					if (sParent.Length > 0) sParent += ", ";

					sParent += Formatter.FormatInteger(parent.ID);
				}
				// SQL statement used for reading all rows
				var sql = string.Format("SELECT * FROM [AppUserLogin] WHERE AppUserID IN ({0})", sParent);

				// this one expects more than one row
				var command = Sql.CreateCommand(sql, connection);
				var table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
				foreach (DataRow row in table.Rows)
				{
					var entity = new AppUserLogin();
					Populate(entity, connection, row);
					list.Add(entity);
				}
			}
			return list;
		}

		/// <summary>
		/// Fills the entity from the columns named in Schema.AppUserLogin.
		/// </summary>
		internal static void Populate(AppUserLogin entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, Schema.AppUserLogin.ID);
			entity.AppUserID = Sql.ReadInt(row, Schema.AppUserLogin.AppUserID);
			entity.LoginName = Sql.ReadString(row, Schema.AppUserLogin.LoginName);
			entity.DateCreated = Sql.ReadDateTime(row, Schema.AppUserLogin.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.AppUserLogin.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.AppUserLogin.DBRowVersion);
			// Marks the loaded entity as clean so that Save will not update it unless it changes
			// afterwards.
			entity.IsDirty = false;
		}

		/// <summary>
		/// Deletion takes precedence, then insert for ID 0, then update when dirty; otherwise this
		/// returns true without touching the database.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, AppUserLogin entity)
		{
			bool result = true;
			if (result)
			{
				if (entity.MarkedForDeletion)
				{
					result &= Delete(connection, entity);
				}
				else if (entity.ID == 0)
				{
					result &= Create(connection, entity);
				}
				else if (entity.IsDirty)
				{
					result &= Update(connection, entity);
				}
			}
			return result;
		}

		static bool Delete(ConnectionWrapper connection, AppUserLogin entity)
		{
			bool result = true;
			int rowsAffected = 0;
			// An ID of 0 means the row was never stored, so the delete is a no-op that returns
			// true.
			if (entity.ID != 0)
			{
				var sql = "DELETE FROM [AppUserLogin] WHERE ID = @id";
				var command = Sql.CreateCommand(sql, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				result &= Sql.Execute(command, out rowsAffected);
				// write to log
				if (result)
				{
					// The log entry is written only when the delete itself succeeded, and its
					// result is folded into the return value.
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('AppUserLogin', @id, 1)";
					command = Sql.CreateCommand(sql, connection);
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					result &= Sql.Execute(command, out rowsAffected);
				}
			}
			return result;
		}

		/// <summary>
		/// The server fills DateCreated and LastUpdated; the identity value returned by
		/// ExecuteInsert is stored as the new ID.
		/// </summary>
		static bool Create(ConnectionWrapper connection, AppUserLogin entity)
		{
			bool result = true;
			var sql = @"INSERT INTO [AppUserLogin] (AppUserID, LoginName, LastUpdated, DateCreated) VALUES
				( @appUserID, @loginName, getdate(), getdate()) SELECT	@@IDENTITY";
			var command = Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);
			int newId = 0;
			result &= Sql.ExecuteInsert(command, out newId);
			entity.ID = newId;
			entity.IsDirty = false;
			return result;
		}
		
		/// <summary>
		/// Overwrites AppUserID and LoginName and refreshes LastUpdated; a failed update leaves
		/// IsDirty set.
		/// </summary>
		static bool Update(ConnectionWrapper connection, AppUserLogin entity)
		{
			bool result = true;
			int rowsAffected = 0;
			var sql = @"UPDATE [AppUserLogin]
				SET
				AppUserID = @appUserID, LoginName = @loginName, LastUpdated = getdate()
				WHERE ID = @id";
			var command = Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);
			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			result &= Sql.Execute(command, out rowsAffected);
			if (result)
				entity.IsDirty = false;
			return result;
		}
		
		static void AddParameters(CommandWrapper command, AppUserLogin entity)
		{
			Sql.SetParameter(command, "@appUserID", Schema.AppUserLogin.AppUserID, entity.AppUserID);
			Sql.SetParameter(command, "@loginName", Schema.AppUserLogin.LoginName, entity.LoginName);
		}
	}
}
