/*
 * Column descriptors for the ResourceGroupEntry table, each a Field tied to the table name. With
 * no access modifier, this top-level class is internal.
 */
using System;
using System.Data;

using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
    static class ResourceGroupEntry
    {
        public const string DatabaseTableName = "ResourceGroupEntry";

        public static readonly Field ID = new Field(DatabaseTableName, "ID", SqlDbType.Int, typeof(int), false, false, true);
        public static readonly Field OrdinalValue = new Field(DatabaseTableName, "OrdinalValue", SqlDbType.Int, typeof(int), false, false, false);
        /// <summary>
        /// ResourceGroupID and ResourceID are both non-nullable foreign key members; ID is the only
        /// primary key member.
        /// </summary>
        public static readonly Field ResourceGroupID = new Field(DatabaseTableName, "ResourceGroupID", SqlDbType.Int, typeof(int), false, true, false);
        public static readonly Field ResourceID = new Field(DatabaseTableName, "ResourceID", SqlDbType.Int, typeof(int), false, true, false);
        public static readonly Field DateCreated = new Field(DatabaseTableName, "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field(DatabaseTableName, "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        public static readonly Field DBRowVersion = new Field(DatabaseTableName, "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
