using System;
using System.Drawing;
using System.Windows.Forms;
using DrawingTest;

namespace VisualDeskLibrary
{
	/// <summary>
	/// One appearance scheme of a note, applied by Appearance.appearanceTypeSet: header height and
	/// borders, fonts and colours of the caption and text, the timeline's day, month and zoomed-out
	/// panel looks, and an optional frame image (a file name under FileLocation\ShipIcons; null
	/// clears any frame).
	/// </summary>
	public class classAppearanceType
	{
		public int nHeaderHeight;
		public BorderStyle HeaderBorderStyle;
		public BorderStyle mainPanelBorderStyle;
		public Font captionFont;
		public Font textFont;
		public Font dayFont;
		public Color captionBackground;
		public Color captionForeground;
		public Color mainBackground;
		public Color textColor;
		public Color timelineZoomOutPanelBackground;
		public BorderStyle richTextBorderStyle;
		public Color monthFontColor;
		public Font monthFont;
		public DrawingTest.Appearance.structGradient timelineGradient;
		public string Image;
	}
}
