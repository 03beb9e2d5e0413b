/*
 * Holds one item's data and tracks whether it has changed. Every property setter stores a new
 * value and sets IsDirty only when the value differs from the current one. The IsDirty getter also
 * reports true when the item type, category or custom info object is itself dirty. Each
 * constructor ends by setting IsDirty to false, so a newly built item starts with its own flag
 * clear.
 */
using System;
using TORSATRA.Framework;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;


namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo
{
    /// <summary>
    /// Marked Serializable, so the nested Definition, ItemCategory and CustomInfo objects and the
    /// row-version bytes are serialized along with the item.
    /// </summary>
    [Serializable]
    public class Item : BaseEntity
    {


        #region Ctor

        /// <summary>
        /// Sets every field to its default, including fresh Definition, ItemCategory and CustomInfo
        /// objects so those references start non-null, then runs SetDefaults before clearing the
        /// dirty flag.
        /// </summary>
        public Item()
        {
            // These assignments run after the field initializers below, so they decide the
            // starting values.
            id = 0;
            code = string.Empty;
            isActive = true;
            description = string.Empty;
            shortDescription = string.Empty;
            itemType = new Definition();
            elapsedTime = 0;
            itemCategory = new ItemCategory();
            useProviderRate = false;
            unitPrice = 0;
            unitCost = 0;
            quantity = 0;
            reorderPoint = 0;
            restockLevel = 0;
            isTaxable = false;
            isCommisionItem = false;
            customInfo = new CustomInfo();
            notes = string.Empty;
            // DateTime.Today is the current local date with the time at midnight.
            dateCreated = DateTime.Today;
            lastUpdated = DateTime.MinValue;
            dBRowVersion = null;
            SetDefaults();
            // Clearing the flag after SetDefaults means the item starts clean whatever SetDefaults
            // assigned. The assignment goes to the inherited setter, while the getter below still
            // consults the nested objects.
            this.IsDirty = false;
        }

        /// <summary>
        /// Builds a default item and then writes the ID straight to the field, bypassing the ID
        /// setter, so only the ID differs from the defaults.
        /// </summary>
        public Item(int id)
            : this()
        {
            this.id = id;
            this.IsDirty = false;
        }
        
        /// <summary>
        /// Runs the parameterless constructor first, so the default nested objects are created and
        /// then replaced by the arguments. Null arguments are stored as given, and the IsDirty
        /// getter treats a null nested object as not dirty.
        /// </summary>
        public Item(
                    int id,
                    string code,
                    bool isActive,
                    string description,
                    string shortDescription,
                    Definition itemType,
                    int elapsedTime,
                    ItemCategory itemCategory,
                    bool useProviderRate,
                    decimal unitPrice,
                    decimal unitCost,
                    double quantity,
                    double reorderPoint,
                    double restockLevel,
                    bool isTaxable,
                    bool isCommisionItem,
                    CustomInfo customInfo,
                    string notes,
                    DateTime dateCreated,
                    DateTime lastUpdated,
                    byte[] dBRowVersion)
            : this()
        {
            this.id = id;
            this.code = code;
            this.isActive = isActive;
            this.description = description;
            this.shortDescription = shortDescription;
            this.itemType = itemType;
            this.elapsedTime = elapsedTime;
            this.itemCategory = itemCategory;
            this.useProviderRate = useProviderRate;
            this.unitPrice = unitPrice;
            this.unitCost = unitCost;
            this.quantity = quantity;
            this.reorderPoint = reorderPoint;
            this.restockLevel = restockLevel;
            this.isTaxable = isTaxable;
            this.isCommisionItem = isCommisionItem;
            this.customInfo = customInfo;
            this.notes = notes;
            this.dateCreated = dateCreated;
            this.lastUpdated = lastUpdated;
            this.dBRowVersion = dBRowVersion;

            this.IsDirty = false;
        }
        #endregion

        #region Accessors
        public int ID
        {
            get
            {
                return id;
            }

            set
            {
                
                // Setters compare before assigning, so writing the current value back leaves
                // IsDirty untouched; setting ID to 5 on an item whose ID is 5 does nothing.
                if(this.id != value)
                {
                    this.id = value;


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
                // String != compares contents, so an equal string from elsewhere does not mark the
                // item dirty, while null and the empty string count as different.
                if(this.code != value)
                {
                    this.code = value;


                    IsDirty = true;
                }
            }
        }

        public bool IsActive
        {
            get
            {
                return isActive;
            }

            set
            {
                if (this.isActive != value)
                {
                    this.isActive = value;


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
                if(this.description != value)
                {
                    this.description = value;


                    IsDirty = true;
                }
            }
        }

        public string ShortDescription
        {
            get
            {
                return shortDescription;
            }

            set
            {
                if(this.shortDescription != value)
                {
                    this.shortDescription = value;


                    IsDirty = true;
                }
            }
        }


        public Definition ItemType
        {
            get
            {
                return itemType;
            }
            set
            {
                // For Definition, != uses whatever equality operator that type defines, and
                // otherwise reference identity. Replacing the object raises this item's own flag,
                // while edits inside the current object show up only through the IsDirty getter.
                if (this.itemType != value)
                {
                    this.itemType = value;


                    IsDirty = true;
                }
            }
        }

        public int ElapsedTime
        {
            get
            {
                return elapsedTime;
            }
            set
            {
                if(this.elapsedTime != value)
                {
                    this.elapsedTime = value;


                    IsDirty = true;
                }
            }
        }

        public ItemCategory ItemCategory
        {
            get
            {
                return itemCategory;
            }
            set
            {
                if (this.itemCategory != value)
                {
                    this.itemCategory = value;


                    IsDirty = true;
                }
            }
        }

        public bool UseProviderRate
        {
            get
            {
                return useProviderRate;
            }
            set
            {
                if(this.useProviderRate != value)
                {
                    this.useProviderRate = value;


                    IsDirty = true;
                }
            }
        }

        public decimal UnitPrice
        {
            get
            {
                return unitPrice;
            }
            set
            {
                // Decimal comparison ignores trailing zeros, so changing UnitPrice from 1.0 to
                // 1.00 is not a change and leaves the flag alone.
                if(this.unitPrice != value)
                {
                    this.unitPrice = value;


                    IsDirty = true;
                }
            }
        }

        public decimal UnitCost
        {
            get
            {
                return unitCost;
            }
            set
            {
                if(this.unitCost != value)
                {
                    this.unitCost = value;


                    IsDirty = true;
                }
            }
        }

        public double Quantity
        {
            get
            {
                return quantity;
            }
            set
            {
                // With doubles, NaN never equals itself, so assigning NaN marks the item dirty
                // every time, even when Quantity already holds NaN.
                if (quantity != value)
                {
                    this.quantity = value;
                    IsDirty = true;
                }
            }
        }

        public double ReorderPoint
        {
            get
            {
                return reorderPoint;
            }
            set
            {
                if(this.reorderPoint != value)
                {
                    this.reorderPoint = value;


                    IsDirty = true;
                }
            }
        }

        public double RestockLevel
        {
            get
            {
                return restockLevel;
            }
            set
            {
                if(this.restockLevel != value)
                {
                    this.restockLevel = value;


                    IsDirty = true;
                }
            }
        }
        

        public bool IsTaxable
        {
            get
            {
                return isTaxable;
            }
            set
            {

                if(this.isTaxable != value)
                {
                    this.isTaxable = value;


                    IsDirty = true;
                }
            }
        }

        public bool IsCommisionItem
        {
            get
            {
                return isCommisionItem;
            }
            set
            {
                if (this.isCommisionItem != value)
                {
                    this.isCommisionItem = value;


                    IsDirty = true;
                }
            }
        }

        public CustomInfo CustomInfo
        {
            get
            {
                return customInfo;
            }
            set
            {
                if (customInfo != value)
                {
                    this.customInfo = value;


                    IsDirty = true;
                }
            }
        }
        

        public string Notes
        {
            get
            {
                return notes;
            }

            set
            {
                if(this.notes != value)
                {
                    this.notes = value;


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
                if(this.dateCreated != value)
                {
                    this.dateCreated = value;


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
                if(this.lastUpdated != value)
                {
                    this.lastUpdated = value;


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
                // Arrays compare by reference, so assigning a new array with the same bytes still
                // sets IsDirty, while changing bytes inside the current array does not.
                if (dBRowVersion != value)
                {
                    dBRowVersion = value;


                    IsDirty = true;
                }
            }
        }
        #endregion

        #region BaseEntity Overrides
        /// <summary>
        /// Only the getter is overridden; assignments to IsDirty reach the base property. The
        /// result is true when the item's own flag is set or any non-null nested Definition,
        /// ItemCategory or CustomInfo reports dirty; for example, a clean item whose ItemCategory
        /// has been edited returns true.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                bool isDirty = base.IsDirty;
                // A null nested object counts as clean instead of throwing, which matters because
                // the full constructor and the setters accept null.
                isDirty |= (itemType == null) ? false : itemType.IsDirty;
                isDirty |= (itemCategory == null) ? false : itemCategory.IsDirty;
                isDirty |= (customInfo == null) ? false : customInfo.IsDirty;

                return isDirty;
            }
        }
        #endregion


        /// <summary>
        /// The initializers repeat the constructor defaults, but the parameterless constructor
        /// reassigns them, so its values are the ones that take effect. The nested-object fields
        /// start null here and get objects only from that constructor.
        /// </summary>
        private int id;
        private string code = string.Empty;
        private bool isActive = true;
        private string description = string.Empty;
        private string shortDescription = string.Empty;
        private Definition itemType;
        private int elapsedTime;
        private ItemCategory itemCategory ;
        private bool useProviderRate;
        private decimal unitPrice;
        private decimal unitCost;
        private double quantity;
        private double reorderPoint;
        private double restockLevel;
        private bool isTaxable;
        private bool isCommisionItem;
        private CustomInfo customInfo;
        private string notes = string.Empty;
        private DateTime dateCreated = DateTime.Today;
        private DateTime lastUpdated = DateTime.MinValue;
        private byte[] dBRowVersion;
    }
}
