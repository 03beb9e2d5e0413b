/*
 * Represents an item group in memory: active flag, code, description, timestamps and row version,
 * each behind a setter that marks the base dirty flag only on a real change, plus a list of
 * ItemGroupEntry objects. Every constructor runs the parameterless one first, which creates an
 * empty entry list, applies SetDefaults and clears the flag. The entry list is exposed directly
 * rather than tracked, so adding, removing or editing entries never changes this group's IsDirty.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using TORSATRA.SqlDriver;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;


namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo
{
	public partial class ItemGroup : BaseEntity
	{
		private int id;
		private bool isActive = true;
		private string code = string.Empty;
		private string description = string.Empty;
		private DateTime dateCreated = System.DateTime.Today;
		private DateTime lastUpdated = System.DateTime.MinValue;
		private byte[] dBRowVersion;
		private List<ItemGroupEntry> itemGroupEntries = new List<ItemGroupEntry>();

		public ItemGroup()
		{
			this.id = 0;
			this.isActive = true;
			this.code = string.Empty;
			this.description = string.Empty;
			this.dateCreated = System.DateTime.Today;
			this.lastUpdated = System.DateTime.MinValue;
			this.dBRowVersion = null;
			this.itemGroupEntries = new List<ItemGroupEntry>();
			
			this.SetDefaults();
			base.IsDirty = false;
		}

		public ItemGroup(int id)
			: this()
		{
			this.id = id;
			base.IsDirty = false;
		}

		/// <summary>
		/// The entry list is not a parameter; it stays empty until the caller fills it through
		/// ItemGroupEntries.
		/// </summary>
		public ItemGroup(int id, bool isActive, string code, string description,
				DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion)
			: this()
		{
			this.id = id;
			this.isActive = isActive;
			this.code = code;
			this.description = description;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			base.IsDirty = false;
		}

		public int ID
		{
			get { return this.id; }
			set
			{
				if (this.id != value)
				{
					this.id = value;
					base.IsDirty = true;
				}
			}
		}

		public bool IsActive
		{
			get { return this.isActive; }
			set
			{
				if (this.isActive != value)
				{
					this.isActive = value;
					base.IsDirty = true;
				}
			}
		}

		public string Code
		{
			get { return this.code; }
			set
			{
				if (this.code != value)
				{
					this.code = value;
					base.IsDirty = true;
				}
			}
		}

		public string Description
		{
			get { return this.description; }
			set
			{
				if (this.description != value)
				{
					this.description = value;
					base.IsDirty = true;
				}
			}
		}

		public DateTime DateCreated
		{
			get { return this.dateCreated; }
			set
			{
				if (this.dateCreated != value)
				{
					this.dateCreated = value;
					base.IsDirty = true;
				}
			}
		}

		public DateTime LastUpdated
		{
			get { return this.lastUpdated; }
			set
			{
				if (this.lastUpdated != value)
				{
					this.lastUpdated = value;
					base.IsDirty = true;
				}
			}
		}

		public byte[] DBRowVersion
		{
			get { return this.dBRowVersion; }
			set
			{
				if (this.dBRowVersion != value)
				{
					this.dBRowVersion = value;
					base.IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Returns the live list itself: callers mutate it in place, and with no setter it can't be
		/// swapped for another list or null.
		/// </summary>
		public List<ItemGroupEntry> ItemGroupEntries
		{
			get { return this.itemGroupEntries; }
		}

		
		/// <summary>
		/// Reports only the group's own fields; the entries' dirty state has to be read on each
		/// ItemGroupEntry.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				return base.IsDirty;
			}
		}
	}

}
