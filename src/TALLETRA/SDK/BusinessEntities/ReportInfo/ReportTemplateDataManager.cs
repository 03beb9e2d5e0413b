/*
 * Gives callers reads and saves of ReportTemplate objects, each call opening its own connection
 * from Sql.GetConnection, passing the work to ReportTemplatePersistence and disposing the
 * connection before returning. A save runs inside a TransactionWrapper that is completed only when
 * the persistence call reports success.
 */
namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ReportInfo 
{
	using System.Collections.Generic;
	using TORSATRA.SqlDriver;
	using TORSATRA.Framework;
	using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
	
	/// <summary>
	/// Provides services for all TALLETRA system data access.
	/// </summary>
	public class ReportTemplateDataManager : BaseDataManager
	{
		//-----------------------------------------------------
		// Constructors / Destructors
		//-----------------------------------------------------
		internal ReportTemplateDataManager()
			: base()
		{}	
		
 
		//-----------------------------------------------------
		// Public Methods
		//-----------------------------------------------------
		public ReportTemplate ReadReportTemplate(int reportTemplateID)
		{
			ReportTemplate result = null;

			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				result = ReportTemplatePersistence.Read(connection, reportTemplateID);
			}
			return result;
		}
		
		public List<ReportTemplate> ReadReportTemplates()
		{
			using (ConnectionWrapper connection = Sql.GetConnection())
			{
				return ReportTemplatePersistence.ReadAll(connection);
			}
		}
		
		public Dictionary<int, ReportTemplate> ReadReportTemplateDictionary()
		{
			// Keys are template IDs; Dictionary.Add throws ArgumentException if two templates
			// share an ID.
			Dictionary<int, ReportTemplate> dictionary = new Dictionary<int, ReportTemplate>();
			
			foreach ( ReportTemplate reportTemplate in this.ReadReportTemplates() )
			{
				dictionary.Add(reportTemplate.ID, reportTemplate);
			}
			return dictionary;
		}
		
		public bool SaveReportTemplate(ReportTemplate reportTemplate)
		{
			bool success = true;
			
			// A null argument is rejected before any transaction or connection is opened.
			ArgumentValidation.CheckNull(reportTemplate, "reportTemplate");
			using (TransactionWrapper transaction = Sql.GetTransaction())
			{
				// The connection is opened inside the transaction's using block and disposed
				// before Complete is called.
				using (ConnectionWrapper connection = Sql.GetConnection())
				{
					success &= ReportTemplatePersistence.Save(connection, reportTemplate);
				}
				
				if (success)
				{
					transaction.Complete();
				}
			}
			
			return success;
		}
	}
}
