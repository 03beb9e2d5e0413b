/*
 * Public entry point for reading and saving sales tax groups together with their entries. Reads
 * open a connection, load the group rows through SalesTaxGroupPersistence, and then
 * PopulateSalesTaxGroupEntries fetches the entries for the whole list in one ReadAll and attaches
 * them by SalesTaxGroupID. Save runs inside a transaction and orders the parent and entry writes
 * so that each entry receives the group's key before it is saved, and entries are removed before
 * their group.
 */
using System.Collections.Generic;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using System.Data;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo
{
	public class SalesTaxGroupDataManager : BaseDataManager
	{
		#region Constructors/Destructors
		/// <summary>
		/// Being internal, instances can only be created from inside this assembly.
		/// </summary>
		internal SalesTaxGroupDataManager()
		{
			// Do not allow this type to be creatable
		}
		#endregion Constructors/Destructors
		#region Read

		/// <summary>
		/// If no row has the code, the empty entity is returned; if several do, only the first row
		/// is used.
		/// </summary>
		public SalesTaxGroup ReadSalesTaxGroup(string code)
		{
			// setup the instance variable
			SalesTaxGroup entity = new SalesTaxGroup();

			// create the reader
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				string commandText = "SELECT * FROM [SalesTaxGroup] WHERE Code = @code";

				CommandWrapper command = Sql.CreateCommand(commandText, connection);
				Sql.SetParameter(command, "@code", Schema.SalesTaxGroup.Code, code);

				DataTable resultTable = Sql.GetSingleTable(Sql.ExecuteDataSet(command));

				// populate the instance variable
				if (resultTable != null &&
					resultTable.Rows.Count > 0)
				{
					SalesTaxGroupPersistence.Populate(entity, connection, resultTable.Rows[0]);
					List<SalesTaxGroup> salesTaxGroups = new List<SalesTaxGroup>();
					salesTaxGroups.Add(entity);
					this.PopulateSalesTaxGroupEntries(salesTaxGroups);
				}
			}

			return entity;
		}

		public SalesTaxGroup ReadSalesTaxGroup(int salesTaxGroupID)
		{
			// setup the instance variable
			SalesTaxGroup entity = null;

			// create the reader
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				// Unlike the lookup by code, the result is always passed on to have its entries
				// loaded, whether or not a row was found.
				entity = SalesTaxGroupPersistence.Read(connection, salesTaxGroupID);
				List<SalesTaxGroup> salesTaxGroups = new List<SalesTaxGroup>();
				salesTaxGroups.Add(entity);
				this.PopulateSalesTaxGroupEntries(salesTaxGroups);
			}

			return entity;
		}

		public List<SalesTaxGroup> ReadSalesTaxGroups()
		{
			using(ConnectionWrapper connection = Sql.GetConnection())
			{
				List<SalesTaxGroup> salesTaxGroups = SalesTaxGroupPersistence.ReadAll(connection);

				this.PopulateSalesTaxGroupEntries(salesTaxGroups);

				return salesTaxGroups;
			}
		}
		public Dictionary<int, SalesTaxGroup> ReadSalesTaxGroupDictionary()
		{
			Dictionary<int, SalesTaxGroup> salesTaxGroups = new Dictionary<int, SalesTaxGroup>();

			foreach (SalesTaxGroup salesTaxGroup in this.ReadSalesTaxGroups())
			{
				// Dictionary.Add throws ArgumentException if two groups share an ID.
				salesTaxGroups.Add(salesTaxGroup.ID, salesTaxGroup);
			}

			return salesTaxGroups;
		}

		#endregion Read

		#region Save
		public bool SaveSalesTaxGroup(SalesTaxGroup salesTaxGroup)
		{
			bool returnValue = true;

			ArgumentValidation.CheckNull(salesTaxGroup, "salesTaxGroup");

			using (TransactionWrapper transaction = Sql.GetTransaction())
			{
				using (ConnectionWrapper connection = Sql.GetConnection())
				{
					// A kept group is saved first so that a new group has its ID before each entry
					// copies it.
					if (!salesTaxGroup.MarkedForDeletion)
					{
						returnValue &= SalesTaxGroupPersistence.Save(connection, salesTaxGroup);
					}

					foreach (SalesTaxGroupEntry salesTaxGroupEntry in salesTaxGroup.SalesTaxGroupEntries)
					{
						// Deletion cascades to every entry, and |= keeps any entry already marked
						// for deletion on its own.
						salesTaxGroupEntry.MarkedForDeletion |= salesTaxGroup.MarkedForDeletion;
						salesTaxGroupEntry.SalesTaxGroupID = salesTaxGroup.ID;
						returnValue &= SalesTaxGroupEntryPersistence.Save(connection, salesTaxGroupEntry);
					}

					// A deleted group is removed only after its entries have been saved or
					// deleted.
					if (salesTaxGroup.MarkedForDeletion)
					{
						returnValue &= SalesTaxGroupPersistence.Save(connection, salesTaxGroup);
					}
				}

				// Complete is called only when every save succeeded; otherwise the wrapper is
				// disposed without it.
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
		/// Groups entries by SalesTaxGroupID, then replaces each group's list; for example, entries
		/// for groups 3, 3 and 5 give {3: [a, b], 5: [c]}, and group 7 ends up with an empty list.
		/// </summary>
		private void PopulateSalesTaxGroupEntries(List<SalesTaxGroup> salesTaxGroups)
		{
			// Opens its own connection, separate from any the caller already holds.
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				List<SalesTaxGroupEntry> entryEntities = SalesTaxGroupEntryPersistence.ReadAll(connection, salesTaxGroups);
				Dictionary<int, List<SalesTaxGroupEntry>> salesTaxGroupEntryDictionary = new Dictionary<int, List<SalesTaxGroupEntry>>();
				List<SalesTaxGroupEntry> entryEntityList = null;

				foreach (SalesTaxGroupEntry entryEntity in entryEntities)
				{
					entryEntityList = null;

					if (salesTaxGroupEntryDictionary.ContainsKey(entryEntity.SalesTaxGroupID))
					{
						entryEntityList = salesTaxGroupEntryDictionary[entryEntity.SalesTaxGroupID];
					}
					else
					{
						entryEntityList = new List<SalesTaxGroupEntry>();
						salesTaxGroupEntryDictionary.Add(entryEntity.SalesTaxGroupID, entryEntityList);
					}

					entryEntityList.Add(entryEntity);
				}

				foreach (SalesTaxGroup salesTaxGroup in salesTaxGroups)
				{
					// Clearing first means repeated reads replace the entries rather than
					// appending duplicates.
					salesTaxGroup.SalesTaxGroupEntries.Clear();

					if (salesTaxGroupEntryDictionary.ContainsKey(salesTaxGroup.ID))
					{
						salesTaxGroup.SalesTaxGroupEntries.AddRange(salesTaxGroupEntryDictionary[salesTaxGroup.ID]);
					}
				}
			}
		}
		#endregion Helpers
	}
}
