/*
 * Holds one tender line of a payment: the Tender used, the amount, and the ID of the customer
 * payment or cash sale payment it belongs to. It also keeps card, check and driver's licence
 * details as free text. Setters compare against the current value and flag IsDirty only on a
 * change, and constructors clear the flag after setting fields. IsDirty also reports a change made
 * inside the referenced Tender.
 */
using System;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TenderInfo {
	/// <summary>
	/// Class for TenderEntry business object.
	/// </summary>
	public class TenderEntry : BaseEntity {

		#region Fields

		private int id;
		private Tender tender;
		/// <summary>
		/// These are plain integer keys rather than objects, and the default constructor leaves
		/// both at 0.
		/// </summary>
		private int customerPaymentID;
		private int cashSalePaymentID;
		private decimal amount;

		private string description = string.Empty;
		/// <summary>
		/// Card, check and licence values are kept as unvalidated strings; no setter checks their
		/// format or length.
		/// </summary>
		private string cardNumber = string.Empty;
		private string cardHolderName = string.Empty;
		private string cardExpiration = string.Empty;
		private string cardApprovalCode = string.Empty;
		private string checkBankNumber = string.Empty;
		private string checkAccountNumber = string.Empty;
		private string checkNumber = string.Empty;
		private string driverLicenseNumber = string.Empty;
		private string driverLicenseState = string.Empty;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;

		private byte[] dBRowVersion;

		#endregion

		#region Constructors

		/// <summary>
		/// Every field is reset here before SetDefaults. IsDirty is cleared afterwards so those
		/// defaults are not seen as edits.
		/// </summary>
		public TenderEntry() {
			id = 0;
			description = string.Empty;
			tender = new Tender();
			customerPaymentID = 0;
			cashSalePaymentID = 0;
			amount = 0.0M;
			cardNumber = string.Empty;
			cardHolderName = string.Empty;
			cardExpiration = string.Empty;
			cardApprovalCode = string.Empty;
			checkBankNumber = string.Empty;
			checkAccountNumber = string.Empty;
			checkNumber = string.Empty;
			driverLicenseNumber = string.Empty;
			driverLicenseState = string.Empty;
			dateCreated = DateTime.Today;
			lastUpdated = DateTime.MinValue;
			dBRowVersion = null;

			SetDefaults();
			IsDirty = false;
		}


		/// <summary>
		/// Builds an entry that carries only its ID on top of the defaults.
		/// </summary>
		public TenderEntry( int id ) : this() {
			this.id = id;
			IsDirty = false;
		}


		/// <summary>
		/// Chains to the default constructor, so a new Tender is built first and then replaced by
		/// the argument. That argument may be null; the IsDirty override guards that case.
		/// </summary>
		public TenderEntry( int id,	string description,	Tender tender, int customerPaymentID, int cashSalePaymentID, decimal amount,
								string cardNumber, string cardHolderName, string cardExpiration, string cardApprovalCode, string checkBankNumber,
								string checkAccountNumber, string checkNumber, string driverLicenseNumber, string driverLicenseState,
								DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion ) : this() {
			this.id = id;
			this.description = description;
			this.tender = tender;
			this.customerPaymentID = customerPaymentID;
			this.cashSalePaymentID = cashSalePaymentID;
			this.amount = amount;
			this.cardNumber = cardNumber;
			this.cardHolderName = cardHolderName;
			this.cardExpiration = cardExpiration;
			this.cardApprovalCode = cardApprovalCode;
			this.checkBankNumber = checkBankNumber;
			this.checkAccountNumber = checkAccountNumber;
			this.checkNumber = checkNumber;
			this.driverLicenseNumber = driverLicenseNumber;
			this.driverLicenseState = driverLicenseState;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			IsDirty = false;
		}


		#endregion

		#region Properties

		public int ID {
			get {
				return id;
			}
			set {
				if( id != value ) {
					id = value;
					IsDirty = true;
				}
			}
		}

		public string Description {
			get {
				return description;
			}
			set {
				if( description != value ) {
					description = value;
					IsDirty = true;
				}
			}
		}

		public Tender Tender {
			get {
				return tender;
			}
			set {
				// Compares references, so assigning another Tender object with the same ID still
				// marks the entry dirty.
				if(	tender != value ) {
					tender = value;
					IsDirty = true;
				}
			}
		}

		public int CustomerPaymentID {
			get {
				return customerPaymentID;
			}
			set {
				if( customerPaymentID != value ) {
					customerPaymentID = value;
					IsDirty = true;
				}
			}
		}

		public int CashSalePaymentID {
			get {
				return cashSalePaymentID;
			}
			set {
				if( cashSalePaymentID != value ) {
					cashSalePaymentID = value;
					IsDirty = true;
				}
			}
		}
		public decimal Amount {
			get {
				return amount;
			}
			set {
				// Decimal equality ignores scale. With amount at 10.5M, assigning 10.50M compares
				// equal, so neither the stored value nor IsDirty changes.
				if( amount != value ) {
					amount = value;
					IsDirty = true;
				}
			}
		}
		public string CardNumber {
			get {
				return cardNumber;
			}
			set {
				// Strings are compared by value, so reassigning equal text is ignored. However,
				// null and an empty string differ, so switching between them marks the entry
				// dirty.
				if( cardNumber != value ) {
					cardNumber = value;
					IsDirty = true;
				}
			}
		}
		public string CardHolderName {
			get {
				return cardHolderName;
			}
			set {
				if( cardHolderName != value ) {
					cardHolderName = value;
					IsDirty = true;
				}
			}
		}
		public string CardExpiration {
			get {
				return cardExpiration;
			}
			set {
				if( cardExpiration != value ) {
					cardExpiration = value;
					IsDirty = true;
				}
			}
		}

		public string CardApprovalCode {
			get {
				return cardApprovalCode;
			}
			set {
				if( cardApprovalCode != value ) {
					cardApprovalCode = value;
					IsDirty = true;
				}
			}
		}

		public string CheckBankNumber {
			get {
				return checkBankNumber;
			}
			set {
				if( checkBankNumber != value ) {
					checkBankNumber = value;
					IsDirty = true;
				}
			}
		}

		public string CheckAccountNumber {
			get {
				return checkAccountNumber;
			}
			set {
				if( checkAccountNumber != value ) {
					checkAccountNumber = value;
					IsDirty = true;
				}
			}
		}

		public string CheckNumber {
			get {
				return checkNumber;
			}
			set {
				if( checkNumber != value ) {
					checkNumber = value;
					IsDirty = true;
				}
			}
		}

		public string DriverLicenseNumber {
			get {
				return driverLicenseNumber;
			}
			set {
				if( driverLicenseNumber != value ) {
					driverLicenseNumber = value;
					IsDirty = true;
				}
			}
		}

		public string DriverLicenseState {
			get {
				return driverLicenseState;
			}
			set {
				if( driverLicenseState != value ) {
					driverLicenseState = value;
					IsDirty = true;
				}
			}
		}

		public DateTime DateCreated {
			get {
				return dateCreated;
			}
			set {
				if( dateCreated != value ) {
					dateCreated = value;
					IsDirty = true;
				}
			}
		}

		public DateTime LastUpdated {
			get {
				return lastUpdated;
			}
			set {
				if( lastUpdated != value ) {
					lastUpdated = value;
					IsDirty = true;
				}
			}
		}

		public byte[] DBRowVersion {
			get {
				return dBRowVersion;
			}
			set {
				// Compared by reference, so a new array holding the same row version bytes still
				// sets IsDirty.
				if( dBRowVersion != value ) {
					dBRowVersion = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Overrides only the getter. Clearing IsDirty on this entry leaves a dirty Tender
		/// reporting true here until the Tender's own flag is cleared.
		/// </summary>
		public override bool IsDirty {
			get {

				bool isDirty = base.IsDirty;

				isDirty |= tender != null && tender.IsDirty;

				return isDirty;
			}
		}

		#endregion
	}
}
