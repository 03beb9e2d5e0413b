/*
 * Holds one owner entry of an appointment template and tracks whether it has changed since it was
 * built. It stores a template ID, an ordinal value and related objects: a provider, a resource,
 * their groups, and two Definition values for resource type and specialty. It also stores the
 * audit dates and the row-version bytes. Each setter raises the base IsDirty flag only on a real
 * change, and related objects are compared by reference. The IsDirty getter ORs in the flag of
 * every related object that is not null. The constructors chain to the parameterless one and clear
 * the flag at the end.
 */
using System;
using System.Data.SqlTypes;
using System.Transactions;
using TORSATRA.Framework;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.Exceptions;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;
using Resource = TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo.Resource;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.AppointmentInfo
{
	public class AppointmentTemplateOwner : BaseEntity
	{
		int									id;
		int									appointmentTemplateID;
		int									ordinalValue;
		Provider							provider;
		ProviderGroup							providerGroup;
		Resource							resource;
		ResourceGroup							resourceGroup;
		Definition							resourceType;
		Definition							specialty;

		DateTime						dateCreated = DateTime.Today;
		DateTime						lastUpdated = DateTime.MinValue;	
		byte[]							dBRowVersion;

		/// <summary>
		/// Gives every related object a fresh instance rather than null, so a default owner can be
		/// dereferenced at once. SetDefaults runs before the flag is cleared, so its changes do not
		/// leave the object dirty.
		/// </summary>
		public AppointmentTemplateOwner()
		{
			id										= 0;
			appointmentTemplateID						= 0;
			ordinalValue							= 0;
			provider								= new Provider();
			providerGroup							= new ProviderGroup();
			resource								= new Resource();
			resourceGroup							= new ResourceGroup();
			resourceType							= new Definition();
			specialty								= new Definition();

			dateCreated								= DateTime.Today;
			lastUpdated								= DateTime.MinValue;
			dBRowVersion							= null;

			SetDefaults();

			IsDirty									= false;
		}

		public AppointmentTemplateOwner(int id) : this()
		{
			this.id									= id;

			IsDirty									= false;
		}

		/// <summary>
		/// Stores the arguments without going through the setters, so no flag is raised; any of the
		/// related objects may arrive as null and is kept that way. If a related object passed in
		/// is already dirty, the new owner reports dirty even after the reset at the end.
		/// </summary>
		public AppointmentTemplateOwner(int id, int appointmentTemplateID, int ordinalValue, Provider provider, ProviderGroup providerGroup, Resource resource, ResourceGroup resourceGroup, Definition resourceType, Definition specialty, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this()
		{
			this.id									= id;
			this.appointmentTemplateID						= appointmentTemplateID;
			this.ordinalValue						= ordinalValue;
			this.provider							= provider;
			this.providerGroup						= providerGroup;
			this.resource							= resource;
			this.resourceGroup						= resourceGroup;
			this.resourceType						= resourceType;
			this.specialty							= specialty;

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

		public int AppointmentTemplateID
		{
			get
			{
				return appointmentTemplateID;
			}
			set
			{
				if(appointmentTemplateID != value)
				{
					appointmentTemplateID				= value;

					IsDirty							= true;
				}
			}
		}

		public int OrdinalValue
		{
			get
			{
				return ordinalValue;
			}
			set
			{
				if(ordinalValue != value)
				{
					ordinalValue					= value;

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
				// This and the other object-valued setters compare by reference, so replacing a
				// related object with an equal copy still marks the owner dirty.
				if(!ReferenceEquals(provider, value))
				{
					provider						= value;

					IsDirty							= true;
				}
			}
		}

		public ProviderGroup ProviderGroup
		{
			get
			{
				return providerGroup;
			}
			set
			{
				if(!ReferenceEquals(providerGroup, value))
				{
					providerGroup					= value;

					IsDirty							= true;
				}
			}
		}

		public Resource Resource
		{
			get
			{
				return resource;
			}
			set
			{
				if(!ReferenceEquals(resource, value))
				{
					resource						= value;

					IsDirty							= true;
				}
			}
		}

		public ResourceGroup ResourceGroup
		{
			get
			{
				return resourceGroup;
			}
			set
			{
				if(!ReferenceEquals(resourceGroup, value))
				{
					resourceGroup					= value;

					IsDirty							= true;
				}
			}
		}

		public Definition ResourceType
		{
			get
			{
				return resourceType;
			}
			set
			{
				if(!ReferenceEquals(resourceType, value))
				{
					resourceType					= value;

					IsDirty							= true;
				}
			}
		}

		public Definition Specialty
		{
			get
			{
				return specialty;
			}
			set
			{
				if(!ReferenceEquals(specialty, value))
				{
					specialty						= value;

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
				// Array != compares references, so a new array with identical bytes counts as a
				// change.
				if(dBRowVersion != value)
				{
					dBRowVersion					= value;

					IsDirty							= true;
				}
			}
		}

		/// <summary>
		/// Only the base flag is cleared when IsDirty is set to false, so the getter can still
		/// return true afterwards. For example, if only specialty reports dirty, the last OR turns
		/// false into true.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				bool dirty = base.IsDirty;

				// Each null check lets a missing related object count as clean instead of
				// throwing.
				dirty |= (provider != null && provider.IsDirty);
				dirty |= (providerGroup != null && providerGroup.IsDirty);
				dirty |= (resource != null && resource.IsDirty);
				dirty |= (resourceGroup != null && resourceGroup.IsDirty);
				dirty |= (resourceType != null && resourceType.IsDirty);
				dirty |= (specialty != null && specialty.IsDirty);

				return dirty;
			}
		}
	}
}
