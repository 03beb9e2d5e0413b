using System;
using System.Data;

namespace TORSATRA.Framework.Schema
{
	/// <summary>
	/// This class describes one table column: its SQL and CLR types, its length, whether it is
	/// nullable, and whether it belongs to a key. All members are readonly once the object is
	/// constructed.
	/// </summary>
	class Field
	{
		public readonly string TableName = string.Empty;
		public readonly string Name = string.Empty;
		/// <summary>
		/// CompoundName is the name qualified by its table, such as "Job.Code". For fields built
		/// without a table it is the bare name.
		/// </summary>
		public string CompoundName
		{
			get
			{
				if (TableName == string.Empty)
				{
					return Name;
				}
				return TableName + "." + Name;
			}
		}
        /// <summary>
        /// A length of 0 means no length was given. int.MaxValue is used for unbounded text
        /// columns.
        /// </summary>
        public readonly int Length;

		public readonly SqlDbType SqlDbType = SqlDbType.NVarChar;
		/// <summary>
		/// This is null for the constructor overloads that take no CLR type.
		/// </summary>
		public readonly Type Type;
		/// <summary>
		/// The initializer is overwritten by every constructor. Only the overloads that take an
		/// allowDBNull argument let a field be non-nullable.
		/// </summary>
		public readonly bool AllowDBNull = true;
		public readonly bool IsForeignKeyMember;
		public readonly bool IsPrimaryKeyMember;


