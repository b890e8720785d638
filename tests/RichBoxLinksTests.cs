using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RichBoxLinks;
using Xunit;

namespace VisualDesk.Tests
{
	public class RichBoxLinksTests
	{
		static Form ShowOnForm(Control c)
		{
			Form f = new Form();
			f.Width = 700;
			f.Controls.Add(c);
			f.Show();
			return f;
		}

		static void Click(ToolStrip menu, string sItem)
		{
			menu.Items.Cast<ToolStripItem>().First(i => i.Text == sItem).PerformClick();
		}

		// R1: each item of the menu acts on the text box it was opened on (a RichTextBox: Mono's
		// TextBox opens a menu of its own on a right-click).
		[Fact]
		public void CopyPasteContextMenuActsOnItsTextBox()
		{
			RichTextBox box = new RichTextBox();
			box.Text = "hello world";
			CopyPasteContextMenu menu = new CopyPasteContextMenu();
			box.ContextMenuStrip = menu;
			using (ShowOnForm(box))
			{
				// Opened as a right-click or the menu key opens it, which sets SourceControl.
				Message m = Message.Create(box.Handle, 0x7B, box.Handle, new IntPtr(-1));
				typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { m });
				Assert.Same(box, menu.SourceControl);
				box.Select(0, 6);
				Click(menu, "Cut");
				Assert.Equal("world", box.Text);
				Click(menu, "Undo");
				Assert.Equal("hello world", box.Text);
				box.Select(6, 5);
				Click(menu, "Copy");
				Assert.Equal("world", Clipboard.GetText());
				box.Select(0, 5);
				Click(menu, "Paste");
				Assert.Equal("world world", box.Text.TrimEnd('\n')); // Mono's paste ends a paragraph
				Click(menu, "Select All");
				Assert.Equal(box.TextLength, box.SelectionLength);
				menu.Close();
			}
		}

		// Records the text each page took (through CustomPrint's read position) and HasMorePages.
		class PrintProbe : CustomPrint
		{
			static readonly FieldInfo Offset = typeof(CustomPrint).GetField("_offset", BindingFlags.NonPublic | BindingFlags.Instance);
			public List<string> Pages = new List<string>();
			public List<bool> More = new List<bool>();
			public int PreviewPages;
			int start;

			protected override void OnBeginPrint(PrintEventArgs e)
			{
				base.OnBeginPrint(e);
				start = 0;
				Pages.Clear();
				More.Clear();
			}

			protected override void OnPrintPage(PrintPageEventArgs e)
			{
				base.OnPrintPage(e);
				int end = (int)Offset.GetValue(this);
				Pages.Add(Text.Substring(start, end - start));
				More.Add(e.HasMorePages);
				start = end;
			}

			public void Preview()
			{
				PreviewPrintController c = new PreviewPrintController();
				PrintController = c;
				Print();
				PreviewPages = c.GetPreviewPageInfo().Length;
			}

			// Margin bounds of w x h hundredths of an inch; CustomPrint works in three times that.
			public void PageOf(int w, int h)
			{
				DefaultPageSettings.PaperSize = new PaperSize("Test", w + 20, h + 20);
				DefaultPageSettings.Margins = new Margins(10, 10, 10, 10);
			}

