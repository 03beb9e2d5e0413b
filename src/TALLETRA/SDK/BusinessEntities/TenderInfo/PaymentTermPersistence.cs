/*
 * Moves PaymentTerm objects between the [PaymentTerm] table and memory over a connection the
 * caller supplies. Read and ReadAll turn rows into entities through Populate, which assigns the
 * columns through the setters and then clears IsDirty. Save chooses Delete for an entity marked
 * for deletion, Create for one with ID 0 and Update for a dirty one. Delete also adds a
 * DatabaseUpdateLog row, and Create and Update bind code, description and grace days through
 * AddParameters.
 */
namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo 
{
	using System.Data;
	using System.Collections.Generic;
	using TORSATRA.Framework;
	using TORSATRA.SqlDriver;
	using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
	using TORSATRA.TALLETRA.SDK.Schema;
	using PaymentTermSchema = TORSATRA.TALLETRA.SDK.Schema.PaymentTerm;

	/// <summary>
	/// Provides services for data persistence of the <see cref="PaymentTerm">PaymentTerm</see> class.
	/// </summary>
	internal static class PaymentTermPersistence
	{
		//-------------------------------------------------------
		// Read
		//-------------------------------------------------------
		internal static PaymentTerm Read(ConnectionWrapper connection, int id)
		{
			// Created before the query, so id 0 or no matching row returns an object with ID 0 and
			// defaults, never null.
			PaymentTerm entity = new PaymentTerm();
			
			if (id != 0)
			{
				string query = "SELECT * FROM [PaymentTerm] WHERE ID = @id";
				
				CommandWrapper command		= Sql.CreateCommand(query, connection);
				
				command.AddParameter("@id", SqlDbType.Int).Value	= id;
				
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
				if (row != null)
				{
					Populate(entity, connection, row);
				}
			}
			return entity;
		}
		
		internal static List<PaymentTerm> ReadAll(ConnectionWrapper connection)
		{
			List<PaymentTerm> entities = new List<PaymentTerm>();
			
			string query;
			query = "SELECT * FROM [PaymentTerm]";
				
			CommandWrapper command		= Sql.CreateCommand(query, connection);
			
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
			// One new entity per row; an empty table gives an empty list.
			foreach (DataRow row in table.Rows)
			{
				PaymentTerm entity = new PaymentTerm();
				
				Populate(entity, connection, row);
				entities.Add(entity);
			}
			return entities;
		}
		
		
		internal static void Populate(PaymentTerm entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");
			
			entity.ID					= Sql.ReadInt(row,PaymentTermSchema.ID);
			entity.Code					= Sql.ReadString(row,PaymentTermSchema.Code);
			entity.Description			= Sql.ReadString(row,PaymentTermSchema.Description);
			entity.GraceDays			= Sql.ReadInt(row,PaymentTermSchema.GraceDays);
			entity.DateCreated			= Sql.ReadDateTime(row,PaymentTermSchema.DateCreated);
			entity.LastUpdated			= Sql.ReadDateTime(row,PaymentTermSchema.LastUpdated);
			entity.DBRowVersion			= Sql.ReadBinary(row,PaymentTermSchema.DBRowVersion);
					
			// The setters above may flag changes against the defaults, so IsDirty is cleared last
			// to show the object matches its row.
			entity.IsDirty				= false;
		}
		
		//-------------------------------------------------------
		// Save
		//-------------------------------------------------------
		internal static bool Save(ConnectionWrapper connection, PaymentTerm entity)
		{
			bool success = true;
			
			if (success)
			{
				if (entity.MarkedForDeletion)
				{
					// The deletion mark is checked first, so a marked term with ID 0 goes to
					// Delete, which skips the query for ID 0 and returns true.
					success &= PaymentTermPersistence.Delete(connection, entity);
				}
				else if (entity.ID == 0)
				{
					success &= PaymentTermPersistence.Create(connection, entity);
				}
				else if (entity.IsDirty)
				{
					// A clean term with an ID takes no branch, and Save returns true without a
					// query.
					success &= PaymentTermPersistence.Update(connection, entity);
				}
			}
			
			return success;
		}

		private static bool Delete(ConnectionWrapper connection, PaymentTerm entity)
		{
			bool success		= true;
			int	 rowsAffected	= 0;
			
			if (entity.ID != 0)
			{
				string query = "DELETE FROM [PaymentTerm] WHERE ID = @id";
				
				CommandWrapper command = Sql.CreateCommand(query, connection);
				
				command.AddParameter("@id", SqlDbType.Int).Value	= entity.ID;
				
				success &= Sql.Execute(command, out rowsAffected);
				
				// Save to DatabaseUpdateLog
				if (success)
				{
					// Runs only after the delete succeeded, and its own result is folded into
					// success.
					query = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('PaymentTerm', @id, 1)";

					command = Sql.CreateCommand(query, connection);			
					command.AddParameter("@id", SqlDbType.Int).Value	= entity.ID;
					
					success &= Sql.Execute(command, out rowsAffected);
				}
			}
									
			return success;
		}		

		private static bool Create(ConnectionWrapper connection, PaymentTerm entity)
		{
			bool success		= true;

			// GraceDays is bound as a parameter, both dates come from getdate(), and SELECT
			// @@IDENTITY returns the new key; the entity's dates and DBRowVersion are not
			// refreshed.
			string query = "INSERT INTO [PaymentTerm] (Code, Description, GraceDays, LastUpdated, DateCreated) VALUES\t( @code, @description, @graceDays, getdate(), getdate()) SELECT\t@@IDENTITY";
			
			CommandWrapper command	= Sql.CreateCommand(query, connection);
			
			AddParameters(command, entity);
			
			int newID = 0;
			
			success &= Sql.ExecuteInsert(command, out newID);
			
			// After a successful insert, this ID is what makes the next Save call Update instead of
			// Create.
			entity.ID								= newID;
	
			// Cleared whatever ExecuteInsert returned.
			entity.IsDirty  = false;
			
			return success;
		}
		
		private static bool Update(ConnectionWrapper connection, PaymentTerm entity)
		{
			bool success		= true;
			int rowsAffected	= 0;
			
			// The row is matched on ID alone; DateCreated and DBRowVersion are not written, and
			// LastUpdated is reset by the server.
			string query = "UPDATE [PaymentTerm]\tSET\tCode = @code, Description = @description, GraceDays = @graceDays, LastUpdated = getdate()WHERE ID = @id";
			
			CommandWrapper command	= Sql.CreateCommand(query, connection);
			
			AddParameters(command, entity);
			
			// Bound after AddParameters because only the WHERE clause needs @id; the INSERT in
			// Create has no such parameter.
			command.AddParameter("@id", SqlDbType.Int).Value			= entity.ID;
			
			success &= Sql.Execute(command, out rowsAffected);
			
			// IsDirty is cleared only when the update succeeded, so a failed save is retried
			// because the entity is still dirty.
			if (success)
				entity.IsDirty  = false;
			
			return success;
		}
		
		private static void AddParameters(CommandWrapper command, PaymentTerm entity)
		{
			// Binds just the three editable columns, each paired with its schema column.
			Sql.SetParameter(command, "@code",			PaymentTermSchema.Code,				entity.Code);
			Sql.SetParameter(command, "@description", 	PaymentTermSchema.Description, 		entity.Description);
			Sql.SetParameter(command, "@graceDays", 	PaymentTermSchema.GraceDays, 		entity.GraceDays);
		}
	}
}
