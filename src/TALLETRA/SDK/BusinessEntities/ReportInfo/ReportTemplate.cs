/*
 * Holds a report template's settings and file contents with change tracking. Each property setter
 * stores a new value and raises IsDirty only when it differs from the current one. Constructors
 * finish by clearing IsDirty, so both blank and loaded objects start unchanged. IsDirty also turns
 * true when the nested TemplateType definition reports its own change.
 */
using System;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ReportInfo {
	/// <summary>
	/// Class for ReportTemplate business object.
	/// </summary>
	public class ReportTemplate : BaseEntity {

		#region Fields

		private int id;
		private string name = string.Empty;
		private string description = string.Empty;
		private Definition templateType;
		private bool isActive = true;
		private bool isDefault = false;
		/// <summary>
		/// Both file arrays start null, and their setters compare them by reference. Assigning a
		/// different array with identical bytes marks the template dirty, while editing the current
		/// array's bytes in place does not.
		/// </summary>
		private byte[] fileData = null;
		private byte[] defaultFileData = null;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion;

		#endregion

		#region Constructors

		/// <summary>
		/// Field values are set again here and then SetDefaults runs. IsDirty is cleared last, so
		/// whatever SetDefaults assigns does not count as a change.
		/// </summary>
		public ReportTemplate() {
			id = 0;
			name = string.Empty;
			description = string.Empty;
			templateType = new Definition();
			isActive = true;
			isDefault = false;
			fileData = null;
			defaultFileData = null;
			dateCreated = DateTime.Today;
			lastUpdated = DateTime.MinValue;
			dBRowVersion = null;

			SetDefaults();
			IsDirty = false;
		}


		/// <summary>
		/// Builds a shell that carries only an ID, as InvoicePersistence does when it reads an
		/// invoice's ReportTemplateID.
		/// </summary>
		public ReportTemplate( int id ) : this() {
			this.id = id;
			IsDirty = false;
		}


		/// <summary>
		/// templateType is stored as given and may be null; the IsDirty override checks for null
		/// before asking it.
		/// </summary>
		public ReportTemplate( int id, string name, string description, Definition templateType, bool isActive, bool isDefault,
						byte[] fileData, byte[] defaultFileData, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion ) : this() {
			this.id = id;
			this.name = name;
			this.description = description;
			this.templateType = templateType;
			this.isActive = isActive;
			this.isDefault = isDefault;
			this.fileData = fileData;
			this.defaultFileData = defaultFileData;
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

		public string Name {
			get {
				return name;
			}
			set {
				if( name != value ) {
					name = value;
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

		public Definition TemplateType {
			get {
				return templateType;
			}
			set {
				if(	templateType != value ) {
					templateType = value;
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

		public bool IsDefault {
			get {
				return isDefault;
			}
			set {
				if( isDefault != value ) {
					isDefault = value;
					IsDirty = true;
				}
			}
		}

		public byte[] FileData {
			get {
				return fileData;
			}
			set {
				if( fileData != value ) {
					fileData = value;
					IsDirty = true;
				}
			}
		}

		public byte[] DefaultFileData {
			get {
				return defaultFileData;
			}
			set {
				if( defaultFileData != value ) {
					defaultFileData = value;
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

		/// <summary>
		/// Only the getter is overridden; the setter comes from the base class. Setting IsDirty to
		/// false does not clear TemplateType's own flag, so the template keeps reporting true while
		/// that definition is dirty.
		/// </summary>
		public override bool IsDirty {
			get {

				bool isDirty = base.IsDirty;

				isDirty |= templateType != null && templateType.IsDirty;

				return isDirty;
			}
		}

		#endregion
	}
}
