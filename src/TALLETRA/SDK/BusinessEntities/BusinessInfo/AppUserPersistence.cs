/*
 * Maps rows of the AppUser table to AppUser entities and writes them back, building every command
 * through the Sql helper. Read and ReadAll run SELECT queries and hand each row to Populate, which
 * fills the entity, loads the linked contact info through ContactInfoPersistence.Read and resets
 * IsDirty. Save is the write entry point: it saves the contact info first, then picks Delete,
 * Create or Update from MarkedForDeletion, ID and IsDirty. After a successful delete, it marks the
 * contact info for deletion and saves it, so the contact row is removed after the user row. Create
 * and Update share AddParameters, so both statements bind the same column values.
 */
using System.Data;
using System.Collections.Generic;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	/// <summary>
	/// Performs all of the data access for the AppUser table in the TALLETRA database.
	/// </summary>
	internal static class AppUserPersistence
	{
		/// <summary>
		/// Returns a new, empty AppUser when id is 0 or no row matches, so callers get an entity
		/// rather than null in both cases.
		/// </summary>
		internal static AppUser Read(ConnectionWrapper connection, int id)
		{
			AppUser entity = new AppUser();

			// An id of 0 stands for an unsaved entity, so no query is sent for it.
			if (id != 0)
			{
				string sql = "SELECT * FROM [AppUser] WHERE ID = @id";

				CommandWrapper command = Sql.CreateCommand(sql, connection);

				command.AddParameter("@id", SqlDbType.Int).Value = id;

				// The null check below covers a lookup that found no row; the entity then keeps
				// its constructor defaults.
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));

				if (row != null)
					Populate(entity, connection, row);
			}

			return entity;
		}

		/// <summary>
		/// Reads the whole table with no filter, and an empty table gives an empty list;
		/// ContactInfoPersistence.Read is called once for every row through Populate.
		/// </summary>
		internal static List<AppUser> ReadAll(ConnectionWrapper connection)
		{
			List<AppUser> list = new List<AppUser>();
			string query = "SELECT * FROM [AppUser]";

			CommandWrapper command = Sql.CreateCommand(query, connection);
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

			foreach (DataRow row in table.Rows)
			{
				AppUser appUserInfo = new AppUser();
				Populate(appUserInfo, connection, row);
				list.Add(appUserInfo);
			}	

			return list;
		}
		
		/// <summary>
		/// ArgumentValidation.CheckNull rejects a null row before any field is touched. Provider is
		/// built from its ID alone, while ContactInfo is read in full. IsDirty is reset at the end
		/// so a freshly loaded entity counts as unchanged.
		/// </summary>
		internal static void Populate(AppUser entity, ConnectionWrapper connection, DataRow row)
		{			
			ArgumentValidation.CheckNull(row, "row");
			
			entity.ID = Sql.ReadInt(row, Schema.AppUser.ID);
			entity.IsActive = Sql.ReadBoolean(row, Schema.AppUser.IsActive);
			entity.Provider = new Provider(Sql.ReadInt(row, Schema.AppUser.ProviderID));
			entity.JobTitle = Sql.ReadString(row, Schema.AppUser.JobTitle);
			entity.Name = Sql.ReadString(row, Schema.AppUser.Name);
			entity.ContactInfo = ContactInfoPersistence.Read(connection, Sql.ReadInt(row, Schema.AppUser.ContactInfoID));
			entity.Picture = Sql.ReadImage(row, Schema.AppUser.Picture);
			entity.Notes = Sql.ReadString(row, Schema.AppUser.Notes);
			entity.DateCreated = Sql.ReadDateTime(row, Schema.AppUser.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.AppUser.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.AppUser.DBRowVersion);			
			entity.IsDirty = false;
		}

		internal static bool Save(ConnectionWrapper connection, AppUser entity)
		{
			bool success = true;

			if (!entity.MarkedForDeletion)
			{
				// The user is marked dirty when its contact info changed, so the Update branch
				// below also runs and rewrites ContactInfoID.
				entity.IsDirty |= entity.ContactInfo.IsDirty;
				// The contact info is saved before the AppUser row so that a new contact already
				// has its ID when AddParameters binds @contactInfoID.
				success &= ContactInfoPersistence.Save(connection, entity.ContactInfo);
			}

			// If the contact save failed, no AppUser statement runs and false is returned.
			if (success)
			{
				// Deletion is checked first, so a new entity marked for deletion goes to Delete,
				// which does nothing when ID is 0. ID 0 means insert; an existing, unchanged
				// entity returns true without touching the database.
				if (entity.MarkedForDeletion)
					success &= Delete(connection, entity);
				else if (entity.ID == 0)
					success &= Create(connection, entity);
				else if (entity.IsDirty)
					success &= Update(connection, entity);
			}

			// The contact info is deleted only after the AppUser row is gone, the reverse of the
			// save order above.
			if (success && entity.MarkedForDeletion)
			{
				entity.ContactInfo.MarkedForDeletion = true;
				success &= ContactInfoPersistence.Save(connection, entity.ContactInfo);
			}

			return success;
		}

		/// <summary>
		/// Removes the row, then records its key in DatabaseUpdateLog with IsDeleteAction 1; the
		/// log insert runs only when the delete call succeeded. With ID 0 nothing runs and true is
		/// returned.
		/// </summary>
		private static bool Delete(ConnectionWrapper connection, AppUser entity)
		{
			bool success = true;
			int rowsAffected = 0;

			if (entity.ID != 0)
			{
				string query = "DELETE FROM [AppUser] WHERE ID = @id";

				CommandWrapper command = Sql.CreateCommand(query, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

				success &= Sql.Execute(command, out rowsAffected);

				// add to DatabaseUpdateLog
				if (success)
				{
					query = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) "
						+ "VALUES ('AppUser', @id, 1)";

					command = Sql.CreateCommand(query, connection);
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					success &= Sql.Execute(command, out rowsAffected);
				}
			}

			return success;
		}

		private static bool Create(ConnectionWrapper connection, AppUser entity)
		{
			bool success = true;

			string query = 
					"INSERT INTO [AppUser] (IsActive, ProviderID, JobTitle, Name, ContactInfoID, "
					+ "Picture, Notes, LastUpdated, DateCreated) VALUES"
					+ "(	@isActive, @providerID, @jobTitle, @name, @contactInfoID, "
					+ "@picture, @notes, getdate(), getdate()) "
					+ "SELECT	@@IDENTITY";

			CommandWrapper command = Sql.CreateCommand(query, connection);
			
			AddParameters(command, entity);

			int id = 0;
			
			success &= Sql.ExecuteInsert(command, out id);
			entity.ID = id;

			entity.IsDirty = false;

			return success;
		}

		private static bool Update(ConnectionWrapper connection, AppUser entity)
		{
			bool success = true;
			int rowsAffected;
			
			string query = 
					"UPDATE [AppUser]"
					+ "\tSET\tIsActive = @isActive, ProviderID = @providerID, JobTitle = @jobTitle, "
					+ "\t\tName = @name, ContactInfoID = @contactInfoID, Picture = @picture, "
					+ "\t\tNotes = @notes, LastUpdated = getdate()"
					+ "WHERE ID = @id";

			CommandWrapper command = Sql.CreateCommand(query, connection);
			
			AddParameters(command, entity);

			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

			success &= Sql.Execute(command, out rowsAffected);

			if (success)
				entity.IsDirty = false;

			return success;
		}

		/// <summary>
		/// Binds the values shared by Create and Update, each with its Schema column entry.
		/// Provider and ContactInfo supply only their IDs, so both must be non-null.
		/// </summary>
		private static void AddParameters(CommandWrapper command, AppUser entity)
		{
			Sql.SetParameter(command, "@isActive", Schema.AppUser.IsActive, entity.IsActive);
			Sql.SetParameter(command, "@providerID", Schema.AppUser.ProviderID, entity.Provider.ID);
			Sql.SetParameter(command, "@jobTitle", Schema.AppUser.JobTitle, entity.JobTitle);
			Sql.SetParameter(command, "@name", Schema.AppUser.Name, entity.Name);
			Sql.SetParameter(command, "@contactInfoID", Schema.AppUser.ContactInfoID, entity.ContactInfo.ID);
			Sql.SetParameter(command, "@picture", Schema.AppUser.Picture, entity.Picture);
			Sql.SetParameter(command, "@notes", Schema.AppUser.Notes, entity.Notes);
		}
	}
}
