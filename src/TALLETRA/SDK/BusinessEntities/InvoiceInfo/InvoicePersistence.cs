/*
 * Moves Invoice rows between the database and Invoice entities. Read and ReadAll run a SELECT and
 * hand each row to Populate. Populate loads InvoiceType, QuoteStatus and ContactInfo in full on
 * the same connection, but builds Customer, ReportTemplate, Job, AppUser, PaymentTerm and
 * SalesTaxGroup as objects carrying only their ID. Save chooses between Delete, Create and Update,
 * and orders the ContactInfo save around that choice: before the invoice row when keeping it, and
 * after the row is deleted when removing it. Create and Update share AddParameters, so both
 * statements bind the same fifteen column values.
 */
using System.Collections.Generic;
using System.Data;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ReportInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.InvoiceInfo {
	/// <summary>
	/// Persistence routines for Invoice.
	/// </summary>
	internal static class InvoicePersistence {
		#region Read Routines

		/// <summary>
		/// An id of 0 skips the query and returns a blank Invoice. An id with no matching row also
		/// returns a blank entity rather than null, so callers cannot use a null check to detect a
		/// missing invoice.
		/// </summary>
		internal static Invoice Read( ConnectionWrapper connection, int id ) {
			Invoice entity = new Invoice();
			if( id != 0 ) {
				string sql = "SELECT * FROM [Invoice] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand( sql, connection );
				command.AddParameter( "@id", SqlDbType.Int ).Value = id;
				DataRow row = Sql.GetSingleRow( Sql.ExecuteDataSet( command ) );
				if( row != null ) {
					Populate( entity, connection, row );
				}
			}
			return entity;
		}

		/// <summary>
		/// Reads every row with no filter or ordering and populates one new entity per row. Each
		/// Populate call also reads two Definitions and a ContactInfo through the same connection.
		/// </summary>
		internal static List<Invoice> ReadAll( ConnectionWrapper connection ) {
			List<Invoice> list = new List<Invoice>();
			string sql =		"SELECT * " +
								"FROM [Invoice]";

			CommandWrapper command = Sql.CreateCommand( sql, connection );
			DataTable table = Sql.GetSingleTable( Sql.ExecuteDataSet( command ) );
			foreach( DataRow row in table.Rows ) {
				Invoice entity = new Invoice();
				Populate( entity, connection, row );
				list.Add( entity );
			}
			return list;
		}

		/// <summary>
		/// Copies one row into an existing entity. The connection is needed only for the nested
		/// reads of the definition and contact records. The row is passed to
		/// ArgumentValidation.CheckNull before any column is read.
		/// </summary>
		internal static void Populate( Invoice entity, ConnectionWrapper connection, DataRow row ) {
			ArgumentValidation.CheckNull( row, "row" );

			entity.ID = Sql.ReadInt( row, Schema.Invoice.ID );
			entity.InvoiceNumber = Sql.ReadString( row, Schema.Invoice.InvoiceNumber );
			// InvoiceType and QuoteStatus are both read as Definition records, each by its own
			// DefID column.
			entity.InvoiceType = DefinitionPersistence.Read( connection, Sql.ReadInt( row, Schema.Invoice.InvoiceType_DefID ) );
			entity.QuoteStatus = DefinitionPersistence.Read( connection, Sql.ReadInt( row, Schema.Invoice.QuoteStatus_DefID ) );
			entity.Reference = Sql.ReadString( row, Schema.Invoice.Reference );
			// These references are shells holding just the foreign key. Their other fields keep
			// constructor defaults, and AddParameters later writes back only their ID.
			entity.Customer = new Customer( Sql.ReadInt( row, Schema.Invoice.CustomerID ) );
			entity.ContactInfo = ContactInfoPersistence.Read( connection, Sql.ReadInt( row, Schema.Invoice.ContactInfoID ) );
			entity.ReportTemplate = new ReportTemplate( Sql.ReadInt( row, Schema.Invoice.ReportTemplateID ) );
			entity.Job = new Job( Sql.ReadInt( row, Schema.Invoice.JobID ) );
			entity.AppUser = new AppUser( Sql.ReadInt( row, Schema.Invoice.AppUserID ) );
			entity.InvoiceDate = Sql.ReadDateTime( row, Schema.Invoice.InvoiceDate );
			entity.DueDate = Sql.ReadDateTime( row, Schema.Invoice.DueDate );
			entity.PaymentTerm = new PaymentTerm( Sql.ReadInt( row, Schema.Invoice.PaymentTermID ) );
			entity.SalesTaxGroup = new SalesTaxGroup( Sql.ReadInt( row, Schema.Invoice.SalesTaxGroupID ) );
			entity.IsVoided = Sql.ReadBoolean( row, Schema.Invoice.IsVoided );
			entity.Notes = Sql.ReadString( row, Schema.Invoice.Notes );
			entity.DateCreated = Sql.ReadDateTime( row, Schema.Invoice.DateCreated );
			entity.LastUpdated = Sql.ReadDateTime( row, Schema.Invoice.LastUpdated );
			entity.DBRowVersion = Sql.ReadBinary( row, Schema.Invoice.DBRowVersion );

			// Make sure we are marked as not changed.
			entity.IsDirty = false;
		}

		#endregion

		#region Save Routines

		internal static bool Save( ConnectionWrapper connection, Invoice entity ) {
			bool success = true;

			// Save sub-objects (ContactInfo) before saving the main object.
			if( !entity.MarkedForDeletion ) {
				// Folds the contact's changed state into the invoice before the contact is saved.
				// An invoice whose only change is in its ContactInfo, such as a new contact about
				// to receive an ID, is therefore still sent through Update.
				entity.IsDirty |= entity.ContactInfo.IsDirty;
				success &= ContactInfoPersistence.Save( connection, entity.ContactInfo );
			}

			// Save the entity.
			if( success ) {
				// Deletion is tested first, so an entity marked for deletion is never inserted,
				// even when its ID is 0. In that case Delete runs no SQL and reports success.
				if (entity.MarkedForDeletion ) {
					success &= Delete( connection, entity );
				}
				else if( entity.ID == 0 ) {
					success &= Create( connection, entity );
				}
				else if (entity.IsDirty ) {
					// An existing entity that is not dirty reaches no branch, and no statement is
					// run for it.
					success &= Update( connection, entity );
				}
			}

			// Save sub-objects (ContactInfo) after saving the main object.
			if( success && entity.MarkedForDeletion ) {
				// The contact is deleted only after the invoice row that refers to it through
				// ContactInfoID is gone.
				entity.ContactInfo.MarkedForDeletion = true;
				success &= ContactInfoPersistence.Save( connection, entity.ContactInfo );
			}

			return success;
		}


		/// <summary>
		/// Runs the DELETE, then records the removed key in DatabaseUpdateLog with IsDeleteAction
		/// set. The log insert runs only when the DELETE reports success. rowsAffected is not
		/// examined, so a DELETE that matched no row still writes a log entry and returns true.
		/// </summary>
		private static bool Delete( ConnectionWrapper connection, Invoice entity ) {
			bool success = true;
			int rowsAffected = 0;

			if( entity.ID != 0 ) {
				string sql = "DELETE FROM [Invoice] WHERE ID = @id";
				CommandWrapper command = Sql.CreateCommand( sql, connection );
				command.AddParameter( "@id", SqlDbType.Int ).Value = entity.ID;
				success &= Sql.Execute( command, out rowsAffected );

				if( success ) {
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('Invoice', @id, 1)";
					command = Sql.CreateCommand( sql, connection );
					command.AddParameter( "@id", SqlDbType.Int ).Value = entity.ID;
					success &= Sql.Execute( command, out rowsAffected );
				}
			}
			return success;
		}


		private static bool Create( ConnectionWrapper connection, Invoice entity ) {
			bool success = true;

			string sql = "";

			sql += "INSERT INTO [Invoice] (InvoiceNumber, InvoiceType_DefID, QuoteStatus_DefID, Reference, CustomerID, ContactInfoID, ReportTemplateID, JobID, AppUserID, InvoiceDate, DueDate, PaymentTermID, SalesTaxGroupID, IsVoided, Notes, LastUpdated, DateCreated) ";
			sql += "VALUES " +
					"(" +
						" @invoiceNumber" +
						", @invoiceType_DefID" +
						", @quoteStatus_DefID" +
						", @reference" +
						", @customerID" +
						", @contactInfoID" +
						", @reportTemplateID" +
						", @jobID" +
						", @appUserID" +
						", @invoiceDate" +
						", @dueDate" +
						", @paymentTermID" +
						", @salesTaxGroupID" +
						", @isVoided" +
						", @notes" +
						", getdate()" +
						", getdate()" +
					")"
					+ " SELECT @@IDENTITY";

			CommandWrapper command = Sql.CreateCommand( sql, connection );
			AddParameters( command, entity );

			int id = 0;
			success &= Sql.ExecuteInsert( command, out id );
			entity.ID = id;

			entity.IsDirty = false;

			return success;
		}

		/// <summary>
		/// Overwrites every bound column of the row with this ID and stamps LastUpdated with
		/// getdate(); DateCreated is not in the SET list. The entity is marked clean only when
		/// Execute succeeds, so a failed update leaves it dirty for a later Save.
		/// </summary>
		private static bool Update( ConnectionWrapper connection, Invoice entity ) {
			bool success = true;
			int rowsAffected = 0;
			string sql = "";

			sql +=	"UPDATE [Invoice] " +
					"SET	" +
					"InvoiceNumber = @invoiceNumber" +
					", InvoiceType_DefID = @invoiceType_DefID" +
					", QuoteStatus_DefID = @quoteStatus_DefID" +
					", Reference = @reference" +
					", CustomerID = @customerID" +
					", ContactInfoID = @contactInfoID" +
					", ReportTemplateID = @reportTemplateID" +
					", JobID = @jobID" +
					", AppUserID = @appUserID" +
					", InvoiceDate = @invoiceDate" +
					", DueDate = @dueDate" +
					", PaymentTermID = @paymentTermID" +
					", SalesTaxGroupID = @salesTaxGroupID" +
					", IsVoided = @isVoided" +
					", Notes = @notes" +
					", LastUpdated = getdate()" +
					"WHERE ID = @id";

			CommandWrapper command = Sql.CreateCommand( sql, connection );
			AddParameters( command, entity );
			// @id is bound here rather than in AddParameters because the INSERT has no ID column
			// to match.
			command.AddParameter( "@id", SqlDbType.Int ).Value = entity.ID;
			success &= Sql.Execute( command, out rowsAffected );

			if (success)
				entity.IsDirty = false;

			return success;
		}

		/// <summary>
		/// Binds the fifteen writable values shared by Create and Update. Each reference property
		/// is read through .ID, so InvoiceType, QuoteStatus, Customer, ContactInfo, ReportTemplate,
		/// Job, AppUser, PaymentTerm and SalesTaxGroup must all be non-null before saving.
		/// </summary>
		private static void AddParameters( CommandWrapper command, Invoice entity ) {
			Sql.SetParameter( command, "@invoiceNumber", Schema.Invoice.InvoiceNumber, entity.InvoiceNumber );
			Sql.SetParameter( command, "@invoiceType_DefID", Schema.Invoice.InvoiceType_DefID, entity.InvoiceType.ID );
			Sql.SetParameter( command, "@quoteStatus_DefID", Schema.Invoice.QuoteStatus_DefID, entity.QuoteStatus.ID );
			Sql.SetParameter( command, "@reference", Schema.Invoice.Reference, entity.Reference );
			Sql.SetParameter( command, "@customerID", Schema.Invoice.CustomerID, entity.Customer.ID );
			Sql.SetParameter( command, "@contactInfoID", Schema.Invoice.ContactInfoID, entity.ContactInfo.ID );
			Sql.SetParameter( command, "@reportTemplateID", Schema.Invoice.ReportTemplateID, entity.ReportTemplate.ID );
			Sql.SetParameter( command, "@jobID", Schema.Invoice.JobID, entity.Job.ID );
			Sql.SetParameter( command, "@appUserID", Schema.Invoice.AppUserID, entity.AppUser.ID );
			Sql.SetParameter( command, "@invoiceDate", Schema.Invoice.InvoiceDate, entity.InvoiceDate );
			Sql.SetParameter( command, "@dueDate", Schema.Invoice.DueDate, entity.DueDate );
			Sql.SetParameter( command, "@paymentTermID", Schema.Invoice.PaymentTermID, entity.PaymentTerm.ID );
			Sql.SetParameter( command, "@salesTaxGroupID", Schema.Invoice.SalesTaxGroupID, entity.SalesTaxGroup.ID );
			Sql.SetParameter( command, "@isVoided", Schema.Invoice.IsVoided, entity.IsVoided );
			Sql.SetParameter( command, "@notes", Schema.Invoice.Notes, entity.Notes );
		}

		#endregion
	}
}
