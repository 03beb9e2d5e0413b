/*
 * Declares one static class per table, each holding a table-name constant and one read-only Field
 * per column. Each Field is built from the table name, column name, SqlDbType and CLR type, then
 * three booleans; NVarChar columns also pass an integer just before those booleans. Persistence
 * code passes these Field objects to Sql.ReadInt, Sql.ReadString, Sql.SetParameter and similar
 * calls, as the SalesTaxGroup persistence does with its schema class, instead of repeating
 * column-name literals. Every class here ends with the same DateCreated, LastUpdated and
 * DBRowVersion trio.
 */
using System;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
    #region Version History

    internal static class SoftwareVersionHistory
    {
        /// <summary>
        /// Being const, the name is fixed at compile time, so the static field initializers below
        /// can use it in any order.
        /// </summary>
        public const string     DatabaseTableName   =   "SoftwareVersionHistory";
        /// <summary>
        /// In every table class in this file, ID is the only field whose last boolean is true, and
        /// it uses the overload without the integer argument.
        /// </summary>
        public static readonly Field ID             =   new Field(DatabaseTableName, "ID"           , SqlDbType.Int     ,                       typeof(int), false, false, true);
        /// <summary>
        /// NVarChar columns pass an extra integer after the CLR type; it is 12 here and 255 for
        /// Description.
        /// </summary>
        public static readonly Field Version        =   new Field(DatabaseTableName, "Version"      , SqlDbType.NVarChar,   typeof(string), 12  , false, false, false);
        public static readonly Field Description    =   new Field(DatabaseTableName, "Description"  , SqlDbType.NVarChar,   typeof(string), 255 , false, false, false);
        public static readonly Field ReleaseDate    =   new Field(DatabaseTableName, "ReleaseDate"  , SqlDbType.DateTime,          typeof(DateTime), false, false, false);
        public static readonly Field DateCreated    =   new Field(DatabaseTableName, "DateCreated"  , SqlDbType.DateTime,          typeof(DateTime), false, false, false);
        /// <summary>
        /// LastUpdated passes true as its first boolean, while DateCreated passes false; every
        /// class in this file follows this pattern.
        /// </summary>
        public static readonly Field LastUpdated    =   new Field(DatabaseTableName, "LastUpdated"  , SqlDbType.DateTime,          typeof(DateTime), true,  false, false);
        /// <summary>
        /// A Timestamp column pairs with Byte[]. SQL Server generates these values itself, so
        /// persistence code only reads them, for example with Sql.ReadBinary.
        /// </summary>
        public static readonly Field DBRowVersion	=   new Field(DatabaseTableName, "DBRowVersion"  , SqlDbType.Timestamp,          typeof(Byte[]),   false, false, false);
        
    }

    #endregion

	#region Resource Group
    /// <summary>
    /// Corresponds to the Resource Group class.
    /// </summary>
    internal static class ResourceGroup
    {
        public const string     DatabaseTableName   =   "ResourceGroup";
        public static readonly Field ID             =   new Field(DatabaseTableName, "ID"           , SqlDbType.Int     ,                       typeof(int), false, false, true);
        /// <summary>
        /// Code passes true as its first boolean, unlike Name.
        /// </summary>
        public static readonly Field Code           =   new Field(DatabaseTableName, "Code"         , SqlDbType.NVarChar,   typeof(string), 20  , true, false, false);
        public static readonly Field Name           =   new Field(DatabaseTableName, "Name"         , SqlDbType.NVarChar,   typeof(string), 60  , false, false, false);
        public static readonly Field IsActive       =   new Field(DatabaseTableName, "IsActive"     , SqlDbType.Bit,                typeof(bool), false, false, false);
        /// <summary>
        /// Icon pairs the Image column type with System.Drawing.Image rather than with Byte[] as
        /// DBRowVersion does.
        /// </summary>
        public static readonly Field Icon           =   new Field(DatabaseTableName, "Icon"         , SqlDbType.Image,              typeof(System.Drawing.Image), true, false, false);
        /// <summary>
        /// Notes passes int.MaxValue as the integer argument instead of a fixed size like the other
        /// NVarChar fields.
        /// </summary>
        public static readonly Field Notes          =   new Field(DatabaseTableName, "Notes"        , SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
        public static readonly Field DateCreated    =   new Field(DatabaseTableName, "DateCreated"  , SqlDbType.DateTime,           typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated    =   new Field(DatabaseTableName, "LastUpdated"  , SqlDbType.DateTime,           typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion	=   new Field(DatabaseTableName, "DBRowVersion" , SqlDbType.Timestamp,          typeof(Byte[]), false, false, false);
        
    }
    #endregion

    #region DefinitionCategory

    /// <summary>
    /// Corresponds to the DefinitionCategory class.
    /// </summary>
    internal static class DefinitionCategory
    {
        public const string     DatabaseTableName   =   "DefinitionCategory";
        public static readonly Field ID             =   new Field(DatabaseTableName, "ID"           , SqlDbType.Int     ,                       typeof(int), false, false, true);
        public static readonly Field Category       =   new Field(DatabaseTableName, "Category"     , SqlDbType.NVarChar,   typeof(string), 40  , false, false, false);
        /// <summary>
        /// CategoryType passes 1 as its integer argument.
        /// </summary>
        public static readonly Field CategoryType   =   new Field(DatabaseTableName, "CategoryType" , SqlDbType.NVarChar,   typeof(string), 1   , false, false, false);
        public static readonly Field Description    =   new Field(DatabaseTableName, "Description"  , SqlDbType.NVarChar,   typeof(string), 50  , false, false, false);
        public static readonly Field DateCreated    =   new Field(DatabaseTableName, "DateCreated"  , SqlDbType.DateTime,           typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated    =   new Field(DatabaseTableName, "LastUpdated"  , SqlDbType.DateTime,           typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion	=   new Field(DatabaseTableName, "DBRowVersion" , SqlDbType.Timestamp,          typeof(Byte[]), false, false, false);


    }

    #endregion

    #region ContactInfo

    /// <summary>
    /// Corresponds to the ContactInfo class.
    /// </summary>
    internal static class ContactInfo 
    {
        public const string     DatabaseTableName       =   "ContactInfo";
        public static readonly Field     ID             =   new Field(DatabaseTableName, "ID"           , SqlDbType.Int     ,                       typeof(int), false, false, true);
        /// <summary>
        /// LastName and FirstName pass false as their first boolean; the other name parts and the
        /// address and phone fields pass true.
        /// </summary>
        public static readonly Field    LastName        =   new Field(DatabaseTableName, "LastName"     , SqlDbType.NVarChar,   typeof(string), 35  , false, false, false);
        public static readonly Field    FirstName       =   new Field(DatabaseTableName, "FirstName"    , SqlDbType.NVarChar,   typeof(string), 25  , false, false, false);
        public static readonly Field    MiddleName      =   new Field(DatabaseTableName, "MiddleName"   , SqlDbType.NVarChar,   typeof(string), 25  , true, false, false);
        public static readonly Field    Salutation      =   new Field(DatabaseTableName, "Salutation"   , SqlDbType.NVarChar,   typeof(string), 10  , true, false, false);
        public static readonly Field    NameSuffix      =   new Field(DatabaseTableName, "NameSuffix"   , SqlDbType.NVarChar,   typeof(string), 10  , true, false, false);
        public static readonly Field    BusinessName    =   new Field(DatabaseTableName, "BusinessName" , SqlDbType.NVarChar,   typeof(string), 60  , true, false, false);
        public static readonly Field    Address         =   new Field(DatabaseTableName, "Address"      , SqlDbType.NVarChar,   typeof(string), 128 , true, false, false);
        public static readonly Field    City            =   new Field(DatabaseTableName, "City"         , SqlDbType.NVarChar,   typeof(string), 30  , true, false, false);
        public static readonly Field    State           =   new Field(DatabaseTableName, "State"        , SqlDbType.NVarChar,   typeof(string), 20  , true, false, false);
        public static readonly Field    PostalCode      =   new Field(DatabaseTableName, "PostalCode"   , SqlDbType.NVarChar,   typeof(string), 15  , true, false, false);
        public static readonly Field    CountryCode     =   new Field(DatabaseTableName, "CountryCode"  , SqlDbType.NVarChar,   typeof(string), 20  , true, false, false);
        public static readonly Field    MailingAddress  =   new Field(DatabaseTableName, "MailingAddress", SqlDbType.NVarChar,  typeof(string), 256 , true, false, false);
        public static readonly Field    HomePhone       =   new Field(DatabaseTableName, "HomePhone"    , SqlDbType.NVarChar,   typeof(string), 20  , true, false, false);
        public static readonly Field    WorkPhone       =   new Field(DatabaseTableName, "WorkPhone"    , SqlDbType.NVarChar,   typeof(string), 20  , true, false, false);
        public static readonly Field    MobilePhone     =   new Field(DatabaseTableName, "MobilePhone"  , SqlDbType.NVarChar,   typeof(string), 20  , true, false, false);
        public static readonly Field    OtherPhone      =   new Field(DatabaseTableName, "OtherPhone"   , SqlDbType.NVarChar,   typeof(string), 20  , true, false, false);
        public static readonly Field    Fax             =   new Field(DatabaseTableName, "Fax"          , SqlDbType.NVarChar,   typeof(string), 20  , true, false, false);
        public static readonly Field    EmailAddress    =   new Field(DatabaseTableName, "EmailAddress" , SqlDbType.NVarChar,   typeof(string), 80  , true, false, false);
        /// <summary>
        /// Bit columns pair with bool, and all six Do-Not flags pass false for every boolean.
        /// </summary>
        public static readonly Field    DoNotFax        =   new Field(DatabaseTableName, "DoNotFax"     , SqlDbType.Bit,                typeof(bool), false, false, false);
        public static readonly Field    DoNotPhone      =   new Field(DatabaseTableName, "DoNotPhone"   , SqlDbType.Bit,                typeof(bool), false, false, false);
        public static readonly Field    DoNotEmail      =   new Field(DatabaseTableName, "DoNotEmail"   , SqlDbType.Bit,                typeof(bool), false, false, false);
        public static readonly Field    DoNotBulkEmail  =   new Field(DatabaseTableName, "DoNotBulkEmail",SqlDbType.Bit,                typeof(bool), false, false, false);
        public static readonly Field    DoNotPostalMail =   new Field(DatabaseTableName, "DoNotPostalMail",SqlDbType.Bit,               typeof(bool), false, false, false);
        public static readonly Field    DoNotBulkPostalMail=new Field(DatabaseTableName, "DoNotBulkPostalMail",SqlDbType.Bit,           typeof(bool), false, false, false);
        /// <summary>
        /// This is the only field in the file whose second boolean is true, and it uses the Int
        /// overload with no integer argument.
        /// </summary>
        public static readonly Field    CommunicationType_DefID= new Field(DatabaseTableName, "CommunicationType_DefID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field    DateCreated     =   new Field(DatabaseTableName, "DateCreated"  , SqlDbType.DateTime,           typeof(DateTime), false, false, false);
        public static readonly Field    LastUpdated     =   new Field(DatabaseTableName, "LastUpdated"  , SqlDbType.DateTime,           typeof(DateTime), true, false, false);
        /// <summary>
        /// Same trio of closing fields as in the classes above.
        /// </summary>
        public static readonly Field    DBRowVersion	=   new Field(DatabaseTableName, "DBRowVersion" , SqlDbType.Timestamp,          typeof(Byte[]), false, false, false);
    }

    #endregion
}
