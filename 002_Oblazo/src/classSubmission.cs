using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;
using CoreUtilities;
using DataControls;

namespace Oblazo
{
	/// <summary>
	/// Submissions are saved as XML under this root name, so files saved earlier depend on it.
	/// </summary>
	[XmlRootAttribute("classSubmission", Namespace="", IsNullable=false)]
	public class classSubmission
    {
        /// <summary>
        /// Reply type that marks a submission with no reply yet; DaysOut counts up to today only
        /// while ReplyType equals this exact text.
        /// </summary>
        public static string DEFAULT_REPLYTYPE = "Invalid";
        public static string DEFAULT_SUBTYPE = "Submission";
        public static string DESTINATION_SUBTYPE = "Destination";
        public static string DEFAULT_ACCEPTANCE = "Accepted";
        /// <summary>
        /// The grid sorts categories by name, so the "Step 1" and "Step 2" prefixes keep sending
        /// details ahead of reply details.
        /// </summary>
        private const string SENDING = "Step 1 - Submission Details";
        private const string REPLYING = "Step 2 - Reply Details";

        /// <summary>
        /// Saved by member name, so renaming a member stops older files from loading that value.
        /// </summary>
        public enum ReplyFeedbackEnum
        {
            Form,
            Personal,
            Encouraging,
            Almost
        };

        /// <summary>
        /// Data fields... used when this class is instantiated.
        /// </summary>
        private string mProjectKey;
        private int mMarketKey;
        private DateTime mDateSent;
        private DateTime mDateReplied;
        private string mSubmissionType;
		private string mReplyType;
        private bool mReminderActive;
        private double mAmountOfSale;
        private double mExpenses;
        private string mNotes;
        private string mMarketName;
        private int mPriority;
        private string mMarketGUID;
        private string mProjectGUID;
        private string sFile;
        private string sRights;
        private float mDestinationPriority;
        private ReplyFeedbackEnum mReplyFeedback;

        /// <summary>
        /// FileName starts as empty text rather than null; every other field keeps its type
        /// default.
        /// </summary>
        public classSubmission()
        {
            sFile = "";
        }//end of constructor..

        /// <summary>
        /// Hidden from the grid, but the public getter and setter still let it be saved with the
        /// submission.
        /// </summary>
        [Browsable(false)] 
        [Description("ProjectKey")]
        public string ProjectKey
        {
            get { return mProjectKey; }
            set { mProjectKey = value; }
        }//end of property..

        [Browsable(false)] 
        [Description("MarketKey")]
        public int MarketKey
        {
            get { return mMarketKey; }
            set { mMarketKey = value; }
        }//end of property..

        [Category(SENDING)]
        [Description("This is the date in which you submitted this project to the indicated market")]
        [DisplayName("Submission Date")]
        public DateTime DateSent
        {
            get { return mDateSent; }
            set { mDateSent = value; }
        }//end of property..

        /// <summary>
        /// Getter only, so it is worked out on each read and is never written when the submission
        /// is saved.
        /// </summary>
        [Description("How many days have passed since you sent this story out (or if returned, how many days it was out)")]
        [Category(SENDING)]
        [DisplayName("Days Out")]
        public int DaysOut
        {
            get 
            {
                DateTime dReplied = DateTime.Today;

                // Case-sensitive text comparison; a null ReplyType does not match, so it counts as
                // replied and DateReplied is used.
                if (ReplyType != DEFAULT_REPLYTYPE)
                {//...they have made a reply, so the last day out depends on the reply date..
                    dReplied = DateReplied;
                }

                // Whole days only, with any part day dropped. Example: sent 1 March and replied 11
                // March gives 10; a reply date earlier than the sent date gives a negative count.
                return (dReplied - DateSent).Days;
            }
        }//end of property

        [DisplayName("Reply Date")]
        [Category( REPLYING )]
        [Description("That is the date when you received a reply from the market")]
        public DateTime DateReplied
        {
            get { return mDateReplied; }
            set { mDateReplied = value; }
        }//end of property..

