using System.IO;
using LinkSystem;
using Xunit;

namespace VisualDesk.Tests
{
	public class LinkSystemTests
	{
		static string NewTableFile()
		{
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, "VisualDeskLinkTable.xml");
		}

		static LinkTableRecord Record(string sText, string sFileName, LinkType type)
		{
			LinkTableRecord r = new LinkTableRecord();
			r.sText = sText;
			r.sFileName = sFileName;
			r.linkType = type;
			return r;
		}

		// L1: add, get, delete, count, save and load the file; a broken file is closed again.
		[Fact]
		public void AddGetDeleteSaveAndLoad()
		{
			string file = NewTableFile();
			LinkTable table = new LinkTable(file);
			Assert.Equal(0, table.Count());

			Assert.Equal("0", table.AddLinkTableRecord(Record("page", "page.xml", LinkType.PAGE)));
			Assert.Equal("1", table.AddLinkTableRecord(Record("notes", "notes.txt", LinkType.FILE)));
			Assert.Equal("notes.txt", table.GetLinkTableRecord("1").sFileName);

			table.DeleteLinkTableRecord("0");
			Assert.Equal(1, table.Count());
			Assert.Null(table.GetLinkTableRecord("0"));
			Assert.True(table.Save());

			LinkTable loaded = new LinkTable(file);
			Assert.Equal(1, loaded.Count());
			LinkTableRecord r = loaded.GetLinkTableRecord("1");
			Assert.Equal("notes", r.sText);
			Assert.Equal("notes.txt", r.sFileName);
			Assert.Equal(LinkType.FILE, r.linkType);

			// A file that does not parse throws and is left closed, so it can be written again.
			File.WriteAllText(file, "<ArrayOfLinkTableRecord>");
			Assert.ThrowsAny<System.Exception>(() => new LinkTable(file));
			Assert.True(table.Save());
		}

		// A new key is the highest + 1 (the caller's key is overwritten, gaps stay), also for keys
		// loaded from a file; a delete takes every record with the key and an unknown key nothing.
		[Fact]
		public void KeysNumberFromHighestAndDeleteTakesEveryDuplicate()
		{
			string file = NewTableFile();
			LinkTable table = new LinkTable(file);
			LinkTableRecord first = Record("a", "a", LinkType.WEB);
			first.sKey = "99";
			Assert.Equal("0", table.AddLinkTableRecord(first));
			Assert.Equal("0", first.sKey);
			table.AddLinkTableRecord(Record("b", "b", LinkType.WEB));
			table.AddLinkTableRecord(Record("c", "c", LinkType.WEB));
			table.DeleteLinkTableRecord("1");
			Assert.Equal("3", table.AddLinkTableRecord(Record("d", "d", LinkType.WEB)));

			// Two records under key 7, as a file written elsewhere may hold.
			table.GetLinkTableRecord("2").sKey = "7";
			table.GetLinkTableRecord("3").sKey = "7";
			table.Save();

			LinkTable loaded = new LinkTable(file);
			Assert.Equal(3, loaded.Count());
			Assert.Equal(8, loaded.NewIndex());
			loaded.DeleteLinkTableRecord("42");
			Assert.Equal(3, loaded.Count());
			loaded.DeleteLinkTableRecord("7");
			Assert.Equal(1, loaded.Count());
			Assert.Null(loaded.GetLinkTableRecord("7"));
			Assert.Equal("1", loaded.AddLinkTableRecord(Record("e", "e", LinkType.POPUP)));
		}
	}
}
