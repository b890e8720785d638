/*
 * Page type for people and fictional characters, adding address, contact details, birth and death
 * dates, a character flag and an archetype on top of the middle page. The parameterless
 * constructor fills every string with empty text and both dates with today. The copy constructor
 * takes these fields only from another people page. Age is worked out from the two dates, and
 * ArchetypeListConverter supplies the archetype drop-down choices in the property grid.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using CoreUtilities;

namespace Oblazo
{
    // classPagePeople contains extra fields used for people, contacts and characters. 
    [XmlRootAttribute("classPageNote", Namespace = "", IsNullable = false)]
    public class classPagePeople : classPageMiddle
    {
        /// <summary>
        /// Property-grid category names for the groups below.
        /// </summary>
        private const string ADDRESS = "Address";
        private const string CONTACT = "Contact Information";
        private const string AGE = "Important Dates";
        private const string CHARACTER = "Character";
        private bool mCharacter;
        private string mArchetype; //Used if this person is a 'character'

        /// <summary>
        /// Static, so one value is shared by every people page; it starts as an empty string.
        /// </summary>
        public static string ArchetypeFileName
        {
            get { return mArchetypeFileName; }
            set { mArchetypeFileName = value; }
        }

        private static string mArchetypeFileName = "";

        private string mPassword;

        //Address Information
        private string mAddress;
        private string mCity;
        private string mPostalCode;
        private string mCountry;

        //Individual's Contact Information
        private string mHomePhone;
        private string mWorkPhone;
        private string mCellPhone;
        private string mFaxPhone;
        private string mEmail;
        private string mWeb;
        private DateTime mDeathDate;
        private DateTime mBirthDate;
        private string mProvince;

        public classPagePeople()
        {
            this.PageType = Header.pagetype.PEOPLE;
            // The chained assignment gives every listed field the empty string, so these
            // properties read as empty text, not null.
            mPassword = mAddress = mCity = mPostalCode = mCountry = mHomePhone = mWorkPhone = mCellPhone = mFaxPhone = mEmail = mWeb = mAddress = mProvince = "";
            // Both dates equal the creation day, so Age ignores the death date and counts from the
            // creation day to today until a birth date is set.
            mDeathDate = mBirthDate = System.DateTime.Today.Date;
        }

        /// <summary>
        /// This path does not run the parameterless constructor. The fields declared here come from
        /// p only when p is exactly classPagePeople; otherwise the address and contact fields stay
        /// null.
        /// </summary>
        public classPagePeople(classPageNote p)
            : base(p)
        {
            this.PageType = Header.pagetype.PEOPLE;
            if (p != null && p.GetType() == typeof(Oblazo.classPagePeople))
            {
                // Dates are copied by value and strings by reference; strings are immutable, so
                // the two pages stay independent.
                this.mBirthDate = ((classPagePeople)p).mBirthDate;
                this.mDeathDate = ((classPagePeople)p).mDeathDate;
                classPagePeople o = (classPagePeople)p;
                mCharacter = o.mCharacter; mArchetype = o.mArchetype; mPassword = o.mPassword;
                mAddress = o.mAddress; mCity = o.mCity; mPostalCode = o.mPostalCode; mCountry = o.mCountry;
                mProvince = o.mProvince; mHomePhone = o.mHomePhone; mWorkPhone = o.mWorkPhone;
                mCellPhone = o.mCellPhone; mFaxPhone = o.mFaxPhone; mEmail = o.mEmail; mWeb = o.mWeb;
            }
        }

        /// <summary>
        /// Same group as the base note page, but with the people description and icon.
        /// </summary>
        public override string Group() { return Header.Writing; }

        public override string Description() { return Header.PeopleDescription; }

        public override int Icon() { return (int)Header.picIcon.PEOPLE; }

        [Category(ADDRESS), Description("Enter the street address or box number for this person"), DisplayName("Address")]
        public string Address
        {
            get
            {
                return this.mAddress;
            }
            set
            {
                this.mAddress = value;
            }
        }

        [Category(ADDRESS), Description("Enter the city portion of the address for this person"), DisplayName("City")]
        public string City
        {
            get
            {
                return this.mCity;
            }
            set
            {
                this.mCity = value;
            }
        }

        [Category(ADDRESS), Description("Enter the postal or ZIP code for this person"), DisplayName("Postal or ZIP Code")]
        public string PostalCode
        {
            get
            {
                return this.mPostalCode;
            }
            set
            {
                this.mPostalCode = value;
            }
        }

        [Category(ADDRESS), Description("Enter the country portion of the address"), DisplayName("Country")]
        public string Country
        {
            get
            {
                return this.mCountry;
            }
            set
            {
                this.mCountry = value;
            }
        }

        [Category(CONTACT), Description("Enter the home phone number"), DisplayName("Phone#, Home")]
        public string HomePhone
        {
            get
            {
                return this.mHomePhone;
            }
            set
            {
                this.mHomePhone = value;
            }
        }

        [Category(CONTACT), Description("Enter the work phone number"), DisplayName("Phone#, Work")]
        public string WorkPhone
        {
            get
            {
                return this.mWorkPhone;
            }
            set
            {
                this.mWorkPhone = value;
            }
        }

        [Category(CONTACT), Description("Enter the cell phone number"), DisplayName("Phone#, Cell")]
        public string CellPhone
        {
            get
            {
                return this.mCellPhone;
            }
            set
            {
                this.mCellPhone = value;
            }
        }

        [Category(CONTACT), Description("Enter the fax number for this person"), DisplayName("Fax#")]
        public string FaxPhone
        {
            get
            {
                return this.mFaxPhone;
            }
            set
            {
                this.mFaxPhone = value;
            }
        }

        [Category(CONTACT), Description("Enter the e-mail address for this person."), DisplayName("E-mail")]
        public string Email
        {
            get
            {
                return this.mEmail;
            }
            set
            {
                this.mEmail = value;
            }
        }

        [Category(CONTACT), Description("If this person has a web-site URL, enter it here"), DisplayName("URL")]
        public string Web
        {
            get
            {
                return this.mWeb;
            }
            set
            {
                this.mWeb = value;
            }
        }

        [Category(AGE), Description("Enter the date of birth for this person or character"), DisplayName("Date of Birth")]
        public DateTime DateOfBirth
        {
            get
            {
                try
                {
                    return (this.mBirthDate);
                }
                catch { return System.DateTime.Now.Date; }
            }
            // Any DateTime is stored with no range check, so a birth date after the death date is
            // accepted and Age then ignores the death date.
            set
            {
                try
                {
                    if (value.ToString() != "")
                    {
                        this.mBirthDate = (value);
                    }
                }
                catch { }
            }
        }

        [Category(AGE), Description("Enter the date of death (if applicable) for this person"), DisplayName("Date of Death")]
        public DateTime DateOfDeath
        {
            get
            {
                try
                {
                    return (this.mDeathDate);
                }
                catch { return System.DateTime.Now.Date; }
            }
            set
            {
                try
                {
                    if (value.ToString() != "")
                    {
                        this.mDeathDate = (value);
                    }
                }
                catch { }
            }
        }

        [Category(AGE), Description("This is how many years old, the person is."), DisplayName("Age")]
        public int Age
        {
            get
            {
                // A death date at or before the birth date counts as no death, so the age runs to
                // today; the defaults, with both dates equal, take this path.
                DateTime dt = DateOfDeath;
                if (dt <= DateOfBirth)
                    dt = System.DateTime.Today;
                // Whole calendar years: one less while the birthday in dt's year is still ahead.
                int years = dt.Year - DateOfBirth.Year;
                // Example: born in June of year Y and measured in March of year Y+30, years is 30
                // but the birthday still lies after dt, so 29 is returned. With both dates at
                // DateTime.MinValue, as after copying a non-people page, dt becomes today and the
                // result is the current year minus one.
                return DateOfBirth.AddYears(years) > dt ? years - 1 : years;
            }
        }

        [Category(ADDRESS), Description("Enter the state or province name."), DisplayName("Province or State")]
        public string Province
        {
            get
            {
                return this.mProvince;
            }
            set
            {
                this.mProvince = value;
            }
        }

        /// <summary>
        /// The property grid offers the names from ArchetypeListConverter; the stored value is just
        /// the chosen text.
        /// </summary>
        [Category(CHARACTER), TypeConverter(typeof(ArchetypeListConverter)), Description("If this is a character, choose an appropriate archetype."), DisplayName("Archetype")]
        public string Archetype
        {
            get
            {
                return this.mArchetype;
            }
            set
            {
                this.mArchetype = value;
            }
        }

        [Category(CHARACTER), Description("Set this to true if this is actually a fictional character and not a real person."), DisplayName("Is Character")]
        public bool IsCharacter
        {
            get
            {
                return this.mCharacter;
            }
            set
            {
                this.mCharacter = value;
            }
        }
    }

    /// <summary>
    /// Supplies the drop-down choices for Archetype in a property grid. The list is fetched again
    /// through ClassSubtypes.LoadUserInfo on every GetStandardValues call, so changes to it show
    /// the next time the drop-down opens.
    /// </summary>
    public class ArchetypeListConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {

            // Turns the drop-down on. GetStandardValuesExclusive is not overridden and stays
            // false, so a name not on the list can still be typed.
            return true;

        }



        public override StandardValuesCollection

            GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(ClassSubtypes.LoadUserInfo("archetypes").Subtypes);
        }
    }
}
