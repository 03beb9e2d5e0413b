/*
 * Loads, inserts, updates and deletes BusinessInformation rows through the Sql helper on a
 * connection the caller supplies, with columns named by the Schema.BusinessInformation field
 * definitions. Read and ReadAll build entities from rows via Populate, which also loads the linked
 * contact info and finance-charge method by their stored IDs. Save is the only write entry point.
 * It saves the contact info first so that the contact's ID can go into the row, then chooses
 * Delete, Create or Update from MarkedForDeletion, ID and IsDirty, and when deleting it removes
 * the contact info last. Each step runs only while the earlier ones reported success.
 */
using System.Collections.Generic;
using System.Transactions;
using System.Data;
using System.Data.SqlClient;

using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

using TORSATRA.SqlDriver;

using TORSATRA.Framework;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    internal static class BusinessInformationPersistence
    {
        /// <summary>
        /// An ID of 0 skips the query and returns a new, unpopulated entity; a nonzero ID with no
        /// matching row also returns an unpopulated entity rather than null.
        /// </summary>
        internal static BusinessInformation Read(ConnectionWrapper connection, int id)
        {
            BusinessInformation entity = new BusinessInformation();
            if (id != 0)
            {
                string sqlString = "SELECT * FROM [BusinessInformation] " +
                    "WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(sqlString, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = id;
                DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
                if (row != null)
                {
                    Populate(entity, connection, row);
                }
            }
            return entity;
        }

        /// <summary>
        /// Returns an empty list when the table has no rows; each row is filled the same way as in
        /// Read, including the nested contact and definition reads.
        /// </summary>
        internal static List<BusinessInformation> ReadAll(ConnectionWrapper connection)
        {
            List<BusinessInformation> entityList = new List<BusinessInformation>();

            string sqlString = "SELECT * FROM [BusinessInformation]";
            CommandWrapper command = Sql.CreateCommand(sqlString, connection);
            DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
            foreach (DataRow row in table.Rows)
            {
                BusinessInformation entity = new BusinessInformation();
                Populate(entity, connection, row);
                entityList.Add(entity);
            }
            return entityList;
        }

        /// <summary>
        /// Scalar columns are read through the Schema.BusinessInformation fields; the two related
        /// objects are loaded by passing their stored IDs to ContactInfoPersistence.Read and
        /// DefinitionPersistence.Read on the same connection.
        /// </summary>
        internal static void Populate(BusinessInformation entity, ConnectionWrapper connection, DataRow row)
        {
            ArgumentValidation.CheckNull(row, "row");
            entity.ID = Sql.ReadInt(row, Schema.BusinessInformation.ID);
            entity.Name = Sql.ReadString(row, Schema.BusinessInformation.Name);
            entity.ContactInfo = ContactInfoPersistence.Read(connection, Sql.ReadInt(row, Schema.BusinessInformation.ContactInfoID));
            entity.FederalTaxIDNumber = Sql.ReadString(row, Schema.BusinessInformation.FederalTaxIDNumber);
            entity.BankDepositNumber = Sql.ReadString(row, Schema.BusinessInformation.BankDepositNumber);
            entity.DefaultAnnualInterestRate = Sql.ReadDouble(row, Schema.BusinessInformation.DefaultAnnualInterestRate);
            entity.DefaultMinimumFinanceCharge = Sql.ReadDecimal(row, Schema.BusinessInformation.DefaultMinimumFinanceCharge);
            entity.DefaultGraceDays = Sql.ReadInt(row, Schema.BusinessInformation.DefaultGraceDays);
            entity.FinanceChargeCalculationMethod = DefinitionPersistence.Read(connection, Sql.ReadInt(row, Schema.BusinessInformation.FinanceChargeCalculationMethod_DefID));
            entity.VATRegistrationNumber = Sql.ReadString(row, Schema.BusinessInformation.VATRegistrationNumber);
            entity.VATDetailInformation = Sql.ReadString(row, Schema.BusinessInformation.VATDetailInformation);
            entity.IsVAT = Sql.ReadBoolean(row, Schema.BusinessInformation.IsVAT);
            entity.DateCreated = Sql.ReadDateTime(row, Schema.BusinessInformation.DateCreated);
            entity.LastUpdated = Sql.ReadDateTime(row, Schema.BusinessInformation.LastUpdated);
            entity.DBRowVersion = Sql.ReadBinary(row, Schema.BusinessInformation.DBRowVersion);
            // Cleared after all assignments so that a freshly loaded entity counts as unchanged.
            entity.IsDirty = false;
        }

        /// <summary>
        /// Order matters. For a live entity, the contact info is saved before the row so that
        /// AddParameters can write ContactInfo.ID into ContactInfoID. For a deleted entity, the
        /// contact info is removed only after this row, which refers to it, is gone. Any failure
        /// turns isSuccess false and skips every later step.
        /// </summary>
        internal static bool Save(ConnectionWrapper connection, BusinessInformation entity)
        {
            bool isSuccess = true;
            if (!entity.MarkedForDeletion)
            {
                // The contact's dirty state is folded in before its save, so a changed contact
                // also leads to an update of an existing row.
                entity.IsDirty |= entity.ContactInfo.IsDirty;
                isSuccess &= ContactInfoPersistence.Save(connection, entity.ContactInfo);
            }
            if (isSuccess)
            {
                // Deletion takes precedence. An ID of 0 means the row was never inserted, so
                // Create runs. Otherwise Update runs only when something changed, so a clean
                // existing entity issues no SQL.
                if (entity.MarkedForDeletion)
                {
                    isSuccess &= Delete(connection, entity);
                }
                else if (entity.ID == 0)
                {
                    isSuccess &= Create(connection, entity);
                }
                else if (entity.IsDirty)
                {
                    isSuccess &= Update(connection, entity);
                }
            }
            if (isSuccess && entity.MarkedForDeletion)
            {
                // The contact info is flagged for deletion here, not by the caller, and goes
                // through the same ContactInfoPersistence.Save path.
                entity.ContactInfo.MarkedForDeletion = true;
                isSuccess &= ContactInfoPersistence.Save(connection, entity.ContactInfo);
            }
            return isSuccess;
        }

        private static bool Delete(ConnectionWrapper connection, BusinessInformation entity)
        {
            bool isSuccess = true;
            int rowsAffected = 0;
            // An entity with ID 0 has no row, so nothing is deleted and the method still returns
            // true.
            if (entity.ID != 0)
            {
                string sqlString = "DELETE FROM [BusinessInformation] WHERE ID = @id";
                CommandWrapper command = Sql.CreateCommand(sqlString, connection);
                command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                isSuccess &= Sql.Execute(command, out rowsAffected);
                if (isSuccess)
                {
                    // A log entry with IsDeleteAction = 1 is written only after the delete
                    // succeeded, using the same ID, and the table name is fixed in the SQL text.
                    sqlString = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('BusinessInformation', @id, 1)";
                    command = Sql.CreateCommand(sqlString, connection);
                    command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
                    isSuccess &= Sql.Execute(command, out rowsAffected);
                }
            }
            return isSuccess;
        }

        private static bool Create(ConnectionWrapper connection, BusinessInformation entity)
        {
            bool isSuccess = true;
            string sqlString = "INSERT INTO [BusinessInformation] (" +
                "Name, " +
                "ContactInfoID, " +
                "FederalTaxIDNumber, " +
                "BankDepositNumber, " +
                "DefaultAnnualInterestRate, " +
                "DefaultMinimumFinanceCharge, " +
                "DefaultGraceDays, " +
                "FinanceChargeCalculationMethod_DefID, " +
                "VATRegistrationNumber, " +
                "VATDetailInformation, " +
                "IsVAT, " +
                "LastUpdated, " +
                "DateCreated)" +
                "\tVALUES\t(" +
                "@name, " +
                "@contactInfoID, " +
                "@federalTaxIDNumber, " +
                "@bankDepositNumber, " +
                "@defaultAnnualInterestRate, " +
                "@defaultMinimumFinanceCharge, " +
                "@defaultGraceDays, " +
                "@financeChargeCalculationMethod_DefID, " +
                "@vATRegistrationNumber, " +
                "@vATDetailInformation, " +
                "@isVAT, " +
                "getdate()," +
                "getdate())" +
                " SELECT\t@@IDENTITY";

            CommandWrapper command = Sql.CreateCommand(sqlString, connection);
            AddParameters(command, entity);
            int id = 0;
            isSuccess &= Sql.ExecuteInsert(command, out id);
            entity.ID = id;
            entity.IsDirty = false;
            return isSuccess;
        }

        /// <summary>
        /// LastUpdated is set by the server, and DateCreated is not in the SET list, so an update
        /// never changes it. The dirty flag is cleared only on success, so the entity stays dirty
        /// after a failure.
        /// </summary>
        private static bool Update(ConnectionWrapper connection, BusinessInformation entity)
        {
            bool isSuccess = true;
            int rowsAffected = 0;
            string sqlString = "UPDATE [BusinessInformation]" +
                "\tSET\t" +
                "Name = @name, " +
                "ContactInfoID = @contactInfoID, " +
                "FederalTaxIDNumber = @federalTaxIDNumber, " +
                "BankDepositNumber = @bankDepositNumber, " +
                "DefaultAnnualInterestRate = @defaultAnnualInterestRate, " +
                "DefaultMinimumFinanceCharge = @defaultMinimumFinanceCharge, " +
                "DefaultGraceDays = @defaultGraceDays, " +
                "FinanceChargeCalculationMethod_DefID = @financeChargeCalculationMethod_DefID, " +
                "VATRegistrationNumber = @vATRegistrationNumber, " +
                "VATDetailInformation = @vATDetailInformation, " +
                "IsVAT = @isVAT, " +
                "LastUpdated = getdate()" +
                "WHERE ID = @id";
            CommandWrapper command = Sql.CreateCommand(sqlString, connection);
            AddParameters(command, entity);
            // @id is added here rather than in AddParameters because Create shares AddParameters
            // and its INSERT has no @id.
            command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
            isSuccess &= Sql.Execute(command, out rowsAffected);
            if (isSuccess)
                entity.IsDirty = false;
            return isSuccess;
        }
        /// <summary>
        /// Binds the column values that Create and Update share; ID, the two dates and DBRowVersion
        /// are not bound here. Related objects contribute only their IDs, so ContactInfo and
        /// FinanceChargeCalculationMethod must be non-null or the property access throws.
        /// </summary>
        private static void AddParameters(CommandWrapper command, BusinessInformation entity)
        {
            Sql.SetParameter(command,"@name", Schema.BusinessInformation.Name, entity.Name);
			Sql.SetParameter(command,"@contactInfoID", Schema.BusinessInformation.ContactInfoID, entity.ContactInfo.ID);
			Sql.SetParameter(command,"@federalTaxIDNumber", Schema.BusinessInformation.FederalTaxIDNumber, entity.FederalTaxIDNumber);
			Sql.SetParameter(command,"@bankDepositNumber", Schema.BusinessInformation.BankDepositNumber, entity.BankDepositNumber);
			Sql.SetParameter(command,"@defaultAnnualInterestRate", Schema.BusinessInformation.DefaultAnnualInterestRate, entity.DefaultAnnualInterestRate);
			Sql.SetParameter(command,"@defaultMinimumFinanceCharge", Schema.BusinessInformation.DefaultMinimumFinanceCharge, entity.DefaultMinimumFinanceCharge);
			Sql.SetParameter(command,"@defaultGraceDays", Schema.BusinessInformation.DefaultGraceDays, entity.DefaultGraceDays);
			Sql.SetParameter(command,"@financeChargeCalculationMethod_DefID", Schema.BusinessInformation.FinanceChargeCalculationMethod_DefID, entity.FinanceChargeCalculationMethod.ID);
			Sql.SetParameter(command,"@vATRegistrationNumber", Schema.BusinessInformation.VATRegistrationNumber, entity.VATRegistrationNumber);
			Sql.SetParameter(command,"@vATDetailInformation", Schema.BusinessInformation.VATDetailInformation, entity.VATDetailInformation);
			Sql.SetParameter(command,"@isVAT", Schema.BusinessInformation.IsVAT, entity.IsVAT);
        } 
    }
}
