/*
 * Declares, for each of nine tables, a static class whose read-only Field objects describe that
 * table's columns. Each Field records the owning table name, the column name, a SqlDbType and a
 * CLR type, then a length for NVarChar columns, then three positional boolean flags. Each class
 * keeps its table name in a const, and every Field in the class is built from it, so all columns
 * of a class share one table name. There are no methods: the Field instances are created when the
 * runtime initializes each class, and the readonly references are never reassigned. Every class
 * starts with ID and ends with the same three audit columns: DateCreated, LastUpdated and
 * DBRowVersion.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
    /// <summary>
    /// Database schema (layer) definition for: 'WorkSchedule' table.
    /// </summary>
    internal static class WorkSchedule
    {
        /// <summary>
        /// Because the table name is a const, it is a compile-time value. Each Field initializer
        /// below can use it whatever the initialization order, since it is not a static field that
        /// could still be unset while the class is being initialized.
        /// </summary>
        public const string DatabaseTableName = "WorkSchedule";

        /// <summary>
        /// The three trailing flags are positional, and the pattern holds in every class. The last
        /// flag is true only on ID. The middle flag is true on each other column whose name ends in
        /// ID, and false everywhere else. A new column should copy the flags of a comparable
        /// neighbour, since swapping two booleans still compiles.
        /// </summary>
        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
        public static readonly Field ProviderID = new Field(DatabaseTableName, "ProviderID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field ResourceID = new Field(DatabaseTableName, "ResourceID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field BusinessInformationID = new Field(DatabaseTableName, "BusinessInformationID", SqlDbType.Int, typeof(int), true, true, false);
        /// <summary>
        /// ExceptionDate and DayValue both pass true as the first flag, like every other column in
        /// WorkSchedule except ID, DateCreated and DBRowVersion.
        /// </summary>
        public static readonly Field ExceptionDate = new Field(DatabaseTableName, "ExceptionDate", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DayValue = new Field(DatabaseTableName, "DayValue", SqlDbType.Int, typeof(int), true, false, false);
        /// <summary>
        /// The open, close and lunch times pair SqlDbType.SmallDateTime with TimeSpan, while
        /// SqlClient reads smalldatetime values as DateTime. SmallDateTime also keeps only whole
        /// minutes, so a TimeSpan such as 08:30:45 cannot round-trip its seconds.
        /// </summary>
        public static readonly Field OpenTime = new Field(DatabaseTableName, "OpenTime", SqlDbType.SmallDateTime, typeof(TimeSpan), true, false, false);
        public static readonly Field CloseTime = new Field(DatabaseTableName, "CloseTime", SqlDbType.SmallDateTime, typeof(TimeSpan), true, false, false);
        public static readonly Field LunchStartTime = new Field(DatabaseTableName, "LunchStartTime", SqlDbType.SmallDateTime, typeof(TimeSpan), true, false, false);
        public static readonly Field LunchEndTime = new Field(DatabaseTableName, "LunchEndTime", SqlDbType.SmallDateTime, typeof(TimeSpan), true, false, false);
        /// <summary>
        /// In every class, DateCreated passes false as the first flag and LastUpdated, on the next
        /// line, passes true.
        /// </summary>
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        /// <summary>
        /// Timestamp maps to byte[] because SQL Server rowversion is an 8-byte binary value that
        /// the server changes whenever the row is updated.
        /// </summary>
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }

    /// <summary>
    /// Database schema (layer) definition for: 'Provider' table.
    /// </summary>
    internal static class Provider
    {
        public const string DatabaseTableName = "Provider";

        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
        /// <summary>
        /// Code is the first field in this file to use the longer constructor form. For NVarChar
        /// columns, an integer length follows the CLR type: here 20 for Code, 60 for Name and 50
        /// for Credentials. Fixed-size types such as Int, Bit, Money and DateTime use the form
        /// without a length.
        /// </summary>
        public static readonly Field Code = new Field(DatabaseTableName, "Code", SqlDbType.NVarChar, typeof(string), 20, true, false, false);
        public static readonly Field Name = new Field(DatabaseTableName, "Name", SqlDbType.NVarChar, typeof(string), 60, false, false, false);
        public static readonly Field IsActive = new Field(DatabaseTableName, "IsActive", SqlDbType.Bit, typeof(bool), false, false, false);
        public static readonly Field Credentials = new Field(DatabaseTableName, "Credentials", SqlDbType.NVarChar, typeof(string), 50, true, false, false);
        /// <summary>
        /// Specialty_DefID, LaborRateID, ContactInfoID and CustomInfoID all pass true, true, false,
        /// the usual shape for a key column in this file.
        /// </summary>
        public static readonly Field Specialty_DefID = new Field(DatabaseTableName, "Specialty_DefID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field LaborRateID = new Field(DatabaseTableName, "LaborRateID", SqlDbType.Int, typeof(int), true, true, false);
        /// <summary>
        /// HourlyRate and HourlyCost pair Money with decimal, the standard SqlClient mapping, and
        /// pass false as the first flag, unlike Credentials above.
        /// </summary>
        public static readonly Field HourlyRate = new Field(DatabaseTableName, "HourlyRate", SqlDbType.Money, typeof(decimal), false, false, false);
        public static readonly Field HourlyCost = new Field(DatabaseTableName, "HourlyCost", SqlDbType.Money, typeof(decimal), false, false, false);
        public static readonly Field ContactInfoID = new Field(DatabaseTableName, "ContactInfoID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field CustomInfoID = new Field(DatabaseTableName, "CustomInfoID", SqlDbType.Int, typeof(int), true, true, false);
        /// <summary>
        /// Picture and Icon declare System.Drawing.Image as their CLR type, while SqlClient returns
        /// image column values as byte arrays. The CLR type here is therefore not what a data
        /// reader hands back directly.
        /// </summary>
        public static readonly Field Picture = new Field(DatabaseTableName, "Picture", SqlDbType.Image, typeof(System.Drawing.Image), true, false, false);
        public static readonly Field Icon = new Field(DatabaseTableName, "Icon", SqlDbType.Image, typeof(System.Drawing.Image), true, false, false);
        /// <summary>
        /// int.MaxValue is the length used for NVarChar(max) columns.
        /// </summary>
        public static readonly Field Notes = new Field(DatabaseTableName, "Notes", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }

    /// <summary>
    /// Database schema (layer) definition for: 'InvoiceEntry' table.
    /// </summary>
    internal static class InvoiceEntry
    {
        public const string DatabaseTableName = "InvoiceEntry";

        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
        /// <summary>
        /// InvoiceID and InvoiceEntryType_DefID pass false as the first flag. The other key columns
        /// of this class (AppointmentItemID, ItemID, ProviderID and DiscountReason_DefID) pass
        /// true.
        /// </summary>
        public static readonly Field InvoiceID = new Field(DatabaseTableName, "InvoiceID", SqlDbType.Int, typeof(int), false, true, false);
        public static readonly Field TransactionDate = new Field(DatabaseTableName, "TransactionDate", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field InvoiceEntryType_DefID = new Field(DatabaseTableName, "InvoiceEntryType_DefID", SqlDbType.Int, typeof(int), false, true, false);
        public static readonly Field AppointmentItemID = new Field(DatabaseTableName, "AppointmentItemID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field ItemID = new Field(DatabaseTableName, "ItemID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field IsTaxable = new Field(DatabaseTableName, "IsTaxable", SqlDbType.Bit, typeof(bool), false, false, false);
        /// <summary>
        /// ItemDescription allows 1024 characters, the longest fixed NVarChar length in this file.
        /// The Notes field below uses int.MaxValue instead.
        /// </summary>
        public static readonly Field ItemDescription = new Field(DatabaseTableName, "ItemDescription", SqlDbType.NVarChar, typeof(string), 1024, false, false, false);
        public static readonly Field ProviderID = new Field(DatabaseTableName, "ProviderID", SqlDbType.Int, typeof(int), true, true, false);
        /// <summary>
        /// Quantity is the only Float column in the file and maps to double, since SQL Server float
        /// defaults to 53-bit precision, an 8-byte value. The price and cost columns that follow
        /// use Money with decimal.
        /// </summary>
        public static readonly Field Quantity = new Field(DatabaseTableName, "Quantity", SqlDbType.Float, typeof(double), false, false, false);
        public static readonly Field UnitPrice = new Field(DatabaseTableName, "UnitPrice", SqlDbType.Money, typeof(decimal), false, false, false);
        public static readonly Field ListUnitPrice = new Field(DatabaseTableName, "ListUnitPrice", SqlDbType.Money, typeof(decimal), false, false, false);
        public static readonly Field UnitCost = new Field(DatabaseTableName, "UnitCost", SqlDbType.Money, typeof(decimal), false, false, false);
        public static readonly Field DiscountReason_DefID = new Field(DatabaseTableName, "DiscountReason_DefID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field Notes = new Field(DatabaseTableName, "Notes", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }

    /// <summary>
    /// Database schema (layer) definition for: 'CustomerPaymentEntry' table.
    /// </summary>
    internal static class CustomerPaymentEntry
    {
        public const string DatabaseTableName = "CustomerPaymentEntry";

        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
        /// <summary>
        /// CustomerPaymentID and InvoiceID both pass false, true, false, so each entry row has two
        /// key columns of that shape, and Amount is its only money column.
        /// </summary>
        public static readonly Field CustomerPaymentID = new Field(DatabaseTableName, "CustomerPaymentID", SqlDbType.Int, typeof(int), false, true, false);
        public static readonly Field InvoiceID = new Field(DatabaseTableName, "InvoiceID", SqlDbType.Int, typeof(int), false, true, false);
        public static readonly Field Amount = new Field(DatabaseTableName, "Amount", SqlDbType.Money, typeof(decimal), false, false, false);
        public static readonly Field Notes = new Field(DatabaseTableName, "Notes", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }

    /// <summary>
    /// Database schema (layer) definition for: 'CustomerPayment' table.
    /// </summary>
    internal static class CustomerPayment
    {
        public const string DatabaseTableName = "CustomerPayment";

        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
        public static readonly Field IsVoided = new Field(DatabaseTableName, "IsVoided", SqlDbType.Bit, typeof(bool), false, false, false);
        public static readonly Field PaymentDate = new Field(DatabaseTableName, "PaymentDate", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        /// <summary>
        /// CustomerPaymentNumber is a 20-character NVarChar with the first flag false. Reference,
        /// also text, passes true and allows 80 characters.
        /// </summary>
        public static readonly Field CustomerPaymentNumber = new Field(DatabaseTableName, "CustomerPaymentNumber", SqlDbType.NVarChar, typeof(string), 20, false, false, false);
        public static readonly Field Reference = new Field(DatabaseTableName, "Reference", SqlDbType.NVarChar, typeof(string), 80, true, false, false);
        public static readonly Field Amount = new Field(DatabaseTableName, "Amount", SqlDbType.Money, typeof(decimal), false, false, false);
        /// <summary>
        /// CustomerID and AppUserID both pass false as the first flag, unlike the key columns of
        /// WorkSchedule and Provider, which all pass true.
        /// </summary>
        public static readonly Field CustomerID = new Field(DatabaseTableName, "CustomerID", SqlDbType.Int, typeof(int), false, true, false);
        public static readonly Field AppUserID = new Field(DatabaseTableName, "AppUserID", SqlDbType.Int, typeof(int), false, true, false);
        public static readonly Field Notes = new Field(DatabaseTableName, "Notes", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }

    /// <summary>
    /// Database schema (layer) definition for: 'CustomerCommunication' table.
    /// </summary>
    internal static class CustomerCommunication
    {
        public const string DatabaseTableName = "CustomerCommunication";

        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
        /// <summary>
        /// Besides ID, CustomerCommunication has eight key columns: JobID, CustomerID, ProviderID,
        /// CommunicationType_DefID, CustomInfoID, ContactID, TaskID and AppUserID. Only
        /// CommunicationType_DefID and AppUserID pass false as the first flag.
        /// </summary>
        public static readonly Field JobID = new Field(DatabaseTableName, "JobID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field CustomerID = new Field(DatabaseTableName, "CustomerID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field ProviderID = new Field(DatabaseTableName, "ProviderID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field CommunicationType_DefID = new Field(DatabaseTableName, "CommunicationType_DefID", SqlDbType.Int, typeof(int), false, true, false);
        /// <summary>
        /// DateSent and DateReceived are both DateTime columns with the first flag true. IsInbound,
        /// a Bit column further down, passes false.
        /// </summary>
        public static readonly Field DateSent = new Field(DatabaseTableName, "DateSent", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DateReceived = new Field(DatabaseTableName, "DateReceived", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field CustomInfoID = new Field(DatabaseTableName, "CustomInfoID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field ContactID = new Field(DatabaseTableName, "ContactID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field TaskID = new Field(DatabaseTableName, "TaskID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field IsInbound = new Field(DatabaseTableName, "IsInbound", SqlDbType.Bit, typeof(bool), false, false, false);
        public static readonly Field Subject = new Field(DatabaseTableName, "Subject", SqlDbType.NVarChar, typeof(string), 80, true, false, false);
        public static readonly Field AppUserID = new Field(DatabaseTableName, "AppUserID", SqlDbType.Int, typeof(int), false, true, false);
        public static readonly Field Notes = new Field(DatabaseTableName, "Notes", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }

    /// <summary>
    /// Database schema (layer) definition for: 'CashSalePayment' table.
    /// </summary>
    internal static class CashSalePayment
    {
        public const string DatabaseTableName = "CashSalePayment";

        /// <summary>
        /// CashSalePayment and AppUserLogin are the two six-field classes here. Each has ID, one
        /// further column or two, and the three audit columns.
        /// </summary>
        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
        public static readonly Field Amount = new Field(DatabaseTableName, "Amount", SqlDbType.Money, typeof(decimal), false, false, false);
        /// <summary>
        /// Like the InvoiceID column in InvoiceEntry and CustomerPaymentEntry, this InvoiceID
        /// passes false, true, false.
        /// </summary>
        public static readonly Field InvoiceID = new Field(DatabaseTableName, "InvoiceID", SqlDbType.Int, typeof(int), false, true, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }

    /// <summary>
    /// Database schema (layer) definition for: 'AppUserLogin' table.
    /// </summary>
    internal static class AppUserLogin
    {
        public const string DatabaseTableName = "AppUserLogin";

        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
        public static readonly Field AppUserID = new Field(DatabaseTableName, "AppUserID", SqlDbType.Int, typeof(int), false, true, false);
        /// <summary>
        /// LoginName is a 50-character NVarChar that passes true as the first flag, the same length
        /// and flag as Credentials in Provider.
        /// </summary>
        public static readonly Field LoginName = new Field(DatabaseTableName, "LoginName", SqlDbType.NVarChar, typeof(string), 50, true, false, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }

    /// <summary>
    /// Database schema (layer) definition for: 'AppointmentTemplate' table.
    /// </summary>
    internal static class AppointmentTemplate
    {
        public const string DatabaseTableName = "AppointmentTemplate";

        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
        public static readonly Field Description = new Field(DatabaseTableName, "Description", SqlDbType.NVarChar, typeof(string), 60, true, false, false);
        /// <summary>
        /// AppointmentStatus_DefID passes false as the first flag. The four status-detail keys
        /// after it (tentative, scheduled, no-show and blocked) pass true.
        /// </summary>
        public static readonly Field AppointmentStatus_DefID = new Field(DatabaseTableName, "AppointmentStatus_DefID", SqlDbType.Int, typeof(int), false, true, false);
        public static readonly Field TentativeAppointmentStatusDetail_DefID = new Field(DatabaseTableName, "TentativeAppointmentStatusDetail_DefID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field ScheduledAppointmentStatusDetail_DefID = new Field(DatabaseTableName, "ScheduledAppointmentStatusDetail_DefID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field NoShowAppointmentStatusDetail_DefID = new Field(DatabaseTableName, "NoShowAppointmentStatusDetail_DefID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field BlockedAppointmentStatusDetail_DefID = new Field(DatabaseTableName, "BlockedAppointmentStatusDetail_DefID", SqlDbType.Int, typeof(int), true, true, false);
        /// <summary>
        /// ElapsedTime and ReminderMinutes are both Int columns, but ElapsedTime passes true as the
        /// first flag and ReminderMinutes passes false.
        /// </summary>
        public static readonly Field ElapsedTime = new Field(DatabaseTableName, "ElapsedTime", SqlDbType.Int, typeof(int), true, false, false);
        public static readonly Field IsAllDay = new Field(DatabaseTableName, "IsAllDay", SqlDbType.Bit, typeof(bool), false, false, false);
        public static readonly Field IsReminderSet = new Field(DatabaseTableName, "IsReminderSet", SqlDbType.Bit, typeof(bool), false, false, false);
        public static readonly Field ReminderMinutes = new Field(DatabaseTableName, "ReminderMinutes", SqlDbType.Int, typeof(int), false, false, false);
        /// <summary>
        /// AdditionalInformation and Notes both use the int.MaxValue length, so this class has two
        /// such text columns. Every other class in the file has at most one.
        /// </summary>
        public static readonly Field AdditionalInformation = new Field(DatabaseTableName, "AdditionalInformation", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
        public static readonly Field Notes = new Field(DatabaseTableName, "Notes", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
        public static readonly Field CustomInfoID = new Field(DatabaseTableName, "CustomInfoID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
