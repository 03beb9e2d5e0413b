/*
 * Holds a sales tax record with the same compare-then-flag setters as the other entities, plus a
 * list of SalesTaxEntry items. Unlike ReportTemplate, its IsDirty adds nothing to the base value.
 */
using System;
using System.Collections.Generic;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo {
	/// <summary>
	/// Class for SalesTax business object.
	/// </summary>
	public class SalesTax : BaseEntity {

		#region Fields

		private int id;
		private string code = string.Empty;
		private string description = string.Empty;
		private bool isActive = true;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion;

		/// <summary>
		/// Created empty in the default constructor and exposed without a setter. Adding or
		/// removing entries changes no flag, and IsDirty does not inspect the entries.
		/// </summary>
		private List<SalesTaxEntry> salesTaxEntries;


		#endregion

		#region Constructors

		public SalesTax() {
			id = 0;
			code = string.Empty;
			description = string.Empty;
			isActive = true;
			dateCreated = DateTime.Today;
			lastUpdated = DateTime.MinValue;
			dBRowVersion = null;
			salesTaxEntries = new List<SalesTaxEntry>();

			SetDefaults();
			IsDirty = false;
		}


		public SalesTax( int id ) : this() {
			this.id = id;
			IsDirty = false;
		}


		/// <summary>
		/// Chains to the default constructor, so the entry list still starts empty; this
		/// constructor has no parameter for entries.
		/// </summary>
		public SalesTax( int id,	string code,	string description,	bool isActive,	DateTime dateCreated,	DateTime lastUpdated,	byte[] dBRowVersion ) : this() {
			this.id = id;
			this.code = code;
			this.description = description;
			this.isActive = isActive;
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

		public string Code {
			get {
				return code;
			}
			set {
				if( code != value ) {
					code = value;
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

		public bool IsActive {
			get {
				return isActive;
			}
			set {
				if( isActive != value ) {
					isActive = value;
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
				if( dBRowVersion != value ) {
					dBRowVersion = value;
					IsDirty = true;
				}
			}
		}

		public List<SalesTaxEntry> SalesTaxEntries {
			get {
				return salesTaxEntries;
			}
		}

		/// <summary>
		/// Returns the base flag alone, so a SalesTax counts as changed only through its own
		/// setters or a direct IsDirty assignment.
		/// </summary>
		public override bool IsDirty {
			get {

				return base.IsDirty;
			}
		}

		#endregion
	}
}
