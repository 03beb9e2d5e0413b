/*
 * Holds one DatabaseUpdateLog record in memory: a table name and primary key, a delete flag, old
 * and new record data, dates and a row version. Each property setter marks the entity dirty only
 * when the value actually changes. Every constructor ends by clearing that flag, so a new or
 * filled-in instance starts out unchanged.
 */
using System;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Misc;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Misc
{
	public class DatabaseUpdateLog : BaseEntity
	{
		
		private int id = 0;
		private string tableName = string.Empty;
		private int primaryKey = 0;
		private System.DateTime dateUpdated = DateTime.Today;
		private bool isDeleteAction = false;
		private string oldRecordData = string.Empty;
		private string newRecordData = string.Empty;
		private System.DateTime dateCreated = DateTime.Today;
		private System.DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion = null;

	
		/// <summary>
		/// The field initializers are repeated here before SetDefaults runs, and the dirty flag is
		/// cleared after it, so defaults never count as changes.
		/// </summary>
		public DatabaseUpdateLog() :
			base()
		{
			id = 0;
			tableName = string.Empty;
			primaryKey = 0;
			dateUpdated = DateTime.Today;
			isDeleteAction = false;
			oldRecordData = string.Empty;
			newRecordData = string.Empty;
			dateCreated = DateTime.Today;
			lastUpdated = DateTime.MinValue;
			dBRowVersion = null;

			SetDefaults();

			base.IsDirty = false;
		}
		
		public DatabaseUpdateLog(int id) :
			this()
		{
			// Chaining to this() applies all defaults first; assigning the field directly, not
			// through ID, keeps the setter from marking the entity dirty.
			this.id = id;

			base.IsDirty = false;
		}

		public DatabaseUpdateLog(int id, string tableName, int primaryKey, System.DateTime dateUpdated, bool isDeleteAction, string oldRecordData, string newRecordData, System.DateTime dateCreated, System.DateTime lastUpdated, byte[] dBRowVersion) :
			this()
		{
			// Arguments are stored exactly as given, including nulls, with no validation.
			this.id = id;
			this.tableName = tableName;
			this.primaryKey = primaryKey;
			this.dateUpdated = dateUpdated;
			this.isDeleteAction = isDeleteAction;
			this.oldRecordData = oldRecordData;
			this.newRecordData = newRecordData;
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
				// Values compare with !=, so setting the current value again leaves the dirty flag
				// as it was.
				if (id != value)
				{
					id = value;
					base.IsDirty = true;
				}
			}
		}

		public string TableName
		{
			get { return tableName; }
			set
			{
				if (tableName != value)
				{
					tableName = value;
					base.IsDirty = true;
				}
			}
		}

		public int PrimaryKey
		{
			get { return primaryKey; }
			set
			{
				if (primaryKey != value)
				{
					primaryKey = value;
					base.IsDirty = true;
				}
			}
		}

		public System.DateTime DateUpdated
		{
			get { return dateUpdated; }
			set
			{
				if (dateUpdated != value)
				{
					dateUpdated = value;
					base.IsDirty = true;
				}
			}
		}

		public bool IsDeleteAction
		{
			get { return isDeleteAction; }
			set
			{
				if (isDeleteAction != value)
				{
					isDeleteAction = value;
					base.IsDirty = true;
				}
			}
		}

		public string OldRecordData
		{
			get { return oldRecordData; }
			set
			{
				if (oldRecordData != value)
				{
					oldRecordData = value;
					base.IsDirty = true;
				}
			}
		}

		public string NewRecordData
		{
			get { return newRecordData; }
			set
			{
				if (newRecordData != value)
				{
					newRecordData = value;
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
				// Arrays compare by reference here, so a new array holding the same bytes still
				// marks the entity dirty.
				if (dBRowVersion != value)
				{
					dBRowVersion = value;
					base.IsDirty = true;
				}
			}
		}

		#endregion

		/// <summary>
		/// Only the getter is overridden, returning the base flag unchanged; this entity holds no
		/// child objects whose state would add to it.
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
