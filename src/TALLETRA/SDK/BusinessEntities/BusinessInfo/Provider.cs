/*
 * Holds one provider record in memory and tracks whether it differs from what was loaded. Each
 * setter marks the entity dirty only when the new value differs from the stored one. The IsDirty
 * override also reports changes made inside the four nested objects, so a caller can tell whether
 * a save is needed. Constructors assign fields directly rather than through the setters and clear
 * the flag last, so a newly built or loaded provider starts clean. Work schedules live in one list
 * that is created once and exposed by reference.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
public class Provider : BaseEntity
{
	#region Fields

	private int id;
	private Definition specialty;
	private LaborRate laborRate;
	private decimal hourlyRate;
	private decimal hourlyCost;
	private ContactInfo contactInfo;
	private CustomInfo customInfo;
	private Image picture;
	private Image icon;
	private byte[] dBRowVersion;
	/// <summary>
	/// Created once in the parameterless constructor and never replaced. Adding or removing
	/// schedules does not affect IsDirty.
	/// </summary>
	private List<WorkSchedule> workSchedules;
	private string code = string.Empty;
	private string name = string.Empty;
	private bool isActive = true;
	private string credentials = string.Empty;
	private string notes = string.Empty;
	private DateTime dateCreated = DateTime.Today;
	private DateTime lastUpdated = DateTime.MinValue;

	#endregion

	#region Constructors

	public Provider()
	{
		id = 0;
		code = string.Empty;
		name = string.Empty;
		isActive = true;
		credentials = string.Empty;
		specialty = new Definition();
		laborRate = new LaborRate();
		hourlyRate = 0;
		hourlyCost = 0;
		contactInfo = new ContactInfo();
		customInfo = new CustomInfo();
		picture = null;
		icon = null;
		notes = string.Empty;
		dateCreated = DateTime.Today;
		lastUpdated = DateTime.MinValue;
		dBRowVersion = null;

		workSchedules = new List<WorkSchedule>();

		// SetDefaults runs after the fields are set and before the flag is cleared, so whatever it
		// assigns does not leave the new object marked dirty.
		SetDefaults();
		IsDirty = false;
	}

	/// <summary>
	/// Chains to the parameterless constructor for the defaults, then writes the field directly, so
	/// a provider built from an ID alone is clean.
	/// </summary>
	public Provider(int id) : this()
	{
		this.id = id;
		IsDirty = false;
	}

	/// <summary>
	/// Each value passed here replaces the default that this() set up. Work schedules are not a
	/// parameter, so they stay the empty list. Nested objects are stored as given, so a null child
	/// is kept, and a child that is already dirty still makes IsDirty return true despite the last
	/// line.
	/// </summary>
	public Provider(int id, string code, string name, bool isActive, string credentials, Definition specialty, LaborRate laborRate, decimal hourlyRate, decimal hourlyCost, ContactInfo contactInfo, CustomInfo customInfo, Image picture, Image icon, string notes, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this()
	{
		this.id = id;
		this.code = code;
		this.name = name;
		this.isActive = isActive;
		this.credentials = credentials;
		this.specialty = specialty;
		this.laborRate = laborRate;
		this.hourlyRate = hourlyRate;
		this.hourlyCost = hourlyCost;
		this.contactInfo = contactInfo;
		this.customInfo = customInfo;
		this.picture = picture;
		this.icon = icon;
		this.notes = notes;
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

	public string Code
	{
		get { return code; }
		set { if (this.code != value) { this.code = value; IsDirty = true; } }
	}

	public string Name
	{
		get { return name; }
		set { if (this.name != value) { this.name = value; IsDirty = true; } }
	}

	public bool IsActive
	{
		get { return isActive; }
		set { if (this.isActive != value) { this.isActive = value; IsDirty = true; } }
	}

	public string Credentials
	{
		get { return credentials; }
		set { if (this.credentials != value) { this.credentials = value; IsDirty = true; } }
	}

	public Definition Specialty
	{
		get { return specialty; }
		// Only a different instance counts as a change. Edits made inside the current Definition
		// are reported through the IsDirty override instead.
		set { if (!ReferenceEquals(this.specialty, value)) { specialty = value; IsDirty = true; } }
	}

	public LaborRate LaborRate
	{
		get { return laborRate; }
		set { if (!ReferenceEquals(this.laborRate, value)) { laborRate = value; IsDirty = true; } }
	}

	public decimal HourlyRate
	{
		get { return hourlyRate; }
		set { if (this.hourlyRate != value) { this.hourlyRate = value; IsDirty = true; } }
	}

	public decimal HourlyCost
	{
		get { return hourlyCost; }
		set { if (this.hourlyCost != value) { this.hourlyCost = value; IsDirty = true; } }
	}

	public ContactInfo ContactInfo
	{
		get { return contactInfo; }
		set { if (!ReferenceEquals(this.contactInfo, value)) { contactInfo = value; IsDirty = true; } }
	}

	public CustomInfo CustomInfo
	{
		get { return customInfo; }
		set { if (!ReferenceEquals(this.customInfo, value)) { customInfo = value; IsDirty = true; } }
	}

	public Image Picture
	{
		get { return picture; }
		// Picture and Icon are not checked by the IsDirty override, so changes made within the
		// same Image object are not reported.
		set { if (!ReferenceEquals(this.picture, value)) { picture = value; IsDirty = true; } }
	}

	public Image Icon
	{
		get { return icon; }
		set { if (!ReferenceEquals(this.icon, value)) { icon = value; IsDirty = true; } }
	}

	public string Notes
	{
		get { return notes; }
		set { if (this.notes != value) { this.notes = value; IsDirty = true; } }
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
		// The != on a byte array compares references, so assigning a new array with identical
		// bytes still marks the provider dirty.
		set { if (this.dBRowVersion != value) { this.dBRowVersion = value; IsDirty = true; } }
	}

	public List<WorkSchedule> WorkSchedules
	{
		get { return workSchedules; }
	}

	#endregion

	#region Queries

	/// <summary>
	/// ORs the entity's own flag with the flag of each non-null nested child. For example, editing
	/// a field of ContactInfo without reassigning it makes this true while base.IsDirty stays
	/// false.
	/// </summary>
	public override bool IsDirty
	{
		get
		{
			bool result = base.IsDirty;
			result |= specialty != null && specialty.IsDirty;
			result |= laborRate != null && laborRate.IsDirty;
			result |= contactInfo != null && contactInfo.IsDirty;
			result |= customInfo != null && customInfo.IsDirty;
			return result;
		}
	}

	#endregion
}
}
