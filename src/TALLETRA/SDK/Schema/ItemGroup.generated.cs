/*
 * Lists the ItemGroup table's columns as Field objects with name, SQL type, CLR type and flags.
 * The two NVarChar columns take an extra integer: 48 for Code and 80 for Description.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema {
    internal static class ItemGroup  {

        public const string DatabaseTableName = "ItemGroup";
        public static readonly Field ID  = new Field("ItemGroup", "ID", SqlDbType.Int, typeof(Int32), false, false, true); 

        /// <summary>
        /// Bit columns are read as Boolean in the CLR.
        /// </summary>
        public static readonly Field IsActive  = new Field("ItemGroup", "IsActive", SqlDbType.Bit, typeof(Boolean), false, false, false); 

        public static readonly Field Code  = new Field("ItemGroup", "Code", SqlDbType.NVarChar, typeof(String), 48, false, false, false); 

        /// <summary>
        /// Description has the first flag true, like LastUpdated, while Code, with the same types,
        /// has it false.
        /// </summary>
        public static readonly Field Description  = new Field("ItemGroup", "Description", SqlDbType.NVarChar, typeof(String), 80, true, false, false); 

        public static readonly Field DateCreated  = new Field("ItemGroup", "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false); 

        public static readonly Field LastUpdated  = new Field("ItemGroup", "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false); 

        public static readonly Field DBRowVersion  = new Field("ItemGroup", "DBRowVersion", SqlDbType.Timestamp, typeof(Byte[]), false, false, false); 
    }
}