		/// <summary>
		/// Full constructor...use this whenever possible
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="name">Field name.</param>
		/// <param name="sqlDbType">SQL data type.</param>
		/// <param name="type">CLR data type.</param>
		/// <param name="length">Field length.</param>
		/// <param name="allowDBNull">Specifies whether the field is nullable or not.</param>
		/// <param name="isForeignKeyMember">Specifies whether the field is part of the parent's foreign key definition.</param>
		/// <param name="isPrimaryKeyMember">Specifies whether the field is part of a primary key definition.</param>
		public Field(string tableName, string name, SqlDbType sqlDbType, Type type, int length, bool allowDBNull, bool isForeignKeyMember, bool isPrimaryKeyMember)
		{
			TableName = tableName;
			Name = name;

			Length = length;

			SqlDbType = sqlDbType;
			Type = type;
			AllowDBNull = allowDBNull;
			IsForeignKeyMember = isForeignKeyMember;
			IsPrimaryKeyMember = isPrimaryKeyMember;
		}


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="name">Field name.</param>
		/// <param name="sqlDbType">SQL data type.</param>
		/// <param name="length">Field length.</param>
		public Field(string tableName, string name, SqlDbType sqlDbType, int length)
			: this(tableName, name, sqlDbType, null, length, true, false, false)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="name">Field name.</param>
		/// <param name="sqlDbType">SQL data type.</param>
		public Field(string tableName, string name, SqlDbType sqlDbType)
			: this(tableName, name, sqlDbType, null, 0, true, false, false)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="name">Field name.</param>
		/// <param name="sqlDbType">SQL data type.</param>
		/// <param name="type">CLR data type.</param>
		public Field(string tableName, string name, SqlDbType sqlDbType, Type type)
			: this(tableName, name, sqlDbType, type, 0, true, false, false)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="name">Field name.</param>
		/// <param name="sqlDbType">SQL data type.</param>
		/// <param name="type">CLR data type.</param>
		/// <param name="allowDBNull">Specifies whether the field is nullable or not.</param>
		/// <param name="isForeignKeyMember">Specifies whether the field is part of the parent's foreign key definition.</param>
		/// <param name="isPrimaryKeyMember">Specifies whether the field is part of a primary key definition.</param>
		public Field(string tableName, string name, SqlDbType sqlDbType, Type type, bool allowDBNull, bool isForeignKeyMember, bool isPrimaryKeyMember)
			: this(tableName, name, sqlDbType, type, 0, allowDBNull, isForeignKeyMember, isPrimaryKeyMember)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="name">Field name.</param>
		/// <param name="sqlDbType">SQL data type.</param>
		/// <param name="type">CLR data type.</param>
		/// <param name="length">Field length.</param>
		/// <param name="allowDBNull">Specifies whether the field is nullable or not.</param>
		/// <param name="isForeignKeyMember">Specifies whether the field is part of the parent's foreign key definition.</param>
		public Field(string tableName, string name, SqlDbType sqlDbType, Type type, int length, bool allowDBNull, bool isForeignKeyMember)
			: this(tableName, name, sqlDbType, type, length, allowDBNull, isForeignKeyMember, false)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="name">Field name.</param>
		/// <param name="sqlDbType">SQL data type.</param>
		/// <param name="type">CLR data type.</param>
		/// <param name="length">Field length.</param>
		/// <param name="allowDBNull">Specifies whether the field is nullable or not.</param>
		public Field(string tableName, string name, SqlDbType sqlDbType, Type type, int length, bool allowDBNull)
			: this(tableName, name, sqlDbType, type, length, allowDBNull, false, false)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="name">Field name.</param>
		/// <param name="sqlDbType">SQL data type.</param>
		/// <param name="type">CLR data type.</param>
		/// <param name="length">Field length.</param>
		public Field(string tableName, string name, SqlDbType sqlDbType, Type type, int length)
			: this(tableName, name, sqlDbType, type, length, true, false, false)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="name">Field name.</param>
		/// <param name="sqlDbType">SQL data type.</param>
		/// <param name="type">CLR data type.</param>
		/// <param name="allowDBNull">Specifies whether the field is nullable or not.</param>
		/// <param name="isForeignKeyMember">Specifies whether the field is part of the parent's foreign key definition.</param>
		public Field(string tableName, string name, SqlDbType sqlDbType, Type type, bool allowDBNull, bool isForeignKeyMember)
			: this(tableName, name, sqlDbType, type, 0, allowDBNull, isForeignKeyMember, false)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="name">Field name.</param>
		/// <param name="sqlDbType">SQL data type.</param>
		/// <param name="type">CLR data type.</param>
		/// <param name="allowDBNull">Specifies whether the field is nullable or not.</param>
		public Field(string tableName, string name, SqlDbType sqlDbType, Type type, bool allowDBNull)
			: this(tableName, name, sqlDbType, type, 0, allowDBNull, false, false)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="name">Field name.</param>
		/// <param name="type">CLR data type.</param>
		/// <param name="length">Field length.</param>
		public Field(string tableName, string name, Type type, int length)
			: this(tableName, name, SqlDbType.NVarChar, type, length, true, false, false)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="name">Field name.</param>
		/// <param name="type">CLR data type.</param>
		public Field(string tableName, string name, Type type)
			: this(tableName, name, SqlDbType.NVarChar, type, 0, true, false, false)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="name">Field name.</param>
		/// <param name="type">CLR data type.</param>
		/// <param name="length">Field length.</param>
		public Field(string name, Type type, int length)
			: this(string.Empty, name, SqlDbType.NVarChar, type, length, true, false, false)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="name">Field name.</param>
		/// <param name="type">CLR data type.</param>
		public Field(string name, Type type)
			: this(string.Empty, name, SqlDbType.NVarChar, type, 0, true, false, false)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="name">Field name.</param>
		/// <param name="sqlDbType">SQL data type.</param>
        /// <param name="length">Field length.</param>
		public Field(string name, SqlDbType sqlDbType, int length)
			: this(string.Empty, name, sqlDbType, null, length, true, false, false)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="name">Field name.</param>
		/// <param name="sqlDbType">SQL data type.</param>
		public Field(string name, SqlDbType sqlDbType)
			: this(string.Empty, name, sqlDbType, null, 0, true, false, false)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="name">Field name.</param>
		/// <param name="sqlDbType">SQL data type.</param>
		/// <param name="type">CLR data type.</param>
		public Field(string name, SqlDbType sqlDbType, Type type)
			: this(string.Empty, name, sqlDbType, type, 0, true, false, false)
		{ }


		/// <summary>
		/// Partial constructor...for special cases
		/// </summary>
		/// <param name="name">Field name.</param>
		/// <param name="sqlDbType">SQL data type.</param>
		/// <param name="type">CLR data type.</param>
		/// <param name="length">Field length.</param>
		public Field(string name, SqlDbType sqlDbType, Type type, int length)
			: this(string.Empty, name, sqlDbType, type, length, true, false, false)
		{ }
	}
}
