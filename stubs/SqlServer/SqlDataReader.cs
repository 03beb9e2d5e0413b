// Stand-in for SQL Server 2005's client (System.Data.SqlClient) over SQLite: reading results and
// filling DataSets; see README.md beside this file.
using System;
using System.Collections;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    /// <summary>
    /// SQLite's reader, typed as SqlClient types its columns: an INTEGER PRIMARY KEY (an int
    /// IDENTITY) reads as Int32, and a computed column, which SQLite leaves untyped, as Object
    /// holding each value as it comes.
    /// </summary>
    public sealed class SqlDataReader : DbDataReader
    {
        private readonly SqliteCommand command;
        private readonly SqliteDataReader reader;

        internal SqlDataReader(SqliteCommand command, SqliteDataReader reader)
        {
            this.command = command;
            this.reader = reader;
        }

        public override Type GetFieldType(int ordinal)
        {
            string declared = reader.GetDataTypeName(ordinal);
            if (string.IsNullOrEmpty(declared))
                return typeof(object);
            if (declared.Equals("INTEGER", StringComparison.OrdinalIgnoreCase))
                return typeof(int);
            return reader.GetFieldType(ordinal);
        }

        public override object GetValue(int ordinal)
        {
            object value = reader.GetValue(ordinal);
            if (value is long && GetFieldType(ordinal) == typeof(int))
                return Convert.ToInt32(value);
            return value;
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public override DataTable GetSchemaTable()
        {
            DataTable schema = reader.GetSchemaTable();
            schema.Columns["DataType"].ReadOnly = false;
            foreach (DataRow row in schema.Rows)
                row["DataType"] = GetFieldType(Convert.ToInt32(row["ColumnOrdinal"]));
            return schema;
        }

        public override bool Read()
        {
            try
            {
                return reader.Read();
            }
            catch (SqliteException ex)
            {
                throw SqlServerHost.Error(ex);
            }
        }

        public override bool NextResult()
        {
            try
            {
                return reader.NextResult();
            }
            catch (SqliteException ex)
            {
                throw SqlServerHost.Error(ex);
            }
        }

        /// <summary>
        /// Unlike SqlClient's reader, whose Close leaves its command alone, closing this reader
        /// also disposes the SqliteCommand it was read from.
        /// </summary>
        public override void Close()
        {
            reader.Close();
            command.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int Depth { get { return reader.Depth; } }
        public override int FieldCount { get { return reader.FieldCount; } }
        public override bool HasRows { get { return reader.HasRows; } }
        public override bool IsClosed { get { return reader.IsClosed; } }
        public override int RecordsAffected { get { return reader.RecordsAffected; } }
        public override string GetName(int ordinal) { return reader.GetName(ordinal); }
        public override int GetOrdinal(string name) { return reader.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return reader.GetDataTypeName(ordinal); }
        public override bool IsDBNull(int ordinal) { return reader.IsDBNull(ordinal); }
        /// <summary>
        /// These getters go through Convert, so a value of another type is converted where
        /// SqlClient throws InvalidCastException (GetInt32 on a bigint value gives an int here),
        /// and a NULL throws InvalidCastException where SqlClient throws SqlNullValueException.
        /// </summary>
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        public override Guid GetGuid(int ordinal) { return reader.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        /// <summary>
        /// A NULL reads here as an empty string, since Convert.ToString gives one for DBNull, where
        /// SqlClient throws SqlNullValueException.
        /// </summary>
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal)); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this, false); }
    }

    /// <summary>
    /// Fills a DataSet from its command as SqlClient's adapter does: one table per result set,
    /// named Table, Table1, ...
    /// </summary>
    public sealed class SqlDataAdapter : IDisposable
    {
        private readonly SqlCommand selectCommand;

        public SqlDataAdapter(SqlCommand selectCommand)
        {
            this.selectCommand = selectCommand;
        }

        public int Fill(DataSet dataSet)
        {
            using (SqlDataReader reader = selectCommand.ExecuteReader())
                return new ReaderLoader().Load(dataSet, reader);
        }

        public void Dispose()
        {
        }

        private sealed class ReaderLoader : DataAdapter
        {
            public int Load(DataSet dataSet, IDataReader reader)
            {
                return Fill(dataSet, "Table", reader, 0, 0);
            }
        }
    }
}
