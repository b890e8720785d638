using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DrawingTest;
using VisualDeskLibrary;
using Xunit;
using Appearance = DrawingTest.Appearance;

namespace VisualDesk.Tests
{
	/// <summary>
	/// Timelines on a desk shown on a form, as Form1 shows it. An open fAddDate is answered by the
	/// test's answer and then OK; any other dialog (a message box) by OK, counted in messages.
	/// </summary>
	public class TimelineTests : DeskTest
	{
		Action<fAddDate> answer;

		int messages
		{
			get { return Dialogs.Count(d => !d.StartsWith("fAddDate")); }
		}

		public TimelineTests()
		{
			Answer = f =>
			{
				if (f is fAddDate)
				{
					answer((fAddDate)f);
				}
				return DialogResult.OK;
			};
		}

		NotePanelTimeline AddTimeline()
		{
			Click("addTimeline");
			return desk.Canvas.Controls.OfType<NotePanelTimeline>().First();
		}

		NotePanel AddNote(string sCaption)
		{
			NotePanel note = desk.AddShape(Appearance.shapetype.Note, "", 300, 300);
			note.appearance.Caption = sCaption;
			return note;
		}

		void PutOnTimeline(NotePanel note, Action<fAddDate> fill)
		{
			answer = fill;
			note.menuAddEditTimeline.PerformClick();
		}

		// P6: a Gregorian timeline docked at the top from today; its start date moves by the
		// buttons; Plot jumps to its own year and stays in it; the month panel hides.
		[Fact]
		public void AddTimelineShowsGregorianDaysFromTodayAndMoves()
		{
			NotePanelTimeline tl = AddTimeline();
			Assert.Equal(DockStyle.Top, tl.Dock);
			Assert.Equal(Appearance.calendertype.Gregorian, tl.calendar.CalendarType);
			Assert.Equal("December", tl.calendar.MonthName(12));
			Assert.Equal(DateTime.Today, tl.appearance.timelineStartDate);
			Assert.Equal(DateTime.Today.Day, tl.startDate.Day);

			Find<Button>(tl, "buttonForward").PerformClick();
			Assert.Equal(DateTime.Today.AddDays(7), tl.appearance.timelineStartDate);
			Find<Button>(tl, "buttonNextMonth").PerformClick();
			DateTime next = DateTime.Today.AddDays(7).AddMonths(1);
			Assert.Equal(new DateTime(next.Year, next.Month, 1), tl.appearance.timelineStartDate);
			Assert.Equal(next.Month, tl.startDate.Month);

			tl.appearance.CalendarType = Appearance.calendertype.Plot;
			Assert.False(tl.calendar.HasYears);
			DateTime plotStart = new DateTime(NotePanelTimeline.PLOT_DEFAULT_YEAR, 1, 1);
			Assert.Equal(plotStart, tl.appearance.timelineStartDate);
			Find<Button>(tl, "buttonBack").PerformClick();
			Assert.Equal(plotStart, tl.appearance.timelineStartDate);

			tl.appearance.HideZoomOutPanel = true;
			Assert.False(tl.panelZoomOut.Visible);
			Assert.Equal(0, messages);
		}

		// P7: "No timeline" without one; then the entry is stored, a click on it opens the hidden
		// note below the timeline, and Hide / Show All Timeline Notes hide and show it.
		[Fact]
		public void TimelineEntryIsAddedAndOpensItsNote()
		{
			NotePanel trip = AddNote("Trip");
			bool asked = false;
			PutOnTimeline(trip, d => asked = true);
			Assert.False(asked);
			Assert.Equal(1, messages);

			NotePanelTimeline tl = AddTimeline();
			DateTime when = DateTime.Today.AddDays(2);
			PutOnTimeline(trip, d =>
			{
				d.dateAdd.Value = when;
				d.imageComboBox1.SelectedIndex = 1;
				d.eCaption.Text = "Trip entry";
			});
			Assert.Equal(new[] { trip.appearance.GUID }, tl.appearance.Files);
			Assert.Equal(when, DateTime.Parse(tl.appearance.Dates[0]));
			Assert.Equal(new[] { 1 }, tl.appearance.Icons);
			Assert.Equal(new[] { "Trip entry" }, tl.appearance.Captions);
			Assert.Equal(tl.appearance.GUID, trip.appearance.TimelineGUID);

			trip.appearance.ViewState = Appearance.viewstate.Pinned;
			Control days = tl.panel1.Controls["panelDays"];
			for (int x = 0; x < days.Width && !trip.Visible; x += 6)
			{
				for (int y = 0; y < days.Height && !trip.Visible; y += 6)
				{
					Mouse(days, "OnMouseClick", x, y);
				}
			}
			Assert.True(trip.Visible);
			Assert.Equal(Appearance.viewstate.Temporary, trip.appearance.ViewState);
			Assert.Same(trip, tl.lastOpenNote);
			Assert.Equal(tl.Bottom + 1, trip.Top);

			tl.contextMenu1.MenuItems[9].PerformClick();
			Assert.False(trip.Visible);
			tl.contextMenu1.MenuItems[8].PerformClick();
			Assert.True(trip.Visible);
			Assert.Equal(1, messages);
		}

