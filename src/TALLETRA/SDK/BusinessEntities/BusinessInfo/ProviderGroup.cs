/*
 * Holds one provider group's fields with change tracking: each setter assigns and marks the entity
 * dirty only when the new value differs from the old one. Every constructor sets defaults, calls
 * SetDefaults and then clears IsDirty, so new and loaded objects both start clean. The entries
 * list is exposed by reference but has no part in the dirty flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	public class ProviderGroup : BaseEntity
	{
		#region Constructors/Destructors
		public ProviderGroup()
		{
			this.id = 0;
			this.code = String.Empty;
			this.name = String.Empty;
			this.isActive = true;
			this.icon = null;
			this.notes = String.Empty;
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
			this.dBRowVersion = null;
			this.providerGroupEntries = new List<ProviderGroupEntry>();

			// SetDefaults runs after the field defaults, and IsDirty is cleared after it, so
			// nothing it changes counts as an edit.
			this.SetDefaults();
			this.IsDirty = false;
		}

		/// <summary>
		/// Chains to the default constructor, then writes the field directly, bypassing the setter,
		/// so the object stays clean.
		/// </summary>
		public ProviderGroup(int id) :
			this()
		{
			this.id = id;
			this.IsDirty = false;
		}

		/// <summary>
		/// Arguments are stored as given, with no null checks, and the dirty flag is cleared at the
		/// end.
		/// </summary>
		public ProviderGroup(int id, String code, String name, bool isActive, Image icon, String notes, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) :
			this()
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
			this.IsDirty = false;
		}
		#endregion

		#region Public Properties
		public int ID
		{
			get
			{
				return this.id;
			}
			set
			{
				if (this.id != value)
				{
					this.id = value;
					this.IsDirty = true;
				}
			}
		}
		public String Code
		{
			get
			{
				return this.code;
			}
			set
			{
				if (this.code != value)
				{
					this.code = value;
					this.IsDirty = true;
				}
			}
		}
		public String Name
		{
			get
			{
				return this.name;
			}
			set
			{
				if (this.name != value)
				{
					this.name = value;
					this.IsDirty = true;
				}
			}
		}
		public bool IsActive
		{
			get
			{
				return this.isActive;
			}
			set
			{
				if (this.isActive != value)
				{
					this.isActive = value;
					this.IsDirty = true;
				}
			}
		}
		public Image Icon
		{
			get
			{
				return this.icon;
			}
			set
			{
				// Image is compared by reference, so assigning a different but identical-looking
				// image still marks the entity dirty.
				if (this.icon != value)
				{
					this.icon = value;
					this.IsDirty = true;
				}
			}
		}
		public String Notes
		{
			get
			{
				return this.notes;
			}
			set
			{
				// String comparison is by value, so assigning "abc" over an existing "abc" leaves
				// IsDirty unchanged.
				if (this.notes != value)
				{
					this.notes = value;
					this.IsDirty = true;
				}
			}
		}
		public DateTime DateCreated
		{
			get
			{
				return this.dateCreated;
			}
			set
			{
				if (this.dateCreated != value)
				{
					this.dateCreated = value;
					this.IsDirty = true;
				}
			}
		}
		public DateTime LastUpdated
		{
			get
			{
				return this.lastUpdated;
			}
			set
			{
				if (this.lastUpdated != value)
				{
					this.lastUpdated = value;
					this.IsDirty = true;
				}
			}
		}
		public byte[] DBRowVersion
		{
			get
			{
				return this.dBRowVersion;
			}
			set
			{
				// Arrays compare by reference: a new array with the same bytes as the old one
				// still counts as a change.
				if (this.dBRowVersion != value)
				{
					this.dBRowVersion = value;
					this.IsDirty = true;
				}
			}
		}

		/// <summary>
		/// No setter, so the list instance is fixed for the object's lifetime; callers add and
		/// remove entries in place.
		/// </summary>
		public List<ProviderGroupEntry> ProviderGroupEntries
		{
			get
			{
				return this.providerGroupEntries;
			}
		}
		#endregion

		#region IsDirty Property
		/// <summary>
		/// Read only property indicating that an object or any of its child object 
		/// has been updated since it was read.
		/// </summary>
		public override bool IsDirty
		{
			// Returns only the base flag, so adding, removing or editing entries in
			// ProviderGroupEntries does not make this object dirty.
			get
			{
				return base.IsDirty;
			}
		}
		#endregion

		#region Private Fields
		private int id;
		private string code = String.Empty;
		private string name = String.Empty;
		private bool isActive = true;
		private Image icon;
		private string notes = String.Empty;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion;
		private List<ProviderGroupEntry> providerGroupEntries;
		#endregion
	}
}
