/*
 * A change-tracked entity holding an integer key, a category ID, a display order, six text fields,
 * a packed ARGB color, an image, two timestamps and a row-version byte array, plus static helpers
 * that turn the nested enums into short text codes and back. Constructors write the backing fields
 * directly and then clear IsDirty. Every public setter sets IsDirty only when the new value
 * differs, so dirtiness reflects changes made after construction. Clone rebuilds a copy through
 * the full constructor. Color and CreateImage read the packed color value to render a small swatch
 * bitmap.
 */
using System;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Drawing;

using TORSATRA.Framework;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
    /// <summary>
    /// The dirty flag lives in BaseEntity; this class overrides only its getter, so every
    /// assignment to IsDirty below goes to the base class setter.
    /// </summary>
    public class Definition : BaseEntity
    {
        #region Constructors

        // An entity should be constructed in an uninitialized state
        public Definition()
        {
            // The constructor writes the fields rather than the properties so the setters' change
            // checks never run during construction; 0 is the key value an entity has until one is
            // assigned.
            id = 0;
            definitionCategoryID = 0;
            displayOrder = 0;
            // The text fields start empty rather than null, so a fresh entity returns "" from
            // Description, Value1 and the rest until a setter or the data constructor stores
            // something else, including null.
            description = string.Empty;
            shortDescription = string.Empty;
            value1 = string.Empty;
            value2 = string.Empty;
            value3 = string.Empty;
            value4 = string.Empty;
            // A colorValue of 0 equals Color.Empty.ToArgb(), which CreateImage() treats as having
            // no color of its own.
            colorValue = 0;
            // The picture and the row version start as null references and stay null until the
            // data constructor or a setter supplies an object.
            picture = null;
            // DateTime.Today is the current local date with the time at 00:00:00, so two entities
            // built on the same day get equal creation stamps.
            dateCreated = System.DateTime.Today;
            lastUpdated = System.DateTime.MinValue;
            dBRowVersion = null;

            // SetDefaults runs after the literal resets, so anything it assigns wins over them. It
            // runs before IsDirty is cleared, so changes it makes through setters do not leave a
            // new entity marked dirty.
            SetDefaults();

            // Mark not dirty -- constructors shouldn't generate any change events
            IsDirty = false;
        }

        // Construct an entity matching the specified PrimaryKey
        public Definition(int id)
            : this()
        {
            // Set the primary key
            this.id = id;

            // Mark not dirty -- constructors shouldn't generate any change events
            IsDirty = false;
        }

        // Construct a new entity initialized with data from the database
        public Definition( 
            int id, 
            int definitionCategoryID, 
            int displayOrder, 
            string description, 
            string shortDescription, 
            string value1, 
            string value2, 
            string value3, 
            string value4, 
            int colorValue, 
            System.Drawing.Image picture, 
            System.DateTime dateCreated, 
            System.DateTime lastUpdated, 
            Byte[] dBRowVersion)
            : this()
        {
            // Set the primary key 
            this.id = id;
 
            // this() has already run, including SetDefaults, so each argument overwrites whatever
            // default was set there.
            this.definitionCategoryID = definitionCategoryID;
            this.displayOrder = displayOrder;
            this.description = description;
            this.shortDescription = shortDescription;
            this.value1 = value1;
            this.value2 = value2;
            this.value3 = value3;
            this.value4 = value4;
            this.colorValue = colorValue;
            // The Image and the byte array are stored as the caller's references, with no copy
            // made, so the caller and this entity share the same objects.
            this.picture = picture;
            this.dateCreated = dateCreated;
            this.lastUpdated = lastUpdated;
            // The row version arrives as a raw byte array and is only carried here; nothing in
            // this class reads its contents.
            this.dBRowVersion = dBRowVersion;


            // Mark not dirty -- constructors shouldn't generate any change events
            IsDirty = false;
        }

        #endregion

        #region Properties


        // A property named ID on the entity Definition, bind to the database field ID
        public int ID
        {
            // Getters return the backing field directly and never touch IsDirty.
            get
            {
                return id;
            }

            set
            {
                // Assigning the value already held leaves IsDirty untouched, so setting ID to 5 on
                // an entity that already holds 5 is not a change. The setters only ever set the
                // flag to true, never back to false.
                if ( id != value )
                {
                    id = value;
                    // Marking dirty after the field is stored means a reader who sees IsDirty true
                    // also sees the new value.
                    IsDirty = true;
                }
            }
        }

        // A property named DefinitionCategoryID on the entity Definition, bind to the database field DefinitionCategoryID
        public int DefinitionCategoryID
        {
            get
            {
                return definitionCategoryID;
            }

            set
            {
                // The int comparison is by value, so any assignment that ends with the same
                // number, such as restoring an original category ID, does not flag a change.
                if ( definitionCategoryID != value )
                {
                    definitionCategoryID = value;
                    IsDirty = true;
                }
            }
        }

        // A property named DisplayOrder on the entity Definition, bind to the database field DisplayOrder
        public int DisplayOrder
        {
            get
            {
                return displayOrder;
            }

            set
            {
                // DisplayOrder accepts any int, including negative numbers and duplicates; no
                // range or uniqueness is enforced here.
                if ( displayOrder != value )
                {
                    displayOrder = value;
                    IsDirty = true;
                }
            }
        }

        // A property named Description on the entity Definition, bind to the database field Description
        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                // The string != operator compares contents, so an equal string built elsewhere is
                // not a change. Null and "" differ, so setting null on a fresh entity marks it
                // dirty.
                if ( description != value )
                {
                    description = value;
                    IsDirty = true;
                }
            }
        }

        // A property named ShortDescription on the entity Definition, bind to the database field ShortDescription
        public string ShortDescription
        {
            get
            {
                return shortDescription;
            }

            set
            {
                // The same content comparison applies here: "ABC" replacing "ABC" is ignored,
                // while "abc" counts as a change because string equality is case-sensitive.
                if ( shortDescription != value )
                {
                    shortDescription = value;
                    IsDirty = true;
                }
            }
        }

        // A property named Value1 on the entity Definition, bind to the database field Value1
        public string Value1
        {
            get
            {
                return value1;
            }

            set
            {
                // Value1 through Value4 share this pattern and place no limit on length or
                // content.
                if ( value1 != value )
                {
                    value1 = value;
                    IsDirty = true;
                }
            }
        }

        // A property named Value2 on the entity Definition, bind to the database field Value2
        public string Value2
        {
            get
            {
                return value2;
            }

            set
            {
                if ( value2 != value )
                {
                    value2 = value;
                    IsDirty = true;
                }
            }
        }

        // A property named Value3 on the entity Definition, bind to the database field Value3
        public string Value3
        {
            get
            {
                return value3;
            }

            set
            {
                if ( value3 != value )
                {
                    value3 = value;
                    IsDirty = true;
                }
            }
        }

        // A property named Value4 on the entity Definition, bind to the database field Value4
        public string Value4
        {
            get
            {
                return value4;
            }

            set
            {
                if ( value4 != value )
                {
                    value4 = value;
                    IsDirty = true;
                }
            }
        }

        // A property named ColorValue on the entity Definition, bind to the database field ColorValue
        public int ColorValue
        {
            get
            {
                return colorValue;
            }

            set
            {
                // ColorValue is the packed form that the Color property writes through, so a Color
                // assignment also marks the entity dirty only when the ARGB number changes.
                if ( colorValue != value )
                {
                    colorValue = value;
                    IsDirty = true;
                }
            }
        }

        // A property named Picture on the entity Definition, bind to the database field Picture
        public Image Picture
        {
            get
            {
                return picture;
            }

            set
            {
                // Image is compared by reference. A different Image object with identical pixels
                // still counts as a change, and the entity keeps the caller's object rather than a
                // copy.
                if ( picture != value )
                {
                    picture = value;
                    IsDirty = true;
                }
            }
        }

        // A property named DateCreated on the entity Definition, bind to the database field DateCreated
        public System.DateTime DateCreated
        {
            get
            {
                return dateCreated;
            }

            set
            {
                // DateTime values compare by their ticks, so reassigning the same instant is
                // ignored.
                if ( dateCreated != value )
                {
                    dateCreated = value;
                    IsDirty = true;
                }
            }
        }

        // A property named LastUpdated on the entity Definition, bind to the database field LastUpdated
        public System.DateTime LastUpdated
        {
            get
            {
                return lastUpdated;
            }

            set
            {
                if ( lastUpdated != value )
                {
                    lastUpdated = value;
                    IsDirty = true;
                }
            }
        }

        // A property named DBRowVersion on the entity Definition, bind to the database field RowVersion
        public Byte[] DBRowVersion
        {
            get
            {
                return dBRowVersion;
            }

            set
            {
                // A byte array is compared by reference, so a new array holding the same bytes
                // still marks the entity dirty.
                if ( dBRowVersion != value )
                {
                    dBRowVersion = value;
                    IsDirty = true;
                }
            }
        }

        // A property which indicates whether the entity has been changed from it's initial state
        public override bool IsDirty
        {
            // Only the getter is overridden; reads go to the base value, and writes fall through
            // to the base setter.
            get
            {
                return base.IsDirty;
            }
        }

        /// <summary>
        /// Clone copies the current field values, not the original loaded ones, into a new entity
        /// through the full constructor.
        /// </summary>
        public Definition Clone()
        {
            // The full constructor clears IsDirty, so a clone of a dirty entity starts clean. The
            // picture and row-version references are passed as they are, so both entities share
            // those two objects; the strings are immutable, so sharing them has no such effect.
            return new Definition(
                id, 
                definitionCategoryID, 
                displayOrder, 
                description, 
                shortDescription, 
                value1, 
                value2, 
                value3, 
                value4, 
                colorValue, 
                picture, 
                dateCreated, 
                lastUpdated, 
                dBRowVersion);
        }

        #endregion

        #region Fields
        // Fields contain unadorned values which are used to store property values
        // they should not be directly exposed to outside consumers of this class.

        int id;
        int definitionCategoryID;
        int displayOrder;
        /// <summary>
        /// In C#, these initializers run before the BaseEntity constructor, and the parameterless
        /// constructor then assigns the same values again.
        /// </summary>
        string description = string.Empty;
        string shortDescription = string.Empty;
        string value1 = string.Empty;
        string value2 = string.Empty;
        string value3 = string.Empty;
        string value4 = string.Empty;
        /// <summary>
        /// colorValue holds Color.ToArgb() as a signed int with alpha in the high byte, so opaque
        /// colors are negative; for example, opaque red 0xFFFF0000 is stored as -65536.
        /// </summary>
        int colorValue;
        Image picture;
        /// <summary>
        /// This is the same starting value the parameterless constructor assigns, so both paths
        /// agree on the creation stamp.
        /// </summary>
        System.DateTime dateCreated = System.DateTime.Today;
        System.DateTime lastUpdated = System.DateTime.MinValue;
        Byte[] dBRowVersion;



        #endregion

        #region Definition values

        // Appointment statuses
        public enum AppointmentStatus
        {
            /// <summary>
            /// The trailing codes are the strings produced and accepted by the AppointmentStatus
            /// helpers below. The members themselves take the integer values 0 to 4 in declaration
            /// order.
            /// </summary>
            Scheduled,          //!< SC
            Complete,           //!< CO
            NoShow,             //!< NO
            Tentative,          //!< TN
            Blockout            //!< BK
        }

        // Communication type
        public enum CommunicationType
        {
            Mail,               //!< MAL
            Email,              //!< EML
            Phone,              //!< PHN
            Fax,                //!< FAX
            Other               //!< OTH
        }

        // Contact type
        public enum ContactType
        {
            /// <summary>
            /// ContactType converts through the single-letter codes E, R and O in its helpers, not
            /// through two- or three-letter codes.
            /// </summary>
            Employer,
            Referral,
            Other
        }

        // External source type
        public enum ExternalSourceType
        {
            /// <summary>
            /// Some codes here contain underscores, and the ExternalSourceType helpers match them
            /// exactly, underscores included.
            /// </summary>
            SBA,                //!< SBA
            Quickbooks,         //!< QB
            GoogleCalendar,     //!< GOO_CAL
            OutlookContacts,    //!< OUT_CNT
            OutlookEmail,       //!< OUT_EML
            OutlookCalendar,    //!< OUT_CAL
            RMS                 //!< RMS
        }

        // Finance charge calculation method
        public enum FinanceChargeCalculationMethod
        {
            InvoiceDueDate,     //!< DD
            InvoiceDate         //!< ID
        }

        // Gender type
        public enum Gender
        {
            /// <summary>
            /// The helper ShortDescriptionToGender reads the codes M, F and U for these members.
            /// </summary>
            Female,
            Male,
            Unknown
        }

        // Invoice entry type
        public enum InvoiceEntryType
        {
            Item,               //!< ITM
            Comment,            //!< CMT
            /// <summary>
            /// The code FC is also used by InvoiceType and SynchronizationEntityType; codes are
            /// unique only within one enum, so a code must go to the converter for the enum it was
            /// written from.
            /// </summary>
            FinanceCharge,      //!< FC
            SalesTax            //!< TAX
        }

        // Invoice type
        public enum InvoiceType
        {
            Invoice,            //!< INV
            Quote,              //!< QUO
            /// <summary>
            /// Codes INV and CS here also appear in ItemType, TemplateType, TenderType and
            /// SynchronizationEntityType, each mapping to a different member there.
            /// </summary>
            FinanceCharge,      //!< FC
            CashSale            //!< CS
        }

        // Item type
        public enum ItemType
        {
            Time,               //!< TIME
            Inventory,          //!< INV
            NonInventory        //!< NONINV
        }

        // Print archive type
        public enum PrintArchiveType
        {
            BankDepositTicket,
            CustomerBillingStatement
        }

        // Quote status
        public enum QuoteStatus
        {
            /// <summary>
            /// OP is shared with TaskStatus.Open, and CL with SynchronizationAction.CreateLocal.
            /// </summary>
            Open,               //!< OP
            Closed,             //!< CL
            Rejected            //!< RJ
        }

        // Referral type
        public enum ReferralType
        {
            Customer,
            Other
        }

        // Synchronization action
        public enum SynchronizationAction
        {
            /// <summary>
            /// CR and CL here clash with TenderType.Credit and QuoteStatus.Closed, and NO with
            /// AppointmentStatus.NoShow.
            /// </summary>
            CopyLocalToRemote,  //!< L2R
            CopyRemoteToLocal,  //!< R2L
            CreateRemote,       //!< CR
            CreateLocal,        //!< CL
            DeleteRemote,       //!< DR
            DeleteLocal,        //!< DL
            MergeLocalAndRemote, //!< MG
            /// <summary>
            /// None is a real member and is also what ShortDescriptionToSynchronizationAction falls
            /// back to for an unmatched code.
            /// </summary>
            None                //!< NO
        }

        // Synchronization entity type
        public enum SynchronizationEntityType
        {
            /// <summary>
            /// The declaration order here differs from the case order in the helpers, which has no
            /// effect on the mapping. The reverse helper falls back to Customer, not to Item, the
            /// first member.
            /// </summary>
            Item,                       //!< ITM
            Customer,                   //!< CUS
            User,                       //!< USR
            Invoice,                    //!< INV
            CashSale,                   //!< CS
            FinanceCharge,              //!< FC
            /// <summary>
            /// CashSalePayment uses CSP and CashSale uses CS; because switch matches whole strings,
            /// the shared prefix never confuses them.
            /// </summary>
            CashSalePayment,            //!< CSP
            CustomerPayment,            //!< CP
            Appointment,                //!< APP
            Contact,                    //!< CNT
            CustomerCommunicationIn,    //!< CCI
            CustomerCommunicationOut,   //!< CCO
            Provider                    //!< PRV
        }

        // Task status
        public enum TaskStatus
        {
            Open,               //!< OP
            /// <summary>
            /// CP is shared with SynchronizationEntityType.CustomerPayment.
            /// </summary>
            Completed,          //!< CP
            Postponed           //!< PP
        }

        // Task type
        public enum TaskType
        {
            /// <summary>
            /// UserDefined is the only member, and the reverse helper also maps an empty code to
            /// it.
            /// </summary>
            UserDefined         //!< UD
        }

        // Template type
        public enum TemplateType
        {
            Report,             //!< RPT
            Invoice,            //!< INV
            Statement           //!< STM
        }

        // Tender type
        public enum TenderType
        {
            /// <summary>
            /// These are the codes TenderTypeToShortDescription writes and
            /// ShortDescriptionToTenderType reads back.
            /// </summary>
            Cash,               //!< CS
            Check,              //!< CH
            Credit,             //!< CR
            Debit               //!< DB
        }

        /// <summary>
        /// Each declared member maps to its code, and the code converts back to the same member
        /// through ShortDescriptionToAppointmentStatus. A value outside the declared members, such
        /// as (AppointmentStatus)9, reaches the default branch.
        /// </summary>
        public static string AppointmentStatusToShortDescription(AppointmentStatus appointmentStatus)
        {
            switch (appointmentStatus)
            {
                case AppointmentStatus.Complete:
                    return "CO";

                case AppointmentStatus.NoShow:
                    return "NO";

                case AppointmentStatus.Scheduled:
                    return "SC";

                case AppointmentStatus.Tentative:
                    return "TN";

                case AppointmentStatus.Blockout:
                    return "BK";

                default:
                    // If ArgumentValidation.UnexpectedEnum returns, control continues past the
                    // switch to the string.Empty result below.
                    ArgumentValidation.UnexpectedEnum(typeof(AppointmentStatus), appointmentStatus);
                    break;
            }

            // Only the default branch reaches this line, so an empty result means the input was
            // not a declared member.
            return string.Empty;
        }

        /// <summary>
        /// The match is exact and case-sensitive: "SC" gives Scheduled, while "sc" or "SC " falls
        /// to the default branch, and null matches no case either.
        /// </summary>
        public static AppointmentStatus ShortDescriptionToAppointmentStatus(string shortDescription)
        {
            switch (shortDescription)
            {
                case "CO":
                    return AppointmentStatus.Complete;

                case "NO":
                    return AppointmentStatus.NoShow;

                case "SC":
                    return AppointmentStatus.Scheduled;

                case "TN":
                    return AppointmentStatus.Tentative;

                case "BK":
                    return AppointmentStatus.Blockout;

                default:
                    ArgumentValidation.Fail(string.Format("Invalid short description [{0}] for AppointmentStatus.", shortDescription));
                    break;
            }

            // This line is reached only when the Fail call returns. The result then equals the one
            // for "CO", so callers cannot tell the two apart from the return value alone.
            return AppointmentStatus.Complete;
        }

        /// <summary>
        /// This switch has no default branch; any unmatched code, including null and "", drops out
        /// of the switch to the Fail call.
        /// </summary>
        public static ContactType ShortDescriptionToContactType(string shortDescription)
        {
            switch (shortDescription)
            {
                case "E":
                    return ContactType.Employer;

                case "R":
                    return ContactType.Referral;

                case "O":
                    return ContactType.Other;
            }

            ArgumentValidation.Fail(string.Format("Unknown ContactType [{0}]", shortDescription));
            // This line is reached only when Fail returns, giving the same result as "O".
            return ContactType.Other;
        }

        /// <summary>
        /// The method builds the result in a local instead of returning from each case. The local
        /// stays string.Empty only on the default path.
        /// </summary>
        public static string ContactTypeToShortDescription(ContactType contactType)
        {
            string ret = string.Empty; ;

            switch (contactType)
            {
                case ContactType.Employer:
                    ret = "E";
                    break;

                case ContactType.Referral:
                    ret = "R";
                    break;

                case ContactType.Other:
                    ret = "O";
                    break;

                default:
                    ArgumentValidation.Fail(string.Format("Unknown ContactType {0}", contactType.ToString()));
                    break;
            }


            return ret;
        }

        /// <summary>
        /// "U" and the empty string both give Unknown, so a blank stored value reads as Unknown
        /// without reaching Fail, while "m" or null does reach it.
        /// </summary>
        public static Gender ShortDescriptionToGender(string shortDescription)
        {
            switch (shortDescription)
            {
                case "M":
                    return Gender.Male;

                case "F":
                    return Gender.Female;

                case "U":
                    return Gender.Unknown;

                case "":
                    return Gender.Unknown;
            }

            ArgumentValidation.Fail(string.Format("Unknown GenderType [{0}]", shortDescription));
            // This line is reached only when Fail returns for an unmatched code, and it gives the
            // same Unknown as a valid "U".
            return Gender.Unknown;
        }

        /// <summary>
        /// This method is the inverse of TaskStatusToShortDescription: OP, CP and PP round-trip to
        /// Open, Completed and Postponed.
        /// </summary>
        public static TaskStatus ShortDescriptionToTaskStatus(string shortDescription)
        {
            switch (shortDescription)
            {
                case "OP":
                    return TaskStatus.Open;

                case "CP":
                    return TaskStatus.Completed;

                case "PP":
                    return TaskStatus.Postponed;

                default:
                    ArgumentValidation.Fail(string.Format("Invalid short description [{0}] for TaskStatus.", shortDescription));
                    break;
            }

            // This line is reached only when the Fail call returns; the result matches the one for
            // "OP".
            return TaskStatus.Open;
        }

        /// <summary>
        /// The codes are the same strings the reverse method accepts, so writing and then reading a
        /// TaskStatus returns the same member.
        /// </summary>
        public static string TaskStatusToShortDescription(TaskStatus taskStatus)
        {
            switch (taskStatus)
            {
                case TaskStatus.Open:
                    return "OP";

                case TaskStatus.Completed:
                    return "CP";

                case TaskStatus.Postponed:
                    return "PP";

                default:
                    ArgumentValidation.UnexpectedEnum(typeof(TaskStatus), taskStatus);
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// "" and "UD" share one case label, so both return UserDefined without reaching Fail.
        /// </summary>
        public static TaskType ShortDescriptionToTaskType(string shortDescription)
        {
            switch (shortDescription)
            {
                case "":
                case "UD":
                    return TaskType.UserDefined;

                default:
                    ArgumentValidation.Fail(string.Format("Invalid short description [{0}] for TaskType.", shortDescription));
                    break;
            }

            return TaskType.UserDefined;
        }

        /// <summary>
        /// UserDefined is written as "UD", never as the empty string the reverse method also
        /// accepts.
        /// </summary>
        public static string TaskTypeToShortDescription(TaskType taskType)
        {
            switch (taskType)
            {
                case TaskType.UserDefined:
                    return "UD";

                default:
                    ArgumentValidation.UnexpectedEnum(typeof(TaskType), taskType);
                    break;
            }

            return string.Empty;
        }

        #endregion // Definition values

        #region Miscellaneous Helpers

        // helper function for TenderType -> short description
        public static string TenderTypeToShortDescription(TenderType tenderType)
        {
            // Each declared member maps to a two-letter code, and a cast integer outside them
            // reaches UnexpectedEnum.
            switch (tenderType)
            {
                case TenderType.Cash:
                    return "CS";

                case TenderType.Check:
                    return "CH";

                case TenderType.Credit:
                    return "CR";

                case TenderType.Debit:
                    return "DB";

                default:
                    ArgumentValidation.UnexpectedEnum(typeof(TenderType), tenderType);
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// This method is the inverse of TenderTypeToShortDescription; an unmatched or differently
        /// cased code falls to Fail.
        /// </summary>
        public static TenderType ShortDescriptionToTenderType(string shortDescription)
        {
            switch (shortDescription)
            {
                case "CS":
                    return TenderType.Cash;

                case "CH":
                    return TenderType.Check;

                case "CR":
                    return TenderType.Credit;

                case "DB":
                    return TenderType.Debit;

                default:
                    ArgumentValidation.Fail(string.Format("Invalid short description [{0}] for TenderType.", shortDescription));
                    break;
            }

            // This line is reached only when Fail returns, and it yields Cash, the same as "CS".
            return TenderType.Cash;
        }

        /// <summary>
        /// The codes here differ in length, TIME and NONINV against INV, and are matched as whole
        /// strings by the reverse method.
        /// </summary>
        public static string ItemTypeToShortDescription(ItemType itemType)
        {
            switch (itemType)
            {
                case ItemType.Inventory:
                    return "INV";

                case ItemType.NonInventory:
                    return "NONINV";

                case ItemType.Time:
                    return "TIME";

                default:
                    ArgumentValidation.UnexpectedEnum(typeof(ItemType), itemType);
                    break;
            }

            return string.Empty;
        }

        public static ItemType ShortDescriptionToItemType(string shortDescription)
        {
            switch (shortDescription)
            {
                case "INV":
                    return ItemType.Inventory;

                case "NONINV":
                    return ItemType.NonInventory;

                case "TIME":
                    return ItemType.Time;

                default:
                    ArgumentValidation.Fail(string.Format("Invalid short description [{0}] for ItemType.", shortDescription));
                    break;
            }

            // This line is reached only when Fail returns; the fallback is Inventory, not Time,
            // the first declared member.
            return ItemType.Inventory;
        }

        /// <summary>
        /// INV, QUO, FC and CS round-trip through ShortDescriptionToInvoiceType.
        /// </summary>
        public static string InvoiceTypeToShortDescription(InvoiceType invoiceType)
        {
            switch (invoiceType)
            {
                case InvoiceType.Invoice:
                    return "INV";

                case InvoiceType.Quote:
                    return "QUO";

                case InvoiceType.FinanceCharge:
                    return "FC";

                case InvoiceType.CashSale:
                    return "CS";

                default:
                    ArgumentValidation.UnexpectedEnum(typeof(InvoiceType), invoiceType);
                    break;
            }

            return string.Empty;
        }

        public static InvoiceType ShortDescriptionToInvoiceType(string shortDescription)
        {
            switch (shortDescription)
            {
                case "INV":
                    return InvoiceType.Invoice;

                case "QUO":
                    return InvoiceType.Quote;

                case "FC":
                    return InvoiceType.FinanceCharge;

                case "CS":
                    return InvoiceType.CashSale;

                default:
                    ArgumentValidation.Fail(string.Format("Invalid short description [{0}] for InvoiceType.", shortDescription));
                    break;
            }

            // The Invoice fallback is reached only when Fail returns.
            return InvoiceType.Invoice;
        }

        /// <summary>
        /// QuoteStatus codes round-trip through ShortDescriptionToQuoteStatus.
        /// </summary>
        public static string QuoteStatusToShortDescription(QuoteStatus quoteStatus)
        {
            switch (quoteStatus)
            {
                case QuoteStatus.Open:
                    return "OP";

                case QuoteStatus.Closed:
                    return "CL";

                case QuoteStatus.Rejected:
                    return "RJ";

                default:
                    ArgumentValidation.UnexpectedEnum(typeof(QuoteStatus), quoteStatus);
                    break;
            }

            return string.Empty;
        }

        public static QuoteStatus ShortDescriptionToQuoteStatus(string shortDescription)
        {
            switch (shortDescription)
            {
                case "OP":
                    return QuoteStatus.Open;

                case "CL":
                    return QuoteStatus.Closed;

                case "RJ":
                    return QuoteStatus.Rejected;

                default:
                    ArgumentValidation.Fail(string.Format("Invalid short description [{0}] for QuoteStatus.", shortDescription));
                    break;
            }

            // This line is reached only when Fail returns, giving the same result as "OP".
            return QuoteStatus.Open;
        }

        /// <summary>
        /// ITM, CMT, FC and TAX round-trip through ShortDescriptionToInvoiceEntryType.
        /// </summary>
        public static string InvoiceEntryTypeToShortDescription(InvoiceEntryType invoiceEntryType)
        {
            switch (invoiceEntryType)
            {
                case InvoiceEntryType.Item:
                    return "ITM";

                case InvoiceEntryType.Comment:
                    return "CMT";

                case InvoiceEntryType.FinanceCharge:
                    return "FC";

                case InvoiceEntryType.SalesTax:
                    return "TAX";

                default:
                    ArgumentValidation.UnexpectedEnum(typeof(InvoiceEntryType), invoiceEntryType);
                    break;
            }

            return string.Empty;
        }

        public static InvoiceEntryType ShortDescriptionToInvoiceEntryType(string shortDescription)
        {
            switch (shortDescription)
            {
                case "ITM":
                    return InvoiceEntryType.Item;

                case "CMT":
                    return InvoiceEntryType.Comment;

                case "FC":
                    return InvoiceEntryType.FinanceCharge;

                case "TAX":
                    return InvoiceEntryType.SalesTax;

                default:
                    ArgumentValidation.Fail(string.Format("Invalid short description [{0}] for InvoiceEntryType.", shortDescription));
                    break;
            }

            // This line is reached only when Fail returns, giving the same result as "ITM".
            return InvoiceEntryType.Item;
        }

        /// <summary>
        /// RPT, INV and STM round-trip through ShortDescriptionToTemplateType.
        /// </summary>
        public static string TemplateTypeToShortDescription(TemplateType templateType)
        {
            switch (templateType)
            {
                case TemplateType.Report:
                    return "RPT";

                case TemplateType.Invoice:
                    return "INV";

                case TemplateType.Statement:
                    return "STM";

                default:
                    ArgumentValidation.UnexpectedEnum(typeof(TemplateType), templateType);
                    break;
            }

            return string.Empty;
        }

        public static TemplateType ShortDescriptionToTemplateType(string shortDescription)
        {
            switch (shortDescription)
            {
                case "RPT":
                    return TemplateType.Report;

                case "INV":
                    return TemplateType.Invoice;

                case "STM":
                    return TemplateType.Statement;

                default:
                    ArgumentValidation.Fail(string.Format("Invalid short description [{0}] for TemplateType.", shortDescription));
                    break;
            }

            // This line is reached only when Fail returns, giving the same result as "RPT".
            return TemplateType.Report;
        }

        /// <summary>
        /// Each of the seven declared members maps to a distinct code, and the reverse method
        /// accepts exactly these strings.
        /// </summary>
        public static string ExternalSourceTypeToShortDescription(ExternalSourceType externalSourceType)
        {
            switch (externalSourceType)
            {
                case ExternalSourceType.SBA:
                    return "SBA";

                case ExternalSourceType.Quickbooks:
                    return "QB";

                case ExternalSourceType.GoogleCalendar:
                    return "GOO_CAL";

                case ExternalSourceType.OutlookContacts:
                    return "OUT_CNT";

                case ExternalSourceType.OutlookEmail:
                    return "OUT_EML";

                case ExternalSourceType.OutlookCalendar:
                    return "OUT_CAL";

                case ExternalSourceType.RMS:
                    return "RMS";

                default:
                    ArgumentValidation.UnexpectedEnum(typeof(ExternalSourceType), externalSourceType);
                    break;
            }

            return string.Empty;
        }

        public static ExternalSourceType ShortDescriptionToExternalSourceType(string shortDescription)
        {
            switch (shortDescription)
            {
                case "SBA":
                    return ExternalSourceType.SBA;

                case "QB":
                    return ExternalSourceType.Quickbooks;

                case "GOO_CAL":
                    return ExternalSourceType.GoogleCalendar;

                case "OUT_CNT":
                    return ExternalSourceType.OutlookContacts;

                case "OUT_EML":
                    return ExternalSourceType.OutlookEmail;

                case "OUT_CAL":
                    return ExternalSourceType.OutlookCalendar;

                case "RMS":
                    return ExternalSourceType.RMS;

                default:
                    ArgumentValidation.Fail(string.Format("Invalid short description [{0}] for ExternalSourceType.", shortDescription));
                    break;
            }

            // This line is reached only when Fail returns, giving the same result as "SBA".
            return ExternalSourceType.SBA;
        }

        /// <summary>
        /// Each of the thirteen declared members maps to a distinct code here, and the reverse
        /// method maps each code back to the same member.
        /// </summary>
        public static string SynchronizationEntityTypeToShortDescription(SynchronizationEntityType synchronizationEntityType)
        {
            switch (synchronizationEntityType)
            {
                case SynchronizationEntityType.Item:
                    return "ITM";

                case SynchronizationEntityType.Customer:
                    return "CUS";

                case SynchronizationEntityType.User:
                    return "USR";

                case SynchronizationEntityType.Invoice:
                    return "INV";

                case SynchronizationEntityType.CashSale:
                    return "CS";

                case SynchronizationEntityType.FinanceCharge:
                    return "FC";

                case SynchronizationEntityType.CustomerPayment:
                    return "CP";

                case SynchronizationEntityType.CashSalePayment:
                    return "CSP";

                case SynchronizationEntityType.Appointment:
                    return "APP";

                case SynchronizationEntityType.Contact:
                    return "CNT";

                case SynchronizationEntityType.CustomerCommunicationIn:
                    return "CCI";

                case SynchronizationEntityType.CustomerCommunicationOut:
                    return "CCO";

                case SynchronizationEntityType.Provider:
                    return "PRV";

                default:
                    ArgumentValidation.UnexpectedEnum(typeof(SynchronizationEntityType), synchronizationEntityType);
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Matching is on the whole string, so "CS" gives CashSale and "CSP" gives CashSalePayment.
        /// </summary>
        public static SynchronizationEntityType ShortDescriptionToSynchronizationEntityType(string shortDescription)
        {
            switch (shortDescription)
            {
                case "ITM":
                    return SynchronizationEntityType.Item;

                case "CUS":
                    return SynchronizationEntityType.Customer;

                case "USR":
                    return SynchronizationEntityType.User;

                case "INV":
                    return SynchronizationEntityType.Invoice;

                case "CS":
                    return SynchronizationEntityType.CashSale;

                case "FC":
                    return SynchronizationEntityType.FinanceCharge;

                case "CP":
                    return SynchronizationEntityType.CustomerPayment;

                case "CSP":
                    return SynchronizationEntityType.CashSalePayment;

                case "APP":
                    return SynchronizationEntityType.Appointment;

                case "CNT":
                    return SynchronizationEntityType.Contact;

                case "CCI":
                    return SynchronizationEntityType.CustomerCommunicationIn;

                case "CCO":
                    return SynchronizationEntityType.CustomerCommunicationOut;

                case "PRV":
                    return SynchronizationEntityType.Provider;

                default:
                    ArgumentValidation.Fail(string.Format("Invalid short description [{0}] for SynchronizationEntityType.", shortDescription));
                    break;
            }

            // This line is reached only when Fail returns; it gives Customer, the same as "CUS".
            return SynchronizationEntityType.Customer;
        }

        /// <summary>
        /// Each of the eight declared members, None included, has its own code, and the reverse
        /// method maps every one back.
        /// </summary>
        public static string SynchronizationActionToShortDescription(SynchronizationAction synchronizationAction)
        {
            switch (synchronizationAction)
            {
                case SynchronizationAction.CopyLocalToRemote:
                    return "L2R";

                case SynchronizationAction.CopyRemoteToLocal:
                    return "R2L";

                case SynchronizationAction.CreateLocal:
                    return "CL";

                case SynchronizationAction.CreateRemote:
                    return "CR";

                case SynchronizationAction.DeleteLocal:
                    return "DL";

                case SynchronizationAction.DeleteRemote:
                    return "DR";

                case SynchronizationAction.MergeLocalAndRemote:
                    return "MG";

                case SynchronizationAction.None:
                    return "NO";

                default:
                    ArgumentValidation.UnexpectedEnum(typeof(SynchronizationAction), synchronizationAction);
                    break;
            }

            return string.Empty;
        }

        public static SynchronizationAction ShortDescriptionToSynchronizationAction(string shortDescription)
        {
            switch (shortDescription)
            {
                case "L2R":
                    return SynchronizationAction.CopyLocalToRemote;

                case "R2L":
                    return SynchronizationAction.CopyRemoteToLocal;

                case "CL":
                    return SynchronizationAction.CreateLocal;

                case "CR":
                    return SynchronizationAction.CreateRemote;

                case "DL":
                    return SynchronizationAction.DeleteLocal;

                case "DR":
                    return SynchronizationAction.DeleteRemote;

                case "MG":
                    return SynchronizationAction.MergeLocalAndRemote;

                case "NO":
                    return SynchronizationAction.None;

                default:
                    ArgumentValidation.Fail(string.Format("Invalid short description [{0}] for SynchronizationAction.", shortDescription));
                    break;
            }

            // This line is reached only when Fail returns, giving the same None as "NO".
            return SynchronizationAction.None;
        }

        /// <summary>
        /// InvoiceDate is written as "ID" and InvoiceDueDate as "DD"; the reverse method maps both
        /// back.
        /// </summary>
        public static string FinanceChargeCalculationMethodToShortDescription(FinanceChargeCalculationMethod financeChargeCalculationMethod)
        {
            switch (financeChargeCalculationMethod)
            {
                case FinanceChargeCalculationMethod.InvoiceDate:
                    return "ID";

                case FinanceChargeCalculationMethod.InvoiceDueDate:
                    return "DD";

                default:
                    ArgumentValidation.UnexpectedEnum(typeof(FinanceChargeCalculationMethod), financeChargeCalculationMethod);
                    break;
            }

            return string.Empty;
        }

        public static FinanceChargeCalculationMethod ShortDescriptionToFinanceChargeCalculationMethod(string shortDescription)
        {
            switch (shortDescription)
            {
                case "ID":
                    return FinanceChargeCalculationMethod.InvoiceDate;

                case "DD":
                    return FinanceChargeCalculationMethod.InvoiceDueDate;

                default:
                    ArgumentValidation.Fail(string.Format("Invalid short description [{0}] for FinanceChargeCalculationMethod.", shortDescription));
                    break;
            }

            // This line is reached only when Fail returns, giving the same result as "ID".
            return FinanceChargeCalculationMethod.InvoiceDate;
        }

        /// <summary>
        /// MAL, EML, PHN, FAX and OTH round-trip through ShortDescriptionToCommunicationType.
        /// </summary>
        public static string CommunicationTypeToShortDescription(CommunicationType communicationType)
        {
            switch (communicationType)
            {
                case CommunicationType.Mail:
                    return "MAL";

                case CommunicationType.Email:
                    return "EML";

                case CommunicationType.Phone:
                    return "PHN";

                case CommunicationType.Fax:
                    return "FAX";

                case CommunicationType.Other:
                    return "OTH";

                default:
                    ArgumentValidation.UnexpectedEnum(typeof(CommunicationType), communicationType);
                    break;
            }

            return string.Empty;
        }

        public static CommunicationType ShortDescriptionToCommunicationType(string shortDescription)
        {
            switch (shortDescription)
            {
                case "MAL":
                    return CommunicationType.Mail;

                case "EML":
                    return CommunicationType.Email;

                case "PHN":
                    return CommunicationType.Phone;

                case "FAX":
                    return CommunicationType.Fax;

                case "OTH":
                    return CommunicationType.Other;

                default:
                    ArgumentValidation.Fail(string.Format("Invalid short description [{0}] for CommunicationType.", shortDescription));
                    break;
            }

            // This line is reached only when Fail returns, giving the same result as "MAL".
            return CommunicationType.Mail;
        }

        #endregion Miscellaneous Helpers

        // Miscellaneous methods

        public Color Color
        {
            // The getter unpacks the stored int on each read. A ColorValue of 0, the starting
            // value, gives a color whose ARGB is 0, which is fully transparent black.
            get
            {
                return Color.FromArgb(ColorValue);
            }
            set
            {
                // The setter goes through ColorValue, so IsDirty changes only when the packed
                // number differs. Only the 32-bit ARGB is kept: storing Color.Red saves -65536,
                // and reading it back gives an unnamed color with the same ARGB.
                ColorValue = value.ToArgb();
            }
        }


        /// <summary>
        /// The static version draws a swatch for any color, and the instance CreateImage() feeds it
        /// either the entity's color or SystemColors.Window.
        /// </summary>
        public static Image CreateImage(Color backgroundColor)
        {
            // The swatch is 16 by 16 pixels with an alpha channel, so a translucent
            // backgroundColor keeps its alpha in the filled pixels.
            Bitmap b = new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics gb = Graphics.FromImage(b);

            Rectangle r = new Rectangle(0, 0, 16, 16);
            using (SolidBrush bgBrush = new SolidBrush(backgroundColor))
            {
                // The fill uses the full 16 by 16 rectangle, covering every pixel before the
                // border is drawn over the edge.
                gb.FillRectangle(bgBrush, r);
                // DrawRectangle with a one-pixel pen covers width plus one pixels. Shrinking to 15
                // puts the right and bottom border lines on column and row 15, the last ones
                // inside the bitmap; at 16 they would fall outside.
                r.Width -= 1;
                r.Height -= 1;
                gb.DrawRectangle(Pens.Black, r);
            }

            // The new Bitmap is handed to the caller as an Image and is not kept by this class.
            return b;
        }


        public Image CreateImage()
        {
            // Color.Empty.ToArgb() is 0, so this branch catches a new entity whose colorValue is
            // still 0. That swatch is painted in SystemColors.Window rather than transparent
            // black, and an explicitly stored transparent black is treated the same way.
            if (ColorValue == Color.Empty.ToArgb())
            {
                // Don't paint over the existing background color
                return CreateImage(SystemColors.Window);
            }

            // Any nonzero value draws that color; for example, ColorValue -65536 gives an opaque
            // red square with a black one-pixel border.
            return CreateImage(Color);
        }
    }
}
