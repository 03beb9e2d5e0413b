/*
 * Describes the AppointmentItem table as one static Field per column, giving table name, column
 * name, SQL type and matching CLR type, plus flags the Field class interprets. Column names line
 * up with the AppointmentItem entity's properties, except that the entity's Item object is stored
 * through ItemID.
 */
using System;
using System.Data;

using TORSATRA.Framework;
using TORSATRA.Framework.Schema;

namespace TORSATRA.TALLETRA.SDK.Schema
{
    internal static class AppointmentItem 
	{	
		public const string DatabaseTableName = "AppointmentItem";
        public static readonly Field ID = new Field("AppointmentItem", "ID", SqlDbType.Int, typeof(int), false, false, true); // Identity - Not Updateable
        public static readonly Field AppointmentID = new Field("AppointmentItem", "AppointmentID", SqlDbType.Int, typeof(int), false, true, false);
        /// <summary>
        /// Like AppointmentID, this sets the second flag; they are the only two columns here that
        /// do.
        /// </summary>
        public static readonly Field ItemID = new Field("AppointmentItem", "ItemID", SqlDbType.Int, typeof(int), false, true, false);
        /// <summary>
        /// The only column built with the overload that takes an extra integer, 1024, ahead of the
        /// flags.
        /// </summary>
        public static readonly Field ItemDescription = new Field("AppointmentItem", "ItemDescription", SqlDbType.NVarChar, typeof(string), 1024, false, false, false);
        public static readonly Field Quantity = new Field("AppointmentItem", "Quantity", SqlDbType.Float, typeof(double), false, false, false);
        public static readonly Field UnitPrice = new Field("AppointmentItem", "UnitPrice", SqlDbType.Money, typeof(decimal), false, false, false);
        public static readonly Field ListUnitPrice = new Field("AppointmentItem", "ListUnitPrice", SqlDbType.Money, typeof(decimal), false, false, false);
        public static readonly Field UnitCost = new Field("AppointmentItem", "UnitCost", SqlDbType.Money, typeof(decimal), false, false, false);
        public static readonly Field IsBillable = new Field("AppointmentItem", "IsBillable", SqlDbType.Bit, typeof(bool), false, false, false);
        public static readonly Field DateCreated = new Field("AppointmentItem", "DateCreated", SqlDbType.DateTime, typeof(DateTime), false, false, false);
        public static readonly Field LastUpdated = new Field("AppointmentItem", "LastUpdated", SqlDbType.DateTime, typeof(DateTime), true, false, false);
        /// <summary>
        /// SqlDbType.Timestamp is SQL Server's rowversion, read as byte[], matching the entity's
        /// DBRowVersion.
        /// </summary>
        public static readonly Field DBRowVersion = new Field("AppointmentItem", "DBRowVersion", SqlDbType.Timestamp, typeof(byte[]), false, false, false);
    }
}
