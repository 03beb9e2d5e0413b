/*
 * Holds a resource's fields and tracks unsaved changes. Every setter sets IsDirty only when the
 * new value differs from the stored one. The IsDirty getter also reports changes inside the nested
 * resource type and custom info. Both constructors end by clearing the base flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	/// <summary>
	/// Resource Entity class definition: a bookable resource with its type, custom details, icon
	/// and work schedules.
	/// </summary>
	public class Resource : BaseEntity
	{
		#region Private Instance Variables
		private int					id;
		private string				code = string.Empty;
		private string				name = string.Empty;
		private bool				isActive = true;
		private Definition			resourceType;
		private Image				icon;
		private string				notes = string.Empty;
		private CustomInfo			customInfo;
		private DateTime			dateCreated = DateTime.Today;
		private DateTime			lastUpdated = DateTime.MinValue;
		private byte[]				dBRowVersion;
		private List<WorkSchedule>	workSchedules;
		#endregion

		#region Constructors
		public Resource()
		{
			this.id = 0;
			this.code = string.Empty;
			this.name = string.Empty;
			this.isActive = true;
			this.resourceType = new Definition();
			this.icon = null;
			this.notes = string.Empty;
			this.customInfo = new CustomInfo();
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
			this.dBRowVersion = null;
			this.workSchedules = new List<WorkSchedule>();
			// SetDefaults runs before the base flag is cleared, so whatever it assigns is not left
			// marked as a change.
			SetDefaults();
			IsDirty = false;
		}

		/// <summary>
		/// Builds an id-only placeholder, as used when an owner or group entry refers to its
		/// resource, and leaves it clean.
		/// </summary>
		public Resource(int id) : this()
		{
			this.id = id;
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

		public Definition ResourceType
		{
			get { return resourceType; }
			// Compared by reference: assigning a different Definition with the same contents still
			// marks the resource dirty, and reassigning the same instance does not.
			set { if (!ReferenceEquals(resourceType, value)) { resourceType = value; IsDirty = true; } }
		}

		public Image Icon
		{
			get { return icon; }
			set { if (!ReferenceEquals(icon, value)) { icon = value; IsDirty = true; } }
		}

		public string Notes
		{
			get { return notes; }
			set { if (notes != value) { notes = value; IsDirty = true; } }
		}

		public CustomInfo CustomInfo
		{
			get { return customInfo; }
			set { if (!ReferenceEquals(customInfo, value)) { customInfo = value; IsDirty = true; } }
		}

		public DateTime DateCreated
		{
			get { return dateCreated; }
			set { if (dateCreated != value) { dateCreated = value; IsDirty = true; } }
		}

		public DateTime LastUpdated
		{
			get { return lastUpdated; }
			set { if (lastUpdated != value) { lastUpdated = value; IsDirty = true; } }
		}

		public byte[] DBRowVersion
		{
			get { return dBRowVersion; }
			// != on arrays compares references, so a new array holding the same bytes marks the
			// resource dirty.
			set { if (dBRowVersion != value) { dBRowVersion = value; IsDirty = true; } }
		}

		/// <summary>
		/// No setter: the list made in the constructor stays the one returned, and callers change
		/// it in place.
		/// </summary>
		public List<WorkSchedule> WorkSchedules { get { return workSchedules; } }
		#endregion

		#region Public Properties - IsDirty
		/// <summary>
		/// Also dirty when the resource type or custom info has unsaved changes; edits inside
		/// WorkSchedules are not counted here.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				// The base flag comes first, then each nested object counts only when it is not
				// null. Example: base clean, resourceType dirty and customInfo null gives true.
				bool isDirty = base.IsDirty;
				isDirty |= resourceType != null && resourceType.IsDirty;
				isDirty |= customInfo != null && customInfo.IsDirty;
				return isDirty;
			}
		}
		#endregion
	}
}
