using System;

using TORSATRA.Framework;

using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.Schema;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    // provide behavior for WorkSchedule objects
    public class WorkSchedule : BaseEntity
    {
        #region Member Variables

        // primary key
        int id;

        /// <summary>
        /// The ID fields use 0 to mean not set.
        /// </summary>
        int providerID;

        int resourceID;

        int businessInformationID;

        /// <summary>
        /// MinValue means no exception date; the schedule then applies by weekday through DayValue.
        /// </summary>
        DateTime exceptionDate = DateTime.MinValue;
        
        int dayValue;
        
        /// <summary>
        /// TimeSpan.MinValue marks a time that has not been set.
        /// </summary>
        TimeSpan openTime = TimeSpan.MinValue;
        
        TimeSpan closeTime = TimeSpan.MinValue;
        
        TimeSpan lunchStartTime = TimeSpan.MinValue;
        
        TimeSpan lunchEndTime = TimeSpan.MinValue;
        
        /// <summary>
        /// Unlike the other dates, DateCreated starts at today's date at midnight rather than
        /// MinValue.
        /// </summary>
        DateTime dateCreated = DateTime.Today;
        
        DateTime lastUpdated = DateTime.MinValue;
        
        byte[] dBRowVersion;
        
        #endregion
        #region Constructors

        // default constructor
        public WorkSchedule()
        {
            // initial values
            this.id = 0;

            this.providerID = 0;

            this.resourceID = 0;

            this.businessInformationID = 0;

            this.exceptionDate = DateTime.MinValue;

            this.dayValue = 0;

            this.openTime = TimeSpan.MinValue;

            this.closeTime = TimeSpan.MinValue;

            this.lunchStartTime = TimeSpan.MinValue;

            this.lunchEndTime = TimeSpan.MinValue;

            this.dateCreated = DateTime.Today;

            this.lastUpdated = DateTime.MinValue;

            this.dBRowVersion = null;
            
            // set the initial values based on server defaults
            SetDefaults();

            // this is a new entity, so reset the dirty flag
            base.IsDirty = false;
        }

        // constructor to assign the primary key
        public WorkSchedule(int id)
            : this()
        {
            // The field is assigned directly, not through ID, so the entity stays clean.
            this.id = id;

            // this is a new entity, so reset the dirty flag
            base.IsDirty = false;
        }

        // constructor to assign values for all fields
        public WorkSchedule(int id, int providerID, int resourceID, int businessInformationID, DateTime exceptionDate, int dayValue, System.TimeSpan openTime, System.TimeSpan closeTime, System.TimeSpan lunchStartTime, System.TimeSpan lunchEndTime, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion) : this()
        {
            // Each field is assigned directly, bypassing the setters, so the entity stays clean.
            this.id = id;

            this.providerID = providerID;

            this.resourceID = resourceID;

            this.businessInformationID = businessInformationID;

            this.exceptionDate = exceptionDate;

            this.dayValue = dayValue;

            this.openTime = openTime;

            this.closeTime = closeTime;

            this.lunchStartTime = lunchStartTime;

            this.lunchEndTime = lunchEndTime;

            this.dateCreated = dateCreated;

            this.lastUpdated = lastUpdated;

            this.dBRowVersion = dBRowVersion;

            // this is a new entity, so reset the dirty flag
            base.IsDirty = false;
        }

        #endregion
        // GenerateProperties - start



        // unique key for this table --- [ProviderID, ResourceID, BusinessInformationID, ExceptionDate, DayValue, OpenTime]
        public int ID
        {
            get { return this.id; }
            // Each setter marks the entity dirty only when the value actually changes, so setting
            // a value equal to the current one does not trigger an update.
            set { if (this.id != value) { this.id = value; base.IsDirty = true; } }
        }

        // foreign key to Provider table
        public int ProviderID
        {
            get { return this.providerID; }
            set { if (this.providerID != value) { this.providerID = value; base.IsDirty = true; } }
        }

        // foreign key to Resource table
        public int ResourceID
        {
            get { return this.resourceID; }
            set { if (this.resourceID != value) { this.resourceID = value; base.IsDirty = true; } }
        }

        // foreign key to BusinessInformation table
        public int BusinessInformationID
        {
            get { return this.businessInformationID; }
            set { if (this.businessInformationID != value) { this.businessInformationID = value; base.IsDirty = true; } }
        }

        // only set on the insert (but should only be known for specific exceptions), else use MinValue
        public DateTime ExceptionDate
        {
            get { return this.exceptionDate; }
            set { if (this.exceptionDate != value) { this.exceptionDate = value; base.IsDirty = true; } }
        }

        // 0 = Sunday, 1 = Monday, 2 = Tuesday, 3 = Wednesday, 4 = Thursday, 5 = Friday, 6 = Saturday
        // if ExceptionDate is Set, this is ignored
        public int DayValue
        {
            get { return this.dayValue; }
            set { if (this.dayValue != value) { this.dayValue = value; base.IsDirty = true; } }
        }

        // key for unique -- set in resourced based on rounding values
        public TimeSpan OpenTime
        {
            get { return this.openTime; }
            set { if (this.openTime != value) { this.openTime = value; base.IsDirty = true; } }
        }

        // set in resourced based on rounding values
        public TimeSpan CloseTime
        {
            get { return this.closeTime; }
            set { if (this.closeTime != value) { this.closeTime = value; base.IsDirty = true; } }
        }

        // set in resourced based on rounding values
        public TimeSpan LunchStartTime
        {
            get { return this.lunchStartTime; }
            set { if (this.lunchStartTime != value) { this.lunchStartTime = value; base.IsDirty = true; } }
        }

        // set in resourced based on rounding values
        public TimeSpan LunchEndTime
        {
            get { return this.lunchEndTime; }
            set { if (this.lunchEndTime != value) { this.lunchEndTime = value; base.IsDirty = true; } }
        }

        // set to the current date time on creation
        public DateTime DateCreated
        {
            get { return this.dateCreated; }
            set { if (this.dateCreated != value) { this.dateCreated = value; base.IsDirty = true; } }
        }

        // set to the current date time on every save
        public DateTime LastUpdated
        {
            get { return this.lastUpdated; }
            set { if (this.lastUpdated != value) { this.lastUpdated = value; base.IsDirty = true; } }
        }

        public byte[] DBRowVersion
        {
            get { return this.dBRowVersion; }
            // The array is compared by reference, so a new array with equal bytes still marks the
            // entity dirty.
            set { if (this.dBRowVersion != value) { this.dBRowVersion = value; base.IsDirty = true; } }
        }
        
        #region Persistence Properties
        // set by persistence layer

        public override bool IsDirty
        {
			get
			{
				return base.IsDirty;
			}
        }

        #endregion

        // GenerateProperties - end
    }
}
