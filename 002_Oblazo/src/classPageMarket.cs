/*
 * Holds one writing market's details, address and contact data as a page whose public properties
 * are edited in a property grid, grouped by their Category attributes and labelled by their
 * DisplayName attributes. Each property reads and writes one private field directly, with no
 * checks; Closed also writes the inherited bRetired flag. The parameterless constructor fills in
 * blank defaults, and the copying constructor takes every field from another market page. Two
 * small converters at the end give PublishType and MarketType their dropdown converters by naming
 * a list.
 */
using System;
using CoreUtilities;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using DataControls;

namespace Oblazo
{
	[XmlRootAttribute("classPageNote", Namespace="", IsNullable=false)]
	public class classPageMarket : classPageMiddle
	{
        /// <summary>
        /// Grid category names. The date properties write "Market Dates" as a literal, which is the
        /// same text as DATES, so they share one group.
        /// </summary>
        private const string MARKETDETAILS = "Market Details";
		private const string ADDRESS       = "Market Address";
        private const string CONTACT       = "Market Contact Information";
        private const string DATES         = "Market Dates";

        #region Data Fields..
        private string mEditor;
        private string mAddress;
        private string mCity;
        private string mProvince;
        private string mPostalCode;
		private string mCountry;
		private string mWorkPhone;
		private string mFaxPhone;
		private string mEmail;
		private string mWeb;
		private bool mUnsolicited;
		private bool mSimultaneous;
		private bool mMultiple;
		private bool mQuery;
		private bool mClosed;
		private bool mOnHiatus;
		private bool mAcceptEmail;
		/// <summary>
		/// mAvgRespTime counts days, going by its grid description. None of the numeric fields is
		/// range-checked, so negative values, or a minimum above the maximum, are stored as given.
		/// </summary>
		private int  mAvgRespTime;
		private double mPayment;
		private int   mMinimumWord;
		private int   mMaximumWord;
        /// <summary>
        /// The default constructor never sets these, so a new market holds DateTime.MinValue
        /// (1/1/0001) for both reading-period ends and the last update until they are edited.
        /// </summary>
        private DateTime mReadingDateStart;
        private DateTime mReadingDateEnd;
        private DateTime mLastUpdate;
        /// <summary>
        /// Only records whether the reading dates apply. Setting it false leaves the stored dates
        /// in place.
        /// </summary>
        private bool bHasReadingPeriod;
        private bool bIsAnthology;
        /// <summary>
        /// These hold the text chosen through the list converters. They stay null unless copied
        /// from another market.
        /// </summary>
        private string publishtype;
        private string markettype;
        #endregion

        #region Constructors..
        public classPageMarket()
        {
            PageType   = Header.pagetype.MARKET;
			// The chained assignment gives each named string the same empty value. mSimultaneous
			// and mQuery are not listed, but as bool fields they are already false.
			mEditor = mAddress = mCity = mPostalCode = mProvince = mEmail = "";
			mWorkPhone = mWeb = mCountry = mFaxPhone = "";
            mAcceptEmail = mUnsolicited = mMultiple = mOnHiatus = mClosed = false ;
            mAvgRespTime = mMinimumWord = mMaximumWord = 0;
			mPayment     = 0;
            // Goes through the property, which only sets bIsAnthology.
            IsAnthology = false;
            // This runs after the empty-string chain above, so a new market's Editor starts as
            // Header.Editor rather than "".
            Editor = Header.Editor;
        }//end of constructor..

        /// <summary>
        /// Every field declared here is copied from another market; from any other page they keep
        /// their type default, so strings are null rather than empty as in the default constructor.
        /// </summary>
        public classPageMarket(classPageNote p) : base(p)
        {
            // Set after base(p) has run, so the page is typed as a market whatever the base copy
            // left.
            PageType = Header.pagetype.MARKET;
            // This is an exact type comparison. A null source, another page type, or a subclass of
            // classPageMarket skips the copy entirely.
            if ((p != null) && (p.GetType() == typeof(classPageMarket) ) )
            {//...do base copy..
                classPageMarket m = (classPageMarket)p;
                // Strings are immutable, so sharing these references does not let a later edit on
                // one page show up on the other.
                mEditor = m.mEditor; mAddress = m.mAddress; mCity = m.mCity; mProvince = m.mProvince;
                mPostalCode = m.mPostalCode; mCountry = m.mCountry; mWorkPhone = m.mWorkPhone;
                mFaxPhone = m.mFaxPhone; mEmail = m.mEmail; mWeb = m.mWeb;
                mUnsolicited = m.mUnsolicited; mSimultaneous = m.mSimultaneous; mMultiple = m.mMultiple;
                mQuery = m.mQuery; mClosed = m.mClosed; mOnHiatus = m.mOnHiatus; mAcceptEmail = m.mAcceptEmail;
                mAvgRespTime = m.mAvgRespTime; mPayment = m.mPayment;
                mReadingDateStart = m.mReadingDateStart; mReadingDateEnd = m.mReadingDateEnd; mLastUpdate = m.mLastUpdate;
                bHasReadingPeriod = m.bHasReadingPeriod; bIsAnthology = m.bIsAnthology;
                publishtype = m.publishtype; markettype = m.markettype;
                mMinimumWord = m.mMinimumWord ;
                mMaximumWord = m.mMaximumWord ;
            }//end of if..
        }//end of constructor..
        #endregion

