using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using DrawingTest;
using VisualDeskLibrary;
using Xunit;
using Appearance = DrawingTest.Appearance;

namespace VisualDesk.Tests
{
	/// <summary>What the desk tests below share: the answer to message boxes, fresh text files.</summary>
	static class DeskFiles
	{
		/// <summary>Message boxes are answered Yes, other dialogs OK.</summary>
		public static DialogResult MessageOrOk(Form f)
		{
			return f.GetType().Name == "MessageBoxForm" ? DialogResult.Yes : DialogResult.OK;
		}

		public static string Text(string sFolder, string sName)
		{
			string s = Path.Combine(sFolder, sName);
			File.WriteAllText(s, "a file");
			return s;
		}
	}

	/// <summary>
	/// Files, options and the plain note kinds, on a desk whose host grants full use. Message boxes
	/// are answered Yes; fAddDate takes the caption "On the timeline".
	/// </summary>
	public class DeskFileTests : DeskTest
	{
		public DeskFileTests()
		{
			Answer = f =>
			{
				if (f is fAddDate)
				{
					((fAddDate)f).eCaption.Text = "On the timeline";
				}
				return DeskFiles.MessageOrOk(f);
			};
		}

		NotePanel Added(Action act)
		{
			return Added(desk, act);
		}

		void SaveAs(string sFile)
		{
			Get<SaveFileDialog>(desk, "saveFileDialog1").FileName = sFile;
			Click("buttonSaveAs");
		}

		// P11: Options shows and hides; a new note takes the default note type set there.
		[Fact]
		public void OptionsGiveNewNotesTheirType()
		{
			Click("buttonOptions");
			Assert.True(desk.global_options.Visible);
			desk.global_options.property.DefaultNoteType = Appearance.appearanceType.Modern;
			NotePanel note = Added(() => Click("buttonAddNote"));
			Assert.Equal(Appearance.appearanceType.Modern, note.appearance.AppearanceType);
			Click("buttonOptions");
			Assert.False(desk.global_options.Visible);
		}

		// P12: Save As writes the desk; Open asks first over unsaved changes, then brings back the
		// notes with their places, sizes, captions and text, the timeline entry, the picture, file
		// and picture panel notes, a Ctrl+T label's colours, and the shown index.
		[Fact]
		public void SaveAsAndOpenBringTheDeskBack()
		{
			NotePanel note = desk.AddShape(Appearance.shapetype.Note, "", 120, 240);
			note.appearance.Caption = "Trip";
			note.appearance.mySize = new Size(230, 170);
			Editor(note).Text = "Packing list";
			NotePanelTimeline tl = (NotePanelTimeline)Added(() => Click("addTimeline"));
			note.menuAddEditTimeline.PerformClick();
			string png = Png("pic.png", 8, 8, Color.White);
			string doc = DeskFiles.Text(folder, "doc.txt");
			NotePanel pic = desk.AddShape(Appearance.shapetype.Picture, png, 400, 300);
			NotePanel file = desk.AddShape(Appearance.shapetype.File, doc, 500, 320);
			NotePanelPicturePicker pp = (NotePanelPicturePicker)Added(() => Click("addPicPanel"));
			pp.AddPicture(png);
			NotePanel label = desk.AddShape(Appearance.shapetype.Label, "");
			Color body = label.panel1.BackColor, caption = label.captionLabel.BackColor;
			Click("bIndex");
			string sap = Path.Combine(folder, "desk.sap");
			SaveAs(sap);
			Assert.True(File.Exists(sap));
			Assert.False(desk.NeedsSave);
			Assert.Equal("VisualDesk - " + sap, form.Text);

			desk.AddShape(Appearance.shapetype.Note, "");
			Dialogs.Clear();
			Get<OpenFileDialog>(desk, "openFileDialog1").FileName = sap;
			Click("buttonOpen");
			// NewCanvas only removes the old notes; under Mono they stay windows of their own.
			pic.Dispose();
			Assert.Equal("MessageBoxForm: Confirmation", Dialogs[0]);
			Assert.False(desk.NeedsSave);
			Assert.Equal(6, Notes(desk).Length);

			NotePanel n = desk.GetPanelByGUID(note.appearance.GUID);
			Assert.NotSame(note, n);
			Assert.Equal("Trip", n.appearance.Caption);
			Assert.Equal(new Rectangle(120, 240, 230, 170), n.Bounds);
			Assert.Equal("Packing list", Editor(n).Text.TrimEnd());
			Assert.Equal(tl.appearance.GUID, n.appearance.TimelineGUID);
			NotePanelTimeline t = (NotePanelTimeline)desk.GetPanelByGUID(tl.appearance.GUID);
			Assert.Equal(new[] { note.appearance.GUID }, t.appearance.Files);
			Assert.Equal(new[] { "On the timeline" }, t.appearance.Captions);
			NotePanel p = desk.GetPanelByGUID(pic.appearance.GUID);
			Assert.Equal(png, p.appearance.File);
			Assert.NotNull(p.ImageControl.Image);
			NotePanel f = desk.GetPanelByGUID(file.appearance.GUID);
			Assert.Equal(doc, f.appearance.File);
			Assert.Equal(Appearance.mode.Icon, f.appearance.shapeMode);
			Assert.Equal(new[] { png }, ((NotePanelPicturePicker)desk.GetPanelByGUID(pp.appearance.GUID)).Files);
			NotePanel l = desk.GetPanelByGUID(label.appearance.GUID);
			Assert.Equal(body.ToArgb(), l.panel1.BackColor.ToArgb());
			Assert.Equal(caption.ToArgb(), l.captionLabel.BackColor.ToArgb());
			Assert.True(Get<NotePanelListOfNotes>(desk, "notes").Visible);
		}

