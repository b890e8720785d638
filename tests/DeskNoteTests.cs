using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DrawingTest;
using VisualDeskLibrary;
using Xunit;
using Appearance = DrawingTest.Appearance;

namespace VisualDesk.Tests
{
	/// <summary>
	/// The desk's notes as the user handles them: the toolbar, the note and canvas menus, the
	/// mouse on header and corner, dropped files, the picture panel, Note Details and the index.
	/// </summary>
	public class DeskNoteTests : DeskTest
	{
		// P2: Add Note gives a note with an editor; typing marks the desk unsaved; a double-click
		// on the caption edits it, and an empty caption changes nothing.
		[Fact]
		public void AddNoteTypingMarksUnsavedAndCaptionEdits()
		{
			NotePanel note = AddNote(null);
			RichTextFull editor = Find<RichTextFull>(note, VirtualDesktop.RichTextControlName);
			desk.NeedsSave = false;
			editor.richText.SelectedText = "hello";
			Assert.True(desk.NeedsSave);
			Assert.Contains("hello", note.appearance.Text);

			Answer = f => { ((fCaptionEdit)f).textBox1.Text = "Trip"; return DialogResult.OK; };
			Raise(note.captionLabel, "OnDoubleClick", EventArgs.Empty);
			Assert.Equal("Trip", note.appearance.Caption);
			Assert.Equal("Trip", note.captionLabel.Text);
			Answer = f => { ((fCaptionEdit)f).textBox1.Text = ""; return DialogResult.OK; };
			Raise(note.captionLabel, "OnDoubleClick", EventArgs.Empty);
			Assert.Equal("Trip", note.appearance.Caption);
			Assert.Equal(2, Dialogs.Count(d => d.StartsWith("fCaptionEdit")));
		}

		// P3: dragging the header moves the note, dragging the bottom-right corner resizes it,
		// and a locked note stays as it is.
		[Fact]
		public void HeaderDragMovesCornerResizesLockedStays()
		{
			NotePanel note = AddNote(null);
			Point start = note.Location;
			Drag(note.captionLabel, new Point(5, 5), new Point(45, 25));
			Assert.Equal(new Point(start.X + 40, start.Y + 20), note.Location);
			Assert.Equal(note.Location, note.appearance.Position);

			Drag(note.panel1, new Point(note.Width - 5, note.Height - 5), new Point(300, 220));
			Assert.Equal(new Size(300, 220), note.Size);
			Assert.Equal(new Size(300, 220), note.appearance.mySize);

			note.appearance.Locked = Appearance.lockstate.Locked;
			Point at = note.Location;
			Drag(note.captionLabel, new Point(5, 5), new Point(60, 60));
			Drag(note.panel1, new Point(note.Width - 5, note.Height - 5), new Point(120, 120));
			Assert.Equal(at, note.Location);
			Assert.Equal(new Size(300, 220), note.Size);
		}

		// P4: the note menu sends back and brings forward, turns the note to an icon and back,
		// asks before deleting, and copies the note for the canvas menu's Paste.
		[Fact]
		public void NoteMenuOrdersIconsDeletesAndCopies()
		{
			NotePanel a = AddNote("Original");
			NotePanel b = AddNote(null);
			Menu(b, "menuItem1");
			Assert.Equal(4, b.appearance.Order);
			Assert.True(desk.Canvas.Controls.GetChildIndex(b) > desk.Canvas.Controls.GetChildIndex(a));
			Menu(b, "menuItem2");
			Assert.Equal(5, b.appearance.Order);
			Assert.Equal(0, desk.Canvas.Controls.GetChildIndex(b));

			Menu(a, "menuItem3");
			Assert.Equal(Appearance.mode.Icon, a.appearance.shapeMode);
			Menu(a, "menuItem4");
			Assert.Equal(Appearance.mode.Normal, a.appearance.shapeMode);

			Editor(a).SelectedText = "copied text";
			Menu(a, "menuItem7");
			Menu(desk, "menuItem1");
			NotePanel copy = Notes(desk).Except(new[] { a, b }).Single();
			Assert.Equal("Original", copy.appearance.Caption);
			Assert.Contains("copied text", Editor(copy).Text);

			Answer = f => DialogResult.No;
			Menu(a, "menuItem6");
			Assert.True(desk.Canvas.Controls.Contains(a));
			Answer = f => DialogResult.Yes;
			Menu(a, "menuItem6");
			Assert.False(desk.Canvas.Controls.Contains(a));
			Assert.Equal(2, Dialogs.Count);
		}

