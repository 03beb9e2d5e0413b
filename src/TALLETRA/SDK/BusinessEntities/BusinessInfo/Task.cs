/*
 * Holds one task record in memory and tracks whether it has unsaved changes. Setters mark the task
 * dirty only when a value actually changes. Value types are compared by equality and nested
 * objects by reference. The IsDirty override adds the flags of the task type, the status, the
 * customer and both users. Constructors write fields directly and clear the flag at the end, so a
 * new or loaded task starts clean.
 */
using System;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
public class Task : BaseEntity
{
	#region Fields

	private int id;
	private Definition taskType;
	private Definition taskStatus;
	private Customer customer;
	private AppUser appUser;
	private AppUser completedAppUser;
	private byte[] dBRowVersion;
	private string description = string.Empty;
	private string notes = string.Empty;
	private DateTime dateDue = DateTime.MinValue;
	private bool isActive = true;
	private DateTime dateCompleted = DateTime.MinValue;
	private DateTime dateCreated = DateTime.Today;
	private DateTime lastUpdated = DateTime.MinValue;

	#endregion

	#region Constructors

	public Task()
	{
		id = 0;
		taskType = new Definition();
		taskStatus = new Definition();
		customer = new Customer();
		// Both users start as empty instances rather than null. The full constructor may still
		// store null here, which the IsDirty override tolerates.
		appUser = new AppUser();
		description = string.Empty;
		notes = string.Empty;
		dateDue = DateTime.MinValue;
		isActive = true;
		dateCompleted = DateTime.MinValue;
		completedAppUser = new AppUser();
		dateCreated = DateTime.Today;
		lastUpdated = DateTime.MinValue;
		dBRowVersion = null;

		// The flag is cleared after SetDefaults so that any values it assigns are not reported as
		// edits.
		SetDefaults();
		IsDirty = false;
	}

	/// <summary>
	/// Sets the field directly after this(), so an ID-only task is clean and otherwise holds the
	/// defaults.
	/// </summary>
	public Task(int id) : this()
	{
		this.id = id;
		IsDirty = false;
	}

	/// <summary>
	/// Replaces each default from this() with the given value. Objects are stored as passed, so a
	/// child that is already dirty makes IsDirty true even though the task's own flag is cleared
	/// below.
	/// </summary>
	public Task(int id, Definition taskType, Definition taskStatus, Customer customer, AppUser appUser, string description, string notes, DateTime dateDue, bool isActive, DateTime dateCompleted, AppUser completedAppUser, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this()
	{
		this.id = id;
		this.taskType = taskType;
		this.taskStatus = taskStatus;
		this.customer = customer;
		this.appUser = appUser;
		this.description = description;
		this.notes = notes;
		this.dateDue = dateDue;
		this.isActive = isActive;
		this.dateCompleted = dateCompleted;
		this.completedAppUser = completedAppUser;
		this.dateCreated = dateCreated;
		this.lastUpdated = lastUpdated;
		this.dBRowVersion = dBRowVersion;
		IsDirty = false;
	}

	#endregion

	#region Properties

	public int ID
	{
		get { return id; }
		set { if (this.id != value) { this.id = value; IsDirty = true; } }
	}

	public Definition TaskType
	{
		get { return taskType; }
		// Assigning another instance marks the task dirty even if it holds the same values. Edits
		// inside the current instance are reported through the IsDirty override.
		set { if (!ReferenceEquals(this.taskType, value)) { taskType = value; IsDirty = true; } }
	}

	public Definition TaskStatus
	{
		get { return taskStatus; }
		set { if (!ReferenceEquals(this.taskStatus, value)) { taskStatus = value; IsDirty = true; } }
	}

	public Customer Customer
	{
		get { return customer; }
		set { if (!ReferenceEquals(this.customer, value)) { customer = value; IsDirty = true; } }
	}

	public AppUser AppUser
	{
		get { return appUser; }
		set { if (!ReferenceEquals(this.appUser, value)) { appUser = value; IsDirty = true; } }
	}

	public string Description
	{
		get { return description; }
		set { if (this.description != value) { this.description = value; IsDirty = true; } }
	}

	public string Notes
	{
		get { return notes; }
		set { if (this.notes != value) { this.notes = value; IsDirty = true; } }
	}

	public DateTime DateDue
	{
		get { return dateDue; }
		set { if (this.dateDue != value) { this.dateDue = value; IsDirty = true; } }
	}

	public bool IsActive
	{
		get { return isActive; }
		set { if (this.isActive != value) { this.isActive = value; IsDirty = true; } }
	}

	public DateTime DateCompleted
	{
		get { return dateCompleted; }
		set { if (this.dateCompleted != value) { this.dateCompleted = value; IsDirty = true; } }
	}

	public AppUser CompletedAppUser
	{
		get { return completedAppUser; }
		set { if (!ReferenceEquals(this.completedAppUser, value)) { completedAppUser = value; IsDirty = true; } }
	}

	public DateTime DateCreated
	{
		get { return dateCreated; }
		set { if (this.dateCreated != value) { this.dateCreated = value; IsDirty = true; } }
	}

	public DateTime LastUpdated
	{
		get { return lastUpdated; }
		set { if (this.lastUpdated != value) { this.lastUpdated = value; IsDirty = true; } }
	}

	public byte[] DBRowVersion
	{
		get { return dBRowVersion; }
		// The != on a byte array compares references, so a new array with identical contents still
		// counts as a change.
		set { if (this.dBRowVersion != value) { this.dBRowVersion = value; IsDirty = true; } }
	}

	#endregion

	#region Queries

	/// <summary>
	/// True when the task's own flag is set or any non-null nested object reports itself dirty. A
	/// null child counts as clean.
	/// </summary>
	public override bool IsDirty
	{
		get
		{
			bool result = base.IsDirty;
			result |= taskType != null && taskType.IsDirty;
			result |= taskStatus != null && taskStatus.IsDirty;
			result |= customer != null && customer.IsDirty;
			result |= appUser != null && appUser.IsDirty;
			result |= completedAppUser != null && completedAppUser.IsDirty;
			return result;
		}
	}

	#endregion
}
}