		// P13: with full use, Save without a file name says so; after Save As it writes that
		// file; New asks first over unsaved changes and clears the desk only on Yes.
		[Fact]
		public void SaveNeedsANameAndNewAsksFirst()
		{
			Assert.True(Get<ToolStripButton>(desk, "buttonSave").Enabled && Get<ToolStripButton>(desk, "buttonNew").Enabled);
			NotePanel note = desk.AddShape(Appearance.shapetype.Note, "");
			Click("buttonSave");
			Assert.Equal(new[] { "MessageBoxForm: " }, Dialogs);
			string sap = Path.Combine(folder, "save.sap");
			SaveAs(sap);
			note.appearance.Caption = "Saved again";
			Click("buttonSave");
			Assert.Contains("Saved again", File.ReadAllText(sap));

			Editor(note).Text = "unsaved";
			Answer = f => DialogResult.No;
			Click("buttonNew");
			Assert.Same(desk.Canvas, note.Parent);
			Answer = f => DialogResult.Yes;
			Click("buttonNew");
			Assert.Empty(Notes(desk));
			Assert.Equal("VisualDesk - ", form.Text);
		}

		// P14 (behind the licence): a circle is found again by its GUID; Ctrl+L's link note has an
		// editor and its link bar, as Form1 adds it; Add Label an icon-mode Modern label.
		[Fact]
		public void LabelCircleAndLinkNotes()
		{
			NotePanel circle = desk.AddShape(Appearance.shapetype.Circle, "");
			Assert.Same(circle, desk.GetPanelByGUID(circle.appearance.GUID));
			NotePanel link = desk.AddShape(Appearance.shapetype.Link, "");
			Assert.Equal(Appearance.shapetype.Note, link.appearance.ShapeType);
			Assert.True(link.appearance.IsLink && link.panellink.Visible);
			Assert.NotNull(Editor(link));

			NotePanel added = Added(() => Click("addLabel"));
			Assert.Equal(Appearance.shapetype.Label, added.appearance.ShapeType);
			Assert.Equal(Appearance.mode.Icon, added.appearance.shapeMode);
			Assert.Equal(Appearance.appearanceType.Modern, added.appearance.AppearanceType);
			Assert.StartsWith("<Go to Note Details", added.appearance.Caption);
		}

