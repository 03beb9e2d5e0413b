/*
 * A change-tracked business entity for one attachment of a customer communication: the parent
 * communication's ID, the document location, notes, audit dates and a row version. Property
 * setters assign a value and raise IsDirty only when it differs from the current one. Every
 * constructor ends by clearing IsDirty, so new and fully built objects start clean. The IsDirty
 * override adds nothing to the base flag, since the entity holds no child entities.
 */
using System;
using System.Xml.Serialization;
using TORSATRA.Framework;
using TORSATRA.Framework.Schema;
using TORSATRA.SqlDriver;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.CustomerInfo
{
    public class CustomerCommunicationAttachment : BaseEntity
    {
        #region Constructors

        #region Default

        /// <summary>
        /// Initializes a new instance of the <see cref="T:CustomerCommunicationAttachment"/> class.
        /// </summary>
        public CustomerCommunicationAttachment() : base()
        {
			// Repeats the field initializers to set the blank state: ID 0, no parent, empty
			// strings rather than null, created today and never updated.
			this.id = 0;
			this.customerCommunicationID = 0;
			this.documentLocation = string.Empty;
			this.notes = string.Empty;
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
			this.dBRowVersion = null;

            // SetDefaults may change the values above. Clearing IsDirty after it keeps those
            // defaults from counting as edits.
            this.SetDefaults();
            this.IsDirty = false;
        }

        #endregion

        #region Single-Key

        public CustomerCommunicationAttachment(int id) : this()
        { 
          // Writes the field rather than the ID property, so no dirty flag is raised here.
          this.id = id;

          this.IsDirty = false;
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerCommunicationAttachment"/> class.
        /// </summary>
		public CustomerCommunicationAttachment(
			int id, 
			int customerCommunicationID, 
			string documentLocation, 
			string notes, 
			DateTime dateCreated, 
			DateTime lastUpdated, 
			byte[] dBRowVersion) : this()
    {
				// this() has already run, so these assignments replace the defaults. Null strings
				// passed in are stored as null, unlike the empty-string defaults.
				this.id = id;
				this.customerCommunicationID = customerCommunicationID;
				this.documentLocation = documentLocation;
				this.notes = notes;
				this.dateCreated = dateCreated;
				this.lastUpdated = lastUpdated;
				this.dBRowVersion = dBRowVersion;
				this.IsDirty = false;
        }

        #endregion

        #region Properties
		
		private int id;

		private int customerCommunicationID;

		private string documentLocation = string.Empty;

		private string notes = string.Empty;

		private DateTime dateCreated = DateTime.Today;

		private DateTime lastUpdated = DateTime.MinValue;

		private byte[] dBRowVersion;

        #region ID
		
        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                if (this.id != value)
                {
                    this.id = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region CustomerCommunicationID
		
        public int CustomerCommunicationID
        {
            get
            {
                return this.customerCommunicationID;
            }
            set
            {
                if (this.customerCommunicationID != value)
                {
                    this.customerCommunicationID = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region DocumentLocation
		
        public string DocumentLocation
        {
            get
            {
                return this.documentLocation;
            }
            set
            {
                // String != compares content, so reassigning an equal location leaves the entity
                // clean.
                if (this.documentLocation != value)
                {
                    this.documentLocation = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region Notes
		
        public string Notes
        {
            get
            {
                return this.notes;
            }
            set
            {
                if (this.notes != value)
                {
                    this.notes = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region DateCreated
		
        public DateTime DateCreated
        {
            get
            {
                return this.dateCreated;
            }
            set
            {
                // DateTime != compares tick values, so setting the same instant again does not
                // mark the entity dirty.
                if (this.dateCreated != value)
                {
                    this.dateCreated = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region LastUpdated
		
        public DateTime LastUpdated
        {
            get
            {
                return this.lastUpdated;
            }
            set
            {
                if (this.lastUpdated != value)
                {
                    this.lastUpdated = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion


        #region DBRowVersion
		
        public byte[] DBRowVersion
        {
            get
            {
                return this.dBRowVersion;
            }
            set
            {
                // Byte arrays compare by reference here, so a new array holding the same bytes
                // still marks the entity dirty.
                if (this.dBRowVersion != value)
                {
                    this.dBRowVersion = value;
                    this.IsDirty = true;
                }
            }
        }
		
        #endregion




				
		/// <summary>
		/// Gets a value indicating whether this instance is dirty, and any child business entities are dirty.
		/// </summary>
		/// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
		public override bool IsDirty
		{
			get
			{
				// There are no child entities to consult, so the reported state is exactly the
				// base flag.
				return base.IsDirty;
			}
		}

        #endregion

		
    }
}
