/*
 * Collects one timeline entry in a modal dialog with OK and Cancel buttons. Setting myCalendar
 * decides which date controls show: the Gregorian date picker, or month and day lists filled from
 * the calendar with an optional year box. Picking a month refills the day list from that month's
 * length. getDate turns whichever controls are in use into a newGenericDate. The icon list is
 * owner-drawn with the same shapes the timeline draws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrawingTest
{
	/// <summary>
	/// Asks for a timeline entry: its date, icon and caption. A Gregorian calendar takes the date
	/// from dateAdd; any other calendar from its month and day lists (zero-based, so the first
	/// month is index 0) and, when it has years, textYear.
	/// </summary>
	public class fAddDate : System.Windows.Forms.Form
	{
		/// <summary>
		/// Its item index goes straight to NotePanelTimeline.DrawIcon, so the four item texts must
		/// stay in the order of DrawIcon's colors.
		/// </summary>
		public System.Windows.Forms.ComboBox imageComboBox1;
		public System.Windows.Forms.DateTimePicker dateAdd;
		public System.Windows.Forms.TextBox eCaption;
		public System.Windows.Forms.ComboBox textMonth;
		public System.Windows.Forms.ComboBox textDay;
		public System.Windows.Forms.TextBox textYear;
		private System.Windows.Forms.Label labelDate;
		private System.Windows.Forms.Label labelIcon;
		private System.Windows.Forms.Label labelCaption;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Calendar mCalendar;

		public fAddDate()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		/// <summary>
		/// Shows the date picker for the Gregorian calendar, else fills the month list with the
		/// calendar's months; the year box shows only when the calendar has years.
		/// </summary>
		public Calendar myCalendar
		{
			get
			{
				return mCalendar;
			}
			set
			{
				mCalendar = value;
				// A null calendar counts as Gregorian, the same test getDate uses, so the controls
				// shown match the ones getDate reads.
				bool custom = value != null && value.CalendarType != Appearance.calendertype.Gregorian;
				dateAdd.Visible = !custom;
				textMonth.Visible = textDay.Visible = custom;
				textYear.Visible = custom && value.HasYears;
				// Both lists are emptied for every calendar. A custom calendar therefore starts
				// with no month chosen, and it has no days until a month is picked.
				textMonth.Items.Clear();
				textDay.Items.Clear();
				if (custom)
				{
					foreach (Calendar.Month month in value.Months)
					{
						textMonth.Items.Add(month.Name);
					}
				}
			}
		}

		/// <summary>
		/// The date chosen. An unselected month or day gives 0; a calendar without years, or an
		/// empty year, gives NotePanelTimeline.PLOT_DEFAULT_YEAR.
		/// </summary>
		public NotePanelTimeline.newGenericDate getDate()
		{
			if (myCalendar == null || myCalendar.CalendarType == Appearance.calendertype.Gregorian)
			{
				return new NotePanelTimeline.newGenericDate(dateAdd.Value);
			}
			NotePanelTimeline.newGenericDate date = new NotePanelTimeline.newGenericDate();
			// SelectedIndex is -1 when nothing is chosen, so adding 1 gives 0. The third month,
			// index 2, gives Month 3.
			date.Month = textMonth.SelectedIndex + 1;
			date.Day = textDay.SelectedIndex + 1;
			// When TryParse fails it writes 0 into date.Year, and the default year then replaces
			// it. A calendar without years ignores the box.
			if (!myCalendar.HasYears || !int.TryParse(textYear.Text, out date.Year))
			{
				date.Year = NotePanelTimeline.PLOT_DEFAULT_YEAR;
			}
			return date;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelDate = new System.Windows.Forms.Label();
			this.dateAdd = new System.Windows.Forms.DateTimePicker();
			this.textMonth = new System.Windows.Forms.ComboBox();
			this.textDay = new System.Windows.Forms.ComboBox();
			this.textYear = new System.Windows.Forms.TextBox();
			this.labelIcon = new System.Windows.Forms.Label();
			this.imageComboBox1 = new System.Windows.Forms.ComboBox();
			this.labelCaption = new System.Windows.Forms.Label();
			this.eCaption = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelDate
			// 
			this.labelDate.Location = new System.Drawing.Point(12, 15);
			this.labelDate.Name = "labelDate";
			this.labelDate.Size = new System.Drawing.Size(60, 16);
			this.labelDate.TabIndex = 0;
			this.labelDate.Text = "Date:";
			// 
			// dateAdd
			// 
			this.dateAdd.Location = new System.Drawing.Point(80, 12);
			this.dateAdd.Name = "dateAdd";
			this.dateAdd.Size = new System.Drawing.Size(200, 20);
			this.dateAdd.TabIndex = 1;
			// 
			// textMonth
			// 
			this.textMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.textMonth.Location = new System.Drawing.Point(80, 12);
			this.textMonth.Name = "textMonth";
			this.textMonth.Size = new System.Drawing.Size(100, 21);
			this.textMonth.TabIndex = 2;
			this.textMonth.Visible = false;
			this.textMonth.SelectedIndexChanged += new System.EventHandler(this.textMonth_SelectedIndexChanged);
			// 
			// textDay
			// 
			this.textDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.textDay.Location = new System.Drawing.Point(185, 12);
			this.textDay.Name = "textDay";
			this.textDay.Size = new System.Drawing.Size(45, 21);
			this.textDay.TabIndex = 3;
			this.textDay.Visible = false;
			// 
			// textYear
			// 
			this.textYear.Location = new System.Drawing.Point(235, 12);
			this.textYear.Name = "textYear";
			this.textYear.Size = new System.Drawing.Size(45, 20);
			this.textYear.TabIndex = 4;
			this.textYear.Visible = false;
			// 
			// labelIcon
			// 
			this.labelIcon.Location = new System.Drawing.Point(12, 48);
			this.labelIcon.Name = "labelIcon";
			this.labelIcon.Size = new System.Drawing.Size(60, 16);
			this.labelIcon.TabIndex = 5;
			this.labelIcon.Text = "Icon:";
			// 
			// imageComboBox1
			// 
			this.imageComboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.imageComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.imageComboBox1.ItemHeight = 16;
			this.imageComboBox1.Items.AddRange(new object[] {
            "Blue circle",
            "Green diamond",
            "Orange square",
            "Red triangle"});
			this.imageComboBox1.Location = new System.Drawing.Point(80, 45);
			this.imageComboBox1.Name = "imageComboBox1";
			this.imageComboBox1.Size = new System.Drawing.Size(200, 22);
			this.imageComboBox1.TabIndex = 6;
			this.imageComboBox1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.imageComboBox1_DrawItem);
			// 
			// labelCaption
			// 
			this.labelCaption.Location = new System.Drawing.Point(12, 81);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Size = new System.Drawing.Size(60, 16);
			this.labelCaption.TabIndex = 7;
			this.labelCaption.Text = "Caption:";
			// 
			// eCaption
			// 
			this.eCaption.Location = new System.Drawing.Point(80, 78);
			this.eCaption.Name = "eCaption";
			this.eCaption.Size = new System.Drawing.Size(200, 20);
			this.eCaption.TabIndex = 8;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(124, 115);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 9;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(205, 115);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 10;
			this.buttonCancel.Text = "Cancel";
			// 
			// fAddDate
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(294, 151);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.eCaption);
			this.Controls.Add(this.labelCaption);
			this.Controls.Add(this.imageComboBox1);
			this.Controls.Add(this.labelIcon);
			this.Controls.Add(this.textYear);
			this.Controls.Add(this.textDay);
			this.Controls.Add(this.textMonth);
			this.Controls.Add(this.dateAdd);
			this.Controls.Add(this.labelDate);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "fAddDate";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Timeline Entry";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Lists the days of the chosen month, keeping the chosen day while the month holds it.
		/// </summary>
		private void textMonth_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// This is read before Clear, because Clear drops the selection.
			int day = textDay.SelectedIndex;
			textDay.Items.Clear();
			if (textMonth.SelectedIndex < 0)
			{
				return;
			}
			// Only Gregorian calendars use the year. For custom calendars, DaysInMonth returns the
			// month's Days.
			int days = myCalendar.DaysInMonth(NotePanelTimeline.PLOT_DEFAULT_YEAR, textMonth.SelectedIndex + 1);
			for (int i = 1; i <= days; i++)
			{
				textDay.Items.Add(i.ToString());
			}
			// Clamps the old day to the new month. Index 30 (day 31) moving to a 28-day month
			// becomes 27 (day 28), while -1 (no day chosen) stays -1.
			textDay.SelectedIndex = Math.Min(day, days - 1);
		}

		private void imageComboBox1_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			e.DrawBackground();
			// Index is -1 when there is no item to draw, so only the background and focus are
			// painted.
			if (e.Index >= 0)
			{
				NotePanelTimeline.DrawIcon(e.Graphics, e.Index, new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 12, 12));
				using (SolidBrush brush = new SolidBrush(e.ForeColor))
				{
					// The text starts at 18, past the 2-pixel margin and the 12-pixel icon.
					e.Graphics.DrawString(imageComboBox1.Items[e.Index].ToString(), e.Font, brush, e.Bounds.Left + 18, e.Bounds.Top + 1);
				}
			}
			e.DrawFocusRectangle();
		}
	}
}
