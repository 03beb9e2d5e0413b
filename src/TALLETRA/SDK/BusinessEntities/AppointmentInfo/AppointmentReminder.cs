/*
 * Holds one appointment reminder record and tracks whether it has changed since it was built. It
 * stores an ID, an appointment ID, a Provider, a minute count, the audit dates and the row-version
 * bytes. Each setter writes its field and raises the base IsDirty flag only when the new value
 * differs. The IsDirty getter also reports dirty when the held Provider is itself dirty. The
 * constructors chain to the parameterless one and clear the flag at the end.
 */
using System;
using System.Data.SqlTypes;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Exceptions;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
	public class AppointmentReminder : BaseEntity
	{
		int									id;
		int									appointmentID;
		Provider							provider;
		int									reminderMinutes;
		
		DateTime						dateCreated = DateTime.Today;
		DateTime						lastUpdated = DateTime.MinValue;
		byte[]							dBRowVersion;

		/// <summary>
		/// Gives the provider a fresh Provider instead of null, then runs SetDefaults, and only
		/// then clears IsDirty, so anything marked during construction leaves the object clean.
		/// </summary>
		public AppointmentReminder()
		{
			id										= 0;
			appointmentID							= 0;
			provider								= new Provider();
			reminderMinutes							= 0;
			dateCreated								= DateTime.Today;
			lastUpdated								= DateTime.MinValue;
			dBRowVersion							= null;
			
			SetDefaults();

			IsDirty									= false;
		}

		public AppointmentReminder(int id) : this()
		{
			this.id									= id;

			IsDirty									= false;
		}

		/// <summary>
		/// Writes the fields directly, not through the setters, so no flag is raised. A null
		/// provider is stored as given, and a provider that is already dirty still makes this
		/// reminder report dirty after the reset below.
		/// </summary>
		public AppointmentReminder(int id, int appointmentID, Provider provider, int reminderMinutes, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this()
		{
			this.id									= id;
			this.appointmentID						= appointmentID;
			this.provider							= provider;
			this.reminderMinutes					= reminderMinutes;

			this.dateCreated						= dateCreated;
			this.lastUpdated						= lastUpdated;
			this.dBRowVersion						= dBRowVersion;

			IsDirty									= false;
		}

		public int ID
		{
			get
			{
				return id;
			}
			set
			{
				if(id != value)
				{
					id								= value;

					IsDirty							= true;
				}
			}
		}

		public int AppointmentID
		{
			get
			{
				return appointmentID;
			}
			set
			{
				if(appointmentID != value)
				{
					appointmentID					= value;

					IsDirty							= true;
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
				// The comparison is by reference, so assigning a different Provider object with
				// identical contents still marks the reminder dirty.
				if(!ReferenceEquals(provider, value))
				{
					provider						= value;

					IsDirty							= true;
				}
			}
		}

		public int ReminderMinutes
		{
			get
			{
				return reminderMinutes;
			}
			set
			{
				if(reminderMinutes != value)
				{
					reminderMinutes					= value;

					IsDirty							= true;
				}
			}
		}

		public DateTime DateCreated
		{
			get
			{
				return dateCreated;
			}
			set
			{
				if(dateCreated != value)
				{
					dateCreated						= value;

					IsDirty							= true;
				}
			}
		}

		public DateTime LastUpdated
		{
			get
			{
				return lastUpdated;
			}
			set
			{
				if(lastUpdated != value)
				{
					lastUpdated						= value;

					IsDirty							= true;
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
				// For byte arrays, != compares references, not contents, so a new array holding
				// the same bytes counts as a change.
				if(dBRowVersion != value)
				{
					dBRowVersion					= value;

					IsDirty							= true;
				}
			}
		}

		public override bool IsDirty
		{
			get
			{
				bool dirty = base.IsDirty;

				// The null check means a reminder with no provider reports only its own flag.
				// Clearing IsDirty resets only the base flag, not the provider's.
				dirty |= (provider != null && provider.IsDirty);

				return dirty;
			}
		}
	}
}
