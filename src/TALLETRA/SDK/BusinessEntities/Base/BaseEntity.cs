/*
 * Base class for business entities that keeps a dirty flag and a deletion mark. Validate and
 * SetDefaults are overridable hooks that here accept everything and do nothing. Derived classes
 * set IsDirty from their setters only on a real change and clear it at the end of their
 * constructors. ReadPropertyString fetches a public string property by name through reflection.
 */
using System;
using System.Reflection;

using TORSATRA.Framework;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
	public class BaseEntity
	{
		private bool isDirty = false;
		private bool markedForDeletion = false;

		public BaseEntity()
		{
			this.isDirty = false;
			this.markedForDeletion = false;
		}

		/// <summary>
		/// The id is not stored; this constructor only runs the parameterless one.
		/// </summary>
		public BaseEntity(Int32 id) : this()
		{
		}

		public virtual bool Validate()
		{
			return true;
		}

		protected virtual void SetDefaults()
		{
		}

		public virtual bool IsDirty
		{
			get { return this.isDirty; }
			set { this.isDirty = value; }
		}

		public bool MarkedForDeletion
		{
			get { return this.markedForDeletion; }
			set
			{
				// Any change, including clearing the mark, sets the entity dirty; assigning the
				// current value does not.
				if (this.markedForDeletion != value)
				{
					this.markedForDeletion = value;
					IsDirty = true;
				}
			}
		}

		public string ReadPropertyString(string propertyName)
		{
			string result = string.Empty;
			Type type = this.GetType();
			PropertyInfo propertyInfo = type.GetProperty(propertyName);
			ArgumentValidation.CheckNull(propertyInfo, "type.GetProperty(propertyName)");
			if (propertyInfo != null)
			{
				MethodInfo getMethod = propertyInfo.GetGetMethod();
				ArgumentValidation.CheckNull(getMethod, "propertyInfo.GetGetMethod()");
				if (getMethod != null)
				{
					object value = getMethod.Invoke(this, null);
					// A property that returns null yields an empty string.
					if (value == null)
					{
						result = string.Empty;
					}
					else if (value.GetType() != typeof(string))
					{
						ArgumentValidation.Fail(string.Format("Expected a string return type, but got a [{0}].", value.GetType().ToString()));
					}
					else
					{
						result = (string)value;
					}
				}
			}
			return result;
		}
	}
}
