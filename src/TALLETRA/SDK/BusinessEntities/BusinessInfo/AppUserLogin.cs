/*
 * Holds a login name tied to an application user ID, with creation and update dates and a
 * row-version byte array, as a BaseEntity with change tracking. Each setter assigns and raises
 * IsDirty only when the value differs. The constructors write fields directly and clear the flag
 * last, so a newly built or fully populated object starts clean. IsDirty adds nothing to the base
 * flag because the class holds no related entities.
 */
using System;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.BusinessInfo
{
    public class AppUserLogin : BaseEntity
    {
		#region Attributes
        private int id;
        private int appUserID;
        /// <summary>
        /// Starts as an empty string rather than null, but both the setter and the full constructor
        /// accept null.
        /// </summary>
        private string loginName = string.Empty;
        private DateTime dateCreated = DateTime.Today;
        private DateTime lastUpdated = DateTime.MinValue;
        private byte[] dBRowVersion;
		#endregion

        public AppUserLogin()
        {
			id = 0;
			appUserID = 0;
			loginName = string.Empty;
			dateCreated = DateTime.Today;
			lastUpdated = DateTime.MinValue;
			dBRowVersion = null;
			SetDefaults();
            IsDirty = false;
        }
        public AppUserLogin(int id)
            : this()
        {
			this.id = id;
            IsDirty = false;
        }
        /// <summary>
        /// Fields are written directly after this(), so none of the setters' dirty marking happens;
        /// the flag is cleared again at the end.
        /// </summary>
        public AppUserLogin(int id, int appUserID, string loginName, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion)
            : this()
        {
			this.id = id;
			this.appUserID = appUserID;
			this.loginName = loginName;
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
        public int AppUserID
        {
            get { return appUserID; }
            set
            {
                if (appUserID != value)
                {
                    appUserID = value;
                    IsDirty = true;
                }
            }
        }
        public string LoginName
        {
            get { return loginName; }
            set
            {
                // String != compares contents, so assigning an equal string from another source
                // does not mark the entity dirty.
                if (loginName != value)
                {
                    loginName = value;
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
                // Unlike LoginName, this compares array references, not contents.
                if (dBRowVersion != value)
                {
                    dBRowVersion = value;
                    IsDirty = true;
                }
            }
        }
        public override bool IsDirty
        {
            get
            {
                return base.IsDirty;
            }
        }
    }
}