        /// <summary>
        /// The drop-down values come from the sub_subtype list through SubTypeListConverter, but
        /// any text is stored as given.
        /// </summary>
        [DisplayName("Submission Type")]
        [Description(@"Indicate what kind of submission you made. 'Destinations' are a special submission type -- if you choose this the market is added to your wish-list of possible destinations for this project")]
        [TypeConverterAttribute(typeof(SubTypeListConverter)), Category(SENDING)]
        public string SubmissionType
        {
            get { return mSubmissionType; }
            set { mSubmissionType = value; }
        }//end of property..

        /// <summary>
        /// Not shown in the grid; kept only so it can be saved and read back with the submission.
        /// </summary>
        [Browsable(false)]
        public float DestinationPriority
        {
            get { return mDestinationPriority; }
            set { mDestinationPriority = value; }
        }//end of property..

        [Description("What sort of reply did you receive?")]
		[TypeConverterAttribute(typeof(ReplyTypeListConverter)), DisplayName("Reply Type")]
        [Category(REPLYING)]
		public string ReplyType
		{
			get { return mReplyType; }
			set { mReplyType = value; }
		}//end of property..

        [Category(REPLYING)]
        [DisplayName("Reply Feedback")]
        [Description("Was the reply generic or personalized")]
        public ReplyFeedbackEnum ReplyFeedback
        {
            get { return mReplyFeedback; }
            set { mReplyFeedback = value; }
        }//end of property..

        [DisplayName("Rights Sold")]
        [Description("What rights did you sell to this market (i.e., First North American)?")]
        [Category(REPLYING)]
        public string Rights
        {
            get { return sRights; }
            set { sRights = value; }
        }//end of property..

        [Description("ReminderActive")]
        [Browsable(false)]
        public bool ReminderActive
        {
            get { return mReminderActive; }
            set { mReminderActive = value; }
        }//end of property..

        [Category(REPLYING)]
        [Description("How much money did you earn?")]
        [DisplayName("Amount of Sale")]
        public double AmountOfSale
        {
            get { return mAmountOfSale;}
            set { mAmountOfSale = value;}
        }//end of property..

        [Description("How much did it cost you to submit this project?")]
        [Category(SENDING)]
        public double Expenses
        {
            get { return mExpenses; }
            set { mExpenses = value ;}
        }//end of property..

        [Browsable(false)]
        public string Notes
        {
            get { return mNotes; }
            set { mNotes = value ;}
        }//end of property..

        [Browsable(false)]
        public string MarketName       
        {
            get { return mMarketName; }
            set { mMarketName = value ;}
        }//end of property..

        [Browsable(false)]
        public int Priority
        {
            get { return mPriority; }
            set { mPriority = value;}
        }//end of property..

        [Browsable(false)]
        public string MarketGUID
        {
            get { return mMarketGUID; }
            set { mMarketGUID = value;}
        }//end of property

        [Browsable(false)]
        public string ProjectGUID
        {
            get { return mProjectGUID; }
            set { mProjectGUID = value;}
        }//end of property

        [Browsable(false)]
        public string FileName
        {
            get { return sFile; }
            set { sFile = value;}
        }

	}//end of class..

    /// <summary>
    /// This is used to create the dropdown for reply types, a oblazo "controlled vocabulary" item.
    /// </summary>
	public class ReplyTypeListConverter : GenericTypeListConverter
	{
		/// <summary>
		/// The base converter chooses which editable list fills the drop-down by this name, so
		/// changing it points the drop-down at a different list.
		/// </summary>
		protected override string FileName
		{
			get { return @"sub_replytype"; }
		}//end of property..

	}//end of class

    /// <summary>
    /// This is used to create the submission type dropdown, a oblazo controlled vocabulary item
    /// </summary>
	public class SubTypeListConverter : GenericTypeListConverter
	{
		protected override string FileName
		{
			get { return @"sub_subtype"; }
		}//end of property..

	}//end of class

    /// <summary>
    /// This is used to create the status dropdown, a oblazo controlled vocabulary item
    /// </summary>
    public class StatusTypeListConverter : GenericTypeListConverter
    {
        protected override string FileName
        {
            get { return @"statustypes"; }
        }//end of property..

    }//end of class

}//end of namespace..
