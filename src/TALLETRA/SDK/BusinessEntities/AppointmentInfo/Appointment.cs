/*
 * Holds one appointment's data in memory and tracks whether it has changed since it was loaded or
 * built. Each scalar setter writes its field and raises IsDirty only when the new value differs.
 * The constructors assign fields directly and then clear the flag, so a freshly built or loaded
 * object starts clean. Child rows live in four lists that are created once and exposed without
 * setters, and callers add or remove entries in place. The code lists, the price total and the
 * primary provider or resource are recomputed from those lists on every read, and the IsDirty
 * override also folds in the dirty flags of the referenced sub-entities.
 */
using System;
using System.Collections.Generic;

using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using System.Xml.Serialization;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using Resource = TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo.Resource;


namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
	#region Appointment class

	/// <summary>
	/// Appointment/entity class.
	/// </summary>
	public class Appointment : BaseEntity
	{
		#region Public enums

		public enum OwnerType
		{
			Provider,
			ProviderGroup,
			Resource,
			ResourceGroup
		}

		#endregion

		#region Private fields (Entity Properties)

		/// <summary>
		/// Zero means the appointment has no database row yet; the constructors start it at 0, and
		/// only the ID-taking constructors change it.
		/// </summary>
		private int                  id;
		private int                  appointmentSeriesID;
		private Customer             customer;
		private string               description = string.Empty;
		private Definition           appointmentStatus;
		private Definition           tentativeAppointmentStatusDetail;
		private Definition           scheduledAppointmentStatusDetail;
		private Definition           noShowAppointmentStatusDetail;
		private Definition           blockedAppointmentStatusDetail;
		private DateTime             appointmentTime = DateTime.Today;
		/// <summary>
		/// Length of the appointment in minutes; ElapsedTimeSpan converts to and from this value.
		/// </summary>
		private int                  elapsedTime = 0;
		private bool                 isAllDay = false;
		private bool                 isReminderSet = false;
		private int                  reminderMinutes = 0;
		/// <summary>
		/// DateTime.MinValue is the default for this field and for lastUpdated until a loaded value
		/// replaces it.
		/// </summary>
		private DateTime             dateTentative = DateTime.MinValue;
		private string               additionalInformation = string.Empty;
		private AppUser              appUser;
		private string               notes = string.Empty;
		private CustomInfo           customInfo;
		private DateTime             dateCreated = DateTime.Today;
		private DateTime             lastUpdated = DateTime.MinValue;
		/// <summary>
		/// Null until a loaded row version is supplied. The DBRowVersion setter compares array
		/// references, so assigning a different array with the same bytes still marks the object
		/// dirty.
		/// </summary>
		private byte[]               dBRowVersion = null;

		/// <summary>
		/// The parameterless constructor creates the four child lists, and every other constructor
		/// chains to it. So the lists are never null after construction, and their getters always
		/// hand out the same instances.
		/// </summary>
		private List<AppointmentItem>     appointmentItems;
		private List<AppointmentOwner>    appointmentOwners;
		private List<AppointmentAttendee> appointmentAttendees;
		private List<AppointmentReminder> appointmentReminders;

		#endregion

		#region Constructor logic

		/// <summary>
		/// Gives every reference field a fresh empty object rather than null, so callers reading
		/// Customer, AppUser or the status definitions of a new appointment always get an object.
		/// </summary>
		public Appointment()
		{
			id = 0;
			appointmentSeriesID = 0;
			customer = new Customer();
			description = string.Empty;
			appointmentStatus = new Definition();
			tentativeAppointmentStatusDetail = new Definition();
			scheduledAppointmentStatusDetail = new Definition();
			noShowAppointmentStatusDetail = new Definition();
			blockedAppointmentStatusDetail = new Definition();
			appointmentTime = DateTime.Today;
			elapsedTime = 0;
			isAllDay = false;
			isReminderSet = false;
			reminderMinutes = 0;
			dateTentative = DateTime.MinValue;
			additionalInformation = string.Empty;
			appUser = new AppUser();
			notes = string.Empty;
			customInfo = new CustomInfo();
			dateCreated = DateTime.Today;
			lastUpdated = DateTime.MinValue;
			dBRowVersion = null;

			appointmentItems = new List<AppointmentItem>();
			appointmentOwners = new List<AppointmentOwner>();
			appointmentAttendees = new List<AppointmentAttendee>();
			appointmentReminders = new List<AppointmentReminder>();

			// SetDefaults is called only after every field and list has been assigned. IsDirty is
			// cleared afterwards, so nothing it changes counts as an edit.
			SetDefaults();
			IsDirty = false;
		}
		
		/// <summary>
		/// Constructor used when reading by ID.
		/// </summary>
		public Appointment(int id) : this()
		{
			// Assigns the field rather than the ID property, bypassing the compare-and-flag
			// setter, and then clears the flag left by the chained constructor.
			this.id = id;
			IsDirty = false;
		}

		/// <summary>
		/// Constructor used when loading data.
		/// </summary>
		public Appointment(
			int id, 
			int appointmentSeriesID, 
			Customer customer, 
			string description, 
			Definition appointmentStatus, 
			Definition tentativeAppointmentStatusDetail, 
			Definition scheduledAppointmentStatusDetail, 
			Definition noShowAppointmentStatusDetail, 
			Definition blockedAppointmentStatusDetail, 
			DateTime appointmentTime, 
			int elapsedTime, 
			bool isAllDay, 
			bool isReminderSet, 
			int reminderMinutes, 
			DateTime dateTentative, 
			string additionalInformation, 
			AppUser appUser, 
			string notes, 
			CustomInfo customInfo, 
			DateTime dateCreated, 
			DateTime lastUpdated, 
			byte[] dBRowVersion) : this()
		{
			// Fields are assigned directly after the parameterless constructor has run, replacing
			// its empty objects with the supplied values. Null arguments are stored as given, and
			// the four child lists stay empty for the caller to fill.
			this.id = id;
			this.appointmentSeriesID = appointmentSeriesID;
			this.customer = customer;
			this.description = description;
			this.appointmentStatus = appointmentStatus;
			this.tentativeAppointmentStatusDetail = tentativeAppointmentStatusDetail;
			this.scheduledAppointmentStatusDetail = scheduledAppointmentStatusDetail;
			this.noShowAppointmentStatusDetail = noShowAppointmentStatusDetail;
			this.blockedAppointmentStatusDetail = blockedAppointmentStatusDetail;
			this.appointmentTime = appointmentTime;
			this.elapsedTime = elapsedTime;
			this.isAllDay = isAllDay;
			this.isReminderSet = isReminderSet;
			this.reminderMinutes = reminderMinutes;
			this.dateTentative = dateTentative;
			this.additionalInformation = additionalInformation;
			this.appUser = appUser;
			this.notes = notes;
			this.customInfo = customInfo;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;

			IsDirty = false;
		}
		#endregion

		#region Public properties
		public int ID
		{
			get { return id; }
			set
			{
				// Every scalar setter uses this compare-then-set pattern, so assigning the value
				// already held leaves IsDirty untouched; for example, setting ID to 0 on a new
				// appointment is not an edit.
				if (id != value)
				{
					id = value;
					IsDirty = true;
				}
			}
		}

		public int AppointmentSeriesID
		{
			get { return appointmentSeriesID; }
			set
			{
				if (appointmentSeriesID != value)
				{
					appointmentSeriesID = value;
					IsDirty = true;
				}
			}
		}

		public Customer Customer
		{
			get { return customer; }
			set
			{
				if (customer != value)
				{
					customer = value;
					IsDirty = true;
				}
			}
		}

		public string Description
		{
			get { return description; }
			set
			{
				// String comparison is by content, so reassigning an equal string does not mark
				// the appointment dirty.
				if (description != value)
				{
					description = value;
					IsDirty = true;
				}
			}
		}

		public Definition AppointmentStatus
		{
			get { return appointmentStatus; }
			set
			{
				if (appointmentStatus != value)
				{
					appointmentStatus = value;
					IsDirty = true;
				}
			}
		}

		public Definition TentativeAppointmentStatusDetail
		{
			get { return tentativeAppointmentStatusDetail; }
			set
			{
				if (tentativeAppointmentStatusDetail != value)
				{
					tentativeAppointmentStatusDetail = value;
					IsDirty = true;
				}
			}
		}

		public Definition ScheduledAppointmentStatusDetail
		{
			get { return scheduledAppointmentStatusDetail; }
			set
			{
				if (scheduledAppointmentStatusDetail != value)
				{
					scheduledAppointmentStatusDetail = value;
					IsDirty = true;
				}
			}
		}

		public Definition NoShowAppointmentStatusDetail
		{
			get { return noShowAppointmentStatusDetail; }
			set
			{
				if (noShowAppointmentStatusDetail != value)
				{
					noShowAppointmentStatusDetail = value;
					IsDirty = true;
				}
			}
		}

		public Definition BlockedAppointmentStatusDetail
		{
			get { return blockedAppointmentStatusDetail; }
			set
			{
				if (blockedAppointmentStatusDetail != value)
				{
					blockedAppointmentStatusDetail = value;
					IsDirty = true;
				}
			}
		}

		public DateTime AppointmentTime
		{
			get { return appointmentTime; }
			set
			{
				if (appointmentTime != value)
				{
					appointmentTime = value;
					IsDirty = true;
				}
			}
		}

		public int ElapsedTime
		{
			get { return elapsedTime; }
			set
			{
				if (elapsedTime != value)
				{
					elapsedTime = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Converts minutes to a TimeSpan and back. An ElapsedTime of 90 reads as 1:30:00, and
		/// assigning 2 hours 30.7 minutes stores 150 because the int cast drops the fraction.
		/// Setting goes through ElapsedTime, so dirty tracking still applies.
		/// </summary>
		public TimeSpan ElapsedTimeSpan
		{
			get { return new TimeSpan(0, ElapsedTime, 0); }
			set { ElapsedTime = (int)value.TotalMinutes; }
		}

		public bool IsAllDay
		{
			get { return isAllDay; }
			set
			{
				if (isAllDay != value)
				{
					isAllDay = value;
					IsDirty = true;
				}
			}
		}

		public bool IsReminderSet
		{
			get { return isReminderSet; }
			set
			{
				if (isReminderSet != value)
				{
					isReminderSet = value;
					IsDirty = true;
				}
			}
		}

		public int ReminderMinutes
		{
			get { return reminderMinutes; }
			set
			{
				if (reminderMinutes != value)
				{
					reminderMinutes = value;
					IsDirty = true;
				}
			}
		}

		public DateTime DateTentative
		{
			get { return dateTentative; }
			set
			{
				if (dateTentative != value)
				{
					dateTentative = value;
					IsDirty = true;
				}
			}
		}

		public string AdditionalInformation
		{
			get { return additionalInformation; }
			set
			{
				if (additionalInformation != value)
				{
					additionalInformation = value;
					IsDirty = true;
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
					IsDirty = true;
				}
			}
		}

		public string Notes
		{
			get { return notes; }
			set
			{
				if (notes != value)
				{
					notes = value;
					IsDirty = true;
				}
			}
		}

		public CustomInfo CustomInfo
		{
			get { return customInfo; }
			set
			{
				if (customInfo != value)
				{
					customInfo = value;
					IsDirty = true;
				}
			}
		}

		public DateTime DateCreated
		{
			get { return dateCreated; }
			set
			{
				if (dateCreated != value)
				{
					dateCreated = value;
					IsDirty = true;
				}
			}
		}

		public DateTime LastUpdated
		{
			get { return lastUpdated; }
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
			get { return dBRowVersion; }
			set
			{
				if (dBRowVersion != value)
				{
					dBRowVersion = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// No setter, so the list instance is fixed; the IsDirty override does not inspect this or
		/// the other child lists, so adding or removing entries does not change it.
		/// </summary>
		public List<AppointmentItem> AppointmentItems
		{
			get { return appointmentItems; }
		}

		public List<AppointmentOwner> AppointmentOwners
		{
			get { return appointmentOwners; }
		}

		public List<AppointmentAttendee> AppointmentAttendees
		{
			get { return appointmentAttendees; }
		}

		public List<AppointmentReminder> AppointmentReminders
		{
			get { return appointmentReminders; }
		}

		/// <summary>
		/// Builds at most one code per owner: the provider's code when its ID is non-zero,
		/// otherwise the provider group's code when that ID is non-zero; owners with neither add
		/// nothing. For owners [provider 5 "A"], [group 3 "G"], [resource only] the list is "A",
		/// "G" before Formatter.FormatList produces the result. Each owner's Provider and
		/// ProviderGroup must be non-null.
		/// </summary>
		public string ProviderCodes
		{
			get
			{
				List<string> list = new List<string>();

				foreach (AppointmentOwner appointmentOwner in appointmentOwners)
				{
					if (appointmentOwner.Provider.ID != 0)
					{
						list.Add(appointmentOwner.Provider.Code);
					}
					else if (appointmentOwner.ProviderGroup.ID != 0)
					{
						list.Add(appointmentOwner.ProviderGroup.Code);
					}
				}

				return Formatter.FormatList(list);
			}
		}

		/// <summary>
		/// Same rule as ProviderCodes applied to Resource and then ResourceGroup, so an owner
		/// holding both contributes only the resource code.
		/// </summary>
		public string ResourceCodes
		{
			get
			{
				List<string> list = new List<string>();

				foreach (AppointmentOwner appointmentOwner in appointmentOwners)
				{
					if (appointmentOwner.Resource.ID != 0)
					{
						list.Add(appointmentOwner.Resource.Code);
					}
					else if (appointmentOwner.ResourceGroup.ID != 0)
					{
						list.Add(appointmentOwner.ResourceGroup.Code);
					}
				}

				return Formatter.FormatList(list);
			}
		}

		/// <summary>
		/// Takes every item in list order, including items marked for deletion, which
		/// TotalItemPrice skips; each item's Item must be non-null.
		/// </summary>
		public string ItemCodes
		{
			get
			{
				List<string> list = new List<string>();

				foreach (AppointmentItem appointmentItem in appointmentItems)
				{
					list.Add(appointmentItem.Item.Code);
				}

				return Formatter.FormatList(list);
			}
		}

		/// <summary>
		/// Sums TotalPrice over items not marked for deletion, and an empty list gives 0. Items
		/// priced 10.00, 5.50 (marked for deletion) and 2.25 give 12.25.
		/// </summary>
		public decimal TotalItemPrice
		{
			get
			{
				decimal result = 0;

				foreach (AppointmentItem appointmentItem in appointmentItems)
				{
					if (!appointmentItem.MarkedForDeletion)
					{
						result += appointmentItem.TotalPrice;
					}
				}

				return result;
			}
		}

		#endregion

		#region Find methods

		/// <summary>
		/// Linear scan that returns the first child with the given ID, or null when none matches.
		/// The other Find methods work the same way, so with duplicate IDs only the first is found,
		/// and passing 0 matches the first child whose ID is 0.
		/// </summary>
		public AppointmentOwner FindAppointmentOwner(int appointmentOwnerID)
		{
			foreach (AppointmentOwner appointmentOwner in appointmentOwners)
			{
				if (appointmentOwner.ID == appointmentOwnerID)
				{
					return appointmentOwner;
				}
			}

			return null;
		}

		public AppointmentReminder FindAppointmentReminder(int appointmentReminderID)
		{
			foreach (AppointmentReminder appointmentReminder in appointmentReminders)
			{
				if (appointmentReminder.ID == appointmentReminderID)
				{
					return appointmentReminder;
				}
			}

			return null;
		}

		public AppointmentAttendee FindAppointmentAttendee(int appointmentAttendeeID)
		{
			foreach (AppointmentAttendee appointmentAttendee in appointmentAttendees)
			{
				if (appointmentAttendee.ID == appointmentAttendeeID)
				{
					return appointmentAttendee;
				}
			}

			return null;
		}

		public AppointmentItem FindAppointmentItem(int appointmentItemID)
		{
			foreach (AppointmentItem appointmentItem in appointmentItems)
			{
				if (appointmentItem.ID == appointmentItemID)
				{
					return appointmentItem;
				}
			}

			return null;
		}

		/// <summary>
		/// Looks only at Provider, ignoring ProviderGroup. Returns a new empty Provider instead of
		/// null when no owner has a non-zero provider ID.
		/// </summary>
		private Provider FindFirstProvider()
		{
			foreach (AppointmentOwner appointmentOwner in appointmentOwners)
			{
				if (appointmentOwner.Provider.ID != 0)
				{
					return appointmentOwner.Provider;
				}
			}

			return new Provider();
		}

		private Resource FindFirstResource()
		{
			foreach (AppointmentOwner appointmentOwner in appointmentOwners)
			{
				if (appointmentOwner.Resource.ID != 0)
				{
					return appointmentOwner.Resource;
				}
			}

			return new Resource();
		}

		/// <summary>
		/// Recomputed on every read, so when no provider is set each read returns a different empty
		/// Provider instance.
		/// </summary>
		public Provider PrimaryProvider
		{
			get { return FindFirstProvider(); }
		}

		public Resource PrimaryResource
		{
			get { return FindFirstResource(); }
		}
		#endregion

		#region Public overrides

		/// <summary>
		/// Combines the base flag with the dirty flags of the eight referenced sub-entities,
		/// skipping any that are null. Only the getter is overridden, so the IsDirty = false
		/// assignments in this class go to the inherited setter. A dirty Customer therefore keeps
		/// this getter true even after the appointment's own flag is cleared.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				bool result = base.IsDirty;

				result |= (customer != null && customer.IsDirty);
				result |= (appointmentStatus != null && appointmentStatus.IsDirty);
				result |= (tentativeAppointmentStatusDetail != null && tentativeAppointmentStatusDetail.IsDirty);
				result |= (scheduledAppointmentStatusDetail != null && scheduledAppointmentStatusDetail.IsDirty);
				result |= (noShowAppointmentStatusDetail != null && noShowAppointmentStatusDetail.IsDirty);
				result |= (blockedAppointmentStatusDetail != null && blockedAppointmentStatusDetail.IsDirty);
				result |= (appUser != null && appUser.IsDirty);
				result |= (customInfo != null && customInfo.IsDirty);

				return result;
			}
		}

		#endregion
	}
	#endregion
}
