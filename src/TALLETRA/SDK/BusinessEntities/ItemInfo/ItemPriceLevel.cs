/*
 * Holds one row's code, description, discount, creation and update times and row version, and
 * tracks through IsDirty whether any value changed since the object was built or loaded. Each
 * property setter compares the incoming value with the stored one and raises IsDirty only on a
 * real change. Each constructor ends by clearing IsDirty, so a new object starts clean.
 */
namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo 
{
	using System;
	using TORSATRA.Framework;
	using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

	/// <summary>
	/// Description of ItemPriceLevel.
	/// </summary>
	public partial class ItemPriceLevel : BaseEntity
	{
		//------------------------------------------------------
		// Member Variables
		//------------------------------------------------------
		private int		id;
		private string	code			= String.Empty;
		private string	description		= String.Empty;
		private double	discount;
		/// <summary>
		/// DateCreated starts as today at midnight and LastUpdated as DateTime.MinValue; the
		/// constructor assigns the same values again.
		/// </summary>
		private DateTime dateCreated	= DateTime.Today;
		private DateTime lastUpdated	= DateTime.MinValue;
		private byte[]	dBRowVersion;

		//-----------------------------------------------------
		// Constructors / Destructors
		//-----------------------------------------------------
		public ItemPriceLevel()
		{
			id				= 0;
			code            = String.Empty;
			description     = String.Empty;
			discount		= 0;
			dateCreated		= DateTime.Today;
			lastUpdated		= DateTime.MinValue;
			dBRowVersion	= null;
			
			// SetDefaults runs after the fields are reset, so anything it assigns wins over these
			// values, and the IsDirty reset after it keeps those defaults from counting as
			// changes.
			SetDefaults();

			IsDirty         = false;
		}

		public ItemPriceLevel(int id) : this ()
		{
			// Writes the field directly rather than through ID; the chained constructor has
			// already run SetDefaults.
			this.id			= id;
			IsDirty			= false;
		}

		/// <summary>
		/// Every field is written directly, bypassing the setters, so none of these values marks
		/// the object dirty.
		/// </summary>
		public ItemPriceLevel(int id, string code, string description, double discount, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this ()
		{
			this.id				= id;
			this.code			= code;
			this.description	= description;
			this.discount		= discount;
			this.dateCreated	= dateCreated;
			this.lastUpdated	= lastUpdated;
			this.dBRowVersion	= dBRowVersion;

			// Once everything has been done, this
			// object isn't dirty
			IsDirty			= false;
		}

        //-----------------------------------------------------
		// Properties
		//-----------------------------------------------------
		public int ID
		{
			get
			{
				return id;
			}
			set
			{
				if (id != value)
				{
					id = value;
					IsDirty = true;
				}
			}
		}
		public string Code
		{
			get
			{
				return code;
			}
			set
			{
				// String != compares contents, so assigning an equal string leaves IsDirty
				// unchanged.
				if (code != value)
				{
					code = value;
					IsDirty = true;
				}
			}
		}
		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				if (description != value)
				{
					description = value;
					IsDirty = true;
				}
			}
		}
		public double Discount
		{
			get
			{
				return discount;
			}
			set
			{
				if (discount != value)
				{
					discount = value;
					IsDirty = true;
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
				if (dateCreated != value)
				{
					dateCreated = value;
					IsDirty = true;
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
				if (lastUpdated != value)
				{
					lastUpdated = value;
					IsDirty = true;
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
				// For a byte array, != compares references, so a new array with identical bytes
				// still sets IsDirty.
				if (dBRowVersion != value)
				{
					dBRowVersion = value;
					IsDirty = true;
				}
			}
		}

		//-----------------------------------------------------
		// Custom Code
		//-----------------------------------------------------
		public override bool IsDirty
		{
			// Only the getter is overridden, and it returns the base value; assignments to IsDirty
			// still go to the base setter.
			get
			{
				return base.IsDirty;
			}
		}
	}
}
