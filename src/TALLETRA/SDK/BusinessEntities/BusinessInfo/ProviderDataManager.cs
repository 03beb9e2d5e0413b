/*
 * Reads providers and saves a provider together with its work schedules. The reads by ID and the
 * full read fill every provider's WorkSchedules through one batched query in
 * PopulateWorkSchedules. The reads by last-update time and by code fill only the provider's
 * columns. SaveProvider writes the provider and its schedules in one transaction, ordered so a new
 * provider's ID reaches its schedules and schedules are deleted before their provider.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using System.Transactions;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	/// <summary>
	/// Summary description for ProviderDataManager.
	/// </summary>
	public class ProviderDataManager : BaseDataManager
	{
		internal ProviderDataManager()
		{
		}

		#region Public methods

		/// <summary>
		/// Returns only rows updated strictly after minLastUpdated, so a provider whose LastUpdated
		/// equals it is left out. WorkSchedules are not loaded here, and a repeated ID would make
		/// Dictionary.Add throw.
		/// </summary>
		public Dictionary<int, Provider> ReadProviders(DateTime minLastUpdated)
		{
			Dictionary<int, Provider> dictProviders = new Dictionary<int, Provider>();

			using (ConnectionWrapper dbconn = Sql.GetConnection())
			{
				// SQL statement used for reading all rows
				var sql = "SELECT * FROM [Provider] WHERE LastUpdated > @minLastUpdated";

				// this one expects more than one row
				var command = Sql.CreateCommand(sql, dbconn);

				Sql.SetParameter(command, "@minLastUpdated",
					Schema.Provider.LastUpdated, minLastUpdated);

				var table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
				if (table != null)
				{
					foreach (DataRow row in table.Rows)
					{
						var entity = new Provider();
						ProviderPersistence.Populate(entity, dbconn, row);
						dictProviders.Add(entity.ID, entity);
					}
				}
			}
			return dictProviders;
		}

		/// <summary>
		/// Returns a blank Provider when no row has this code; if several match, only the first row
		/// is used. WorkSchedules are not loaded.
		/// </summary>
		public Provider ReadProvider(string code)
		{
			Provider entity = new Provider();

			using (ConnectionWrapper dbconn = Sql.GetConnection())
			{
				// SQL statement used for reading all rows
				var sql = "SELECT * FROM [Provider] WHERE Code = @code";

				// this one expects more than one row
				var command = Sql.CreateCommand(sql, dbconn);

				Sql.SetParameter(command, "@code",
					Schema.Provider.Code, code);

				var table = Sql.GetSingleTable(Sql.ExecuteDataSet(command));
				if (table != null && table.Rows.Count > 0)
				{
					ProviderPersistence.Populate(entity, dbconn, table.Rows[0]);
				}
			}
			return entity;
		}

		/// <summary>
		/// Wraps the one provider in a list so it uses the same batched schedule load as
		/// ReadProviders.
		/// </summary>
		public Provider ReadProvider(int providerID)
		{
			Provider provider = null;
			using (ConnectionWrapper dbconn = Sql.GetConnection())
			{
				provider = ProviderPersistence.Read(dbconn, providerID);
				List<Provider> providers = new List<Provider>();
				providers.Add(provider);
				this.PopulateWorkSchedules(providers);
			}
			return provider;
		}

		public List<Provider> ReadProviders()
		{
			using (ConnectionWrapper dbconn = Sql.GetConnection())
			{
				List<Provider> providers = ProviderPersistence.ReadAll(dbconn);
				this.PopulateWorkSchedules(providers);
				return providers;
			}
		}

		public Dictionary<int, Provider> ReadProviderDictionary()
		{
			Dictionary<int, Provider> providers = new Dictionary<int,Provider>();
			foreach (Provider entity in this.ReadProviders())
			{
				providers.Add(entity.ID, entity);
			}
			return providers;
		}

		/// <summary>
		/// The &amp;= accumulation keeps calling every save after a failure; a failure only
		/// prevents trans.Complete.
		/// </summary>
		public bool SaveProvider(Provider provider)
		{
			bool result = true;
			ArgumentValidation.CheckNull(provider, "provider");
			using (TransactionWrapper trans = Sql.GetTransaction())
			{

				using (ConnectionWrapper connection = Sql.GetConnection())
				{

					// A kept provider is saved first so that a new one has an ID to copy into
					// ProviderID below.
					if (!provider.MarkedForDeletion)
						result &= ProviderPersistence.Save(connection, provider);

					foreach (WorkSchedule entityLine in provider.WorkSchedules)
					{
						// A provider marked for deletion takes all its schedules with it, and its
						// own row is deleted only after them.
						entityLine.MarkedForDeletion |= provider.MarkedForDeletion;
						entityLine.ProviderID = provider.ID;
						result &= WorkSchedulePersistence.Save(connection, entityLine);
					}
					if (provider.MarkedForDeletion)
						result &= ProviderPersistence.Save(connection, provider);
				}
				if (result) trans.Complete();
			}
			return result;
		}

		#endregion Public methods

		#region Private methods

		/// <summary>
		/// Loads every schedule for all the given providers with one query and hands each provider
		/// the schedules whose ProviderID matches its ID.
		/// </summary>
		private void PopulateWorkSchedules(List<Provider> providers)
		{
			using (ConnectionWrapper dbconn = Sql.GetConnection())
			{
				List<WorkSchedule> allEntityLines = WorkSchedulePersistence.ReadAll(dbconn, providers);
				Dictionary<int, List<WorkSchedule>> dict = new Dictionary<int, List<WorkSchedule>>();

				foreach (WorkSchedule entityLine in allEntityLines)
				{
					List<WorkSchedule> list = null;
					if (dict.ContainsKey(entityLine.ProviderID))
					{
						list = dict[entityLine.ProviderID];
					}
					else
					{
						list = new List<WorkSchedule>();
						dict.Add(entityLine.ProviderID, list);
					}
					list.Add(entityLine);
				}

				foreach (Provider provider in providers)
				{
					// Clears the list before refilling it so that reloading does not duplicate
					// schedules; a provider with no schedules ends up with an empty list.
					provider.WorkSchedules.Clear();
					if (dict.ContainsKey(provider.ID))
					{
						provider.WorkSchedules.AddRange(dict[provider.ID]);
					}
				}
			}
		}
		#endregion Private methods
	}
}
