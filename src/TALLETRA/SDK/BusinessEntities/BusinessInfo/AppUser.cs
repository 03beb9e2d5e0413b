/*
 * Holds one application user in memory with change tracking. Every property setter raises the
 * inherited IsDirty flag, but only when the new value differs from the old one. The constructors
 * clear that flag after filling the fields. The IsDirty getter also reports true when the nested
 * Provider or ContactInfo is dirty, so edits to those child objects count as changes to the user.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

using TORSATRA.TALLETRA.SDK.BusinessEntities;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

#pragma warning disable 109, 1591

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	public class AppUser : BaseEntity
	{
		// ***** INNER VARIABLES ***** //
		private int id;
		private bool isActive = true;
		private Provider provider;
		private string jobTitle = string.Empty;
		private string name = string.Empty;
		private ContactInfo contactInfo;
		private Image picture;
		private string notes = string.Empty;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion;
		private List<AppUserLogin> appUserLogins;
		
		// ***** CONSTRUCTORS ***** //
		public AppUser()
		{
			this.id = 0;
			this.isActive = true;
			this.provider = new Provider();
			this.jobTitle = string.Empty;
			this.name = string.Empty;
			this.contactInfo = new ContactInfo();
			this.picture = null;
			this.notes = string.Empty;
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
			this.dBRowVersion = null;
			this.appUserLogins = new List<AppUserLogin>();

			// SetDefaults runs after the fields are initialized. The flag is cleared after it, so
			// a new user starts clean even if SetDefaults went through setters.
			SetDefaults();

			IsDirty = false;
		}
		

		/// <summary>
		/// Chains to the parameterless constructor, then writes the field directly so no change is
		/// flagged. Task loading uses this form to build ID-only references.
		/// </summary>
		public AppUser(int id) : this()
		{
			this.id = id;

			IsDirty = false;
		}
		

		/// <summary>
		/// Fields are written directly rather than through the setters. appUserLogins keeps the
		/// empty list from the parameterless constructor.
		/// </summary>
		public AppUser(int id, bool isActive, Provider provider, string jobTitle, string name, ContactInfo contactInfo, Image picture, string notes, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this()
		{
			this.id = id;
			this.isActive = isActive;
			this.provider = provider;
			this.jobTitle = jobTitle;
			this.name = name;
			this.contactInfo = contactInfo;
			this.picture = picture;
			this.notes = notes;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			
			IsDirty = false;
		}

		// ***** PROPERTIES ***** //
		public int ID
		{
			get { return this.id;}
			set { if ((this.id != value)) { this.id = value; IsDirty = true; } }
		}

		public bool IsActive
		{
			get { return this.isActive;}
			set { if ((this.isActive != value)) { this.isActive = value; IsDirty = true; } }
		}

		public Provider Provider
		{
			get { return this.provider;}
			set { if ((this.provider != value)) { this.provider = value; IsDirty = true; } }
		}

		public string JobTitle
		{
			get { return this.jobTitle;}
			set { if ((this.jobTitle != value)) { this.jobTitle = value; IsDirty = true; } }
		}

		public string Name
		{
			get { return this.name;}
			set { if ((this.name != value)) { this.name = value; IsDirty = true; } }
		}

		public ContactInfo ContactInfo
		{
			get { return this.contactInfo;}
			set { if ((this.contactInfo != value)) { this.contactInfo = value; IsDirty = true; } }
		}

		public Image Picture
		{
			get { return this.picture;}
			// Image and byte[] compare by reference, so changing pixels or bytes inside the same
			// object does not mark the user dirty. Only assigning a different instance does.
			set { if ((this.picture != value)) { this.picture = value; IsDirty = true; } }
		}

		public string Notes
		{
			get { return this.notes;}
			set { if ((this.notes != value)) { this.notes = value; IsDirty = true; } }
		}

		public DateTime DateCreated
		{
			get { return this.dateCreated;}
			set { if ((this.dateCreated != value)) { this.dateCreated = value; IsDirty = true; } }
		}

		public DateTime LastUpdated
		{
			get { return this.lastUpdated;}
			set { if ((this.lastUpdated != value)) { this.lastUpdated = value; IsDirty = true; } }
		}

		public byte[] DBRowVersion
		{
			get { return this.dBRowVersion;}
			set { if ((this.dBRowVersion != value)) { this.dBRowVersion = value; IsDirty = true; } }
		}

		/// <summary>
		/// Read-only reference to the login list. Adding or removing logins never affects IsDirty,
		/// because the getter below does not look at this list.
		/// </summary>
		public List<AppUserLogin> AppUserLogins
		{
			get { return this.appUserLogins;}
		}

		/// <summary>
		/// Clearing IsDirty through the inherited setter resets only the user's own flag; while
		/// provider or contactInfo reports dirty, this getter still returns true. A null child
		/// counts as clean.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				bool childIsDirty = false;

				childIsDirty |= provider == null ? false : provider.IsDirty;
				childIsDirty |= contactInfo == null ? false : contactInfo.IsDirty;
				
				return base.IsDirty || childIsDirty;
			}
		}
	}
}

#pragma warning restore 109, 1591
