/*
 * Holds a fixed block of extra values attached to another record by its id: ten text slots, five
 * dates, five numbers and five check boxes, plus creation and update dates and a row version.
 * Every public setter compares the new value with the stored one and sets IsDirty only on a real
 * change, so assigning the same value again leaves the object clean. The constructors write the
 * fields directly instead of going through the setters, and each one finishes by clearing IsDirty,
 * so a newly built object always starts clean whatever values it was given.
 */
namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Base {
    using System;

    using TORSATRA.SqlDriver;
    using TORSATRA.Framework;

	public class CustomInfo : BaseEntity {

		private int id; //holds the item id this extra info is attached to...
		private string customText1 = string.Empty;//this field holds the object's CustomText1
		private string customText2 = string.Empty;//this field holds the object's CustomText2
		private string customText3 = string.Empty;//this field holds the object's CustomText3
		private string customText4 = string.Empty;//this field holds the object's CustomText4
		private string customText5 = string.Empty;//this field holds the object's CustomText5
		private string customText6 = string.Empty;//this field holds the object's CustomText6
		private string customText7 = string.Empty;//this field holds the object's CustomText7
		private string customText8 = string.Empty;//this field holds the object's CustomText8
		private string customText9 = string.Empty;//this field holds the object's CustomText9
		private string customText10 = string.Empty;//this field holds the object's CustomText10
		private DateTime customDate1 = DateTime.MinValue;//this field holds the object's CustomDate1
		private DateTime customDate2 = DateTime.MinValue;//this field holds the object's CustomDate2
		private DateTime customDate3 = DateTime.MinValue;//this field holds the object's CustomDate3
		private DateTime customDate4 = DateTime.MinValue;//this field holds the object's CustomDate4
		private DateTime customDate5 = DateTime.MinValue;//this field holds the object's CustomDate5
		private double customNumber1 = 0;//this field holds the object's CustomNumber1
		private double customNumber2 = 0;//this field holds the object's CustomNumber2
		private double customNumber3 = 0;//this field holds the object's CustomNumber3
		private double customNumber4 = 0;//this field holds the object's CustomNumber4
		private double customNumber5 = 0;//this field holds the object's CustomNumber5
		private bool customCheckBox1 = false;//this field holds the object's CustomCheckBox1
		private bool customCheckBox2 = false;//this field holds the object's CustomCheckBox2
		private bool customCheckBox3 = false;//this field holds the object's CustomCheckBox3
		private bool customCheckBox4 = false;//this field holds the object's CustomCheckBox4
		private bool customCheckBox5 = false;//this field holds the object's CustomCheckBox5
		/// <summary>
		/// Unlike the other dates, which start at DateTime.MinValue, the creation date defaults to
		/// the current day at midnight, since DateTime.Today carries no time part.
		/// </summary>
		private DateTime dateCreated = DateTime.Today;//this field holds the object's DateCreated
		private DateTime lastUpdated = DateTime.MinValue;//this field holds the object's LastUpdated
		/// <summary>
		/// Stays null until a row version is loaded or assigned; the bytes are held as an array
		/// reference.
		/// </summary>
		private Byte[] dBRowVersion = null;//this field holds the record's last database update timestamp

		//default constructor
		public CustomInfo() {
			// Repeats the field initializers, so the constructor itself fixes every starting value
			// before SetDefaults runs.
			this.id = 0;
			//Default string values
			this.customText1 = string.Empty;
			this.customText2 = string.Empty;
			this.customText3 = string.Empty;
			this.customText4 = string.Empty;
			this.customText5 = string.Empty;
			this.customText6 = string.Empty;
			this.customText7 = string.Empty;
			this.customText8 = string.Empty;
			this.customText9 = string.Empty;
			this.customText10 = string.Empty;
			//Default Date values
			this.customDate1 = DateTime.MinValue;
			this.customDate2 = DateTime.MinValue;
			this.customDate3 = DateTime.MinValue;
			this.customDate4 = DateTime.MinValue;
			this.customDate5 = DateTime.MinValue;
			//Default Numeric value
			this.customNumber1 = 0;
			this.customNumber2 = 0;
			this.customNumber3 = 0;
			this.customNumber4 = 0;
			this.customNumber5 = 0;
			//Default Boolean values
			this.customCheckBox1 = false;
			this.customCheckBox2 = false;
			this.customCheckBox3 = false;
			this.customCheckBox4 = false;
			this.customCheckBox5 = false;
			//Default Misc.
			this.dateCreated = DateTime.Today;
			this.lastUpdated = DateTime.MinValue;
            this.dBRowVersion = null;

			// SetDefaults comes from BaseEntity and runs after the fields are reset, so anything
			// it changes overrides these values. IsDirty is cleared after it so those defaults do
			// not count as edits.
			this.SetDefaults();
			this.IsDirty = false;
		}

		// constructor
		public CustomInfo(int id) : this() {

			// The id goes into the field, not through the ID property, so it does not mark the
			// object dirty; the IsDirty reset repeats that guarantee.
			this.id = id;
			this.IsDirty = false;
		}

		//full constuctor
        public CustomInfo(
            int id,
			string customText1,
			string customText2,
			string customText3,
			string customText4,
			string customText5,
			string customText6,
			string customText7,
			string customText8,
			string customText9,
			string customText10,
			DateTime customDate1,
			DateTime customDate2,
			DateTime customDate3,
			DateTime customDate4,
			DateTime customDate5,
			double customNumber1,
			double customNumber2,
			double customNumber3,
			double customNumber4,
			double customNumber5,
			bool customCheckBox1,
			bool customCheckBox2,
			bool customCheckBox3,
			bool customCheckBox4,
			bool customCheckBox5,
			DateTime dateCreated,
			DateTime lastUpdated,
			Byte[] dBRowVersion) : this() {
			// constructor
			this.id = id;
			// This constructor chains to the default one, so SetDefaults has already run and these
			// arguments overwrite whatever it set. Values are stored as given with no null check,
			// so a null text argument replaces the empty-string default with null.
			this.customText1 = customText1;
			this.customText2 = customText2;
			this.customText3 = customText3;
			this.customText4 = customText4;
			this.customText5 = customText5; 
			this.customText6 = customText6;
			this.customText7 = customText7;
			this.customText8 = customText8;
			this.customText9 = customText9;
			this.customText10 = customText10;
			this.customDate1 = customDate1;
			this.customDate2 = customDate2;
			this.customDate3 = customDate3;
			this.customDate4 = customDate4;
			this.customDate5 = customDate5;
			this.customNumber1 = customNumber1;
			this.customNumber2 = customNumber2;
			this.customNumber3 = customNumber3;
			this.customNumber4 = customNumber4;
			this.customNumber5 = customNumber5;
			this.customCheckBox1 = customCheckBox1;
			this.customCheckBox2 = customCheckBox2;
			this.customCheckBox3 = customCheckBox3;
			this.customCheckBox4 = customCheckBox4;
			this.customCheckBox5 = customCheckBox5; 
			this.dateCreated = dateCreated;
			this.lastUpdated = lastUpdated;
			this.dBRowVersion = dBRowVersion;
			this.IsDirty = false;
		}		
        //id property
		public int ID {
			get { return this.id; } 
		    set {
                // Changing the key after construction does mark the object dirty, unlike passing
                // it to a constructor. For example, new CustomInfo(5) is clean; setting ID to 6
                // afterwards makes IsDirty true, while setting it to 5 again would not.
                if (this.id != value)
                {
                    this.id = value;
                    this.IsDirty = true;
                }
            }
		}


		public string CustomText1 {
			get { return this.customText1; } 
		    set {
                // String != compares contents, so assigning an equal string built elsewhere is not
                // a change, but switching between null and string.Empty is.
                if (this.customText1 != value)
                {
                    this.customText1 = value;
                    this.IsDirty = true;
                }
            }
		}

		public string CustomText2 {
			get { return this.customText2; } 
		    set {
                if (this.customText2 != value)
                {
                    this.customText2 = value;
                    this.IsDirty = true;
                }
            }
		}

		public string CustomText3 {
			get { return this.customText3; } 
		    set {
                if (this.customText3 != value)
                {
                    this.customText3 = value;
                    this.IsDirty = true;
                }
            }
		}

		public string CustomText4 {
			get { return this.customText4; } 
		    set {
                if (this.customText4 != value)
                {
                    this.customText4 = value;
                    this.IsDirty = true;
                }
            }
		}

		public string CustomText5 {
			get { return this.customText5; } 
		    set {
                if (this.customText5 != value)
                {
                    this.customText5 = value;
                    this.IsDirty = true;
                }
            }
		}

		public string CustomText6 {
			get { return this.customText6; } 
		    set {
                if (this.customText6 != value)
                {
                    this.customText6 = value;
                    this.IsDirty = true;
                }
            }
		}

		public string CustomText7 {
			get { return this.customText7; } 
		    set {
                if (this.customText7 != value)
                {
                    this.customText7 = value;
                    this.IsDirty = true;
                }
            }
		}

		public string CustomText8 {
			get { return this.customText8; } 
		    set {
                if (this.customText8 != value)
                {
                    this.customText8 = value;
                    this.IsDirty = true;
                }
            }
		}

		public string CustomText9 {
			get { return this.customText9; } 
		    set {
                if (this.customText9 != value)
                {
                    this.customText9 = value;
                    this.IsDirty = true;
                }
            }
		}

		public string CustomText10 {
			get { return this.customText10; } 
		    set {
                if (this.customText10 != value)
                {
                    this.customText10 = value;
                    this.IsDirty = true;
                }
            }
		}

		public DateTime CustomDate1 {
			get { return this.customDate1; } 
		    set {
                // DateTime equality compares ticks, so a value with the same date but a different
                // time of day counts as a change.
                if (this.customDate1 != value)
                {
                    this.customDate1 = value;
                    this.IsDirty = true;
                }
            }
		}

		public DateTime CustomDate2 {
			get { return this.customDate2; } 
		    set {
                if (this.customDate2 != value)
                {
                    this.customDate2 = value;
                    this.IsDirty = true;
                }
            }
		}

		public DateTime CustomDate3 {
			get { return this.customDate3; } 
		    set {
                if (this.customDate3 != value)
                {
                    this.customDate3 = value;
                    this.IsDirty = true;
                }
            }
		}

		public DateTime CustomDate4 {
			get { return this.customDate4; } 
		    set {
                if (this.customDate4 != value)
                {
                    this.customDate4 = value;
                    this.IsDirty = true;
                }
            }
		}

		public DateTime CustomDate5 {
			get { return this.customDate5; } 
		    set {
                if (this.customDate5 != value)
                {
                    this.customDate5 = value;
                    this.IsDirty = true;
                }
            }
		}
		public double CustomNumber1 {
			get { return this.customNumber1; } 
		    set {
                // Floating-point comparison rules apply: assigning NaN always marks the object
                // dirty because NaN never equals itself, while 0.0 and -0.0 count as equal.
                if (this.customNumber1 != value)
                {
                    this.customNumber1 = value;
                    this.IsDirty = true;
                }
            }
		}

		public double CustomNumber2 {
			get { return this.customNumber2; } 
		    set {
                if (this.customNumber2 != value)
                {
                    this.customNumber2 = value;
                    this.IsDirty = true;
                }
            }
		}

		public double CustomNumber3 {
			get { return this.customNumber3; } 
		    set {
                if (this.customNumber3 != value)
                {
                    this.customNumber3 = value;
                    this.IsDirty = true;
                }
            }
		}

		public double CustomNumber4 {
			get { return this.customNumber4; } 
		    set {
                if (this.customNumber4 != value)
                {
                    this.customNumber4 = value;
                    this.IsDirty = true;
                }
            }
		}

		public double CustomNumber5 {
			get { return this.customNumber5; } 
		    set {
                if (this.customNumber5 != value)
                {
                    this.customNumber5 = value;
                    this.IsDirty = true;
                }
            }
		}
		public bool CustomCheckBox1 {
			get { return this.customCheckBox1; } 
		    set {
                // Setting a check box back to its original value leaves IsDirty true, because
                // these setters only ever set the flag and never clear it.
                if (this.customCheckBox1 != value)
                {
                    this.customCheckBox1 = value;
                    this.IsDirty = true;
                }
            }
		}

		public bool CustomCheckBox2 {
			get { return this.customCheckBox2; } 
		    set {
                if (this.customCheckBox2 != value)
                {
                    this.customCheckBox2 = value;
                    this.IsDirty = true;
                }
            }
		}

		public bool CustomCheckBox3 {
			get { return this.customCheckBox3; } 
		    set {
                if (this.customCheckBox3 != value)
                {
                    this.customCheckBox3 = value;
                    this.IsDirty = true;
                }
            }
		}

		public bool CustomCheckBox4 {
			get { return this.customCheckBox4; } 
		    set {
                if (this.customCheckBox4 != value)
                {
                    this.customCheckBox4 = value;
                    this.IsDirty = true;
                }
            }
		}

		public bool CustomCheckBox5 {
			get { return this.customCheckBox5; } 
		    set {
                if (this.customCheckBox5 != value)
                {
                    this.customCheckBox5 = value;
                    this.IsDirty = true;
                }
            }
		}
		public DateTime DateCreated {
			get { return this.dateCreated; } 
		    set {
                // DateCreated is editable like any other property and marks the object dirty, even
                // though the constructors default it to today.
                if (this.dateCreated != value)
                {
                    this.dateCreated = value;
                    this.IsDirty = true;
                }
            }
		}

		//LastUpdated property
		public DateTime LastUpdated {
			get { return this.lastUpdated; } 
		    set {
                // LastUpdated starts at DateTime.MinValue from every constructor except the full
                // one, which takes it from the caller.
                if (this.lastUpdated != value)
                {
                    this.lastUpdated = value;
                    this.IsDirty = true;
                }
            }
		}
		
		//DBRowVersion property
		public Byte[] DBRowVersion {
			get { return this.dBRowVersion; } 
		    set {
                // Arrays compare by reference, so assigning a new array with identical bytes marks
                // the object dirty, while changing bytes inside the current array does not.
                if (this.dBRowVersion != value)
                {
                    this.dBRowVersion = value;
                    this.IsDirty = true;
                }
            }
		}

		/// <summary>
		/// Only the getter is overridden, and it just returns the base value; assignments to
		/// IsDirty in this class therefore go to BaseEntity's setter.
		/// </summary>
		public override bool IsDirty {
			get {
				return base.IsDirty;
			}
		}
	}
}