		// Show / Hide All Timeline Notes on a timeline with no entries do nothing.
		[Fact]
		public void ShowAndHideAllOnATimelineWithNoEntries()
		{
			NotePanelTimeline tl = AddTimeline();
			tl.contextMenu1.MenuItems[8].PerformClick();
			tl.contextMenu1.MenuItems[9].PerformClick();
			Assert.Equal(0, messages);
		}

		// Hiding the month panel halves the height and showing it doubles it, only on a change.
		[Fact]
		public void HideZoomOutPanelHalvesAndDoublesOnlyOnChange()
		{
			NotePanelTimeline tl = AddTimeline();
			tl.Height = 201;
			tl.appearance.HideZoomOutPanel = true;
			tl.appearance.HideZoomOutPanel = true;
			Assert.Equal(100, tl.Height);
			Assert.False(tl.panelZoomOut.Visible);
			tl.appearance.HideZoomOutPanel = false;
			tl.appearance.HideZoomOutPanel = false;
			Assert.Equal(200, tl.Height);
			Assert.True(tl.panelZoomOut.Visible);
		}

		// A note on a timeline with years gets "year month day" in front of its caption, in the
		// index too; on a timeline without years it gets none, and on no timeline it is cleared.
		[Fact]
		public void MakeDateStringPrefixesNotesOnTimelinesWithYears()
		{
			NotePanelTimeline tl = AddTimeline();
			NotePanel trip = AddNote("Trip");
			trip.appearance.TimelineGUID = tl.appearance.GUID;
			trip.appearance.makeDateString(2010, 3, 7);
			Assert.Equal("2010 3 7 - Trip", trip.appearance.CaptionGenerated);
			NotePanelListOfNotes index = Get<NotePanelListOfNotes>(desk, "notes");
			Assert.Contains("2010 3 7 - Trip", index.listitems.Cast<object>().Select(i => i.ToString()));

			trip.appearance.TimelineGUID = "";
			trip.appearance.makeDateString(2010, 3, 7);
			Assert.Equal("Trip", trip.appearance.CaptionGenerated);

			tl.appearance.CalendarType = Appearance.calendertype.Plot;
			trip.appearance.TimelineGUID = tl.appearance.GUID;
			trip.appearance.makeDateString(2000, 3, 7);
			Assert.Equal("Trip", trip.appearance.CaptionGenerated);
		}

		// A note's entry edited again is updated in place, prefilled from the entry; another note
		// appends its own, and the four arrays stay aligned.
		[Fact]
		public void TimelineEntryUpdatesInPlaceOrAppends()
		{
			NotePanelTimeline tl = AddTimeline();
			NotePanel trip = AddNote("Trip");
			NotePanel meeting = AddNote("Meeting");
			DateTime today = DateTime.Today;
			PutOnTimeline(trip, d => { d.dateAdd.Value = today.AddDays(1); d.imageComboBox1.SelectedIndex = 2; d.eCaption.Text = "first"; });
			PutOnTimeline(meeting, d => { d.dateAdd.Value = today.AddDays(3); d.imageComboBox1.SelectedIndex = 1; d.eCaption.Text = "meeting"; });
			string caption = null;
			int icon = -1;
			DateTime shown = DateTime.MinValue;
			PutOnTimeline(trip, d =>
			{
				caption = d.eCaption.Text;
				icon = d.imageComboBox1.SelectedIndex;
				shown = d.dateAdd.Value;
				d.dateAdd.Value = today.AddDays(2);
				d.imageComboBox1.SelectedIndex = 3;
				d.eCaption.Text = "second";
			});
			Assert.Equal("first", caption);
			Assert.Equal(2, icon);
			Assert.Equal(today.AddDays(1), shown);
			Assert.Equal(new[] { trip.appearance.GUID, meeting.appearance.GUID }, tl.appearance.Files);
			Assert.Equal(new[] { today.AddDays(2), today.AddDays(3) }, tl.appearance.Dates.Select(DateTime.Parse));
			Assert.Equal(new[] { 3, 1 }, tl.appearance.Icons);
			Assert.Equal(new[] { "second", "meeting" }, tl.appearance.Captions);
		}

		// On a custom calendar the date comes from the zero-based month and day lists: a day or
		// month left empty (0) becomes the first day of the first month, after a message; an entry
		// edited again shows its month and day.
		[Fact]
		public void CustomCalendarDayOrMonthZeroBecomesFirstDay()
		{
			NotePanelTimeline tl = AddTimeline();
			tl.appearance.CalendarType = Appearance.calendertype.Plot;
			NotePanel trip = AddNote("Trip");
			PutOnTimeline(trip, d => d.textMonth.SelectedIndex = 2);
			Assert.Equal(1, messages);
			Assert.Equal(new DateTime(NotePanelTimeline.PLOT_DEFAULT_YEAR, 1, 1), DateTime.Parse(tl.appearance.Dates[0]));

			PutOnTimeline(trip, d => { d.textMonth.SelectedIndex = 2; d.textDay.SelectedIndex = 4; });
			Assert.Equal(new DateTime(NotePanelTimeline.PLOT_DEFAULT_YEAR, 3, 5), DateTime.Parse(tl.appearance.Dates[0]));
			int month = -1, day = -1;
			PutOnTimeline(trip, d => { month = d.textMonth.SelectedIndex; day = d.textDay.SelectedIndex; });
			Assert.Equal(2, month);
			Assert.Equal(4, day);
			Assert.Equal(1, messages);
		}
	}
}
