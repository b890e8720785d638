using System;
using System.Xml.Serialization;

namespace DrawingTest
{
	/// <summary>
	/// A timeline's calendar, read by Appearance.CalendarType from greg.xml or plot.xml in the
	/// desk's FileLocation: its type, whether its dates have years, and its months in order with
	/// their names and lengths. Timeline dates are kept as DateTime values, so a custom calendar
	/// holds at most 12 months, each no longer than that month of its year; one without years
	/// keeps every date in NotePanelTimeline.PLOT_DEFAULT_YEAR.
	/// </summary>
	[XmlRoot("Calendar", Namespace = "", IsNullable = false)]
	public class Calendar
	{
		public Appearance.calendertype CalendarType = Appearance.calendertype.Gregorian;
		public bool HasYears = true;
		[XmlArrayItem("Month")]
		public Month[] Months = new Month[0];

		public class Month
		{
			public string Name = "";
			public int Days;
		}

		/// <summary>
		/// Month is 1-based. Gregorian months take their length from DateTime, so leap years count.
		/// </summary>
		public int DaysInMonth(int nYear, int nMonth)
		{
			if (CalendarType == Appearance.calendertype.Gregorian)
			{
				return DateTime.DaysInMonth(nYear, nMonth);
			}
			return Months[nMonth - 1].Days;
		}

		/// <summary>
		/// Month is 1-based.
		/// </summary>
		public string MonthName(int nMonth)
		{
			return Months[nMonth - 1].Name;
		}
	}
}
