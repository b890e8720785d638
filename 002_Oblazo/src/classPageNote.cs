/*
 * Base page model holding the identity, location, search and project-status fields that every page
 * type shares, plus virtual flags and labels that subclasses override to pick their display and
 * icon. setup() fills the defaults and both constructors run it; the copy constructor then
 * overwrites the shared fields from another page. Several properties derive or correct values on
 * access: the GUID is created on first read, and Stars is promoted from the priority flags. The
 * priority flags are in turn read through Stars, DeviceType replaces a zero value, and Directory
 * drops leading slashes.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using CoreUtilities;

namespace Oblazo
{
	[XmlRootAttribute("classPageNote", Namespace="", IsNullable = false)]
	public class classPageNote
	{
		/// <summary>
		/// Property-grid category names used in the attributes below.
		/// </summary>
		protected const string GENERAL = "General";
		protected const string LOCATION = "Location";
		protected const string SEARCHFLAGS = "Search Flags";
		public const string PROJECTDETAILS = "Project Details";
		protected string statusType; 
        protected string sFileName;
		protected string sDirectory;
		protected string sPage;
		protected string sSection;
        protected string sGUID;
		protected string[] arrayKeywords;
        protected Header.pagetype ptPageType;
		protected DateTime dtDate;
		protected bool bStarted;
		protected bool bHighPriority;
		protected bool bRetired;
		protected bool bLowPriority;
        protected int nHits;
        protected int nStars;
		private DateTime lastEdit;
		protected bool bFinished;
        protected string sSubType;
		protected Header.devicetype dType;
        /// <summary>
        /// Set from Header for every instance and exposed without a setter, so it changes only
        /// through subclass code.
        /// </summary>
        protected string mMyPrintPage = Header.PrintTemplate;
        private int nPositionKey;

		/// <summary>
		/// Runs setup first, so anything not copied below keeps its default. Started, both priority
		/// flags and LastEdited are not copied; priority comes across only through nStars.
		/// </summary>
		public classPageNote(classPageNote p)
		{
			setup ();
			if (p != null)
			{
				this.DeviceType = p.DeviceType;
				this.PageType = p.PageType;
				// Reading p.GUID creates and stores a GUID on p if p had none, so the copy and the
				// source end up with the same new value.
				this.GUID = p.GUID;
				this.sPage = p.sPage;
				this.Section = p.Section;
				// Goes through the Directory setter, so leading slashes are stripped again.
				this.Directory = p.Directory;
				this.Retired = p.Retired;
				this.PositionKey = p.PositionKey;
				this.sFileName = p.sFileName;
				this.SubType = p.SubType;
				// The keyword array is shared with p, not copied, so DeleteKeyword on either page
				// changes both.
				this.Keywords = p.Keywords;
				this.bFinished = p.bFinished;
				this.Date = p.Date;
                this.statusType = p.statusType;
                this.nStars = p.nStars;
				this.nHits = p.nHits;
			}
		}

        public virtual bool IsTable() { return false; }

        public virtual bool HasGUIDColumn() { return false; }

        public virtual bool IsImage() { return false; }

        public virtual bool IsQuestionAnswer() { return false; }

        public virtual bool ShowRichEdit() { return true; }

        public virtual bool ShowVisualDesk() { return false; }

        public virtual bool ShowRichEditPartial() { return false; }

        public virtual bool ShowImage() { return false; }

        public virtual bool ShowDataGrid() { return false; }

        public virtual bool ShowDataGridToolbar() { return false; }

        public virtual string Description() { return Header.NoteDescription; }

        public virtual string Group() { return Header.Writing; }

        public virtual int Icon() { return (int)Header.picIcon.NOTE; }

        public classPageNote()
		{
			this.setup ();
		}

		/// <summary>
		/// Public, so it can be called again to reset a page; it leaves the GUID, Directory,
		/// SubType, DeviceType, PositionKey, Started, LowPriority flag and LastEdited untouched.
		/// </summary>
		public void setup ()
		{
			this.PageType = Header.pagetype.NOTE;		
			this.nStars = 0;
			this.nHits = 1;
			this.bHighPriority = false;
			this.bRetired = this.bFinished = false;
			this.Page = "";
			this.Section = "";
			this.dtDate = new DateTime();

			this.dtDate = System.DateTime.Now;
            this.sFileName = "";
            this.statusType = Header.StatusWriting;

			// Ten slots, each the empty string; an empty string is also how DeleteKeyword marks a
			// removed keyword.
			arrayKeywords = new string [10];
			for (int i = 0; i < 10; i++)
			{
				arrayKeywords[i] = "";
			}
		}
		
		[Browsable (false),TypeConverter(typeof(EnumDescConverter))]
		public Header.devicetype DeviceType
		{
			get
			{
                // A zero value is replaced by DEVICEA and stored, so a page never given a device
                // type reads as DEVICEA.
                if (dType == default(Header.devicetype)) dType = Header.devicetype.DEVICEA;
				return this.dType;
			}
			set 
			{
				dType = value;
			}
		}

		[Category (PROJECTDETAILS),Description ("Set to true if work has begun on this page."),TypeConverter(typeof(YesNoTypeConverter))]
		public bool Started
		{
			get
			{
				return bStarted;
			}
			set
			{
				bStarted = value;
			}
		}

        [System.ComponentModel.Description("The section where the pages will be stored")]
        [Browsable(false)]
        [Category(LOCATION)]
        public string Section
        {
            get
            {
                return sSection;
            }
            set
            {
                sSection = value;
            }
        }

        [System.ComponentModel.DisplayName("Filename")]
        [Category(GENERAL)]
        [ReadOnly(true)]
        [System.ComponentModel.Description("This is the xml file that is used to store this page's information.")]
        public string FileName
        {
            get
            {
                return sFileName;
            }
            set
            {
                sFileName = value;
            }
        }

		[Category (GENERAL),DisplayName ("Date, Last Edited"),Description ("This is the date of the last edit on this page")]
		public DateTime LastEdited
		{
			get
			{
				return this.lastEdit;
			}
			set
			{
				this.lastEdit = value;
			}
		}

		[Category(LOCATION),Description("Directory"),Browsable(false)]
		public string Directory
		{
			get
			{
				return this.sDirectory;
			}
			set
			{
				this.sDirectory = value;
				if (!string.IsNullOrEmpty(sDirectory))
				{
					// Strips any run of leading slashes or backslashes, e.g. \notes/a becomes
					// notes/a and /// becomes empty; inner and trailing separators stay.
					while (sDirectory.Length > 0 && (sDirectory [0] == '/' || sDirectory [0] == '\\'))
						sDirectory = sDirectory.Substring (1);
				}
			}
		}

		[Browsable(false),Description("Subtype, used for catetgorization only"),Category(SEARCHFLAGS)]
		public string SubType
		{
			get
			{
				return this.sSubType;
			}
			set
			{
				sSubType = value;
			}
		}

		[Category(GENERAL),TypeConverter(typeof(EnumDescConverter)),Browsable(false),Description("Each page type has various fields to help organize specialized information. Refer to the help file for more details"),DisplayName("Page Type")]
		public Header.pagetype PageType
		{
			get
			{
				return ptPageType;
			}
			set
			{
				ptPageType = value;
			}
		}

		[Category(PROJECTDETAILS),Browsable (false),Description ("Set this to true to indicate that this is a page you may want to work on before others"),TypeConverter(typeof(YesNoTypeConverter)),DisplayName("High Priority")] 
		public bool HighPriority
		{
			// Reads through Stars, which may first convert the flags. Five stars means high, any
			// other nonzero count means not high, and only at zero stars is the stored flag used.
			get
			{
				if (this.Stars == 0)
					return this.bHighPriority;
				else if (this.Stars == 5)
					return true;
				else
					return false;
			}
			set
			{
				// Writes are ignored once Stars is nonzero. Example: with zero stars, setting true
				// stores the flag; the next Stars read turns nStars into 5, after which setting
				// false has no effect.
				if (Stars == 0)
					this.bHighPriority = value;
			}
		}

		[Category(PROJECTDETAILS),Browsable (false),DisplayName ("Low Priority"),Description ("Low Priority pages do not show up in most default queries. Use this to hide pages you don't refer to often"),TypeConverter(typeof(YesNoTypeConverter))]
		public bool LowPriority
		{
			get
			{
				// One star means low, and every other nonzero count means not low.
				if (this.Stars == 0)
					return bLowPriority;
				else if (this.Stars == 1)
					return true;
				else
					return false;

			}
			set
			{
				if (Stars == 0)
					this.bLowPriority = value;
			}
		}

		[Browsable (false)]
		public int Stars
		{
			get
			{
				// A zero count is filled in from the priority flags and stored: high gives 5,
				// otherwise low gives 1. With both flags set, high wins.
				if (nStars == 0)
				{
					if (bHighPriority)
						nStars = 5;
					else if (bLowPriority)
						nStars = 1;
				}

				return nStars;
			}
			set
			{
				nStars = value;
			}
		}

		[Browsable (false)]
		public int Hits
		{
			get
			{
				return nHits;
			}
			set
			{
				// Values above 20000 are dropped and the old count is kept, e.g. 20001 is ignored
				// while 20000 is stored; there is no lower limit.
				if (value <= 20000)
					nHits = value;
			}
		}

		[Category(PROJECTDETAILS),Description ("Retired pages are hidden by most searches. Use it to mark pages that you are 'done' with"),TypeConverter(typeof(YesNoTypeConverter))]
		public bool Retired
		{
			get
			{
				return this.bRetired;
			}
			set
			{
				this.bRetired = value;
			}
		}

        /// <summary>
        /// Gives a page with a null or empty GUID a new one and returns true in that case; an
        /// existing GUID is left alone and false is returned.
        /// </summary>
        public bool FixGUID()
        {
            if (sGUID == null || sGUID == "")
            {
                sGUID = System.Guid.NewGuid().ToString();
                return true;
            }
            return false;
        }

        [System.ComponentModel.Description("This is the GUID that was generated when the page was added to OneNote through this program")]
		[Browsable(false)]
        [Category(LOCATION)]
        public string GUID
        {
            get
            {
                // Generated and stored on first read, so the getter never returns null or empty.
                if (sGUID == null || sGUID == "")
                {
                    sGUID = System.Guid.NewGuid().ToString();
                }
                return sGUID;
            }
            set
            {
                // Null or empty assignments are ignored, so a GUID cannot be cleared through this
                // property.
                if (value != null && value != "")
                    sGUID = value;
            }
        }

        [Browsable(false)]
        public int PositionKey
        {
            get { return nPositionKey; }
            set { nPositionKey = value; }
        }


		[Category(GENERAL),DisplayName ("Date Created"),Description ("This is the date when you created the page")]
		public DateTime Date
		{
			get
			{
				return this.dtDate;
			}
			set
			{
				this.dtDate = value;
			}
		}

		[Category(SEARCHFLAGS),Description ("Keywords"),Browsable (false)]
		public string[] Keywords
		{
			get
			{
				return this.arrayKeywords;
			}
			set
			{
				this.arrayKeywords = value;
			}
		}

		[Category(PROJECTDETAILS),Description ("Set this to true if this project is ready to be submitted for review."),TypeConverter(typeof(YesNoTypeConverter))]
		public bool Finished
		{
			get
			{
				return this.bFinished;
			}
			set
			{
				this.bFinished = value;
			}
		}

		[Browsable(false),Category(LOCATION),DisplayName("Page Name"),Description("The page name must be unique.")]
		public string Page
		{
			get
			{
				return this.sPage;
			}
			set
			{
				this.sPage = value;
			}
		}

        [Browsable(false)]
        public virtual string MyPrintPage
        {
            get
            {
                return mMyPrintPage;
            }
        }

        /// <summary>
        /// Blanks every slot equal to sKeyword instead of removing it, so the array keeps its
        /// length; no match changes nothing.
        /// </summary>
        public void DeleteKeyword (string sKeyword)
		{
			for (int i = 0; i < Keywords.Length; i++)
			{
				if (Keywords [i] == sKeyword)
				{
					Keywords [i] = "";
				}
			}
		}

		[Category(GENERAL),TypeConverter(typeof(StatusTypeListConverter)),Description("Does this page need to rewritten or marked as unread? Setting this field makes later searches more productive")]
		public string StatusType
		{
			get
			{
				return this.statusType;
			}
			set
			{
				this.statusType = value;
			}
		}
	}
}
