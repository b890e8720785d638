/*
 * Stores the saved settings of one note panel (parent) as XML-serializable properties: position,
 * size, captions, colours, linked files and timeline settings. When parent is attached, most
 * setters also push the new value onto the panel's controls and set parent.NotePanelNeedsSave.
 * When parent is null, as it is after XmlSerializer builds the object because parent is XmlIgnore,
 * setters only store the value. Each colour is kept twice: a Color property marked XmlIgnore, and
 * an int twin holding ToArgb whose setter routes back through the Color setter. File paths are
 * turned into keys in the desktop's link table, reached through parent.Parent.Parent. Preset
 * colour schemes chosen in AppearanceType are applied by appearanceTypeSet or
 * appearanceTypeGeneric.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.ComponentModel;
using VisualDeskLibrary;


namespace DrawingTest
{
    /// <summary>
    /// The element is named "Appearance" with no namespace. The saved form is every public
    /// read/write property and public field not marked XmlIgnore, so the public drag and size
    /// fields below are written out too.
    /// </summary>
    [XmlRoot( "Appearance",
    Namespace = "",
    IsNullable = false ) ]
    public class Appearance
    {
        #region private vars
        /// <summary>
        /// The panel this object styles. XmlIgnore keeps it out of the XML, so a freshly loaded
        /// object has no panel until one is assigned. The property setters check it before touching
        /// any control.
        /// </summary>
        [XmlIgnore]
        public NotePanel parent;
        /// <summary>
        /// Public, so XmlSerializer saves and restores this value along with the properties.
        /// </summary>
        public bool mResizing = false;
        public bool mDragging = false;
        public Point mMousePos = new Point();
        public Point mPanelPos = new Point();
        /// <summary>
        /// Local half of the resize permission; the AbleToResize getter also consults
        /// parent.bAbleToResize.
        /// </summary>
        bool mAbleToResize = true;
        /// <summary>
        /// Defaults to Classic, the first appearanceType member. Holding a value here does not by
        /// itself style the panel; only the AppearanceType setter does that, and only while parent
        /// is set.
        /// </summary>
        appearanceType mAppearance;
        /// <summary>
        /// Defaults to None; the Locked setter stores the state and flags the panel for saving.
        /// </summary>
        lockstate locked = lockstate.None;
        /// <summary>
        /// Captured from parent.Size when shapeMode switches to Icon. Switching back to Normal
        /// restores from mSize, not from this field.
        /// </summary>
        public Size mOldSize;
        Point mPosition;
        /// <summary>
        /// Plain storage behind Dates, Icons and Captions; nothing in this class reads these
        /// arrays.
        /// </summary>
        string[] sDates;
        int[] sIcons;
        string[] sCaptions;
        /// <summary>
        /// Holds link-table keys rather than paths. The Files getter rebuilds it from parent.Files,
        /// and the setter turns it back into file names for the panel.
        /// </summary>
        string[] sFiles;
        bool bIsLink;
        bool bHideCaption = false;
        /// <summary>
        /// ARGB twin of mFlashColor that is written to XML. FlashColor and FlashColorInt keep the
        /// two in step.
        /// </summary>
        protected int _FlashColorInt;
        Color mFlashColor;
        bool mFlash;
        /// <summary>
        /// Path of the image shown in Icon mode; starts as null and is reset to "" when set outside
        /// Icon mode.
        /// </summary>
        string icon = null;
        Color mCaptionbackgroundcolor;
        protected int _BackgroundCaptioncolorInt;
        Color mPanelbackgroundcolor;
        protected int _BackgroundcolorInt;
        /// <summary>
        /// Gradient for timeline panels, stored as a pair of colours plus a mode. As a value type
        /// it is copied on assignment, so changing a copy read from TimelineGradient has no effect
        /// until it is assigned back.
        /// </summary>
        public struct structGradient
        {
            /// <summary>
            /// The int fields are what XmlSerializer sees through Color1Int and Color2Int; the
            /// Color fields are rebuilt from them on load.
            /// </summary>
            int _Color1Int;
            int _Color2Int;
            Color mColor1;
            Color mColor2;
            LinearGradientMode mGradientMode;
            /// <summary>
            /// The setter stores the int, then goes through Color1, which writes _Color1Int again
            /// from ToArgb. FromArgb followed by ToArgb returns the same int, so the round trip
            /// leaves the value unchanged.
            /// </summary>
            public int Color1Int
            {
                get
                {
                    return _Color1Int;
                }
                set
                {
                    _Color1Int = value;
                    Color1 = Color.FromArgb( value );
                }
            }
            /// <summary>
            /// XmlIgnore because Color does not serialize usefully; Color1Int carries the saved
            /// value.
            /// </summary>
            [XmlIgnore]
            public Color Color1
            {
                get
                {
                    return mColor1;
                }
                set
                {
                    mColor1 = value;
                    _Color1Int = value.ToArgb();
                }
            }
            public int Color2Int
            {
                get
                {
                    return _Color2Int;
                }
                set
                {
                    _Color2Int = value;
                    Color2 = Color.FromArgb( value );
                }
            }
            [XmlIgnore]
            public Color Color2
            {
                get
                {
                    return mColor2;
                }
                set
                {
                    mColor2 = value;
                    _Color2Int = value.ToArgb();
                }
            }
            /// <summary>
            /// No int twin is needed because an enum serializes directly.
            /// </summary>
            public LinearGradientMode GradientMode
            {
                get
                {
                    return mGradientMode;
                }
                set
                {
                    mGradientMode = value;
                }
            }
        }
        /// <summary>
        /// Written only while shapeType is Timeline, by appearanceTypeSet or appearanceTypeGeneric.
        /// Until then it is the default struct, with zero ints and empty colours.
        /// </summary>
        structGradient timelineGradient;
        /// <summary>
        /// Set through IsBackground, which also docks the panel to fill its parent.
        /// </summary>
        bool mIsBackground = false;
        string mText;
        int mTabIndex = 0;
        int mPositionInTextBox = 0;
        /// <summary>
        /// Normal or Icon. The shapeMode setter rearranges the panel only when this value actually
        /// changes.
        /// </summary>
        mode mshapeMode = mode.Normal;
        shapetype shapeType = shapetype.Note;
        /// <summary>
        /// Set by RefreshKeeperLinks from the imported page's GUID.
        /// </summary>
        string mLinkGUID;
        string mTimelineGUID;
        bool mHideZoomOutPanel = false;
        /// <summary>
        /// Kept at zero or above by the Order setter.
        /// </summary>
        int nOrder = 0;
        /// <summary>
        /// Folder that the CalendarType setter looks in for plot.xml and greg.xml. It is separate
        /// from virtualDesktop.FileLocation, which the ShipIcons image path uses.
        /// </summary>
        public string FileLocation = null;
        /// <summary>
        /// Defaults to Gregorian, the first calendertype member.
        /// </summary>
        calendertype mCalendarType;
        /// <summary>
        /// Defaults to DateTime.MinValue until timelineStartDate is set.
        /// </summary>
        DateTime timelineStart;
        /// <summary>
        /// Normal by default; the ViewState setter shows, hides or raises the panel.
        /// </summary>
        viewstate viewState = viewstate.Normal;
        #endregion

        #region SERIALIZABLE PROPERTIES
        /// <summary>
        /// Passing false to Browsable hides a property from the property grid. Members tagged with
        /// this constant stay serializable but are not user-editable there.
        /// </summary>
        const bool IsIgnoreBrowsable = false;
        private const string Ignore = "zIgnore";
        private const string User = "Details";
        private const string Timeline = "Timeline";
        private const string Pictures = "Pictures";
        private const string Appearances = "Appearance";
        /// <summary>
        /// Name given to each picture box the File setter adds to panel1.
        /// </summary>
        public const string PICTUREBOX_NAME = "pics";


        /// <summary>
        /// When true, Text reads as "", the Text setter makes the rich text read-only, and
        /// RefreshKeeperLinks reloads the note from File.
        /// </summary>
        [CategoryAttribute( Ignore )]
        [Browsable( IsIgnoreBrowsable )]
        public bool IsLink
        {
            get
            {
                return bIsLink;
            }
            set
            {
                bIsLink = value;
            }
        }
        /// <summary>
        /// The panel-level flag can veto resizing. When parent.bAbleToResize is false the getter
        /// answers false whatever mAbleToResize holds, and the setter only changes the local flag.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public bool AbleToResize
        {
            get
            {
                if (parent != null && !parent.bAbleToResize)
                {
                    return false;
                }
                return mAbleToResize;
            }
            set
            {
                mAbleToResize = value;
            }
        }

        /// <summary>
        /// Either a file path or a link-table key written as a number. The File getter tries it as
        /// a path first; "" and "-1" mean no link.
        /// </summary>
        string mFile = "";
      
        /// <summary>
        /// Public and also exposed through mySize. The mySize setter only accepts sizes above 10 in
        /// both dimensions.
        /// </summary>
        public Size mSize = new Size( 100, 50);

        /// <summary>
        /// Size applied to the panel in Icon mode; shapeMode reapplies it through myIconSize.
        /// </summary>
        Size mIconSize = new Size( 50, 50 );
        string mVersion = "0.5";

        /// <summary>
        /// Key of this note's private link-table record. -1 means none has been created yet, and
        /// the File setter switches between its add branch and its replace branch on this value.
        /// </summary>
        public int FileLinkID = -1;


        /// <summary>
        /// Plain storage for the mouse point; the panel is not touched here.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public Point MousePos
        {
            get
            {
                return mMousePos;
            }
            set
            {
                mMousePos = value;
            }
        }

        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public Point PanelPos
        {
            get
            {
                return mPanelPos;
            }
            set
            {
                mPanelPos = value;
            }
        }


        /// <summary>
        /// Moves the panel as well as storing the point. It flags the panel for saving even when
        /// the new point equals the old one.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public Point Position
        {
            get
            {
                return mPosition;
            }
            set
            {
                mPosition = value;

                //should not need to tell parent, parent queries me 
                //in NotePanelNeedsSave
                //we want honest changes not constant touching
                if (parent != null)
                {
                    // Left and Top are set one at a time, so the panel may move twice for one
                    // change.
                    parent.NotePanelNeedsSave = true;
                    parent.Left = mPosition.X;
                    parent.Top = mPosition.Y;
                }
            }
        }
      
        /// <summary>
        /// Sizes of 10 or less in either dimension are rejected. The panel is still resized from
        /// whatever mSize holds, so setting 5x300 on a 100x50 note leaves both mSize and the panel
        /// at 100x50.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public Size mySize
        {
            get
            {

                return mSize;
            }
            set
            {
                if (value.Height > 10 && value.Width > 10)
                {
                    mSize = value;
                }

                //should not need to tell parent, parent queries me 
                //in NotePanelNeedsSave
                //we want honest changes not constant touching
                if (parent != null)
                {
                    // Save is flagged before sizing, and also when the requested size was
                    // rejected.
                    parent.NotePanelNeedsSave = true;

                    // Resizing is governed by AbleToResize, including the parent's veto. Without
                    // permission the panel snaps to its base size and mSize stays unchanged for
                    // later.
                    if (AbleToResize)
                    {
                        if ( mSize.Width > 10)
                        {
                            parent.Width = mSize.Width;
                        }
                        if (mSize.Height > 10)
                        {
                            parent.Height = mSize.Height;
                        }
                    }
                    else
                    {
                        // nBaseWidth and nBaseHeight belong to the panel; this branch ignores
                        // mSize entirely.
                        parent.Width = parent.nBaseWidth;
                        parent.Height = parent.nBaseHeight;
                    }

                }
            }
        }
        /// <summary>
        /// Plain arrays with no effect on the panel.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public string[] Dates
        {
            get
            {
                return sDates;
            }
            set
            {
                sDates = value;
            }
        }
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public int[] Icons
        {
            get
            {
                return sIcons;
            }
            set
            {
                sIcons = value;
            }
        }
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public string[] Captions
        {
            get
            {
                return sCaptions;
            }
            set
            {
                sCaptions = value;
            }
        }
        /// <summary>
        /// Reading this property changes the link table while parent is set and the note is not a
        /// Timeline. It deletes the records named by the current keys, adds one executable-type
        /// record for each non-empty name in parent.Files, saves the table and replaces sFiles with
        /// the new keys.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public string[] Files
        {
            get
            {
                // Timelines and unattached objects return sFiles as stored, with no table changes.
                if (parent != null && ShapeType != shapetype.Timeline)
                {
                    // Old records go first, so each read leaves exactly one record per non-empty
                    // file rather than piling up copies.
                    if (sFiles != null)
                    {
                        foreach (string sFile in sFiles)
                        {
                            if (sFile != null && sFile != "")
                            {
                                virtualDesktop.Links.DeleteLinkTableRecord(sFile);
                            }
                        }
                    }
                    // If parent.Files is null, the old records are still deleted but sFiles keeps
                    // the keys just deleted.
                    if (parent.Files != null)
                    {
                        // Slots start as "" so the positions of empty names survive. For example,
                        // parent.Files {"a.exe", "", "b.exe"} becomes {keyA, "", keyB}.
                        string[] newFileStrings = new string[parent.Files.Length];
                        for (int x=0; x < newFileStrings.Length; x++)
                        {
                            newFileStrings[x] = "";
                        }
                        int i = -1;
                        foreach (string s in parent.Files)
                        {
                            i++;
                            if (s != "" && s != null)
                            {
                                LinkSystem.LinkTableRecord record = new LinkSystem.LinkTableRecord();
                                record.sFileName = s;
                                record.linkType = LinkSystem.LinkType.executeable;
                                // AddLinkTableRecord supplies the key, which is stored both on the
                                // record and in the result array.
                                record.sKey = virtualDesktop.Links.AddLinkTableRecord(record);
                                newFileStrings[i] = record.sKey;
                            }
                        }
                        // Saves once after all records are added, not once per file.
                        virtualDesktop.Links.Save();
                        // The new keys replace the old ones only after the table is saved.
                        sFiles = newFileStrings;
                    }
                }
                return sFiles;
            }
            // Takes keys, as read back from XML, and hands the panel the matching file names. The
            // keys themselves stay in sFiles.
            set
            {
                // Stored before the parent check, so a load with no panel keeps the keys for
                // later.
                sFiles = value;

                //should not need to tell parent, parent queries me 
                //in NotePanelNeedsSave
                //we want honest changes not constant touching
                if (parent != null)
                {
                    parent.NotePanelNeedsSave = true;

                    // Timelines keep the keys without passing anything to the panel.
                    if (ShapeType != shapetype.Timeline)
                    {
                        if (value != null)
                        {
                            string[] newFileStrings = new string[value.Length];
                            if (value != null)
                            {
                                int i = -1;

                                // Walks the keys in order, so each name stays at the same index as
                                // its key.
                                foreach (string s in value)
                                {
                                    i++;
                                    // If the lookup throws, or returns null so that reading
                                    // sFileName throws, the raw string is passed through. An entry
                                    // can therefore be a plain path rather than a key.
                                    try
                                    {
                                        newFileStrings[i] = virtualDesktop.Links.GetLinkTableRecord( s).sFileName;
                                    }
                                    catch (Exception)
                                    {
                                        newFileStrings[i] = s ;
                                    }
                                }
                            }
                            // The panel gets the resolved names; the Files getter later turns them
                            // back into keys.
                            parent.Files = newFileStrings;
                        }
                        else
                        {
                            // A null array clears the panel's list as well.
                            parent.Files = null;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Only toggles the header panel's visibility; the stored flag is applied again whenever
        /// the setter runs.
        /// </summary>
        [DisplayName("Hide Caption")]
        [CategoryAttribute( Appearances )]
        [DescriptionAttribute( "If true the caption will not be available. Only do this for picture notes. All other note types cannot be dragged without a caption bar." )]
        public bool HideCaption
        {
            get
            {
                return bHideCaption;
            }
            set
            {
                bHideCaption = value;
                if (parent != null)
                {
                    parent.panelHeader.Visible = !value;
                }
            }
        }


        /// <summary>
        /// Hidden twin that carries the flash colour through XML. Its setter routes through
        /// FlashColor, which writes this int again from ToArgb.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public int FlashColorInt
        {
            get
            {
                return _FlashColorInt;
            }
            set
            {
                _FlashColorInt = value;
                FlashColor = Color.FromArgb( value );
            }
        }


        /// <summary>
        /// XmlIgnore; FlashColorInt is what gets saved.
        /// </summary>
        [CategoryAttribute( Appearances )]
        [DescriptionAttribute( "If Flash is true, this is the color that caption bar will change to when moused over" )]
        [DisplayName("Caption Flash Color")]
        [XmlIgnore]
        public Color FlashColor
        {
            get
            {
                return mFlashColor;
            }
            set
            {
                mFlashColor = value;
                _FlashColorInt = value.ToArgb();
            }
        }
        /// <summary>
        /// Plain flag with no panel side effects in this class.
        /// </summary>
        [DescriptionAttribute( "If true whenever the mouse goes over the caption bar the caption bar will change color to the FlashColor" )]
        [DisplayName("Caption Flash")]
        [CategoryAttribute( Appearances )]
        public bool Flash
        {
            get
            {
                return mFlash;
            }
            set
            {
                mFlash = value;
            }
        }


        /// <summary>
        /// The stored path is applied only when the panel is attached, the value is non-empty and
        /// the note is in Icon mode. In any other mode a message is shown and the path is cleared.
        /// </summary>
        [FileDialogFilter("Image files (*.*)|*.png;*.jpg")]
        [EditorAttribute(typeof(UIFilenameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [CategoryAttribute( Appearances )]
        [DescriptionAttribute( "If a proper file is indicated here whenever the note's Box Type is set to Icon this icon will appear" )]
        public string Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
                if (parent != null)
                {
                    // Setting "" or null only stores it; the picture box from an earlier icon is
                    // left in place.
                    if (value != null && value != "")
                    {
                        // The mode is checked before the file, so a missing file in Icon mode
                        // keeps the path without showing anything.
                        if (shapeMode == mode.Icon)
                        {
                            // A path to a missing file is stored as it is, and nothing is drawn or
                            // resized.
                            if (System.IO.File.Exists( value ))
                            {
                                parent.NotePanelNeedsSave = true;
                        
                                    // A new PictureBox is added to the caption label on every set,
                                    // in place of the one before, whose image holds its file open.
                                    if (parent.captionLabel.Controls.Count > 0)
                                    {
                                        ((PictureBox)parent.captionLabel.Controls[0]).Image.Dispose();
                                        parent.captionLabel.Controls[0].Dispose();
                                    }
                                    // The new box becomes a child of the caption label, docked
                                    // left, so it sits at index 0 for the next replacement.
                                    PictureBox picbox = new PictureBox();
                                    picbox.Parent = parent.captionLabel;
                                    picbox.Image = Image.FromFile( value );
                                    // The panel starts at the image's own size and is then
                                    // adjusted.
                                    parent.Height = picbox.Image.Height;
                                    parent.Width = picbox.Image.Width;
                                    // Small images are doubled: a 24x24 icon gives a 48x48 panel.
                                    if (parent.Height < 32)
                                    {
                                        parent.Height = parent.Height * 2;
                                        parent.Width = parent.Width * 2;
                                    }
                                    // Only the height is tested, and the limit forces a square. A
                                    // 100x400 image becomes 200x200, while a 300x100 image keeps
                                    // its 300x100 shape.
                                    if (parent.Height > 200)
                                    {
                                        parent.Height = 200;
                                        parent.Width = 200;
                                    }
                                    // The picture box takes the adjusted size before the panel
                                    // widens, so the extra width is left free beside it.
                                    picbox.Height = parent.Height;
                                    picbox.Width = parent.Width;
                                    // Adds 60 pixels of width to the right of the picture. A 48x48
                                    // icon therefore gives a 108x48 panel.
                                    parent.Width = parent.Width + 60;
                                    picbox.Visible = true;
                                    picbox.Dock = DockStyle.Left;
                                    picbox.SizeMode = PictureBoxSizeMode.StretchImage;
                            }
                           
                        }
                        else
                        {
                            // The message appears only when a panel is attached; with no panel the
                            // path is kept as given.
                            MessageBox.Show( "Can only set icons when the note is in 'icon' mode." );
                            icon = "";
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resizes the panel directly without consulting AbleToResize, unlike mySize, and with no
        /// minimum size.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public Size myIconSize
        {
            get
            {

                return mIconSize;
            }
            // The shapeMode setter assigns this property to itself to reapply the icon size.
            set
            {
                mIconSize = value;
                if (parent != null)
                {
                    parent.NotePanelNeedsSave = true;

                    parent.Width = mIconSize.Width;
                    parent.Height = mIconSize.Height;
                }
            }
        }

        /// <summary>
        /// Scheme selector shown in the property grid.
        /// </summary>
        [DescriptionAttribute( "Choose from several color schemes for the notes." )]
        [CategoryAttribute( Appearances )]
        [DisplayName("Appearance Type")]
        public appearanceType AppearanceType
        {
            get
            {
                return mAppearance;
            }
            // Applies a preset colour scheme: builds a default sky-blue/white-smoke horizontal
            // gradient, clears any background image, then overrides values per preset. Any
            // exception during styling is shown, and the scheme is left half-applied.
            set
            {
                // Stored before the parent check, so loading from XML records the scheme without
                // restyling. The styling below runs only when the value is set with a panel
                // attached.
                mAppearance = value;

                // The setter does nothing more when there is no panel.
                if (parent != null)
                {
                    try
                    {
                      
                            parent.NotePanelNeedsSave = true;

                            // create default gradient
                            structGradient newGradient;
                            // Every scheme starts from sky blue to white smoke, horizontal. Each
                            // case then overrides the colours, and the Note case keeps the
                            // horizontal mode from here.
                            newGradient = new structGradient();
                            newGradient.Color1 = Color.SkyBlue;
                            newGradient.Color2 = Color.WhiteSmoke;
                            newGradient.GradientMode = LinearGradientMode.Horizontal;
                            // Clears any frame image and its padding first, so only Frame1, which
                            // sets a new image, keeps one.
                            RemoveImage();

                            ///generic appearance type 
                            classAppearanceType appearance;
                           
                            switch (value)
                            {
                                // The one scheme built as a classAppearanceType object, because it
                                // also names a frame image. appearanceTypeSet handles that field.
                                case appearanceType.Frame1:
                                    appearance = new classAppearanceType();
                                    appearance.nHeaderHeight = 36;
                                    appearance.HeaderBorderStyle = BorderStyle.FixedSingle;
                                    appearance.mainPanelBorderStyle = BorderStyle.FixedSingle;
                                    appearance.captionFont = new Font( "Times", 10, FontStyle.Bold );
                                    appearance.textFont = new Font( "Times", 10 );
                                    appearance.dayFont = new Font( "Times", 8 );
                                    appearance.captionBackground = Color.SkyBlue;
                                    appearance.captionForeground = Color.Black;
                                    appearance.mainBackground = Color.AliceBlue;
                                    appearance.textColor = Color.Black;
                                    appearance.timelineZoomOutPanelBackground = Color.LightBlue;
                                    appearance.richTextBorderStyle = BorderStyle.FixedSingle;

                                    appearance.monthFontColor = Color.Red;
                                    appearance.monthFont = new Font( "Georgia", 20, FontStyle.Italic );

                                    appearance.timelineGradient = newGradient;
                                    // Only a bare file name; appearanceTypeSet joins it to the
                                    // ShipIcons folder under the desktop's FileLocation.
                                    appearance.Image = "frame2.png";
 
                                    // Failures while loading the image propagate to the catch
                                    // below.
                                    appearanceTypeSet( appearance );

                                    break;
                                // Uses the same colours, fonts and borders as Frame1 but a
                                // 16-pixel header and no image.
                                case appearanceType.Classic:

                                    appearanceTypeGeneric(
                                        16,
                                        BorderStyle.FixedSingle,
                                        BorderStyle.FixedSingle,
                                        new Font( "Times", 10, FontStyle.Bold ),
                                        new Font( "Times", 10 ),
                                        new Font( "Times", 8 ),

                                        Color.SkyBlue,
                                        Color.Black,
                                        Color.AliceBlue,
                                        Color.Black,
                                        Color.LightBlue,
                                        BorderStyle.FixedSingle,
                                        Color.Red,
                                        new Font( "Georgia", 20, FontStyle.Italic ),
                                        newGradient
                                        );

                                   


                                    break;
                                // This case and the ones after it replace the gradient colours
                                // before styling. The gradient only takes effect on timeline
                                // panels.
                                case appearanceType.Modern:
                                    newGradient.Color1 = Color.WhiteSmoke;
                                    newGradient.Color2 = Color.DarkSalmon;
                                    newGradient.GradientMode = LinearGradientMode.Horizontal;
                                    appearanceTypeGeneric(
                                        28,
                                        BorderStyle.None,
                                        BorderStyle.None,
                                        new Font( "Arial Black", 12, FontStyle.Bold ),
                                        new Font( "Arial Black", 10 ),
                                        new Font( "Arial Black", 8 ),

                                        Color.Bisque,
                                        Color.Black,
                                        Color.DarkSalmon,
                                        Color.White,
                                        Color.Beige,
                                        BorderStyle.None,
                                        Color.Red,
                                        new Font( "Georgia", 20, FontStyle.Italic ),
                                        newGradient
                                        );
                                    break;
                           
                                case appearanceType.Fantasy:
                                    newGradient.Color1 = Color.Tan;
                                    newGradient.Color2 = Color.Black;
                                    newGradient.GradientMode = LinearGradientMode.Horizontal;

                                    appearanceTypeGeneric(
                                        28,
                                        BorderStyle.None,
                                        BorderStyle.FixedSingle,
                                        new Font( "Georgia", 18, FontStyle.Bold ),
                                        new Font( "Georgia", 12 ),
                                        new Font( "Georgia", 8 ),

                                        Color.Wheat,
                                        Color.Black,
                                        Color.Wheat,
                                        Color.Black,
                                        Color.Tan,
                                        BorderStyle.None,
                                        Color.Red,
                                        new Font( "Georgia", 20, FontStyle.Italic ),
                                        newGradient
                                        );
                                    break;

                                case appearanceType.SciFi:
                                    newGradient.Color1 = Color.LightGray;
                                    newGradient.Color2 = Color.SteelBlue;
                                    newGradient.GradientMode = LinearGradientMode.Horizontal;

                                    appearanceTypeGeneric(
                                        28,
                                        BorderStyle.None,
                                        BorderStyle.None,
                                        new Font( "Verdana", 18, FontStyle.Bold ),
                                        new Font( "Verdana", 10 ),
                                        new Font( "Verdana", 8 ),

                                        Color.SteelBlue,
                                        Color.LightGray,
                                        Color.LightGray,
                                        Color.SteelBlue,
                                        Color.SteelBlue,
                                        BorderStyle.None,
                                        Color.DarkGray,
                                        new Font( "Georgia", 20, FontStyle.Bold ),
                                        newGradient
                                        );
                                    break;
                                case appearanceType.Programmer:
                                    newGradient.Color1 = Color.Gray;
                                    newGradient.Color2 = Color.Black;
                                    newGradient.GradientMode = LinearGradientMode.Horizontal;

                                    appearanceTypeGeneric(
                                        20,
                                        BorderStyle.None,
                                        BorderStyle.None,
                                       new Font( "Verdana", 12, FontStyle.Bold ),
                                        new Font( "Verdana", 10 ),
                                        new Font( "Verdana", 8 ),

                                        Color.Black,
                                        Color.Yellow,
                                        Color.Black,
                                        Color.Yellow,
                                        Color.DarkSlateGray,
                                        BorderStyle.None,
                                        Color.Yellow,
                                       new Font( "Verdana", 20, FontStyle.Bold ),
                                        newGradient
                                        );
                                    break;
                                // The Note scheme changes only the gradient colours; GradientMode
                                // stays horizontal from the default.
                                case appearanceType.Note:
                                    newGradient.Color1 = Color.LightYellow;
                                    newGradient.Color2 = Color.Yellow;

                                    appearanceTypeGeneric(
                                        16,
                                        BorderStyle.None,
                                        BorderStyle.None,
                                        new Font( "Verdana", 10, FontStyle.Bold ),
                                        new Font( "Verdana", 10 ),
                                        new Font( "Verdana", 8 ),

                                        Color.FromArgb( 255, 255, 128 ),
                                        Color.Black,
                                        Color.FromArgb( 255, 255, 128 ),
                                        Color.Black,
                                        Color.FromArgb( 255, 255, 114 ),
                                        BorderStyle.None,
                                        Color.Black,
                                        new Font( "Verdana", 20, FontStyle.Italic ),
                                        newGradient
                                        );

                                    break;
                                case appearanceType.Blue:
                                    newGradient.Color1 = Color.WhiteSmoke;
                                    newGradient.Color2 = Color.Navy;
                                    newGradient.GradientMode = LinearGradientMode.Horizontal;

                                    appearanceTypeGeneric(
                                        26,
                                        BorderStyle.None,
                                        BorderStyle.None,
                                        new Font( "Verdana", 12, FontStyle.Bold ),
                                        new Font( "Verdana", 10 ),
                                        new Font( "Verdana", 8 ),

                                        Color.RoyalBlue,
                                        Color.WhiteSmoke,
                                        Color.RoyalBlue,
                                        Color.WhiteSmoke,
                                        Color.Navy,
                                        BorderStyle.None,
                                        Color.DarkGray,
                                        new Font( "Georgia", 20, FontStyle.Bold ),
                                        newGradient
                                        );

                                    break;
                                // An appearanceType value outside the listed members gets no
                                // styling; only RemoveImage and the save flag have taken effect.
                                default:
                                    break;
                            }
                    }
                    catch ( Exception ex )
                    {
                        // The full exception text is shown. The scheme value and save flag are
                        // already set, and any styling steps before the failure remain.
                        MessageBox.Show( ex.ToString() );
                    }
                }
            }
        }

        /// <summary>
        /// XmlIgnore; BackgroundCaptionColorInt carries the saved value.
        /// </summary>
        [DisplayName("Caption Color")]
        [DescriptionAttribute( "The color of the caption bar" )]
        [CategoryAttribute( Appearances )]
        [XmlIgnore]
        public Color CaptionBackgroundColor
        {
            get
            {
                // While attached, reads the label's live colour, which can differ from
                // mCaptionbackgroundcolor if the label was recoloured elsewhere.
                if (parent != null)
                {
                    return parent.captionLabel.BackColor;
                }

                return mCaptionbackgroundcolor;

            }
            // Updates the label, the stored colour and the int twin together. appearanceTypeSet
            // and appearanceTypeGeneric go through here to get the save flag too.
            set
            {
                if (parent != null)
                {
                    parent.captionLabel.BackColor = value;
                    parent.NotePanelNeedsSave = true;
                }
                mCaptionbackgroundcolor = value;
                _BackgroundCaptioncolorInt = value.ToArgb();
            }
        }

        /// <summary>
        /// Loaded from XML, this setter routes through CaptionBackgroundColor so an attached label
        /// is recoloured as well.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public int BackgroundCaptionColorInt
        {
            get
            {
                return _BackgroundCaptioncolorInt;
            }
            set
            {
                _BackgroundCaptioncolorInt = value;
                CaptionBackgroundColor = Color.FromArgb( value );
            }
        }

        /// <summary>
        /// XmlIgnore; BackgroundColorInt is the serialized form.
        /// </summary>
        [DisplayName("Background Color")]
        [DescriptionAttribute( "The color of the main part of the note" )]
        [CategoryAttribute( Appearances )]
        [XmlIgnore]
        public Color BackgroundColor
        {
            // Unlike CaptionBackgroundColor, reading this never consults the panel.
            get
            {
          
                return mPanelbackgroundcolor;

            }
            set
            {
                if (parent != null)
                {
                    parent.NotePanelNeedsSave = true;
                    parent.panel1.BackColor = value;

                    // The rich text control gets the same colour, so the text area matches the
                    // body of the note.
                    RichTextFull rich = (RichTextFull)GetControlIfItExists( parent.panel1, VirtualDesktop.RichTextControlName );
                    if (rich != null)
                        {
                            rich.richText.BackColor = value;
                        }
                
                }
                // Stored after the panel update; the int twin is rebuilt from the Color.
                mPanelbackgroundcolor = value;
                _BackgroundcolorInt = value.ToArgb();
            }
        }
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public int BackgroundColorInt
        {
            get
            {
                return _BackgroundcolorInt;
            }
            set
            {
                _BackgroundcolorInt = value;
                BackgroundColor = Color.FromArgb( value );
            }
        }
        /// <summary>
        /// Assigning a new gradient makes the panel repaint through Refresh. Changing a copy read
        /// from the getter does not, because the struct is copied.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public structGradient TimelineGradient
        {
            get
            {
                return timelineGradient;
            }
            set
            {
                timelineGradient = value;
                if (parent != null)
                {
                    parent.NotePanelNeedsSave = true;
                    parent.Refresh();
                }
            }
        }

        /// <summary>
        /// Plain stored string; nothing in this class compares it.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public string Version
        {
            get
            {
                return mVersion;
            }
            set
            {
                mVersion = value;
            }
        }

        /// <summary>
        /// True docks the panel to fill its container and sends it behind its siblings.
        /// </summary>
        [DisplayName("Is Background?")]
        [DescriptionAttribute( "Only one note can be set to background at a time. This will become the backmost note " )]
        [CategoryAttribute( Pictures )]
        public bool IsBackground
        {
            get
            {
                return mIsBackground;
            }
            set
            {
                mIsBackground = value;
                if (parent != null)
                {
                    parent.NotePanelNeedsSave = true;
                    // Setting false only undocks the panel; it is not brought forward again, and
                    // its size is whatever docking left it.
                    if (value)
                    {
                        parent.Dock = DockStyle.Fill;
                        parent.SendToBack();
                     
                    }
                    else
                    {
                        // After undocking, the panel keeps the bounds it had while docked unless
                        // something resizes it.
                        parent.Dock = DockStyle.None;
                    }
                }


            }
        }
        /// <summary>
        /// The rich text box, when present, is the source of truth for reading. mText is used only
        /// when there is no panel or no such control.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public string Text
        {
            get
            {
                // Link notes report no text, so their content is not saved with them;
                // RefreshKeeperLinks reloads it from the linked file.
                if (IsLink)
                {
                    return "";
                }

                if (parent != null)
                {
                    RichTextFull r = ( RichTextFull )GetControlIfItExists( parent.panel1, VirtualDesktop.RichTextControlName );
                    if (r != null)
                    {
                        // Every "\r\n\0" sequence is removed from the RTF before it is returned.
                        string s = r.richText.Rtf;
                        s = s.Replace( "\r\n\0", "" );
                        return s;
                    }
                }
                return mText;
            }
            // mText is always stored. The control receives the RTF only when attached, and
            // assigning Rtf expects RTF-formatted text.
            set
            {
                mText = value;
                if (parent != null)
                {
                    RichTextFull r = ( RichTextFull )GetControlIfItExists( parent.panel1, VirtualDesktop.RichTextControlName );
                    if (r != null)
                    {
                        // The read-only switch applies only on the link path; it is never reset to
                        // editable here.
                        r.richText.Rtf = value;
                        if (IsLink)
                        {
                            r.richText.ReadOnly = true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// The setter stores the state and flags a save; the panel itself is not touched here.
        /// </summary>
        [DescriptionAttribute( "If set to Locked, the note cannot be moved accidentally" )]
        [CategoryAttribute( User )]
        public lockstate Locked
        {
            get
            {
                return locked;
            }
            set
            {
                locked = value;
                if (parent != null)
                {
                    parent.NotePanelNeedsSave = true;
                   
                }
            }
        }

        /// <summary>
        /// The getter copies the panel's current TabIndex into mTabIndex, so saving records any
        /// change made directly on the panel.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public int TabIndex
        {
            get
            {
                if (parent != null)
                {
                    // Overwrites the stored value whenever a panel is attached.
                    mTabIndex = parent.TabIndex;
                }

                return mTabIndex;
            }
            set
            {
                mTabIndex = value;
                if (parent != null)
                {
                    parent.NotePanelNeedsSave = true;
                    parent.TabIndex = value;
                }
            }
        }
        /// <summary>
        /// Caret offset used by ScrollToPosition; the setter only records it.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public int PositionInTextBox
        {
            get
            {
                return mPositionInTextBox;
            }
            set
            {
                mPositionInTextBox = value;
                if (parent != null)
                {
                    parent.NotePanelNeedsSave = true;
                 
                }
            }
        }

        /// <summary>
        /// Brings the stored position of the note's text box into view.
        /// </summary>
        public void ScrollToPosition()
        {
            // Does nothing without a panel or without the rich text child.
            if (parent != null)
            {
                RichTextFull r = ( RichTextFull )GetControlIfItExists( parent.panel1, VirtualDesktop.RichTextControlName );
                if (r != null)
                {
                    // The caret is placed before focusing, and ScrollToCaret scrolls the box to
                    // the caret's position.
                    r.richText.SelectionStart = PositionInTextBox;
                    r.richText.Focus();
                    r.richText.ScrollToCaret();
                }
            }
        }

        /// <summary>
        /// Reading returns a real path. Writing also creates or replaces the note's link-table
        /// record and may load a picture or switch a file note to icon mode.
        /// </summary>
        [DescriptionAttribute( "Enter a file path here. Then from the right-click menu (off of the caption bar), you will load that file." )]
        [CategoryAttribute( User )]
        [EditorAttribute(typeof(UIFilenameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [FileDialogFilter("All files (*.*)|*.*")]
        public string File
        {
            get
            {
                string fileName = "";
                try
                {
                    // A path that exists on disk is returned as stored, without any table lookup.
                    if (System.IO.File.Exists( mFile ))
                    {
                        fileName = mFile;

                    }
                    else
                    {
                        // "-1" is how an unset FileLinkID looks once copied into mFile by the
                        // setter.
                        if (parent != null && mFile != "" && mFile != "-1")
                        {
                            if (virtualDesktop.Links != null)
                            {
                                // The key is looked up only when the desktop's link table exists.
                                LinkSystem.LinkTableRecord record =
                                    virtualDesktop.Links.GetLinkTableRecord( mFile );
                                if (record != null)
                                {
                                    fileName = record.sFileName;
                                }
                            }
                        }
                    }
                    // "" means nothing was found: the path is missing and no record matches the
                    // key.
                    return fileName;
                }
                catch (Exception e)
                {
                    // Any exception is shown, and the literal "error" is returned as the name.
                    MessageBox.Show( e.ToString() );
                    return "error";
                }
            }
            // Order matters: mFile is set to the current link ID first, and the branches below
            // then replace it with a key from the table.
            set
            {



                // With no panel attached, this is all the setter keeps: the value itself is not
                // stored.
                mFile = FileLinkID.ToString();
                LinkSystem.LinkTableRecord record = new LinkSystem.LinkTableRecord();
                // everytime we change the file 
                // we add a new LINK TABLE RECORD
                // the number of those can proliferate quickly
                if (parent != null)
                {
                    // FileLinkID -1 means the note has no record yet, so one is added. For
                    // example, a first set of a picture path yields a new key, say "7", and
                    // FileLinkID becomes 7.
                    if (FileLinkID == -1)
                    {
                        //this is new private record  
                        if (virtualDesktop.Links != null)
                        {
                            // Setting "" on a note with no record creates nothing.
                            if (value != "")
                            {
                                record = new LinkSystem.LinkTableRecord();
                                record.sFileName = value;
                                record.sText = value;
                                mFile = virtualDesktop.Links.AddLinkTableRecord( record );
                                FileLinkID = int.Parse( mFile );

                                virtualDesktop.Links.Save();
                            }
                        }
                    }
                    else //existing private record
                    {
                        // The note already owns a record, found by its numeric ID.
                        if (virtualDesktop.Links != null)
                        {
                            record =
                                virtualDesktop.Links.GetLinkTableRecord( FileLinkID.ToString() );
                            if (record != null)
                            {
                                // A different non-empty name deletes the old record and adds the
                                // same record object again under the new name. The note gets a new
                                // key, and int.Parse requires that key to be numeric.
                                if (record.sFileName != value)
                                {
                                    if (value != "")
                                    {
                                        // The record is deleted by the key it holds, then re-added
                                        // with the new name and a key issued by the table.
                                        virtualDesktop.Links.DeleteLinkTableRecord( record.sKey );

                                        record.sText = value;
                                        record.sFileName = value;
                                        mFile = virtualDesktop.Links.AddLinkTableRecord( record );
                                        FileLinkID = int.Parse( mFile );

                                        virtualDesktop.Links.Save();
                                    }
                                }
                                else
                                {
                                    // The same name keeps the existing key, with no table write.
                                    mFile = record.sKey;
                                    FileLinkID = int.Parse( mFile );
                                }
                            }
                            else
                            {
                                // Logs and carries on; record is null here, so the "" fallback
                                // below leaves the file name empty.
                                virtualDesktop.Log( "warning " + Caption + " " + FileLinkID.ToString() + " did not exist" );
                            }
                        }
                    }
                }
              
                // The name used for the picture or caption is the value as given, except in the
                // case below.
                string fileName = value;

                // Setting "" on a note with a record falls back to that record's stored name, so a
                // picture note reloads its existing image.
                if (value == "" && FileLinkID > -1)
                {
                    if (record != null)
                    {
                        fileName = record.sFileName;
                    }
                }

                if (parent != null)
                {
                    parent.NotePanelNeedsSave = true;


                    // The remaining steps need a panel; they act only on Picture and File notes.
                    if (ShapeType == shapetype.Picture)
                    {
                        if (System.IO.File.Exists( fileName ))
                        {
                            // picturebox controls are added to the big panel
                           PictureBox picb = new PictureBox();
                            // Each set adds a new box named PICTUREBOX_NAME docked to fill panel1;
                            // no earlier picture box is removed here.
                            picb.Name = PICTUREBOX_NAME;
                            picb.Parent = parent.panel1;
                            picb.Visible = true;
                            picb.SizeMode = ImageSizeMode;
                            picb.Dock = DockStyle.Fill;

                            // If the file is not a loadable image, a warning is shown and the
                            // empty box still becomes the panel's ImageControl.
                            try
                            {
                                picb.Image = Image.FromFile( fileName );
                            }
                            catch (Exception)
                            {

                                MessageBox.Show( string.Format("Potential Error. Loading {0} ; {1} instead of a picture file?", fileName, Caption ));
                            }
                            // ImageControl is the box that ImageSizeMode reads and writes
                            // afterwards.
                            parent.ImageControl = picb;
                            picb.ContextMenu = parent.contextMenu1;
                            // Gives the picture the panel's context menu and a tooltip on hover.
                            picb.MouseEnter += new EventHandler( this.picture_MouseEnter );
                        }
                    }
                    else
                    {
                        // A File note shows the resolved path as its caption, then switches to
                        // icon mode.
                        if (ShapeType == shapetype.File)
                        {
                            Caption = fileName;
                            parent.SwapToIconMode();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Asks the desktop, which is the panel's grandparent, to show a tooltip for this note.
        /// </summary>
        void picture_MouseEnter( object sender, EventArgs e )
        {
            (( VirtualDesktop )parent.Parent.Parent).SetTooltip( this );
        }

        /// <summary>
        /// Switching modes rearranges the panel's children and size. The setter does nothing when
        /// the value equals the current mode.
        /// </summary>
        [DisplayName("Box Type")]
        [DescriptionAttribute( "Normal. Functions as a normal note. Icon. Shows only the caption bar" )]
        [CategoryAttribute( User )]
        public mode shapeMode
        {
            get
            {
                return mshapeMode;
            }
            set
            {
                // Repeating the current mode does nothing, so the size saved on entering Icon mode
                // is not overwritten by a second Icon set.
                if (value != mshapeMode)
                {
                    mshapeMode = value;

                    if (parent != null)
                    {
                        parent.NotePanelNeedsSave = true;

                        // Icon mode shrinks the panel to the icon size and lets the header fill
                        // it.
                        if (mshapeMode == mode.Icon)
                        {
                            // Records the panel's size before shrinking it.
                            mOldSize = parent.Size;
                            // Self-assignment re-runs the myIconSize setter, which resizes the
                            // panel.
                            myIconSize = myIconSize;

                            // The header fills the panel and the link panel sits along its bottom
                            // edge.
                            parent.panelHeader.Dock = DockStyle.Fill;
                            parent.panellink.Dock = DockStyle.Bottom;

                            // Only Note shapes hide their rich text; other shapes keep their
                            // content controls.
                            if (ShapeType == shapetype.Note)
                            {
                                RichTextFull r = ( RichTextFull )GetControlIfItExists( parent.panel1, VirtualDesktop.RichTextControlName );
                                if (r != null)
                                {
                                    r.Visible = false;
                                }
                            }
                            // The pin box is hidden in Icon mode and shown again in Normal mode.
                            parent.pinBox.Visible = false;
                        }
                        else
                        {
                            // Only Normal is handled; mode has no other members.
                            if (mshapeMode == mode.Normal)
                            {
                                parent.pinBox.Visible = true;

                                // Forces the local resize flag on so that mySize applies the saved
                                // mSize, then restores the flag. If parent.bAbleToResize is false,
                                // AbleToResize still answers false and the panel snaps to its base
                                // size.
                                bool bBackup = AbleToResize;
                                AbleToResize = true;
                                mySize = mySize;
                                AbleToResize = bBackup;

                                if (ShapeType == shapetype.Note)
                                {
                                    RichTextFull r = ( RichTextFull )GetControlIfItExists( parent.panel1, VirtualDesktop.RichTextControlName );
                                    if (r != null)
                                    {
                                        r.Visible = true;
                                    }
                                }
                                parent.panelHeader.Dock = DockStyle.Top;
                                parent.panellink.Dock = DockStyle.Top;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changing the shape flags a save and sets a few shape-specific defaults. Shapes with no
        /// case here change nothing else.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public shapetype ShapeType
        {
            get
            {
                return shapeType;
            }
            set
            {
                shapeType = value;
                if (parent != null)
                {
                    parent.NotePanelNeedsSave = true;

                    // File, Circle and Label cases make no changes beyond the save flag.
                    switch (value)
                    {
                        case shapetype.File:
                            break;
                        case shapetype.Circle:
                            break;
                        case shapetype.Label:
                            break;
                        case shapetype.ThumbnailBar:
                            // Fills in a caption from the resource format string only when the
                            // note has none.
                            if (Caption == "")
                            {
                                Caption = String.Format( VisualDeskLibrary.Properties.Resources.PicturePanelCaption, "" );
                            }
                            break;
                        // Picture notes lose their caption bar through HideCaption.
                        case shapetype.Picture:
                            HideCaption = true;
                            break;

                        // Timelines dock to the top of their container and take the Timeline
                        // constant as a default caption.
                        case shapetype.Timeline:

                            // Docking happens even when the caption is already set.
                            parent.Dock =DockStyle.Top;

                            if (Caption == "")
                            {
                                Caption = Timeline;
                            }
                            break;
                        default:

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Date prefix built by makeDateString; CaptionGenerated puts it before the caption.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public string dateString
        {
            get
            {
                return mstringdate;
            }
            set
            {
                mstringdate = value;
            }
        }

        /// <summary>
        /// Reaches the desktop as the panel's grandparent. With no panel, reading it throws, and a
        /// grandparent of another type fails the cast.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public VirtualDesktop virtualDesktop
        {
            get
            {
                // Recomputed on each read; nothing is cached.
                return ( VirtualDesktop )parent.Parent.Parent;

            }
        }


        /// <summary>
        /// Builds the "year month day" prefix for a note on a timeline (TimelineGUID) whose calendar
        /// has years; for a note on no timeline it clears the prefix. Reads virtualDesktop before
        /// the null check, so parent must be set.
        /// </summary>
        public void makeDateString( int nYear, int nMonth, int nDay )
        {
            // Finds the timeline by TimelineGUID; the as cast gives null if the panel found is not
            // a NotePanelTimeline.
            NotePanelTimeline timeline = virtualDesktop.GetPanelByGUID( TimelineGUID ) as NotePanelTimeline;
            if (timeline != null)
            {

                // On a calendar without years the existing prefix stays unchanged. The numbers are
                // joined without padding, so 2010, 3, 7 gives "2010 3 7".
                if (timeline.calendar.HasYears)
                {
                    mstringdate = nYear.ToString() + " " + nMonth.ToString() + " " + nDay.ToString();
                }
            }
            else
            {
                // A note not on any timeline loses its prefix.
                mstringdate = "";
            }

            if (parent != null)
            {
                // Refreshes the desktop's list entry with the combined caption, for example "2010
                // 3 7 - Meeting".
                virtualDesktop.UpdateListIndex( GUID, CaptionGenerated );
            }
        }
        /// <summary>
        /// Read-only, so it is not saved; it is rebuilt from dateString and Caption on each read.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public string CaptionGenerated
        {
            get
            {
                string caption = Caption;
                // With no date the caption is returned unchanged, with no dash.
                if (dateString != "")
                {
                    caption = dateString + " - " + Caption;
                }
                return caption;
            }
        }

        /// <summary>
        /// Still serialized, since only Browsable is set.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        public string linkGUID
        {
            get
            {
                return mLinkGUID;
            }
            set
            {
                mLinkGUID = value;
            }
        }

        /// <summary>
        /// For a link note, reloads caption, rich text and linkGUID from the page file named by
        /// File. It needs an attached panel.
        /// </summary>
        public void RefreshKeeperLinks()
        {
            if (IsLink)
            {
                // Each use of File repeats the getter's disk check and table lookup.
                if (File != "")
                {
                    if (System.IO.File.Exists( File ))
                    {
                        // The file is read as a serialized classPageMiddle; a null result is
                        // reported instead of applied.
                        Oblazo.classPageMiddle page =
                            ( Oblazo.classPageMiddle )CoreUtilities.General.DeSerialize( File, typeof( Oblazo.classPageMiddle ) );
                        if (page != null)
                        {

                            // Setting Caption also updates the label and the desktop's list entry.
                            Caption = page.Page;
                            RichTextFull r = ( RichTextFull )GetControlIfItExists( parent.panel1, VirtualDesktop.RichTextControlName );
                            if (r != null)
                            {
                                r.richText.Rtf = page.RichText;
                            }
                            linkGUID = page.GUID;
                        }
                        else
                        {
                            MessageBox.Show( "ERROR import page null" );
                        }
                    }
                    else
                    {
                        MessageBox.Show( String.Format("ERROR File filename={0} not found", File));

                    }
                }
            }
        }

      
        /// <summary>
        /// Caption text. The desktop list entry uses CaptionGenerated, so any date prefix is
        /// included.
        /// </summary>
        [DescriptionAttribute( "The label to appear in the caption bar" )]
        [CategoryAttribute( User )]
        public string Caption
        {
            get
            {
                return mCaption;
            }
            set
            {
                mCaption = value;
                if (parent != null)
                {
                    parent.NotePanelNeedsSave = true;

                    // The label is set first, then the desktop list is updated through the panel's
                    // grandparent.
                    parent.captionLabel.Text = value;
                    
                        (( VirtualDesktop )parent.Parent.Parent).UpdateListIndex(GUID, CaptionGenerated);

                }
            }
        }


        /// <summary>
        /// Declared late but initialized with the other fields, before any constructor body runs;
        /// Caption and dateString start as "".
        /// </summary>
        string mstringdate = "";
        string mCaption = "";
        PictureBoxSizeMode imageMode = PictureBoxSizeMode.StretchImage;
        string sTag = "none";

        /// <summary>
        /// Sets how the picture fills the note. The setter stores any mode but never applies
        /// AutoSize to the control.
        /// </summary>
        [DisplayName("Image Size Mode")]
        [DescriptionAttribute( "StretchImage (default). Will attempt to make the image fill the size of the note. Center. Centers the image in the note. Normal. Does not stretch the image" )]
        [CategoryAttribute( Pictures )]
        public PictureBoxSizeMode ImageSizeMode
        {
            get
            {
                // Attached to a picture, the getter reports the control's mode rather than
                // imageMode. After setting AutoSize the getter therefore still returns the
                // previous mode.
                if (parent != null && parent.ImageControl != null)
                {

                    return parent.ImageControl.SizeMode;

                }

                return imageMode;


            }
            // imageMode is kept and also feeds SizeMode for picture boxes created later by the
            // File setter.
            set
            {
                imageMode = value;
                if (parent != null)
                {
                    parent.NotePanelNeedsSave = true;
                    if (parent.ImageControl != null)
                    {
                        // AutoSize is kept out of the live control, so an attached picture stays
                        // at the note's size.
                        if (imageMode != PictureBoxSizeMode.AutoSize)
                        {
                            parent.ImageControl.SizeMode = imageMode;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// GUID of the timeline this note belongs to; makeDateString looks the timeline up by it.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public string TimelineGUID
        {
            get
            {
                return mTimelineGUID;
            }
            set
            {
                mTimelineGUID = value;
                if (parent != null)
                {
                    parent.NotePanelNeedsSave = true;
                   
                }
            }
        }

        /// <summary>
        /// Hiding halves the panel height and showing doubles it, but only on a change. Integer
        /// division makes 301 become 150 and then 300 rather than 301.
        /// </summary>
        [DisplayName("Hide Zoomed Out Panel?")]
        [DescriptionAttribute( "Hides the 'month' panel." )]
        [CategoryAttribute( Timeline )]
        public bool HideZoomOutPanel
        {
            get
            {
                return mHideZoomOutPanel;
            }
            set
            {
                if (parent != null)
                {
                    // Matches the exact NotePanelTimeline type only, so a subclass of it is left
                    // unchanged.
                    if (parent.GetType() == typeof( NotePanelTimeline ))
                    {

                        NotePanelTimeline note = ( NotePanelTimeline )parent;
                        if (note != null)
                        {
                            parent.NotePanelNeedsSave = true;
                            // Compares against the previous flag, so repeating the same value
                            // leaves the height alone.
                            if (value && !mHideZoomOutPanel)
                            {
                                note.Height = note.Height / 2;
                            }
                            else
                            {

                                if (!value && mHideZoomOutPanel)
                                {
                                    note.Height = note.Height *2;
                                }
                            }
                            // Visibility and repaint follow the new value on every set for a
                            // timeline panel.
                            note.panelZoomOut.Visible = !value;
                            parent.Refresh();
                        }
                    }
                }
                // Stored last and for any parent, so a value loaded from XML changes no heights.
                mHideZoomOutPanel = value;
            }
        }

        /// <summary>
        /// Negative values are clamped: -3 is stored as 0.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public int Order
        {
            get
            {
                return nOrder;
            }
            set
            {
                int i = value;
                // There is no upper limit.
                if (i < 0)
                {
                    i = 0;
                }
                nOrder = i;
                if (parent != null)
                {
                    parent.NotePanelNeedsSave = true;

                   
                }
            }
        }
        /// <summary>
        /// Defaults to "none"; plain storage.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public string Tag
        {
            get
            {
                return sTag;
            }
            set
            {
                sTag = value;
            }
        }

        /// <summary>
        /// For a timeline panel, loads the calendar definition from FileLocation and resets the
        /// timeline. For Plot it also moves the start date to January 1 of PLOT_DEFAULT_YEAR.
        /// </summary>
        [DescriptionAttribute( "Choose Gregorian or a custom calendar type for the selected timeline" )]
        [CategoryAttribute( Timeline )]
        [DisplayName("Calendar Type")]
        public calendertype CalendarType
        {
            get
            {
                return mCalendarType;
            }
            set
            {
                mCalendarType = value;
                if (parent != null)
                {
                    // Exact type match; other panels only store the value.
                    if (parent.GetType() == typeof( NotePanelTimeline ))
                    {

                        parent.NotePanelNeedsSave = true;
                        NotePanelTimeline note = ( NotePanelTimeline )parent;
                        if (note != null)
                        {
                            try
                            {
                                // This Calendar is replaced by the one read from XML below, if
                                // that read succeeds.
                                Calendar cal = new Calendar();
                                cal.CalendarType = value;
                                // The file name is appended with a backslash to FileLocation,
                                // which therefore must name a folder without a trailing separator;
                                // a null FileLocation gives just "\plot.xml" or "\greg.xml".
                                string filename = FileLocation;

                                // The Plot case sets the start date through the property, which
                                // refreshes the timeline before the new calendar is loaded.
                                switch (value)
                                {
                                    case calendertype.Plot:
                                        timelineStartDate = new DateTime( NotePanelTimeline.PLOT_DEFAULT_YEAR, 1, 1 );
                                        filename += "\\plot.xml";
                                        break;
                                    case calendertype.Gregorian:
                                        filename += "\\greg.xml";
                                        break;
                                    default:
                                        break;
                                }

                                // The calendar file is deserialized with XmlSerializer.
                                XmlSerializer xs = new XmlSerializer( typeof( Calendar ) );

                                // The using block closes the reader even if deserializing throws.
                                using (TextReader tr = new StreamReader( filename ))
                                {
                                    cal = ( Calendar )xs.Deserialize( tr );
                                }
                                // Assigned only after a successful read, so a missing or bad file
                                // leaves the old calendar while mCalendarType already holds the
                                // new type.
                                note.calendar = cal;
                                note.ResetTimeline();
                         
                                parent.Refresh();
                            }
                            catch (Exception ex)
                            {
                                // Any failure, such as a missing file or bad XML, is shown as full
                                // exception text.
                                MessageBox.Show( ex.ToString() );
                            }
                        }
                    }
                }
            }
        }
      
        /// <summary>
        /// Created on first read when empty, so every note gets an identifier without extra setup.
        /// Loading from XML restores the saved one through the setter.
        /// </summary>
        [Browsable( IsIgnoreBrowsable )]
        [CategoryAttribute( Ignore )]
        public string GUID
        {
            get
            {
                // Setting "" makes the next read generate a fresh GUID.
                if (sGUID == "")
                {
                    sGUID = System.Guid.NewGuid().ToString();
                }
    
                return sGUID;

            }
            set
            {
                sGUID = value;
            }
        }


        /// <summary>
        /// The start date that a timeline panel displays from.
        /// </summary>
        [DescriptionAttribute( "Set what date the timeline is current looking at. This is also set by manipulating the timeline controls." )]
        [CategoryAttribute( Timeline )]
        [DisplayName("Timeline Start Date")]
        public DateTime timelineStartDate
        {
           
            get
           {
                return timelineStart;
            }
            set
            {
                timelineStart = value;

                // Other shapes only store the date; a timeline also updates its panel.
                if (shapeType == shapetype.Timeline)
                {
                    if (parent != null)
                    {
                        parent.NotePanelNeedsSave = true;
                            // Casts without a type check, so a panel of another type throws here.
                            NotePanelTimeline note = ( NotePanelTimeline )parent;
                            
                            note.startDate = new NotePanelTimeline.newGenericDate(value);
                            note.RefreshMe();
                    }
                }
            }
        }
        /// <summary>
        /// Starts as "" so the GUID getter creates a value on first use.
        /// </summary>
        string sGUID = "";

        #endregion



        /// <summary>
        /// Pinned hides the panel; Normal and Temporary show it and bring it to the front.
        /// </summary>
        [DisplayName("Visible State")]
        [DescriptionAttribute( "Normal. Displayed. Pinned. Disappears. Temporary.  Usually only set by the timeline control. If a pinned note is made visible, it is set to temporary. Only one 'temporary' note can be visible at one time." )]
        [CategoryAttribute( User )]
        public viewstate ViewState
        {
            get
            {
                return viewState;
            }
            set
            {
                viewState = value;
                if (parent != null)
                {
                    parent.NotePanelNeedsSave = true;
                    // Normal and Temporary are handled the same way here.
                    switch (viewState)
                    {
                        case viewstate.Pinned:
                            parent.Visible = false;
                            break;
                        case viewstate.Normal:
                            parent.Visible = true;
                            parent.BringToFront();
                            break;
                        case viewstate.Temporary:
                            parent.Visible = true;
                            parent.BringToFront();
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Pinned panels are hidden by the ViewState setter.
        /// </summary>
        public enum viewstate
        {

            Normal, Pinned, Temporary
        }
        /// <summary>
        /// IndexList and Link have no case in the ShapeType setter and take its default branch.
        /// </summary>
        public enum shapetype
        {
            Note, Picture, File, ThumbnailBar, Timeline,Circle,Label, IndexList, Link
        }

        /// <summary>
        /// Classic, as the first member, is the default for an unset appearance.
        /// </summary>
        public enum appearanceType
        {
            Classic, Modern, Fantasy, SciFi, Blue, Programmer, Note, Frame1
        }
        /// <summary>
        /// None, the first member, is the default lock state.
        /// </summary>
        public enum lockstate
        {
            None, Locked
        }
        /// <summary>
        /// Normal is the default mode.
        /// </summary>
        public enum mode
        {
            Normal, Icon
        }

        /// <summary>
        /// The two members map to greg.xml and plot.xml in the CalendarType setter.
        /// </summary>
        public enum calendertype
        {
            Gregorian, Plot
        }


        /// <summary>
        /// Finds a child of the panel by Name. Callers use it with RichTextControlName and cast the
        /// result to RichTextFull.
        /// </summary>
        public static Control GetControlIfItExists( Panel panel, string sControlName )
        {
            // Searches direct children only, not nested controls, and returns the first match.
            foreach (Control c in panel.Controls)
            {
                if (c.Name == sControlName)
                {
                    return c;
                }
            }

            // null when no child has the name; callers check for it.
            return null;
        }

        /// <summary>
        /// Also resets padding, which Frame1 sets to leave space around its frame image, and the
        /// caption, which it docks at the bottom of the header.
        /// </summary>
        private void RemoveImage()
        {
            // Makes the panel visible again, undoing the hide that appearanceTypeSet applies while
            // loading an image. Needs a non-null parent.
            parent.Visible = true;
            parent.BackgroundImage = null;
            parent.Padding = new Padding( 0, 0, 0, 0 );
            parent.captionLabel.Dock = DockStyle.Fill;

        }

        /// <summary>
        /// Applies a classAppearanceType the same way appearanceTypeGeneric applies its arguments,
        /// and also handles the Image field: null removes any image, "" leaves things unchanged,
        /// and a name loads a frame image.
        /// </summary>
        void appearanceTypeSet(classAppearanceType ap)
        {
            parent.pinBox.BackColor = ap.captionBackground;

            parent.panelHeader.Height = ap.nHeaderHeight;
            parent.panelHeader.BorderStyle = ap.HeaderBorderStyle;
            parent.panel1.BorderStyle = ap.mainPanelBorderStyle;
            parent.captionLabel.Font = ap.captionFont;
            parent.captionLabel.ForeColor = ap.captionForeground;
            // Goes through the properties, so the stored colours, int twins and save flag are all
            // updated.
            CaptionBackgroundColor = ap.captionBackground;
            BackgroundColor = ap.mainBackground;

            RichTextFull rich = (RichTextFull)GetControlIfItExists( parent.panel1, VirtualDesktop.RichTextControlName );
            if (rich!=null)
            {
                rich.richText.Font = ap.textFont;
                rich.richText.ForeColor = ap.textColor;
                rich.richText.BorderStyle = ap.richTextBorderStyle;
            }
            // Timeline fonts, brushes and gradient are applied only for timeline shapes; the
            // parent is cast to NotePanelTimeline.
            if (shapeType == shapetype.Timeline)
            {
                NotePanelTimeline note = ( NotePanelTimeline )parent;
                note.dayTextBrush = new SolidBrush( ap.textColor );
                note.dayTextFont = ap.dayFont;
                note.ZoomOutBackgroundColor = ap.timelineZoomOutPanelBackground;
                note.monthTextBrush = new SolidBrush( ap.monthFontColor );
                note.monthTextFont = ap.monthFont;
                timelineGradient = ap.timelineGradient;
            }

            // A null Image triggers RemoveImage; an empty string does not.
            if (ap.Image == null  )
            {
                RemoveImage();
            }
            // The padding leaves room around the frame image, and it is set even when the folder
            // is missing.
            if (ap.Image != null && (ap.Image != ""))
            {
                // Left, top, right and bottom insets keep the note's content inside the frame art.
                parent.Padding  = new Padding( 75, 30, 75, 35 );
                // Checks for the folder only; a missing image file makes FromFile throw, and the
                // exception reaches the AppearanceType catch.
                if (Directory.Exists( virtualDesktop.FileLocation + "\\ShipIcons\\" ))
                {
                     // The panel is hidden while the image loads. If FromFile throws, it stays
                     // hidden.
                     parent.Visible = false;
                    // TrimEnd lets FileLocation end with or without a backslash: "Desk\" and
                    // "Desk" both give "Desk\ShipIcons\frame2.png".
                    parent.BackgroundImage = Image.FromFile( Path.Combine( virtualDesktop.FileLocation.TrimEnd( '\\' ), "ShipIcons", ap.Image ) );
                    parent.captionLabel.Dock =DockStyle.Bottom;
                    parent.Visible = true;
                }
                else
                {
                    MessageBox.Show( "ShipIcon directory does not exist" );
                }
            }
          
     
        }

        /// <summary>
        /// Applies one scheme's fonts, colours and borders to the attached panel. It must only be
        /// called with parent set.
        /// </summary>
        void appearanceTypeGeneric(int nHeaderHeight, BorderStyle HeaderBorderStyle, BorderStyle mainPanelBorderStyle, Font captionFont, Font textFont, Font dayFont, Color captionBackground, Color captionForeground, Color mainBackground, Color textColor, Color timelineZoomOutPanelBackground, BorderStyle richTextBorderStyle,
            Color monthFontColor,
            Font monthFont,
             structGradient timelineGradient        )
        {
            // The pin box takes the caption background colour.
            parent.pinBox.BackColor = captionBackground;

            parent.panelHeader.Height = nHeaderHeight;
            parent.panelHeader.BorderStyle = HeaderBorderStyle;
            parent.panel1.BorderStyle = mainPanelBorderStyle;
            parent.captionLabel.Font = captionFont;
            parent.captionLabel.ForeColor = captionForeground;
            CaptionBackgroundColor = captionBackground;
            BackgroundColor = mainBackground;

            RichTextFull rich = (RichTextFull)GetControlIfItExists( parent.panel1, VirtualDesktop.RichTextControlName );
            if (rich != null)
            {
                rich.richText.Font = textFont;
                rich.richText.ForeColor = textColor;
                rich.richText.BorderStyle = richTextBorderStyle;
            }
             // Timeline panels also get the day and month text styles, the zoom-out colour and the
             // gradient.
             if (shapeType == shapetype.Timeline)
            {
                NotePanelTimeline note = ( NotePanelTimeline )parent;
                note.dayTextBrush = new SolidBrush( textColor );
                note.dayTextFont = dayFont;
                note.ZoomOutBackgroundColor = timelineZoomOutPanelBackground;
                note.monthTextBrush = new SolidBrush( monthFontColor );
                note.monthTextFont = monthFont;
                // The parameter shares the field's name, so this. is needed. Writing the field
                // directly skips the TimelineGradient setter's Refresh.
                this.timelineGradient = timelineGradient;
            }
        }

   
    }
}
