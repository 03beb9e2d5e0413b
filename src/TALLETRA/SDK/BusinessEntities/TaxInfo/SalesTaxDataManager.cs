using System.Collections.Generic;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo
{
	/// <summary>
	/// Reads and saves sales taxes together with their rate entries, so a sales tax is always
	/// returned with its entry list filled from the database.
	/// </summary>
	public class SalesTaxDataManager : BaseDataManager
	{
		#region Constructors/Destructors
		internal SalesTaxDataManager()
		{
			// Do not allow this type to be creatable
		}
		#endregion Constructors/Destructors
		#region Read

		/// <summary>
		/// Whatever SalesTaxPersistence.Read returns is wrapped in a one-item list so the shared
		/// entry loader can fill it.
		/// </summary>
		public SalesTax ReadSalesTax(int salesTaxID)
		{
			SalesTax entity = null;

			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				entity = SalesTaxPersistence.Read(connection, salesTaxID);
				List<SalesTax> salesTaxes = new List<SalesTax>();
				salesTaxes.Add(entity);
				this.PopulateSalesTaxEntries(salesTaxes);
			}

			return entity;
		}

		public List<SalesTax> ReadSalesTaxes()
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				List<SalesTax> salesTaxes = SalesTaxPersistence.ReadAll(connection);

				this.PopulateSalesTaxEntries(salesTaxes);

				return salesTaxes;
			}
		}

		/// <summary>
		/// Keyed by sales tax ID; Dictionary.Add throws if two sales taxes share an ID.
		/// </summary>
		public Dictionary<int, SalesTax> ReadSalesTaxDictionary()
		{
			Dictionary<int, SalesTax> salesTaxes = new Dictionary<int, SalesTax>();

			foreach (SalesTax salesTax in this.ReadSalesTaxes())
			{
				salesTaxes.Add(salesTax.ID, salesTax);
			}

			return salesTaxes;
		}

		#endregion Read

		#region Save
		/// <summary>
		/// Returns false without completing the transaction if any step fails, so the sales tax
		/// and entry writes stand or fall together.
		/// </summary>
		public bool SaveSalesTax(SalesTax salesTax)
		{
			bool returnValue = true;

			ArgumentValidation.CheckNull(salesTax, "salesTax");

			using (TransactionWrapper transaction = Sql.GetTransaction())
			{
				using (ConnectionWrapper connection = Sql.GetConnection())
				{
					// A live sales tax is saved before its entries so a new one has its ID before
					// the entries copy it into SalesTaxID.
					if (!salesTax.MarkedForDeletion)
					{
						returnValue &= SalesTaxPersistence.Save(connection, salesTax);
					}

					foreach (SalesTaxEntry salesTaxEntry in salesTax.SalesTaxEntries)
					{
						salesTaxEntry.MarkedForDeletion |= salesTax.MarkedForDeletion;
						salesTaxEntry.SalesTaxID = salesTax.ID;
						returnValue &= SalesTaxEntryPersistence.Save(connection, salesTaxEntry);
					}

					// A deleted sales tax is removed only after its entries, so no entry row is
					// left pointing at a missing sales tax.
					if (salesTax.MarkedForDeletion)
					{
						returnValue &= SalesTaxPersistence.Save(connection, salesTax);
					}
				}

				if (returnValue)
				{
					transaction.Complete();
				}
			}

			return returnValue;
		}
		#endregion Save

		#region Helpers
		/// <summary>
		/// Loads the entries for all given sales taxes in one read and shares them out by
		/// SalesTaxID, instead of querying once per sales tax.
		/// </summary>
		private void PopulateSalesTaxEntries(List<SalesTax> salesTaxes)
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				List<SalesTaxEntry> entryEntities = SalesTaxEntryPersistence.ReadAll(connection, salesTaxes);
				Dictionary<int, List<SalesTaxEntry>> salesTaxEntryDictionary = new Dictionary<int, List<SalesTaxEntry>>();
				List<SalesTaxEntry> entryEntityList = null;

				foreach (SalesTaxEntry entryEntity in entryEntities)
				{
					if (salesTaxEntryDictionary.ContainsKey(entryEntity.SalesTaxID))
					{
						entryEntityList = salesTaxEntryDictionary[entryEntity.SalesTaxID];
					}
					else
					{
						entryEntityList = new List<SalesTaxEntry>();
						salesTaxEntryDictionary.Add(entryEntity.SalesTaxID, entryEntityList);
					}

					entryEntityList.Add(entryEntity);
				}

				foreach (SalesTax salesTax in salesTaxes)
				{
					salesTax.SalesTaxEntries.Clear();

					if (salesTaxEntryDictionary.ContainsKey(salesTax.ID))
					{
						salesTax.SalesTaxEntries.AddRange(salesTaxEntryDictionary[salesTax.ID]);
					}
				}
			}
		}
		#endregion Helpers
	}
}
