/*
 * Loads and saves CustomInfo entities in the [CustomInfo] table, using the Sql helpers on a
 * connection the caller passes in. Read and ReadAll run SELECTs and hand each row to Populate,
 * which copies every column into the entity through its setters. Save is the single write entry
 * point: it picks Delete, Create or Update from the entity's deletion mark, ID and dirty flag.
 * Create and Update share AddParameters, so both SQL texts bind the same twenty-five custom
 * fields. A successful delete is followed by a row in DatabaseUpdateLog naming the table and the
 * removed key.
 */
using System.Data;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

using TORSATRA.TALLETRA.SDK.Schema;

#pragma warning disable 109, 1591

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
	#region CustomInfoPersistence
	/// <summary>
	/// Holds no state of its own; every method works only on the connection and entity passed in.
	/// </summary>
	internal static class CustomInfoPersistence
	{
		/// <summary>
		/// Returns a new CustomInfo even when nothing is found, never null. An id of 0 skips the
		/// query entirely, and a missing row leaves the fresh entity unpopulated.
		/// </summary>
		internal static CustomInfo Read(ConnectionWrapper connection, int id)
		{
			CustomInfo elem = new CustomInfo();

			if (id != 0)
			{
				string sqlText = "SELECT * FROM [CustomInfo] WHERE ID = @id";

				CommandWrapper cmd = Sql.CreateCommand(sqlText, connection);
				cmd.AddParameter("@id", SqlDbType.Int).Value = id;

				DataRow row = Sql.GetSingleRow(Sql.ExecuteDataSet(cmd));
				if (row != null)
				{
					Populate(elem, connection, row);
				}
			}

			return elem;
		}


		#region ReadAll
		/// <summary>
		/// Reads the whole table with no filter. An empty table gives an empty list, and each row
		/// becomes its own new entity through Populate.
		/// </summary>
		internal static System.Collections.Generic.List<CustomInfo> ReadAll(ConnectionWrapper connection)
		{
			System.Collections.Generic.List<CustomInfo> objectList = new System.Collections.Generic.List<CustomInfo>();

			string sqlText = "SELECT * FROM [CustomInfo]";
			CommandWrapper cmd = Sql.CreateCommand(sqlText, connection);
			DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(cmd));

			foreach (DataRow row in table.Rows)
			{
				CustomInfo temp = new CustomInfo();
				Populate(temp, connection, row);
				objectList.Add(temp);
			}

			return objectList;
		}
		#endregion


		/// <summary>
		/// Column values go through the property setters, so the dirty flag is cleared at the end;
		/// a null row is only traced.
		/// </summary>
		internal static void Populate(CustomInfo entity, ConnectionWrapper connection, DataRow row)
		{
			ArgumentValidation.CheckNull(row, "row");
			
			entity.ID = Sql.ReadInt(row, Schema.CustomInfo.ID);
			entity.CustomText1 = Sql.ReadString(row, Schema.CustomInfo.CustomText1);
			entity.CustomText2 = Sql.ReadString(row, Schema.CustomInfo.CustomText2);
			entity.CustomText3 = Sql.ReadString(row, Schema.CustomInfo.CustomText3);
			entity.CustomText4 = Sql.ReadString(row, Schema.CustomInfo.CustomText4);
			entity.CustomText5 = Sql.ReadString(row, Schema.CustomInfo.CustomText5);
			entity.CustomText6 = Sql.ReadString(row, Schema.CustomInfo.CustomText6);
			entity.CustomText7 = Sql.ReadString(row, Schema.CustomInfo.CustomText7);
			entity.CustomText8 = Sql.ReadString(row, Schema.CustomInfo.CustomText8);
			entity.CustomText9 = Sql.ReadString(row, Schema.CustomInfo.CustomText9);
			entity.CustomText10 = Sql.ReadString(row, Schema.CustomInfo.CustomText10);
			entity.CustomDate1 = Sql.ReadDateTime(row, Schema.CustomInfo.CustomDate1);
			entity.CustomDate2 = Sql.ReadDateTime(row, Schema.CustomInfo.CustomDate2);
			entity.CustomDate3 = Sql.ReadDateTime(row, Schema.CustomInfo.CustomDate3);
			entity.CustomDate4 = Sql.ReadDateTime(row, Schema.CustomInfo.CustomDate4);
			entity.CustomDate5 = Sql.ReadDateTime(row, Schema.CustomInfo.CustomDate5);
			entity.CustomNumber1 = Sql.ReadDouble(row, Schema.CustomInfo.CustomNumber1);
			entity.CustomNumber2 = Sql.ReadDouble(row, Schema.CustomInfo.CustomNumber2);
			entity.CustomNumber3 = Sql.ReadDouble(row, Schema.CustomInfo.CustomNumber3);
			entity.CustomNumber4 = Sql.ReadDouble(row, Schema.CustomInfo.CustomNumber4);
			entity.CustomNumber5 = Sql.ReadDouble(row, Schema.CustomInfo.CustomNumber5);
			entity.CustomCheckBox1 = Sql.ReadBoolean(row, Schema.CustomInfo.CustomCheckBox1);
			entity.CustomCheckBox2 = Sql.ReadBoolean(row, Schema.CustomInfo.CustomCheckBox2);
			entity.CustomCheckBox3 = Sql.ReadBoolean(row, Schema.CustomInfo.CustomCheckBox3);
			entity.CustomCheckBox4 = Sql.ReadBoolean(row, Schema.CustomInfo.CustomCheckBox4);
			entity.CustomCheckBox5 = Sql.ReadBoolean(row, Schema.CustomInfo.CustomCheckBox5);
			entity.DateCreated = Sql.ReadDateTime(row, Schema.CustomInfo.DateCreated);
			entity.LastUpdated = Sql.ReadDateTime(row, Schema.CustomInfo.LastUpdated);
			entity.DBRowVersion = Sql.ReadBinary(row, Schema.CustomInfo.DBRowVersion);
			entity.IsDirty = false;
		}
		
		/// <summary>
		/// Dispatches on the entity's state in a fixed order. The deletion mark wins over
		/// everything; then ID 0 means never stored and goes to Create; a stored ID is written with
		/// Update only when IsDirty is set. For example, an entity with ID 42 that is neither
		/// marked nor dirty runs no SQL and returns true. A marked entity goes to Delete even when
		/// its ID is 0, and Delete then runs nothing.
		/// </summary>
		internal static bool Save(ConnectionWrapper connection, CustomInfo entity)
		{
			bool success = true;

			if (success)
			{
				if (entity.MarkedForDeletion)
				{
					success &= Delete(connection, entity);
				}
				else
				{
					if (entity.ID == 0)
					{
						success &= Create(connection, entity);
					}
					else
					{
						if (entity.IsDirty)
						{
							success &= Update(connection, entity);
						}
					}
				}
			}

			return success;
		}

		#region Delete
		/// <summary>
		/// An entity with ID 0 was never stored, so no SQL runs and the result stays true.
		/// </summary>
		private static bool Delete(ConnectionWrapper connection, CustomInfo entity)
		{
			bool success = true;
			int recordsAffected = 0;

			if (entity.ID != 0)
			{
				string sqlText = "DELETE FROM [CustomInfo] WHERE ID = @id";

				CommandWrapper cmd = Sql.CreateCommand(sqlText, connection);
				cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

				success &= Sql.Execute(cmd, out recordsAffected);

				// The log row is written only after the DELETE reported success, and
				// IsDeleteAction 1 records it as a removal of key @id from CustomInfo. Both
				// results are combined, so a failed log insert also makes Delete return false.
				if (success)
				{
					sqlText = "INSERT INTO DatabaseUpdateLog(TableName, PrimaryKey, IsDeleteAction) VALUES ('CustomInfo', @id, 1)";
					cmd = Sql.CreateCommand(sqlText, connection);
					cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;
					success &= Sql.Execute(cmd, out recordsAffected);
				}
			}

			return success;
		}
		#endregion


		#region Create
		private static bool Create(ConnectionWrapper connection, CustomInfo entity)
		{
			bool success = true;

			// DateCreated and LastUpdated are filled by the server's getdate(), so the entity's
			// own values for them are not sent and stay as they were in memory until the row is
			// read again. DBRowVersion is not written either.
			string sqlText = @"INSERT INTO [CustomInfo] 
							(CustomText1, CustomText2, CustomText3, CustomText4, CustomText5, CustomText6, CustomText7, CustomText8, CustomText9, CustomText10, CustomDate1, CustomDate2, CustomDate3, CustomDate4, CustomDate5, CustomNumber1, CustomNumber2, CustomNumber3, CustomNumber4, CustomNumber5, CustomCheckBox1, CustomCheckBox2, CustomCheckBox3, CustomCheckBox4, CustomCheckBox5, LastUpdated, DateCreated)
							VALUES
							( @customText1, @customText2, @customText3, @customText4, @customText5, @customText6, @customText7, @customText8, @customText9, @customText10, @customDate1, @customDate2, @customDate3, @customDate4, @customDate5, @customNumber1, @customNumber2, @customNumber3, @customNumber4, @customNumber5, @customCheckBox1, @customCheckBox2, @customCheckBox3, @customCheckBox4, @customCheckBox5, getdate(), getdate())
							SELECT	@@IDENTITY";

			CommandWrapper cmd = Sql.CreateCommand(sqlText, connection);
			AddParameters(cmd, entity);

			int id;
			success &= Sql.ExecuteInsert(cmd, out id);

			// Writing the new key back sends a later Save down the Update path instead of
			// inserting again. The setter marks the entity dirty, which the next line clears.
			entity.ID = id;
			entity.IsDirty = false;

			return success;
		}
		#endregion


		#region Update
		private static bool Update(ConnectionWrapper connection, CustomInfo entity)
		{
			bool success = true;
			int recordsAffected = 0;

			string sqlText = @"UPDATE [CustomInfo]
							SET	CustomText1 = @customText1, CustomText2 = @customText2, CustomText3 = @customText3, CustomText4 = @customText4, CustomText5 = @customText5, CustomText6 = @customText6, CustomText7 = @customText7, CustomText8 = @customText8, CustomText9 = @customText9, CustomText10 = @customText10, CustomDate1 = @customDate1, CustomDate2 = @customDate2, CustomDate3 = @customDate3, CustomDate4 = @customDate4, CustomDate5 = @customDate5, CustomNumber1 = @customNumber1, CustomNumber2 = @customNumber2, CustomNumber3 = @customNumber3, CustomNumber4 = @customNumber4, CustomNumber5 = @customNumber5, CustomCheckBox1 = @customCheckBox1, CustomCheckBox2 = @customCheckBox2, CustomCheckBox3 = @customCheckBox3, CustomCheckBox4 = @customCheckBox4, CustomCheckBox5 = @customCheckBox5, LastUpdated = getdate()
							WHERE ID = @id";

			CommandWrapper cmd = Sql.CreateCommand(sqlText, connection);
			AddParameters(cmd, entity);
			// @id is added after AddParameters because the shared parameter set carries no key,
			// which Create does not need.
			cmd.AddParameter("@id", SqlDbType.Int).Value = entity.ID;

			success &= Sql.Execute(cmd, out recordsAffected);

			// The dirty flag is cleared only once Execute succeeded.
			if (success)
			{
				entity.IsDirty = false;
			}

			return success;
		}
		#endregion


		#region AddParameters
		/// <summary>
		/// Binds the twenty-five custom fields used by both Create and Update, passing the Schema
		/// column alongside each value to Sql.SetParameter. Each parameter name must match a
		/// placeholder in both SQL texts. Adding a field therefore means changing the two SQL
		/// texts, this method and Populate together.
		/// </summary>
		private static void AddParameters(CommandWrapper command, CustomInfo entity)
		{
			Sql.SetParameter(command, "@customText1", Schema.CustomInfo.CustomText1, entity.CustomText1);
			Sql.SetParameter(command, "@customText2", Schema.CustomInfo.CustomText2, entity.CustomText2);
			Sql.SetParameter(command, "@customText3", Schema.CustomInfo.CustomText3, entity.CustomText3);
			Sql.SetParameter(command, "@customText4", Schema.CustomInfo.CustomText4, entity.CustomText4);
			Sql.SetParameter(command, "@customText5", Schema.CustomInfo.CustomText5, entity.CustomText5);
			Sql.SetParameter(command, "@customText6", Schema.CustomInfo.CustomText6, entity.CustomText6);
			Sql.SetParameter(command, "@customText7", Schema.CustomInfo.CustomText7, entity.CustomText7);
			Sql.SetParameter(command, "@customText8", Schema.CustomInfo.CustomText8, entity.CustomText8);
			Sql.SetParameter(command, "@customText9", Schema.CustomInfo.CustomText9, entity.CustomText9);
			Sql.SetParameter(command, "@customText10", Schema.CustomInfo.CustomText10, entity.CustomText10);
			Sql.SetParameter(command, "@customDate1", Schema.CustomInfo.CustomDate1, entity.CustomDate1);
			Sql.SetParameter(command, "@customDate2", Schema.CustomInfo.CustomDate2, entity.CustomDate2);
			Sql.SetParameter(command, "@customDate3", Schema.CustomInfo.CustomDate3, entity.CustomDate3);
			Sql.SetParameter(command, "@customDate4", Schema.CustomInfo.CustomDate4, entity.CustomDate4);
			Sql.SetParameter(command, "@customDate5", Schema.CustomInfo.CustomDate5, entity.CustomDate5);
			Sql.SetParameter(command, "@customNumber1", Schema.CustomInfo.CustomNumber1, entity.CustomNumber1);
			Sql.SetParameter(command, "@customNumber2", Schema.CustomInfo.CustomNumber2, entity.CustomNumber2);
			Sql.SetParameter(command, "@customNumber3", Schema.CustomInfo.CustomNumber3, entity.CustomNumber3);
			Sql.SetParameter(command, "@customNumber4", Schema.CustomInfo.CustomNumber4, entity.CustomNumber4);
			Sql.SetParameter(command, "@customNumber5", Schema.CustomInfo.CustomNumber5, entity.CustomNumber5);
			Sql.SetParameter(command, "@customCheckBox1", Schema.CustomInfo.CustomCheckBox1, entity.CustomCheckBox1);
			Sql.SetParameter(command, "@customCheckBox2", Schema.CustomInfo.CustomCheckBox2, entity.CustomCheckBox2);
			Sql.SetParameter(command, "@customCheckBox3", Schema.CustomInfo.CustomCheckBox3, entity.CustomCheckBox3);
			Sql.SetParameter(command, "@customCheckBox4", Schema.CustomInfo.CustomCheckBox4, entity.CustomCheckBox4);
			Sql.SetParameter(command, "@customCheckBox5", Schema.CustomInfo.CustomCheckBox5, entity.CustomCheckBox5);
		}
		#endregion
	}
	#endregion
}

#pragma warning restore 109, 1591