		#region Properties..

        /// <summary>
        /// A market appears in the Writing group, with its description and icon taken from Header.
        /// </summary>
        public override string Group() { return Header.Writing; }
        public override string Description() { return Header.MarketDescription; }
        public override int Icon() { return (int)Header.picIcon.MARKET; }

        [Description("When does the reading period for this market open?")]
        [DisplayName("Reading Period, Start")]
        [Category( "Market Dates" )]
        public DateTime ReadingPeriodStart
        {
            get { return mReadingDateStart; }
            set { mReadingDateStart = value; }
        }//end of property..

        /// <summary>
        /// Hidden from the grid and read-only. The market's name is simply the inherited Page
        /// value, so renaming the page renames the market.
        /// </summary>
        [Browsable(false)]
        public string MarketName
        {
            get { return Page; }
        }//end of property..

        /// <summary>
        /// YesNoTypeConverter controls how the grid shows this flag. The flag does not enable,
        /// disable or check the two reading-period dates.
        /// </summary>
        [TypeConverterAttribute(typeof(YesNoTypeConverter)), DisplayName("Reading Period?")]
        [Category("Market Dates")]
        [Description("Does this market have a reading period? If so, specify the dates when it accepts submissions.")]
        public bool HasReadingPeriod
        {
            get { return bHasReadingPeriod; }
            set { bHasReadingPeriod = value; }
        }//end of property..

        /// <summary>
        /// The end date is not compared with ReadingPeriodStart, so an end before the start is
        /// stored as given.
        /// </summary>
        [DisplayName("Reading Period, End")]
        [Category("Market Dates")]
        [Description("When does the reading period for this market end?")]
        public DateTime ReadingPeriodEnd
        {
            get { return mReadingDateEnd; }
            set { mReadingDateEnd = value; }
        }//end of property..

		[Category ( CONTACT ), DisplayName("Editor")]
		[Description("Enter the name of the editor, if known.")]
		public string Editor
		{
			get { return mEditor; }
			set { mEditor = value;}
		}//end of property

		[Description("Enter the street address or box number."), DisplayName("Address"), Category(ADDRESS)]
        public string Address
		{
			get { return mAddress;}
			set { mAddress = value;}
		}//end of property..

		[DisplayName("City"), Category(ADDRESS), Description("Enter the city portion of the market's address.")]
		public string City
		{
			get { return mCity; }
			set { mCity = value ;}
		}//end of property..

		[Category(ADDRESS), DisplayName("State or Province"), Description("Enter the state or province for the market.")]
		public string Province
		{
			get { return mProvince; }
			set { mProvince = value ;}
		}//end of property..

        [Category(ADDRESS), DisplayName("ZIP or Postal Code"), Description("Enter the ZIP or Postal Code for the market.")]
		public string PostalCode
		{
			get { return mPostalCode; }
			set { mPostalCode = value ;}
		}//end of property..

        [DisplayName("Country"), Category(ADDRESS), Description("Enter the country portion of the market's address.")]
		public string Country
		{
			get { return mCountry; }
			set { mCountry = value;}
		}//end of property..

		[Description("Enter the phone number."), Category ( CONTACT ), DisplayName("Phone#, Work")]
		public string WorkPhone
		{
			get { return mWorkPhone; }
			set { mWorkPhone = value;}
		}//end of property..

        [Description("Enter the fax number."), Category(CONTACT), DisplayName("Fax#")]
		public string FaxPhone
		{
			get { return mFaxPhone; }
			set { mFaxPhone = value;}
		}//end of property..

        [Category(CONTACT), Description("The e-mail address for this market."), DisplayName("E-mail")]
		public string Email
		{
			get { return mEmail; }
			set{ mEmail = value;}
		}//end of property..

		[Description("Enter the URL for the market's web-site."), Category ( CONTACT ), DisplayName("URL")]
		public string Web
		{
			get { return mWeb;}
			set { mWeb = value;}
		}//end of property..

        [Description("Is this market an anthology?")]
        [Category(MARKETDETAILS), DisplayName("Is Anthology?")]
        [TypeConverterAttribute(typeof(YesNoTypeConverter))]
        public bool IsAnthology
        {
            get { return bIsAnthology; }
            set { bIsAnthology = value; }
        }//end of property..

        [Category(MARKETDETAILS)]
        [TypeConverterAttribute(typeof(YesNoTypeConverter)), Description("Does this market accept unsolicited submissions?")]
        [DisplayName("Accepts Unsolicited")]
		public  bool Unsolicited
		{
			get { return mUnsolicited; }
			set { mUnsolicited = value;}
		}//end of property..

        [Description("Does this market allow submissions to be sent to it while the same submission has been submitted to another market?")]
        [TypeConverterAttribute(typeof(YesNoTypeConverter)), Category(MARKETDETAILS), DisplayName("Accepts Simultaneous")]
		public bool Simultaneous
		{
			get { return mSimultaneous; }
			set { mSimultaneous = value;}
		}//end of property..

