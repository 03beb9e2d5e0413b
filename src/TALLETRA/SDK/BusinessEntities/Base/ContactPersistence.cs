/*
 * Reads Contact rows into Contact objects and writes them back, together with the ContactInfo and
 * CustomInfo records each contact refers to. Read and ReadAll run a SELECT and pass each row to
 * Populate, which loads the contact type, contact info and custom info through their own
 * persistence classes and then clears the dirty flag. Save chooses delete, insert or update from
 * MarkedForDeletion, ID and IsDirty. It orders the child saves around the parent row: children are
 * written before an insert or update so their IDs can go into the Contact row, and they are
 * deleted only after the Contact row itself is gone.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;

using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities;

using Columns = TORSATRA.TALLETRA.SDK.Schema;

#endregion

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
	/// <summary>
	/// This class does the persistence work for Contact. 
	/// </summary>
	internal static class ContactPersistence
	{
		#region PARAMETERS

		/// <summary>
		/// These names must match the placeholders in the SQL text below.
		/// </summary>
		private const string PARM_ID = "@id";
		private const string PARM_ISACTIVE = "@isActive";
		private const string PARM_NAME = "@name";
		private const string PARM_CONTACTTYPE_DEFID = "@contactType_DefID";
		private const string PARM_CONTACTINFOID = "@contactInfoID";
		private const string PARM_CUSTOMINFOID = "@customInfoID";
		private const string PARM_NOTES = "@notes";

		#endregion

		#region FINDERS

		/// <summary>
		/// Never returns null: an ID of 0 or a missing row yields a new, unpopulated Contact, so
		/// the return value alone does not tell "not found" apart from an empty record.
		/// </summary>
		internal static Contact Read(ConnectionWrapper connection, Int32 id)
		{
			Contact entity = new Contact();
			if (id != 0)
			{
				string sql = "SELECT * FROM [Contact] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(sql, connection);
				command.AddParameter(PARM_ID, SqlDbType.Int).Value = id;
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
				if (row != null)
				{
					Populate(entity, connection, row);
				}
			}
			return entity;
		}

		#region ReadAll

		/// <summary>
		/// Each row leads to three more Read calls inside Populate, so 50 contacts cause 150
		/// further reads after the one SELECT.
		/// </summary>
		internal static List<Contact> ReadAll(ConnectionWrapper connection)
		{
			List<Contact> entities = new List<Contact>();

            string sql = "SELECT * FROM [Contact]";
            CommandWrapper command = Sql.CreateCommand(sql, connection);
            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
            foreach (DataRow row in table.Rows)
            {
                Contact entity = new Contact();
                Populate(entity, connection, row);
                entities.Add(entity);
			}
			return entities;
		}

		#endregion

		#endregion

		#region POPULATION

		/// <summary>
		/// Assigns through the entity's properties, which can set its dirty flag, so the flag is
		/// cleared as the last step to leave the freshly loaded entity clean.
		/// </summary>
		internal static void Populate(Contact entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");
			entity.ID = Sql.ReadInt(row, Columns.Contact.ID);
			entity.IsActive = Sql.ReadBoolean(row, Columns.Contact.IsActive);
			entity.Name = Sql.ReadString(row, Columns.Contact.Name);
			entity.ContactType = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Columns.Contact.ContactType_DefID));
			entity.ContactInfo = ContactInfoPersistence.Read(connection, Sql.ReadInt(row, Columns.Contact.ContactInfoID));
			entity.CustomInfo = CustomInfoPersistence.Read(connection, Sql.ReadInt(row, Columns.Contact.CustomInfoID));
			entity.Notes = Sql.ReadString(row, Columns.Contact.Notes);
			entity.DateCreated = Sql.ReadDateTime(row, Columns.Contact.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Columns.Contact.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Columns.Contact.DBRowVersion);
			entity.IsDirty = false;
		}

		#endregion

		#region SAVE

		/// <summary>
		/// Returns true only if every step that ran reported success.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, Contact entity)
		{
			bool saved = true;

	
			if (!entity.MarkedForDeletion)
			{
				// The child's dirty state is copied onto the contact so that a change in the child
				// also causes the Contact row to be updated below.
				entity.IsDirty |= entity.ContactInfo.IsDirty;
				saved &= ContactInfoPersistence.Save(connection, entity.ContactInfo);
			}
			if (!entity.MarkedForDeletion)
			{
				entity.IsDirty |= entity.CustomInfo.IsDirty;
				// The &= operator always evaluates its right side, so CustomInfo is still saved
				// even when the ContactInfo save above failed.
				saved &= CustomInfoPersistence.Save(connection, entity.CustomInfo);
			}
			// A failed child save skips the Contact row entirely.
			if (saved)
			{
				if (entity.MarkedForDeletion)
				{
					saved &= Delete(connection, entity);
				}
				else if (entity.ID == 0)
				{
					// An ID of 0 means the contact has never been stored, so it is inserted
					// whether or not IsDirty is set.
					saved &= Create(connection, entity);
				}
				else if (entity.IsDirty)
				{
					saved &= Update(connection, entity);
				}
			}
	
			// Children are deleted only after the Contact row, which points at them through its
			// ContactInfoID and CustomInfoID columns, has been removed.
			if (saved && entity.MarkedForDeletion)
			{
				entity.ContactInfo.MarkedForDeletion = true;
				saved &= ContactInfoPersistence.Save(connection, entity.ContactInfo);
			}
			if (saved && entity.MarkedForDeletion)
			{
				entity.CustomInfo.MarkedForDeletion = true;
				saved &= CustomInfoPersistence.Save(connection, entity.CustomInfo);
			}

			return saved;
		}

		#endregion

		#region DELETE

		/// <summary>
		/// An ID of 0 means nothing was stored, so the method reports success without running any
		/// SQL.
		/// </summary>
		private static bool Delete(ConnectionWrapper connection, Contact entity)
		{
			bool deleted = true;
			int rowsAffected = 0;

			//first do the actual delete
			if (entity.ID != 0)
			{
				//Delete the Contact record
				string sql = "DELETE FROM [Contact] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand(sql, connection);
				command.AddParameter(PARM_ID, SqlDbType.Int).Value = entity.ID;
				deleted &= Sql.Execute(command, out rowsAffected);

				// The delete is recorded in DatabaseUpdateLog only after it succeeded; a failed
				// log insert makes the whole delete report failure.
				if (deleted)
				{
					//log the update in the database update log 
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) " +
						"VALUES ('Contact', @id, 1)";
					command = Sql.CreateCommand(sql, connection);
					command.AddParameter(PARM_ID, SqlDbType.Int).Value = entity.ID;
					deleted &= Sql.Execute(command, out rowsAffected);
				}
			}

			return deleted;
		}

		#endregion

		#region CREATE

		private static bool Create(ConnectionWrapper connection, Contact entity)
		{
			bool created = true;

			string sql =
				@"INSERT INTO [Contact] (IsActive, Name, ContactType_DefID, ContactInfoID, CustomInfoID, Notes, LastUpdated, DateCreated) VALUES
				(
					@isActive, @name, @contactType_DefID, @contactInfoID, @customInfoID, @notes, getdate(), getdate()
				)
				SELECT
					@@IDENTITY
				";

			CommandWrapper command = Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);

			int newID = 0;
            created &= Sql.ExecuteInsert(command, out newID);
			entity.ID = newID;
			entity.IsDirty = false;
            
			return created;
		}

		#endregion

		#region UPDATE

		/// <summary>
		/// Rewrites every column except DateCreated, stamps LastUpdated on the server, and clears
		/// IsDirty only when Execute succeeds.
		/// </summary>
		private static bool Update(ConnectionWrapper connection, Contact entity)
		{
			bool updated = true;
			int rowsAffected = 0;

			string sql =
				@"UPDATE [Contact]
					SET
					IsActive = @isActive, Name = @name, ContactType_DefID = @contactType_DefID, ContactInfoID = @contactInfoID, CustomInfoID = @customInfoID, Notes = @notes, LastUpdated = getdate()
				WHERE ID = @id";

			CommandWrapper command = Sql.CreateCommand(sql, connection);
			AddParameters(command, entity);
			command.AddParameter(PARM_ID, SqlDbType.Int).Value = entity.ID;
			updated &= Sql.Execute(command, out rowsAffected);
			if (updated)
				entity.IsDirty = false;
			return updated;
		}

		#endregion

		#region INSERT & UPDATE HELPER

		private static void AddParameters(CommandWrapper command, Contact entity)
		{
			Sql.SetParameter(command, PARM_ISACTIVE, Columns.Contact.IsActive,  entity.IsActive);
			Sql.SetParameter(command, PARM_NAME, Columns.Contact.Name,  entity.Name);
			Sql.SetParameter(command, PARM_CONTACTTYPE_DEFID, Columns.Contact.ContactType_DefID,  entity.ContactType.ID);
			Sql.SetParameter(command, PARM_CONTACTINFOID, Columns.Contact.ContactInfoID,  entity.ContactInfo.ID);
			Sql.SetParameter(command, PARM_CUSTOMINFOID, Columns.Contact.CustomInfoID,  entity.CustomInfo.ID);
			Sql.SetParameter(command, PARM_NOTES, Columns.Contact.Notes,  entity.Notes);
		}

		#endregion
	}
}
