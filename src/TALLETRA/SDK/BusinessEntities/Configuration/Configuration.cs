using System;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ReportInfo;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Configuration
{
    /// <summary>
    /// A class that represents the application configuration.
    /// </summary>
    public class Configuration : Base.BaseEntity
    {
        #region Methods

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Configuration"/> class.
        /// </summary>
        public Configuration()
        {
            // Every field is assigned here even though the field initializers already hold the
            // same values, so the defaults stay in one visible place before SetDefaults runs.
            this.id = 0;
            this.appointmentOptions = new AppointmentOptions();

            this.lastInvoiceNumber = String.Empty;
            this.lastQuoteNumber = String.Empty;
            this.lastFinanceChargeNumber = String.Empty;
            this.lastCashSaleNumber = String.Empty;
            this.lastCustomerPaymentNumber = String.Empty;
            this.lastCustomerCode = String.Empty;
            this.lastItemCode = String.Empty;

            this.lastInvoiceReportTemplate = new ReportTemplate();
            this.lastQuoteReportTemplate = new ReportTemplate();
            this.lastFinanceChargeReportTemplate = new ReportTemplate();
            this.lastCashSaleReportTemplate = new ReportTemplate();

            this.fromName = String.Empty;
            this.fromEmailAddress = String.Empty;

            this.smtpHost = String.Empty;
            this.smtpPort = 25;
            this.smtpUseCredentials = false;
            this.smtpUseSsl = false;
            this.smtpUserName = String.Empty;
            this.smtpPassword = String.Empty;
            // The schedule definition starts as an empty object rather than null, so IsDirty can
            // ask it for its own state straight away.
            this.emailScheduleTemplate = new Base.Definition();

            // A new configuration is stamped with today's date, while LastUpdated stays at
            // DateTime.MinValue, which marks a record that has never been saved.
            this.dateCreated = DateTime.Today;
            this.lastUpdated = DateTime.MinValue;

            // A null row version marks a record that has not yet come from the database.
            this.dBRowVersion = null;

            // SetDefaults runs after the fields are assigned, so any defaults it applies override
            // the values above. It may touch properties that set IsDirty.
            this.SetDefaults();
            // Clearing the flag last means building a fresh instance never counts as an unsaved
            // change. This clears only the object's own flag. Child templates that are already
            // dirty still make IsDirty return true.
            this.IsDirty = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Configuration"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public Configuration(int id) : this()
        {
            // This chains to the parameterless constructor first, so every other field is already
            // defaulted. The flag is cleared again because only the id differs from a new
            // instance.
            this.id = id;
            this.IsDirty = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Configuration"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public Configuration(
            int id,
            AppointmentOptions appointmentOptions,
            string lastInvoiceNumber,
            string lastQuoteNumber,
            string lastFinanceChargeNumber,
            string lastCashSaleNumber,
            string lastCustomerPaymentNumber,
            string lastCustomerCode,
            string lastItemCode,
            ReportTemplate lastInvoiceReportTemplate,
            ReportTemplate lastQuoteReportTemplate,
            ReportTemplate lastFinanceChargeReportTemplate,
            ReportTemplate lastCashSaleReportTemplate,
            string fromName,
            string fromEmailAddress,
            string smtpHost,
            int smtpPort,
            bool smtpUseCredentials,
            bool smtpUseSsl,
            string smtpUserName,
            string smtpPassword,
            Base.Definition emailScheduleTemplate,
            DateTime dateCreated,
            DateTime lastUpdated,
            byte[] dBRowVersion) : this()
        {
            // The parameterless constructor has already run, so any argument left as null replaces
            // a default object with null. IsDirty copes with null templates and a null schedule
            // definition, but a null appointmentOptions is stored unchecked.
            this.id = id;
            this.appointmentOptions = appointmentOptions;

            this.lastInvoiceNumber = lastInvoiceNumber;
            this.lastQuoteNumber = lastQuoteNumber;
            this.lastFinanceChargeNumber = lastFinanceChargeNumber;
            this.lastCashSaleNumber = lastCashSaleNumber;
            this.lastCustomerPaymentNumber = lastCustomerPaymentNumber;
            this.lastCustomerCode = lastCustomerCode;
            this.lastItemCode = lastItemCode;

            this.lastInvoiceReportTemplate = lastInvoiceReportTemplate;
            this.lastQuoteReportTemplate = lastQuoteReportTemplate;
            this.lastFinanceChargeReportTemplate = lastFinanceChargeReportTemplate;
            this.lastCashSaleReportTemplate = lastCashSaleReportTemplate;

            this.fromName = fromName;
            this.fromEmailAddress = fromEmailAddress;

            this.smtpHost = smtpHost;
            this.smtpPort = smtpPort;
            this.smtpUseCredentials = smtpUseCredentials;
            this.smtpUseSsl = smtpUseSsl;
            this.smtpUserName = smtpUserName;
            this.smtpPassword = smtpPassword;
            this.emailScheduleTemplate = emailScheduleTemplate;

            this.dateCreated = dateCreated;
            this.lastUpdated = lastUpdated;

            this.dBRowVersion = dBRowVersion;
            // Loading a stored record through this constructor must not count as an edit, so the
            // flag is reset after all fields are copied in.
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
                // Each setter marks the object dirty only when the value really changes, so
                // assigning the same value again leaves a clean record clean.
                if (this.id != value)
                {
                    this.id = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the appointment options
        /// </summary>
        /// <value>The appointment options</value>
        public AppointmentOptions AppointmentOptions
        {
            get { return this.appointmentOptions; }
            set
            {
                // This compares object references, so replacing the options with a different
                // instance marks the record dirty even if its contents are equal. Changes made
                // inside the current instance are not seen here.
                if (this.appointmentOptions != value)
                {
                    this.appointmentOptions = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the last Invoice number.
        /// </summary>
        /// <value>The last invoice number.</value>
        public String LastInvoiceNumber
        {
            get { return this.lastInvoiceNumber; }
            set
            {
                if (this.lastInvoiceNumber != value)
                {
                    this.lastInvoiceNumber = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the last quote number.
        /// </summary>
        /// <value>The last quote number.</value>
        public String LastQuoteNumber
        {
            get { return this.lastQuoteNumber; }
            set
            {
                if (this.lastQuoteNumber != value)
                {
                    this.lastQuoteNumber = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the last interest charge number.
        /// </summary>
        /// <value>The last interest charge number.</value>
        public String LastFinanceChargeNumber
        {
            get { return this.lastFinanceChargeNumber; }
            set
            {
                if (this.lastFinanceChargeNumber != value)
                {
                    this.lastFinanceChargeNumber = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the last cash sale number.
        /// </summary>
        /// <value>The last cash sale number.</value>
        public String LastCashSaleNumber
        {
            get { return this.lastCashSaleNumber; }
            set
            {
                if (this.lastCashSaleNumber != value)
                {
                    this.lastCashSaleNumber = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the last customer payment number.
        /// </summary>
        /// <value>The last customer payment number.</value>
        public String LastCustomerPaymentNumber
        {
            get { return this.lastCustomerPaymentNumber; }
            set
            {
                if (this.lastCustomerPaymentNumber != value)
                {
                    this.lastCustomerPaymentNumber = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the last customer code.
        /// </summary>
        /// <value>The last customer code.</value>
        public String LastCustomerCode
        {
            get { return this.lastCustomerCode; }
            set
            {
                if (this.lastCustomerCode != value)
                {
                    this.lastCustomerCode = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the last item code.
        /// </summary>
        /// <value>The last item code.</value>
        public String LastItemCode
        {
            get { return this.lastItemCode; }
            set
            {
                if (this.lastItemCode != value)
                {
                    this.lastItemCode = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the last invoice report template.
        /// </summary>
        /// <value>The last invoice report template.</value>
        public ReportTemplate LastInvoiceReportTemplate
        {
            get { return this.lastInvoiceReportTemplate; }
            set
            {
                // The template is compared by reference, and edits inside the same instance are
                // picked up by IsDirty instead.
                if (this.lastInvoiceReportTemplate != value)
                {
                    this.lastInvoiceReportTemplate = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the last quote report template.
        /// </summary>
        /// <value>The last quote report template.</value>
        public ReportTemplate LastQuoteReportTemplate
        {
            get { return this.lastQuoteReportTemplate; }
            set
            {
                if (this.lastQuoteReportTemplate != value)
                {
                    this.lastQuoteReportTemplate = value;
                   this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the last finance charge report template.
        /// </summary>
        /// <value>The last finance charge report template.</value>
        public ReportTemplate LastFinanceChargeReportTemplate
        {
            get { return this.lastFinanceChargeReportTemplate; }
            set
            {
                if (this.lastFinanceChargeReportTemplate != value)
                {
                    this.lastFinanceChargeReportTemplate = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the last cash sale report template.
        /// </summary>
        /// <value>The last cash sale report template.</value>
        public ReportTemplate LastCashSaleReportTemplate
        {
            get { return this.lastCashSaleReportTemplate; }
            set
            {
                if (this.lastCashSaleReportTemplate != value)
                {
                    this.lastCashSaleReportTemplate = value;
                    this.IsDirty = true;
                }
            }

        }

        /// <summary>
        /// Gets or sets the name of the sender used when sending emails.
        /// </summary>
        /// <value>The name of the sender.</value>
        public String FromName
        {
            get { return this.fromName; }
            set
            {
                if (this.fromName != value)
                {
                    this.fromName = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the address of the sender, used when sending emails.
        /// </summary>
        /// <value>The address of the sender.</value>
        public String FromEmailAddress
        {
            get { return this.fromEmailAddress; }
            set
            {
                if (this.fromEmailAddress != value)
                {
                    this.fromEmailAddress = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the SMTP host.
        /// </summary>
        /// <value>The SMTP host.</value>
        public String SmtpHost
        {
            get { return this.smtpHost; }
            set
            {
                if (this.smtpHost != value)
                {
                    this.smtpHost = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the SMTP port.
        /// </summary>
        /// <value>The SMTP port.</value>
        public int SmtpPort
        {
            get { return this.smtpPort; }
            set
            {
                if (this.smtpPort != value)
                {
                    this.smtpPort = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use credentials.
        /// </summary>
        /// <value><c>true</c> if [use credentials]; otherwise, <c>false</c>.</value>
        public bool SmtpUseCredentials
        {
            get { return this.smtpUseCredentials; }
            set
            {
                if (this.smtpUseCredentials != value)
                {
                    this.smtpUseCredentials = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use SSL].
        /// </summary>
        /// <value><c>true</c> if [use SSL]; otherwise, <c>false</c>.</value>
        public bool SmtpUseSsl
        {
            get { return this.smtpUseSsl; }
            set
            {
                if (this.smtpUseSsl != value)
                {
                    this.smtpUseSsl = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the SMTP user.
        /// </summary>
        /// <value>The name of the SMTP user.</value>
        public String SmtpUserName
        {
            get { return this.smtpUserName; }
            set
            {
                if (this.smtpUserName != value)
                {
                    this.smtpUserName = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the SMTP password.
        /// </summary>
        /// <value>The SMTP password.</value>
        public String SmtpPassword
        {
            get { return this.smtpPassword; }
            set
            {
                // String inequality compares the characters, so setting an equal string from
                // another source does not mark the record dirty.
                if (this.smtpPassword != value)
                {
                    this.smtpPassword = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the email schedule report template.
        /// </summary>
        /// <value>The email schedule report template.</value>
        public Base.Definition EmailScheduleTemplate
        {
            get { return this.emailScheduleTemplate; }
            set
            {
                if (this.emailScheduleTemplate != value)
                {
                    this.emailScheduleTemplate = value;
                    this.IsDirty = true;
                }
            }

        }

        /// <summary>
        /// Gets or sets the date created.
        /// </summary>
        /// <value>The date created.</value>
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

        /// <summary>
        /// Gets or sets the last updated.
        /// </summary>
        /// <value>The last updated.</value>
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
                // the record dirty.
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
                // The record is dirty if its own flag is set or if any child definition it holds
                // reports changes. A null child counts as unchanged.
                bool returnFlag = base.IsDirty;

                returnFlag |= (this.lastInvoiceReportTemplate != null) && (this.lastInvoiceReportTemplate.IsDirty);
                returnFlag |= (this.lastQuoteReportTemplate != null) && (this.lastQuoteReportTemplate.IsDirty);
                returnFlag |= (this.lastFinanceChargeReportTemplate != null) && (this.lastFinanceChargeReportTemplate.IsDirty);
                returnFlag |= (this.lastCashSaleReportTemplate != null) && (this.lastCashSaleReportTemplate.IsDirty);
                // AppointmentOptions is not checked here, so changes made inside it do not show up
                // through this property.
                returnFlag |= (this.emailScheduleTemplate != null) && (this.emailScheduleTemplate.IsDirty);
 
                return returnFlag;
            }
        }

        #endregion

        #endregion

        #region Fields

        private int id;
        private AppointmentOptions appointmentOptions;

        private String lastInvoiceNumber = String.Empty;
        private String lastQuoteNumber = String.Empty;
        private String lastFinanceChargeNumber = String.Empty;
        private String lastCashSaleNumber = String.Empty;
        private String lastCustomerPaymentNumber = String.Empty;
        private String lastCustomerCode = String.Empty;
        private String lastItemCode = String.Empty;

        private ReportTemplate lastInvoiceReportTemplate;
        private ReportTemplate lastQuoteReportTemplate;
        private ReportTemplate lastFinanceChargeReportTemplate;
        private ReportTemplate lastCashSaleReportTemplate;

        private string fromName = String.Empty;
        private string fromEmailAddress = String.Empty;

        private string smtpHost = String.Empty;
        /// <summary>
        /// The initializers match the values the parameterless constructor assigns, so a field
        /// keeps the same default whichever runs.
        /// </summary>
        private int smtpPort = 25;
        private bool smtpUseCredentials = false;
        private bool smtpUseSsl = false;
        private string smtpUserName = String.Empty;
        private string smtpPassword = String.Empty;
        private Base.Definition emailScheduleTemplate;

        DateTime dateCreated = DateTime.Today;
        DateTime lastUpdated = DateTime.MinValue;

        byte[] dBRowVersion;

        #endregion

    }
}
