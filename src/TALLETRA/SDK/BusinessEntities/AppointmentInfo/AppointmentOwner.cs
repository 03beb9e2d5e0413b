/*
 * Links an appointment to an owner at an ordinal position, holding a Provider, ProviderGroup,
 * Resource and ResourceGroup together with audit dates and a row-version byte array. The
 * parameterless constructor creates empty instances of all four related entities. The other two
 * constructors run it first and then write fields directly, which bypasses the setters so no
 * change is flagged. Setters flag the entity dirty only on a changed value. IsDirty combines this
 * entity's own flag with the flags of any non-null related entities, so an edit inside a nested
 * Provider also reports the owner as changed.
 */
using System;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
    public class AppointmentOwner : BaseEntity
    {
		#region Attributes
        private int id;
        private int appointmentID;
        private int ordinalValue;
        /// <summary>
        /// The four related entities start as new empty objects rather than null, but the setters
        /// and the full constructor accept null, and IsDirty allows for that.
        /// </summary>
        private Provider provider;
        private ProviderGroup providerGroup;
        private Resource resource;
        private ResourceGroup resourceGroup;
        /// <summary>
        /// Starts at today's date with no time part, while LastUpdated starts at DateTime.MinValue.
        /// </summary>
        private DateTime dateCreated = DateTime.Today;
        private DateTime lastUpdated = DateTime.MinValue;
        /// <summary>
        /// Starts null in the parameterless constructor and is only filled by the full constructor
        /// or the setter.
        /// </summary>
        private byte[] dBRowVersion;
		#endregion

        public AppointmentOwner()
        {
			id = 0;
			appointmentID = 0;
			ordinalValue = 0;
			provider = new Provider();
			providerGroup = new ProviderGroup();
			resource = new Resource();
			resourceGroup = new ResourceGroup();
			dateCreated = DateTime.Today;
			lastUpdated = DateTime.MinValue;
			dBRowVersion = null;
			SetDefaults();
            IsDirty = false;
        }
        /// <summary>
        /// Only the ID is changed after this(); all other fields keep their defaults, and the flag
        /// is cleared again since direct field writes never raise it.
        /// </summary>
        public AppointmentOwner(int id)
            : this()
        {
			this.id = id;
            IsDirty = false;
        }
        /// <summary>
        /// The passed references are stored as given, so the caller and this owner share the same
        /// related objects and byte array; the empty instances made by this() are discarded.
        /// </summary>
        public AppointmentOwner(int id, int appointmentID, int ordinalValue, Provider provider, ProviderGroup providerGroup, Resource resource, ResourceGroup resourceGroup, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion)
            : this()
        {
			this.id = id;
			this.appointmentID = appointmentID;
			this.ordinalValue = ordinalValue;
			this.provider = provider;
			this.providerGroup = providerGroup;
			this.resource = resource;
			this.resourceGroup = resourceGroup;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
            IsDirty = false;
        }

        public int ID
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    IsDirty = true;
                }
            }
        }
        public int AppointmentID
        {
            get { return appointmentID; }
            set
            {
                if (appointmentID != value)
                {
                    appointmentID = value;
                    IsDirty = true;
                }
            }
        }
        public int OrdinalValue
        {
            get { return ordinalValue; }
            set
            {
                if (ordinalValue != value)
                {
                    ordinalValue = value;
                    IsDirty = true;
                }
            }
        }
        public Provider Provider
        {
            get { return provider; }
            set
            {
                if (provider != value)
                {
                    provider = value;
                    IsDirty = true;
                }
            }
        }
        public ProviderGroup ProviderGroup
        {
            get { return providerGroup; }
            set
            {
                if (providerGroup != value)
                {
                    providerGroup = value;
                    IsDirty = true;
                }
            }
        }
        public Resource Resource
        {
            get { return resource; }
            set
            {
                if (resource != value)
                {
                    resource = value;
                    IsDirty = true;
                }
            }
        }
        public ResourceGroup ResourceGroup
        {
            get { return resourceGroup; }
            set
            {
                if (resourceGroup != value)
                {
                    resourceGroup = value;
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
                // Arrays compare by reference here, so assigning a new array with the same bytes
                // still marks the entity dirty, while changing bytes inside the current array does
                // not.
                if (dBRowVersion != value)
                {
                    dBRowVersion = value;
                    IsDirty = true;
                }
            }
        }
        /// <summary>
        /// Example: base flag false, Resource dirty, the others clean gives true. The null checks
        /// are needed because the setters and the full constructor allow null related entities.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                bool isDirty = base.IsDirty;
                isDirty |= (provider != null) && provider.IsDirty;
                isDirty |= (providerGroup != null) && providerGroup.IsDirty;
                isDirty |= (resource != null) && resource.IsDirty;
                isDirty |= (resourceGroup != null) && resourceGroup.IsDirty;
                return isDirty;
            }
        }
    }
}
