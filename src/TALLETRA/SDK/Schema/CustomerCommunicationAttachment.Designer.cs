using System;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.Framework.Schema;
namespace TORSATRA.TALLETRA.SDK.Schema
{
    internal static class CustomerCommunicationAttachment
    {
        public const string DatabaseTableName = @"CustomerCommunicationAttachment";
        public static readonly Field ID = new Field("CustomerCommunicationAttachment", "ID", SqlDbType.Int, typeof(Int32), false, false, true);
        public static readonly Field CustomerCommunicationID = new Field("CustomerCommunicationAttachment", "CustomerCommunicationID", SqlDbType.Int, typeof(Int32), true, true, false);
        public static readonly Field DocumentLocation = new Field("CustomerCommunicationAttachment", "DocumentLocation", SqlDbType.NVarChar, typeof(string), 255, true, false, false);
        public static readonly Field Notes = new Field("CustomerCommunicationAttachment", "Notes", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
        public static readonly Field DateCreated = new Field("CustomerCommunicationAttachment", "DateCreated", System.Data.SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field("CustomerCommunicationAttachment", "LastUpdated", System.Data.SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field("CustomerCommunicationAttachment", "DBRowVersion", System.Data.SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
