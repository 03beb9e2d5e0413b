using System.Collections.Generic;

using TORSATRA.SqlDriver;
using TORSATRA.Framework;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Configuration
{
	/// <summary>
	/// This is class is responsible to read/save <see cref="Configuration"/> business entities
	/// from/to the storage medium
	/// </summary>
	public class ConfigurationDataManager : BaseDataManager
	{
		internal ConfigurationDataManager()
		{ }

		/// <summary>
		/// This function fetches all <see cref="Configuration"/> business entities from the
		/// storage medium and returns only one entity back.
		/// </summary>
		public Configuration ReadConfiguration()
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				List<Configuration> configurationList = ConfigurationPersistence.ReadAll(connection);

				// Returns the first row only. An empty table makes the indexer throw
				// ArgumentOutOfRangeException.
				return configurationList[0];
			}
		}

		/// <summary>
		/// This function saves the passed <see cref="Configuration"/> business entity to the
		/// storage medium.
		/// </summary>
		/// <param name="configuration">The <see cref="Configuration"/> business entity to be saved.</param>
		/// <returns>True if successful, else False</returns>
		public bool SaveConfiguration(Configuration configuration)
		{
			bool success = true;

			ArgumentValidation.CheckNull(configuration, "configuration");

			using (TransactionWrapper transaction = Sql.GetTransaction())
			{
				// The connection is opened inside the transaction scope so that the save enlists
				// in it.
				using (ConnectionWrapper connection = Sql.GetConnection())
				{
					success &= ConfigurationPersistence.Save(connection, configuration);
				}

				// Leaving the scope without Complete rolls the save back, so a false result
				// commits nothing.
				if (success)
					transaction.Complete();
			}

			return success;
		}
	} // ConfigurationDataManager
} // namespace
