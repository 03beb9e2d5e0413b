using System;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.Framework.Schema;
namespace TORSATRA.TALLETRA.SDK.Schema
{
    internal static class AppointmentTemplateOwner
    {
        public const string DatabaseTableName = @"AppointmentTemplateOwner";
        public static readonly Field ID = new Field("AppointmentTemplateOwner", "ID", SqlDbType.Int, typeof(Int32), false, false, true);
        public static readonly Field AppointmentTemplateID = new Field("AppointmentTemplateOwner", "AppointmentTemplateID", SqlDbType.Int, typeof(Int32), false, true, false);
        public static readonly Field OrdinalValue = new Field("AppointmentTemplateOwner", "OrdinalValue", SqlDbType.Int, typeof(Int32), false, false, false);
        public static readonly Field ProviderID = new Field("AppointmentTemplateOwner", "ProviderID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field ProviderGroupID = new Field("AppointmentTemplateOwner", "ProviderGroupID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field ResourceID = new Field("AppointmentTemplateOwner", "ResourceID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field ResourceGroupID = new Field("AppointmentTemplateOwner", "ResourceGroupID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field ResourceType_DefID = new Field("AppointmentTemplateOwner", "ResourceType_DefID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field Specialty_DefID = new Field("AppointmentTemplateOwner", "Specialty_DefID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field DateCreated = new Field("AppointmentTemplateOwner", "DateCreated", System.Data.SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field("AppointmentTemplateOwner", "LastUpdated", System.Data.SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field("AppointmentTemplateOwner", "DBRowVersion", System.Data.SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
