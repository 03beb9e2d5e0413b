/*
 * Gives callers access to Alert records where each public method opens its own connection with
 * Sql.GetConnection, delegates reading or saving to AlertPersistence, and disposes the connection
 * before returning. Reads come back as a single entity, a full list, a per-customer list or an
 * ID-keyed dictionary. Saving runs inside a transaction that is completed only when persistence
 * reports success.
 */
using System.Data;
using System.Collections.Generic;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo
{
	public class AlertDataManager : BaseDataManager
	{		
		#region Constructors

		internal AlertDataManager() {}

		#endregion
		
		#region Lists
		
		public List<Alert> ReadCustomerAlerts(int customerID)
		{
			List<Alert> list = new List<Alert>();

			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				string text = "SELECT * FROM Alert WHERE CustomerID = @customerID ";
				CommandWrapper command = Sql.CreateCommand(text, connection);
				// The value is bound as a parameter described by the Alert.CustomerID schema
				// field, not pasted into the SQL text.
				Sql.SetParameter(command, "@customerID", Schema.Alert.CustomerID,customerID);
				DataTable table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
			
				// A null table is treated the same as no rows, giving an empty list.
				if (table != null)
				{
					Alert entity;
					foreach (DataRow row in table.Rows)
					{
						entity = new Alert();
						AlertPersistence.Populate(entity, connection, row);
						list.Add(entity);
					}
				}
			}
			return list;
		}
		#endregion
		
		#region Read		
		public Alert ReadAlert(int alertID)
		{
			Alert entity = null;
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				entity = AlertPersistence.Read(connection, alertID);
			}
			return entity;
		}
		#endregion
		
		#region List		
		public List<Alert>  ReadAlerts()
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				return AlertPersistence.ReadAll(connection);
				
			}
		}
		#endregion

		#region Dictionary

		/// <summary>
		/// Built from ReadAlerts, so it uses a separate connection; Dictionary.Add throws
		/// ArgumentException if two alerts share an ID.
		/// </summary>
		public Dictionary<int,Alert> ReadAlertDictionary()
		{
			Dictionary<int,Alert> dictionary = new Dictionary<int,Alert>() ;
			foreach (Alert entity in ReadAlerts())
			{
				dictionary.Add(entity.ID, entity) ;
			}
			return dictionary ;
		}

		#endregion
		#region Save/Delete

		public bool SaveAlert(Alert alert)
		{
			bool success = true;

			ArgumentValidation.CheckNull(alert, "alert");
						
			using (TransactionWrapper transaction = Sql.GetTransaction())
			{
				using (ConnectionWrapper connection = Sql.GetConnection())
				{
					// With &= the result stays false once any step fails; with this single step it
					// simply takes the Save result.
					success &= AlertPersistence.Save(connection, alert);
				}

				// Complete is skipped on failure, so the transaction is disposed without being
				// completed.
				if (success)
				{
					transaction.Complete();
				}
			}
			return success;
		}
		#endregion

	}
}
