-- ============================================================================
-- CreateDatabase.sql: the TALLETRA SDK database, version 2.001.
--
-- Embedded in the library as TALLETRA.SDK.CreateDatabase.sql and run by
-- DatabaseManager.CreateDatabase, which splits it into batches at the lines
-- starting with GO. Written for SQL Server 2005: one table per class in
-- Schema/*.cs, one view per class in Schema/View/*.cs (built on the helper
-- view CustomerAccountActivity), the two views the appointment reads join,
-- then the rows the library needs to start.
-- ============================================================================

-- ============================================================================
-- Tables
-- ============================================================================

CREATE TABLE [AccountAdjustment] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CustomerID] int NOT NULL,
    [Date] datetime NOT NULL,
    [Amount] money NOT NULL,
    [AppUserID] int NOT NULL,
    [AdjustmentReason_DefID] int NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [Alert] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CustomerID] int NOT NULL,
    [StartDate] datetime NULL,
    [EndDate] datetime NULL,
    [SkipDate] datetime NULL,
    [Description] nvarchar(60) NULL,
    [DisplayInAppointment] bit NOT NULL,
    [IsActive] bit NOT NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [AppUser] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IsActive] bit NOT NULL,
    [ProviderID] int NULL,
    [JobTitle] nvarchar(30) NULL,
    [Name] nvarchar(60) NOT NULL,
    [ContactInfoID] int NOT NULL,
    [Picture] image NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [AppUserLogin] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AppUserID] int NOT NULL,
    [LoginName] nvarchar(50) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [Appointment] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AppointmentSeriesID] int NULL,
    [CustomerID] int NULL,
    [Description] nvarchar(60) NULL,
    [AppointmentStatus_DefID] int NOT NULL,
    [TentativeAppointmentStatusDetail_DefID] int NULL,
    [ScheduledAppointmentStatusDetail_DefID] int NULL,
    [NoShowAppointmentStatusDetail_DefID] int NULL,
    [BlockedAppointmentStatusDetail_DefID] int NULL,
    [AppointmentTime] datetime NULL,
    [ElapsedTime] int NULL,
    [IsAllDay] bit NOT NULL,
    [IsReminderSet] bit NOT NULL,
    [ReminderMinutes] int NOT NULL,
    [DateTentative] datetime NULL,
    [AdditionalInformation] nvarchar(max) NULL,
    [AppUserID] int NULL,
    [Notes] nvarchar(max) NULL,
    [CustomInfoID] int NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [AppointmentAttendee] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AppointmentID] int NOT NULL,
    [OrdinalValue] int NOT NULL,
    [CustomerID] int NULL,
    [ContactID] int NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [AppointmentItem] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AppointmentID] int NOT NULL,
    [ItemID] int NOT NULL,
    [ItemDescription] nvarchar(1024) NOT NULL,
    [Quantity] float NOT NULL,
    [UnitPrice] money NOT NULL,
    [ListUnitPrice] money NOT NULL,
    [UnitCost] money NOT NULL,
    [IsBillable] bit NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [AppointmentOwner] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AppointmentID] int NOT NULL,
    [OrdinalValue] int NOT NULL,
    [ProviderID] int NULL,
    [ProviderGroupID] int NULL,
    [ResourceID] int NULL,
    [ResourceGroupID] int NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [AppointmentReminder] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AppointmentID] int NOT NULL,
    [ProviderID] int NULL,
    [ReminderMinutes] int NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [AppointmentSeries] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [AppointmentTemplate] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Description] nvarchar(60) NULL,
    [AppointmentStatus_DefID] int NOT NULL,
    [TentativeAppointmentStatusDetail_DefID] int NULL,
    [ScheduledAppointmentStatusDetail_DefID] int NULL,
    [NoShowAppointmentStatusDetail_DefID] int NULL,
    [BlockedAppointmentStatusDetail_DefID] int NULL,
    [ElapsedTime] int NULL,
    [IsAllDay] bit NOT NULL,
    [IsReminderSet] bit NOT NULL,
    [ReminderMinutes] int NOT NULL,
    [AdditionalInformation] nvarchar(max) NULL,
    [Notes] nvarchar(max) NULL,
    [CustomInfoID] int NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [AppointmentTemplateAttendee] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AppointmentTemplateID] int NOT NULL,
    [OrdinalValue] int NOT NULL,
    [CustomerID] int NULL,
    [ContactID] int NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [AppointmentTemplateItem] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AppointmentTemplateID] int NOT NULL,
    [ItemID] int NOT NULL,
    [ItemDescription] nvarchar(1024) NOT NULL,
    [Quantity] float NOT NULL,
    [UnitPrice] money NOT NULL,
    [ListUnitPrice] money NOT NULL,
    [UnitCost] money NOT NULL,
    [IsBillable] bit NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [AppointmentTemplateOwner] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AppointmentTemplateID] int NOT NULL,
    [OrdinalValue] int NOT NULL,
    [ProviderID] int NULL,
    [ProviderGroupID] int NULL,
    [ResourceID] int NULL,
    [ResourceGroupID] int NULL,
    [ResourceType_DefID] int NULL,
    [Specialty_DefID] int NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [AppointmentTemplateRecurrence] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AppointmentTemplateID] int NOT NULL,
    [RecurrenceRuleType_DefID] int NOT NULL,
    [StartDate] datetime NOT NULL,
    [EndDate] datetime NOT NULL,
    [DaysOfWeek] int NOT NULL,
    [WeeksOfMonth] int NOT NULL,
    [MonthsOfYear] int NOT NULL,
    [DaysOfMonth] int NOT NULL,
    [RecursEvery] int NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [BusinessInformation] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(60) NOT NULL,
    [ContactInfoID] int NOT NULL,
    [FederalTaxIDNumber] nvarchar(15) NULL,
    [BankDepositNumber] nvarchar(30) NULL,
    [DefaultAnnualInterestRate] float NOT NULL,
    [DefaultMinimumFinanceCharge] money NOT NULL,
    [DefaultGraceDays] int NOT NULL,
    [FinanceChargeCalculationMethod_DefID] int NULL,
    [VATRegistrationNumber] nvarchar(20) NULL,
    [VATDetailInformation] nvarchar(50) NULL,
    [IsVAT] bit NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [CashSalePayment] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Amount] money NOT NULL,
    [InvoiceID] int NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [Configuration] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AppointmentOptionsXML] nvarchar(max) NULL,
    [LastInvoiceNumber] nvarchar(20) NULL,
    [LastQuoteNumber] nvarchar(20) NULL,
    [LastFinanceChargeNumber] nvarchar(20) NULL,
    [LastCashSaleNumber] nvarchar(20) NULL,
    [LastCustomerPaymentNumber] nvarchar(20) NULL,
    [LastCustomerCode] nvarchar(20) NULL,
    [LastItemCode] nvarchar(48) NULL,
    [LastInvoiceReportTemplateID] int NULL,
    [LastQuoteReportTemplateID] int NULL,
    [LastFinanceChargeReportTemplateID] int NULL,
    [LastCashSaleReportTemplateID] int NULL,
    [FromName] nvarchar(50) NULL,
    [FromEmailAddress] nvarchar(80) NULL,
    [SmtpHost] nvarchar(80) NULL,
    [SmtpPort] int NOT NULL,
    [SmtpUseCredentials] bit NOT NULL,
    [SmtpUseSsl] bit NOT NULL,
    [SmtpUserName] nvarchar(50) NULL,
    [SmtpPassword] nvarchar(50) NULL,
    [EmailScheduleTemplate_DefID] int NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [Contact] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IsActive] bit NOT NULL,
    [Name] nvarchar(60) NOT NULL,
    [ContactType_DefID] int NOT NULL,
    [ContactInfoID] int NOT NULL,
    [CustomInfoID] int NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [ContactInfo] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [LastName] nvarchar(35) NOT NULL,
    [FirstName] nvarchar(25) NOT NULL,
    [MiddleName] nvarchar(25) NULL,
    [Salutation] nvarchar(10) NULL,
    [NameSuffix] nvarchar(10) NULL,
    [BusinessName] nvarchar(60) NULL,
    [Address] nvarchar(128) NULL,
    [City] nvarchar(30) NULL,
    [State] nvarchar(20) NULL,
    [PostalCode] nvarchar(15) NULL,
    [CountryCode] nvarchar(20) NULL,
    [MailingAddress] nvarchar(256) NULL,
    [HomePhone] nvarchar(20) NULL,
    [WorkPhone] nvarchar(20) NULL,
    [MobilePhone] nvarchar(20) NULL,
    [OtherPhone] nvarchar(20) NULL,
    [Fax] nvarchar(20) NULL,
    [EmailAddress] nvarchar(80) NULL,
    [DoNotFax] bit NOT NULL,
    [DoNotPhone] bit NOT NULL,
    [DoNotEmail] bit NOT NULL,
    [DoNotBulkEmail] bit NOT NULL,
    [DoNotPostalMail] bit NOT NULL,
    [DoNotBulkPostalMail] bit NOT NULL,
    [CommunicationType_DefID] int NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [CustomInfo] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CustomText1] nvarchar(256) NULL,
    [CustomText2] nvarchar(256) NULL,
    [CustomText3] nvarchar(256) NULL,
    [CustomText4] nvarchar(256) NULL,
    [CustomText5] nvarchar(256) NULL,
    [CustomText6] nvarchar(256) NULL,
    [CustomText7] nvarchar(256) NULL,
    [CustomText8] nvarchar(256) NULL,
    [CustomText9] nvarchar(256) NULL,
    [CustomText10] nvarchar(256) NULL,
    [CustomDate1] datetime NULL,
    [CustomDate2] datetime NULL,
    [CustomDate3] datetime NULL,
    [CustomDate4] datetime NULL,
    [CustomDate5] datetime NULL,
    [CustomNumber1] float NULL,
    [CustomNumber2] float NULL,
    [CustomNumber3] float NULL,
    [CustomNumber4] float NULL,
    [CustomNumber5] float NULL,
    [CustomCheckBox1] bit NOT NULL,
    [CustomCheckBox2] bit NOT NULL,
    [CustomCheckBox3] bit NOT NULL,
    [CustomCheckBox4] bit NOT NULL,
    [CustomCheckBox5] bit NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [Customer] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(20) NULL,
    [Name] nvarchar(60) NOT NULL,
    [IsActive] bit NOT NULL,
    [ContactInfoID] int NOT NULL,
    [Gender_DefID] int NULL,
    [MaritalStatus_DefID] int NULL,
    [CustomerGroup_DefID] int NULL,
    [BirthDate] datetime NULL,
    [SocialSecurityNumber] nvarchar(11) NULL,
    [DriverLicenseNumber] nvarchar(24) NULL,
    [BestTimeToCall] nvarchar(24) NULL,
    [FirstVisit] datetime NULL,
    [LastVisit] datetime NULL,
    [DefaultProviderID] int NULL,
    [EmergencyContactName] nvarchar(40) NULL,
    [EmergencyContactPhone1] nvarchar(20) NULL,
    [EmergencyContactPhone2] nvarchar(20) NULL,
    [ItemPriceLevelID] int NULL,
    [SalesTaxGroupID] int NULL,
    [DefaultPaymentTermID] int NULL,
    [IsCreditLimit] bit NOT NULL,
    [CreditLimit] money NOT NULL,
    [Notes] nvarchar(max) NULL,
    [Picture] image NULL,
    [CustomInfoID] int NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [CustomerCommunication] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [JobID] int NULL,
    [CustomerID] int NULL,
    [ProviderID] int NULL,
    [CommunicationType_DefID] int NOT NULL,
    [DateSent] datetime NULL,
    [DateReceived] datetime NULL,
    [CustomInfoID] int NULL,
    [ContactID] int NULL,
    [TaskID] int NULL,
    [IsInbound] bit NOT NULL,
    [Subject] nvarchar(80) NULL,
    [AppUserID] int NOT NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [CustomerCommunicationAttachment] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CustomerCommunicationID] int NULL,
    [DocumentLocation] nvarchar(255) NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [CustomerPayment] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IsVoided] bit NOT NULL,
    [PaymentDate] datetime NOT NULL,
    [CustomerPaymentNumber] nvarchar(20) NOT NULL,
    [Reference] nvarchar(80) NULL,
    [Amount] money NOT NULL,
    [CustomerID] int NOT NULL,
    [AppUserID] int NOT NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [CustomerPaymentEntry] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CustomerPaymentID] int NOT NULL,
    [InvoiceID] int NOT NULL,
    [Amount] money NOT NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [DatabaseUpdateLog] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [TableName] nvarchar(40) NOT NULL,
    [PrimaryKey] int NOT NULL,
    [DateUpdated] datetime NOT NULL DEFAULT (getdate()),
    [IsDeleteAction] bit NOT NULL,
    [OldRecordData] nvarchar(max) NULL,
    [NewRecordData] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL DEFAULT (getdate()),
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [Definition] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [DefinitionCategoryID] int NOT NULL,
    [DisplayOrder] int NOT NULL,
    [Description] nvarchar(60) NULL,
    [ShortDescription] nvarchar(12) NULL,
    [Value1] nvarchar(max) NULL,
    [Value2] nvarchar(60) NULL,
    [Value3] nvarchar(60) NULL,
    [Value4] nvarchar(60) NULL,
    [ColorValue] int NULL,
    [Picture] image NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [DefinitionCategory] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Category] nvarchar(40) NOT NULL,
    [CategoryType] nvarchar(1) NOT NULL,
    [Description] nvarchar(50) NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [Invoice] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [InvoiceNumber] nvarchar(20) NOT NULL,
    [InvoiceType_DefID] int NOT NULL,
    [QuoteStatus_DefID] int NOT NULL,
    [Reference] nvarchar(80) NULL,
    [CustomerID] int NOT NULL,
    [ContactInfoID] int NOT NULL,
    [ReportTemplateID] int NOT NULL,
    [JobID] int NULL,
    [AppUserID] int NOT NULL,
    [InvoiceDate] datetime NOT NULL,
    [DueDate] datetime NULL,
    [PaymentTermID] int NULL,
    [SalesTaxGroupID] int NULL,
    [IsVoided] bit NOT NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [InvoiceEntry] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [InvoiceID] int NOT NULL,
    [TransactionDate] datetime NOT NULL,
    [InvoiceEntryType_DefID] int NOT NULL,
    [AppointmentItemID] int NULL,
    [ItemID] int NULL,
    [IsTaxable] bit NOT NULL,
    [ItemDescription] nvarchar(1024) NOT NULL,
    [ProviderID] int NULL,
    [Quantity] float NOT NULL,
    [UnitPrice] money NOT NULL,
    [ListUnitPrice] money NOT NULL,
    [UnitCost] money NOT NULL,
    [DiscountReason_DefID] int NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [InvoiceSalesTax] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SalesTaxID] int NOT NULL,
    [InvoiceID] int NOT NULL,
    [TaxableAmount] money NOT NULL,
    [SalesTaxAmount] money NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [Item] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(48) NOT NULL,
    [IsActive] bit NOT NULL,
    [Description] nvarchar(80) NOT NULL,
    [ShortDescription] nvarchar(20) NULL,
    [ItemType_DefID] int NOT NULL,
    [ElapsedTime] int NULL,
    [ItemCategoryID] int NULL,
    [UseProviderRate] bit NOT NULL,
    [UnitPrice] money NOT NULL,
    [UnitCost] money NOT NULL,
    [Quantity] float NOT NULL,
    [ReorderPoint] float NOT NULL,
    [RestockLevel] float NOT NULL,
    [IsTaxable] bit NOT NULL,
    [IsCommisionItem] bit NOT NULL,
    [CustomInfoID] int NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [ItemCategory] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IsActive] bit NOT NULL,
    [Code] nvarchar(48) NULL,
    [Description] nvarchar(80) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [ItemGroup] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IsActive] bit NOT NULL,
    [Code] nvarchar(48) NOT NULL,
    [Description] nvarchar(80) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [ItemGroupEntry] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ItemID] int NOT NULL,
    [ItemGroupID] int NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [ItemPriceLevel] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(20) NOT NULL,
    [Description] nvarchar(80) NOT NULL,
    [Discount] float NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [Job] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(20) NULL,
    [Description] nvarchar(80) NULL,
    [CustomerID] int NOT NULL,
    [JobStatus_DefID] int NOT NULL,
    [CustomInfoID] int NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [LaborRate] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(20) NULL,
    [IsActive] bit NOT NULL,
    [Description] nvarchar(80) NOT NULL,
    [HourlyRate] money NOT NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [PaymentTerm] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(20) NULL,
    [Description] nvarchar(80) NULL,
    [GraceDays] int NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [PrintArchive] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PrintArchiveType_DefID] int NOT NULL,
    [ReferenceRecordIdentifier] int NOT NULL,
    [AppUserID] int NOT NULL,
    [ImageCopy] varbinary(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [Provider] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(20) NULL,
    [Name] nvarchar(60) NOT NULL,
    [IsActive] bit NOT NULL,
    [Credentials] nvarchar(50) NULL,
    [Specialty_DefID] int NULL,
    [LaborRateID] int NULL,
    [HourlyRate] money NOT NULL,
    [HourlyCost] money NOT NULL,
    [ContactInfoID] int NULL,
    [CustomInfoID] int NULL,
    [Picture] image NULL,
    [Icon] image NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [ProviderGroup] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(20) NULL,
    [Name] nvarchar(60) NOT NULL,
    [IsActive] bit NOT NULL,
    [Icon] image NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [ProviderGroupEntry] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrdinalValue] int NOT NULL,
    [ProviderGroupID] int NOT NULL,
    [ProviderID] int NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [ReferralHistory] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ReferralType_DefID] int NOT NULL,
    [CustomerID] int NOT NULL,
    [ReferringCustomerID] int NULL,
    [ReferralContactID] int NULL,
    [IsReferredOut] bit NOT NULL,
    [ReferralDate] datetime NOT NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [ReportTemplate] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(30) NULL,
    [Description] nvarchar(80) NULL,
    [TemplateType_DefID] int NOT NULL,
    [IsActive] bit NOT NULL,
    [IsDefault] bit NOT NULL,
    [FileData] varbinary(max) NULL,
    [DefaultFileData] varbinary(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [Resource] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(20) NULL,
    [Name] nvarchar(60) NOT NULL,
    [IsActive] bit NOT NULL,
    [ResourceType_DefID] int NULL,
    [Icon] image NULL,
    [Notes] nvarchar(max) NULL,
    [CustomInfoID] int NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [ResourceGroup] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(20) NULL,
    [Name] nvarchar(60) NOT NULL,
    [IsActive] bit NOT NULL,
    [Icon] image NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [ResourceGroupEntry] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrdinalValue] int NOT NULL,
    [ResourceGroupID] int NOT NULL,
    [ResourceID] int NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [SalesTax] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(20) NULL,
    [Description] nvarchar(80) NOT NULL,
    [IsActive] bit NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [SalesTaxEntry] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SalesTaxID] int NOT NULL,
    [TaxRate] float NOT NULL,
    [EffectiveDate] datetime NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [SalesTaxGroup] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(20) NULL,
    [Description] nvarchar(80) NOT NULL,
    [IsActive] bit NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [SalesTaxGroupEntry] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SalesTaxGroupID] int NOT NULL,
    [SalesTaxID] int NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [SoftwareVersionHistory] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Version] nvarchar(12) NOT NULL,
    [Description] nvarchar(255) NOT NULL,
    [ReleaseDate] datetime NOT NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [SynchronizationLog] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Description] nvarchar(80) NOT NULL,
    [CPUIdHash] nvarchar(80) NOT NULL,
    [AutoSynchMinutes] int NOT NULL,
    [ExternalSourceType_DefID] int NOT NULL,
    [ExternalOptions] nvarchar(max) NULL,
    [LastSynchronized] datetime NULL,
    [RemoteName] nvarchar(80) NULL,
    [RemoteCreationDate] datetime NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [SynchronizationLogEntry] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SynchronizationLogID] int NOT NULL,
    [SynchronizationEntityType_DefID] int NOT NULL,
    [SynchronizationAction_DefID] int NOT NULL,
    [LocalKey] int NULL,
    [LocalDescription] nvarchar(60) NULL,
    [LocalLastUpdatedTicks] bigint NULL,
    [LocalDBTimestamp] varbinary(max) NULL,
    [RemoteKey] int NULL,
    [RemoteGuid] nvarchar(256) NULL,
    [RemoteDescription] nvarchar(60) NULL,
    [RemoteLastUpdatedTicks] bigint NULL,
    [RemoteDBTimestamp] varbinary(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [Task] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [TaskType_DefID] int NULL,
    [TaskStatus_DefID] int NULL,
    [CustomerID] int NULL,
    [AppUserID] int NOT NULL,
    [Description] nvarchar(60) NULL,
    [Notes] nvarchar(max) NULL,
    [DateDue] datetime NULL,
    [IsActive] bit NOT NULL,
    [DateCompleted] datetime NULL,
    [CompletedAppUserID] int NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [Tender] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(20) NULL,
    [DisplayOrder] int NOT NULL,
    [Description] nvarchar(30) NOT NULL,
    [TenderType_DefID] int NOT NULL,
    [IsEDCVerificationRequired] bit NOT NULL,
    [IsActive] bit NOT NULL,
    [Notes] nvarchar(max) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [TenderEntry] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Description] nvarchar(30) NOT NULL,
    [TenderID] int NOT NULL,
    [CustomerPaymentID] int NULL,
    [CashSalePaymentID] int NULL,
    [Amount] money NOT NULL,
    [CardNumber] nvarchar(25) NULL,
    [CardHolderName] nvarchar(40) NULL,
    [CardExpiration] nvarchar(10) NULL,
    [CardApprovalCode] nvarchar(20) NULL,
    [CheckBankNumber] nvarchar(25) NULL,
    [CheckAccountNumber] nvarchar(25) NULL,
    [CheckNumber] nvarchar(10) NULL,
    [DriverLicenseNumber] nvarchar(24) NULL,
    [DriverLicenseState] nvarchar(20) NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [TimeCard] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AppUserID] int NOT NULL,
    [WorkstationName] nvarchar(255) NOT NULL,
    [TimeIn] datetime NOT NULL,
    [TimeOut] datetime NULL,
    [PunchOutReason] nvarchar(1) NOT NULL,
    [Hours] float NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [TimeLog] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AppUserID] int NOT NULL,
    [WorkstationName] nvarchar(255) NOT NULL,
    [LogOnTime] datetime NULL,
    [LogOffTime] datetime NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

CREATE TABLE [WorkSchedule] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ProviderID] int NULL,
    [ResourceID] int NULL,
    [BusinessInformationID] int NULL,
    [ExceptionDate] datetime NULL,
    [DayValue] int NULL,
    [OpenTime] smalldatetime NULL,
    [CloseTime] smalldatetime NULL,
    [LunchStartTime] smalldatetime NULL,
    [LunchEndTime] smalldatetime NULL,
    [DateCreated] datetime NOT NULL,
    [LastUpdated] datetime NULL,
    [DBRowVersion] timestamp NOT NULL
)
GO

-- ============================================================================
-- Views
-- ============================================================================

-- One row per invoice: its total (entries, plus its sales tax lines unless the
-- business works with VAT, where entry prices already hold the tax), what has
-- been paid on it (entries of payments not voided, and cash sale payments) and
-- the balance left (none on a voided invoice). Each entry's total is rounded to
-- the cent as InvoiceEntry.TotalPrice does, half to even.
CREATE VIEW [InvoiceBalance] AS
SELECT b.ID, b.TotalAmount, b.AmountPaid,
    CASE WHEN b.IsVoided = 1 THEN 0 ELSE b.TotalAmount - b.AmountPaid END AS Balance
FROM (
    SELECT i.ID, i.IsVoided,
        ISNULL(e.EntryTotal, 0)
            + CASE WHEN ISNULL((SELECT MAX(CONVERT(int, IsVAT)) FROM BusinessInformation), 0) = 1 THEN 0
                   ELSE ISNULL(t.SalesTaxTotal, 0) END AS TotalAmount,
        ISNULL(p.PaidTotal, 0) + ISNULL(c.CashTotal, 0) AS AmountPaid
    FROM Invoice i
    LEFT JOIN (SELECT InvoiceID,
                   SUM(CASE WHEN ABS(ABS(Cents - Whole) - 0.5) < 0.000001
                            THEN (CASE WHEN Whole % 2 = 0 THEN Whole WHEN Cents < 0 THEN Whole - 1 ELSE Whole + 1 END) / 100.0
                            ELSE ROUND(Cents, 0) / 100 END) AS EntryTotal
               FROM (SELECT InvoiceID, Quantity * UnitPrice * 100 AS Cents,
                         CAST(Quantity * UnitPrice * 100 AS bigint) AS Whole
                     FROM InvoiceEntry) le
               GROUP BY InvoiceID) e ON e.InvoiceID = i.ID
    LEFT JOIN (SELECT InvoiceID, SUM(SalesTaxAmount) AS SalesTaxTotal
               FROM InvoiceSalesTax GROUP BY InvoiceID) t ON t.InvoiceID = i.ID
    LEFT JOIN (SELECT pe.InvoiceID, SUM(pe.Amount) AS PaidTotal
               FROM CustomerPaymentEntry pe
               JOIN CustomerPayment cp ON cp.ID = pe.CustomerPaymentID
               WHERE cp.IsVoided = 0
               GROUP BY pe.InvoiceID) p ON p.InvoiceID = i.ID
    LEFT JOIN (SELECT InvoiceID, SUM(Amount) AS CashTotal
               FROM CashSalePayment GROUP BY InvoiceID) c ON c.InvoiceID = i.ID
) b
GO

-- One row per customer payment: its amount, what its entries applied to
-- invoices not voided, and the credit left over (none on a voided payment). InvoiceID,
-- IsSelected and AmountToApply are left for the caller to fill in.
CREATE VIEW [CustomerPaymentCredit] AS
SELECT cp.ID, cp.CustomerID, cp.IsVoided,
    NULL AS InvoiceID,
    0 AS IsSelected,
    cp.PaymentDate, cp.CustomerPaymentNumber, cp.Reference, cp.Amount,
    ISNULL(a.TotalApplied, 0) AS TotalApplied,
    CASE WHEN cp.IsVoided = 1 THEN 0 ELSE cp.Amount - ISNULL(a.TotalApplied, 0) END AS Credit,
    0 AS AmountToApply
FROM CustomerPayment cp
LEFT JOIN (SELECT pe.CustomerPaymentID, SUM(pe.Amount) AS TotalApplied
           FROM CustomerPaymentEntry pe
           JOIN Invoice i ON i.ID = pe.InvoiceID
           WHERE i.IsVoided = 0
           GROUP BY pe.CustomerPaymentID) a ON a.CustomerPaymentID = cp.ID
GO

-- Every line of a customer's account: invoices and finance charges (not quotes
-- or cash sales), payments and account adjustments (a positive amount charges
-- the customer, a negative one credits him). Charge and Credit are what the
-- line adds or takes off (nothing for a voided line), Total = Charge - Credit,
-- Balance is what is still open on the line, AgingDate is the date it ages
-- from. IDs are the source row's ID * 10 + 1 (invoice), 2 (payment) or
-- 3 (adjustment), so they are unique across the three sources.
CREATE VIEW [CustomerAccountActivity] AS
SELECT i.ID * 10 + 1 AS ID, i.CustomerID, c.Code AS CustomerCode, c.Name AS CustomerName,
    j.Description AS JobDescription, CONVERT(int, i.IsVoided) AS IsVoided,
    'Invoice' AS SourceTable, d.ShortDescription AS ActivityCode, d.Description AS Activity,
    i.InvoiceDate AS [Date], i.DueDate, i.InvoiceNumber AS DocumentNumber,
    b.TotalAmount AS InvoiceAmount, b.AmountPaid AS InvoiceAmountPaid, b.Balance AS InvoiceBalance,
    NULL AS CustomerPaymentAmount, NULL AS CustomerPaymentAmountAppliedToInvoices,
    NULL AS CustomerPaymentBalance, NULL AS AdjustmentAmount,
    CASE WHEN i.IsVoided = 1 THEN 0 ELSE b.TotalAmount END AS Charge,
    0 AS Credit,
    CASE WHEN i.IsVoided = 1 THEN 0 ELSE b.TotalAmount END AS Total,
    b.Balance AS Balance,
    ISNULL(i.DueDate, i.InvoiceDate) AS AgingDate
FROM Invoice i
JOIN Customer c ON c.ID = i.CustomerID
JOIN InvoiceBalance b ON b.ID = i.ID
LEFT JOIN Job j ON j.ID = i.JobID
LEFT JOIN Definition d ON d.ID = i.InvoiceType_DefID
WHERE ISNULL(d.ShortDescription, '') <> 'QUO' AND ISNULL(d.ShortDescription, '') <> 'CS'
UNION ALL
SELECT cp.ID * 10 + 2, cp.CustomerID, c.Code, c.Name,
    NULL, CONVERT(int, cp.IsVoided),
    'CustomerPayment', 'CP', 'Payment',
    cp.PaymentDate, NULL, cp.CustomerPaymentNumber,
    NULL, NULL, NULL,
    cp.Amount, pc.TotalApplied,
    pc.Credit, NULL,
    0,
    CASE WHEN cp.IsVoided = 1 THEN 0 ELSE cp.Amount END,
    CASE WHEN cp.IsVoided = 1 THEN 0 ELSE 0 - cp.Amount END,
    0 - pc.Credit,
    cp.PaymentDate
FROM CustomerPayment cp
JOIN Customer c ON c.ID = cp.CustomerID
JOIN CustomerPaymentCredit pc ON pc.ID = cp.ID
UNION ALL
SELECT aa.ID * 10 + 3, aa.CustomerID, c.Code, c.Name,
    NULL, 0,
    'AccountAdjustment', 'ADJ', ISNULL(r.Description, 'Adjustment'),
    aa.[Date], NULL, NULL,
    NULL, NULL, NULL,
    NULL, NULL,
    NULL, aa.Amount,
    CASE WHEN aa.Amount > 0 THEN aa.Amount ELSE 0 END,
    CASE WHEN aa.Amount < 0 THEN 0 - aa.Amount ELSE 0 END,
    aa.Amount,
    aa.Amount,
    aa.[Date]
FROM AccountAdjustment aa
JOIN Customer c ON c.ID = aa.CustomerID
LEFT JOIN Definition r ON r.ID = aa.AdjustmentReason_DefID
GO

-- The account lines with the customer's running total after each line, in
-- date order (activity ID order within a day); ID numbers the lines in that
-- order, so reading them by ID gives a statement.
CREATE VIEW [CustomerAccountDetail] AS
SELECT ROW_NUMBER() OVER (ORDER BY a.CustomerID, a.[Date], a.ID) AS ID, a.CustomerID, a.CustomerCode, a.CustomerName, a.JobDescription, a.IsVoided,
    a.SourceTable, a.ActivityCode, a.Activity, a.[Date], a.DueDate, a.DocumentNumber,
    a.InvoiceAmount, a.InvoiceAmountPaid, a.InvoiceBalance,
    a.CustomerPaymentAmount, a.CustomerPaymentAmountAppliedToInvoices, a.CustomerPaymentBalance,
    a.AdjustmentAmount, a.Charge, a.Credit, a.Total, a.Balance,
    (SELECT SUM(r.Total) FROM CustomerAccountActivity r
     WHERE r.CustomerID = a.CustomerID
       AND (r.[Date] < a.[Date] OR (r.[Date] = a.[Date] AND r.ID <= a.ID))) AS RunningTotal
FROM CustomerAccountActivity a
GO

-- One row per customer (ID = customer ID): totals of the account lines not
-- voided. TotalBalance = invoices - payments + adjustments.
CREATE VIEW [CustomerAccountBalance] AS
SELECT c.ID, a.LastDate,
    ISNULL(a.TotalInvoiceAmount, 0) AS TotalInvoiceAmount,
    ISNULL(a.TotalCustomerPaymentAmount, 0) AS TotalCustomerPaymentAmount,
    ISNULL(a.TotalAdjustmentAmount, 0) AS TotalAdjustmentAmount,
    ISNULL(a.TotalCharge, 0) AS TotalCharge,
    ISNULL(a.TotalCredit, 0) AS TotalCredit,
    ISNULL(a.TotalBalance, 0) AS TotalBalance
FROM Customer c
LEFT JOIN (SELECT CustomerID, MAX([Date]) AS LastDate,
               SUM(CASE WHEN SourceTable = 'Invoice' THEN Charge ELSE 0 END) AS TotalInvoiceAmount,
               SUM(CASE WHEN SourceTable = 'CustomerPayment' THEN Credit ELSE 0 END) AS TotalCustomerPaymentAmount,
               SUM(ISNULL(AdjustmentAmount, 0)) AS TotalAdjustmentAmount,
               SUM(Charge) AS TotalCharge,
               SUM(Credit) AS TotalCredit,
               SUM(Total) AS TotalBalance
           FROM CustomerAccountActivity
           WHERE IsVoided = 0
           GROUP BY CustomerID) a ON a.CustomerID = c.ID
GO

-- One row per customer (ID = customer ID): the open balance of each account
-- line put in a band by the days from its AgingDate (an invoice's due date, or
-- its invoice date when it has none) to today: Current (not past), 1-30,
-- 31-60, 61-90 and over 90 days.
CREATE VIEW [CustomerAccountBalanceAged] AS
SELECT c.ID,
    ISNULL(a.BalanceOver90, 0) AS BalanceOver90,
    ISNULL(a.Balance61To90, 0) AS Balance61To90,
    ISNULL(a.Balance31To60, 0) AS Balance31To60,
    ISNULL(a.Balance1To30, 0) AS Balance1To30,
    ISNULL(a.BalanceCurrent, 0) AS BalanceCurrent,
    ISNULL(a.TotalBalance, 0) AS TotalBalance,
    p.LastPaymentDate
FROM Customer c
LEFT JOIN (SELECT CustomerID,
               SUM(CASE WHEN DATEDIFF(day, AgingDate, getdate()) > 90 THEN Balance ELSE 0 END) AS BalanceOver90,
               SUM(CASE WHEN DATEDIFF(day, AgingDate, getdate()) > 60
                         AND DATEDIFF(day, AgingDate, getdate()) <= 90 THEN Balance ELSE 0 END) AS Balance61To90,
               SUM(CASE WHEN DATEDIFF(day, AgingDate, getdate()) > 30
                         AND DATEDIFF(day, AgingDate, getdate()) <= 60 THEN Balance ELSE 0 END) AS Balance31To60,
               SUM(CASE WHEN DATEDIFF(day, AgingDate, getdate()) > 0
                         AND DATEDIFF(day, AgingDate, getdate()) <= 30 THEN Balance ELSE 0 END) AS Balance1To30,
               SUM(CASE WHEN DATEDIFF(day, AgingDate, getdate()) <= 0 THEN Balance ELSE 0 END) AS BalanceCurrent,
               SUM(Balance) AS TotalBalance
           FROM CustomerAccountActivity
           GROUP BY CustomerID) a ON a.CustomerID = c.ID
LEFT JOIN (SELECT CustomerID, MAX(PaymentDate) AS LastPaymentDate
           FROM CustomerPayment WHERE IsVoided = 0
           GROUP BY CustomerID) p ON p.CustomerID = c.ID
GO

-- One row per customer with overdue invoices (ID = customer ID). An invoice is
-- overdue when it still has a balance and more than the business's default
-- grace days have passed since its due date (or since its invoice date when
-- the business's calculation method is ID, or when it has no due date). The
-- charge to assess is a month's interest at the default annual rate (a
-- percentage) on the overdue balance less unapplied credits, at least the
-- default minimum charge, and nothing when no balance remains.
CREATE VIEW [CustomerFinanceCharge] AS
SELECT f.CustomerID AS ID, f.CustomerID, c.Name AS CustomerName, l.LastAssessmentDate,
    f.OverdueInvoices, ISNULL(u.UnappliedCredits, 0) AS UnappliedCredits, f.OverdueBalance,
    CASE WHEN f.OverdueBalance - ISNULL(u.UnappliedCredits, 0) <= 0 THEN 0
         WHEN (f.OverdueBalance - ISNULL(u.UnappliedCredits, 0)) * f.Rate / 1200 < f.Minimum THEN f.Minimum
         ELSE (f.OverdueBalance - ISNULL(u.UnappliedCredits, 0)) * f.Rate / 1200 END AS FinanceChargeToAssess
FROM (SELECT x.CustomerID, x.Rate, x.Minimum,
          COUNT(*) AS OverdueInvoices, SUM(x.Balance) AS OverdueBalance
      FROM (SELECT a.CustomerID, a.Balance, bi.Rate, bi.Minimum, bi.GraceDays,
                CASE WHEN bi.Method = 'ID' THEN a.[Date] ELSE a.AgingDate END AS BasisDate
            FROM CustomerAccountActivity a
            JOIN (SELECT ISNULL(MAX(b.DefaultAnnualInterestRate), 0) AS Rate,
                      ISNULL(MAX(b.DefaultMinimumFinanceCharge), 0) AS Minimum,
                      ISNULL(MAX(b.DefaultGraceDays), 0) AS GraceDays,
                      ISNULL(MAX(d.ShortDescription), 'DD') AS Method
                  FROM BusinessInformation b
                  LEFT JOIN Definition d ON d.ID = b.FinanceChargeCalculationMethod_DefID) bi ON 1 = 1
            WHERE a.SourceTable = 'Invoice' AND a.Balance > 0) x
      WHERE DATEDIFF(day, x.BasisDate, getdate()) > x.GraceDays
      GROUP BY x.CustomerID, x.Rate, x.Minimum) f
JOIN Customer c ON c.ID = f.CustomerID
LEFT JOIN (SELECT CustomerID, SUM(Credit) AS UnappliedCredits
           FROM CustomerPaymentCredit GROUP BY CustomerID) u ON u.CustomerID = f.CustomerID
LEFT JOIN (SELECT i.CustomerID, MAX(i.InvoiceDate) AS LastAssessmentDate
           FROM Invoice i
           JOIN Definition d ON d.ID = i.InvoiceType_DefID
           WHERE d.ShortDescription = 'FC' AND i.IsVoided = 0
           GROUP BY i.CustomerID) l ON l.CustomerID = f.CustomerID
GO

-- Appointment and provider pairs: providers owning an appointment directly or
-- through a provider group (read by AppointmentDataManager).
CREATE VIEW [AppointmentsByProvider] AS
SELECT o.AppointmentID, o.ProviderID
FROM AppointmentOwner o
WHERE o.ProviderID IS NOT NULL
UNION
SELECT o.AppointmentID, e.ProviderID
FROM AppointmentOwner o
JOIN ProviderGroupEntry e ON e.ProviderGroupID = o.ProviderGroupID
GO

-- Appointment and resource pairs: resources owning an appointment directly or
-- through a resource group (read by AppointmentDataManager).
CREATE VIEW [AppointmentsByResource] AS
SELECT o.AppointmentID, o.ResourceID
FROM AppointmentOwner o
WHERE o.ResourceID IS NOT NULL
UNION
SELECT o.AppointmentID, e.ResourceID
FROM AppointmentOwner o
JOIN ResourceGroupEntry e ON e.ResourceGroupID = o.ResourceGroupID
GO

-- ============================================================================
-- Rows the library needs to start
-- ============================================================================

-- The schema version; Session opens only a database whose last version row
-- says 2.001.
INSERT INTO [SoftwareVersionHistory] ([Version], [Description], [ReleaseDate], [DateCreated]) VALUES ('2.001', 'TALLETRA SDK database', getdate(), getdate())
GO

-- The definition categories, inserted in the order of
-- DefinitionCategory.CategoryEnum so that each one's ID is its enum value;
-- Category holds the enum name. CategoryType: S = system (the code maps its
-- definitions to an enum), U = user defined.
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('BillingGroup', 'U', 'Billing Group', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('Specialty', 'U', 'Specialty', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('CustomerGroup', 'U', 'Customer Group', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('ResourceType', 'U', 'Resource Type', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('TentativeAppointmentStatusDetail', 'U', 'Tentative Appointment Status Detail', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('ScheduledAppointmentStatusDetail', 'U', 'Scheduled Appointment Status Detail', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('NoShowAppointmentStatusDetail', 'U', 'No Show Appointment Status Detail', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('BlockedAppointmentStatusDetail', 'U', 'Blocked Appointment Status Detail', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('DiscountReason', 'U', 'Discount Reason', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('CommunicationType', 'S', 'Communication Type', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('MaritalStatus', 'U', 'Marital Status', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('AppointmentView', 'U', 'Appointment View', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('AdjustmentReason', 'U', 'Adjustment Reason', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('JobStatus', 'U', 'Job Status', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('ListGridView', 'U', 'List Grid View', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('ContactType', 'S', 'Contact Type', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('ReferralType', 'S', 'Referral Type', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('Gender', 'S', 'Gender', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('InvoiceType', 'S', 'Invoice Type', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('QuoteStatus', 'S', 'Quote Status', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('InvoiceEntryType', 'S', 'Invoice Entry Type', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('ItemType', 'S', 'Item Type', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('FinanceChargeCalculationMethod', 'S', 'Finance Charge Calculation Method', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('PrintArchiveType', 'S', 'Print Archive Type', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('TenderType', 'S', 'Tender Type', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('TaskType', 'S', 'Task Type', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('TaskStatus', 'S', 'Task Status', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('TemplateType', 'S', 'Template Type', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('AppointmentStatus', 'S', 'Appointment Status', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('CustomerCustomFieldTitle', 'U', 'Customer Custom Field Title', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('ProviderCustomFieldTitle', 'U', 'Provider Custom Field Title', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('ResourceCustomFieldTitle', 'U', 'Resource Custom Field Title', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('ItemCustomFieldTitle', 'U', 'Item Custom Field Title', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('JobCustomFieldTitle', 'U', 'Job Custom Field Title', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('AppointmentCustomFieldTitle', 'U', 'Appointment Custom Field Title', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('CustomerCommunicationCustomFieldTitle', 'U', 'Customer Communication Custom Field Title', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('ContactCustomFieldTitle', 'U', 'Contact Custom Field Title', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('AppointmentTimeUnit', 'U', 'Appointment Time Unit', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('ExternalSourceType', 'S', 'External Source Type', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('SynchronizationEntityType', 'S', 'Synchronization Entity Type', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('SynchronizationAction', 'S', 'Synchronization Action', getdate())
GO
INSERT INTO [DefinitionCategory] ([Category], [CategoryType], [Description], [DateCreated]) VALUES ('TokenReplacement', 'U', 'Token Replacement', getdate())
GO

-- The definitions the code finds by category and short description (the
-- Definition enums and their ...ToShortDescription helpers).
-- CommunicationType
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (10, 1, 'Mail', 'MAL', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (10, 2, 'Email', 'EML', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (10, 3, 'Phone', 'PHN', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (10, 4, 'Fax', 'FAX', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (10, 5, 'Other', 'OTH', getdate())
GO
-- ContactType
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (16, 1, 'Employer', 'E', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (16, 2, 'Referral', 'R', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (16, 3, 'Other', 'O', getdate())
GO
-- Gender
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (18, 1, 'Female', 'F', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (18, 2, 'Male', 'M', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (18, 3, 'Unknown', 'U', getdate())
GO
-- InvoiceType
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (19, 1, 'Invoice', 'INV', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (19, 2, 'Quote', 'QUO', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (19, 3, 'Finance Charge', 'FC', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (19, 4, 'Cash Sale', 'CS', getdate())
GO
-- QuoteStatus
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (20, 1, 'Open', 'OP', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (20, 2, 'Closed', 'CL', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (20, 3, 'Rejected', 'RJ', getdate())
GO
-- InvoiceEntryType
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (21, 1, 'Item', 'ITM', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (21, 2, 'Comment', 'CMT', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (21, 3, 'Finance Charge', 'FC', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (21, 4, 'Sales Tax', 'TAX', getdate())
GO
-- ItemType
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (22, 1, 'Time', 'TIME', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (22, 2, 'Inventory', 'INV', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (22, 3, 'Non-Inventory', 'NONINV', getdate())
GO
-- FinanceChargeCalculationMethod
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (23, 1, 'Invoice Due Date', 'DD', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (23, 2, 'Invoice Date', 'ID', getdate())
GO
-- TenderType
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (25, 1, 'Cash', 'CS', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (25, 2, 'Check', 'CH', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (25, 3, 'Credit', 'CR', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (25, 4, 'Debit', 'DB', getdate())
GO
-- TaskType
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (26, 1, 'User Defined', 'UD', getdate())
GO
-- TaskStatus
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (27, 1, 'Open', 'OP', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (27, 2, 'Completed', 'CP', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (27, 3, 'Postponed', 'PP', getdate())
GO
-- TemplateType
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (28, 1, 'Report', 'RPT', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (28, 2, 'Invoice', 'INV', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (28, 3, 'Statement', 'STM', getdate())
GO
-- AppointmentStatus
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (29, 1, 'Scheduled', 'SC', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (29, 2, 'Complete', 'CO', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (29, 3, 'No Show', 'NO', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (29, 4, 'Tentative', 'TN', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (29, 5, 'Blockout', 'BK', getdate())
GO
-- ExternalSourceType
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (39, 1, 'SBA', 'SBA', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (39, 2, 'QuickBooks', 'QB', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (39, 3, 'Google Calendar', 'GOO_CAL', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (39, 4, 'Outlook Contacts', 'OUT_CNT', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (39, 5, 'Outlook Email', 'OUT_EML', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (39, 6, 'Outlook Calendar', 'OUT_CAL', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (39, 7, 'RMS', 'RMS', getdate())
GO
-- SynchronizationEntityType
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (40, 1, 'Item', 'ITM', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (40, 2, 'Customer', 'CUS', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (40, 3, 'User', 'USR', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (40, 4, 'Invoice', 'INV', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (40, 5, 'Cash Sale', 'CS', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (40, 6, 'Finance Charge', 'FC', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (40, 7, 'Cash Sale Payment', 'CSP', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (40, 8, 'Customer Payment', 'CP', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (40, 9, 'Appointment', 'APP', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (40, 10, 'Contact', 'CNT', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (40, 11, 'Customer Communication In', 'CCI', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (40, 12, 'Customer Communication Out', 'CCO', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (40, 13, 'Provider', 'PRV', getdate())
GO
-- SynchronizationAction
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (41, 1, 'Copy Local To Remote', 'L2R', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (41, 2, 'Copy Remote To Local', 'R2L', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (41, 3, 'Create Remote', 'CR', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (41, 4, 'Create Local', 'CL', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (41, 5, 'Delete Remote', 'DR', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (41, 6, 'Delete Local', 'DL', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (41, 7, 'Merge Local And Remote', 'MG', getdate())
GO
INSERT INTO [Definition] ([DefinitionCategoryID], [DisplayOrder], [Description], [ShortDescription], [DateCreated]) VALUES (41, 8, 'None', 'NO', getdate())
GO

-- The single Configuration row ConfigurationDataManager.ReadConfiguration
-- returns.
INSERT INTO [Configuration] ([SmtpPort], [SmtpUseCredentials], [SmtpUseSsl], [DateCreated]) VALUES (25, 0, 0, getdate())
GO

-- The single BusinessInformation row ReadBusinessInformation returns, with an
-- empty ContactInfo row for it to point to.
INSERT INTO [ContactInfo] ([LastName], [FirstName], [DoNotFax], [DoNotPhone], [DoNotEmail], [DoNotBulkEmail], [DoNotPostalMail], [DoNotBulkPostalMail], [DateCreated]) VALUES ('', '', 0, 0, 0, 0, 0, 0, getdate())
GO
INSERT INTO [BusinessInformation] ([Name], [ContactInfoID], [DefaultAnnualInterestRate], [DefaultMinimumFinanceCharge], [DefaultGraceDays], [IsVAT], [DateCreated]) VALUES ('', 1, 0, 0, 0, 0, getdate())
GO