using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using TORSATRA.Framework.Schema;

namespace TORSATRA.SqlDriver
{
    /// <summary>
    /// The SqlDriver's entry point for the rest of the library: one ConnectionManager for the open
    /// database, command and transaction helpers, and typed readers that turn database nulls into
    /// the type's empty value (0, false, string.Empty, NullDate, TimeSpan.MinValue, null).
    /// </summary>
    internal static class Sql
    {
        private static readonly ConnectionManager connectionManager = new ConnectionManager();

        /// <summary>
        /// The value readers return for a null date, and the value SetParameter stores as null.
        /// </summary>
        public static readonly DateTime NullDate = DateTime.MinValue;

        /// <summary>
        /// The earliest date SQL Server's datetime type holds.
        /// </summary>
        public static readonly SqlDateTime MinDate = SqlDateTime.MinValue;

        /// <summary>
        /// SmallDateTime columns that hold a time of day carry it on this date.
        /// </summary>
        private static readonly DateTime TimeBaseDate = new DateTime(1900, 1, 1);

        public static ConnectionManager ConnectionManager
        {
            get { return connectionManager; }
        }

        public static string ServerName
        {
            get { return new ConnectionBuilder(connectionManager.GetConnectionString()).ServerName; }
        }

        public static string DatabaseName
        {
            get { return new ConnectionBuilder(connectionManager.GetConnectionString()).DatabaseName; }
        }

        public static ConnectionWrapper GetConnection()
        {
            return connectionManager.GetConnection();
        }

        public static TransactionWrapper GetTransaction()
        {
            return new TransactionWrapper(connectionManager);
        }

        public static void ReleaseConnection()
        {
            connectionManager.ReleaseConnection();
        }

        public static CommandWrapper CreateCommand(string sql, ConnectionWrapper connection)
        {
            return new CommandWrapper(sql, connection);
        }

        public static DataSet ExecuteDataSet(CommandWrapper command)
        {
            return connectionManager.ExecuteDataSet(command);
        }

        public static bool Execute(CommandWrapper command, out int rowsAffected)
        {
            return connectionManager.Execute(command, out rowsAffected);
        }

        public static bool ExecuteInsert(CommandWrapper command, out int newID)
        {
            return connectionManager.ExecuteInsert(command, out newID);
        }

        /// <summary>
        /// The first table of the result, or an empty table when the query returned none.
        /// </summary>
        public static DataTable GetSingleTable(DataSet dataSet)
        {
            if (dataSet == null || dataSet.Tables.Count == 0)
                return new DataTable();
            return dataSet.Tables[0];
        }

        /// <summary>
        /// The first row of the first table, or null when there is none.
        /// </summary>
        public static DataRow GetSingleRow(DataSet dataSet)
        {
            DataTable table = GetSingleTable(dataSet);
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>
        /// Adds a parameter typed and sized after the field. An empty value (null, an empty string
        /// or byte array, NullDate, or 0 for a foreign key) is written as a database null where the
        /// field allows nulls; images are stored as PNG bytes and times of day on TimeBaseDate, an
        /// unset time (TimeSpan.MinValue, which ReadTime gives back for a null) as a null.
        /// </summary>
        public static void SetParameter(CommandWrapper command, string name, Field field, object value)
        {
            SqlParameter parameter = field.Length > 0
                ? command.AddParameter(name, field.SqlDbType, field.Length == int.MaxValue ? -1 : field.Length)
                : command.AddParameter(name, field.SqlDbType);

            if (value is Image)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    ((Image)value).Save(stream, ImageFormat.Png);
                    value = stream.ToArray();
                }
            }
            else if (value is TimeSpan)
            {
                value = (TimeSpan)value == TimeSpan.MinValue ? null : (object)TimeBaseDate.Add((TimeSpan)value);
            }

            if (value == null || (field.AllowDBNull && IsEmpty(field, value)))
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        private static bool IsEmpty(Field field, object value)
        {
            if (value is string)
                return ((string)value).Length == 0;
            if (value is DateTime)
                return (DateTime)value == NullDate;
            if (value is byte[])
                return ((byte[])value).Length == 0;
            if (value is int)
                return field.IsForeignKeyMember && (int)value == 0;
            return false;
        }

        private static object Value(DataRow row, string column)
        {
            object value = row[column];
            return value == DBNull.Value ? null : value;
        }

        public static int ReadInt(DataRow row, Field field) { return ReadInt(row, field.Name); }

        public static int ReadInt(DataRow row, string column)
        {
            object value = Value(row, column);
            return value == null ? 0 : Convert.ToInt32(value);
        }

        public static short ReadShortInt(DataRow row, string column)
        {
            object value = Value(row, column);
            return value == null ? (short)0 : Convert.ToInt16(value);
        }

        public static long ReadLong(DataRow row, Field field) { return ReadLong(row, field.Name); }

        public static long ReadLong(DataRow row, string column)
        {
            object value = Value(row, column);
            return value == null ? 0L : Convert.ToInt64(value);
        }

        public static string ReadString(DataRow row, Field field) { return ReadString(row, field.Name); }

        public static string ReadString(DataRow row, string column)
        {
            object value = Value(row, column);
            return value == null ? string.Empty : Convert.ToString(value);
        }

        public static DateTime ReadDateTime(DataRow row, Field field) { return ReadDateTime(row, field.Name); }

        public static DateTime ReadDateTime(DataRow row, string column)
        {
            object value = Value(row, column);
            return value == null ? NullDate : Convert.ToDateTime(value);
        }

        public static TimeSpan ReadTime(DataRow row, Field field) { return ReadTime(row, field.Name); }

        public static TimeSpan ReadTime(DataRow row, string column)
        {
            object value = Value(row, column);
            return value == null ? TimeSpan.MinValue : Convert.ToDateTime(value).TimeOfDay;
        }

        public static decimal ReadDecimal(DataRow row, Field field) { return ReadDecimal(row, field.Name); }

        public static decimal ReadDecimal(DataRow row, string column)
        {
            object value = Value(row, column);
            return value == null ? 0m : Convert.ToDecimal(value);
        }

        public static double ReadDouble(DataRow row, Field field) { return ReadDouble(row, field.Name); }

        public static double ReadDouble(DataRow row, string column)
        {
            object value = Value(row, column);
            return value == null ? 0d : Convert.ToDouble(value);
        }

        public static bool ReadBoolean(DataRow row, Field field) { return ReadBoolean(row, field.Name); }

        public static bool ReadBoolean(DataRow row, string column)
        {
            object value = Value(row, column);
            return value == null ? false : Convert.ToBoolean(value);
        }

        public static byte[] ReadBinary(DataRow row, Field field) { return ReadBinary(row, field.Name); }

        public static byte[] ReadBinary(DataRow row, string column)
        {
            object value = Value(row, column);
            return value == null ? new byte[0] : (byte[])value;
        }

        /// <summary>
        /// An image stored as bytes, or null when the column is null or empty.
        /// </summary>
        public static Image ReadImage(DataRow row, Field field) { return ReadImage(row, field.Name); }

        public static Image ReadImage(DataRow row, string column)
        {
            byte[] bytes = ReadBinary(row, column);
            if (bytes.Length == 0)
                return null;
            return Image.FromStream(new MemoryStream(bytes));
        }
    }
}
