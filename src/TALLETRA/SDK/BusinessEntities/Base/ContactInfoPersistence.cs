/*
 * Maps rows of the [ContactInfo] table to ContactInfo entities and back, on a connection the
 * caller supplies. Read and ReadAll run a SELECT and hand each row to Populate, which copies the
 * columns and looks up the communication type through DefinitionPersistence.Read on the same
 * connection. Save chooses Delete, Create or Update, and Create and Update bind the same
 * twenty-five parameters through AddParameters. A column added to the table therefore needs
 * matching changes in Populate, both SQL strings and AddParameters.
 * ContactInfoDataManager.SaveContactInfo wraps Save in a TransactionWrapper and calls Complete
 * only when Save returns true.
 */
using System.Collections.Generic;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
	/// <summary>
	/// Loads, saves and deletes rows of the [ContactInfo] table: names, address, phone numbers,
	/// e-mail and the do-not-contact switches of a person or business.
	/// </summary>
	internal static class ContactInfoPersistence
	{
		/// <summary>
		/// An id of 0 or an id with no matching row both return a new, unpopulated ContactInfo
		/// rather than null.
		/// </summary>
		internal static ContactInfo Read(ConnectionWrapper connection, int id)
		{
			ContactInfo elem = new ContactInfo();

			if (id != 0)
			{
				string sqlText = "SELECT * FROM [ContactInfo] WHERE ID = @id";

				CommandWrapper cmd = Sql.CreateCommand(sqlText, connection);
				cmd.AddParameter("@id", SqlDbType.Int).Value = id;

				// GetSingleRow returns null when the query gives no table or no row, which leaves
				// elem as the empty entity.
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(cmd));
				if (row != null)
				{
					// Passing the connection on lets Populate read the communication type without
					// opening another one.
					Populate(elem, connection, row);
				}
			}

			return elem;
		}

		internal static List<ContactInfo> ReadAll(ConnectionWrapper connection)
		{
			List<ContactInfo> objectList = new List<ContactInfo>();

			// There is no filter, so every row is loaded, and each row makes its own
			// DefinitionPersistence.Read call on this connection.
			string sqlText = "SELECT * FROM [ContactInfo]";
			CommandWrapper cmd = Sql.CreateCommand(sqlText, connection);
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(cmd));

			// An empty table gives an empty list, never null.
			foreach (DataRow row in table.Rows)
			{
				ContactInfo temp = new ContactInfo();
				Populate(temp, connection, row);
				objectList.Add(temp);
			}

			return objectList;
		}

		/// <summary>
		/// Column values go through the property setters, so the dirty flag is cleared at the end.
		/// The communication type is read with its own query.
		/// </summary>
		internal static void Populate(ContactInfo entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, Schema.ContactInfo.ID);
			// ReadString turns a null column into string.Empty, so no text property ends up null.
			// AddParameters writes an empty string back as a database null wherever the column
			// allows nulls, so a null column stays null after a load and save.
			entity.LastName = Sql.ReadString(row, Schema.ContactInfo.LastName);
			entity.FirstName = Sql.ReadString(row, Schema.ContactInfo.FirstName);
			entity.MiddleName = Sql.ReadString(row, Schema.ContactInfo.MiddleName);
			entity.Salutation = Sql.ReadString(row, Schema.ContactInfo.Salutation);
			entity.NameSuffix = Sql.ReadString(row, Schema.ContactInfo.NameSuffix);
			entity.BusinessName = Sql.ReadString(row, Schema.ContactInfo.BusinessName);
			entity.Address = Sql.ReadString(row, Schema.ContactInfo.Address);
			entity.City = Sql.ReadString(row, Schema.ContactInfo.City);
			entity.State = Sql.ReadString(row, Schema.ContactInfo.State);
			entity.PostalCode = Sql.ReadString(row, Schema.ContactInfo.PostalCode);
			entity.CountryCode = Sql.ReadString(row, Schema.ContactInfo.CountryCode);
			entity.MailingAddress = Sql.ReadString(row, Schema.ContactInfo.MailingAddress);
			entity.HomePhone = Sql.ReadString(row, Schema.ContactInfo.HomePhone);
			entity.WorkPhone = Sql.ReadString(row, Schema.ContactInfo.WorkPhone);
			entity.MobilePhone = Sql.ReadString(row, Schema.ContactInfo.MobilePhone);
			entity.OtherPhone = Sql.ReadString(row, Schema.ContactInfo.OtherPhone);
			entity.Fax = Sql.ReadString(row, Schema.ContactInfo.Fax);
			entity.EmailAddress = Sql.ReadString(row, Schema.ContactInfo.EmailAddress);
			// Null flags read as false, the same as a stored 0.
			entity.DoNotFax = Sql.ReadBoolean(row, Schema.ContactInfo.DoNotFax);
			entity.DoNotPhone = Sql.ReadBoolean(row, Schema.ContactInfo.DoNotPhone);
			entity.DoNotEmail = Sql.ReadBoolean(row, Schema.ContactInfo.DoNotEmail);
			entity.DoNotBulkEmail = Sql.ReadBoolean(row, Schema.ContactInfo.DoNotBulkEmail);
			entity.DoNotPostalMail = Sql.ReadBoolean(row, Schema.ContactInfo.DoNotPostalMail);
			entity.DoNotBulkPostalMail = Sql.ReadBoolean(row, Schema.ContactInfo.DoNotBulkPostalMail);
			// A null CommunicationType_DefID reads as 0 before it is passed to
			// DefinitionPersistence.Read.
			entity.CommunicationType = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.ContactInfo.CommunicationType_DefID));
			// Null dates come back as Sql.NullDate, which is DateTime.MinValue.
			entity.DateCreated = Sql.ReadDateTime(row, Schema.ContactInfo.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.ContactInfo.LastUpdated);
			// A null row version becomes an empty byte array, not null.
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.ContactInfo.DBRowVersion);
			entity.IsDirty = false;
		}

		/// <summary>
		/// Deletion takes priority, an ID of 0 means insert, and an existing unchanged entity is
		/// left alone while still returning success. The communication type is only referred to,
		/// never saved here.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, ContactInfo entity)
		{
			bool success = true;

			// This is tested first, so a marked entity is never inserted or updated, even when it
			// is also new or dirty.
			if (entity.MarkedForDeletion)
			{
				success &= Delete(connection, entity);
			}
			else if (entity.ID == 0)
			{
				success &= Create(connection, entity);
			}
			else if (entity.IsDirty)
			{
				success &= Update(connection, entity);
			}

			return success;
		}

		/// <summary>
		/// A never-stored entity (ID 0) is treated as already deleted; the DatabaseUpdateLog entry
		/// is written only once the delete itself reports success.
		/// </summary>
		private static bool Delete(ConnectionWrapper connection, ContactInfo entity)
		{
			bool success = true;
			int recordsAffected = 0;

			if (entity.ID != 0)
			{
				string sqlText = "DELETE FROM [ContactInfo] WHERE ID = @id";

				CommandWrapper cmd = Sql.CreateCommand(sqlText, connection);
				cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

				// recordsAffected is not inspected; success comes from Sql.Execute alone.
				success &= Sql.Execute(cmd, out recordsAffected);

				if (success)
				{
					// The log row names the table by a literal and reuses the same ID, so it
					// refers to the row just removed.
					sqlText = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('ContactInfo', @id, 1)";
					cmd = Sql.CreateCommand(sqlText, connection);
					cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					success &= Sql.Execute(cmd, out recordsAffected);
				}
			}

			return success;
		}

		private static bool Create(ConnectionWrapper connection, ContactInfo entity)
		{
			bool success = true;

			// The two getdate() calls set LastUpdated and DateCreated from the server clock. The
			// trailing SELECT @@IDENTITY returns the identity just generated on this connection,
			// which ExecuteInsert passes out as id.
			string sqlText = @"INSERT INTO [ContactInfo] 
							(LastName, FirstName, MiddleName, Salutation, NameSuffix, BusinessName, Address, City, State, PostalCode, CountryCode, MailingAddress, HomePhone, WorkPhone, MobilePhone, OtherPhone, Fax, EmailAddress, DoNotFax, DoNotPhone, DoNotEmail, DoNotBulkEmail, DoNotPostalMail, DoNotBulkPostalMail, CommunicationType_DefID, LastUpdated, DateCreated)
							VALUES
							( @lastName, @firstName, @middleName, @salutation, @nameSuffix, @businessName, @address, @city, @state, @postalCode, @countryCode, @mailingAddress, @homePhone, @workPhone, @mobilePhone, @otherPhone, @fax, @emailAddress, @doNotFax, @doNotPhone, @doNotEmail, @doNotBulkEmail, @doNotPostalMail, @doNotBulkPostalMail, @communicationType_DefID, getdate(), getdate())
							SELECT	@@IDENTITY";

			CommandWrapper cmd = Sql.CreateCommand(sqlText, connection);
			AddParameters(cmd, entity);

			// id needs no initial value because ExecuteInsert assigns it as an out parameter.
			int id;
			success &= Sql.ExecuteInsert(cmd, out id);

			// ID and IsDirty are set whatever the insert reported, whereas Update clears IsDirty
			// only on success.
			entity.ID = id;
			entity.IsDirty = false;

			return success;
		}

		private static bool Update(ConnectionWrapper connection, ContactInfo entity)
		{
			bool success = true;
			int recordsAffected = 0;

			// The update matches on ID alone and leaves DateCreated unchanged; the server resets
			// LastUpdated.
			string sqlText = @"UPDATE [ContactInfo]
							SET	LastName = @lastName, FirstName = @firstName, MiddleName = @middleName, Salutation = @salutation, NameSuffix = @nameSuffix, BusinessName = @businessName, Address = @address, City = @city, State = @state, PostalCode = @postalCode, CountryCode = @countryCode, MailingAddress = @mailingAddress, HomePhone = @homePhone, WorkPhone = @workPhone, MobilePhone = @mobilePhone, OtherPhone = @otherPhone, Fax = @fax, EmailAddress = @emailAddress, DoNotFax = @doNotFax, DoNotPhone = @doNotPhone, DoNotEmail = @doNotEmail, DoNotBulkEmail = @doNotBulkEmail, DoNotPostalMail = @doNotPostalMail, DoNotBulkPostalMail = @doNotBulkPostalMail, CommunicationType_DefID = @communicationType_DefID, LastUpdated = getdate()
							WHERE ID = @id";

			CommandWrapper cmd = Sql.CreateCommand(sqlText, connection);
			AddParameters(cmd, entity);
			cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

			success &= Sql.Execute(cmd, out recordsAffected);

			// A failed update leaves the entity dirty, so a later Save retries it.
			if (success)
				entity.IsDirty = false;

			return success;
		}

		/// <summary>
		/// Used by both insert and update; CommunicationType must not be null, only its ID is
		/// stored (0 is written as a database null).
		/// </summary>
		private static void AddParameters(CommandWrapper command, ContactInfo entity)
		{
			// Each value is typed and sized after its schema field. An empty string goes in as a
			// database null where that field allows nulls.
			Sql.SetParameter(command, "@lastName", Schema.ContactInfo.LastName, entity.LastName);
			Sql.SetParameter(command, "@firstName", Schema.ContactInfo.FirstName, entity.FirstName);
			Sql.SetParameter(command, "@middleName", Schema.ContactInfo.MiddleName, entity.MiddleName);
			Sql.SetParameter(command, "@salutation", Schema.ContactInfo.Salutation, entity.Salutation);
			Sql.SetParameter(command, "@nameSuffix", Schema.ContactInfo.NameSuffix, entity.NameSuffix);
			Sql.SetParameter(command, "@businessName", Schema.ContactInfo.BusinessName, entity.BusinessName);
			Sql.SetParameter(command, "@address", Schema.ContactInfo.Address, entity.Address);
			Sql.SetParameter(command, "@city", Schema.ContactInfo.City, entity.City);
			Sql.SetParameter(command, "@state", Schema.ContactInfo.State, entity.State);
			Sql.SetParameter(command, "@postalCode", Schema.ContactInfo.PostalCode, entity.PostalCode);
			Sql.SetParameter(command, "@countryCode", Schema.ContactInfo.CountryCode, entity.CountryCode);
			Sql.SetParameter(command, "@mailingAddress", Schema.ContactInfo.MailingAddress, entity.MailingAddress);
			Sql.SetParameter(command, "@homePhone", Schema.ContactInfo.HomePhone, entity.HomePhone);
			Sql.SetParameter(command, "@workPhone", Schema.ContactInfo.WorkPhone, entity.WorkPhone);
			Sql.SetParameter(command, "@mobilePhone", Schema.ContactInfo.MobilePhone, entity.MobilePhone);
			Sql.SetParameter(command, "@otherPhone", Schema.ContactInfo.OtherPhone, entity.OtherPhone);
			Sql.SetParameter(command, "@fax", Schema.ContactInfo.Fax, entity.Fax);
			Sql.SetParameter(command, "@emailAddress", Schema.ContactInfo.EmailAddress, entity.EmailAddress);
			// Booleans never count as empty in SetParameter, so these flags are always written as
			// true or false.
			Sql.SetParameter(command, "@doNotFax", Schema.ContactInfo.DoNotFax, entity.DoNotFax);
			Sql.SetParameter(command, "@doNotPhone", Schema.ContactInfo.DoNotPhone, entity.DoNotPhone);
			Sql.SetParameter(command, "@doNotEmail", Schema.ContactInfo.DoNotEmail, entity.DoNotEmail);
			Sql.SetParameter(command, "@doNotBulkEmail", Schema.ContactInfo.DoNotBulkEmail, entity.DoNotBulkEmail);
			Sql.SetParameter(command, "@doNotPostalMail", Schema.ContactInfo.DoNotPostalMail, entity.DoNotPostalMail);
			Sql.SetParameter(command, "@doNotBulkPostalMail", Schema.ContactInfo.DoNotBulkPostalMail, entity.DoNotBulkPostalMail);
			// A database null stored here reads back in Populate as 0.
			Sql.SetParameter(command, "@communicationType_DefID", Schema.ContactInfo.CommunicationType_DefID, entity.CommunicationType.ID);
		}
	}
}
