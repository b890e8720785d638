using System;
using System.Collections;
using DrawingTest;

namespace VisualDeskLibrary
{
	/// <summary>
	/// The fields that CompareClass can sort appearances by.
	/// </summary>
	public enum CompareField
	{
		Order
	}

	/// <summary>
	/// Sorts the desk's saved Appearance[] by the chosen field, lowest first, so that a note
	/// brought to the front more often is loaded, and so stacked, later. The array holds a null for
	/// every canvas control that is not a note; those empty slots go to the end.
	/// </summary>
	public class CompareClass : IComparer
	{
		private CompareField mField;

		public CompareClass(CompareField field)
		{
			mField = field;
		}

		public int Compare(object x, object y)
		{
			Appearance a = x as Appearance;
			Appearance b = y as Appearance;
			if (a == null || b == null)
			{
				// Both empty: equal; one empty: it comes after the note.
				return (a == null ? 1 : 0) - (b == null ? 1 : 0);
			}
			switch (mField)
			{
				case CompareField.Order:
				default:
					return a.Order.CompareTo(b.Order);
			}
		}
	}
}
