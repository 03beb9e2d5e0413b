using System;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.Framework.Schema;
namespace TORSATRA.TALLETRA.SDK.Schema
{
    internal static class Customer
    {
        public const string DatabaseTableName = @"Customer";
        public static readonly Field ID = new Field("Customer", "ID", SqlDbType.Int, typeof(Int32), false, false, true);
        public static readonly Field Code = new Field("Customer", "Code", SqlDbType.NVarChar, typeof(string), 20, true, false, false);
        public static readonly Field Name = new Field("Customer", "Name", SqlDbType.NVarChar, typeof(string), 60, false, false, false);
        public static readonly Field IsActive = new Field("Customer", "IsActive", SqlDbType.Bit, typeof(bool), false, false, false);
        public static readonly Field ContactInfoID = new Field("Customer", "ContactInfoID", SqlDbType.Int, typeof(Int32), false, true, false);
        public static readonly Field Gender_DefID = new Field("Customer", "Gender_DefID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field MaritalStatus_DefID = new Field("Customer", "MaritalStatus_DefID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field CustomerGroup_DefID = new Field("Customer", "CustomerGroup_DefID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field BirthDate = new Field("Customer", "BirthDate", System.Data.SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field SocialSecurityNumber = new Field("Customer", "SocialSecurityNumber", SqlDbType.NVarChar, typeof(string), 11, true, false, false);
        public static readonly Field DriverLicenseNumber = new Field("Customer", "DriverLicenseNumber", SqlDbType.NVarChar, typeof(string), 24, true, false, false);
        public static readonly Field BestTimeToCall = new Field("Customer", "BestTimeToCall", SqlDbType.NVarChar, typeof(string), 24, true, false, false);
        public static readonly Field FirstVisit = new Field("Customer", "FirstVisit", System.Data.SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field LastVisit = new Field("Customer", "LastVisit", System.Data.SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DefaultProviderID = new Field("Customer", "DefaultProviderID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field EmergencyContactName = new Field("Customer", "EmergencyContactName", SqlDbType.NVarChar, typeof(string), 40, true, false, false);
        public static readonly Field EmergencyContactPhone1 = new Field("Customer", "EmergencyContactPhone1", SqlDbType.NVarChar, typeof(string), 20, true, false, false);
        public static readonly Field EmergencyContactPhone2 = new Field("Customer", "EmergencyContactPhone2", SqlDbType.NVarChar, typeof(string), 20, true, false, false);
        public static readonly Field ItemPriceLevelID = new Field("Customer", "ItemPriceLevelID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field SalesTaxGroupID = new Field("Customer", "SalesTaxGroupID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field DefaultPaymentTermID = new Field("Customer", "DefaultPaymentTermID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field IsCreditLimit = new Field("Customer", "IsCreditLimit", SqlDbType.Bit, typeof(bool), false, false, false);
        public static readonly Field CreditLimit = new Field("Customer", "CreditLimit", SqlDbType.Money, typeof(decimal), false, false, false);
        public static readonly Field Notes = new Field("Customer", "Notes", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
        public static readonly Field Picture = new Field("Customer", "Picture", SqlDbType.Image, typeof(System.Drawing.Image), true, false, false);
        public static readonly Field CustomInfoID = new Field("Customer", "CustomInfoID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field DateCreated = new Field("Customer", "DateCreated", System.Data.SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field("Customer", "LastUpdated", System.Data.SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field("Customer", "DBRowVersion", System.Data.SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
