/*
 * Lists the ItemPriceLevel table's columns as Field objects. Compared with ItemGroup, it has no
 * IsActive column but adds Discount, and its Code takes 20 where ItemGroup's takes 48.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema {
    internal static class ItemPriceLevel  {

        public const string DatabaseTableName = "ItemPriceLevel";
        public static readonly Field ID  = new Field("ItemPriceLevel", "ID", SqlDbType.Int, typeof(Int32), false, false, true); 

        public static readonly Field Code  = new Field("ItemPriceLevel", "Code", SqlDbType.NVarChar, typeof(String), 20, false, false, false); 

        public static readonly Field Description  = new Field("ItemPriceLevel", "Description", SqlDbType.NVarChar, typeof(String), 80, false, false, false); 

        /// <summary>
        /// SqlDbType.Float is SQL Server's 8-byte float, which is why the CLR type is Double rather
        /// than Single.
        /// </summary>
        public static readonly Field Discount  = new Field("ItemPriceLevel", "Discount", SqlDbType.Float, typeof(Double), false, false, false); 

        public static readonly Field DateCreated  = new Field("ItemPriceLevel", "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false); 

        /// <summary>
        /// LastUpdated is the only field in this table with the first flag set.
        /// </summary>
        public static readonly Field LastUpdated  = new Field("ItemPriceLevel", "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false); 

        public static readonly Field DBRowVersion  = new Field("ItemPriceLevel", "DBRowVersion", SqlDbType.Timestamp, typeof(Byte[]), false, false, false); 
    }
}