		// P15: the About box opens; Quick Help shows the help text and hides again; the canvas
		// menu's Toggle Toolbar hides and shows the toolbar.
		[Fact]
		public void AboutHelpAndToggleToolbar()
		{
			Click("buttonAbout");
			Assert.StartsWith("fFancyAboutBox", Dialogs.Single());
			Panel help = Get<Panel>(desk, "helpPanel");
			Click("buttonHelp");
			Assert.True(help.Visible);
			Assert.Contains("Ctrl+N", Get<RichTextBox>(desk, "richHelp").Text);
			Click("buttonHelp");
			Assert.False(help.Visible);
			Panel bar = Get<Panel>(desk, "panel1");
			Menu(desk, "menuItem2");
			Assert.False(bar.Visible);
			Menu(desk, "menuItem2");
			Assert.True(bar.Visible);
		}

		// Appearance.Files: a panel's files are kept in the saved appearance as keys of executeable
		// link records (saved with the table), an empty slot keeping its place; each read
		// replaces the records; keys read back as file names, an unknown one as a path; a
		// timeline's Files (note GUIDs) pass untouched.
		[Fact]
		public void PanelFilesAreSavedAsLinkTableKeys()
		{
			NotePanelPicturePicker pp = (NotePanelPicturePicker)desk.AddShape(Appearance.shapetype.ThumbnailBar, "");
			string a = Png("a.png", 8, 8, Color.White);
			string b = Png("b.png", 8, 8, Color.White);
			pp.Files = new[] { a, "", b };
			int before = desk.Links.Count();
			string[] keys = pp.appearance.Files;
			Assert.Equal("", keys[1]);
			LinkSystem.LinkTable saved = new LinkSystem.LinkTable(desk.LinkTableFile);
			Assert.Equal(new[] { a, b }, new[] { keys[0], keys[2] }.Select(k => saved.GetLinkTableRecord(k).sFileName));
			Assert.Equal(LinkSystem.LinkType.executeable, saved.GetLinkTableRecord(keys[0]).linkType);
			keys = pp.appearance.Files;
			Assert.Equal(before + 2, desk.Links.Count());

			NotePanelPicturePicker copy = (NotePanelPicturePicker)desk.AddShape(Appearance.shapetype.ThumbnailBar, "");
			string c = Path.Combine(folder, "c.png");
			copy.appearance.Files = new[] { keys[2], "", c };
			Assert.Equal(new[] { b, "", c }, copy.Files);

			NotePanel tl = desk.AddShape(Appearance.shapetype.Timeline, "");
			tl.appearance.Files = new[] { copy.appearance.GUID };
			Assert.Equal(new[] { copy.appearance.GUID }, tl.appearance.Files);
		}

		// Appearance.File: a file note's path goes into one private link record (FileLinkID),
		// saved with the table; the same path keeps the record, another replaces it, "" keeps it.
		[Fact]
		public void FileNoteKeepsOneLinkRecord()
		{
			string doc = DeskFiles.Text(folder, "doc.txt");
			string other = DeskFiles.Text(folder, "other.txt");
			NotePanel n = desk.AddShape(Appearance.shapetype.File, doc, 300, 200);
			int id = n.appearance.FileLinkID;
			Assert.Equal(doc, new LinkSystem.LinkTable(desk.LinkTableFile).GetLinkTableRecord(id.ToString()).sFileName);
			Assert.Equal(doc, n.appearance.File);
			int count = desk.Links.Count();
			n.appearance.File = doc;
			Assert.Equal(id, n.appearance.FileLinkID);
			n.appearance.File = other;
			Assert.Equal(other, n.appearance.File);
			Assert.Equal(other, n.appearance.Caption);
			Assert.Equal(other, desk.Links.GetLinkTableRecord(n.appearance.FileLinkID.ToString()).sFileName);
			Assert.Equal(count, desk.Links.Count());
			n.appearance.File = "";
			Assert.Equal(other, n.appearance.File);
		}

