/*
 * Holds one provider group entry in memory: its own ID, its position, the owning group's ID, the
 * Provider it refers to, creation and update times and a row-version byte array. Each public
 * setter writes only when the value differs and then raises the inherited IsDirty flag. Each
 * constructor ends by clearing that flag, so a newly built or loaded entry starts clean. The
 * IsDirty getter also reports the entry as dirty whenever its Provider is, so a change made only
 * inside the Provider still counts as a change to the entry.
 */
#region Using Statements
using System;
using System.Windows.Forms;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
#endregion

// Disable warnings about missing XML code comments.
#pragma warning disable 1591

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	public class ProviderGroupEntry : BaseEntity
	{
		#region Private Fields
		
		private int id;
		private int ordinalValue;
		private int providerGroupID;
		private Provider provider;
		/// <summary>
		/// Null until it is set through the full constructor or the DBRowVersion setter.
		/// </summary>
		private byte[] dBRowVersion;
		
		private System.DateTime dateCreated = System.DateTime.Today;
		private System.DateTime lastUpdated = System.DateTime.MinValue;
		
		#endregion
		
		#region Construction
		//No parameter construction
		public ProviderGroupEntry()
		{
			id = 0;
			ordinalValue = 0;
			providerGroupID = 0;
			// Starts as an empty Provider object, not null. The IsDirty getter still handles a
			// null Provider if a caller assigns one later.
			provider = new Provider();
			dateCreated = System.DateTime.Today;
			lastUpdated = System.DateTime.MinValue;
			dBRowVersion = null;
			
			// IsDirty is cleared only after SetDefaults, so anything it assigns does not count as
			// an unsaved change.
			SetDefaults();

			// Clear IsDirty
			this.IsDirty = false;
		}
		
		#region Primary Key Construction
		/// <summary>
		/// Constructor for items accessed through unique identifiers.
		/// </summary>
		/// <param name="id"></param>
		public ProviderGroupEntry
		(
			int id
		) : this()
		{
			// Writes the field directly, bypassing the ID setter, after this() has already reset
			// every other field.
			this.id = id;
			
			// Clear IsDirty
			this.IsDirty = false;
		}
		#endregion
		
		#region Primary and Alternate Key Construction
		/// <summary>
		/// Constructor for items accessed through both a primary and alternate key.  Do not use in creating new items.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="ordinalValue"></param>
		/// <param name="providerGroupID"></param>
		/// <param name="provider"></param>
		/// <param name="dateCreated"></param>
		/// <param name="lastUpdated"></param>
		/// <param name="dBRowVersion"></param>
		public ProviderGroupEntry
		(
			int id,
			int ordinalValue,
			int providerGroupID,
			Provider provider,
			DateTime dateCreated,
			DateTime lastUpdated,
			byte[] dBRowVersion
		) : this()
		{
			// Each value goes straight to its field after this() has run, replacing the defaults
			// it set, including the empty Provider it created.
			this.id = id;
			this.ordinalValue = ordinalValue;
			this.providerGroupID = providerGroupID;
			this.provider = provider;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			
			// Clear IsDirty
			this.IsDirty = false;
		}
		#endregion
		#endregion
		
		#region Public Properties
		
		public int ID
		{
			get 
			{
				return id;
			}
			set 
			{
				if (id != value)
				{
					id = value;
					
					IsDirty = true;
				}
			}
		}
		
		public int OrdinalValue
		{
			get 
			{
				return ordinalValue;
			}
			set 
			{
				if (ordinalValue != value)
				{
					ordinalValue = value;
					
					IsDirty = true;
				}
			}
		}
		
		public int ProviderGroupID
		{
			get 
			{
				return providerGroupID;
			}
			set 
			{
				if (providerGroupID != value)
				{
					providerGroupID = value;
					
					IsDirty = true;
				}
			}
		}
		
		public Provider Provider
		{
			get 
			{
				return provider;
			}
			set 
			{
				if (provider != value)
				{
					provider = value;
					
					IsDirty = true;
				}
			}
		}
		
		public System.DateTime DateCreated
		{
			get 
			{
				return dateCreated;
			}
			set 
			{
				if (dateCreated != value)
				{
					dateCreated = value;
					
					IsDirty = true;
				}
			}
		}
		
		public System.DateTime LastUpdated
		{
			get 
			{
				return lastUpdated;
			}
			set 
			{
				if (lastUpdated != value)
				{
					lastUpdated = value;
					
					IsDirty = true;
				}
			}
		}
		
		public byte[] DBRowVersion
		{
			get 
			{
				return dBRowVersion;
			}
			set 
			{
				// The != on a byte array compares references, so assigning a different array with
				// the same bytes still marks the entry dirty.
				if (dBRowVersion != value)
				{
					dBRowVersion = value;
					
					IsDirty = true;
				}
			}
		}
		#endregion

		#region BaseEntity Implementation

		/// <summary>
		/// Only the getter is overridden. Assignments to IsDirty, such as those in the constructors
		/// and setters, go to the base property.
		/// </summary>
		public override bool IsDirty
		{
			get 
			{
				bool dirty = base.IsDirty;
				// A null Provider counts as clean. For example, a false base flag with a dirty
				// Provider gives true, so clearing the base flag cannot hide a pending Provider
				// change.
				dirty |= (this.provider != null) && this.provider.IsDirty;
				
				return dirty;
			}
		}
		#endregion
	}
}