		// P5: Note Details shows the last clicked note; the grid offers its properties and what is
		// set there shows on the note, all eight appearance types included.
		[Fact]
		public void NoteDetailsEditsTheLastClickedNote()
		{
			NotePanel a = AddNote(null);
			NotePanel picture = desk.AddShape(Appearance.shapetype.Picture, Png("p.png", 30, 20, Color.Red), 300, 100);
			PropertyGrid grid = Get<NotePanelPanelProperties>(desk, "Global_TooltipPanel").grid;
			Mouse(picture.panel1, "OnMouseUp", 5, 5);
			Assert.Same(picture.appearance, grid.SelectedObject);
			Mouse(a.captionLabel, "OnMouseUp", 5, 5);
			Assert.Same(a.appearance, grid.SelectedObject);

			Assert.Subset(new HashSet<string>(Properties(grid).Select(i => i.Label)), new HashSet<string> { "Caption", "Caption Color",
				"Background Color", "Appearance Type", "Box Type", "Locked", "Is Background?", "Caption Flash", "Caption Flash Color", "Icon",
				"Visible State", "Image Size Mode" });

			Size frame;
			using (Image shipped = Image.FromFile(Path.Combine(folder, "ShipIcons", "frame2.png")))
			{
				frame = shipped.Size;
			}
			var headers = new Dictionary<Appearance.appearanceType, int> { { Appearance.appearanceType.Frame1, 36 },
				{ Appearance.appearanceType.Classic, 16 }, { Appearance.appearanceType.Modern, 28 }, { Appearance.appearanceType.Fantasy, 28 },
				{ Appearance.appearanceType.SciFi, 28 }, { Appearance.appearanceType.Blue, 26 }, { Appearance.appearanceType.Programmer, 20 },
				{ Appearance.appearanceType.Note, 16 } };
			foreach (var type in headers)
			{
				Set(grid, "Appearance Type", type.Key);
				Assert.Equal(type.Value, a.panelHeader.Height);
				Assert.Equal(type.Key == Appearance.appearanceType.Frame1, a.BackgroundImage != null);
				if (a.BackgroundImage != null)
				{
					Assert.Equal(frame, a.Size);
				}
			}

			Set(grid, "Caption", "Details");
			Set(grid, "Caption Color", Color.Orange);
			Set(grid, "Background Color", Color.Plum);
			Assert.Equal("Details", a.captionLabel.Text);
			Assert.Equal(Color.Orange, a.captionLabel.BackColor);
			Assert.Equal(Color.Plum, Editor(a).BackColor);

			Set(grid, "Caption Flash", true);
			Set(grid, "Caption Flash Color", Color.Lime);
			Raise(a.captionLabel, "OnMouseEnter", EventArgs.Empty);
			Assert.Equal(Color.Lime, a.captionLabel.BackColor);
			Raise(a.captionLabel, "OnMouseLeave", EventArgs.Empty);
			Assert.Equal(Color.Orange, a.captionLabel.BackColor);

			Set(grid, "Box Type", Appearance.mode.Icon);
			Set(grid, "Icon", Png("icon.png", 16, 16, Color.Blue));
			Assert.Equal(new Size(92, 32), a.Size);
			Assert.Single(a.captionLabel.Controls.OfType<PictureBox>());
			Set(grid, "Icon", Png("icon2.png", 16, 16, Color.Green));
			Assert.Single(a.captionLabel.Controls.OfType<PictureBox>());

			Mouse(picture.panel1, "OnMouseUp", 5, 5);
			Set(grid, "Image Size Mode", PictureBoxSizeMode.Zoom);
			Assert.Equal(PictureBoxSizeMode.Zoom, Find<PictureBox>(picture, Appearance.PICTUREBOX_NAME).SizeMode);
			Assert.Empty(Dialogs);
		}

