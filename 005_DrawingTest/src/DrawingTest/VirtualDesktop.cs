/*
 * Hosts a desk of movable note panels on the Canvas panel. AddShape builds each note from a shape
 * type or a saved Appearance, adds it to the index list and the property grid, and hooks its mouse
 * events. note_MouseDown, note_MouseMove and note_MouseUp then drag or resize the note through
 * flags kept on its Appearance. SaveScrapbook collects the Appearance of each panel on the canvas,
 * sorts them by Order and writes them as XML. LoadScrapbook reads that array back: entries for the
 * three built-in panels tagged index, option and property update those panels, and every other
 * entry is rebuilt through AddShape. NewCanvas has to run before any note is added, because it
 * creates the property, options and index panels that AddShape, SetTooltip and the loaders use.
 */
namespace DrawingTest 
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using VisualDeskLibrary;


	/// <summary>
	/// Summary description for VirtualDesktop.
	/// </summary>
	public class VirtualDesktop : System.Windows.Forms.UserControl
	{
		private const string sSalute = "fisher.ggg" ;
		/// <summary>
		/// Handed out by getRichText, and only while focus is inside this control.
		/// </summary>
		public System.Windows.Forms.RichTextBox ActiveRichText;
		/// <summary>
		/// Handlers get this control as sender and return a string; OnVDLinkClicked passes that
		/// string back, while OnPageNeedsSave throws it away.
		/// </summary>
		public delegate string CustomEventHandler(object sender);
		/// <summary>
		/// Raised by note_LinkClicked after linkGUID and bShiftClicked have been updated, so
		/// handlers can read both from the sender.
		/// </summary>
		public virtual event CustomEventHandler VDLinkClicked;
		/// <summary>
		/// Copied from the clicked link note's rich text box in note_LinkClicked; if the note has
		/// no such box, the previous value stays.
		/// </summary>
		public bool bShiftClicked = false;
		public string AppTitle = "VisualDesk";
		/// <summary>
		/// Path the desk was last saved to or loaded from. bSave_Click saves only when it is
		/// non-empty, and SetFormTitle and a failed load overwrite it.
		/// </summary>
		private string Global_File = "";
		/// <summary>
		/// Stays null until ShowStatusBar is assigned; while it is null, Log shows nothing.
		/// </summary>
		public System.Windows.Forms.StatusStrip global_statusbar;
		/// <summary>
		/// Every note panel, plus the help panel and the status strip, is a child of this panel;
		/// saving, loading and NewCanvas all walk its Controls.
		/// </summary>
		public System.Windows.Forms.Panel Canvas;  
        /// <summary>
        /// Name given to the rich text control inside a note's panel1, so that GetControlIfItExists
        /// can find it again by name.
        /// </summary>
        public const string RichTextControlName = "textbox" ;
		/// <summary>
		/// Source for the Paste menu item; its values are copied into a fresh Appearance on each
		/// paste.
		/// </summary>
		public Appearance Copy;
		/// <summary>
		/// Set by SetKeeper. In keeper mode the parent's caption is left alone and an import also
		/// brings in the link table.
		/// </summary>
		public bool IsKeeper = false;
		public LinkSystem.LinkTable Links;
		/// <summary>
		/// GUID of the last link note clicked, which note_LinkClicked returns; it is replaced by a
		/// marker string when the sender is not an Appearance.
		/// </summary>
		public string linkGUID = "error1";
        /// <summary>
        /// Control tag for the built-in panels and for notes created with this value as their file.
        /// NewCanvas keeps such panels, AddShape leaves them out of the index list, and mouse-up
        /// does not show them in the property grid.
        /// </summary>
        public const string IGNORE_ME_TAG = "ignore";
        /// <summary>
        /// Appearance tags of the three built-in panels; a saved entry carrying one of them is
        /// loaded into the existing panel instead of becoming a new note.
        /// </summary>
        public const string TAG_INDEX = "index";
        public const string TAG_PROPERTY = "property";
        public const string TAG_OPTION = "option";

		#region members

		/// <summary>
		/// Top strip that holds the toolbar; the Toggle Toolbar menu item shows and hides it.
		/// </summary>
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Property grid panel showing the Appearance of the note last touched; NewCanvas creates
		/// it once and it is never recreated.
		/// </summary>
		private NotePanelPanelProperties Global_TooltipPanel;
		/// <summary>
		/// Index list panel: AddShape adds each new note's caption, GUID and type, and
		/// UpdateListIndex replaces an entry.
		/// </summary>
		private NotePanelListOfNotes notes;
		private ContextMenu pasteMenu;
		private MenuItem menuItem1;
		private ToolStrip toolStrip1;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel statusText;
		private ToolStripButton buttonAddNote;
		private ToolStripButton addTimeline;
		private ToolStripButton addPicPanel;
		private ToolStripButton addLabel;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton bIndex;
		private ToolStripButton buttonOptions;
		private ToolStripButton buttonProperties;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton buttonNew;
		private ToolStripButton buttonSaveAs;
		private ToolStripButton buttonOpen;
		private ToolStripButton buttonSave;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripButton buttonAbout;
		private ToolStripButton buttonHelp;
		private Panel helpPanel;
		private RichTextBox richHelp;
		private MenuItem menuItem3;
		private MenuItem menuItem2;
		/// <summary>
		/// Options panel. Its property object supplies the default note style and the code that
		/// IsFish checks; NewCanvas creates it.
		/// </summary>
		public NotePanelOptions global_options;
		private ToolStripButton toolAddLink;
		#endregion 

		private bool mAllowFullUse = false;

		public bool AllowFullUse
		{
			get
			{
				return mAllowFullUse;
			}
			set
			{
				mAllowFullUse = value;
			}
		}

		/// <summary>
		/// True when AllowFullUse is set. Otherwise it is true only when the options panel has a
		/// property object and Lockbox.Floodgates accepts its FishCode. VirtualDesktop_Load
		/// disables New, Save and Add Label when this is false.
		/// </summary>
		public bool IsFish
		{
			get
			{
				bool bRet = false;
				if(AllowFullUse == true)
				{
					return true;
				}
				
				if(global_options.property != null)
				{
					if(Lockbox.Floodgates(global_options.property.FishCode))
					{
						bRet = true;
					}
				}

				return bRet;

			}
		}

		private bool mShowStatusBar = false;

		/// <summary>
		/// Assigning any value points global_statusbar at the status strip, which is what turns Log
		/// on; the stored flag itself is only read back.
		/// </summary>
		public bool ShowStatusBar
		{
			get
			{
				return mShowStatusBar;
			}
			set
			{
				mShowStatusBar = value;

				global_statusbar = statusStrip1;

			}
		}


		private string mFileLocation = null;

		/// <summary>
		/// Setting this also makes the folder the starting directory of both file dialogs. Reading
		/// it while unset logs a reminder and returns null, and LinkTableFile is built from it.
		/// </summary>
		public string FileLocation
		{
			get
			{
				if(mFileLocation == null)
				{
					Log("file location not set make sure you have the file location being set in the main form before other ops");
				}
				return mFileLocation;
			}
			set
			{
				mFileLocation = value;
				this.openFileDialog1.InitialDirectory = value;
				this.saveFileDialog1.InitialDirectory = value;
			}
		}

		/// <summary>
		/// Shows s in the status label; calls made before ShowStatusBar has been set are dropped.
		/// </summary>
		public void Log(string s)
		{
			if(global_statusbar != null)
			{
				statusText.Text = s;
			}
		}


		private bool mNeedsSave = false;

		/// <summary>
		/// Every assignment, even of the same value, clears the status text and raises
		/// PageNeedsSave. During a drag, each mouse move assigns it again.
		/// </summary>
		public bool NeedsSave
		{
			get
			{
				return mNeedsSave;
			}
			set
			{
				mNeedsSave = value;
				
				//first clear status
				this.Log("");

				OnPageNeedsSave();
			}
		}

		#region class events

		public virtual event CustomEventHandler PageNeedsSave;

		/// <summary>
		/// Raises PageNeedsSave with this control as sender when handlers exist; the string they
		/// return is ignored.
		/// </summary>
		public void OnPageNeedsSave()
		{
			if(this.PageNeedsSave != null)
			{
				this.PageNeedsSave(this);
			}
		}
		#endregion
		public VirtualDesktop()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Mouse handling


		/// <summary>
		/// Walks up from the control that raised a mouse event to its NotePanel, using a fixed
		/// parent depth for each control type. A Label is three levels below the panel, a Panel
		/// named panelHeader two, any other Panel one, and a PictureBox two. The types are compared
		/// exactly, so subclasses of these controls, and any other sender, give null.
		/// </summary>
		private NotePanel getObjectsNotePanel(object sender)
		{
			// A deleted note's controls have no parents left; Mono can still send them a MouseUp.
			if (((Control)sender).IsDisposed)
			{
				return null;
			}
			if( sender.GetType() == typeof(Label))
			{
				Label o = sender as Label;
				NotePanel n = (NotePanel)o.Parent.Parent.Parent;  
				return n;
			}
			else if(sender.GetType() == typeof(Panel))
			{
				Panel o = sender as Panel;
				NotePanel n;
				if(o.Name == "panelHeader")
				{
					n = (NotePanel)o.Parent.Parent;
				}
				else
				{
					n = (NotePanel)o.Parent;
				}
				return n;
			}
			else if(sender.GetType() == typeof(PictureBox))
			{
				Panel onePanel;
				PictureBox o = sender as PictureBox;
				onePanel = (Panel)o.Parent; //theMainPanel

				NotePanel n = (NotePanel)onePanel.Parent; //change to the notepanel of which this is a child, forget sender
				return n;
			}
			
			return null;
		}

		/// <summary>
		/// Starts either a resize or a drag. If note_MouseMove has already flagged the pointer as
		/// over the bottom-right corner, only mResizing is set. Otherwise the pointer's screen
		/// position and the panel's location are saved so later moves can be applied as an offset.
		/// Locked notes, and senders with no panel, are ignored.
		/// </summary>
		private void note_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			NotePanel n = getObjectsNotePanel(sender);

			if(n == null)
			{
				return;
			}

			if(n.appearance.Locked == Appearance.lockstate.Locked)
			{
				return;
			}
			if(n.appearance.AbleToResize)
			{
				n.appearance.mResizing = true;
				return;
			}

			// Both this point and the later ones in note_MouseMove go through n.PointToScreen, so
			// only their difference affects the new position.
			n.appearance.mMousePos = n.PointToScreen(new Point(e.X,e.Y));
			n.appearance.mPanelPos = n.Location;

			n.appearance.mDragging = true;
		}

		/// <summary>
		/// Ends any drag or resize. Unless the panel carries the ignore tag, its Appearance is
		/// shown in the property grid.
		/// </summary>
		private void note_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			NotePanel n = getObjectsNotePanel(sender);
			if(n == null)
			{
				return;
			}

			if(n.appearance.Locked == Appearance.lockstate.Locked)
			{
				return;
			}

			n.appearance.mDragging = false;
			n.appearance.mResizing = false;

			if(n.Tag.ToString() != VirtualDesktop.IGNORE_ME_TAG)
			{
				this.SetTooltip(n.appearance);
			}

		}

		/// <summary>
		/// Leaves the grid alone when the same Appearance is already selected, so repeated
		/// mouse-ups and text edits on one note do not reassign it.
		/// </summary>
		public void SetTooltip(Appearance appearance)
		{
			if(appearance != Global_TooltipPanel.grid.SelectedObject)
			{
				Global_TooltipPanel.grid.SelectedObject = appearance;
			}

		}

		/// <summary>
		/// Does one of three things on each move. With no drag or resize in progress, it only
		/// tracks the corner and sets AbleToResize and the cursor, so the next mouse-down knows
		/// whether to resize. While resizing, the pointer's coordinates become the new size. While
		/// dragging, the panel follows the pointer's screen offset since mouse-down. Docked and
		/// locked panels are skipped.
		/// </summary>
		private void note_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			NotePanel n = getObjectsNotePanel(sender);

			//trying to not bounce if locked to windows desktop
            if (n.Dock != DockStyle.None)
            {
                return;
            }

			if(n == null)
			{
				return;
			}

			if(n.appearance.Locked == Appearance.lockstate.Locked)
			{
				return;
			}

			if(n.appearance.mDragging == false && n.appearance.mResizing == false)
			{
				//moving to find out where i am
				Point p = n.PointToScreen(new Point(e.X, e.Y));

				//test to see if x,y is in bottom right corner
				
				if(e.Y + 25 >= n.Height && (e.X+25) >= n.Width)
				{
					n.appearance.AbleToResize = true;
					if(n.appearance.AbleToResize == true)
					{
						this.Cursor = Cursors.SizeNWSE;
					}
				}
				else
				{
					this.Cursor = Cursors.Default;
					n.appearance.AbleToResize = false;
				}

				return;
				
			}


			if(n.appearance.mResizing == true)
			{
				// Icon-mode notes have a separate size, so resizing one changes myIconSize and
				// leaves the normal size as it was.
				if(n.appearance.shapeMode == Appearance.mode.Icon)
				{
					n.appearance.myIconSize = new Size(e.X,e.Y);
				}
				else
				{
					n.appearance.mySize = new Size(e.X,e.Y);
				}
				return;
			}

			// Reached only while dragging, so the flag is raised on every move of a drag.
			NeedsSave = true;

			Point newscreenpos = n.PointToScreen(new Point(e.X,e.Y));
			Point panelpos = n.appearance.mPanelPos;
			Point mousepos = n.appearance.mMousePos;

			// New position is the start location plus how far the pointer has moved on screen. A
			// panel at (100, 50) grabbed at screen (400, 300) and dragged to (430, 280) goes to
			// (130, 30).
			int x = panelpos.X + newscreenpos.X - mousepos.X ;
			int y = panelpos.Y + newscreenpos.Y - mousepos.Y;
			// A move that would put the top at 0 or above is dropped entirely, leaving the panel
			// where the previous move put it; x is not limited and may go negative.
			if(y <=0)
			{
				return;
			}
			n.appearance.Position = new Point(x,y);

		}


		/// <summary>
		/// Restores the default cursor after the corner test switched to the resize cursor.
		/// </summary>
		private void picture_MouseLeave(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.Default;
		}

		private void panel1_MouseEnter(object sender, System.EventArgs e)
		{

		}

		#endregion

		/// <summary>
		/// Runs on every resize and paint of the control; it only checks whether the property panel
		/// exists yet.
		/// </summary>
		private void AdjustToolTipbox()
		{
			if(Global_TooltipPanel == null)
			{
				return;
			}
		}

        /// <summary>
        /// Shorter overloads default to position (100, 50), no saved appearance and no caption.
        /// </summary>
        public NotePanel AddShape(Appearance.shapetype shape, string sFile)
		{
			return AddShape(shape, sFile, 100, 50, null, "");
		}

        public NotePanel AddShape(Appearance.shapetype shape, string sFile, int x, int y)
        {
            return AddShape(shape, sFile, x, y, null, "");
        }

        public NotePanel AddShape(Appearance.shapetype shape, string sFile, int x, int y, Appearance appearance)
        {
            return AddShape(shape, sFile, x, y, appearance, "");
        }

        /// <summary>
        /// Builds one note panel and puts it on the canvas. With a saved appearance, that
        /// appearance's shape type and file override the arguments, and all its values are copied
        /// in near the end. Without one, the note goes at (x, y) with Order 5. The panel class
        /// depends on the shape, Note shapes get a rich text box, and non-label notes take their
        /// style from the options. Every call sets NeedsSave, including calls made during a load.
        /// </summary>
        public NotePanel AddShape(Appearance.shapetype shape, string sFile, int x, int y, Appearance appearance, string sCaption)
        {
            NeedsSave = true;

            NotePanel note = null;

            if (appearance != null)
            {
                // When loading, the saved shape type wins, which is why the loaders can always
                // pass Note.
                shape = appearance.ShapeType;
            }

            if (shape == Appearance.shapetype.IndexList)
            {
                note = new NotePanelListOfNotes();
            }
            else if (shape == Appearance.shapetype.Timeline)
            {
                note = new NotePanelTimeline();
                note.appearance.FileLocation = this.FileLocation;
                note.appearance.CalendarType = Appearance.calendertype.Gregorian;
            }
            else if (shape == Appearance.shapetype.Circle)
            {
                note = new NotePanelCircle();
            }
            else if (shape == Appearance.shapetype.ThumbnailBar)
            {
                note = new NotePanelPicturePicker();
            }
            else
            {
                note = new NotePanel();
            }

            // A link is built as a Note with IsLink set, so it gets the rich text box below and a
            // visible link panel, and it is saved with ShapeType Note.
            if(shape == Appearance.shapetype.Link)
            {
                note.appearance.ShapeType = Appearance.shapetype.Note;
                shape = Appearance.shapetype.Note;
                note.appearance.IsLink = true;    
            }

			note.appearance.FileLocation = this.FileLocation;

			// sFile doubles as a marker: passing the ignore tag tags the panel, so NewCanvas keeps
			// it and it stays out of the index.
			if(sFile == VirtualDesktop.IGNORE_ME_TAG)
			{
				note.Tag = VirtualDesktop.IGNORE_ME_TAG;
			}

            note.Parent = this.Canvas;

            if (appearance == null)
            {
                note.appearance.shapeMode = Appearance.mode.Normal;
                note.appearance.ShapeType = shape;
                note.Left = x;
                note.Top = y;
                note.appearance.Order = 5;
                note.appearance.Position = new Point(x, y);
                if (note.appearance.AbleToResize)
                {
                    note.appearance.mySize = new Size(note.Width, note.Height);
                }
            }
            else
            {
                //loading it up lets go to caption and see if icon
                if (appearance.File != "")
                {
                    // A saved file replaces the sFile argument only when it is non-empty.
                    sFile = appearance.File;
                }

                note.appearance.ShapeType = shape;

            }
            // Kept hidden during setup; it is shown further down unless its view state is Pinned,
            // which is how pinned notes load hidden.
            note.Visible = false;
            note.BringToFront();

            //check for image flag second
            if (sFile != null && sFile != "")
            {
                note.appearance.File = sFile;
            }

            // New timelines start at today's date with a height of 200; a loaded timeline gets its
            // saved start date afterwards from LoadScrapbookSetAppearance.
            if (shape == Appearance.shapetype.Timeline)
            {
                note.appearance.timelineStartDate = System.DateTime.Today;
                note.Height = 200;
                note.appearance.mSize.Height = 175;
            }


            // The box fills panel1 under the name the lookups search for. Its TextChanged sets
            // NeedsSave, and text_TextChanged finds the note three parents up from the inner box,
            // so it relies on this nesting.
            if (shape == Appearance.shapetype.Note)
            {
                VisualDeskLibrary.RichTextFull r = new VisualDeskLibrary.RichTextFull();
                r.Name = VirtualDesktop.RichTextControlName;
                r.Visible = true;
                r.Parent = note.panel1;
                r.Dock = DockStyle.Fill;
                r.BringToFront();
                r.richText.TextChanged += new System.EventHandler(this.text_TextChanged);
            }


            // Labels skip the default style; when the options have no property object, Classic is
            // used.
            if (shape != Appearance.shapetype.Label)
            {
                if (this.global_options.property != null)
                {
                    note.appearance.AppearanceType = global_options.property.DefaultNoteType;
                }
                else
                {
                    note.appearance.AppearanceType = Appearance.appearanceType.Classic;
                }
            }
            else
            {
                // A label keeps its panel's colours; the appearance takes them so a save keeps them.
                note.appearance.BackgroundColor = note.panel1.BackColor;
                note.appearance.CaptionBackgroundColor = note.captionLabel.BackColor;
            }

            // Applied after the defaults above so that the saved values win.
            if (appearance != null)
            {
                note.appearance = LoadScrapbookSetAppearance(note.appearance, appearance);
            }

            if (note.appearance.ViewState != Appearance.viewstate.Pinned)
            {
                note.Visible = true;
            }


            SetTooltip(note.appearance);

            // A note whose generated caption is empty is listed in the index as Note.
            if (note.Tag.ToString() != VirtualDesktop.IGNORE_ME_TAG)
            {

                //add to the note.alarm List
                string sCap = note.appearance.CaptionGenerated;
                if (sCap == "")
                {
                    sCap = "Note";
                }
                notes.AddNoteToList(sCap,
                    note.appearance.GUID,
                    note.appearance.ShapeType.ToString()
                    );
            }

            note.appearance.RefreshKeeperLinks();
            // Only link notes show the link panel and send their clicks to note_LinkClicked.
            if (note.appearance.IsLink == true)
            {
                note.panellink.Visible = true;
                note.LinkClicked += new NotePanel.CustomEventHandler(note_LinkClicked );
            }

            // The caption argument applies only when the note has no caption, so it never replaces
            // a loaded one.
            if (sCaption != "" && note.appearance.Caption == "")
            {
                note.appearance.Caption = sCaption;
            }

            // Handlers go on last, so any picture box already inside panel1 is found and hooked as
            // well.
            SetupMouseHandles(note);
            return note;
		}

		/// <summary>
		/// Copies saved values member by member into the appearance that belongs to a live panel
		/// and returns that same object, so the panel keeps its own Appearance instance. Any
		/// Appearance member not named here keeps the live panel's value. Both loaders, AddShape
		/// and Paste use it.
		/// </summary>
		public Appearance LoadScrapbookSetAppearance(Appearance noteappearance, Appearance appearance)
		{
			//load up object here..
			noteappearance.IsBackground = appearance.IsBackground; //needsthis
			noteappearance.ShapeType = appearance.ShapeType; //needsthis
			noteappearance.AppearanceType = appearance.AppearanceType;	//needsthis
			noteappearance.myIconSize = appearance.myIconSize;
			noteappearance.Position = appearance.Position;
			noteappearance.mySize = appearance.mySize;
			noteappearance.shapeMode = appearance.shapeMode;
			noteappearance.Text = appearance.Text;
			noteappearance.BackgroundColorInt = appearance.BackgroundColorInt;
			noteappearance.Locked = appearance.Locked;
			noteappearance.Caption = appearance.Caption;
			noteappearance.BackgroundCaptionColorInt = appearance.BackgroundCaptionColorInt;
			noteappearance.ImageSizeMode = appearance.ImageSizeMode; //need
			noteappearance.TabIndex = appearance.TabIndex; // no need

			noteappearance.Files = appearance.Files ;
			noteappearance.Icons = appearance.Icons ;
			noteappearance.Dates = appearance.Dates ;
			noteappearance.Captions = appearance.Captions;

			noteappearance.Icon = appearance.Icon ;
			noteappearance.GUID = appearance.GUID;
			noteappearance.ViewState = appearance.ViewState; //probably need this guy

			noteappearance.HideZoomOutPanel = appearance.HideZoomOutPanel; //probably need this guy

			noteappearance.CalendarType = appearance.CalendarType;
			noteappearance.TimelineGradient = appearance.TimelineGradient; //probably need
			noteappearance.PositionInTextBox = appearance.PositionInTextBox; //probably need
			// Runs after PositionInTextBox has been assigned, so the scroll uses the loaded
			// position.
			noteappearance.ScrollToPosition();

			noteappearance.TimelineGUID = appearance.TimelineGUID;
			noteappearance.Order = appearance.Order;

			noteappearance.dateString = appearance.dateString; // need

			noteappearance.Flash = appearance.Flash;

			noteappearance.FlashColorInt = appearance.FlashColorInt; //probably need

			noteappearance.Tag = appearance.Tag;
			noteappearance.FileLinkID = appearance.FileLinkID;

			noteappearance.File = appearance.File; //Need the image

			noteappearance.timelineStartDate = appearance.timelineStartDate;
			noteappearance.HideCaption = appearance.HideCaption; //need for timeline
			noteappearance.IsLink = appearance.IsLink;

			return noteappearance;
		}


		/// <summary>
		/// Hooks the same five handlers to panel1, the caption label, the header panel and, if
		/// there is one, the picture box in panel1, so pressing anywhere on the note can drag it.
		/// Calling it twice on one panel adds every handler twice.
		/// </summary>
		public void SetupMouseHandles(NotePanel note)
		{
			//move things
			note.panel1.MouseMove   += new System.Windows.Forms.MouseEventHandler(this.note_MouseMove); 
			note.panel1.MouseDown   += new System.Windows.Forms.MouseEventHandler(this.note_MouseDown);
			note.panel1.MouseUp     += new System.Windows.Forms.MouseEventHandler(this.note_MouseUp);
			note.panel1.MouseLeave  += new System.EventHandler(this.picture_MouseLeave);
			note.panel1.MouseEnter  += new System.EventHandler(this.panel1_MouseEnter);

			note.captionLabel.MouseMove   += new System.Windows.Forms.MouseEventHandler(this.note_MouseMove); 
			note.captionLabel.MouseDown   += new System.Windows.Forms.MouseEventHandler(this.note_MouseDown);
			note.captionLabel.MouseUp     += new System.Windows.Forms.MouseEventHandler(this.note_MouseUp);
			note.captionLabel.MouseLeave  += new System.EventHandler(this.picture_MouseLeave);
			note.captionLabel.MouseEnter  += new System.EventHandler(this.panel1_MouseEnter); 

			note.panelHeader.MouseMove   += new System.Windows.Forms.MouseEventHandler(this.note_MouseMove); 
			note.panelHeader.MouseDown   += new System.Windows.Forms.MouseEventHandler(this.note_MouseDown);
			note.panelHeader.MouseUp     += new System.Windows.Forms.MouseEventHandler(this.note_MouseUp);
			note.panelHeader.MouseLeave  += new System.EventHandler(this.picture_MouseLeave);
			note.panelHeader.MouseEnter  += new System.EventHandler(this.panel1_MouseEnter); 

			//pics from the control if it exists
			System.Windows.Forms.PictureBox p = (System.Windows.Forms.PictureBox)Appearance.GetControlIfItExists(note.panel1, Appearance.PICTUREBOX_NAME);  
			if(p != null)
			{
				p.MouseMove   += new System.Windows.Forms.MouseEventHandler(this.note_MouseMove); 
				p.MouseDown   += new System.Windows.Forms.MouseEventHandler(this.note_MouseDown);
				p.MouseUp     += new System.Windows.Forms.MouseEventHandler(this.note_MouseUp);
				p.MouseLeave  += new System.EventHandler(this.picture_MouseLeave);
				p.MouseEnter  += new System.EventHandler(this.panel1_MouseEnter);  
			}
            p = null;

		}

		/// <summary>
		/// Builds the toolbar, the two file dialogs, the canvas with its paste menu, the hidden
		/// help panel and the status strip. Add Link starts hidden and only SetKeeper shows it;
		/// both dialogs filter on the .sap extension.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.buttonAddNote = new System.Windows.Forms.ToolStripButton();
			this.addTimeline = new System.Windows.Forms.ToolStripButton();
			this.addPicPanel = new System.Windows.Forms.ToolStripButton();
			this.addLabel = new System.Windows.Forms.ToolStripButton();
			this.toolAddLink = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.bIndex = new System.Windows.Forms.ToolStripButton();
			this.buttonOptions = new System.Windows.Forms.ToolStripButton();
			this.buttonProperties = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.buttonNew = new System.Windows.Forms.ToolStripButton();
			this.buttonOpen = new System.Windows.Forms.ToolStripButton();
			this.buttonSaveAs = new System.Windows.Forms.ToolStripButton();
			this.buttonSave = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.buttonAbout = new System.Windows.Forms.ToolStripButton();
			this.buttonHelp = new System.Windows.Forms.ToolStripButton();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.Canvas = new System.Windows.Forms.Panel();
			this.pasteMenu = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.helpPanel = new System.Windows.Forms.Panel();
			this.richHelp = new System.Windows.Forms.RichTextBox();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.statusText = new System.Windows.Forms.ToolStripStatusLabel();
			this.panel1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.Canvas.SuspendLayout();
			this.helpPanel.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.LightSkyBlue;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.toolStrip1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(744, 23);
			this.panel1.TabIndex = 3;
			// 
			// toolStrip1
			// 
			this.toolStrip1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonAddNote,
            this.addTimeline,
            this.addPicPanel,
            this.addLabel,
            this.toolAddLink,
            this.toolStripSeparator1,
            this.bIndex,
            this.buttonOptions,
            this.buttonProperties,
            this.toolStripSeparator2,
            this.buttonNew,
            this.buttonOpen,
            this.buttonSaveAs,
            this.buttonSave,
            this.toolStripSeparator3,
            this.buttonAbout,
            this.buttonHelp});
			this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(742, 25);
			this.toolStrip1.Stretch = true;
			this.toolStrip1.TabIndex = 16;
			this.toolStrip1.Text = "toolStrip1";
			this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
			// 
			// buttonAddNote
			// 
			this.buttonAddNote.Image = global::VisualDeskLibrary.Properties.Resources.basket_add;
			this.buttonAddNote.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonAddNote.Name = "buttonAddNote";
			this.buttonAddNote.Size = new System.Drawing.Size(78, 22);
			this.buttonAddNote.Text = "Add Note";
			this.buttonAddNote.Click += new System.EventHandler(this.button1_Click);
			// 
			// addTimeline
			// 
			this.addTimeline.Image = global::VisualDeskLibrary.Properties.Resources.calendar;
			this.addTimeline.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addTimeline.Name = "addTimeline";
			this.addTimeline.Size = new System.Drawing.Size(98, 22);
			this.addTimeline.Text = "Add Timeline";
			this.addTimeline.Click += new System.EventHandler(this.button3_Click);
			// 
			// addPicPanel
			// 
			this.addPicPanel.Image = global::VisualDeskLibrary.Properties.Resources.picture_add;
			this.addPicPanel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addPicPanel.Name = "addPicPanel";
			this.addPicPanel.Size = new System.Drawing.Size(97, 22);
			this.addPicPanel.Text = "Add PicPanel";
			this.addPicPanel.Click += new System.EventHandler(this.button5_Click_1);
			// 
			// addLabel
			// 
			this.addLabel.Image = global::VisualDeskLibrary.Properties.Resources.text_lowercase;
			this.addLabel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addLabel.Name = "addLabel";
			this.addLabel.Size = new System.Drawing.Size(80, 22);
			this.addLabel.Text = "Add Label";
			this.addLabel.Click += new System.EventHandler(this.bLabel_Click);
			// 
			// toolAddLink
			// 
			this.toolAddLink.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolAddLink.Name = "toolAddLink";
			this.toolAddLink.Size = new System.Drawing.Size(58, 22);
			this.toolAddLink.Text = "Add Link";
			this.toolAddLink.Visible = false;
			this.toolAddLink.Click += new System.EventHandler(this.toolAddLink_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// bIndex
			// 
			this.bIndex.Image = global::VisualDeskLibrary.Properties.Resources.table;
			this.bIndex.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.bIndex.Name = "bIndex";
			this.bIndex.Size = new System.Drawing.Size(55, 22);
			this.bIndex.Text = "Index";
			this.bIndex.Click += new System.EventHandler(this.bToggleIndex_Click);
			// 
			// buttonOptions
			// 
			this.buttonOptions.Image = global::VisualDeskLibrary.Properties.Resources.server_go;
			this.buttonOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonOptions.Name = "buttonOptions";
			this.buttonOptions.Size = new System.Drawing.Size(69, 22);
			this.buttonOptions.Text = "Options";
			this.buttonOptions.Click += new System.EventHandler(this.bOptions_Click);
			// 
			// buttonProperties
			// 
			this.buttonProperties.Image = global::VisualDeskLibrary.Properties.Resources.film;
			this.buttonProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonProperties.Name = "buttonProperties";
			this.buttonProperties.Size = new System.Drawing.Size(91, 22);
			this.buttonProperties.Text = "Note Details";
			this.buttonProperties.Click += new System.EventHandler(this.bProperties_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// buttonNew
			// 
			this.buttonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonNew.Image = global::VisualDeskLibrary.Properties.Resources.folder_delete;
			this.buttonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(23, 22);
			this.buttonNew.Text = "toolStripButton1";
			this.buttonNew.ToolTipText = "New Desk";
			this.buttonNew.Click += new System.EventHandler(this.button5_Click);
			// 
			// buttonOpen
			// 
			this.buttonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonOpen.Image = global::VisualDeskLibrary.Properties.Resources.folder_feed;
			this.buttonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonOpen.Name = "buttonOpen";
			this.buttonOpen.Size = new System.Drawing.Size(23, 22);
			this.buttonOpen.Text = "toolStripButton1";
			this.buttonOpen.ToolTipText = "Open";
			this.buttonOpen.Click += new System.EventHandler(this.loadfile_Click);
			// 
			// buttonSaveAs
			// 
			this.buttonSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonSaveAs.Image = global::VisualDeskLibrary.Properties.Resources.disk;
			this.buttonSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonSaveAs.Name = "buttonSaveAs";
			this.buttonSaveAs.Size = new System.Drawing.Size(23, 22);
			this.buttonSaveAs.Text = "toolStripButton1";
			this.buttonSaveAs.ToolTipText = "Save As";
			this.buttonSaveAs.Click += new System.EventHandler(this.button4_Click);
			// 
			// buttonSave
			// 
			this.buttonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonSave.Image = global::VisualDeskLibrary.Properties.Resources.disk_multiple;
			this.buttonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(23, 22);
			this.buttonSave.Text = "toolStripButton1";
			this.buttonSave.ToolTipText = "Save";
			this.buttonSave.Click += new System.EventHandler(this.bSave_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// buttonAbout
			// 
			this.buttonAbout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonAbout.Image = global::VisualDeskLibrary.Properties.Resources.information;
			this.buttonAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonAbout.Name = "buttonAbout";
			this.buttonAbout.Size = new System.Drawing.Size(23, 22);
			this.buttonAbout.Text = "About VisualDesk";
			this.buttonAbout.Click += new System.EventHandler(this.button6_Click);
			// 
			// buttonHelp
			// 
			this.buttonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonHelp.Image = global::VisualDeskLibrary.Properties.Resources.help;
			this.buttonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new System.Drawing.Size(23, 22);
			this.buttonHelp.Text = "Quick Help";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.DefaultExt = "sap";
			this.saveFileDialog1.Filter = "Visual Desk File (*.sap)|*.sap";
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.DefaultExt = "sap";
			this.openFileDialog1.Filter = "Visual Desk File (*.sap)|*.sap";
			this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
			// 
			// Canvas
			// 
			this.Canvas.AllowDrop = true;
			this.Canvas.BackColor = System.Drawing.SystemColors.Desktop;
			this.Canvas.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Canvas.ContextMenu = this.pasteMenu;
			this.Canvas.Controls.Add(this.helpPanel);
			this.Canvas.Controls.Add(this.statusStrip1);
			this.Canvas.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Canvas.Location = new System.Drawing.Point(0, 23);
			this.Canvas.Name = "Canvas";
			this.Canvas.Size = new System.Drawing.Size(744, 497);
			this.Canvas.TabIndex = 4;
			this.Canvas.DragDrop += new System.Windows.Forms.DragEventHandler(this.VirtualDesktop_DragDrop);
			this.Canvas.DragEnter += new System.Windows.Forms.DragEventHandler(this.VirtualDesktop_DragEnter);
			// 
			// pasteMenu
			// 
			this.pasteMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem3,
            this.menuItem2});
			this.pasteMenu.Popup += new System.EventHandler(this.pasteMenu_Popup);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "Paste";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.Text = "-";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 2;
			this.menuItem2.Text = "Toggle Toolbar";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// helpPanel
			// 
			this.helpPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.helpPanel.Controls.Add(this.richHelp);
			this.helpPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.helpPanel.Location = new System.Drawing.Point(338, 0);
			this.helpPanel.Name = "helpPanel";
			this.helpPanel.Size = new System.Drawing.Size(404, 473);
			this.helpPanel.TabIndex = 5;
			this.helpPanel.Visible = false;
			// 
			// richHelp
			// 
			this.richHelp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.richHelp.Location = new System.Drawing.Point(0, 0);
			this.richHelp.Name = "richHelp";
			this.richHelp.Size = new System.Drawing.Size(402, 471);
			this.richHelp.TabIndex = 0;
			this.richHelp.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richHelp_LinkClicked);
			// 
			// statusStrip1
			// 
			this.statusStrip1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusText});
			this.statusStrip1.Location = new System.Drawing.Point(0, 473);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(742, 22);
			this.statusStrip1.TabIndex = 4;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// statusText
			// 
			this.statusText.Name = "statusText";
			this.statusText.Size = new System.Drawing.Size(118, 17);
			this.statusText.Text = "toolStripStatusLabel1";
			// 
			// VirtualDesktop
			// 
			this.AllowDrop = true;
			this.Controls.Add(this.Canvas);
			this.Controls.Add(this.panel1);
			this.Name = "VirtualDesktop";
			this.Size = new System.Drawing.Size(744, 520);
			this.Load += new System.EventHandler(this.VirtualDesktop_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.VirtualDesktop_Paint);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.VirtualDesktop_KeyUp);
			this.Resize += new System.EventHandler(this.VirtualDesktop_Resize);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VirtualDesktop_KeyDown);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.Canvas.ResumeLayout(false);
			this.Canvas.PerformLayout();
			this.helpPanel.ResumeLayout(false);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);

		}


		/// <summary>
		/// Accepts only file drops; any other data leaves the drop effect unchanged.
		/// </summary>
		private void VirtualDesktop_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
			{
				e.Effect = DragDropEffects.All;
			}
		}

		/// <summary>
		/// Adds one note for each dropped file: a picture note for image extensions, a file note
		/// for anything else. All files use the same drop point, converted from screen to canvas
		/// coordinates, so several files land on top of each other.
		/// </summary>
		private void VirtualDesktop_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			string[] files = (string[]) e.Data.GetData(DataFormats.FileDrop);
            this.Cursor = Cursors.WaitCursor;
			foreach (string sFile in files)
			{
                Point location = this.Canvas.PointToClient(new Point(e.X, e.Y));
                int x = location.X;
                int y = location.Y;

                if (IsGraphicFile(sFile))
                {
                    this.AddShape(Appearance.shapetype.Picture, sFile, x, y);
                }
                else
                {
                    this.AddShape(Appearance.shapetype.File, sFile, x, y);
                }
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Creates a text note with the given caption and pastes the clipboard into its rich text
        /// box.
        /// </summary>
        public void AddRemoteNote(string sCaption)
        {
            NotePanel note= AddShape(Appearance.shapetype.Note, "");
            note.appearance.Caption = sCaption;
            VisualDeskLibrary.RichTextFull rtb = (VisualDeskLibrary.RichTextFull)Appearance.GetControlIfItExists(note.panel1 , RichTextControlName);
            if (rtb != null)
            {
                rtb.richText.Paste();
            }
        }
        

		/// <summary>
		/// Records the clicked link's GUID and whether Shift was held, then raises VDLinkClicked.
		/// The host's returned string is ignored and the recorded GUID is returned instead. A null
		/// sender keeps the previous GUID.
		/// </summary>
		private string note_LinkClicked(object sender)
		{
            if (sender != null)
            {
                //appearance or we might just be a label.
                if (sender is Appearance)
                {
                    linkGUID = (sender as Appearance).linkGUID;
                    RichTextFull r = (RichTextFull)Appearance.GetControlIfItExists((sender as Appearance).parent.panel1, RichTextControlName);
                    if (r != null)
                    {
                        bShiftClicked = r.bShiftKeyPressed;
                    }
                }
                else
                {
                    linkGUID = "error2";
                }
            }
			OnVDLinkClicked();
			return linkGUID;
		}

		/// <summary>
		/// Returns the handler's string, or an empty string when no handler is attached.
		/// </summary>
		public string OnVDLinkClicked()
		{
			if(this.VDLinkClicked != null)
			{
				return this.VDLinkClicked(this);
			}
			return "";
		}

		/// <summary>
		/// Looks at the file's own extension only, so "a.jpg.txt" is no image.
		/// </summary>
		public static bool IsGraphicFile(string sFile)
		{
			// The extension is lowered before comparing, so case does not matter: photo.PNG counts
			// as an image.
			string sExtension = System.IO.Path.GetExtension(sFile).ToLower();
			if (sExtension.IndexOf(".png") > -1 || sExtension.IndexOf(".jpg") > -1 || sExtension.IndexOf(".jpeg") > -1 || sExtension.IndexOf(".bmp") > -1 || sExtension.IndexOf(".gif") > -1)
			{
				return true;
			}
			return false;
		}

		

		#region Event handling


		private void VirtualDesktop_Resize(object sender, System.EventArgs e)
		{
			AdjustToolTipbox();
		}

		private void VirtualDesktop_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			AdjustToolTipbox();
		}

		/// <summary>
		/// Toolbar Add Note: a plain text note at the default position.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			AddShape(Appearance.shapetype.Note, "");
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			AddShape(Appearance.shapetype.Circle, "");

		}

		private void drawingPanel1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		
		}

		private void drawingPanel1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{

		}

		private void drawingPanel1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{

		}


		/// <summary>
		/// Toolbar Add Timeline.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
            AddShape(Appearance.shapetype.Timeline, "");

		}


		private void drawingPanel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{

		}

		/// <summary>
		/// Save As: saving to the chosen path also makes it the current file, so later Save clicks
		/// reuse it.
		/// </summary>
		private void button4_Click(object sender, System.EventArgs e)
		{
			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				SaveScrapbook(saveFileDialog1.FileName);
			}
		}

		/// <summary>
		/// Builds the same sorted array that SaveScrapbook writes, without writing anything. The
		/// array has one slot per canvas child, so slots for the help panel, the status strip and
		/// any other non-note child stay null. Any exception from the sort is shown in a message
		/// box, and the array is returned as it stands.
		/// </summary>
		public Appearance[] SaveSetupArray()
		{
			Appearance[] arrayObjects = new Appearance[this.Canvas.Controls.Count];

			//loop through members of the children of the canvas
			int i = -1;

			Appearance a;
			foreach(Control c in Canvas.Controls)
			{
				// Exact type comparison: a panel class not in this list is not saved.
				if(
					c.GetType() == typeof(NotePanelTimeline) ||
					c.GetType() == typeof(NotePanel) ||
					c.GetType() == typeof(NotePanelPicturePicker) ||
					c.GetType() == typeof(NotePanelListOfNotes) ||
					c.GetType() == typeof(NotePanelCircle) ||
					c.GetType() == typeof(NotePanelPanelProperties)||
					c.GetType() == typeof(NotePanelOptions)
					)
				{
					i++;
		
					a = (c as NotePanel).appearance;
					(c as NotePanel).SetPosition();

                    // Ignore-tagged panels have their current control size written to mSize before
                    // being stored.
                    if (c.Tag.ToString() == VirtualDesktop.IGNORE_ME_TAG)
                    {
                        a.mSize = c.Size;
                    }

					arrayObjects[i] = a;
				}
			
			}

			// Sorting by Order sets the sequence in which the loaders re-create the panels.
			CompareClass byOrder = new CompareClass(CompareField.Order);
            try
            {
                Array.Sort(arrayObjects, byOrder);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return arrayObjects;
		}


		/// <summary>
		/// Writes the desk to sFile as an XML-serialized Appearance array, built the same way as in
		/// SaveSetupArray. The title and the current file are set before writing. Afterwards
		/// NeedsSave is cleared, which raises PageNeedsSave. Errors opening or writing the file are
		/// not caught here.
		/// </summary>
		public void SaveScrapbook(string sFile)
		{
            this.Cursor = Cursors.WaitCursor;
			Log("Saving...");
			//here we go again
			SetFormTitle(sFile);

			//copyish
			Appearance[] arrayObjects = new Appearance[this.Canvas.Controls.Count];

			//loop through members of the children of the canvas
			int i = -1;

			Appearance a;
			foreach(Control c in this.Canvas.Controls)
			{
				if(
					c.GetType() == typeof(NotePanelTimeline) ||
					c.GetType() == typeof(NotePanel) ||
					c.GetType() == typeof(NotePanelPicturePicker) ||
					c.GetType() == typeof(NotePanelListOfNotes) ||
					c.GetType() == typeof(NotePanelCircle) ||
					c.GetType() == typeof(NotePanelPanelProperties)||
					c.GetType() == typeof(NotePanelOptions)
					)
				{
					i++;
		
					a = (c as NotePanel).appearance;
					(c as NotePanel).SetPosition();

                    if (c.Tag.ToString() == VirtualDesktop.IGNORE_ME_TAG)
                    {
                        a.mSize = c.Size;
                    }

					arrayObjects[i] = a;
				}
			
			}

            CompareClass byOrder = new CompareClass(CompareField.Order);
            try
            {
                Array.Sort(arrayObjects, byOrder);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

			// The runtime type is Appearance[], the same type LoadScrapbook deserializes, so saved
			// files load back.
			System.Xml.Serialization.XmlSerializer mySerializer = new System.Xml.Serialization.XmlSerializer( arrayObjects.GetType()  );
			System.IO.TextWriter myWriter = new System.IO.StreamWriter(sFile);
			mySerializer.Serialize(myWriter, arrayObjects );
			myWriter.Close();

			this.NeedsSave = false;
			Log("Saved");
            this.Cursor = Cursors.Default;


		}

		/// <summary>
		/// Except in keeper mode, writes the file name into the parent's caption, so the control
		/// must already have a parent. sFile always becomes the current file, so an empty value
		/// turns plain Save off.
		/// </summary>
		private void SetFormTitle(string sFile)
		{
			if(IsKeeper == false)
			{
				this.Parent.Text = AppTitle + " - " + sFile;
			}

			Global_File = sFile;
		}

		/// <summary>
		/// Fixed file name joined to FileLocation with a backslash; ImportFromFile builds the same
		/// name next to the imported file.
		/// </summary>
		public string LinkTableFile
		{
			get
			{
				return FileLocation + "\\" + "VisualDeskLinkTable" + ".xml";
			}
		}

		
		/// <summary>
		/// Same loading pass as LoadScrapbook, but from an array already in memory. It does not
		/// clear the canvas, so NewCanvas should run first or notes are added next to the existing
		/// ones. The fixed text passed to SetFormTitle becomes the current file name.
		/// </summary>
		public void LoadScrapbookFromArray(Appearance[] arrayObjects)
		{
 			this.Cursor = Cursors.WaitCursor;
			this.Canvas.Visible = false;

			SetFormTitle("This used?");

			// The progress form is sized to the array length and steps once per entry, null
			// entries included.
			RichBoxLinks.progressForm p = new RichBoxLinks.progressForm(arrayObjects.Length, "Loading File");
			p.StartPosition = FormStartPosition.CenterScreen;
			p.Show();

			foreach(Appearance a in arrayObjects)
			{
				p.progressBar.PerformStep();
				if(a != null)
				{
					if(a.Tag.ToString() == TAG_INDEX)
					{
						notes.appearance = LoadScrapbookSetAppearance(notes.appearance, a);
						notes.Size = notes.appearance.mySize;
					}
					else if(a.Tag.ToString() == TAG_OPTION)
					{
						global_options.appearance = LoadScrapbookSetAppearance(global_options.appearance, a);
						global_options.Size = a.mySize;
					}
					else if(a.Tag.ToString() == TAG_PROPERTY)
					{
						Global_TooltipPanel.appearance = LoadScrapbookSetAppearance(Global_TooltipPanel.appearance , a);
						Global_TooltipPanel.Size = a.mySize;
					}
					else
					{
						AddShape(Appearance.shapetype.Note, "",0,0, a);
					}
				}
			}
			p.Close();  
			this.Canvas.Visible = true;
			this.Cursor = Cursors.Default;
			BringSystemWindowsToFront();
		}

		/// <summary>
		/// Reads an XML Appearance array from sFile and adds it onto whatever is on the canvas;
		/// loadfile_Click and ImportFromFile call NewCanvas first. The canvas stays hidden during
		/// the rebuild. Entries tagged index, option or property overwrite the built-in panels'
		/// appearance and size. Every other non-null entry becomes a note through AddShape, which
		/// takes the real shape from the entry.
		/// </summary>
		private void LoadScrapbook(string sFile)
		{

			this.Cursor = Cursors.WaitCursor;
			//make the whole thing invisible
			this.Canvas.Visible = false;

			SetFormTitle(sFile);

			System.Xml.Serialization.XmlSerializer mySerializer = new System.Xml.Serialization.XmlSerializer( typeof(Appearance[]) );
			Appearance[]loadobjects;
			// A missing or unreadable file throws from the StreamReader here, before the try, so
			// the catch below does not handle it.
			using (System.IO.TextReader myReader = new System.IO.StreamReader(sFile))
			{
				try
				{
					loadobjects = (Appearance[])mySerializer.Deserialize(myReader);
				}
				catch (InvalidOperationException e)
				{
					// A file that is no desk is shown as an error and leaves the empty desk shown;
					// Save does not write that desk over the file.
					MessageBox.Show(e.ToString());
					Global_File = "";
					this.Canvas.Visible = true;
					this.Cursor = Cursors.Default;
					return;
				}
			}

			RichBoxLinks.progressForm p = new RichBoxLinks.progressForm(loadobjects.Length, "Loading File");
			p.StartPosition = FormStartPosition.CenterScreen;
			p.Show();

			foreach(Appearance a in loadobjects)
			{
				p.progressBar.PerformStep();
				if(a != null)
				{
					if(a.Tag.ToString() == TAG_INDEX)
					{
						notes.appearance = LoadScrapbookSetAppearance(notes.appearance, a);
						notes.Size = notes.appearance.mySize;
					}
					else if(a.Tag.ToString() == TAG_OPTION)
					{
						global_options.appearance = LoadScrapbookSetAppearance(global_options.appearance, a);
						global_options.Size = a.mySize;
					}
					else if(a.Tag.ToString() == TAG_PROPERTY)
					{
						Global_TooltipPanel.appearance = LoadScrapbookSetAppearance(Global_TooltipPanel.appearance , a);
						Global_TooltipPanel.Size = a.mySize;
					}
					else
					{
						AddShape(Appearance.shapetype.Note, "",0,0, a);
					}
				}
			}
			p.Close();        
			//showtime
			this.Canvas.Visible = true;
			this.Cursor = Cursors.Default;
			BringSystemWindowsToFront();
		}

		/// <summary>
		/// Puts the property, options and index panels above all notes, with the index ending on
		/// top. All three must exist, so NewCanvas has to have run first.
		/// </summary>
		public void BringSystemWindowsToFront()
		{
			this.Global_TooltipPanel.BringToFront();
			this.global_options.BringToFront();
			this.notes.BringToFront();
		}

		/// <summary>
		/// Asks before discarding unsaved changes, then clears the canvas and loads the chosen
		/// file. NeedsSave is cleared last because the AddShape calls during the load set it.
		/// </summary>
		private void loadfile_Click(object sender, System.EventArgs e)
		{
			bool bDoit = true;
			if(NeedsSave == true)
			{
				if(System.Windows.Forms.MessageBox.Show("You will lose all unsaved changes? Continue?", "Confirmation", MessageBoxButtons.YesNo) != DialogResult.Yes)
				{
					bDoit = false;
				}
			}
			if(bDoit == true && openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				NewCanvas();
				LoadScrapbook(openFileDialog1.FileName);
				BringSystemWindowsToFront();
				NeedsSave = false;
			}
		}

		/// <summary>
		/// Empty unless SetKeeper has run; VirtualDesktop_Load then uses it, with a backslash
		/// added, as FileLocation.
		/// </summary>
		private string KeeperPath = "";
		/// <summary>
		/// Switches to keeper mode: the file buttons and About are hidden, Add Link is shown, and
		/// the folder becomes FileLocation, which also retargets both dialogs. VirtualDesktop_Load
		/// sets FileLocation again from KeeperPath.
		/// </summary>
		public void SetKeeper(string sPath)
		{
			this.buttonSave.Visible = false;
			this.buttonSaveAs.Visible = false;
			this.buttonOpen.Visible = false;
			this.buttonNew.Visible = false;
			this.buttonAbout.Visible = false;
			this.IsKeeper = true;
			this.KeeperPath = sPath;
			this.FileLocation = sPath;
			this.toolAddLink.Visible = true;
		}

		/// <summary>
		/// Works like the Open button, but is callable by the host, and in keeper mode it also
		/// brings in the source folder's link table.
		/// </summary>
		public void ImportFromFile()
		{
			bool bDoit = true;
			if(NeedsSave == true)
			{
				if(System.Windows.Forms.MessageBox.Show("You will lose all unsaved changes? Continue?", "Confirmation", MessageBoxButtons.YesNo) != DialogResult.Yes)
				{
					bDoit = false;
				}
			}
			if(bDoit == true && openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				if(this.IsKeeper == true)
				{
					// In keeper mode, the link table next to the imported file is copied into the
					// keeper folder, over the one there, and becomes the desk's link table.
					System.IO.FileInfo sourceLinkTableFile = new System.IO.FileInfo( openFileDialog1.FileName );	
					string directory = sourceLinkTableFile.DirectoryName;
					string fileslink = directory + "\\" + "VisualDeskLinkTable" + ".xml";

					sourceLinkTableFile = new System.IO.FileInfo( fileslink );

					string keeperfileslink = this.KeeperPath + "\\" + "VisualDeskLinkTable" + ".xml";

					// With no link table beside the source file, the current Links stay in use.
					if(System.IO.File.Exists(fileslink))
					{
						sourceLinkTableFile.CopyTo(keeperfileslink, true);
						Links = new LinkSystem.LinkTable(keeperfileslink);
					}
					
				}
				NewCanvas();
				LoadScrapbook(openFileDialog1.FileName);
				BringSystemWindowsToFront();
				NeedsSave = false;
			}
		}


		private void propertyAppearance_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			BringSystemWindowsToFront();
		}

		private void bPaste_Click(object sender, System.EventArgs e)
		{
		}


		/// <summary>
		/// Canvas bottom minus the status strip height and 30 more pixels, used to place the
		/// built-in panels. A canvas bottom of 520 with a 22 pixel strip gives 520 - 52 = 468.
		/// </summary>
		public int CanvasBottom
		{
			get
			{
				int bottom = Canvas.Bottom;
				if(statusStrip1 != null)
				{
					bottom -= statusStrip1.Height + 30;
				}
				return bottom;
			}
		}
		/// <summary>
		/// Clears the desk. The title and current file are reset, the index list is emptied, and
		/// every canvas child whose tag is neither null nor the ignore tag is removed and disposed.
		/// The loop runs backwards so a removal does not shift children not yet visited. Children
		/// with a null tag, such as the help panel and the status strip, stay. The three built-in
		/// panels are created only on the first call; later calls keep them and only clear the
		/// grid's selection.
		/// </summary>
		public void NewCanvas()
		{
			SetFormTitle("");
			this.Log("");

			if(notes != null)
			{
				notes.listBox1.DataSource = null;
				notes.listBox1.Items.Clear();
				notes.listitems = null;
			}

			for(int i = Canvas.Controls.Count-1; i >= 0; i--)
			{
				if(Canvas.Controls[i].Tag != null)
				{
					if(Canvas.Controls[i].Tag.ToString() != VirtualDesktop.IGNORE_ME_TAG)
					{
						Control removed = Canvas.Controls[i];
						Canvas.Controls.Remove(removed);
						removed.Dispose();
					}
				}
			}

			if(Global_TooltipPanel == null)
			{
				// The property panel is visible from the start, while options and index begin
				// hidden with view state Pinned; none of the three show a pin box.
				this.Global_TooltipPanel = new NotePanelPanelProperties();
				this.SetupMouseHandles(Global_TooltipPanel);
				Global_TooltipPanel.Parent = this.Canvas;
				Global_TooltipPanel.Left = 1;
				Global_TooltipPanel.Top = CanvasBottom - Global_TooltipPanel.Height;
				Global_TooltipPanel.BringToFront();
				Global_TooltipPanel.Visible = true;
				Global_TooltipPanel.Tag = VirtualDesktop.IGNORE_ME_TAG;
				Global_TooltipPanel.appearance.Tag = VirtualDesktop.TAG_PROPERTY;
				Global_TooltipPanel.pinBox.Visible = false;

				Global_TooltipPanel.appearance.AppearanceType = Appearance.appearanceType.Classic;
				Global_TooltipPanel.appearance.Caption = this.Global_TooltipPanel.captionLabel.Text;
				Global_TooltipPanel.appearance.ViewState = Appearance.viewstate.Normal;

				Global_TooltipPanel.appearance.mySize = new Size(325,250);
				// Reads this.Parent, so the first call needs the control to have a parent already.
				Global_TooltipPanel.appearance.Position = new Point(Global_TooltipPanel.Left, this.Parent.Bottom - 325);

			//options!!!

				this.global_options = new NotePanelOptions();
				this.SetupMouseHandles(this.global_options);
				this.global_options.Parent = this.Canvas;
				this.global_options.Left = 120;
				this.global_options.Top = CanvasBottom - this.global_options.Height;
				this.global_options.BringToFront();
				this.global_options.Visible = false;
				this.global_options.Tag = VirtualDesktop.IGNORE_ME_TAG;
				this.global_options.pinBox.Visible = false;
				this.global_options.appearance.Tag = VirtualDesktop.TAG_OPTION;
				this.global_options.appearance.AppearanceType = Appearance.appearanceType.Classic;
				this.global_options.appearance.Caption = this.global_options.captionLabel.Text;


				this.global_options.appearance.ViewState = Appearance.viewstate.Pinned;
				this.global_options.appearance.Position = new Point(this.global_options.Left, this.global_options.Top);
				this.global_options.appearance.mySize = this.global_options.Size;

			//notes

				this.notes = new NotePanelListOfNotes();
				this.SetupMouseHandles(notes);
				this.notes.Parent = this.Canvas;
				this.notes.Left = 1;
				this.notes.Top = CanvasBottom - this.notes.Height;
				this.notes.BringToFront();
				this.notes.Visible = false;
				this.notes.Tag = VirtualDesktop.IGNORE_ME_TAG;
				this.notes.listBox1.DoubleClick += new EventHandler(this.IndexListDoubleClick);
				this.notes.appearance.AppearanceType = Appearance.appearanceType.Classic;
				this.notes.pinBox.Visible = false;
				this.notes.appearance.Tag = VirtualDesktop.TAG_INDEX;
				this.notes.appearance.Caption = this.notes.captionLabel.Text;
				this.notes.appearance.ViewState = Appearance.viewstate.Pinned;
				this.notes.appearance.Position = new Point(this.notes.Left, this.notes.Top);
				this.notes.appearance.mySize = this.notes.Size;


				this.Canvas.Visible = false;
				this.Canvas.Visible = true;
			}
			this.Global_TooltipPanel.grid.SelectedObject = null;
			// Ends with NeedsSave false, which also raises PageNeedsSave.
			this.NeedsSave = false;
		}

		/// <summary>
		/// Opens the note selected in the index list. The caller passed on is the panel two parents
		/// above the list box, and X and Y of 0 leave the note where it is.
		/// </summary>
		public void IndexListDoubleClick(object oSender, EventArgs args)
		{
			ListBox list = (ListBox) oSender;
			if(list.SelectedItem != null)
			{
				NotePanelListOfNotes.Listitem item = (NotePanelListOfNotes.Listitem)list.SelectedItem;
				if(item != null)
				{
					string sGUID = item.sGUID;
					this.OpenNoteWindow(sGUID, (NotePanel)list.Parent.Parent, 0,0);
				}
			}
		}

		/// <summary>
		/// Finds the first index entry with the GUID, removes it and adds it back with the new
		/// caption and its old type. The list's data source is detached first. An unknown GUID, or
		/// a missing index panel, changes nothing.
		/// </summary>
		public void UpdateListIndex(string sGUID, string sNewCaption)
		{
			if(this.notes != null)
			{
				

				NotePanelListOfNotes.Listitem item = null;  
				for(int i = 0; i < notes.listBox1.Items.Count; i++)
				{
					item = (NotePanelListOfNotes.Listitem)notes.listBox1.Items[i];

					if(item != null)
					{
						if(item.sGUID == sGUID)
						{
							//remove that item
							notes.listBox1.DataSource = null;
							notes.Remove(sGUID);
							//change text

							notes.AddNoteToList(sNewCaption, sGUID, item.sType);
							item = null;
							return;
						}
					}
					item = null;
				}
			}

		}

		/// <summary>
		/// New desk: with unsaved changes, the confirmation has to be answered Yes; otherwise the
		/// desk is cleared at once.
		/// </summary>
		private void button5_Click(object sender, System.EventArgs e)
		{
			
			if(this.NeedsSave == true)
			{
				if(System.Windows.Forms.MessageBox.Show(VisualDeskLibrary.Properties.Resources.SaveConfirmation, VisualDeskLibrary.Properties.Resources.Confirmation, MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					NewCanvas();
				}
			}
			else
			{
				NewCanvas();
			}
		}

		/// <summary>
		/// Any edit in a note's text box sets NeedsSave and shows that note's Appearance in the
		/// grid.
		/// </summary>
		private void text_TextChanged(object sender, System.EventArgs e)
		{
			this.NeedsSave = true;

			NotePanel n = (NotePanel)(sender as RichTextBox).Parent.Parent.Parent;
			if(n != null)
			{
				this.SetTooltip(n.appearance);
			}

		}

		/// <summary>
		/// The order matters: FileLocation must be set before the link table path is built from it,
		/// and NewCanvas must create the options panel before IsFish reads it when AllowFullUse is
		/// false. SetFormTitle needs the parent that exists by load time.
		/// </summary>
		private void VirtualDesktop_Load(object sender, System.EventArgs e)
		{

			this.SetFormTitle("");
			this.Parent.BackColor = this.Canvas.BackColor;
			if(KeeperPath == "")
			{
				FileLocation = System.Windows.Forms.Application.StartupPath;
			}
			else
			{
				FileLocation = KeeperPath + "\\";
			}

			//classes will take link table from open file, or here, and load up links
			
			Links = new LinkSystem.LinkTable(LinkTableFile);
			
			this.ShowStatusBar = true;  
			NewCanvas();
			this.statusText.Text = "";
			if(this.IsFish == false)
			{
				this.buttonNew.Enabled = this.buttonSave.Enabled = this.addLabel.Enabled = false;
			}
		}

		/// <summary>
		/// Saves to the current file; when there is none, the user is asked to choose a save name
		/// first.
		/// </summary>
		public void bSave_Click(object sender, System.EventArgs e)
		{
			if(Global_File != "")
			{
				SaveScrapbook(Global_File);
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Please select a save name first.");
			}
		}

		private void button5_Click_1(object sender, System.EventArgs e)
		{
            AddShape(Appearance.shapetype.ThumbnailBar, "");
		}

		/// <summary>
		/// Returns the first canvas child of one of four panel classes whose Appearance GUID
		/// matches, or null. The index, options and property panels never match.
		/// </summary>
		public NotePanel GetPanelByGUID(string sGUID)
		{
			foreach(Control c in this.Canvas.Controls)
			{
				if(
					c.GetType() == typeof(NotePanel) ||
					c.GetType() == typeof(NotePanelPicturePicker)||
					c.GetType() == typeof(NotePanelCircle) ||
					c.GetType() == typeof(NotePanelTimeline))
				{
					if(((NotePanel)c).appearance.GUID == sGUID)
					{
						return (NotePanel)c;
					}
				}
			}

			return null;
		}

		public void OpenNoteWindow(string sGUID, NotePanel caller, int X, int Y)
		{
			OpenNoteWindow(sGUID,caller, X,Y, true);
		}

		/// <summary>
		/// Brings the note with sGUID into view. A non-zero X or Y moves it, a Pinned note becomes
		/// Temporary, a non-background note comes to the front, and it flashes and fills the grid.
		/// When called from a timeline with bClosepanelOverride set, that timeline's previous note
		/// is pinned again if it was only Temporary. An unknown GUID is shown in a message box.
		/// </summary>
		public void OpenNoteWindow(string sGUID, NotePanel caller, int X, int Y, bool bClosepanelOverride)
		{
			//find the control with the correct GUID:

			NotePanel found = null;
			found = this.GetPanelByGUID(sGUID);
			
			if(found != null)
			{
				{
					// Zero means keep the current coordinate, so this call cannot move a note to
					// exactly 0.
					if(Y != 0)
					{
						found.Top = Y;
					}
					if(X != 0)
					{
						found.Left = X;
					}

					if(found.appearance.ViewState== Appearance.viewstate.Pinned)
					{
						found.appearance.ViewState = Appearance.viewstate.Temporary; //yes
					}

					if(!found.appearance.IsBackground)
					{
						found.BringToFront();                  
					}
					
					found.GuiFlash();

					this.SetTooltip(found.appearance);

                    if (caller.GetType() == typeof(NotePanelTimeline))
                    {
                        if (bClosepanelOverride)
                        {
                            //used in siege method rule:only close controls opened from that parent
                            NotePanelTimeline t = (NotePanelTimeline)caller;
                            if (t != null)
                            {
                                if (t.lastOpenNote != null)
                                {
                                    if (t.lastOpenNote != found)
                                    {
                                        if (t.lastOpenNote.appearance.ViewState == Appearance.viewstate.Temporary)
                                        {
                                            t.lastOpenNote.appearance.ViewState = Appearance.viewstate.Pinned;
                                        }
                                    }
                                }
                                t.lastOpenNote = found;
                            }
                        }
                    }
                    

				}


			}
			else
			{
				System.Windows.Forms.MessageBox.Show(sGUID);
			}
		}



		
		/// <summary>
		/// Adds a label at (0, 0) with placeholder caption text, then switches it to icon mode and
		/// Modern style. Its normal size gets a width equal to its previous height and a height of
		/// 150.
		/// </summary>
		private void bLabel_Click(object sender, System.EventArgs e)
		{
			NotePanel label = AddShape(Appearance.shapetype.Label, "", 0,0, null, "<Go to Note Details and edit the caption field to change this>");
			label.appearance.shapeMode = Appearance.mode.Icon;
			label.appearance.mySize = new Size(label.appearance.mySize.Height,150);
			label.appearance.AppearanceType = Appearance.appearanceType.Modern;

		}

		/// <summary>
		/// The view state decides visibility: Normal shows the index panel and Pinned hides it. The
		/// next two toggles work the same way for options and properties.
		/// </summary>
		private void bToggleIndex_Click(object sender, System.EventArgs e)
		{
			if(notes.Visible == false)
			{
				this.notes.appearance.ViewState = Appearance.viewstate.Normal;//show
			}
			else
			{
				this.notes.appearance.ViewState = Appearance.viewstate.Pinned; //hide	
			}
		}

		private void bOptions_Click(object sender, System.EventArgs e)
		{
			if(this.global_options.Visible == false)
			{
				this.global_options.appearance.ViewState = Appearance.viewstate.Normal;//show
			}
			else
			{
				this.global_options.appearance.ViewState = Appearance.viewstate.Pinned; //hide	
			}
		}

		private void bProperties_Click(object sender, System.EventArgs e)
		{
			if(this.Global_TooltipPanel.Visible == false)
			{
				this.Global_TooltipPanel.appearance.ViewState = Appearance.viewstate.Normal;//show
			}
			else
			{
				this.Global_TooltipPanel.appearance.ViewState = Appearance.viewstate.Pinned; //hide	
			}
		}

		private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}

		/// <summary>
		/// About box; it takes its icon from the parent, which must therefore be a Form.
		/// </summary>
		private void button6_Click(object sender, System.EventArgs e)
		{
            this.Cursor = Cursors.WaitCursor;
			VisualDeskLibrary.fFancyAboutBox frm = new VisualDeskLibrary.fFancyAboutBox();

			frm.SetupBox("VisualDesk",
				String.Format("Version {0} Copyright 2007-2008 Sample Author", System.Windows.Forms.Application.ProductVersion),
				"www.author.example",
				System.Drawing.Color.LightYellow,  //background
				System.Drawing.Color.LightYellow,  //Border 
				System.Drawing.Color.LightYellow,  //labelback
				System.Drawing.Color.Black,  //labeltext
				System.Drawing.Color.Black,  // contenttext
				System.Drawing.Color.Black, //contenttexth
				System.Drawing.Color.Navy);  //contentbackhover

            frm.Icon = ((Form)this.Parent).Icon;
            this.Cursor = Cursors.Default;
            frm.ShowDialog();
		}

		private void pasteMenu_Popup(object sender, System.EventArgs e)
		{ 
			if(sender is NotePanelTimeline)
			{
				System.Windows.Forms.MessageBox.Show("oops");
			}
		}

		/// <summary>
		/// Pastes the Copy appearance at the pointer. Values go into a new Appearance, so the
		/// pasted note does not share the source object, and Position is set in canvas coordinates.
		/// The screen x and y passed on have no effect, because AddShape skips placement when it
		/// gets an appearance.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			//copy;
			if(this.Copy != null)
			{
				Appearance a = new Appearance();

				a = LoadScrapbookSetAppearance(a, this.Copy);
				Point canvasPoint = Canvas.PointToClient(Control.MousePosition);
				
				a.Position = new Point(canvasPoint.X, canvasPoint.Y);

				AddShape(Appearance.shapetype.Note,"", Control.MousePosition.X, Control.MousePosition.Y, a);
			}
		}

		private void toolStrip1_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{

		}

		/// <summary>
		/// Toggles the help panel and reloads the embedded RTF each time the panel is opened. A
		/// missing resource shows a message and leaves the panel hidden.
		/// </summary>
		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			if(this.helpPanel.Visible == false)
			{
                System.Reflection.Assembly currentAssem;
                
                currentAssem = System.Reflection.Assembly.GetExecutingAssembly();
                System.IO.Stream s = currentAssem.GetManifestResourceStream("VisualDeskLibrary.Resources.visualdesk.rtf");
                if (s == null)
                {
                    MessageBox.Show("Help file not found");
                    return;
                }
                this.richHelp.LoadFile(s, RichTextBoxStreamType.RichText);

				this.helpPanel.Visible = true;
				this.helpPanel.BringToFront();


			}
			else
			{
				this.helpPanel.Visible = false;
			}
		}

		/// <summary>
		/// Returns ActiveRichText only while focus is inside this control, otherwise null.
		/// </summary>
		public RichTextBox getRichText()
		{
			if(this.ContainsFocus == true)
			{
				if(ActiveRichText != null)
				{
					return ActiveRichText;
				}
			}
			return null;
		}

		/// <summary>
		/// Shows or hides the toolbar strip.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			if(this.panel1.Visible == false)
			{
				this.panel1.Visible = true;
			}
			else
			{
				this.panel1.Visible = false;
			}
		}

		private void VirtualDesktop_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{

		}

		private void VirtualDesktop_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{

		}

		/// <summary>
		/// Lets the host pick a link target and return its file name and GUID.
		/// </summary>
		public delegate twostring CustomEventHandler2(object sender);
		public virtual event CustomEventHandler2 AddLink;

		/// <summary>
		/// An empty sFilename means nothing was picked.
		/// </summary>
		public struct twostring
		{
			public string sFilename;
			public string sGUID;
		}

		/// <summary>
		/// With no handler attached, returns an empty file name, which toolAddLink_Click treats as
		/// nothing picked.
		/// </summary>
		public twostring OnAddLink()
		{
			if(this.AddLink != null)
			{
				return this.AddLink(this);
			}
			
			twostring r = new twostring();
			r.sFilename = "";
			return r;
		}

		/// <summary>
		/// Creates a link note for the returned file name; AddShape turns the Link shape into a
		/// note with IsLink set.
		/// </summary>
		private void toolAddLink_Click(object sender, System.EventArgs e)
		{
			twostring s =  this.OnAddLink();
			if(s.sFilename != "")
			{
				NotePanel n = AddShape(Appearance.shapetype.Link, s.sFilename);
				n.appearance.RefreshKeeperLinks();
			}

		}

		private void toolStripButton1_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Hands the clicked link text to the system shell to open.
		/// </summary>
		private void richHelp_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start(e.LinkText);
		}

		#endregion

	}
}
