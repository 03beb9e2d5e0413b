/*
 * Maps CustomerPayment entities to and from the [CustomerPayment] table, using the Sql helper and
 * a connection the caller has already opened. Read and ReadAll run SELECTs and hand each DataRow
 * to Populate, which copies every column into the entity and clears its dirty flag. Save is the
 * only write entry point: it chooses Delete, Create or Update from the entity's state, and Create
 * and Update share AddParameters for the eight writable columns. The server stamps DateCreated and
 * LastUpdated with getdate(), so the entity's own values for them are never sent.
 */
namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AccountInfo {
	using System;
	using System.Data;
    using System.Collections.Generic;
	using TORSATRA.SqlDriver;
	using TORSATRA.TALLETRA.SDK.Schema;
    using TORSATRA.Framework;
	
	internal static class CustomerPaymentPersistence {

  		internal static CustomerPayment Read(ConnectionWrapper connection, int id) {

            CustomerPayment entity = new CustomerPayment();

            // An id of 0 skips the query, so Read(conn, 0) returns a blank entity whose ID stays
            // 0; a nonzero id with no matching row also gives a blank entity instead of null.
            if (id != 0)
            {
                string sqlQuery = "SELECT * FROM [CustomerPayment] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(sqlQuery, connection);
                command.AddParameter("@id", System.Data.SqlDbType.Int).Value = id;

                DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));

                if (row != null)
                {
                    CustomerPaymentPersistence.Populate(entity, connection, row);
                }
            }

            return entity;
        }


        internal static List<CustomerPayment> ReadAll(ConnectionWrapper connection)
        {
            List<CustomerPayment> entities = new List<CustomerPayment>();

            string sqlQuery = "SELECT * FROM [CustomerPayment]";
            CommandWrapper command = Sql.CreateCommand(sqlQuery, connection);

            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

            // Each row becomes one entity, in whatever order the unordered SELECT returns; an
            // empty table yields an empty list, not null.
            foreach (DataRow row in table.Rows)
            {
                CustomerPayment entity = new CustomerPayment();
                CustomerPaymentPersistence.Populate(entity, connection, row);
                entities.Add(entity);
            }

            return entities;
        }


        internal static void Populate(CustomerPayment entity, ConnectionWrapper connection, DataRow row)
        {
            ArgumentValidation.CheckNull(row, "row");

            entity.ID = Sql.ReadInt(row, Schema.CustomerPayment.ID);
            entity.IsVoided = Sql.ReadBoolean(row, Schema.CustomerPayment.IsVoided);
            entity.PaymentDate = Sql.ReadDateTime(row, Schema.CustomerPayment.PaymentDate);
            entity.CustomerPaymentNumber = Sql.ReadString(row, Schema.CustomerPayment.CustomerPaymentNumber);
            entity.Reference = Sql.ReadString(row, Schema.CustomerPayment.Reference);
            entity.Amount = Sql.ReadDecimal(row, Schema.CustomerPayment.Amount);
            // Customer and AppUser are built from their foreign key IDs alone; no customer or user
            // row is read here.
            entity.Customer = new CustomerInfo.Customer(Sql.ReadInt(row, Schema.CustomerPayment.CustomerID));
            entity.AppUser = new BusinessInfo.AppUser(Sql.ReadInt(row, Schema.CustomerPayment.AppUserID));
            entity.Notes = Sql.ReadString(row, Schema.CustomerPayment.Notes);
            entity.DateCreated = Sql.ReadDateTime(row, Schema.CustomerPayment.DateCreated);
            entity.LastUpdated = Sql.ReadDateTime(row, Schema.CustomerPayment.LastUpdated);
            entity.DBRowVersion = Sql.ReadBinary(row, Schema.CustomerPayment.DBRowVersion);
            // The dirty flag is cleared last, after every property has been assigned, so a freshly
            // loaded entity counts as unchanged.
            entity.IsDirty = false;
        }


        internal static Boolean Save(ConnectionWrapper connection, CustomerPayment entity)
        {
            bool saved = true;

            if (saved)
            {
                // Deletion takes precedence, even for a new or dirty entity. Otherwise ID 0 means
                // insert and a dirty entity with an ID means update. A clean stored entity is left
                // alone, and the method returns true.
                if (entity.MarkedForDeletion)
                {
                    saved &= CustomerPaymentPersistence.Delete(connection, entity);
                }
                else if (entity.ID == 0)
                {
                    saved &= CustomerPaymentPersistence.Create(connection, entity);
                }
                else if (entity.IsDirty)
                {
                    saved &= CustomerPaymentPersistence.Update(connection, entity);
                }
            }

            return saved;
        }


        private static Boolean Delete(ConnectionWrapper connection, CustomerPayment entity)
        {
            bool saved = true;
            int rowsAffected = 0;

            // An entity that was never stored (ID 0) has nothing to delete, so this returns true
            // without touching the database.
            if (entity.ID != 0)
            {
                string sqlQuery = "DELETE FROM [CustomerPayment] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(sqlQuery, connection);
                command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;

                saved &= Sql.Execute(command, out rowsAffected);

                // The log row is written only after the delete succeeds, recording the table name
                // and the removed key with IsDeleteAction set to 1.
                if (saved)
                {
                    sqlQuery = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('CustomerPayment', @id, 1)";
                    command = Sql.CreateCommand(sqlQuery, connection);
                    command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;

                    saved &= Sql.Execute(command, out rowsAffected);
                }
            }

            return saved;
        }


        private static Boolean Create(ConnectionWrapper connection, CustomerPayment entity)
        {
            bool saved = true;

			// SELECT @@IDENTITY after the insert returns the new key, which ExecuteInsert passes
			// back through scopeIdentity.
			string sqlQuery = "INSERT INTO [CustomerPayment] (IsVoided, PaymentDate, CustomerPaymentNumber, Reference, Amount, CustomerID, AppUserID, Notes, LastUpdated, DateCreated) VALUES" +
				"\t( @isVoided, @paymentDate, @customerPaymentNumber, @reference, @amount, @customerID, @appUserID, @notes, getdate(), getdate()) SELECT" +
				"\t@@IDENTITY";
			
            CommandWrapper command = Sql.CreateCommand(sqlQuery, connection);
            AddParameters(command, entity);
            int scopeIdentity = 0;
            saved &= Sql.ExecuteInsert(command, out scopeIdentity);
            // The returned key becomes the entity's ID, so a later Save of the same object takes
            // the update path instead of inserting again.
            entity.ID = scopeIdentity;
            entity.IsDirty = false;

            return saved;
        }


        private static Boolean Update(ConnectionWrapper connection, CustomerPayment entity)
        {
            bool saved = true;
            int rowsAffected = 0;

			// DateCreated is not in the SET list, so an update keeps the original creation time
			// while the server restamps LastUpdated.
			string sqlQuery = "UPDATE [CustomerPayment]" +
				"\tSET" +
				"\tIsVoided = @isVoided, PaymentDate = @paymentDate, CustomerPaymentNumber = @customerPaymentNumber, Reference = @reference, Amount = @amount, CustomerID = @customerID, AppUserID = @appUserID, Notes = @notes, LastUpdated = getdate()" +
				"WHERE ID = @id";
			
            CommandWrapper command = Sql.CreateCommand(sqlQuery, connection);
            AddParameters(command, entity);
		    command.AddParameter("@id", System.Data.SqlDbType.Int).Value = entity.ID;
			
            saved &= Sql.Execute(command, out rowsAffected);
            // The dirty flag is cleared only when the command reports success, so after a failure
            // the entity still shows as changed.
            if (saved)
                entity.IsDirty = false;
            return saved;
        }


        /// <summary>
        /// Shared by Create and Update. Customer and AppUser must be non-null here, because their
        /// IDs are read directly.
        /// </summary>
        private static void AddParameters(CommandWrapper command, CustomerPayment entity)
        {
            Sql.SetParameter(command, "@isVoided", Schema.CustomerPayment.IsVoided, entity.IsVoided);
			Sql.SetParameter(command, "@paymentDate", Schema.CustomerPayment.PaymentDate, entity.PaymentDate);
			Sql.SetParameter(command, "@customerPaymentNumber", Schema.CustomerPayment.CustomerPaymentNumber, entity.CustomerPaymentNumber);
			Sql.SetParameter(command, "@reference", Schema.CustomerPayment.Reference, entity.Reference);
			Sql.SetParameter(command, "@amount", Schema.CustomerPayment.Amount, entity.Amount);
			Sql.SetParameter(command, "@customerID", Schema.CustomerPayment.CustomerID, entity.Customer.ID);
			Sql.SetParameter(command, "@appUserID", Schema.CustomerPayment.AppUserID, entity.AppUser.ID);
			Sql.SetParameter(command, "@notes", Schema.CustomerPayment.Notes, entity.Notes);
        }
    }
}
