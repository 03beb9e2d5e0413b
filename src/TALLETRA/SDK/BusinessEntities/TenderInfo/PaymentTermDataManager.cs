/*
 * Gives callers PaymentTerm reads and saves, with each call opening its own connection and passing
 * it to PaymentTermPersistence.
 */
using System.Collections.Generic;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo {
	/// <summary>
	/// Data manager for PaymentTerm business objects.
	/// </summary>
	public class PaymentTermDataManager : BaseDataManager {
		/// <summary>
		/// Internal, so instances can be created only inside this assembly.
		/// </summary>
		internal PaymentTermDataManager() {

		}


		public PaymentTerm ReadPaymentTerm( int paymentTermID ) {
			PaymentTerm paymentTerm = null;

			using( ConnectionWrapper connection = Sql.GetConnection() ) {
				paymentTerm = PaymentTermPersistence.Read( connection, paymentTermID );
			}
			return paymentTerm;
		}

		public List<PaymentTerm> ReadPaymentTerms() {

			using( ConnectionWrapper connection = Sql.GetConnection() ) {
				return PaymentTermPersistence.ReadAll( connection );
			}

		}

		public Dictionary<int, PaymentTerm> ReadPaymentTermDictionary() {
			Dictionary<int, PaymentTerm> paymentTermDictionary = new Dictionary<int, PaymentTerm>();
			// Dictionary.Add throws if two PaymentTerms share an ID, so this depends on IDs being
			// unique in the list that was read.
			foreach( PaymentTerm o in ReadPaymentTerms() )
				paymentTermDictionary.Add( o.ID, o );
			return paymentTermDictionary;
		}

		public bool SavePaymentTerm( PaymentTerm paymentTerm ) {
			bool success = true;

			ArgumentValidation.CheckNull( paymentTerm, "paymentTerm" );
			// The transaction is opened before the connection. Complete is called only when Save
			// returns true; a failed save leaves the block without calling it.
			using( TransactionWrapper transaction = Sql.GetTransaction() ) {
				using( ConnectionWrapper connection = Sql.GetConnection() ) {
					success &= PaymentTermPersistence.Save( connection, paymentTerm );
				}

				if( success ) {
					transaction.Complete();
				}
			}
			return success;
		}

	}
}
