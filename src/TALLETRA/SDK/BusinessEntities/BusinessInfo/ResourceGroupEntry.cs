using System;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
	/// <summary>Represents an entry within a ResourceGroup object.</summary>
	public class ResourceGroupEntry : BaseEntity
	{
		// Intrinsic properties of the entity
		private int id;
		/// <summary>
		/// The entry's position within its group.
		/// </summary>
		private int ordinalValue;
		private int resourceGroupID;
		private Resource resource;
		private byte[] dBRowVersion;
		/// <summary>
		/// DateCreated defaults to today's date at midnight. LastUpdated defaults to MinValue,
		/// which marks it as never updated.
		/// </summary>
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;

		#region Constructors
		/// <summary>Initializes a new instance of the <see cref="ResourceGroupEntry"/> class.</summary>
		public ResourceGroupEntry() : base()
		{
			// always initialize all of the intrinsic property values 
			this.id = 0;
			this.ordinalValue = 0;
			this.resourceGroupID = 0;
			// Starts with an empty Resource so Resource is non-null by default and the IsDirty
			// override has a child to check.
			this.resource = new Resource();
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
			this.dBRowVersion = null;
			// SetDefaults runs after the fields are filled so it can override them. IsDirty is
			// then cleared so a new entry starts clean.
			this.SetDefaults();
			this.IsDirty = false;
		}

		/// <summary>Initializes a new instance of the <see cref="ResourceGroupEntry"/> class.</summary>
		/// <param name="id">The <see cref="ID"/>.</param>
		public ResourceGroupEntry(int id) : this()
		{
			this.id = id;
			// Uses the field, not the ID setter, so setting the id does not mark the entity dirty.
			this.IsDirty = false;
		}

		/// <summary>Initializes a new instance of the <see cref="ResourceGroupEntry"/> class.
		/// Initializes all of the <see cref="ResourceGroupEntry"/>'s intrinsic properties</summary>
		/// <param name="id">The <see cref="ID"/>.</param>
		/// <param name="ordinalValue">The <see cref="OrdinalValue"/>.</param>
		/// <param name="resourceGroupID">The <see cref="ResourceGroupID"/>.</param>
		/// <param name="resource">The <see cref="Resource"/>.</param>
		/// <param name="dateCreated">The <see cref="DateCreated"/>.</param>
		/// <param name="lastUpdated">The <see cref="LastUpdated"/>.</param>
		/// <param name="dBRowVersion">The <see cref="DBRowVersion"/>.</param>
		public ResourceGroupEntry(
			int id,
			int ordinalValue,
			int resourceGroupID,
			Resource resource,
			DateTime dateCreated,
			DateTime lastUpdated,
			byte[] dBRowVersion) : this()
		{
			this.id = id;
			this.ordinalValue = ordinalValue;
			this.resourceGroupID = resourceGroupID;
			// A null resource is accepted here. IsDirty then just ignores the child.
			this.resource = resource;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			// Fields were set directly, so a fully built entry starts clean.
			this.IsDirty = false;
		}
		#endregion

		/// <summary>Gets or sets the intrinsic property which represents the unique identifier for the 
		/// entity within the data store for the application.</summary>
		public int ID
		{
			get { return this.id; }
			set 
			{
				// Each setter marks dirty only on a real change, so assigning the same value keeps
				// a loaded entity clean.
				if (this.id != value)
				{
					this.id = value;
					this.IsDirty = true;
				}
			}
		}

		/// <summary>Gets or sets the ordinal value.</summary>
		/// <value>The ordinal value.</value>
		public int OrdinalValue
		{
			get { return this.ordinalValue; }
			set 
			{
				if (this.ordinalValue != value)
				{
					this.ordinalValue = value;
					this.IsDirty = true;
				}
			}
		}

		/// <summary>Gets or sets the intrinsic property which represents the resource group ID.</summary>
		public int ResourceGroupID
		{
			get { return this.resourceGroupID; }
			set 
			{
				if (this.resourceGroupID != value)
				{
					this.resourceGroupID = value;
					this.IsDirty = true;
				}
			}
		}

		/// <summary>Gets or sets the intrinsic property which contains the resource for 
		/// this resource group entry.</summary>
		public Resource Resource
		{
			get { return this.resource; }
			set 
			{
				// Compares references, not contents. Assigning a different but equal Resource
				// still marks dirty, and changes inside the same Resource show up through IsDirty.
				if (!object.ReferenceEquals(this.resource, value))
				{
					this.resource = value;
					this.IsDirty = true;
				}
			}
		}

		/// <summary>Gets or sets the intrinsic property which contains the date this entity was created.</summary>
		public DateTime DateCreated
		{
			get { return this.dateCreated; }
			set 
			{
				if (this.dateCreated != value)
				{
					this.dateCreated = value;
					this.IsDirty = true;
				}
			}
		}

		/// <summary>Gets or sets the intrinsic property which contains the date this entity was last updated.</summary>
		public DateTime LastUpdated
		{
			get { return this.lastUpdated; }
			set 
			{
				if (this.lastUpdated != value)
				{
					this.lastUpdated = value;
					this.IsDirty = true;
				}
			}
		}

		/// <summary>This is the internal database updated value of the database's row timestamp.  It gets
		/// updated with each operation.  It is used to determine if the database version has 
		/// changed since it was loaded.</summary>
		public byte[] DBRowVersion
		{
			get { return this.dBRowVersion; }
			set 
			{
				// Arrays are compared by reference, so a re-read version with the same bytes still
				// marks the entity dirty.
				if (this.dBRowVersion != value)
				{
					this.dBRowVersion = value;
					this.IsDirty = true;
				}
			}
		}

        /// <summary>Checks if the entity is dirty by checking all child objects as well.</summary>
		public override bool IsDirty 
        { 
            // Only the getter is overridden, so setting the value still goes to the base flag.
            // Clearing it does not clear a dirty Resource, which keeps this true until the child
            // is clean.
            get 
            {
                bool isDirty = base.IsDirty;

                isDirty |= ((this.resource != null) && (this.resource.IsDirty));

                return isDirty; 
            } 
        }
	}
}