		// P8: a dropped image becomes a picture note and any other file a file note, an icon
		// captioned with its path, both where they fell; Open File Link opens the file.
		[Fact]
		public void DroppedFilesBecomePictureAndFileNotes()
		{
			string png = Png("photo.png", 30, 20, Color.Red);
			string script = Path.Combine(folder, "open.sh");
			File.WriteAllText(script, "#!/bin/sh\necho opened > \"$0.opened\"\n");
			Process.Start("chmod", "+x " + script).WaitForExit();

			Point at = desk.Canvas.PointToScreen(new Point(200, 150));
			Raise(desk.Canvas, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { png, script }), 0, at.X, at.Y, DragDropEffects.All, DragDropEffects.All));
			NotePanel picture = Notes(desk).Single(n => n.appearance.ShapeType == Appearance.shapetype.Picture);
			NotePanel file = Notes(desk).Single(n => n.appearance.ShapeType == Appearance.shapetype.File);
			Assert.Equal(new Size(30, 20), Find<PictureBox>(picture, Appearance.PICTUREBOX_NAME).Image.Size);
			Assert.False(picture.panelHeader.Visible);
			Assert.Equal(script, file.appearance.Caption);
			Assert.Equal(Appearance.mode.Icon, file.appearance.shapeMode);
			Assert.Equal(new Point(200, 150), picture.Location);
			Assert.Equal(new Point(200, 150), file.Location);