			// Measured as CustomPrint measures, in the units it compares with the page.
			public float Measure(string s, bool bLine)
			{
				using (Bitmap bmp = new Bitmap(1, 1))
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.PageUnit = GraphicsUnit.Document;
					StringFormat fmt = new StringFormat(StringFormat.GenericTypographic);
					fmt.FormatFlags = StringFormatFlags.DisplayFormatControl;
					return bLine ? g.MeasureString("X", Font, 1, fmt).Height
						: g.MeasureString(s, Font, 0x7fffffff, StringFormat.GenericTypographic).Width;
				}
			}
		}

		static PrintProbe NewProbe(string sText)
		{
			PrintProbe p = new PrintProbe();
			p.Font = new Font(FontFamily.GenericSansSerif, 10);
			p.Text = sText;
			return p;
		}

		// R2: a long text runs over several pages, the title and date head the first page once,
		// and Text is as it was afterwards, so the document prints the same again.
		[Fact]
		public void CustomPrintRunsOverPagesWithHeader()
		{
			string body = string.Join("\n", Enumerable.Range(1, 400).Select(i => "line " + i + " of the report"));
			PrintProbe p = NewProbe(body);
			p.Title = "Report";
			p.AllowPrintPageNumber = true;
			p.Preview();

			Assert.True(p.Pages.Count > 1);
			Assert.Equal(p.Pages.Count, p.PreviewPages);
			Assert.Equal(Enumerable.Repeat(true, p.Pages.Count - 1).Concat(new[] { false }), p.More);
			Assert.Equal("Report\n" + DateTime.Today.ToShortDateString() + "\n" + body, string.Concat(p.Pages));
			Assert.Equal(body, p.Text);

			List<string> first = new List<string>(p.Pages);
			p.Preview();
			Assert.Equal(first, p.Pages);
		}

		// Printing leaves the process's shared GenericTypographic as it was (Mono keeps one).
		[Fact]
		public void CustomPrintKeepsTheSharedStringFormat()
		{
			NewProbe("a\tb").Preview();
			Assert.Equal(StringAlignment.Near, StringFormat.GenericTypographic.Alignment);
		}

		// Word wrap, one line per page so each page is a line: lines break after a whole word and
		// are as full as the width allows; a word wider than the line is split by characters.
		[Fact]
		public void CustomPrintWrapsAtWordsAndSplitsLongWords()
		{
			string text = "alpha beta gamma delta epsilon zeta eta theta supercalifragilisticexpialidocious iota kappa";
			PrintProbe p = NewProbe(text);
			p.AllowPrintDateTitle = false;
			float lh = p.Measure(null, true);
			float width = p.Measure("alpha beta gamma delta", false);
			p.PageOf((int)Math.Ceiling(width / 3), (int)Math.Ceiling(4 * lh / 3));
			width = (int)Math.Ceiling(width / 3) * 3;
			p.Preview();

			List<string> lines = p.Pages;
			Assert.Equal(text, string.Concat(lines));
			Assert.Equal("alpha beta gamma delta ", lines[0]);
			for (int i = 0; i < lines.Count - 1; i++)
			{
				Assert.True(p.Measure(lines[i], false) <= width, lines[i]);
				string next = lines[i + 1].Split(' ')[0];
				if (lines[i].EndsWith(" "))
					Assert.True(p.Measure(lines[i] + next, false) > width, lines[i] + next);
				else
					Assert.True(p.Measure(lines[i] + next[0], false) > width, lines[i] + next[0]);
			}
			string part = lines.First(l => !l.Contains(" "));
			Assert.StartsWith(part, "supercalifragilisticexpialidocious");
			Assert.NotEqual("supercalifragilisticexpialidocious", part);
		}

		// Page breaks: a page holds what fits above the three lines kept for the page number; a
		// page too small for one line and those three prints nothing.
		[Fact]
		public void CustomPrintBreaksPagesAboveTheFooter()
		{
			PrintProbe p = NewProbe("1\n2\n3\n4\n5\n6\n7");
			p.AllowPrintDateTitle = false;
			float lh = p.Measure(null, true);
			p.PageOf(300, (int)Math.Ceiling(6 * lh / 3));
			p.Preview();
			Assert.Equal(new[] { "1\n2\n3\n", "4\n5\n6\n", "7" }, p.Pages);
			Assert.Equal(new[] { true, true, false }, p.More);
			Assert.Equal(3, p.PreviewPages);

			p.PageOf(300, (int)Math.Floor((4 * lh - 1) / 3));
			p.Preview();
			Assert.Equal(new[] { "" }, p.Pages);
			Assert.Equal(new[] { false }, p.More);
		}

		static customPanel NewFilterRow()
		{
			customPanel row = new customPanel();
			row.Keywords = new string[] { "draft", "poem" };
			row.Subtypes = new string[] { "Short" };
			row.Sections = new string[] { "Fiction" };
			row.Notebooks = new string[] { "Home" };
			row.Statustypes = new string[] { "Open" };
			row.Devicetypes = new string[] { "Desktop", "Laptop", "Phone" };
			row.Devicevalues = new int[] { 0, 1, 5 };
			row.Pagetypes = new string[] { "Note", "Image" };
			row.Pagevalues = new int[] { 0, 3 };
			return row;
		}

		// R3: a new row starts on Retired; a chosen field gives its condition, a condition read
		// back fills the row, X removes it.
		[Fact]
		public void CustomPanelBuildsReadsBackAndRemovesItsCondition()
		{
			customPanel row = NewFilterRow();
			int changes = 0;
			row.DataChanged += delegate { changes++; };
			using (Form f = ShowOnForm(row))
			{
				Assert.Equal(5, row.Controls.Count);
				Assert.Equal("Retired", row.Combo.Text);
				Assert.Equal("=", row.Operand.Text);
				row.Combo.SelectedItem = "Hits";
				Assert.Equal("AND (Hits = 'True')", row.BuildCurrentSqlString());

				row.FillGUIWithSqlString("(Keywords LIKE '*poem*')", 1);
				Assert.Equal("Keywords", row.Combo.Text);
				Assert.Equal("LIKE", row.Operand.Text);
				Assert.Equal("poem", row.EqualsResult.Text);
				Assert.Equal("OR (Keywords LIKE '*poem*')", row.BuildCurrentSqlString());

				changes = 0;
				row.Remove.PerformClick();
				Assert.True(changes > 0);
				Assert.True(row.IsDisposed);
				Assert.DoesNotContain(row, f.Controls.Cast<Control>());
			}
		}

		// X with the message loop running: the row, shown with its 3D border, goes and the loop
		// goes on (a recreated handle's old window once sent messages to the disposed row).
		[Fact]
		public void CustomPanelXUnderTheMessageLoop()
		{
			customPanel row = NewFilterRow();
			// An exception in the loop ends the test, as it ends the program.
			System.Threading.ThreadExceptionEventHandler caught = (s, e) => { throw e.Exception; };
			Application.ThreadException += caught;
			try
			{
				using (ShowOnForm(row))
				{
					Application.DoEvents();
					Assert.Equal(BorderStyle.Fixed3D, row.BorderStyle);
					row.Remove.PerformClick();
					Application.DoEvents();
				}
			}
			finally
			{
				Application.ThreadException -= caught;
			}
			Assert.True(row.IsDisposed);
		}

		// The filter string: types as their values, keywords as LIKE '*x*', quotes doubled, no
		// joiner on the first row (set before it is shown), "" while a field is empty; and the
		// parse of each back, quotes and brackets in a value kept.
		[Fact]
		public void CustomPanelFilterStringAndItsParse()
		{
			customPanel row = NewFilterRow();
			row.FirstPanel = true;
			using (ShowOnForm(row))
			{
				Assert.False(row.AndOr.Enabled);
				row.Combo.SelectedItem = "Device";
				Assert.Equal("", row.BuildCurrentSqlString());
				row.EqualsResult.SelectedItem = "Phone";
				row.Operand.SelectedItem = "<>";
				Assert.Equal("(DeviceType <> '5')", row.BuildCurrentSqlString());
				row.Combo.SelectedItem = "Page Type";
				row.EqualsResult.SelectedItem = "Image";
				Assert.Equal("(Pagetype = '3')", row.BuildCurrentSqlString());
				row.Combo.SelectedItem = "Keywords";
				row.EqualsResult.Text = "it's";
				Assert.Equal("(Keywords LIKE '*it''s*')", row.BuildCurrentSqlString());
				row.Combo.SelectedItem = "Name";
				row.EqualsResult.Text = "O'Neil";
				Assert.Equal("(Name = 'O''Neil')", row.BuildCurrentSqlString());
				row.FillGUIWithSqlString("(Name = 'O''Neil (Jr)')", 0);
				Assert.Equal("O'Neil (Jr)", row.EqualsResult.Text);

				row.FillGUIWithSqlString("(DeviceType <> '5')", 0);
				Assert.Equal("Device", row.Combo.Text);
				Assert.Equal("<>", row.Operand.Text);
				Assert.Equal("Phone", row.EqualsResult.Text);
				Assert.Equal("AND", row.AndOr.Text);
				row.FillGUIWithSqlString("(Pagetype = '3')", 0);
				Assert.Equal("Page Type", row.Combo.Text);
				Assert.Equal("Image", row.EqualsResult.Text);
				Assert.Equal("(Pagetype = '3')", row.BuildCurrentSqlString());
			}
		}

		static string[] Items(stringPanel panel)
		{
			return panel.List.Items.Cast<string>().ToArray();
		}

		// R4: the list set by the host shows sorted; add, remove the selected item, multi-select
		// for keywords, and a double-click raises DataChanged for keywords alone.
		[Fact]
		public void StringPanelEditsItsList()
		{
			stringPanel panel = new stringPanel();
			panel.ForKeywords = true;
			panel.StringList = new string[] { "poem", "draft" };
			int changes = 0;
			panel.DataChanged += delegate { changes++; };
			using (ShowOnForm(panel))
			{
				Assert.Equal(new[] { "draft", "poem" }, Items(panel));
				panel.AddText.Text = "final";
				panel.AddTextButton.PerformClick();
				Assert.Equal(new[] { "draft", "final", "poem" }, panel.StringList);
				Assert.Equal("", panel.AddText.Text);

				panel.List.ClearSelected();
				panel.List.SetSelected(0, true);
				panel.List.SetSelected(2, true);
				Assert.Equal(2, panel.List.SelectedItems.Count);
				panel.List.ClearSelected();
				panel.List.SetSelected(0, true);
				panel.RemoveFromListButton.PerformClick();
				Assert.Equal(new[] { "final", "poem" }, panel.StringList);

				DeskTest.Raise(panel.List, "OnDoubleClick", EventArgs.Empty);
				Assert.Equal(1, changes);
				panel.ForKeywords = false;
				DeskTest.Raise(panel.List, "OnDoubleClick", EventArgs.Empty);
				Assert.Equal(1, changes);
			}
		}

		// Empty text and a duplicate are not added; the text box is cleared each time.
		[Fact]
		public void StringPanelIgnoresEmptyAndDuplicateText()
		{
			stringPanel panel = new stringPanel();
			using (ShowOnForm(panel))
			{
				panel.StringList = new string[] { "draft" };
				foreach (string s in new[] { "", "draft" })
				{
					panel.AddText.Text = s;
					panel.AddTextButton.PerformClick();
					Assert.Equal("", panel.AddText.Text);
				}
				Assert.Equal(new[] { "draft" }, Items(panel));
				Assert.Equal(new[] { "draft" }, panel.StringList);
			}
		}

		// R5: a topmost window without control box whose bar steps up to its maximum and stays.
		[Fact]
		public void ProgressFormStepsToItsMaximum()
		{
			using (progressForm p = new progressForm(3, "Loading File"))
			{
				p.Show();
				Assert.True(p.TopMost);
				Assert.False(p.ControlBox);
				Assert.Equal("Loading File", p.Text);
				for (int i = 1; i <= 4; i++)
				{
					p.progressBar.PerformStep();
					Assert.Equal(Math.Min(i, 3), p.progressBar.Value);
				}
				p.Close();
			}
		}
	}
}
