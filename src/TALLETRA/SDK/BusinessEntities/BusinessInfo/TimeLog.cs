using System;
using TORSATRA.TALLETRA.SDK.BusinessEntities;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    /// <summary>
    /// A class representing a log of user login and logout times.
    /// </summary>
    public class TimeLog : Base.BaseEntity
    {
        #region Methods

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeLog"/> class.
        /// </summary>
        public TimeLog()
        {
            // The user starts as an empty object rather than null, so IsDirty can read its flag
            // straight away.
            this.id = 0;
            this.appUser = new AppUser();
            this.workstationName = String.Empty;
            // DateTime.MinValue in either time marks a log-on or log-off that has not happened
            // yet.
            this.logOnTime = DateTime.MinValue;
            this.logOffTime = DateTime.MinValue;

            this.dBRowVersion = null;

            this.SetDefaults();
            // The flag is cleared after SetDefaults so that a new log entry does not count as an
            // unsaved change.
            this.IsDirty = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeLog"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public TimeLog(int id) : this()
        {
            this.id = id;
            this.IsDirty = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeLog"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public TimeLog(int id, AppUser appUser, string workstationName, DateTime logOnTime, DateTime logOffTime, byte[] dBRowVersion) : this()
        {
            // The parameterless constructor runs first. A null appUser passed here replaces the
            // default user, and IsDirty treats it as unchanged.
            this.id = id;
            this.appUser = appUser;
            this.workstationName = workstationName;
            this.logOnTime = logOnTime;
            this.logOffTime = logOffTime;
            this.dBRowVersion = dBRowVersion;
            this.IsDirty = false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public int ID
        {
            get { return this.id; }
            set
            {
                if (this.id != value)
                {
                    this.id = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the app user.
        /// </summary>
        /// <value>The app user.</value>
        public AppUser AppUser
        {
            get { return this.appUser; }
            set
            {
                // This compares object references, so pointing the log at a different user
                // instance marks it dirty. Edits inside the same user are picked up by IsDirty
                // instead.
                if (this.appUser != value)
                {
                    this.appUser = value;
                    this.IsDirty = true;
                }
            }

        }

        /// <summary>
        /// Gets or sets the workstation.
        /// </summary>
        /// <value>The workstation.</value>
        public String WorkstationName
        {
            get { return this.workstationName; }
            set
            {
                if (this.workstationName != value)
                {
                    this.workstationName = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the log on time.
        /// </summary>
        /// <value>The log on time.</value>
        public DateTime LogOnTime
        {
            get { return this.logOnTime; }
            set
            {
                if (this.logOnTime != value)
                {
                    this.logOnTime = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the log off time.
        /// </summary>
        /// <value>The log off time.</value>
        public DateTime LogOffTime
        {
            get { return this.logOffTime; }
            set
            {
                if (this.logOffTime != value)
                {
                    this.logOffTime = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the DB row version.
        /// </summary>
        /// <value>The DB row version.</value>
        public byte[] DBRowVersion
        {
            get { return this.dBRowVersion; }
            set
            {
                // Arrays compare by reference, so a new array holding the same bytes still marks
                // the entry dirty.
                if (this.dBRowVersion != value)
                {
                    this.dBRowVersion = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        public override bool IsDirty
        {
            get
            {
                // The entry also counts as dirty when its user has unsaved changes, even if none
                // of the log's own fields changed.
                bool returnFlag = base.IsDirty;
 
                returnFlag |= (this.appUser != null) && (this.appUser.IsDirty);
 
                return returnFlag;
            }
        }

        #endregion

        #endregion

        #region Fields

        private int id;
        private AppUser appUser;

        private String workstationName = String.Empty;
        private DateTime logOnTime = DateTime.MinValue;
        private DateTime logOffTime = DateTime.MinValue;

        byte[] dBRowVersion;

        #endregion

    }
}