        [Description("Does this market accept multiple submissions at the same time?")]
        [TypeConverterAttribute(typeof(YesNoTypeConverter)), DisplayName("Accepts Multiple"), Category(MARKETDETAILS)]
		public bool Multiple
		{
			get { return mMultiple; }
			set { mMultiple = value;}
		}//end of property..

        [Description("Does this market accept/encourage queries?")]
        [DisplayName("Accepts Queries")]
        [TypeConverterAttribute(typeof(YesNoTypeConverter)), Category(MARKETDETAILS)]
        public bool Query
		{
			get { return mQuery; }
			set { mQuery = value;}
		}//end of property..

        /// <summary>
        /// Hidden from the grid. Setting it also copies the value into the inherited bRetired flag,
        /// so closing a market retires the page. The getter reads mClosed only.
        /// </summary>
        [Browsable(false)]
        [Category(MARKETDETAILS)]
        public bool Closed
		{
			get { return mClosed; }
			set { mClosed = value; this.bRetired = value; }
		}//end of property..

        [DisplayName("Accepts E-Mail submissions"), Category(MARKETDETAILS), TypeConverterAttribute(typeof(YesNoTypeConverter)), Description("Does this market accept e-mail submissions?")]
		public bool AcceptsEmail
		{
			get { return mAcceptEmail; }
			set { mAcceptEmail = value; }
		}//end of property..

        /// <summary>
        /// Kept apart from Closed: a market on hiatus is not retired by this property.
        /// </summary>
        [Description("Is this market current on hiatus (not accepting submissions)?")]
        [TypeConverterAttribute(typeof(YesNoTypeConverter))]
		[Category(MARKETDETAILS)]
		[DisplayName("On Hiatus")]
		public bool OnHiatus
		{
			get { return mOnHiatus; }
			set { mOnHiatus = value; }
		}//end of property..

        /// <summary>
        /// A whole number of days, with no lower bound.
        /// </summary>
        [DisplayName("Average Response Time")]
		[Description("The average number of days to receive a response.")]
        [Category(MARKETDETAILS)]
		public int AverageResponeTime
		{
			get { return mAvgRespTime; }
			set { mAvgRespTime = value; }
		}//end of property..

        /// <summary>
        /// A per-word rate stored as a double. This class does not multiply it by any word count.
        /// </summary>
        [DisplayName("Payment per word"), Category(MARKETDETAILS), Description("How much per word will you be paid when the market accepts your submission.")]
		public double Payment
		{
			get{ return mPayment; }
			set{ mPayment = value; }
		}//end of property..

        /// <summary>
        /// Not checked against MaximumWord, and zero is the default from the parameterless
        /// constructor.
        /// </summary>
        [DisplayName("Words, Minimum"), Category(MARKETDETAILS), Description("What is the minimum sized submission the market considers?")]
		public int MinimumWord
		{
			get { return mMinimumWord; }
			set { mMinimumWord = value; }
		}//end of property..

        [Category(MARKETDETAILS), DisplayName("Words, Maximum"), Description("What is the maximum sized submission the market considers?")]
		public int MaximumWord
		{
			get{ return mMaximumWord; }
			set { mMaximumWord = value; }
		}//end of property..

        /// <summary>
        /// The setter stores the value exactly as given and does no timestamping of its own.
        /// </summary>
        [Category("Market Dates"), Description("When was this market last updated by you? This field is set automatically."), DisplayName("Last Updated On...")]
        public DateTime LastUpdate
        {
            get { return mLastUpdate; }
            set { mLastUpdate = value; }
        }//end of property..

        /// <summary>
        /// The converter supplies the dropdown choices, while the property itself accepts any
        /// string, including null.
        /// </summary>
        [DisplayName("Publishing Type")]
        [Description("Indicate whether this ia print or online magazine")]
        [Category(MARKETDETAILS),
        TypeConverterAttribute(typeof(PublishTypeListConverter))]
        public string PublishType
        {
            get { return publishtype; }
            set { publishtype = value; }
        }//end of property

        [TypeConverterAttribute(typeof(MarketTypeListConverter)),
        DisplayName("Pay Category/Market Type"),
        Category(MARKETDETAILS),
        Description("Indicate the type of market")]
        public string MarketType
        {
            get { return markettype; }
            set { markettype = value; }
        }//end of property

        #endregion

    }//end of class..

    #region PublishType Converter
    /// <summary>
    /// Differs from GenericTypeListConverter only by the list name "publishtypes" that it returns
    /// from FileName.
    /// </summary>
    public class PublishTypeListConverter : GenericTypeListConverter
    {
        protected override string FileName
        {
            get { return @"publishtypes"; }
        }//end of property

    }//end of class
    #endregion

    /// <summary>
    /// Same pattern as PublishTypeListConverter, naming the "markettypes" list for the MarketType
    /// dropdown.
    /// </summary>
    public class MarketTypeListConverter : GenericTypeListConverter
    {
        protected override string FileName
        {
            get { return @"markettypes"; }
        }//end of property

    }//end of class

}//end of namespace..