			Menu(file, "menuItem5");
			for (int i = 0; i < 100 && !File.Exists(script + ".opened"); i++)
			{
				Thread.Sleep(50);
			}
			Assert.True(File.Exists(script + ".opened"));
			Assert.Empty(Dialogs);
		}

		// P9: Add PicPanel gives a picture panel; its Add Picture button adds a picture, which
		// is saved with the desk and comes back when the desk is opened.
		[Fact]
		public void PicturePanelHoldsPicturesThatAreSavedAndComeBack()
		{
			Click("addPicPanel");
			NotePanelPicturePicker picker = desk.Canvas.Controls.OfType<NotePanelPicturePicker>().Single();
			string png = Png("pic.png", 40, 30, Color.Green);
			Get<OpenFileDialog>(picker, "openPicture").FileName = png;
			Find<Button>(picker, "buttonAdd").PerformClick();
			Assert.Equal(new[] { png }, picker.Files);
			Assert.Single(Find<FlowLayoutPanel>(picker, "flowPictures").Controls);

			string sap = Path.Combine(folder, "pictures.sap");
			Get<SaveFileDialog>(desk, "saveFileDialog1").FileName = sap;
			Click("buttonSaveAs");
			Get<OpenFileDialog>(desk, "openFileDialog1").FileName = sap;
			Click("buttonOpen");
			NotePanelPicturePicker back = desk.Canvas.Controls.OfType<NotePanelPicturePicker>().Single();
			Assert.NotSame(picker, back);
			Assert.Equal(new[] { png }, back.Files);
			Assert.Single(Find<FlowLayoutPanel>(back, "flowPictures").Controls);
		}

		// P10: the toolbar toggles the index, which lists the notes by caption; a double-click on
		// an entry brings its note forward, flashes it and shows it in Note Details.
		[Fact]
		public void IndexListsByCaptionAndDoubleClickBringsForward()
		{
			NotePanel beta = AddNote("Beta");
			AddNote("Alpha");
			NotePanelListOfNotes index = Get<NotePanelListOfNotes>(desk, "notes");
			Assert.False(index.Visible);
			Click("bIndex");
			Assert.True(index.Visible);
			Assert.Equal(new[] { "Alpha", "Beta" }, IndexCaptions());

			DoubleClickIndex("Beta");
			Assert.Equal(0, desk.Canvas.Controls.GetChildIndex(beta));
			Assert.Equal(Color.Black, beta.captionLabel.BackColor);
			Assert.Same(beta.appearance, Get<NotePanelPanelProperties>(desk, "Global_TooltipPanel").grid.SelectedObject);
			Click("bIndex");
			Assert.False(index.Visible);
		}

		// Pinned hides a note (the pin button pins it); Normal and Temporary show it in front.
		[Fact]
		public void ViewStatesHideOrShowInFront()
		{
			NotePanel note = AddNote(null);
			AddNote(null);
			Raise(note.pinBox, "OnClick", EventArgs.Empty);
			Assert.Equal(Appearance.viewstate.Pinned, note.appearance.ViewState);
			Assert.False(note.Visible);
			note.appearance.ViewState = Appearance.viewstate.Temporary;
			Assert.True(note.Visible);
			Assert.Equal(0, desk.Canvas.Controls.GetChildIndex(note));
			AddNote(null);
			note.appearance.ViewState = Appearance.viewstate.Normal;
			Assert.True(note.Visible);
			Assert.Equal(0, desk.Canvas.Controls.GetChildIndex(note));
		}

		// A size of 10 or less in either direction is refused, so a corner dragged that far keeps
		// the note as it was; 11 is taken.
		[Fact]
		public void MySizeRefusesTenOrLess()
		{
			NotePanel note = AddNote(null);
			note.appearance.mySize = new Size(200, 150);
			Drag(note.panel1, new Point(195, 145), new Point(10, 100));
			Drag(note.panel1, new Point(195, 145), new Point(100, 10));
			Assert.Equal(new Size(200, 150), note.appearance.mySize);
			Assert.Equal(new Size(200, 150), note.Size);
			Drag(note.panel1, new Point(195, 145), new Point(11, 11));
			Assert.Equal(new Size(11, 11), note.Size);
		}

		// An icon shows only its header at the icon size, which its corner resizes; back to a box
		// it has its box size and editor again; a file note stays an icon.
		[Fact]
		public void IconModeAndBackKeepEachSizeAndFileNotesStayIcons()
		{
			NotePanel note = AddNote(null);
			RichTextFull editor = Find<RichTextFull>(note, VirtualDesktop.RichTextControlName);
			note.appearance.mySize = new Size(220, 160);
			Menu(note, "menuItem3");
			Assert.Equal(new Size(50, 50), note.Size);
			Assert.False(editor.Visible);
			Assert.Equal(DockStyle.Fill, note.panelHeader.Dock);
			Drag(note.panel1, new Point(45, 45), new Point(80, 40));
			Assert.Equal(new Size(80, 40), note.appearance.myIconSize);
			Assert.Equal(new Size(80, 40), note.Size);

			Menu(note, "menuItem4");
			Assert.Equal(new Size(220, 160), note.Size);
			Assert.True(editor.Visible);
			Assert.Equal(DockStyle.Top, note.panelHeader.Dock);
			Menu(note, "menuItem3");
			Assert.Equal(new Size(80, 40), note.Size);

			string text = Path.Combine(folder, "plan.txt");
			File.WriteAllText(text, "plan");
			NotePanel file = desk.AddShape(Appearance.shapetype.File, text, 10, 10);
			Menu(file, "menuItem4");
			Assert.Equal(Appearance.mode.Icon, file.appearance.shapeMode);
			Assert.Single(Dialogs);
		}

		// Saving sorts the notes by Order, lowest first, so the front one is loaded last; the slots
		// of canvas controls that are no notes stay empty at the end; sending back stops at 0.
		[Fact]
		public void SaveSortsByOrderWithEmptySlotsLast()
		{
			NotePanel a = AddNote("a");
			NotePanel b = AddNote("b");
			AddNote("c");
			Menu(a, "menuItem2");
			Menu(a, "menuItem2");
			Menu(b, "menuItem1");
			Appearance[] saved = desk.SaveSetupArray();
			Assert.Equal(desk.Canvas.Controls.Count, saved.Length);
			int notes = saved.Count(s => s != null);
			Assert.All(saved.Skip(notes), s => Assert.Null(s));
			Assert.Equal(new[] { "b", "c", "a" }, saved.Take(notes).Where(s => s.Tag == "none").Select(s => s.Caption));
			Assert.Equal(saved.Take(notes).Select(s => s.Order).OrderBy(o => o), saved.Take(notes).Select(s => s.Order));
			for (int i = 0; i < 6; i++)
			{
				Menu(b, "menuItem1");
			}
			Assert.Equal(0, b.appearance.Order);
			Assert.Empty(Dialogs);
		}

		// A new caption replaces its note's one index entry, keeping the timeline date in front,
		// and the list stays sorted.
		[Fact]
		public void UpdateListIndexReplacesTheNotesEntry()
		{
			Click("addTimeline");
			NotePanelTimeline tl = desk.Canvas.Controls.OfType<NotePanelTimeline>().Single();
			NotePanel trip = AddNote("Trip");
			NotePanel mid = AddNote("Mid");
			trip.appearance.TimelineGUID = tl.appearance.GUID;
			trip.appearance.makeDateString(2010, 3, 7);
			trip.appearance.Caption = "Voyage";
			Assert.Equal(new[] { "2010 3 7 - Voyage", "Mid", "Timeline" }, IndexCaptions());
			mid.appearance.Caption = "Zoo";
			Assert.Equal(new[] { "2010 3 7 - Voyage", "Timeline", "Zoo" }, IndexCaptions());
		}

		// A Frame1 note takes its frame image's size and is cut where the image has the colour of
		// its bottom-left pixel or is transparent; another type drops the frame and the cut.
		[Fact]
		public void Frame1MaskCutsTheBottomLeftColour()
		{
			using (Bitmap frame = new Bitmap(20, 20))
			{
				using (Graphics g = Graphics.FromImage(frame))
				{
					g.Clear(Color.Red);
					g.FillRectangle(Brushes.Green, 0, 0, 20, 1);
					g.FillRectangle(Brushes.Blue, 4, 4, 8, 8);
				}
				for (int y = 6; y < 9; y++)
				{
					frame.SetPixel(14, y, Color.FromArgb(0, 0, 0, 255));
					frame.SetPixel(15, y, Color.FromArgb(0, 0, 0, 255));
				}
				frame.Save(Path.Combine(folder, "ShipIcons", "frame2.png"), ImageFormat.Png);
			}
			NotePanel note = AddNote(null);
			note.appearance.AppearanceType = Appearance.appearanceType.Frame1;
			Assert.Equal(new Size(20, 20), note.Size);
			Region cut = note.Region;
			Assert.True(cut.IsVisible(3, 0));
			Assert.True(cut.IsVisible(4, 4));
			Assert.True(cut.IsVisible(11, 11));
			foreach (Point p in new[] { new Point(1, 1), new Point(3, 8), new Point(12, 5), new Point(13, 10), new Point(8, 15), new Point(14, 7), new Point(15, 8) })
			{
				Assert.False(cut.IsVisible(p), p.ToString());
			}

			note.appearance.AppearanceType = Appearance.appearanceType.Modern;
			Assert.Null(note.BackgroundImage);
			Assert.Null(note.Region);
			note.appearance.mySize = new Size(150, 120);
			Assert.Equal(new Size(150, 120), note.Size);
		}

		// A double-click in the index shows a pinned note as Temporary, leaves a background note
		// behind the others, and the flash ends with the caption's own colour.
		[Fact]
		public void IndexDoubleClickShowsPinnedLeavesBackgroundBehind()
		{
			NotePanel pinned = AddNote("Pinned");
			NotePanel back = AddNote("Back");
			AddNote("Front");
			pinned.appearance.ViewState = Appearance.viewstate.Pinned;
			back.appearance.IsBackground = true;
			int last = desk.Canvas.Controls.Count - 1;
			Assert.Equal(last, desk.Canvas.Controls.GetChildIndex(back));

			Color caption = pinned.captionLabel.BackColor;
			DoubleClickIndex("Pinned");
			Assert.True(pinned.Visible);
			Assert.Equal(Appearance.viewstate.Temporary, pinned.appearance.ViewState);
			Assert.Equal(0, desk.Canvas.Controls.GetChildIndex(pinned));
			Stopwatch watch = Stopwatch.StartNew();
			while (pinned.captionLabel.BackColor != caption && watch.ElapsedMilliseconds < 3000)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Assert.Equal(caption, pinned.captionLabel.BackColor);

			DoubleClickIndex("Back");
			Assert.Equal(last, desk.Canvas.Controls.GetChildIndex(back));
			Assert.Equal(Color.Black, back.captionLabel.BackColor);
			Assert.Empty(Dialogs);
		}

		// Delete this Note in Mono's order: the menu's Click, then the caption's right-button
		// MouseUp on the deleted note; the desk goes on and shows the next clicked note.
		[Fact]
		public void DeleteThenTheCaptionsMouseUpLeavesTheDeskRunning()
		{
			NotePanel gone = AddNote(null);
			NotePanel next = AddNote(null);
			Answer = f => DialogResult.Yes;
			Menu(gone, "menuItem6");
			Raise(gone.captionLabel, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
			Mouse(next.captionLabel, "OnMouseUp", 5, 5);
			Assert.Same(next.appearance, Get<NotePanelPanelProperties>(desk, "Global_TooltipPanel").grid.SelectedObject);
		}

		// Renaming the note of the selected last index entry renames the entry and keeps the index whole.
		[Fact]
		public void RenamingTheSelectedLastIndexEntryKeepsTheIndex()
		{
			AddNote("A");
			AddNote("B");
			NotePanel last = AddNote("C");
			Click("bIndex");
			Get<NotePanelListOfNotes>(desk, "notes").listBox1.SelectedIndex = 2;
			last.appearance.Caption = "D";
			Assert.Equal(new[] { "A", "B", "D" }, IndexCaptions());
		}

		// Caption Flash in Mono's order (enter header, enter caption, leave caption, leave header):
		// the flash colour while the mouse is over it, its own colour after.
		[Fact]
		public void CaptionFlashTurnsBackInMonosOrder()
		{
			NotePanel note = AddNote(null);
			note.appearance.CaptionBackgroundColor = Color.Orange;
			note.appearance.FlashColor = Color.Lime;
			note.appearance.Flash = true;
			Raise(note.panelHeader, "OnMouseEnter", EventArgs.Empty);
			Raise(note.captionLabel, "OnMouseEnter", EventArgs.Empty);
			Assert.Equal(Color.Lime, note.captionLabel.BackColor);
			Raise(note.captionLabel, "OnMouseLeave", EventArgs.Empty);
			Raise(note.panelHeader, "OnMouseLeave", EventArgs.Empty);
			Assert.Equal(Color.Orange, note.captionLabel.BackColor);
		}

		// After Frame1, another type lays the caption out as on a new note.
		[Fact]
		public void LeavingFrame1RestoresTheCaptionLayout()
		{
			NotePanel note = AddNote(null);
			note.appearance.AppearanceType = Appearance.appearanceType.Frame1;
			note.appearance.AppearanceType = Appearance.appearanceType.Modern;
			Assert.Equal(DockStyle.Fill, note.captionLabel.Dock);
		}

		// A note reads the desk's save state; a missing frame picture is reported; a frame note
		// takes its picture's size.
		[Fact]
		public void NoteReadsSaveStateAndFramesShowTheirPicture()
		{
			NotePanel note = AddNote(null);
			desk.NeedsSave = true;
			Assert.True(note.NotePanelNeedsSave);
			File.Delete(Path.Combine(folder, "ShipIcons", "frame2.png"));
			note.appearance.AppearanceType = Appearance.appearanceType.Frame1;
			Assert.StartsWith("MessageBoxForm", Dialogs.Single());
			using (NotePanelFrame frame = new NotePanelFrame())
			{
				Assert.Equal(new Size(272, 288), frame.Size);
			}
		}

		// AddShape makes an index list; a renamed timeline stays a timeline in the index; only a
		// file's own extension makes a dropped file a picture.
		[Fact]
		public void ShapesKeepTheirKinds()
		{
			Assert.IsType<NotePanelListOfNotes>(desk.AddShape(Appearance.shapetype.IndexList, ""));
			Click("addTimeline");
			desk.Canvas.Controls.OfType<NotePanelTimeline>().Single().appearance.Caption = "Era";
			Assert.Equal("Timeline", Get<NotePanelListOfNotes>(desk, "notes").listitems.Cast<NotePanelListOfNotes.Listitem>().Single(i => i.sCaption == "Era").sType);
			Assert.True(VirtualDesktop.IsGraphicFile("/tmp/Photo.JPEG"));
			Assert.False(VirtualDesktop.IsGraphicFile("/tmp/shots.png/list.txt"));
		}

		// A copied note is pasted after it is deleted, and after New.
		[Fact]
		public void ACopyOutlivesItsNote()
		{
			NotePanel a = AddNote(null);
			Editor(a).SelectedText = "copied text";
			Menu(a, "menuItem7");
			Answer = f => DialogResult.Yes;
			Menu(a, "menuItem6");
			Menu(desk, "menuItem1");
			desk.NewCanvas();
			Menu(desk, "menuItem1");
			Assert.Contains("copied text", Editor(Notes(desk).Single()).Text);
		}

		NotePanel AddNote(string sCaption)
		{
			NotePanel note = Added(desk, () => Click("buttonAddNote"));
			if (sCaption != null)
			{
				note.appearance.Caption = sCaption;
			}
			return note;
		}

		List<string> IndexCaptions()
		{
			return Get<NotePanelListOfNotes>(desk, "notes").listBox1.Items.Cast<object>().Select(i => i.ToString()).ToList();
		}

		void DoubleClickIndex(string sCaption)
		{
			ListBox list = Get<NotePanelListOfNotes>(desk, "notes").listBox1;
			list.SelectedIndex = IndexCaptions().IndexOf(sCaption);
			Raise(list, "OnDoubleClick", EventArgs.Empty);
		}

		/// <summary>The property items the grid shows, under their categories.</summary>
		static IEnumerable<GridItem> Properties(PropertyGrid grid)
		{
			GridItem root = grid.SelectedGridItem;
			while (root.Parent != null)
			{
				root = root.Parent;
			}
			return root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>());
		}

		/// <summary>Sets a property through the grid's own item for it.</summary>
		static void Set(PropertyGrid grid, string sLabel, object value)
		{
			Properties(grid).Single(i => i.Label == sLabel).PropertyDescriptor.SetValue(grid.SelectedObject, value);
			grid.Refresh();
		}

		/// <summary>Hovers at from, presses, moves to to and lets go.</summary>
		static void Drag(Control grip, Point from, Point to)
		{
			Mouse(grip, "OnMouseMove", from.X, from.Y);
			Mouse(grip, "OnMouseDown", from.X, from.Y);
			Mouse(grip, "OnMouseMove", to.X, to.Y);
			Mouse(grip, "OnMouseUp", to.X, to.Y);
		}
	}
}