		// A desk file or a calendar that is no XML is reported, and not held open; the desk stays
		// shown, and Save asks for a name rather than writing over that file.
		[Fact]
		public void MalformedFilesAreReportedAndLeftFree()
		{
			string bad = DeskFiles.Text(folder, "bad.sap");
			Get<OpenFileDialog>(desk, "openFileDialog1").FileName = bad;
			Click("buttonOpen");
			Assert.True(desk.Canvas.Visible);
			Assert.Equal(Cursors.Default, desk.Cursor);
			File.Open(bad, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
			string text = File.ReadAllText(bad);
			desk.bSave_Click(null, null);
			Assert.Equal(text, File.ReadAllText(bad));
			string greg = DeskFiles.Text(folder, "greg.xml");
			Click("addTimeline");
			File.Open(greg, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
			Assert.Equal(3, Dialogs.Count(d => d.StartsWith("MessageBoxForm")));
		}
	}

	/// <summary>A desk whose host does not grant full use: the licence check stays in force.</summary>
	public class DeskLicenceTests : DeskTest
	{
		public DeskLicenceTests() : base(false)
		{
		}

		// IsFish, P11, P13: an empty or wrong code is refused; New, Save and Add Label stay
		// disabled and do nothing; only the host's AllowFullUse lets the check through.
		[Fact]
		public void WrongCodeIsRefused()
		{
			foreach (string s in new[] { "buttonNew", "buttonSave", "addLabel" })
			{
				Assert.False(Get<ToolStripButton>(desk, s).Enabled);
			}
			Assert.False(desk.IsFish);
			Click("buttonOptions");
			desk.global_options.property.FishCode = "not a code";
			Assert.False(desk.IsFish);
			desk.AllowFullUse = true;
			Assert.True(desk.IsFish);
		}
	}

	/// <summary>
	/// Keeper mode, as examples/KeeperHost sets it up: SetKeeper on a second desk before its host
	/// form is shown, Add Link answered with a saved Oblazo page, VDLinkClicked kept.
	/// </summary>
	public class KeeperTests : DeskTest
	{
		readonly Form host = new Form();
		readonly VirtualDesktop keeper = new VirtualDesktop();
		readonly string keep;
		string clicked;
		int pages;

		public KeeperTests()
		{
			Answer = DeskFiles.MessageOrOk;
			keep = Path.Combine(folder, "keeper");
			Directory.CreateDirectory(keep);
			host.Text = "Host";
			host.Size = new Size(900, 640);
			keeper.Dock = DockStyle.Fill;
			host.Controls.Add(keeper);
			keeper.SetKeeper(keep);
			keeper.AddLink += AddPage;
			keeper.VDLinkClicked += s => clicked = keeper.linkGUID;
			host.Show();
		}

		public override void Dispose()
		{
			host.Dispose();
			base.Dispose();
		}

		VirtualDesktop.twostring AddPage(object sender)
		{
			Oblazo.classPageMiddle page = new Oblazo.classPageMiddle();
			page.Page = "Page " + ++pages;
			page.RichText = @"{\rtf1\ansi This is page " + pages + @".\par}";
			VirtualDesktop.twostring link = new VirtualDesktop.twostring();
			link.sGUID = page.GUID;
			link.sFilename = Path.Combine(keep, link.sGUID + ".xml");
			CoreUtilities.General.Serialize(page, link.sFilename);
			return link;
		}

		NotePanel AddLink()
		{
			return Added(keeper, () => Get<ToolStripButton>(keeper, "toolAddLink").PerformClick());
		}

		// K1: the file buttons hide, Add Link shows, the title stays the host's, and the link
		// table is written in the keeper folder.
		[Fact]
		public void SetKeeperKeepsTheLinkTableInItsFolder()
		{
			foreach (string s in new[] { "buttonNew", "buttonOpen", "buttonSaveAs", "buttonSave", "buttonAbout" })
			{
				Assert.False(Get<ToolStripButton>(keeper, s).Visible);
			}
			Assert.True(Get<ToolStripButton>(keeper, "toolAddLink").Visible);
			Assert.Equal("Host", host.Text);
			keeper.AddShape(Appearance.shapetype.File, DeskFiles.Text(folder, "doc.txt"), 20, 60);
			Assert.True(File.Exists(Path.Combine(keep, "VisualDeskLinkTable.xml")));
		}

		// K2: Add Link makes a link note showing the page's name and text; "Go to page" raises
		// VDLinkClicked with the page's GUID.
		[Fact]
		public void AddLinkShowsThePageAndGoesToIt()
		{
			AddLink();
			NotePanel link = AddLink();
			Assert.True(link.appearance.IsLink);
			Assert.Equal("Page 2", link.appearance.Caption);
			Assert.Contains("This is page 2.", Editor(link).Text);
			LinkLabel go = Get<LinkLabel>(link, "pagelink");
			Assert.True(go.Visible);
			Raise(go, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(go.Links[0]));
			Assert.Equal(link.appearance.linkGUID, clicked);
			Assert.True(File.Exists(Path.Combine(keep, clicked + ".xml")));
		}

		// K3: AddRemoteNote pastes the clipboard into a new note and raises PageNeedsSave; the
		// focused editor is the one getRichText gives.
		[Fact]
		public void RemoteNoteTakesTheClipboard()
		{
			int raised = 0;
			keeper.PageNeedsSave += s => { raised++; return ""; };
			Clipboard.SetText("From the host");
			NotePanel n = Added(keeper, () => keeper.AddRemoteNote("Remote"));
			Assert.Equal("Remote", n.appearance.Caption);
			Assert.Contains("From the host", Editor(n).Text);
			Assert.True(raised > 0);
			host.Activate();
			Editor(n).Focus();
			Assert.Same(Editor(n), keeper.getRichText());
		}

		// K3: the host keeps SaveSetupArray's array as XML; after NewCanvas,
		// LoadScrapbookFromArray brings back a note's text, a file note and a link note's page.
		[Fact]
		public void SetupArrayRoundTrip()
		{
			NotePanel note = keeper.AddShape(Appearance.shapetype.Note, "", 200, 220);
			Editor(note).Text = "Kept by the host";
			string doc = DeskFiles.Text(folder, "doc.txt");
			NotePanel file = keeper.AddShape(Appearance.shapetype.File, doc, 300, 220);
			NotePanel link = AddLink();
			XmlSerializer xml = new XmlSerializer(typeof(Appearance[]));
			StringWriter kept = new StringWriter();
			xml.Serialize(kept, keeper.SaveSetupArray());
			keeper.NewCanvas();
			Assert.Empty(Notes(keeper));
			keeper.LoadScrapbookFromArray((Appearance[])xml.Deserialize(new StringReader(kept.ToString())));
			Assert.Equal(3, Notes(keeper).Length);
			Assert.Equal("Kept by the host", Editor(keeper.GetPanelByGUID(note.appearance.GUID)).Text.TrimEnd());
			Assert.Equal(doc, keeper.GetPanelByGUID(file.appearance.GUID).appearance.File);
			NotePanel l = keeper.GetPanelByGUID(link.appearance.GUID);
			Assert.Equal("Page 1", l.appearance.Caption);
			Assert.Contains("This is page 1.", Editor(l).Text);
			Assert.Empty(Dialogs);
		}

		// K3: ImportFromFile loads a desk saved elsewhere, with its link table, into a keeper
		// that already keeps a table of its own.
		[Fact]
		public void ImportFromFileBringsItsLinkedFiles()
		{
			AddLink();
			string png = Png("pic.png", 8, 8, Color.White);
			NotePanelPicturePicker pp = (NotePanelPicturePicker)desk.AddShape(Appearance.shapetype.ThumbnailBar, "");
			pp.AddPicture(png);
			string doc = DeskFiles.Text(folder, "doc.txt");
			NotePanel file = desk.AddShape(Appearance.shapetype.File, doc, 300, 220);
			string sap = Path.Combine(folder, "elsewhere.sap");
			desk.SaveScrapbook(sap);

			Get<OpenFileDialog>(keeper, "openFileDialog1").FileName = sap;
			keeper.ImportFromFile();
			Assert.Equal(2, Notes(keeper).Length);
			Assert.Equal(new[] { png }, ((NotePanelPicturePicker)keeper.GetPanelByGUID(pp.appearance.GUID)).Files);
			Assert.Equal(doc, keeper.GetPanelByGUID(file.appearance.GUID).appearance.File);
		}
	}
}
