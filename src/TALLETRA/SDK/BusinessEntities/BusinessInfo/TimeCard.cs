/*
 * Holds one time card: who punched, at which workstation, the in and out times, a punch-out
 * reason, the hours and a row version. Every property setter raises the inherited dirty flag only
 * when the new value differs from the stored one. All three constructors write the fields directly
 * and then clear the flag, so a newly built card starts clean. IsDirty also reports a card as
 * changed when the AppUser it holds is itself dirty.
 */
using System;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ReportInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    public class TimeCard : BaseEntity
    {
		#region Fields

		private int id;
		private AppUser appUser;
		private string workstationName = string.Empty;
		private DateTime timeIn = DateTime.MinValue;
		private DateTime timeOut = DateTime.MinValue;
		private string punchOutReason = string.Empty;
		private double hours;
		/// <summary>
		/// Null until a value is supplied through the full constructor or the property.
		/// </summary>
		private byte[] dBRowVersion;
		
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor.  Sets default values.
		/// </summary>
		public TimeCard()
		{
            id = 0;
			appUser = new AppUser();
			workstationName = string.Empty;
			timeIn = DateTime.MinValue;
			timeOut = DateTime.MinValue;
			punchOutReason = string.Empty;
			hours = 0.0;
			dBRowVersion = null;
			// SetDefaults runs after the fields are assigned, and the flag is cleared afterwards,
			// so a fresh card reports clean whatever SetDefaults changed.
			SetDefaults();
			base.IsDirty = false;
        }

        /// <summary>
        /// Minimal constructor.  Use this when the ID field is known.
        /// </summary>
        /// <remarks>
        /// This method will set the default field values for each field not specified.
        /// </remarks>
        public TimeCard(int id) : this()
        {
            // Writing the field bypasses the ID setter, so the flag stays as this() left it; it is
            // cleared again regardless.
            this.id = id;
            base.IsDirty = false;
        }

        /// <summary>
        /// Complete constructor.  Requires all fields.
        /// </summary>
        public TimeCard(int id, AppUser appUser, string workstationName, DateTime timeIn, DateTime timeOut, string punchOutReason, double hours, byte[] dBRowVersion) : this()
        {
            // Fields are written directly rather than through the setters, so no setter fires. A
            // null appUser is accepted and then counts as clean in IsDirty.
            this.id = id;
			this.appUser = appUser;
			this.workstationName = workstationName;
			this.timeIn = timeIn;
			this.timeOut = timeOut;
			this.punchOutReason = punchOutReason;
			this.hours = hours;
			this.dBRowVersion = dBRowVersion;
			base.IsDirty = false;
        }

		#endregion

		#region Public Properties

		public int ID
		{
			get { return id; }
			set
			{
				// Assigning the current value leaves the dirty flag untouched; only a real change
				// sets it.
				if (id != value)
				{
					id = value;
					base.IsDirty = true;
				}
			}
		}

		public AppUser AppUser
		{
			get { return appUser; }
			set
			{
				if (appUser != value)
				{
					appUser = value;
					base.IsDirty = true;
				}
			}
		}

		public string WorkstationName
		{
			get { return workstationName; }
			set
			{
				// Strings compare by value here, so assigning an equal string does not dirty the
				// card.
				if (workstationName != value)
				{
					workstationName = value;
					base.IsDirty = true;
				}
			}
		}

		public DateTime TimeIn
		{
			get { return timeIn; }
			set
			{
				if (timeIn != value)
				{
					timeIn = value;
					base.IsDirty = true;
				}
			}
		}

		public DateTime TimeOut
		{
			get { return timeOut; }
			set
			{
				if (timeOut != value)
				{
					timeOut = value;
					base.IsDirty = true;
				}
			}
		}

		public string PunchOutReason
		{
			get { return punchOutReason; }
			set
			{
				if (punchOutReason != value)
				{
					punchOutReason = value;
					base.IsDirty = true;
				}
			}
		}

		public double Hours
		{
			get { return hours; }
			set
			{
				if (hours != value)
				{
					hours = value;
					base.IsDirty = true;
				}
			}
		}

		public byte[] DBRowVersion
		{
			get { return dBRowVersion; }
			set
			{
				// Arrays compare by reference, so assigning a new array with identical bytes still
				// marks the card dirty.
				if (dBRowVersion != value)
				{
					dBRowVersion = value;
					base.IsDirty = true;
				}
			}
		}

		public override bool IsDirty
		{
			get
			{
				// Combines the card's own flag with the held user's. For example, editing the
				// AppUser object in place without replacing it still makes the card report dirty.
				bool isDirty = base.IsDirty;
				isDirty |= (appUser != null && appUser.IsDirty);
				return isDirty;
			}
		}
		
		#endregion
    }
}
