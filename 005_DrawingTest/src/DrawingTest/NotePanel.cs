/*
 * Implements a note control on the virtual desktop. Its state lives in an Appearance object that
 * points back to the note, and the desktop is reached as the parent of the note's parent, so most
 * actions assume that nesting. The header's context menu reorders, reshapes, opens, deletes,
 * copies and timeline-links the note by changing that Appearance or calling the desktop. Timeline
 * entries are kept on the timeline's Appearance as four parallel arrays (Files of GUIDs, Dates,
 * Icons, Captions), read and written by the same index. When a BackgroundImage is set, ShapeMe
 * sizes the control to it and cuts a Region that drops mask-coloured and fully transparent pixels.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using VisualDeskLibrary;
using System.Diagnostics;
using System.Threading;
using System.Runtime.CompilerServices;
using System.IO;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
 
namespace DrawingTest
{
	/// <summary>
	/// Summary description for NotePanel.
	/// </summary>
	/// 
	public class NotePanel : System.Windows.Forms.UserControl 
	{
		public delegate string CustomEventHandler(object sender);
		public bool bAbleToResize = true; 

		public const Appearance.appearanceType defaultAppearance = Appearance.appearanceType.Classic;

		public int nBaseWidth = 200;
		public int nBaseHeight = 200;

		public Appearance appearance 
		{
			get
			{
				return mAppearance;
			}
			set
			{
				mAppearance = value;
			}
		}
		private Appearance mAppearance;

		/// <summary>
		/// Forwards to the owning desktop's NeedsSave; with no Parent it reads false and ignores
		/// writes. The setter only writes while the desktop flag is false, so through here the flag
		/// can be raised but never cleared once true.
		/// </summary>
		public bool NotePanelNeedsSave
		{
			get
			{
				if (this.Parent == null)
					return false;
				return ((VirtualDesktop)(this.Parent.Parent)).NeedsSave;
			}
			set
			{
				if (this.Parent == null)
					return;
				if (!((VirtualDesktop)(this.Parent.Parent)).NeedsSave)
				{
					((VirtualDesktop)(this.Parent.Parent)).NeedsSave = value;
				}
			}
		}

		public virtual string[] Files
		{
			get
			{
				return files;
			}
			set
			{
				files = value;
			}
		}

		/// <summary>
		/// Caption colour saved before a flash or hover change and put back afterwards; GuiFlash
		/// and the header hover handlers share it.
		/// </summary>
		private Color oldCaptionColor = Color.Green;
		/// <summary>
		/// Set while ShapeMe runs, so the nested ShapeMe call that setting MaskColor triggers
		/// returns at once.
		/// </summary>
		public bool drawing;
		/// <summary>
		/// Rectangles to cut out of the Region, rebuilt by each ShapeMe run and indexed by the
		/// values in its hash table.
		/// </summary>
		private ArrayList ExcludeRectangles;

		# region windows components

		public System.Windows.Forms.Panel panel1;
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		public System.Windows.Forms.Panel panelHeader;
		public System.Windows.Forms.Label captionLabel;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		protected string[] files;
		public System.Windows.Forms.MenuItem menuAddEditTimeline;
		public System.Windows.Forms.PictureBox pinBox;
		public System.Windows.Forms.Panel panellink;
		private System.Windows.Forms.LinkLabel pagelink;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		public System.Windows.Forms.PictureBox ImageControl;
		private System.Windows.Forms.Timer myTimer;

		# endregion
		public NotePanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The Appearance keeps a reference back to this note.
			mAppearance = new Appearance();
			mAppearance.parent = this;
			this.Leave +=new EventHandler(NotePanel_Leave);
			this.Load +=new EventHandler(NotePanel_Load);
			SetTransparent();
		}
		
		private void NotePanel_Load(object sender, EventArgs e)
		{
			this.captionLabel.DoubleClick +=new EventHandler(captionLabel_DoubleClick);
		}

		/// <summary>
		/// Edits the caption in a modal dialog; an empty entry or Cancel leaves both the caption
		/// and the save flag unchanged. The dialog is disposed afterwards either way.
		/// </summary>
		private void captionLabel_DoubleClick(object sender, EventArgs e)
		{
			VisualDeskLibrary.fCaptionEdit f = new VisualDeskLibrary.fCaptionEdit();
			f.textBox1.Text = this.appearance.Caption;
			f.StartPosition = FormStartPosition.CenterParent;
			if ((f.ShowDialog() == DialogResult.OK))
			{
				if (f.textBox1.Text != "")
				{
					this.appearance.Caption = f.textBox1.Text;
					NotePanelNeedsSave = true;
				}
			}
			f.Dispose();
		}

		public void SetTransparent()
		{
			// Without this style WinForms rejects a BackColor with alpha below 255, such as
			// Color.Transparent.
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

	
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.panellink = new System.Windows.Forms.Panel();
			this.pagelink = new System.Windows.Forms.LinkLabel();
			this.panelHeader = new System.Windows.Forms.Panel();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuAddEditTimeline = new System.Windows.Forms.MenuItem();
			this.pinBox = new System.Windows.Forms.PictureBox();
			this.captionLabel = new System.Windows.Forms.Label();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.panel1.SuspendLayout();
			this.panellink.SuspendLayout();
			this.panelHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pinBox)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.AliceBlue;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.panellink);
			this.panel1.Controls.Add(this.panelHeader);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(0, 0, 1, 2);
			this.panel1.Size = new System.Drawing.Size(160, 132);
			this.panel1.TabIndex = 0;
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// panellink
			// 
			this.panellink.BackColor = System.Drawing.Color.PapayaWhip;
			this.panellink.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panellink.Controls.Add(this.pagelink);
			this.panellink.Dock = System.Windows.Forms.DockStyle.Top;
			this.panellink.Location = new System.Drawing.Point(0, 16);
			this.panellink.Name = "panellink";
			this.panellink.Size = new System.Drawing.Size(155, 17);
			this.panellink.TabIndex = 2;
			this.panellink.Visible = false;
			// 
			// pagelink
			// 
			this.pagelink.AutoSize = true;
			this.pagelink.Location = new System.Drawing.Point(3, 2);
			this.pagelink.Name = "pagelink";
			this.pagelink.Size = new System.Drawing.Size(60, 13);
			this.pagelink.TabIndex = 0;
			this.pagelink.TabStop = true;
			this.pagelink.Text = "Go to page";
			this.pagelink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.pagelink_LinkClicked);
			// 
			// panelHeader
			// 
			this.panelHeader.BackColor = System.Drawing.Color.SkyBlue;
			this.panelHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelHeader.ContextMenu = this.contextMenu1;
			this.panelHeader.Controls.Add(this.pinBox);
			this.panelHeader.Controls.Add(this.captionLabel);
			this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelHeader.Location = new System.Drawing.Point(0, 0);
			this.panelHeader.Name = "panelHeader";
			this.panelHeader.Size = new System.Drawing.Size(155, 16);
			this.panelHeader.TabIndex = 1;
			this.panelHeader.MouseLeave += new System.EventHandler(this.panelHeader_MouseLeave);
			this.panelHeader.MouseEnter += new System.EventHandler(this.panelHeader_MouseEnter);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2,
            this.menuItem3,
            this.menuItem4,
            this.menuItem5,
            this.menuItem6,
            this.menuItem7,
            this.menuAddEditTimeline,
            this.menuItem8,
            this.menuItem9});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "Send to back";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "Bring to front";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "Change to Icon";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 3;
			this.menuItem4.Text = "Change to Box";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "Open File Link";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 5;
			this.menuItem6.Text = "Delete this Note";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 6;
			this.menuItem7.Text = "Copy this Note";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuAddEditTimeline
			// 
			this.menuAddEditTimeline.Index = 7;
			this.menuAddEditTimeline.Text = "Add or Edit this Note on a Timeline";
			this.menuAddEditTimeline.Click += new System.EventHandler(this.menuAddEditTimeline_Click);
			// 
			// pinBox
			// 
			this.pinBox.Dock = System.Windows.Forms.DockStyle.Right;
			this.pinBox.ErrorImage = global::VisualDeskLibrary.Properties.Resources.bullet_arrow_bottom;
			this.pinBox.Image = global::VisualDeskLibrary.Properties.Resources.bullet_arrow_bottom;
			this.pinBox.InitialImage = global::VisualDeskLibrary.Properties.Resources.bullet_arrow_bottom;
			this.pinBox.Location = new System.Drawing.Point(138, 0);
			this.pinBox.Name = "pinBox";
			this.pinBox.Size = new System.Drawing.Size(15, 14);
			this.pinBox.TabIndex = 1;
			this.pinBox.TabStop = false;
			this.pinBox.Click += new System.EventHandler(this.pinBox_Click);
			// 
			// captionLabel
			// 
			this.captionLabel.BackColor = System.Drawing.Color.Transparent;
			this.captionLabel.ContextMenu = this.contextMenu1;
			this.captionLabel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.captionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.captionLabel.Location = new System.Drawing.Point(0, 0);
			this.captionLabel.Name = "captionLabel";
			this.captionLabel.Size = new System.Drawing.Size(153, 14);
			this.captionLabel.TabIndex = 0;
			this.captionLabel.Tag = "none";
			this.captionLabel.MouseLeave += new System.EventHandler(this.panelHeader_MouseLeave);
			this.captionLabel.MouseEnter += new System.EventHandler(this.panelHeader_MouseEnter);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 8;
			this.menuItem8.Text = "Show All Timeline Notes";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 9;
			this.menuItem9.Text = "Hide All Timeline Notes";
			this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click_1);
			// 
			// NotePanel
			// 
			this.Controls.Add(this.panel1);
			this.Name = "NotePanel";
			this.Size = new System.Drawing.Size(160, 132);
			this.Tag = "none";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NotePanel_KeyPress);
			this.Enter += new System.EventHandler(this.NotePanel_Enter);
			this.MouseEnter += new System.EventHandler(this.NotePanel_MouseEnter);
			this.panel1.ResumeLayout(false);
			this.panellink.ResumeLayout(false);
			this.panellink.PerformLayout();
			this.panelHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pinBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Order is shifted by one per click alongside the z-order change; sending back twice from
		/// 0 gives -2.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			this.SendToBack();
			this.appearance.Order -= 1;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.BringToFront();
			this.appearance.Order += 1;
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			SwapToIconMode();
		}
		public void SwapToIconMode()
		{
			appearance.shapeMode = Appearance.mode.Icon;
		}

		/// <summary>
		/// File-type shapes stay as icons: box mode is refused with a message.
		/// </summary>
		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			if (appearance.ShapeType == Appearance.shapetype.File)
			{
				MessageBox.Show("File links cannot be expanded");
				return;
			}
			appearance.shapeMode = Appearance.mode.Normal;
		}



		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

		/// <summary>
		/// Opens the linked path through the shell, so a document opens in its associated program;
		/// an empty File does nothing. Disposing the Process object leaves the started program
		/// running.
		/// </summary>
		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			if (this.appearance.File != "")
			{
				Process ps = new Process();
				ps.StartInfo.UseShellExecute = true;
				ps.StartInfo.FileName = this.appearance.File;
				ps.Start();
				ps.Dispose();
			}
		}

		/// <summary>
		/// After Yes the note disposes itself, which also removes it from its parent's controls.
		/// </summary>
		private void menuItem6_Click(object sender, EventArgs e)
		{
	
			DialogResult result = MessageBox.Show("Are you sure?","Delete Confirmation", MessageBoxButtons.YesNo);
			if (result == DialogResult.Yes ) 
			{
				Dispose();
			}

		}

		private void menuItem7_Click(object sender, EventArgs e)
		{
			// A copy of the appearance, not this note's own, so Paste works once the note is gone.
			((VirtualDesktop)this.Parent.Parent).Copy = ((VirtualDesktop)this.Parent.Parent).LoadScrapbookSetAppearance(new Appearance(), this.appearance);
		}

		/// <summary>
		/// Adds this note to the canvas timeline, or edits its existing entry, through the fAddDate
		/// dialog. Called on a note, it finds the canvas's NotePanelTimeline and stops with a
		/// message if there is none; called on a timeline, a new temporary Note is created on OK
		/// and becomes the entry.
		/// </summary>
		private void menuAddEditTimeline_Click(object sender, EventArgs e)
		{
			VirtualDesktop df = (VirtualDesktop)this.Parent.Parent;
			fAddDate f = new fAddDate();
			f.imageComboBox1.SelectedIndex = 0;
			NotePanelTimeline tl = null;
			if (appearance.ShapeType != Appearance.shapetype.Timeline)
			{
				tl = (NotePanelTimeline)Appearance.GetControlIfItExists(df.Canvas, "NotePanelTimeline");
				if (tl == null)
				{
					MessageBox.Show("No timeline");
					f.Dispose();
					return;
				}
			
				// The dialog starts at the timeline's start date with the time dropped.
				f.dateAdd.Value = new DateTime(tl.startDate.Year,
					tl.startDate.Month,
					tl.startDate.Day);
				f.eCaption.Text = appearance.Caption;
			}
			else
			{
				tl = (NotePanelTimeline)this;

				f.dateAdd.Value = new DateTime(tl.startDate.Year,
					tl.startDate.Month,
					tl.startDate.Day);
			}
			f.myCalendar = tl.calendar;

			// An existing entry is found by the note's GUID in the timeline's Files, and the same
			// index reads Dates, Icons and Captions; Files [g1, g2] with this GUID g2 gives index
			// 1.
			if (appearance.TimelineGUID != "")
			{
				df.Log("Editing Timeline Entry");
				DateTime dt_old = f.dateAdd.Value;
				if ((tl.appearance.Files != null) && (Array.IndexOf(tl.appearance.Files, appearance.GUID) >= 0))
				{
					int index = Array.IndexOf(tl.appearance.Files, appearance.GUID);

					// Dates are stored with DateTime.ToString and read back with DateTime.Parse,
					// both using the current culture.
					dt_old = DateTime.Parse(tl.appearance.Dates[index]);

					f.imageComboBox1.SelectedIndex = tl.appearance.Icons[index];
					f.eCaption.Text = tl.appearance.Captions[index];
                    if(tl.calendar.CalendarType != Appearance.calendertype.Gregorian)
					{
						// Non-Gregorian calendars use day and month lists with zero-based indexes,
						// so day 5 is SelectedIndex 4.
						f.textMonth.SelectedIndex = dt_old.Month - 1;
						f.textYear.Text = dt_old.Year.ToString();
						f.textDay.SelectedIndex = dt_old.Day - 1;
					}
					else
					{
						f.dateAdd.Value = dt_old;
					}
				}
			}

			if (f.ShowDialog() == DialogResult.OK)
			{
				NotePanel panel;
				panel = this;
				// On the timeline itself a new Note is created to hold the entry and marked
				// Temporary.
				if (appearance.ShapeType == Appearance.shapetype.Timeline)
				{
					panel = df.AddShape(Appearance.shapetype.Note, "", this.Left, this.Height);
					panel.appearance.ViewState = Appearance.viewstate.Temporary;
				}
				panel.appearance.TimelineGUID = tl.appearance.GUID;

				DateTime entryDate = f.dateAdd.Value;
                if(tl.calendar.CalendarType != Appearance.calendertype.Gregorian)
				{
					NotePanelTimeline.newGenericDate calendarDate = f.getDate();
					
					// A day or month of zero or below is replaced by 1 after a message; other
					// out-of-range values are not checked here and make the DateTime constructor
					// throw.
					if(calendarDate.Day <= 0 || calendarDate.Month <= 0)
					{
						MessageBox.Show("You entered an invalid entry. Set to first day of first month;");
						calendarDate.Day = 1;
						calendarDate.Month = 1;
					}
				
						entryDate = new DateTime(calendarDate.Year,calendarDate.Month,calendarDate.Day);

				}
				// Drops the time of day, so every stored date carries midnight.
				entryDate = new DateTime(entryDate.Year,entryDate.Month,entryDate.Day);
				panel.appearance.makeDateString(entryDate.Year, entryDate.Month, entryDate.Day);

				// The arrays are copied into lists so an entry can be replaced or appended, then
				// written back as fresh arrays.
				ArrayList dates = new ArrayList();
				ArrayList guids = new ArrayList();
				ArrayList captions = new ArrayList(); 
				ArrayList icons = new ArrayList();

				if (tl.appearance.Files != null)
				{
					foreach (string guid in tl.appearance.Files)
						guids.Add(guid);
				}
				if (tl.appearance.Dates != null)
				{
					foreach (string date in tl.appearance.Dates)
						dates.Add(date);
				}
				if (tl.appearance.Icons != null)
				{
					foreach (int icon in tl.appearance.Icons)
						icons.Add(icon);
				}
				if (tl.appearance.Captions != null)
				{
					foreach (string caption in tl.appearance.Captions)
						captions.Add(caption);
				}


				

				// A GUID already listed updates its entry in place; a new one is appended to the
				// end of all four lists, keeping them aligned.
				if (guids.IndexOf(panel.appearance.GUID) >= 0)
				{
					int index = guids.IndexOf(panel.appearance.GUID);

					dates[index] = entryDate.ToString();
					icons[index] = f.imageComboBox1.SelectedIndex;
					captions[index] = f.eCaption.Text;
				
				}
				else
				{
					guids.Add(panel.appearance.GUID);
					dates.Add(entryDate.ToString());
					icons.Add(f.imageComboBox1.SelectedIndex);
					captions.Add(f.eCaption.Text);
				}

				tl.appearance.Files = new string[guids.Count];
				guids.CopyTo(tl.appearance.Files);
				tl.appearance.Captions = new string[captions.Count];
				captions.CopyTo(tl.appearance.Captions);
				tl.appearance.Icons = new int[icons.Count];
				icons.CopyTo(tl.appearance.Icons);
				tl.appearance.Dates = new string[dates.Count];
				dates.CopyTo(tl.appearance.Dates);

				// The timeline keeps the note last added or edited, then repaints.
				tl.lastOpenNote = panel;
				
				tl.Refresh();
			}
			f.Dispose();
		}

		/// <summary>
		/// Turns the caption black until the first 100 ms tick, when myTimer_Tick restores the
		/// saved colour and drops the timer. A flash already running is left to finish.
		/// </summary>
		public void GuiFlash()
		{
			if (myTimer != null)
				return;
			oldCaptionColor = captionLabel.BackColor;
			captionLabel.BackColor = Color.Black;
			myTimer = new System.Windows.Forms.Timer();
			myTimer.Tick +=new EventHandler(myTimer_Tick);
			myTimer.Interval=100;
			myTimer.Start();
		}
		private void contextRichEdit_Popup(object sender, System.EventArgs e)
		{

		}

		private void menuItem9_Click(object sender, System.EventArgs e)
		{
		}

		private void menuItem10_Click(object sender, System.EventArgs e)
		{
		}

		private void menuItem11_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Whenever focus leaves the note, the caret position of the rich text editor in panel1, if
		/// one exists, is saved to the Appearance.
		/// </summary>
		private void NotePanel_Leave(object sender, EventArgs e)
		{
			SetPosition();
		}

		public void SetPosition()
		{
			VisualDeskLibrary.RichTextFull editor = (VisualDeskLibrary.RichTextFull)Appearance.GetControlIfItExists(panel1, VirtualDesktop.RichTextControlName);
			if (editor != null)
				appearance.PositionInTextBox = editor.richText.SelectionStart;
		}

		/// <summary>
		/// Runs once per flash: the timer is stopped and set to null, which lets GuiFlash start the
		/// next one.
		/// </summary>
		private void myTimer_Tick(object sender, EventArgs e)
		{
			captionLabel.BackColor = oldCaptionColor;
			myTimer.Stop();
			myTimer = null;
		}

		private void panelHeader_MouseEnter(object sender, EventArgs e)
		{
			// Remembers the current colour so MouseLeave can restore it; Mono enters the caption
			// while still in the header, when the flash colour is already on.
			if (appearance.Flash && captionLabel.BackColor != appearance.FlashColor)
			{
				this.oldCaptionColor = captionLabel.BackColor;
				captionLabel.BackColor = appearance.FlashColor;
			}
		}

		/// <summary>
		/// Shared by the header and caption; the colour saved on MouseEnter is restored only while
		/// Flash is on.
		/// </summary>
		private void panelHeader_MouseLeave(object sender, EventArgs e)
		{
			if (appearance.Flash)
			{
				captionLabel.BackColor = oldCaptionColor;
			}
		}

		#region New RichText Control

		/// <summary>
		/// Handlers receive the note's Appearance as their sender argument, not the note, and the
		/// string they return is ignored. The Synchronized accessors lock on this instance while
		/// the handler list changes.
		/// </summary>
		public virtual event CustomEventHandler LinkClicked        // event
		{
			// base class event invocation thread safe
			[MethodImplAttribute(MethodImplOptions.Synchronized)] 
			add { _LinkClicked += value; }
			[MethodImplAttribute(MethodImplOptions.Synchronized)] 
			remove { _LinkClicked -= value; }
		}

		/// <summary>
		/// Raised from the Go to page link; does nothing with no subscribers.
		/// </summary>
		public void OnLinkClicked()
		{
			if (_LinkClicked != null)
			{
				_LinkClicked(appearance);
			}
		}

		private CustomEventHandler _LinkClicked;

		#endregion
		#region MaskColor Changed

		/// <summary>
		/// EventHandler. 
		/// </summary>
		public event System.EventHandler MaskColorChanged
		{
			// base class event invocation thread safe 
			[MethodImplAttribute(MethodImplOptions.Synchronized)] 
			add { ColorChanged += value; }
			[MethodImplAttribute(MethodImplOptions.Synchronized)] 
			remove { ColorChanged -= value; }
		}

		private System.EventHandler ColorChanged;
		#endregion

		#region Mask Color
		[Description("Sets the MaskColor property to the color of the bottom left pixel of the BackgroundImage."),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(true)]
		public bool AutoMask
		{
			get
			{
				return autoMask;
			}
			// Every set, even to the same value, reshapes the control and raises MaskColorChanged.
			set
			{
				autoMask = value;
				this.OnMaskColorChanged(EventArgs.Empty);
			}
		}
		private bool autoMask = true;

		[Description("gets/sets the color used to apply transparency to the control. AutoMask must be set to false if you want control of this property."),
		DefaultValue(typeof(Color), "Transparent")]
		public Color MaskColor
		{
			get
			{
				return maskColor;
			}
			set
			{
				// An equal colour returns early with no reshape or event; with AutoMask on,
				// ShapeMe overwrites this value from the image.
				if (maskColor.Equals(value)) return;
				maskColor=value;
				this.OnMaskColorChanged(EventArgs.Empty);
			}
		}
		private Color maskColor = Color.Transparent;
		#endregion

		/// <summary>
		/// A new image resizes and reshapes the control before it repaints.
		/// </summary>
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged (e);
			ShapeMe();
			this.Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// With a background image the size snaps back to the image size, so the note cannot be
			// resized away from it; without one resizing is free.
			if (this.BackgroundImage == null) return;
			this.Size = this.BackgroundImage.Size;
		}

		protected void OnMaskColorChanged(EventArgs e)
		{
			ShapeMe();
			if (ColorChanged != null)
				ColorChanged(this, e);
		}

		/// <summary>
		/// Builds the Region from BackgroundImage: each row is scanned for runs of pixels matching
		/// MaskColor or with zero alpha, runs are merged downwards into rectangles, and those are
		/// excluded from the full-size region. With no image the Region is cleared.
		/// </summary>
		private void ShapeMe() 
		{

			if (drawing) return;
			drawing = true;

			if (this.BackgroundImage == null) 
			{
				this.Region = null;
				drawing = false;
				return;
			} 
			this.Size = this.BackgroundImage.Size;
			// Setting MaskColor calls OnMaskColorChanged, which re-enters ShapeMe; the drawing
			// flag makes that call return, but MaskColorChanged is still raised.
			if (AutoMask) MaskColor = ((Bitmap)this.BackgroundImage).GetPixel(0, this.Height-1);
		
			System.Drawing.Rectangle r = System.Drawing.Rectangle.FromLTRB(0, 0, this.Width-1, this.Height-1);
			Region region = new Region(r);

			Bitmap bm = new Bitmap(this.BackgroundImage);
			// Locked as 32bpp ARGB, each pixel is one 4-byte int at Stride*y + 4*x, which
			// Color.FromArgb reads as ARGB.
			BitmapData bmd = bm.LockBits(r, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			
			int x = 0;
			int y=0;
			
			Color currentColor;
			Rectangle rect;
			Hashtable rHT = new Hashtable();
			
			ExcludeRectangles=new ArrayList();

			for (y = 0; y <= bmd.Height - 1; y += 1) 
			{
				rect = new Rectangle(0, y, 0, 1);
				currentColor = Color.Transparent;
				
				for (x = 0; x <= bmd.Width - 1; x += 1) 
				{
					Color color = Color.FromArgb(Marshal.ReadInt32(bmd.Scan0, (bmd.Stride * y) + (4 * x)));

					// A masked pixel extends the run when its ARGB equals the previous pixel's;
					// otherwise the run so far is flushed and a 1-pixel run starts at x. Equal
					// masked pixels at x 2, 3, 4 of row 0 after an opaque x 1 give one rectangle
					// (2,0,3,1).
					if (color.ToArgb() == MaskColor.ToArgb() || color.A == 0) 
					{
						if (color.ToArgb() == currentColor.ToArgb()) 
						{
							rect.Width += 1;
						} 
						else 
						{
							UpdateRectangles(rHT, rect);
							rect = new Rectangle(x, y, 1, 1);
							currentColor = Color.Transparent;
						}
					} 

					currentColor = color;
				}
				// Flushes the row's last run; a zero-width run is ignored by UpdateRectangles.
				UpdateRectangles(rHT, rect);
			}

			bm.UnlockBits(bmd);
			bm.Dispose();

			if (ExcludeRectangles.Count > 0) 
			{
				using (GraphicsPath gp = new GraphicsPath())
				{
					gp.AddRectangles((Rectangle[])ExcludeRectangles.ToArray(typeof(Rectangle)));
					region.Exclude(gp);
				}
			}

			this.Region = region;
			drawing = false;
		}

		/// <summary>
		/// Merges a 1-pixel-high run into the rectangle directly above when that one ends on the
		/// previous row with the same left and width; otherwise the run becomes a new rectangle.
		/// Keys are (left, bottom, width), re-keyed with the new bottom after each merge, so runs
		/// (5,0,3,1) and (5,1,3,1) become one rectangle (5,0,3,2).
		/// </summary>
		private void UpdateRectangles(Hashtable rectHT, Rectangle newRect) 
		{
			if (newRect.Width == 0) return;
			int htIndex;
			RectangleCheck newRectCheck = new RectangleCheck(newRect.Left, newRect.Bottom-1, newRect.Width);

			if (rectHT.Contains(newRectCheck)) 
			{
				//one of the rectangles 1 pixel above this one is the same width and left
				
				htIndex = (int)rectHT[newRectCheck];
				rectHT.Remove(newRectCheck);
				Rectangle rTemp = (Rectangle)ExcludeRectangles[htIndex];
				rTemp.Height += 1;
				ExcludeRectangles[htIndex] = rTemp;
			} 
			else 
			{
				// The table and ExcludeRectangles always hold the same count here, since a merge
				// removes one key and adds one, so Count is the new rectangle's list index.
				htIndex = rectHT.Count;
				ExcludeRectangles.Add(newRect);
			}
			rectHT.Add(new RectangleCheck(newRect.Left, newRect.Bottom, newRect.Width), htIndex);
		}
		private void NotePanel_Enter(object sender, System.EventArgs e)
		{
		}

		private void NotePanel_MouseEnter(object sender, EventArgs e)
		{
			
		}

		private void pinBox_Click(object sender, EventArgs e)
		{
			// The pin marks the note Pinned in its Appearance.
			this.appearance.ViewState = Appearance.viewstate.Pinned;
		}

		private void pagelink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			OnLinkClicked();
		}

		private void NotePanel_KeyPress(object sender, KeyPressEventArgs e)
		{
			
		}

		/// <summary>
		/// On a timeline, opens a note window for each GUID in Files; a null Files opens none.
		/// </summary>
		private void menuItem8_Click(object sender, EventArgs e)
		{
			if (appearance.ShapeType == Appearance.shapetype.Timeline)
			{
				VirtualDesktop df = (VirtualDesktop)this.Parent.Parent;
				foreach (string guid in appearance.Files ?? new string[0])
				{
					df.OpenNoteWindow(guid, this, 0, 0, false);
				}
			}
			else
				MessageBox.Show("This is not a timeline note.");
			
		}

		/// <summary>
		/// On a timeline, sets each listed note that the desktop still finds to Pinned; GUIDs with
		/// no panel are skipped.
		/// </summary>
		private void menuItem9_Click_1(object sender, EventArgs e)
		{
			if (appearance.ShapeType == Appearance.shapetype.Timeline)
			{
				VirtualDesktop df = (VirtualDesktop)this.Parent.Parent;
                NotePanel panel;
				foreach (string guid in appearance.Files ?? new string[0])
				{
					panel = df.GetPanelByGUID(guid);
					if (panel != null)
						panel.appearance.ViewState = Appearance.viewstate.Pinned;
				}
			}
			else
				MessageBox.Show("This is not a timeline note.");
		}
		#region struct
		/// <summary>
		/// Hashtable key for ShapeMe's merge; as a struct it compares and hashes by Width and
		/// BottomLeft, so equal fields find the same entry.
		/// </summary>
		private struct RectangleCheck 
		{

			public RectangleCheck(int left, int bottom, int width) 
			{
				BottomLeft = new System.Drawing.Point(left,bottom);
				Width=width;
			}
			public int Width;
			public System.Drawing.Point BottomLeft;
		}
		#endregion
	}
}
