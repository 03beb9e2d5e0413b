using System;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.Framework.Schema;
namespace TORSATRA.TALLETRA.SDK.Schema
{
    internal static class AppointmentTemplateItem
    {
        public const string DatabaseTableName = @"AppointmentTemplateItem";
        public static readonly Field ID = new Field("AppointmentTemplateItem", "ID", SqlDbType.Int, typeof(Int32), false, false, true);
        public static readonly Field AppointmentTemplateID = new Field("AppointmentTemplateItem", "AppointmentTemplateID", SqlDbType.Int, typeof(Int32), false, true, false);
        public static readonly Field ItemID = new Field("AppointmentTemplateItem", "ItemID", SqlDbType.Int, typeof(Int32), false, true, false);
        public static readonly Field ItemDescription = new Field("AppointmentTemplateItem", "ItemDescription", SqlDbType.NVarChar, typeof(string), 1024, false, false, false);
        public static readonly Field Quantity = new Field("AppointmentTemplateItem", "Quantity", SqlDbType.Float, typeof(double), false, false, false);
        public static readonly Field UnitPrice = new Field("AppointmentTemplateItem", "UnitPrice", SqlDbType.Money, typeof(decimal), false, false, false);
        public static readonly Field ListUnitPrice = new Field("AppointmentTemplateItem", "ListUnitPrice", SqlDbType.Money, typeof(decimal), false, false, false);
        public static readonly Field UnitCost = new Field("AppointmentTemplateItem", "UnitCost", SqlDbType.Money, typeof(decimal), false, false, false);
        public static readonly Field IsBillable = new Field("AppointmentTemplateItem", "IsBillable", SqlDbType.Bit, typeof(bool), false, false, false);
        public static readonly Field DateCreated = new Field("AppointmentTemplateItem", "DateCreated", System.Data.SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field("AppointmentTemplateItem", "LastUpdated", System.Data.SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field("AppointmentTemplateItem", "DBRowVersion", System.Data.SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
