using System;
using System.Data;
using TORSATRA.Framework;
using TORSATRA.Framework.Schema;
namespace TORSATRA.TALLETRA.SDK.Schema
{
    internal static class CustomInfo
    {
        public const string DatabaseTableName = @"CustomInfo";
        public static readonly Field ID = new Field("CustomInfo", "ID", SqlDbType.Int, typeof(Int32), false, false, true);
        public static readonly Field CustomText1 = new Field("CustomInfo", "CustomText1", SqlDbType.NVarChar, typeof(string), 256, true, false, false);
        public static readonly Field CustomText2 = new Field("CustomInfo", "CustomText2", SqlDbType.NVarChar, typeof(string), 256, true, false, false);
        public static readonly Field CustomText3 = new Field("CustomInfo", "CustomText3", SqlDbType.NVarChar, typeof(string), 256, true, false, false);
        public static readonly Field CustomText4 = new Field("CustomInfo", "CustomText4", SqlDbType.NVarChar, typeof(string), 256, true, false, false);
        public static readonly Field CustomText5 = new Field("CustomInfo", "CustomText5", SqlDbType.NVarChar, typeof(string), 256, true, false, false);
        public static readonly Field CustomText6 = new Field("CustomInfo", "CustomText6", SqlDbType.NVarChar, typeof(string), 256, true, false, false);
        public static readonly Field CustomText7 = new Field("CustomInfo", "CustomText7", SqlDbType.NVarChar, typeof(string), 256, true, false, false);
        public static readonly Field CustomText8 = new Field("CustomInfo", "CustomText8", SqlDbType.NVarChar, typeof(string), 256, true, false, false);
        public static readonly Field CustomText9 = new Field("CustomInfo", "CustomText9", SqlDbType.NVarChar, typeof(string), 256, true, false, false);
        public static readonly Field CustomText10 = new Field("CustomInfo", "CustomText10", SqlDbType.NVarChar, typeof(string), 256, true, false, false);
        public static readonly Field CustomDate1 = new Field("CustomInfo", "CustomDate1", System.Data.SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field CustomDate2 = new Field("CustomInfo", "CustomDate2", System.Data.SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field CustomDate3 = new Field("CustomInfo", "CustomDate3", System.Data.SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field CustomDate4 = new Field("CustomInfo", "CustomDate4", System.Data.SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field CustomDate5 = new Field("CustomInfo", "CustomDate5", System.Data.SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field CustomNumber1 = new Field("CustomInfo", "CustomNumber1", System.Data.SqlDbType.Float, typeof(double), true, false, false);
        public static readonly Field CustomNumber2 = new Field("CustomInfo", "CustomNumber2", System.Data.SqlDbType.Float, typeof(double), true, false, false);
        public static readonly Field CustomNumber3 = new Field("CustomInfo", "CustomNumber3", System.Data.SqlDbType.Float, typeof(double), true, false, false);
        public static readonly Field CustomNumber4 = new Field("CustomInfo", "CustomNumber4", System.Data.SqlDbType.Float, typeof(double), true, false, false);
        public static readonly Field CustomNumber5 = new Field("CustomInfo", "CustomNumber5", System.Data.SqlDbType.Float, typeof(double), true, false, false);
        public static readonly Field CustomCheckBox1 = new Field("CustomInfo", "CustomCheckBox1", System.Data.SqlDbType.Bit, typeof(bool), false, false, false);
        public static readonly Field CustomCheckBox2 = new Field("CustomInfo", "CustomCheckBox2", System.Data.SqlDbType.Bit, typeof(bool), false, false, false);
        public static readonly Field CustomCheckBox3 = new Field("CustomInfo", "CustomCheckBox3", System.Data.SqlDbType.Bit, typeof(bool), false, false, false);
        public static readonly Field CustomCheckBox4 = new Field("CustomInfo", "CustomCheckBox4", System.Data.SqlDbType.Bit, typeof(bool), false, false, false);
        public static readonly Field CustomCheckBox5 = new Field("CustomInfo", "CustomCheckBox5", System.Data.SqlDbType.Bit, typeof(bool), false, false, false);
        public static readonly Field DateCreated = new Field("CustomInfo", "DateCreated", System.Data.SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field("CustomInfo", "LastUpdated", System.Data.SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field("CustomInfo", "DBRowVersion", System.Data.SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
