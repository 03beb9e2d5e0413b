/*
 * Holds one ResourceGroup record in memory and tracks whether it has changed since it was built or
 * loaded. Each property setter compares the new value with the stored one and, only on a real
 * change, stores it and raises the dirty flag inherited from BaseEntity. Constructors fill every
 * field directly, call SetDefaults and then clear the flag, so a newly built object starts clean.
 * The list of entries is created once in the parameterless constructor and exposed without a
 * setter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	/// <summary>
	/// ResourceGroup Entity class definition.
	/// </summary>
	
	public class ResourceGroup : BaseEntity
	{
		#region Private Instance Variables
		private int					id;
		private string				code = string.Empty;
		private string				name = string.Empty;
		private bool				isActive = true;
		private Image				icon;
		private string				notes = string.Empty;
		private DateTime			dateCreated = DateTime.Today;
		private DateTime			lastUpdated = DateTime.MinValue;
		private byte[]				dBRowVersion;
		private List<ResourceGroupEntry> resourceGroupEntries;
		#endregion

		#region Constructors
		public ResourceGroup() 
		{
			this.id = 0;
			this.code = string.Empty;
			this.name = string.Empty;
			this.isActive = true;
			this.icon = null;
			this.notes = string.Empty;
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
			this.dBRowVersion = null;
			this.resourceGroupEntries = new List<ResourceGroupEntry>();
			// IsDirty is cleared after SetDefaults, so the object starts clean whatever
			// SetDefaults changes.
			SetDefaults();
			IsDirty = false;
		}

		/// <summary>
		/// Chains to the parameterless constructor, then writes the field directly rather than
		/// through the ID setter.
		/// </summary>
		public ResourceGroup(int id) : this()
		{
			this.id = id;
			IsDirty = false;
		}

		/// <summary>
		/// Assigns fields directly, so no change tracking fires; resourceGroupEntries keeps the
		/// empty list made by the chained constructor.
		/// </summary>
		public ResourceGroup(int id, string code, string name, bool isActive, System.Drawing.Image icon, string notes, 
			DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this()
		{
			this.id = id;
			this.code = code;
			this.name = name;
			this.isActive = isActive;
			this.icon = icon;
			this.notes = notes;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			IsDirty = false;
		}

		#endregion

		#region Public Properties
		public int ID
		{
			get { return id; }
			set { if (id != value) { id = value; IsDirty = true; } }
		}

		public string Code
		{
			get { return code; }
			// Strings compare by value, so setting the same text again leaves the flag untouched.
			set { if (code != value) { code = value; IsDirty = true; } }
		}

		public string Name
		{
			get { return name; }
			set { if (name != value) { name = value; IsDirty = true; } }
		}

		public bool IsActive
		{
			get { return isActive; }
			set { if (isActive != value) { isActive = value; IsDirty = true; } }
		}

		public System.Drawing.Image Icon
		{
			get { return icon; }
			// Image compares by reference, so assigning a different object with the same picture
			// still marks the group dirty.
			set { if (icon != value) { icon = value; IsDirty = true; } }
		}

		public string Notes
		{
			get { return notes; }
			set { if (notes != value) { notes = value; IsDirty = true; } }
		}

		public DateTime DateCreated
		{
			get { return dateCreated; }
			set { if (dateCreated != value) { dateCreated = value;  IsDirty = true; } }
		}

		public DateTime LastUpdated
		{
			get { return lastUpdated; }
			set { if (lastUpdated != value) { lastUpdated = value;  IsDirty = true; } }
		}
		public byte[] DBRowVersion
		{
			get { return dBRowVersion; }
			// Arrays compare by reference, so assigning an equal copy of the row version bytes
			// still marks the group dirty.
			set { if (dBRowVersion != value) { dBRowVersion = value; IsDirty = true; } }
		}
		/// <summary>
		/// The list itself is mutable: adding or removing entries goes through no setter and does
		/// not raise the dirty flag.
		/// </summary>
		public List<ResourceGroupEntry> ResourceGroupEntries { get { return resourceGroupEntries; }}
		#endregion

		#region Public Properties - IsDirty
		/// <summary>
		/// Returns only the base flag; the entries in ResourceGroupEntries are not consulted.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				return base.IsDirty;
			}
		}
		#endregion
	}
}
