/*
 * Keeps one synchronization log's header data plus an in-memory list of SynchronizationLogEntry
 * items, and answers queries over that list. These queries find an entry by local or remote key,
 * the latest update times, the highest remote row timestamp, and how many entries are flagged for
 * synchronization. Setters mark the entity dirty only on a changed value, and IsDirty also reports
 * a dirty ExternalSourceType. The entry list is created in the constructor and exposed by
 * reference, so callers fill and edit it directly, and its entries do not affect IsDirty.
 */
using System;
using System.Data.SqlTypes;
using System.Collections.Generic;
using TORSATRA.SqlDriver;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Misc;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Misc
{
	public class SynchronizationLog : BaseEntity
	{
		
		private int id = 0;
		private string description = string.Empty;
		private string cPUIdHash = string.Empty;
		private int autoSynchMinutes = 0;
		private Definition externalSourceType = null;
		private string externalOptions = string.Empty;
		private System.DateTime lastSynchronized = DateTime.MinValue;
		private string remoteName = string.Empty;
		private System.DateTime remoteCreationDate = DateTime.MinValue;
		private System.DateTime dateCreated = DateTime.Today;
		private System.DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion = null;

		/// <summary>
		/// Never replaced after construction; only a getter exposes it, so callers change its
		/// contents, not the list itself.
		/// </summary>
		private List<SynchronizationLogEntry> synchronizationLogEntries = null;

	
		public SynchronizationLog() :
			base()
		{
			id = 0;
			description = string.Empty;
			cPUIdHash = string.Empty;
			autoSynchMinutes = 0;
			// Replaces the null initializer with an empty Definition, so ExternalSourceType is
			// usable at once; the full constructor may still set it to null, which IsDirty allows
			// for.
			externalSourceType = new Definition();
			externalOptions = string.Empty;
			lastSynchronized = DateTime.MinValue;
			remoteName = string.Empty;
			remoteCreationDate = DateTime.MinValue;
			dateCreated = DateTime.Today;
			lastUpdated = DateTime.MinValue;
			dBRowVersion = null;

			// Created here so every constructor path, including the two that chain to this(), has
			// a list to search.
			synchronizationLogEntries = new List<SynchronizationLogEntry>();

			SetDefaults();

			base.IsDirty = false;
		}
		
		public SynchronizationLog(int id) :
			this()
		{
			this.id = id;

			base.IsDirty = false;
		}

		public SynchronizationLog(int id, string description, string cPUIdHash, int autoSynchMinutes, Definition externalSourceType, string externalOptions, System.DateTime lastSynchronized, string remoteName, System.DateTime remoteCreationDate, System.DateTime dateCreated, System.DateTime lastUpdated, byte[] dBRowVersion) :
			this()
		{
			this.id = id;
			this.description = description;
			this.cPUIdHash = cPUIdHash;
			this.autoSynchMinutes = autoSynchMinutes;
			// Stored by reference, so later edits to the passed Definition show up through
			// IsDirty.
			this.externalSourceType = externalSourceType;
			this.externalOptions = externalOptions;
			this.lastSynchronized = lastSynchronized;
			this.remoteName = remoteName;
			this.remoteCreationDate = remoteCreationDate;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;

			base.IsDirty = false;
		}

		#region Auto-properties

		public int ID
		{
			get { return id; }
			set
			{
				if (id != value)
				{
					id = value;
					base.IsDirty = true;
				}
			}
		}

		public string Description
		{
			get { return description; }
			set
			{
				if (description != value)
				{
					description = value;
					base.IsDirty = true;
				}
			}
		}

		public string CPUIdHash
		{
			get { return cPUIdHash; }
			set
			{
				if (cPUIdHash != value)
				{
					cPUIdHash = value;
					base.IsDirty = true;
				}
			}
		}

		public int AutoSynchMinutes
		{
			get { return autoSynchMinutes; }
			set
			{
				if (autoSynchMinutes != value)
				{
					autoSynchMinutes = value;
					base.IsDirty = true;
				}
			}
		}

		public Definition ExternalSourceType
		{
			get { return externalSourceType; }
			set
			{
				if (externalSourceType != value)
				{
					externalSourceType = value;
					base.IsDirty = true;
				}
			}
		}

		public string ExternalOptions
		{
			get { return externalOptions; }
			set
			{
				if (externalOptions != value)
				{
					externalOptions = value;
					base.IsDirty = true;
				}
			}
		}

		public System.DateTime LastSynchronized
		{
			get { return lastSynchronized; }
			set
			{
				if (lastSynchronized != value)
				{
					lastSynchronized = value;
					base.IsDirty = true;
				}
			}
		}

		public string RemoteName
		{
			get { return remoteName; }
			set
			{
				if (remoteName != value)
				{
					remoteName = value;
					base.IsDirty = true;
				}
			}
		}

		public System.DateTime RemoteCreationDate
		{
			get { return remoteCreationDate; }
			set
			{
				if (remoteCreationDate != value)
				{
					remoteCreationDate = value;
					base.IsDirty = true;
				}
			}
		}

		public System.DateTime DateCreated
		{
			get { return dateCreated; }
			set
			{
				if (dateCreated != value)
				{
					dateCreated = value;
					base.IsDirty = true;
				}
			}
		}

		public System.DateTime LastUpdated
		{
			get { return lastUpdated; }
			set
			{
				if (lastUpdated != value)
				{
					lastUpdated = value;
					base.IsDirty = true;
				}
			}
		}

		public byte[] DBRowVersion
		{
			get { return dBRowVersion; }
			set
			{
				if (dBRowVersion != value)
				{
					dBRowVersion = value;
					base.IsDirty = true;
				}
			}
		}

		public List<SynchronizationLogEntry> SynchronizationLogEntries
		{
			get { return synchronizationLogEntries; }
		}

		#endregion

		public override bool IsDirty
		{
			get
			{
				bool isDirty = base.IsDirty;

				// A change inside the referenced definition makes this log dirty too, while
				// changes to entries in SynchronizationLogEntries do not.
				isDirty |= (externalSourceType != null && externalSourceType.IsDirty);

				return isDirty;
			}
		}

        public SynchronizationLogEntry FindEntryFromLocalKey(int synchronizationEntityTypeDefinitionID, int localKey)
        {
            // A linear scan that returns the first entry whose type and local key both match; it
            // returns null if none does, including on an empty list.
            foreach (SynchronizationLogEntry logEntry in synchronizationLogEntries)
            {
                if (logEntry.SynchronizationEntityType.ID == synchronizationEntityTypeDefinitionID && logEntry.LocalKey == localKey)
                {
                    return logEntry;
                }
            }

            return null;
        }

        public SynchronizationLogEntry FindEntryFromRemoteKey(int synchronizationEntityTypeDefinitionID, int remoteKey, string remoteGuid)
        {
            foreach (SynchronizationLogEntry logEntry in synchronizationLogEntries)
            {
                // All three values must match; RemoteGuid uses string equality, so a null guid
                // matches only a null guid.
                if (logEntry.SynchronizationEntityType.ID == synchronizationEntityTypeDefinitionID && logEntry.RemoteKey == remoteKey && logEntry.RemoteGuid == remoteGuid)
                {
                    return logEntry;
                }
            }

            return null;
        }

		// NOTE: Caller must consider Times could come from Different Servers and that clocks might be out of sync
		public System.DateTime FindMaxLastUpdated()
		{
			// Starts from Sql.MinDate, which is returned unchanged when the list is empty or no
			// entry is later; the strict > keeps the first of equal maxima.
			System.DateTime maxLastUpdated = (DateTime)Sql.MinDate;
			foreach (SynchronizationLogEntry logEntry in synchronizationLogEntries)
			{
				if (logEntry.LastUpdated > maxLastUpdated)
				{
					maxLastUpdated = logEntry.LastUpdated;
				}
			}

			return maxLastUpdated;
		}

		// NOTE: Caller must consider Times could come from Different Servers and that clocks might be out of sync
		public System.DateTime FindMaxLastUpdated(int synchronizationEntityTypeDefinitionID)
		{
			System.DateTime maxLastUpdated = (DateTime)Sql.MinDate;
			foreach (SynchronizationLogEntry logEntry in synchronizationLogEntries)
			{
				// The same scan as the overload above, restricted to entries of one
				// synchronization entity type.
				if (logEntry.SynchronizationEntityType.ID == synchronizationEntityTypeDefinitionID && logEntry.LastUpdated > maxLastUpdated)
				{
					maxLastUpdated = logEntry.LastUpdated;
				}
			}

			return maxLastUpdated;
		}

		public System.DateTime FindMaxLocalLastUpdated()
		{
			// Works on raw tick counts, and the result is rebuilt with new DateTime(ticks), so its
			// Kind is Unspecified whatever the entries held.
			long maxLastUpdated = ((DateTime)Sql.MinDate).Ticks;
			foreach (SynchronizationLogEntry logEntry in synchronizationLogEntries)
			{
				if (logEntry.LocalLastUpdatedTicks > maxLastUpdated)
				{
					maxLastUpdated = logEntry.LocalLastUpdatedTicks;
				}
			}
			return new System.DateTime(maxLastUpdated);
		}

		public System.DateTime FindMaxRemoteLastUpdated()
		{
			// The same scan as FindMaxLocalLastUpdated, but over the remote tick counts.
			long maxLastUpdated = ((DateTime)Sql.MinDate).Ticks;
			foreach (SynchronizationLogEntry logEntry in synchronizationLogEntries)
			{
				if (logEntry.RemoteLastUpdatedTicks > maxLastUpdated)
				{
					maxLastUpdated = logEntry.RemoteLastUpdatedTicks;
				}
			}
			return new System.DateTime(maxLastUpdated);
		}

        public static int CompareTo(byte[] dBTimeStampA, byte[] dBTimeStampB)
        {
			// A null argument is compared as eight zero bytes; the result follows SqlBinary
			// ordering: negative when A sorts first, zero when the two are equal, positive when A
			// sorts after.
			byte[] dBTimeStampAEmpty = { 0, 0, 0, 0, 0, 0, 0, 0 };
			SqlBinary dbTimeStampA = new SqlBinary(dBTimeStampAEmpty);
			byte[] dBTimeStampBEmpty = { 0, 0, 0, 0, 0, 0, 0, 0 };
			SqlBinary dbTimeStampB = new SqlBinary(dBTimeStampBEmpty);
            if (dBTimeStampA != null)
            {
                dbTimeStampA = new SqlBinary(dBTimeStampA);
            }
            if (dBTimeStampB != null)
            {
                dbTimeStampB = new SqlBinary(dBTimeStampB);
            }
            return dbTimeStampA.CompareTo(dbTimeStampB);                
        }

        public byte[] FindMaxRemoteDBTimeStamp()
        {
			// The start value for the scan; this fresh array is returned when the list is empty or
			// no entry compares greater.
			byte[] dBTimeStampEmpty = { 0, 0, 0, 0, 0, 0, 0, 0 };
			byte[] maxRemoteDBTimeStamp = dBTimeStampEmpty;
            foreach (SynchronizationLogEntry logEntry in synchronizationLogEntries)
            {
                // An entry with a null RemoteDBTimestamp compares as zeros, so it never replaces
                // the start value or a larger one.
                if (SynchronizationLog.CompareTo(logEntry.RemoteDBTimestamp,maxRemoteDBTimeStamp) > 0)
                {
                    // The entry's own array is returned, not a copy, so changing the result
                    // changes that entry.
                    maxRemoteDBTimeStamp = logEntry.RemoteDBTimestamp;
                }
            }

            return maxRemoteDBTimeStamp;

        }


		/// <summary>
		/// Sets the same flag on every entry in the list.
		/// </summary>
		public void SetToBeSynchronized(bool value)
		{
			foreach (SynchronizationLogEntry logEntry in synchronizationLogEntries)
			{
				logEntry.ToBeSynchronized = value;
			}
		}

		/// <summary>
		/// Recounted on every read by scanning the whole list; an empty list gives 0.
		/// </summary>
		public int ToBeSynchronizedCount
		{
			get
			{
				int count = 0;
				foreach (SynchronizationLogEntry logEntry in synchronizationLogEntries)
				{
					if (logEntry.ToBeSynchronized)
					{
						count++;
					}
				}
				return count;
			}
		}
	}
}
