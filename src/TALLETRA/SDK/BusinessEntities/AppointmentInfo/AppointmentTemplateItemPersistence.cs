/*
 * Reads and writes rows of the [AppointmentTemplateItem] table through the Sql helper, on a
 * connection the caller supplies. The read paths run a query and pass each row to Populate, which
 * fills an AppointmentTemplateItem and clears IsDirty. Save picks Delete, Create or Update from
 * MarkedForDeletion, ID and IsDirty, with no child entities to save first. Create and Update share
 * AddParameters, and Delete logs the removed key in DatabaseUpdateLog.
 */
namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
	using System.Data;
	using System.Collections.Generic;
	using TORSATRA.TALLETRA.SDK.BusinessEntities;
	using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
	using TORSATRA.TALLETRA.SDK.Schema;
	using TORSATRA.Framework;
	using TORSATRA.SqlDriver;
	
	//---------------------------------------------------------------------------------
	// AppointmentTemplateItemPersistence Class
	//---------------------------------------------------------------------------------
	
	/// <summary>
	/// AppointmentTemplateItemPersistence maintains the persistence of the AppointmentTemplateItem and all
	/// descendent BusinessEntity classes (internal).
	/// </summary>
	internal static class AppointmentTemplateItemPersistence
	{
		#region Read Methods
		/// <summary>
		/// Hands back a new AppointmentTemplateItem rather than null when id is 0 or no row is
		/// found.
		/// </summary>
		internal static AppointmentTemplateItem Read(ConnectionWrapper connection, int id)
		{
			AppointmentTemplateItem entity = new AppointmentTemplateItem();
			
			if(id != 0)
			{
				string sql = "SELECT * FROM [AppointmentTemplateItem] WHERE ID = @id";
				
				CommandWrapper command = Sql.CreateCommand(sql, connection);
				// The id is sent as a typed Int parameter.
				command.AddParameter("@id", SqlDbType.Int).Value = id;
				
				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(command));
				
				if(row != null)
				{
					Populate(entity, connection, row);
				}
			}
			
			return entity;
		}
		
		/// <summary>
		/// Loads every row of the table, one entity per row.
		/// </summary>
		internal static List<AppointmentTemplateItem> ReadAll(ConnectionWrapper connection)
		{
			List<AppointmentTemplateItem> entities = new List<AppointmentTemplateItem>();
			
			string sql = "SELECT * FROM [AppointmentTemplateItem]";
				
			CommandWrapper command = Sql.CreateCommand(sql, connection);
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
				
			foreach(DataRow row in table.Rows)
			{
				AppointmentTemplateItem entity = new AppointmentTemplateItem();
				Populate(entity, connection, row);
				entities.Add(entity);
			}
			
			return entities;
		}
		
		/// <summary>
		/// Loads the items of all the given templates in one query; an empty parents list returns
		/// an empty list with no query sent.
		/// </summary>
		internal static List<AppointmentTemplateItem> ReadAll(ConnectionWrapper connection, List<AppointmentTemplate> parents)
		{
			List<AppointmentTemplateItem> entities = new List<AppointmentTemplateItem>();
			
			if(parents.Count > 0)
			{
				// Builds the IN list, e.g. templates 3 and 8 give "3, 8".
				string parentIDs = string.Empty;
				
				foreach(AppointmentTemplate parent in parents)
				{
					if(parentIDs.Length > 0)
					{
						parentIDs += ", ";
					}
					
					parentIDs += Formatter.FormatInteger(parent.ID);
				}
			
				// Matches on AppointmentTemplateID, the column that links an item row to its
				// template.
				string sql = string.Format("SELECT * FROM [AppointmentTemplateItem] WHERE AppointmentTemplateID IN ({0})", parentIDs);
				
				CommandWrapper command = Sql.CreateCommand(sql, connection);
				DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
				
				foreach(DataRow row in table.Rows)
				{
					AppointmentTemplateItem entity = new AppointmentTemplateItem();
					Populate(entity, connection, row);
					entities.Add(entity);
				}
			}
			
			return entities;
		}
		
		//---------------------------------------------------------------------------------
		// Populate Method
		//---------------------------------------------------------------------------------
		//
		// Populate takes a DataRow and extracts values into the entity.
		//
		
		internal static void Populate(AppointmentTemplateItem entity, ConnectionWrapper connection, DataRow row)
		{
			// Only row is checked; entity is assumed non-null.
			ArgumentValidation.CheckNull(row, "row");
			
			entity.ID = Sql.ReadInt(row, Schema.AppointmentTemplateItem.ID);
			entity.AppointmentTemplateID = Sql.ReadInt(row, Schema.AppointmentTemplateItem.AppointmentTemplateID);
			// Item is built from ItemID alone; this Populate reads nothing through other
			// persistence classes.
			entity.Item = new TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo.Item(Sql.ReadInt(row, Schema.AppointmentTemplateItem.ItemID));
			entity.ItemDescription = Sql.ReadString(row, Schema.AppointmentTemplateItem.ItemDescription);
			// Quantity is read as a double, while the price and cost columns are read as decimals.
			entity.Quantity = Sql.ReadDouble(row, Schema.AppointmentTemplateItem.Quantity);
			entity.UnitPrice = Sql.ReadDecimal(row, Schema.AppointmentTemplateItem.UnitPrice);
			entity.ListUnitPrice = Sql.ReadDecimal(row, Schema.AppointmentTemplateItem.ListUnitPrice);
			entity.UnitCost = Sql.ReadDecimal(row, Schema.AppointmentTemplateItem.UnitCost);
			entity.IsBillable = Sql.ReadBoolean(row, Schema.AppointmentTemplateItem.IsBillable);
			entity.DateCreated = Sql.ReadDateTime(row, Schema.AppointmentTemplateItem.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.AppointmentTemplateItem.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.AppointmentTemplateItem.DBRowVersion);
			
			// Cleared last so a freshly loaded item counts as unchanged and Save skips it.
			entity.IsDirty = false;
		}
		#endregion
		
		#region Save Methods
		/// <summary>
		/// Deletion takes priority; ID 0 means insert, a dirty existing item is updated, and a
		/// clean existing item returns true with no SQL sent.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, AppointmentTemplateItem entity)
		{
			bool result = true;
			
			if(result)
			{
				if(entity.MarkedForDeletion)
				{
					result &= Delete(connection, entity);
				}
				else if(entity.ID == 0)
				{
					result &= Create(connection, entity);
				}
				else if(entity.IsDirty)
				{
					result &= Update(connection, entity);
				}
			}
			
			return result;
		}

		/// <summary>
		/// An ID of 0 has no stored row, so this returns true without a query.
		/// </summary>
		private static bool Delete(ConnectionWrapper connection, AppointmentTemplateItem entity)
		{
			bool result = true;
			
			int rowCount = 0;
			
			if(entity.ID != 0)
			{
				string sql = "DELETE FROM [AppointmentTemplateItem] WHERE ID = @id";
				
				CommandWrapper command = Sql.CreateCommand(sql, connection);
				
				command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
				result &= Sql.Execute(command, out rowCount);
				
				if(result)
				{
					// Logs the deleted key with IsDeleteAction 1, only after the delete succeeded.
					sql = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('AppointmentTemplateItem', @id, 1)";
					
					command = Sql.CreateCommand(sql, connection);
					
					command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					result &= Sql.Execute(command, out rowCount);
				}
			}
			
			return result;
		}

		private static bool Create(ConnectionWrapper connection, AppointmentTemplateItem entity)
		{
			bool result = true;
			
			string sql = @"INSERT INTO [AppointmentTemplateItem]
								(AppointmentTemplateID,
								ItemID,
								ItemDescription,
								Quantity,
								UnitPrice,
								ListUnitPrice,
								UnitCost,
								IsBillable,
								LastUpdated,
								DateCreated)
						VALUES
							( @appointmentTemplateID, @itemID, @itemDescription, @quantity, @unitPrice, @listUnitPrice, @unitCost, @isBillable, getdate(), getdate())
						SELECT
							@@IDENTITY";
				
			CommandWrapper command = Sql.CreateCommand(sql, connection);
			
			AddParameters(command, entity);
			
			int id = 0;
			result &= Sql.ExecuteInsert(command, out id);
			// With the key stored, later Saves of this item update rather than insert.
			entity.ID = id;
			
			entity.IsDirty = false;
			
			return result;
		}
		
		/// <summary>
		/// Rewrites all columns from AddParameters plus a server-time LastUpdated; DateCreated and
		/// DBRowVersion are left as they are.
		/// </summary>
		private static bool Update(ConnectionWrapper connection, AppointmentTemplateItem entity)
		{
			bool result = true;
			
			int rowCount = 0;
			
			string sql = @"UPDATE [AppointmentTemplateItem]
						SET
							AppointmentTemplateID = @appointmentTemplateID,
							ItemID = @itemID,
							ItemDescription = @itemDescription,
							Quantity = @quantity,
							UnitPrice = @unitPrice,
							ListUnitPrice = @listUnitPrice,
							UnitCost = @unitCost,
							IsBillable = @isBillable,
							LastUpdated = getdate()WHERE ID = @id";
				
			CommandWrapper command = Sql.CreateCommand(sql, connection);
			
			AddParameters(command, entity);
			command.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
			
			result &= Sql.Execute(command, out rowCount);
			
			// A failed update keeps the item dirty, so it is retried on the next Save.
			if (result)
				entity.IsDirty = false;
			
			return result;
		}

		/// <summary>
		/// Shared by INSERT and UPDATE; entity.Item must be non-null because its ID is read here.
		/// </summary>
		private static void AddParameters(CommandWrapper command, AppointmentTemplateItem entity)
		{
			Sql.SetParameter(command, "@appointmentTemplateID", Schema.AppointmentTemplateItem.AppointmentTemplateID, entity.AppointmentTemplateID);
			Sql.SetParameter(command, "@itemID", Schema.AppointmentTemplateItem.ItemID, entity.Item.ID);
			Sql.SetParameter(command, "@itemDescription", Schema.AppointmentTemplateItem.ItemDescription, entity.ItemDescription);
			Sql.SetParameter(command, "@quantity", Schema.AppointmentTemplateItem.Quantity, entity.Quantity);
			Sql.SetParameter(command, "@unitPrice", Schema.AppointmentTemplateItem.UnitPrice, entity.UnitPrice);
			Sql.SetParameter(command, "@listUnitPrice", Schema.AppointmentTemplateItem.ListUnitPrice, entity.ListUnitPrice);
			Sql.SetParameter(command, "@unitCost", Schema.AppointmentTemplateItem.UnitCost, entity.UnitCost);
			Sql.SetParameter(command, "@isBillable", Schema.AppointmentTemplateItem.IsBillable, entity.IsBillable);
		}
		#endregion
	}
}
