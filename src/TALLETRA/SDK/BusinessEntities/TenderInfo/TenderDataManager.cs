using System.Collections.Generic;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo {
	/// <summary>
	/// Data manager for Tender business objects.
	/// </summary>
	public class TenderDataManager : BaseDataManager {
		internal TenderDataManager() {

		}


		/// <summary>
		/// Returns whatever the persistence layer reads for the ID; the connection is disposed
		/// before returning.
		/// </summary>
		public Tender ReadTender( int tenderID ) {
			Tender tender = null;

			using( ConnectionWrapper connection = Sql.GetConnection() ) {
				tender = TenderPersistence.Read( connection, tenderID );
			}
			return tender;
		}

		public List<Tender> ReadTenders() {

			using( ConnectionWrapper connection = Sql.GetConnection() ) {
				return TenderPersistence.ReadAll( connection );
			}

		}

		/// <summary>
		/// Keys by ID; two tenders with the same ID make Dictionary.Add throw.
		/// </summary>
		public Dictionary<int, Tender> ReadTenderDictionary() {
			Dictionary<int, Tender> tenderDictionary = new Dictionary<int, Tender>();
			foreach( Tender o in ReadTenders() )
				tenderDictionary.Add( o.ID, o );
			return tenderDictionary;
		}

		/// <summary>
		/// Throws on a null tender. The transaction is completed only when the save reports
		/// success; otherwise disposing it without Complete leaves the save uncommitted.
		/// </summary>
		public bool SaveTender( Tender tender ) {
			bool success = true;

			ArgumentValidation.CheckNull( tender, "tender" );
			using( TransactionWrapper transaction = Sql.GetTransaction() ) {
				using( ConnectionWrapper connection = Sql.GetConnection() ) {
					success &= TenderPersistence.Save( connection, tender );
				}

				if( success ) {
					transaction.Complete();
				}
			}
			return success;
		}

	}
}
