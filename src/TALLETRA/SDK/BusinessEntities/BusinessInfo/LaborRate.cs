/*
 * Holds one labor rate in memory: a code, a description, a decimal hourly rate, notes and audit
 * dates. Change tracking is inherited from BaseEntity. Each setter raises IsDirty only when the
 * value actually changes, and the constructors clear it after filling the fields.
 */
using System;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;


#pragma warning disable 109, 1591

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	public class LaborRate : BaseEntity
	{
		// ***** INNER VARIABLES ***** //
		private int id;
		private string code = string.Empty;
		private bool isActive = true;
		private string description = string.Empty;
		private decimal hourlyRate;
		private string notes = string.Empty;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
		private byte[] dBRowVersion;
		
		// ***** CONSTRUCTORS ***** //
		public LaborRate()
		{
			this.id = 0;
			this.code = string.Empty;
			this.isActive = true;
			this.description = string.Empty;
			this.hourlyRate = 0M;
			this.notes = string.Empty;
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
			this.dBRowVersion = null;

			// SetDefaults runs after the fields are initialized. The flag is cleared after it, so
			// a new rate starts clean.
			SetDefaults();

			IsDirty = false;
		}
		

		/// <summary>
		/// ID-only constructor; the field is written directly, so the rate is not flagged as
		/// changed.
		/// </summary>
		public LaborRate(int id) : this()
		{
			this.id = id;

			IsDirty = false;
		}
		

		/// <summary>
		/// Fills every field directly after the parameterless constructor has run SetDefaults, so
		/// these arguments replace anything SetDefaults assigned.
		/// </summary>
		public LaborRate(int id, string code, bool isActive, string description, decimal hourlyRate, string notes, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this()
		{
			this.id = id;
			this.code = code;
			this.isActive = isActive;
			this.description = description;
			this.hourlyRate = hourlyRate;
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

		public string Code
		{
			get { return this.code;}
			set { if ((this.code != value)) { this.code = value; IsDirty = true; } }
		}

		public bool IsActive
		{
			get { return this.isActive;}
			set { if ((this.isActive != value)) { this.isActive = value; IsDirty = true; } }
		}

		public string Description
		{
			get { return this.description;}
			set { if ((this.description != value)) { this.description = value; IsDirty = true; } }
		}

		public decimal HourlyRate
		{
			get { return this.hourlyRate;}
			// decimal compares by value, so setting 12.50M over 12.5M counts as no change and
			// leaves IsDirty as it was.
			set { if ((this.hourlyRate != value)) { this.hourlyRate = value; IsDirty = true; } }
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
			// Compares array references, so replacing the array with a new one holding equal bytes
			// still marks the rate dirty.
			set { if ((this.dBRowVersion != value)) { this.dBRowVersion = value; IsDirty = true; } }
		}

		/// <summary>
		/// The rate has no child entities, so its dirtiness is just the inherited flag.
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

#pragma warning restore 109, 1591
