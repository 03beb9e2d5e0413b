/*
 * Loads definition categories together with their child definitions, and saves a category and its
 * children as one unit. Reads get the categories from DefinitionCategoryPersistence, then
 * PopulateDefinitions fills the Definitions list of every category from one batched query.
 * SaveDefinitionCategory orders the parent and child writes so child rows carry the parent's ID on
 * insert and are removed before the parent on delete. All of these writes run inside one
 * transaction, which is completed only if every write reported success.
 */
using System.Collections.Generic;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using System.Transactions;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
	/// <summary>
	/// Summary description for DefinitionCategoryDataManager.
	/// </summary>
	public class DefinitionCategoryDataManager : BaseDataManager
	{
		internal DefinitionCategoryDataManager()
		{
		}

		#region Public methods
		#region CRUD

		/// <summary>
		/// Puts the single category in a list so that it goes through the same batched
		/// PopulateDefinitions path as a full read.
		/// </summary>
		public DefinitionCategory ReadDefinitionCategory(int definitionCategoryID)
		{
			DefinitionCategory definitionCategory = null;
			using (var dbconn = Sql.GetConnection())
			{
				definitionCategory = DefinitionCategoryPersistence.Read(dbconn, definitionCategoryID);
				List<DefinitionCategory> definitionCategories = new List<DefinitionCategory>();
				definitionCategories.Add(definitionCategory);
				this.PopulateDefinitions(definitionCategories);
			}
			return definitionCategory;
		}

		public List<DefinitionCategory> ReadDefinitionCategories()
		{
			using (var dbconn = Sql.GetConnection())
			{
				var entities = DefinitionCategoryPersistence.ReadAll(dbconn);
				this.PopulateDefinitions(entities);
				return entities;
			}
		}

		/// <summary>
		/// Keyed by category ID; Dictionary.Add throws if two categories come back with the same
		/// ID.
		/// </summary>
		public Dictionary<int, DefinitionCategory> ReadDefinitionCategoryDictionary()
		{
			Dictionary<int, DefinitionCategory> combined = 
				new Dictionary<int,DefinitionCategory>();
			foreach (DefinitionCategory entity in this.ReadDefinitionCategories())
			{
				combined.Add(entity.ID, entity);
			}
			return combined;
		}

		/// <summary>
		/// Uses the non-short-circuiting &amp;=, so every child save still runs after an earlier
		/// one fails; a failure only stops trans.Complete from being called.
		/// </summary>
		public bool SaveDefinitionCategory(DefinitionCategory definitionCategory)
		{
			bool result = true;
			ArgumentValidation.CheckNull(definitionCategory, "definitionCategory");
			using (var trans = Sql.GetTransaction())
			{

				using (var connection = Sql.GetConnection())
				{

					// A category that is kept is saved first, so a new one gets its ID before the
					// children copy that ID into DefinitionCategoryID.
					if (!definitionCategory.MarkedForDeletion)
						result &= DefinitionCategoryPersistence.Save(connection, definitionCategory);

					foreach (Definition entityLine in definitionCategory.Definitions)
					{
						// Deleting the category forces every child to be deleted too, and the
						// parent is deleted only after its children.
						entityLine.MarkedForDeletion |= definitionCategory.MarkedForDeletion;
						entityLine.DefinitionCategoryID = definitionCategory.ID;
						result &= DefinitionPersistence.Save(connection, entityLine);
					}

					if (definitionCategory.MarkedForDeletion)
						result &= DefinitionCategoryPersistence.Save(connection, definitionCategory);
				}

				if (result) trans.Complete();
			}

			return result;
		}

		#endregion CRUD
		#endregion Public methods

		#region Private methods

		/// <summary>
		/// Populates all Lines with a single query instead of one query each
		/// </summary>
		private void PopulateDefinitions(List<DefinitionCategory> definitionCategories)
		{
			using (ConnectionWrapper dbconn = Sql.GetConnection())
			{
				List<Definition> allEntityLines = DefinitionPersistence.ReadAll(dbconn, definitionCategories);
				Dictionary<int, List<Definition>> dict = new Dictionary<int, List<Definition>>();

				// Groups the lines by category ID; for example, lines with category IDs 3, 3 and 5
				// give {3: [a, b], 5: [c]}.
				foreach (Definition entityLine in allEntityLines)
				{
					List<Definition> list = null;
					if (dict.ContainsKey(entityLine.DefinitionCategoryID))
					{
						list = dict[entityLine.DefinitionCategoryID];
					}
					else
					{
						list = new List<Definition>();
						dict.Add(entityLine.DefinitionCategoryID, list);
					}
					list.Add(entityLine);
				}

				foreach (DefinitionCategory entity in definitionCategories)
				{
					// Clears the list first so that a repeated load does not duplicate lines; a
					// category with no matching rows ends up with an empty list.
					entity.Definitions.Clear();
					if (dict.ContainsKey(entity.ID))
					{
						entity.Definitions.AddRange(dict[entity.ID]);
					}
				}
			}
		}
		#endregion Private methods
	}
}
