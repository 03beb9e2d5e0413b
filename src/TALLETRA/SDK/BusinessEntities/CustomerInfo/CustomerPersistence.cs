/*
 * Moves Customer entities between memory and the [Customer] table. Read and ReadAll run a SELECT
 * and hand each row to Populate, which copies the columns onto the entity, loads contact data,
 * definitions and custom data through their own persistence classes, and clears IsDirty last. Save
 * is the single way to write: it stores the owned ContactInfo and CustomInfo, then chooses Delete,
 * Create or Update from the entity's state. When deleting, it removes the owned records after the
 * customer row. Create and Update share AddParameters, so both statements must keep the same
 * parameter names.
 */
#region Using Statements
using System.Data;
using System.Collections.Generic;

using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
#endregion

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo
{
	internal static class CustomerPersistence
	{
		#region Read Methods
		
		/// <summary>
		/// Never returns null. An ID of 0, or an ID with no matching row, yields a new, unpopulated
		/// Customer, so callers cannot test the result for null to detect a miss.
		/// </summary>
		internal static Customer Read(
			ConnectionWrapper connection,
			int id)
		{
			Customer result = new Customer();

			if (id != 0)
			{
				string query = "SELECT * FROM [Customer] WHERE ID = @id";

				CommandWrapper command = Sql.CreateCommand(query, connection);
				command.AddParameter("@id", SqlDbType.Int).Value = id;

				// The null check covers the case where GetSingleRow finds no row; Populate is then
				// skipped and the empty Customer is returned.
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));;

				if (row != null)
				{
					Populate(result, connection, row);
				}
			}

			return result;
		}

		/// <summary>
		/// Returns an empty list for an empty table. Each row also costs five further Read calls,
		/// because Populate loads ContactInfo, three definitions and CustomInfo one by one.
		/// </summary>
		internal static List<Customer> ReadAll(
			ConnectionWrapper connection) 
		{
			List<Customer> result = new List<Customer>();
			
			string query = "SELECT * FROM [Customer]";

			CommandWrapper command = Sql.CreateCommand(query, connection);

			DataTable data = Sql.GetSingleTable(Sql.ExecuteDataSet(command)); 

			foreach (DataRow row in data.Rows) 
			{
				Customer entity = new Customer();
				Populate(entity, connection, row);
				result.Add(entity);
			}

			return result;
		}
		
		/// <summary>
		/// Expects a row from the [Customer] table. A null row is rejected by ArgumentValidation
		/// before any field is touched.
		/// </summary>
		internal static void Populate(
			Customer entity,
			ConnectionWrapper connection,
			DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");

			entity.ID = Sql.ReadInt(row, Schema.Customer.ID);
			entity.Code = Sql.ReadString(row, Schema.Customer.Code);
			entity.Name = Sql.ReadString(row, Schema.Customer.Name);
			entity.IsActive = Sql.ReadBoolean(row, Schema.Customer.IsActive);
			// ContactInfo, the three definitions and CustomInfo are fully read from the database
			// here, each through its own Read call on the same connection.
			entity.ContactInfo = Base.ContactInfoPersistence.Read(connection, Sql.ReadInt(row, Schema.Customer.ContactInfoID));
			entity.Gender = Base.DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.Customer.Gender_DefID));
			entity.MaritalStatus = Base.DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.Customer.MaritalStatus_DefID));
			entity.CustomerGroup = Base.DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.Customer.CustomerGroup_DefID));
			entity.BirthDate = Sql.ReadDateTime(row, Schema.Customer.BirthDate);
			entity.SocialSecurityNumber = Sql.ReadString(row, Schema.Customer.SocialSecurityNumber);
			entity.DriverLicenseNumber = Sql.ReadString(row, Schema.Customer.DriverLicenseNumber);
			entity.BestTimeToCall = Sql.ReadString(row, Schema.Customer.BestTimeToCall);
			entity.FirstVisit = Sql.ReadDateTime(row, Schema.Customer.FirstVisit);
			entity.LastVisit = Sql.ReadDateTime(row, Schema.Customer.LastVisit);
			// DefaultProvider, ItemPriceLevel, SalesTaxGroup and DefaultPaymentTerm are built only
			// from their stored IDs, with no query here, so their other properties are not loaded.
			entity.DefaultProvider = new BusinessInfo.Provider(Sql.ReadInt(row, Schema.Customer.DefaultProviderID));
			entity.EmergencyContactName = Sql.ReadString(row, Schema.Customer.EmergencyContactName);
			entity.EmergencyContactPhone1 = Sql.ReadString(row, Schema.Customer.EmergencyContactPhone1);
			entity.EmergencyContactPhone2 = Sql.ReadString(row, Schema.Customer.EmergencyContactPhone2);
			entity.ItemPriceLevel = new ItemInfo.ItemPriceLevel(Sql.ReadInt(row, Schema.Customer.ItemPriceLevelID));
			entity.SalesTaxGroup = new TaxInfo.SalesTaxGroup(Sql.ReadInt(row, Schema.Customer.SalesTaxGroupID));
			entity.DefaultPaymentTerm = new TenderInfo.PaymentTerm(Sql.ReadInt(row, Schema.Customer.DefaultPaymentTermID));
			entity.IsCreditLimit = Sql.ReadBoolean(row, Schema.Customer.IsCreditLimit);
			entity.CreditLimit = Sql.ReadDecimal(row, Schema.Customer.CreditLimit);
			entity.Notes = Sql.ReadString(row, Schema.Customer.Notes);
			entity.Picture = Sql.ReadImage(row, Schema.Customer.Picture);
			entity.CustomInfo = Base.CustomInfoPersistence.Read(connection, Sql.ReadInt(row, Schema.Customer.CustomInfoID));
			entity.DateCreated = Sql.ReadDateTime(row, Schema.Customer.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.Customer.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.Customer.DBRowVersion);
			
			// Cleared last so that the assignments above, made through the entity's setters, do
			// not leave a freshly read customer looking edited.
			entity.IsDirty = false;
		}
		#endregion

		#region Save Methods
		
		/// <summary>
		/// Returns true only if every step it runs succeeds. A failed child save stops the customer
		/// row from being written. For a customer not marked for deletion, the owned ContactInfo
		/// and CustomInfo are saved first. Their IDs, including any just assigned by an insert, are
		/// then in place when AddParameters writes ContactInfoID and CustomInfoID.
		/// </summary>
		internal static bool Save(
			ConnectionWrapper connection,
			Customer entity) 
		{
			bool success = true;
			
			// Save the referenced BusinessEntities
			
			if (!(entity.MarkedForDeletion))
			{
				// The child's flag is folded into the customer's before the child is saved. A
				// change to the contact data alone therefore still leads to the Update branch
				// below, which rewrites ContactInfoID.
				entity.IsDirty |= entity.ContactInfo.IsDirty;
				success &= Base.ContactInfoPersistence.Save(connection, entity.ContactInfo);
			}
			
			if (!(entity.MarkedForDeletion))
			{
				entity.IsDirty |= entity.CustomInfo.IsDirty;
				success &= Base.CustomInfoPersistence.Save(connection, entity.CustomInfo);
			}
			
			// Exactly one branch runs. Deletion wins over everything, an ID of 0 means insert, and
			// otherwise only a dirty customer is updated. A clean, stored customer writes nothing
			// and still returns true.
			if (success)
			{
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
			}
			
			// Save the referenced BusinessEntities
			
			if (success && entity.MarkedForDeletion)
			{
				// When deleting, the customer row is removed first and the owned records only
				// afterwards, since that row refers to them by ContactInfoID and CustomInfoID. If
				// the row delete fails, they are left untouched.
				entity.ContactInfo.MarkedForDeletion = true;
				success &= Base.ContactInfoPersistence.Save(connection, entity.ContactInfo);
			}
			
			if (success && entity.MarkedForDeletion)
			{
				entity.CustomInfo.MarkedForDeletion = true;
				success &= Base.CustomInfoPersistence.Save(connection, entity.CustomInfo);
			}

			return success;
		}
		
		/// <summary>
		/// An ID of 0 means there is no row to remove, so nothing runs and true is returned.
		/// </summary>
		private static bool Delete(
			ConnectionWrapper connection,
			Customer entity) 
		{
			bool success = true;
			
			int rowsAffected = 0;
			
			if (entity.ID != 0)
			{
				string query = "DELETE FROM [Customer] WHERE ID = @id";

				CommandWrapper command = Sql.CreateCommand(query, connection);

				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

				success &= Sql.Execute(command, out rowsAffected);
				
				if (success)
				{
					// Runs only if the delete reported success. It records the table name and key
					// in DatabaseUpdateLog with IsDeleteAction set to 1.
					query = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('Customer', @id, 1)";
					
					command = Sql.CreateCommand(query, connection);
		
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					success &= Sql.Execute(command, out rowsAffected);
				}
			}
			
			return success;
		}
		
		/// <summary>
		/// Creates a new Customer record in the database based on the values in
		/// the given Customer entity.
		/// </summary>
		/// <param name="connection">The database connection.</param>
		/// <param name="entity">The Customer entity containing values to use.</param>
		private static bool Create(
			ConnectionWrapper connection,
			Customer entity) 
		{
			bool success = true;
			
			// ID, DateCreated and LastUpdated are not sent from the entity. The server fills both
			// dates with getdate(), and the trailing SELECT @@IDENTITY returns the key the insert
			// produced.
			string query = "INSERT INTO [Customer] (Code, Name, IsActive, ContactInfoID, Gender_DefID, MaritalStatus_DefID, CustomerGroup_DefID, BirthDate, SocialSecurityNumber, DriverLicenseNumber, BestTimeToCall, FirstVisit, LastVisit, DefaultProviderID, EmergencyContactName, EmergencyContactPhone1, EmergencyContactPhone2, ItemPriceLevelID, SalesTaxGroupID, DefaultPaymentTermID, IsCreditLimit, CreditLimit, Notes, Picture, CustomInfoID, LastUpdated, DateCreated) VALUES\t( @code, @name, @isActive, @contactInfoID, @gender_DefID, @maritalStatus_DefID, @customerGroup_DefID, @birthDate, @socialSecurityNumber, @driverLicenseNumber, @bestTimeToCall, @firstVisit, @lastVisit, @defaultProviderID, @emergencyContactName, @emergencyContactPhone1, @emergencyContactPhone2, @itemPriceLevelID, @salesTaxGroupID, @defaultPaymentTermID, @isCreditLimit, @creditLimit, @notes, @picture, @customInfoID, getdate(), getdate()) SELECT\t@@IDENTITY";
			
			CommandWrapper command = Sql.CreateCommand(query, connection);
			AddParameters(command, entity);
			
			int newID = 0;
			
			success &= Sql.ExecuteInsert(command, out newID);
			
			// Writing the key back means a later Save takes the Update branch instead of inserting
			// again. The in-memory dates keep their old values until the row is read again.
			entity.ID = newID;
			entity.IsDirty = false;
			
			return success;
		}
		
		private static bool Update(
			ConnectionWrapper connection,
			Customer entity) 
		{
			bool success = true;
			
			int rowsAffected = 0;
			
			// DateCreated is not in the SET list, so it keeps its inserted value. LastUpdated
			// comes from the server clock, not from the entity.
			string query = "UPDATE [Customer]\tSET\tCode = @code, Name = @name, IsActive = @isActive, ContactInfoID = @contactInfoID, Gender_DefID = @gender_DefID, MaritalStatus_DefID = @maritalStatus_DefID, CustomerGroup_DefID = @customerGroup_DefID, BirthDate = @birthDate, SocialSecurityNumber = @socialSecurityNumber, DriverLicenseNumber = @driverLicenseNumber, BestTimeToCall = @bestTimeToCall, FirstVisit = @firstVisit, LastVisit = @lastVisit, DefaultProviderID = @defaultProviderID, EmergencyContactName = @emergencyContactName, EmergencyContactPhone1 = @emergencyContactPhone1, EmergencyContactPhone2 = @emergencyContactPhone2, ItemPriceLevelID = @itemPriceLevelID, SalesTaxGroupID = @salesTaxGroupID, DefaultPaymentTermID = @defaultPaymentTermID, IsCreditLimit = @isCreditLimit, CreditLimit = @creditLimit, Notes = @notes, Picture = @picture, CustomInfoID = @customInfoID, LastUpdated = getdate()WHERE ID = @id";
			
			CommandWrapper command = Sql.CreateCommand(query, connection);
			AddParameters(command, entity);
			// @id is added here because AddParameters leaves it out; the INSERT has no such
			// parameter.
			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			
			success &= Sql.Execute(command, out rowsAffected);

			if (success)
			{
				// Cleared only on success, so a failed update leaves the customer dirty for
				// another Save.
				entity.IsDirty = false;
			}

			return success;
		}

		/// <summary>
		/// Binds the 25 column values shared by the INSERT and UPDATE statements, each with its
		/// Schema column. Referenced objects are stored by their ID, so ContactInfo, Gender,
		/// MaritalStatus, CustomerGroup, DefaultProvider, ItemPriceLevel, SalesTaxGroup,
		/// DefaultPaymentTerm and CustomInfo must all be non-null when Create or Update runs.
		/// </summary>
		private static void AddParameters(
			CommandWrapper command,
			Customer entity)
		{
			Sql.SetParameter(command, "@code", Schema.Customer.Code, entity.Code);
			Sql.SetParameter(command, "@name", Schema.Customer.Name, entity.Name);
			Sql.SetParameter(command, "@isActive", Schema.Customer.IsActive, entity.IsActive);
			Sql.SetParameter(command, "@contactInfoID", Schema.Customer.ContactInfoID, entity.ContactInfo.ID);
			Sql.SetParameter(command, "@gender_DefID", Schema.Customer.Gender_DefID, entity.Gender.ID);
			Sql.SetParameter(command, "@maritalStatus_DefID", Schema.Customer.MaritalStatus_DefID, entity.MaritalStatus.ID);
			Sql.SetParameter(command, "@customerGroup_DefID", Schema.Customer.CustomerGroup_DefID, entity.CustomerGroup.ID);
			Sql.SetParameter(command, "@birthDate", Schema.Customer.BirthDate, entity.BirthDate);
			Sql.SetParameter(command, "@socialSecurityNumber", Schema.Customer.SocialSecurityNumber, entity.SocialSecurityNumber);
			Sql.SetParameter(command, "@driverLicenseNumber", Schema.Customer.DriverLicenseNumber, entity.DriverLicenseNumber);
			Sql.SetParameter(command, "@bestTimeToCall", Schema.Customer.BestTimeToCall, entity.BestTimeToCall);
			Sql.SetParameter(command, "@firstVisit", Schema.Customer.FirstVisit, entity.FirstVisit);
			Sql.SetParameter(command, "@lastVisit", Schema.Customer.LastVisit, entity.LastVisit);
			Sql.SetParameter(command, "@defaultProviderID", Schema.Customer.DefaultProviderID, entity.DefaultProvider.ID);
			Sql.SetParameter(command, "@emergencyContactName", Schema.Customer.EmergencyContactName, entity.EmergencyContactName);
			Sql.SetParameter(command, "@emergencyContactPhone1", Schema.Customer.EmergencyContactPhone1, entity.EmergencyContactPhone1);
			Sql.SetParameter(command, "@emergencyContactPhone2", Schema.Customer.EmergencyContactPhone2, entity.EmergencyContactPhone2);
			Sql.SetParameter(command, "@itemPriceLevelID", Schema.Customer.ItemPriceLevelID, entity.ItemPriceLevel.ID);
			Sql.SetParameter(command, "@salesTaxGroupID", Schema.Customer.SalesTaxGroupID, entity.SalesTaxGroup.ID);
			Sql.SetParameter(command, "@defaultPaymentTermID", Schema.Customer.DefaultPaymentTermID, entity.DefaultPaymentTerm.ID);
			Sql.SetParameter(command, "@isCreditLimit", Schema.Customer.IsCreditLimit, entity.IsCreditLimit);
			Sql.SetParameter(command, "@creditLimit", Schema.Customer.CreditLimit, entity.CreditLimit);
			Sql.SetParameter(command, "@notes", Schema.Customer.Notes, entity.Notes);
			Sql.SetParameter(command, "@picture", Schema.Customer.Picture, entity.Picture);
			Sql.SetParameter(command, "@customInfoID", Schema.Customer.CustomInfoID, entity.CustomInfo.ID);
		}
		#endregion
	}
}
