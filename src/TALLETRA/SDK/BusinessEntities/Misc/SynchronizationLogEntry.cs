/*
 * Business entity for one synchronization log entry. It pairs a local record (key, description,
 * last-updated ticks, timestamp bytes) with a remote one (key, guid, description, ticks, timestamp
 * bytes) under an entity-type definition and an action definition. Setters mark the entity dirty
 * only on a real change, constructors write fields directly and end clean, and IsDirty also turns
 * true when either definition is dirty. Computed members interpret the stored values: zero keys
 * mark new records, a remote key of -1 marks exclusion, tick counts convert to and from DateTime,
 * and the definitions' short descriptions map to enum values through Definition.
 */
using System;

using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Misc
{
	public class SynchronizationLogEntry : BaseEntity
	{
		private int id = 0;
		private int synchronizationLogID = 0;
		private Definition synchronizationEntityType = null;
		private Definition synchronizationAction = null;
		private int localKey = 0;
		private string localDescription = string.Empty;
		/// <summary>
		/// Stored as DateTime ticks; LocalLastUpdated converts to and from DateTime.
		/// </summary>
		private long localLastUpdatedTicks = 0;
		/// <summary>
		/// Byte-array setters compare references, so a new array with the same bytes still marks
		/// the entity dirty.
		/// </summary>
		private byte[] localDBTimestamp = null;
		private int remoteKey = 0;
		private string remoteGuid = string.Empty;
		private string remoteDescription = string.Empty;
		private long remoteLastUpdatedTicks = 0;
		private byte[] remoteDBTimestamp = null;
		private System.DateTime dateCreated = DateTime.Today;
		private System.DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion = null;
		/// <summary>
		/// A plain public field that no constructor sets, so it starts false, and changing it never
		/// affects IsDirty.
		/// </summary>
		public bool ToBeSynchronized;

		public SynchronizationLogEntry() : base()
		{
			this.id = 0;
			this.synchronizationLogID = 0;
			this.synchronizationEntityType = new Definition();
			this.synchronizationAction = new Definition();
			this.localKey = 0;
			this.localDescription = string.Empty;
			this.localLastUpdatedTicks = 0;
			this.localDBTimestamp = null;
			this.remoteKey = 0;
			this.remoteGuid = string.Empty;
			this.remoteDescription = string.Empty;
			this.remoteLastUpdatedTicks = 0;
			this.remoteDBTimestamp = null;
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
			this.dBRowVersion = null;
			// Clearing IsDirty after SetDefaults resets only the base flag; a dirty definition
			// still makes IsDirty true.
			SetDefaults();
		    IsDirty = false;
		}
		
		public SynchronizationLogEntry(Int32 id) : this()
		{
			// Writing the field directly keeps the entity clean.
			this.id = id;
		    IsDirty = false;
		}
		
		public SynchronizationLogEntry(Int32 id, Int32 synchronizationLogID, Definition synchronizationEntityType, Definition synchronizationAction, Int32 localKey, string localDescription, Int64 localLastUpdatedTicks, byte[] localDBTimestamp, Int32 remoteKey, string remoteGuid, string remoteDescription, Int64 remoteLastUpdatedTicks, byte[] remoteDBTimestamp, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this()
		{
			// Every argument, null included, replaces the defaults that this() built;
			// ToBeSynchronized is left false.
			this.id = id;
			this.synchronizationLogID = synchronizationLogID;
			this.synchronizationEntityType = synchronizationEntityType;
			this.synchronizationAction = synchronizationAction;
			this.localKey = localKey;
			this.localDescription = localDescription;
			this.localLastUpdatedTicks = localLastUpdatedTicks;
			this.localDBTimestamp = localDBTimestamp;
			this.remoteKey = remoteKey;
			this.remoteGuid = remoteGuid;
			this.remoteDescription = remoteDescription;
			this.remoteLastUpdatedTicks = remoteLastUpdatedTicks;
			this.remoteDBTimestamp = remoteDBTimestamp;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
		    IsDirty = false;
		}

		public Int32 ID
		{
			get { return this.id; }
			set 
			{
				if (this.id != value)
				{
					this.id = value;
					IsDirty = true;
				}
			}
		}

		public Int32 SynchronizationLogID
		{
			get { return this.synchronizationLogID; }
			set 
			{
				if (this.synchronizationLogID != value)
				{
					this.synchronizationLogID = value;
					IsDirty = true;
				}
			}
		}

		public Definition SynchronizationEntityType
		{
			get { return this.synchronizationEntityType; }
			set 
			{
				if (this.synchronizationEntityType != value)
				{
					this.synchronizationEntityType = value;
					IsDirty = true;
				}
			}
		}

		public Definition SynchronizationAction
		{
			get { return this.synchronizationAction; }
			set
			{
				if (this.synchronizationAction != value)
				{
					this.synchronizationAction = value;
					IsDirty = true;
				}
			}
		}

		public Int32 LocalKey
		{
			get { return this.localKey; }
			set 
			{
				if (this.localKey != value)
				{
					this.localKey = value;
					IsDirty = true;
				}
			}
		}

		public string LocalDescription
		{
			get { return this.localDescription; }
			set 
			{
				if (this.localDescription != value)
				{
					this.localDescription = value;
					IsDirty = true;
				}
			}
		}

		public Int64 LocalLastUpdatedTicks
		{
			get { return this.localLastUpdatedTicks; }
			set 
			{
				if (this.localLastUpdatedTicks != value)
				{
					this.localLastUpdatedTicks = value;
					IsDirty = true;
				}
			}
		}

		public byte[] LocalDBTimestamp
		{
			get { return this.localDBTimestamp; }
			set 
			{
				if (this.localDBTimestamp != value)
				{
					this.localDBTimestamp = value;
					IsDirty = true;
				}
			}
		}

		public Int32 RemoteKey
		{
			get { return this.remoteKey; }
			set 
			{
				if (this.remoteKey != value)
				{
					this.remoteKey = value;
					IsDirty = true;
				}
			}
		}

		public string RemoteGuid
		{
			get { return this.remoteGuid; }
			set 
			{
				if (this.remoteGuid != value)
				{
					this.remoteGuid = value;
					IsDirty = true;
				}
			}
		}

		public string RemoteDescription
		{
			get { return this.remoteDescription; }
			set 
			{
				if (this.remoteDescription != value)
				{
					this.remoteDescription = value;
					IsDirty = true;
				}
			}
		}

		public Int64 RemoteLastUpdatedTicks
		{
			get { return this.remoteLastUpdatedTicks; }
			set 
			{
				if (this.remoteLastUpdatedTicks != value)
				{
					this.remoteLastUpdatedTicks = value;
					IsDirty = true;
				}
			}
		}

		public byte[] RemoteDBTimestamp
		{
			get { return this.remoteDBTimestamp; }
			set 
			{
				if (this.remoteDBTimestamp != value)
				{
					this.remoteDBTimestamp = value;
					IsDirty = true;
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
					IsDirty = true;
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
					IsDirty = true;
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
					IsDirty = true;
				}
			}
		}

		public override bool IsDirty
		{
			get
			{
				// A definition set to null counts as clean.
				bool isDirty = base.IsDirty;
				isDirty |= ((this.synchronizationEntityType != null) && this.synchronizationEntityType.IsDirty);
				isDirty |= ((this.synchronizationAction != null) && this.synchronizationAction.IsDirty);
				return isDirty;
			}
		}
		
		public Definition.SynchronizationEntityType EntityType
		{
			// Maps the definition's ShortDescription to the enum. If SynchronizationEntityType was
			// set to null, this throws NullReferenceException.
			get { return Definition.ShortDescriptionToSynchronizationEntityType(this.SynchronizationEntityType.ShortDescription); }
		}

		public Definition.SynchronizationAction Action
		{
			// Same mapping for the action definition, with the same null behaviour.
			get { return Definition.ShortDescriptionToSynchronizationAction(this.SynchronizationAction.ShortDescription); }
		}

		public bool IsLocalNew
		{
			// Only the local key decides: key 0 means new, whatever the local description or
			// timestamps hold.
			get { return (this.localKey == 0); }
		}

		public bool IsRemoteNew
		{
			// Both conditions must hold: key 0 with guid "abc" is not new. A null guid is not new
			// either, because null differs from string.Empty.
			get { return (this.remoteKey == 0 && this.remoteGuid == string.Empty); }
		}

		public bool IsRemoteExcluded
		{
			// An excluded entry has key -1, so IsRemoteNew is false for it.
			get { return (this.remoteKey == -1); }
		}

		public void ExcludeRemote()
		{
			// Goes through the RemoteKey setter, so the entity turns dirty unless the key was
			// already -1.
			this.RemoteKey = -1;
		}

		public DateTime LocalLastUpdated
		{
			// Ticks 0 gives DateTime.MinValue; a tick count outside DateTime's range makes the
			// constructor throw ArgumentOutOfRangeException.
			get { return new DateTime(this.localLastUpdatedTicks); }
			// Only Ticks is kept, so DateTimeKind is lost and a UTC value reads back as
			// Unspecified. The ticks setter marks the entity dirty on change.
			set { this.LocalLastUpdatedTicks = value.Ticks; }
		}

		public DateTime RemoteLastUpdated
		{
			get { return new DateTime(this.remoteLastUpdatedTicks); }
			// Same conversion and loss of Kind for the remote side.
			set { this.RemoteLastUpdatedTicks = value.Ticks; }
		}
	}
}
