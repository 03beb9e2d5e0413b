/*
 * Holds one item category's column values in memory and tracks whether any have changed. Each
 * constructor runs the default one first, then writes fields directly so that building the object
 * never counts as a change, and ends by clearing IsDirty. Each property setter raises IsDirty only
 * when the new value differs from the stored one, so assigning an equal value leaves the entity
 * clean.
 */
using System;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.Schema;
using TORSATRA.TALLETRA.SDK.BusinessEntities;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;
using TORSATRA.Framework;
namespace TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo {
    public class ItemCategory : BaseEntity {
  
        private int id = 0;
        private byte[] dBRowVersion = null;
        
        private bool isActive = true;
		private string code = string.Empty;
		private string description = string.Empty;
		private DateTime dateCreated = DateTime.Today;
		private DateTime lastUpdated = DateTime.MinValue;
        
        public ItemCategory() {
            this.id = 0;
            this.isActive = true;
			this.code = string.Empty;
			this.description = string.Empty;
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
            		this.dBRowVersion = null;
            // Whatever SetDefaults changes, IsDirty is cleared on the next line, so a new instance
            // starts clean.
            SetDefaults();
            this.IsDirty = false;
        }
    
        public ItemCategory(int id) : this() {
            // Writes the field rather than the ID property, so no dirty flag is raised here.
            this.id = id;
            this.IsDirty = false;
        }
        
        /// <summary>
        /// Every value is written straight to its field, so an entity rebuilt from stored values
        /// comes out clean.
        /// </summary>
        public ItemCategory(int id, bool isActive, string code, string description, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this() {
            this.id = id;
            this.isActive = isActive;
			this.code = code;
			this.description = description;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
            this.dBRowVersion = dBRowVersion;
            this.IsDirty = false;
        }
        
        #region Properties

		        public int ID 
		{ 
			get { 
				return this.id; 
			}
			set { 
				if (this.id != value) {
					this.id = value; 
					this.IsDirty = true;
				}
			}
		}

		public bool IsActive 
		{ 
			get { 
				return this.isActive; 
			}
			set { 
				if (this.isActive != value) {
					this.isActive = value; 
					this.IsDirty = true;
				}
			}
		}
        
		public string Code 
		{ 
			get { 
				return this.code; 
			}
			set { 
				// C# string != compares contents, so assigning an equal string from another source
				// does not mark the entity dirty.
				if (this.code != value) {
					this.code = value; 
					this.IsDirty = true;
				}
			}
		}
		public string Description 
		{ 
			get { 
				return this.description; 
			}
			set { 
				if (this.description != value) {
					this.description = value; 
					this.IsDirty = true;
				}
			}
		}
		public DateTime DateCreated 
		{ 
			get { 
				return this.dateCreated; 
			}
			set { 
				if (this.dateCreated != value) {
					this.dateCreated = value; 
					this.IsDirty = true;
				}
			}
		}
		public DateTime LastUpdated 
		{ 
			get { 
				return this.lastUpdated; 
			}
			set { 
				if (this.lastUpdated != value) {
					this.lastUpdated = value; 
					this.IsDirty = true;
				}
			}
		}
        public byte[] DBRowVersion 
        { 
            get { 
                return this.dBRowVersion; 
            }
			set {
				// Arrays compare by reference here, so assigning a different array with identical
				// bytes still marks the entity dirty.
				if (this.dBRowVersion != value) {
					this.dBRowVersion = value;
					this.IsDirty = true;
				}
			}
        }
		/// <summary>
		/// Only the getter is overridden, and it returns the base value; writes to IsDirty in this
		/// class go to the base setter.
		/// </summary>
		public override bool IsDirty { 
			get { 
				return base.IsDirty;
			}
		}
		#endregion
    }
}
