/*
 * Lists the Resource table's columns as static Field objects. Unlike ItemGroupEntry and
 * SalesTaxGroup, every field here passes three flags, and the NVarChar fields also pass a length
 * ahead of them. The entity's object-valued ResourceType and CustomInfo appear as the int columns
 * ResourceType_DefID and CustomInfoID.
 */
using System;
using System.Data;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
    /// <summary>
    /// Database schema (layer) definition for: 'Resource' table.
    /// </summary>
    internal static class Resource
    {
        public const string DatabaseTableName = "Resource";

        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
        public static readonly Field Code = new Field(DatabaseTableName, "Code", SqlDbType.NVarChar, typeof(string), 20, true, false, false);
        public static readonly Field Name = new Field(DatabaseTableName, "Name", SqlDbType.NVarChar, typeof(string), 60, false, false, false);
        public static readonly Field IsActive = new Field(DatabaseTableName, "IsActive", SqlDbType.Bit, typeof(bool), false, false, false);
        public static readonly Field ResourceType_DefID = new Field(DatabaseTableName, "ResourceType_DefID", SqlDbType.Int, typeof(int), true, true, false);
        /// <summary>
        /// The Image column is declared with System.Drawing.Image as its CLR type, the type of the
        /// entity's Icon property.
        /// </summary>
        public static readonly Field Icon = new Field(DatabaseTableName, "Icon", SqlDbType.Image, typeof(System.Drawing.Image), true, false, false);
        /// <summary>
        /// Notes passes int.MaxValue as its length, where Code and Name are held to 20 and 60.
        /// </summary>
        public static readonly Field Notes = new Field(DatabaseTableName, "Notes", SqlDbType.NVarChar, typeof(string), int.MaxValue, true, false, false);
        public static readonly Field CustomInfoID = new Field(DatabaseTableName, "CustomInfoID", SqlDbType.Int, typeof(int), true, true, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
