using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DrawingTest
{
	/// <summary>
	/// A timeline docked along the top of the desk. The days panel draws one column per day from
	/// startDate with the entries held in the appearance (Files holds the notes' GUIDs; Dates,
	/// Icons and Captions the rest, one index per entry), and a click on an entry opens its note
	/// below the timeline. The zoomed-out panel shows the month of startDate. "&lt;" and "&gt;"
	/// move the start date a week, "&lt;&lt;" and "&gt;&gt;" a month, and a click on a day of the
	/// month starts the timeline there.
	/// </summary>
	public class NotePanelTimeline : NotePanel
	{
		/// <summary>
		/// The year of every date on a calendar without years (plot.xml).
		/// </summary>
		public const int PLOT_DEFAULT_YEAR = 2000;
		private const int DAY_WIDTH = 90;
		private const int ICON_SIZE = 12;

		/// <summary>
		/// A date of the timeline's calendar; Month and Day are 1-based.
		/// </summary>
		public struct newGenericDate
		{
			public int Year;
			public int Month;
			public int Day;

			public newGenericDate(DateTime date)
			{
				Year = date.Year;
				Month = date.Month;
				Day = date.Day;
			}
		}

		/// <summary>
		/// Where an entry is drawn on the days panel, with the index of its entry.
		/// </summary>
		private struct EntryArea
		{
			public Rectangle Area;
			public int Index;
		}

		public newGenericDate startDate
		{
			get
			{
				return mStartDate;
			}
			set
			{
				mStartDate = value;
			}
		}
		private newGenericDate mStartDate = new newGenericDate(DateTime.Today);
		public Calendar calendar;
		public NotePanel lastOpenNote;
		public Brush dayTextBrush = Brushes.Black;
		public Font dayTextFont = new Font("Times", 8);
		public Brush monthTextBrush = Brushes.Red;
		public Font monthTextFont = new Font("Georgia", 20, FontStyle.Italic);

		public Color ZoomOutBackgroundColor
		{
			get
			{
				return panelZoomOut.BackColor;
			}
			set
			{
				panelZoomOut.BackColor = value;
			}
		}

		public NotePanelTimeline() : base()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelDays = new System.Windows.Forms.Panel();
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonForward = new System.Windows.Forms.Button();
			this.panelZoomOut = new System.Windows.Forms.Panel();
			this.buttonPrevMonth = new System.Windows.Forms.Button();
			this.buttonNextMonth = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.panelDays.SuspendLayout();
			this.panelZoomOut.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panelZoomOut);
			this.panel1.Controls.Add(this.panelDays);
			this.panel1.Size = new System.Drawing.Size(600, 200);
			this.panel1.Controls.SetChildIndex(this.panelZoomOut, 0);
			this.panel1.Controls.SetChildIndex(this.panelDays, 0);
			// 
			// panelDays
			// 
			this.panelDays.Controls.Add(this.buttonBack);
			this.panelDays.Controls.Add(this.buttonForward);
			this.panelDays.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelDays.Location = new System.Drawing.Point(0, 16);
			this.panelDays.Name = "panelDays";
			this.panelDays.Size = new System.Drawing.Size(596, 98);
			this.panelDays.TabIndex = 3;
			this.panelDays.Paint += new System.Windows.Forms.PaintEventHandler(this.panelDays_Paint);
			this.panelDays.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelDays_MouseClick);
			// 
			// buttonBack
			// 
			this.buttonBack.Dock = System.Windows.Forms.DockStyle.Left;
			this.buttonBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonBack.Location = new System.Drawing.Point(0, 0);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(18, 98);
			this.buttonBack.TabIndex = 0;
			this.buttonBack.Text = "<";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// buttonForward
			// 
			this.buttonForward.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonForward.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonForward.Location = new System.Drawing.Point(578, 0);
			this.buttonForward.Name = "buttonForward";
			this.buttonForward.Size = new System.Drawing.Size(18, 98);
			this.buttonForward.TabIndex = 1;
			this.buttonForward.Text = ">";
			this.buttonForward.Click += new System.EventHandler(this.buttonForward_Click);
			// 
			// panelZoomOut
			// 
			this.panelZoomOut.BackColor = System.Drawing.Color.LightBlue;
			this.panelZoomOut.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelZoomOut.Controls.Add(this.buttonPrevMonth);
			this.panelZoomOut.Controls.Add(this.buttonNextMonth);
			this.panelZoomOut.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelZoomOut.Location = new System.Drawing.Point(0, 114);
			this.panelZoomOut.Name = "panelZoomOut";
			this.panelZoomOut.Size = new System.Drawing.Size(596, 80);
			this.panelZoomOut.TabIndex = 4;
			this.panelZoomOut.Paint += new System.Windows.Forms.PaintEventHandler(this.panelZoomOut_Paint);
			this.panelZoomOut.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelZoomOut_MouseClick);
			// 
			// buttonPrevMonth
			// 
			this.buttonPrevMonth.Dock = System.Windows.Forms.DockStyle.Left;
			this.buttonPrevMonth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonPrevMonth.Location = new System.Drawing.Point(0, 0);
			this.buttonPrevMonth.Name = "buttonPrevMonth";
			this.buttonPrevMonth.Size = new System.Drawing.Size(32, 78);
			this.buttonPrevMonth.TabIndex = 0;
			this.buttonPrevMonth.Text = "<<";
			this.buttonPrevMonth.Click += new System.EventHandler(this.buttonPrevMonth_Click);
			// 
			// buttonNextMonth
			// 
			this.buttonNextMonth.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonNextMonth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonNextMonth.Location = new System.Drawing.Point(562, 0);
			this.buttonNextMonth.Name = "buttonNextMonth";
			this.buttonNextMonth.Size = new System.Drawing.Size(32, 78);
			this.buttonNextMonth.TabIndex = 1;
			this.buttonNextMonth.Text = ">>";
			this.buttonNextMonth.Click += new System.EventHandler(this.buttonNextMonth_Click);
			// 
			// NotePanelTimeline
			// 
			this.Name = "NotePanelTimeline";
			this.Size = new System.Drawing.Size(600, 200);
			this.panel1.ResumeLayout(false);
			this.panelDays.ResumeLayout(false);
			this.panelZoomOut.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public System.Windows.Forms.Panel panelZoomOut;
		private System.Windows.Forms.Panel panelDays;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Button buttonForward;
		private System.Windows.Forms.Button buttonPrevMonth;
		private System.Windows.Forms.Button buttonNextMonth;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Redraws the days and the month from startDate.
		/// </summary>
		public void RefreshMe()
		{
			panelDays.Invalidate();
			panelZoomOut.Invalidate();
		}

		/// <summary>
		/// NotePanel refreshes the timeline after changing its entries; Mono does not always
		/// repaint both panels for it.
		/// </summary>
		public override void Refresh()
		{
			RefreshMe();
			base.Refresh();
		}

		/// <summary>
		/// Run when a calendar is loaded: a start date the calendar does not hold moves to the
		/// first day of that year.
		/// </summary>
		public void ResetTimeline()
		{
			if (!Holds(mStartDate))
			{
				mStartDate.Month = 1;
				mStartDate.Day = 1;
			}
			RefreshMe();
		}

		/// <summary>
		/// Draws timeline icon nIcon (an index of fAddDate's imageComboBox1) in r: a blue circle,
		/// a green diamond, an orange square or a red triangle.
		/// </summary>
		internal static void DrawIcon(Graphics g, int nIcon, Rectangle r)
		{
			Color[] colors = { Color.RoyalBlue, Color.SeaGreen, Color.DarkOrange, Color.Firebrick };
			int i = Math.Abs(nIcon) % colors.Length;
			Point middle = new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
			using (SolidBrush brush = new SolidBrush(colors[i]))
			{
				switch (i)
				{
					case 0:
						g.FillEllipse(brush, r);
						break;
					case 1:
						g.FillPolygon(brush, new Point[] { new Point(middle.X, r.Top), new Point(r.Right, middle.Y), new Point(middle.X, r.Bottom), new Point(r.Left, middle.Y) });
						break;
					case 2:
						g.FillRectangle(brush, r);
						break;
					default:
						g.FillPolygon(brush, new Point[] { new Point(middle.X, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) });
						break;
				}
			}
		}

		private bool Holds(newGenericDate date)
		{
			return date.Month >= 1 && date.Month <= calendar.Months.Length && date.Day >= 1 && date.Day <= calendar.DaysInMonth(date.Year, date.Month);
		}

		private newGenericDate NextDay(newGenericDate date)
		{
			date.Day++;
			if (date.Day > calendar.DaysInMonth(date.Year, date.Month))
			{
				date.Day = 1;
				date.Month++;
				if (date.Month > calendar.Months.Length)
				{
					date.Month = 1;
					date.Year++;
				}
			}
			return date;
		}

		private newGenericDate PreviousDay(newGenericDate date)
		{
			date.Day--;
			if (date.Day < 1)
			{
				date.Month--;
				if (date.Month < 1)
				{
					date.Month = calendar.Months.Length;
					date.Year--;
				}
				date.Day = calendar.DaysInMonth(date.Year, date.Month);
			}
			return date;
		}

		/// <summary>
		/// Through the appearance, so the new start date is saved with the desk; a calendar without
		/// years never leaves the year it starts in.
		/// </summary>
		private void SetStartDate(newGenericDate date)
		{
			if (calendar.HasYears || date.Year == startDate.Year)
			{
				appearance.timelineStartDate = new DateTime(date.Year, date.Month, date.Day);
			}
		}

		private void MoveDays(int nDays)
		{
			newGenericDate date = startDate;
			for (int i = 0; i < Math.Abs(nDays); i++)
			{
				newGenericDate next = nDays > 0 ? NextDay(date) : PreviousDay(date);
				if (!calendar.HasYears && next.Year != startDate.Year)
				{
					break;
				}
				date = next;
			}
			SetStartDate(date);
		}

		private void MoveMonths(int nMonths)
		{
			newGenericDate date = startDate;
			date.Day = 1;
			date.Month += nMonths;
			if (date.Month < 1)
			{
				date.Month = calendar.Months.Length;
				date.Year--;
			}
			if (date.Month > calendar.Months.Length)
			{
				date.Month = 1;
				date.Year++;
			}
			SetStartDate(date);
		}

		/// <summary>
		/// The indexes of the entries on date. Dates were written by DateTime.ToString, and are
		/// read back as NotePanel reads them.
		/// </summary>
		private List<int> EntriesOn(newGenericDate date)
		{
			List<int> found = new List<int>();
			string[] dates = appearance.Dates;
			if (dates == null || appearance.Files == null)
			{
				return found;
			}
			for (int i = 0; i < dates.Length; i++)
			{
				DateTime dt;
				if (DateTime.TryParse(dates[i], out dt) && dt.Year == date.Year && dt.Month == date.Month && dt.Day == date.Day)
				{
					found.Add(i);
				}
			}
			return found;
		}

		private Rectangle DaysArea()
		{
			return Rectangle.FromLTRB(buttonBack.Right, 0, buttonForward.Left, panelDays.ClientSize.Height);
		}

		/// <summary>
		/// One day per column of the days panel, from startDate; a calendar without years ends
		/// with its last day.
		/// </summary>
		private List<newGenericDate> ShownDays()
		{
			List<newGenericDate> days = new List<newGenericDate>();
			if (calendar == null || !Holds(startDate))
			{
				return days;
			}
			Rectangle area = DaysArea();
			newGenericDate date = startDate;
			for (int x = area.Left; x < area.Right; x += DAY_WIDTH)
			{
				if (!calendar.HasYears && date.Year != startDate.Year)
				{
					break;
				}
				days.Add(date);
				date = NextDay(date);
			}
			return days;
		}

		/// <summary>
		/// A day's entries stack below its day and month, each an icon and its caption.
		/// </summary>
		private List<EntryArea> LayoutEntries()
		{
			List<EntryArea> areas = new List<EntryArea>();
			int x = DaysArea().Left;
			foreach (newGenericDate date in ShownDays())
			{
				int y = 30;
				foreach (int i in EntriesOn(date))
				{
					EntryArea entry = new EntryArea();
					entry.Area = new Rectangle(x + 2, y, DAY_WIDTH - 4, ICON_SIZE + 2);
					entry.Index = i;
					areas.Add(entry);
					y += ICON_SIZE + 4;
				}
				x += DAY_WIDTH;
			}
			return areas;
		}

		private void panelDays_Paint(object sender, PaintEventArgs e)
		{
			Rectangle area = DaysArea();
			if (area.Width <= 0 || area.Height <= 0)
			{
				return;
			}
			Graphics g = e.Graphics;
			g.SetClip(area);
			Appearance.structGradient gradient = appearance.TimelineGradient;
			using (LinearGradientBrush back = new LinearGradientBrush(area, gradient.Color1, gradient.Color2, gradient.GradientMode))
			{
				g.FillRectangle(back, area);
			}
			int x = area.Left;
			foreach (newGenericDate date in ShownDays())
			{
				g.DrawLine(Pens.Gray, x, 0, x, area.Bottom);
				g.DrawString(date.Day.ToString(), dayTextFont, dayTextBrush, x + 2, 2);
				// The first column and each first day name their month in the row below.
				if (date.Day == 1 || x == area.Left)
				{
					g.DrawString(calendar.MonthName(date.Month) + (calendar.HasYears ? " " + date.Year : ""), dayTextFont, dayTextBrush, x + 2, 15);
				}
				x += DAY_WIDTH;
			}
			string open = lastOpenNote == null ? null : lastOpenNote.appearance.GUID;
			StringFormat oneLine = new StringFormat(StringFormatFlags.NoWrap);
			oneLine.Trimming = StringTrimming.EllipsisCharacter;
			foreach (EntryArea entry in LayoutEntries())
			{
				Rectangle r = entry.Area;
				DrawIcon(g, appearance.Icons[entry.Index], new Rectangle(r.Left + 1, r.Top + 1, ICON_SIZE, ICON_SIZE));
				g.DrawString(appearance.Captions[entry.Index], dayTextFont, dayTextBrush, new RectangleF(r.Left + ICON_SIZE + 3, r.Top, r.Width - ICON_SIZE - 3, r.Height), oneLine);
				if (appearance.Files[entry.Index] == open)
				{
					g.DrawRectangle(Pens.Black, r);
				}
			}
		}

		/// <summary>
		/// Opens the clicked entry's note just below the timeline, under the entry.
		/// </summary>
		private void panelDays_MouseClick(object sender, MouseEventArgs e)
		{
			foreach (EntryArea entry in LayoutEntries())
			{
				if (entry.Area.Contains(e.Location))
				{
					Point p = this.Parent.PointToClient(panelDays.PointToScreen(entry.Area.Location));
					((VirtualDesktop)this.Parent.Parent).OpenNoteWindow(appearance.Files[entry.Index], this, Math.Max(1, p.X), this.Bottom + 1);
					RefreshMe();
					return;
				}
			}
		}

		/// <summary>
		/// A day of startDate's month; the days share the width between the month buttons.
		/// </summary>
		private Rectangle MonthDayArea(int nDay, int nDays)
		{
			int left = buttonPrevMonth.Right + 4;
			int width = Math.Max(1, Math.Min(28, (buttonNextMonth.Left - 4 - left) / nDays));
			return new Rectangle(left + (nDay - 1) * width, panelZoomOut.ClientSize.Height - 30, width, 26);
		}

		/// <summary>
		/// The month's name, then its days: those shown on the days panel are white, and a day with
		/// entries shows the icon of its first.
		/// </summary>
		private void panelZoomOut_Paint(object sender, PaintEventArgs e)
		{
			if (calendar == null || !Holds(startDate))
			{
				return;
			}
			Graphics g = e.Graphics;
			string month = calendar.MonthName(startDate.Month) + (calendar.HasYears ? " " + startDate.Year : "");
			g.DrawString(month, monthTextFont, monthTextBrush, buttonPrevMonth.Right + 4, 2);
			List<newGenericDate> shown = ShownDays();
			int days = calendar.DaysInMonth(startDate.Year, startDate.Month);
			for (int day = 1; day <= days; day++)
			{
				Rectangle r = MonthDayArea(day, days);
				newGenericDate date = startDate;
				date.Day = day;
				if (shown.Contains(date))
				{
					g.FillRectangle(Brushes.White, r);
				}
				g.DrawRectangle(Pens.Gray, r);
				g.DrawString(day.ToString(), dayTextFont, dayTextBrush, r.Left + 1, r.Top + 1);
				List<int> entries = EntriesOn(date);
				if (entries.Count > 0)
				{
					DrawIcon(g, appearance.Icons[entries[0]], new Rectangle(r.Left + 2, r.Bottom - 10, 8, 8));
				}
			}
		}

		private void panelZoomOut_MouseClick(object sender, MouseEventArgs e)
		{
			if (calendar == null || !Holds(startDate))
			{
				return;
			}
			int days = calendar.DaysInMonth(startDate.Year, startDate.Month);
			for (int day = 1; day <= days; day++)
			{
				if (MonthDayArea(day, days).Contains(e.Location))
				{
					newGenericDate date = startDate;
					date.Day = day;
					SetStartDate(date);
					return;
				}
			}
		}

		private void buttonBack_Click(object sender, EventArgs e)
		{
			MoveDays(-7);
		}

		private void buttonForward_Click(object sender, EventArgs e)
		{
			MoveDays(7);
		}

		private void buttonPrevMonth_Click(object sender, EventArgs e)
		{
			MoveMonths(-1);
		}

		private void buttonNextMonth_Click(object sender, EventArgs e)
		{
			MoveMonths(1);
		}
	}
}
