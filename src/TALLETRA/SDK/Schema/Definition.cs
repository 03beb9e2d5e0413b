/*
 * Describes the columns of the Definition table as Field descriptors: a category key, a display
 * order, two descriptions, four value columns, a color, a picture and the creation, update and
 * row-version columns. Each field names the table through DatabaseTableName, so one constant ties
 * all of them to the table.
 */
using System;
using System.Data;

using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
    internal static class Definition
    {
        public const string DatabaseTableName = "Definition";

        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(Int32), false, false, true);
        public static readonly Field DefinitionCategoryID = new Field(DatabaseTableName, "DefinitionCategoryID", SqlDbType.Int, typeof(Int32), false, true, false);
        public static readonly Field DisplayOrder = new Field(DatabaseTableName, "DisplayOrder", SqlDbType.Int, typeof(Int32), false, false, false);
        /// <summary>
        /// NVarChar fields take an extra size argument: 60 for Description and most value columns,
        /// 12 for ShortDescription.
        /// </summary>
        public static readonly Field Description = new Field(DatabaseTableName, "Description", SqlDbType.NVarChar, typeof(String), 60, true, false, false);
        public static readonly Field ShortDescription = new Field(DatabaseTableName, "ShortDescription", SqlDbType.NVarChar, typeof(String), 12, true, false, false);
        /// <summary>
        /// Value1 alone among the value columns passes Int32.MaxValue as its size.
        /// </summary>
        public static readonly Field Value1 = new Field(DatabaseTableName, "Value1", SqlDbType.NVarChar, typeof(String), Int32.MaxValue, true, false, false);
        public static readonly Field Value2 = new Field(DatabaseTableName, "Value2", SqlDbType.NVarChar, typeof(String), 60, true, false, false);
        public static readonly Field Value3 = new Field(DatabaseTableName, "Value3", SqlDbType.NVarChar, typeof(String), 60, true, false, false);
        public static readonly Field Value4 = new Field(DatabaseTableName, "Value4", SqlDbType.NVarChar, typeof(String), 60, true, false, false);
        /// <summary>
        /// ColorValue is stored as an Int rather than a string.
        /// </summary>
        public static readonly Field ColorValue = new Field(DatabaseTableName, "ColorValue", SqlDbType.Int, typeof(Int32), true, false, false);
        /// <summary>
        /// Picture pairs SqlDbType.Image with System.Drawing.Image as its .NET type, not byte[].
        /// </summary>
        public static readonly Field Picture = new Field(DatabaseTableName, "Picture", SqlDbType.Image, typeof(System.Drawing.Image), true, false, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
