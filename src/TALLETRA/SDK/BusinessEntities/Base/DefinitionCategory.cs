/*
 * Holds a category of Definition entries and exposes its string-stored Category and CategoryType
 * values as enums. Every property setter sets IsDirty only when the value actually changes, and
 * each constructor clears IsDirty after filling the fields, so a freshly built or cloned object
 * starts clean. The lookups scan the Definitions list in its current order and return the first
 * match, so Sort decides which entry wins when several match. GetApplicability derives a set of
 * flags from CategoryCode.
 */
using System;
using System.Collections.Generic;
using TORSATRA.Framework;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base
{
	public class DefinitionCategory : BaseEntity
	{
		/// <summary>
		/// CategoryCode matches the Category string to these members by name, so renaming a member
		/// changes which stored strings are recognised.
		/// </summary>
		public enum CategoryEnum : int
		{
			None											= 0,
			BillingGroup									= 1,
			Specialty										= 2,
			CustomerGroup									= 3,
			ResourceType									= 4,
			TentativeAppointmentStatusDetail				= 5,
			ScheduledAppointmentStatusDetail				= 6,
			NoShowAppointmentStatusDetail					= 7,
			BlockedAppointmentStatusDetail					= 8,
			DiscountReason									= 9,
			CommunicationType								= 10,
			MaritalStatus									= 11,
			AppointmentView									= 12,
			AdjustmentReason								= 13,
			JobStatus										= 14,
			ListGridView									= 15,
			ContactType										= 16,
			ReferralType									= 17,
			Gender											= 18,
			InvoiceType										= 19,
			QuoteStatus										= 20,
			InvoiceEntryType								= 21,
			ItemType										= 22,
			FinanceChargeCalculationMethod					= 23,
			PrintArchiveType								= 24,
			TenderType										= 25,
			TaskType										= 26,
			TaskStatus										= 27,
			TemplateType									= 28,
			AppointmentStatus								= 29,
			CustomerCustomFieldTitle						= 30,
			ProviderCustomFieldTitle						= 31,
			ResourceCustomFieldTitle						= 32,
			ItemCustomFieldTitle							= 33,
			JobCustomFieldTitle								= 34,
			AppointmentCustomFieldTitle						= 35,
			CustomerCommunicationCustomFieldTitle			= 36,
			ContactCustomFieldTitle							= 37,
			AppointmentTimeUnit     						= 38,
			ExternalSourceType      						= 39,
			SynchronizationEntityType   					= 40,
			SynchronizationAction	    					= 41,
			TokenReplacement                                = 42,
		}

		public CategoryEnum CategoryCode
		{
			get
			{
				CategoryEnum retValue = CategoryEnum.None;
				ArgumentValidation.CheckEnum(typeof(CategoryEnum), Category);
				// With a string argument, Enum.IsDefined matches constant names only, and is
				// case-sensitive. "Gender" yields Gender, while "gender", "18" or an empty string
				// leave the result at None.
				if (Enum.IsDefined(typeof(CategoryEnum), Category))
				{
					retValue = (CategoryEnum)Enum.Parse(typeof(CategoryEnum), Category);
				}

				return retValue;
			}
		}

		public enum CategoryTypeEnum
		{
			System,
			PropertyChange,
			UserDefined
		}

		public CategoryTypeEnum CategoryTypeCode
		{
			get
			{
				// CategoryType holds a one-letter code. The default constructor leaves it empty,
				// which matches none of these cases.
				switch (CategoryType)
				{
					case "S":	return CategoryTypeEnum.System;
					case "P":	return CategoryTypeEnum.PropertyChange;
					case "U":	return CategoryTypeEnum.UserDefined;
				}

				// If Fail returns rather than stopping execution, any unknown code falls back to
				// System.
				ArgumentValidation.Fail($"Unknown CategoryType [{CategoryType}]");

				return CategoryTypeEnum.System;
			}
		}

		#region Clone

		/// <summary>
		/// Building the copy through the seven-argument constructor gives the clone a new empty
		/// list and a clean IsDirty state, whatever the state of this object. Each entry is then
		/// added through its own Clone(), so the two lists do not share a List instance.
		/// </summary>
		public DefinitionCategory Clone()
		{
			DefinitionCategory clone = new DefinitionCategory(id, category, categoryType, description, dateCreated, lastUpdated, dBRowVersion);
			foreach (Definition definition in definitions)
			{
				clone.definitions.Add(definition.Clone());
			}

			return clone;
		}
		#endregion Clone

		#region FindDefinition

		/// <summary>
		/// A linear scan in list order that returns null when nothing matches. The other lookups
		/// below follow the same pattern.
		/// </summary>
		public Definition FindDefinition(int definitionID)
		{
			Definition retVal = null;
			foreach (Definition definition in definitions)
			{
				if (definition.ID == definitionID)
				{
					retVal = definition;
					break;
				}
			}
			return retVal;
		}

		public Definition FindDefinition(string shortDescription)
		{
			Definition retVal = null;
			foreach (Definition definition in definitions)
			{
				// String == is an ordinal, case-sensitive comparison, and a null argument matches
				// an entry whose ShortDescription is null.
				if (definition.ShortDescription == shortDescription)
				{
					retVal = definition;
					break;
				}
			}
			return retVal;
		}

		public Definition FindDefinitionByValue1(string value1)
		{
			Definition retVal = null;
			foreach (Definition definition in definitions)
			{
				if (definition.Value1 == value1)
				{
					retVal = definition;
					break;
				}
			}
			return retVal;
		}

		public Definition FindDefinitionByDescription(string description)
		{
			Definition retVal = null;
			foreach (Definition definition in definitions)
			{
				if (definition.Description == description)
				{
					retVal = definition;
					break;
				}
			}
			return retVal;
		}
		#endregion FindDefinition

		#region Applicability

		/// <summary>
		/// Every flag starts false. The four appointment status detail categories turn on
		/// preference and color, and the five categories in the second group turn on preference
		/// only. The third group and any unlisted category leave every flag false. No case sets
		/// isIcon or isValue1 to isValue4.
		/// </summary>
		public void GetApplicability(
			out bool isPreference,
			out bool isColor,
			out bool isIcon,
			out bool isValue1,
			out bool isValue2,
			out bool isValue3,
			out bool isValue4)
		{
			isPreference = false;
			isColor = false;
			isIcon = false;
			isValue1 = false;
			isValue2 = false;
			isValue3 = false;
			isValue4 = false;

			switch (CategoryCode)
			{
				case CategoryEnum.TentativeAppointmentStatusDetail:
				case CategoryEnum.ScheduledAppointmentStatusDetail:
				case CategoryEnum.NoShowAppointmentStatusDetail:
				case CategoryEnum.BlockedAppointmentStatusDetail:
					isPreference = true;
					isColor = true;
					break;
				case CategoryEnum.Specialty:
				case CategoryEnum.CustomerGroup:
				case CategoryEnum.ResourceType:
				case CategoryEnum.MaritalStatus:
				case CategoryEnum.JobStatus:
					isPreference = true;
					break;
				case CategoryEnum.BillingGroup:
				case CategoryEnum.DiscountReason:
				case CategoryEnum.CommunicationType:
				case CategoryEnum.AppointmentView:
				case CategoryEnum.AdjustmentReason:
				case CategoryEnum.TokenReplacement:
					break;
			}
		}
		#endregion Applicability

		#region Sort

		public void Sort()
		{
			definitions.Sort(SortByDefinitionDisplayOrder);
		}

		/// <summary>
		/// DisplayOrder decides the order first, and Description breaks ties. For example, two
		/// entries with DisplayOrder 2 named "Beta" and "Alpha" sort as Alpha, then Beta.
		/// string.CompareTo is culture-sensitive, and List.Sort is not stable, so entries equal on
		/// both keys may swap.
		/// </summary>
		private int SortByDefinitionDisplayOrder(Definition left, Definition right)
		{
			int compValue = left.DisplayOrder.CompareTo(right.DisplayOrder);
			if (compValue == 0)
			{
				compValue = left.Description.CompareTo(right.Description);
			}
			return compValue;
		}
		#endregion Sort

		public DefinitionCategory()
		{
			id = 0;
			category = string.Empty;
			categoryType = string.Empty;
			description = string.Empty;
			// A new category gets today's date with no time part, and DateTime.MinValue for
			// LastUpdated.
			dateCreated = DateTime.Today;
			lastUpdated = DateTime.MinValue;
			dBRowVersion = null;
			definitions = new List<Definition>();

			// IsDirty is reset after SetDefaults, so nothing assigned during construction leaves
			// the object dirty.
			SetDefaults();
			IsDirty = false;
		}


		public DefinitionCategory(int id)
			: this()
		{
			// Writing the field directly bypasses the ID setter and its dirty marking.
			this.id = id;
			IsDirty = false;
		}


		public DefinitionCategory(int id, string category, string categoryType, string description, DateTime dateCreated, DateTime lastUpdated, byte[] dBRowVersion)
			: this()
		{
			this.id = id;
			this.category = category;
			this.categoryType = categoryType;
			this.description = description;
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			IsDirty = false;
		}


		private int id;
		public int ID
		{
			get { return id; }
			set
			{
				// Assigning the current value again leaves the object clean. The setters below
				// follow the same rule.
				if (id != value)
				{
					id = value;
					IsDirty = true;
				}
			}
		}

		private string category = String.Empty;
		public string Category
		{
			get { return category; }
			set
			{
				if (category != value)
				{
					category = value;
					IsDirty = true;
				}
			}
		}

		private string categoryType = String.Empty;
		public string CategoryType
		{
			get { return categoryType; }
			set
			{
				if (categoryType != value)
				{
					categoryType = value;
					IsDirty = true;
				}
			}
		}

		private string description = String.Empty;
		public string Description
		{
			get { return description; }
			set
			{
				if (description != value)
				{
					description = value;
					IsDirty = true;
				}
			}
		}

		private DateTime dateCreated = DateTime.Today;
		public DateTime DateCreated
		{
			get { return dateCreated; }
			set
			{
				if (dateCreated != value)
				{
					dateCreated = value;
					IsDirty = true;
				}
			}
		}

		private DateTime lastUpdated = DateTime.MinValue;
		public DateTime LastUpdated
		{
			get { return lastUpdated; }
			set
			{
				if (lastUpdated != value)
				{
					lastUpdated = value;
					IsDirty = true;
				}
			}
		}

		private byte[] dBRowVersion;
		public byte[] DBRowVersion
		{
			get { return dBRowVersion; }
			set
			{
				// Arrays are compared by reference, so assigning a new array with identical bytes
				// still marks the object dirty.
				if (dBRowVersion != value)
				{
					dBRowVersion = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Returns the live list: adding or removing entries through it does not change IsDirty.
		/// </summary>
		public List<Definition> Definitions
		{
			get { return definitions; }
		}

		private List<Definition> definitions;


		public override bool IsDirty
		{
			get
			{
				return base.IsDirty;
			}
		}
	}
}
