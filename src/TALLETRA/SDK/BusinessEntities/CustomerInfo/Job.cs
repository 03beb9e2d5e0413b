/*
 * Holds one job record's fields in memory with change tracking: each property setter compares the
 * incoming value with the stored one and raises the base dirty flag only on a real change. All
 * three constructors run the parameterless one first, which fills defaults, calls SetDefaults and
 * then clears the flag, so a newly built or newly loaded job starts clean. IsDirty also reports
 * true when the customer, status definition or custom info object the job references is itself
 * dirty, so one check covers the job and the objects it holds.
 */
using System;
using System.Data.SqlClient;
using TORSATRA.SqlDriver;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using Definition = TORSATRA.TALLETRA.SDK.BusinessEntities.Base.Definition;
using CustomInfo = TORSATRA.TALLETRA.SDK.BusinessEntities.Base.CustomInfo;


namespace TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo
{
	public partial class Job : BaseEntity
	{
		private int id;
		private string code = string.Empty;
		private string description = string.Empty;
		private Customer customer;
		private Definition jobStatus;
		private CustomInfo customInfo;
		private string notes = string.Empty;
		private DateTime dateCreated = System.DateTime.Today;
		private DateTime lastUpdated = System.DateTime.MinValue;
		private byte[] dBRowVersion;

		/// <summary>
		/// The dirty flag is cleared only after SetDefaults, so whatever defaults it assigns don't
		/// count as edits; the other two constructors rely on this running before their own
		/// assignments.
		/// </summary>
		public Job()
		{
			this.id = 0;
			this.code = string.Empty;
			this.description = string.Empty;
			this.customer = new Customer();
			this.jobStatus = new Definition();
			this.customInfo = new CustomInfo();
			this.notes = string.Empty;
			this.dateCreated = System.DateTime.Today;
			this.lastUpdated = System.DateTime.MinValue;
			this.dBRowVersion = null;
			
			this.SetDefaults();
			base.IsDirty = false;
		}

		public Job(int id)
			: this()
		{
			this.id = id;
			base.IsDirty = false;
		}

		/// <summary>
		/// Because this() runs first, SetDefaults has already run before these arguments overwrite
		/// the fields, so passed values win over defaults; nothing is checked, so a null customer,
		/// status or custom info is stored as given.
		/// </summary>
		public Job(int id, string code, string description, Customer customer, Definition jobStatus,
				CustomInfo customInfo, string notes, DateTime dateCreated, DateTime lastUpdated,
				byte[] dBRowVersion)
			: this()
		{
			this.id = id;
			this.code = code;
			this.description = description;
			this.customer = customer;
			this.jobStatus = jobStatus;
			this.customInfo = customInfo;
			this.notes = notes;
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

		public Customer Customer
		{
			get { return this.customer; }
			set
			{
				if (this.customer != value)
				{
					this.customer = value;
					base.IsDirty = true;
				}
			}
		}

		public Definition JobStatus
		{
			get { return this.jobStatus; }
			set
			{
				if (this.jobStatus != value)
				{
					this.jobStatus = value;
					base.IsDirty = true;
				}
			}
		}

		public CustomInfo CustomInfo
		{
			get { return this.customInfo; }
			set
			{
				if (this.customInfo != value)
				{
					this.customInfo = value;
					base.IsDirty = true;
				}
			}
		}

		public string Notes
		{
			get { return this.notes; }
			set
			{
				if (this.notes != value)
				{
					this.notes = value;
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

		/// <summary>
		/// Arrays are compared by reference here, so assigning a new array with the same bytes
		/// still marks the job dirty.
		/// </summary>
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
		/// Null children are skipped rather than dereferenced; for example, a clean job whose
		/// CustomInfo was edited in place reports true, while a job whose customer was set to null
		/// consults only its own flag and the other two children.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				bool isDirty = base.IsDirty;
				isDirty |= (this.customer != null && this.customer.IsDirty);
				isDirty |= (this.jobStatus != null && this.jobStatus.IsDirty);
				isDirty |= (this.customInfo != null && this.customInfo.IsDirty);

				return isDirty;
			}
		}
	}

}
