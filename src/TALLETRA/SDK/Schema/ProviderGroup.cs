/*
 * Lists the ProviderGroup table's columns as static Field definitions with the same shape as the
 * other schema classes, giving Code and Name lengths of 20 and 60. The class shares its name with
 * the ProviderGroup business entity and is told apart from it by namespace, as in
 * Schema.BusinessInformation.
 */
using System;
using System.Drawing;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
    internal static class ProviderGroup
    {
        public const string DatabaseTableName = "ProviderGroup";
        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, Type.GetType("System.Int32"), false, false, true);
        public static readonly Field Code = new Field(DatabaseTableName, "Code", SqlDbType.NVarChar, Type.GetType("System.String"), 20, true, false, false);
        public static readonly Field Name = new Field(DatabaseTableName, "Name", SqlDbType.NVarChar, Type.GetType("System.String"), 60, false, false, false);
        public static readonly Field IsActive = new Field(DatabaseTableName, "IsActive", SqlDbType.Bit, Type.GetType("System.Boolean"), false, false, false);
        /// <summary>
        /// typeof(Image) binds to System.Drawing.Image at compile time; Type.GetType with a bare
        /// type name searches only the calling assembly and the core library, so it would not find
        /// this type.
        /// </summary>
        public static readonly Field Icon = new Field(DatabaseTableName, "Icon", SqlDbType.Image, typeof(Image), true, false, false);
        public static readonly Field Notes = new Field(DatabaseTableName, "Notes", SqlDbType.NVarChar, Type.GetType("System.String"), Int32.MaxValue, true, false, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, Type.GetType("System.DateTime"), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, Type.GetType("System.DateTime"), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, Type.GetType("System.Byte[]"), false, false, false);
    }
}
