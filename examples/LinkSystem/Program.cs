using System;
using LinkSystem;

namespace LinkSystemExample
{
	/// <summary>
	/// Adds, finds and deletes links in the table file named on the command line, saves it and
	/// loads it back, as the desk does with its VisualDeskLinkTable.xml.
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.WriteLine("usage: LinkSystemExample.exe <table file>");
				return 1;
			}
			LinkTable table = new LinkTable(args[0]);
			Console.WriteLine("Loaded " + table.Count() + " links from " + args[0]);

			string sPage = table.AddLinkTableRecord(NewRecord("A page", "page.xml", LinkType.PAGE));
			string sFile = table.AddLinkTableRecord(NewRecord("A file", "notes.txt", LinkType.FILE));
			string sWeb = table.AddLinkTableRecord(NewRecord("A web site", "http://example.org", LinkType.WEB));
			Console.WriteLine("Added keys " + sPage + ", " + sFile + ", " + sWeb);

			LinkTableRecord found = table.GetLinkTableRecord(sFile);
			Console.WriteLine("Found key " + sFile + ": " + found.sText + " -> " + found.sFileName + " (" + found.linkType + ")");

			table.DeleteLinkTableRecord(sWeb);
			Console.WriteLine("Deleted key " + sWeb + ", found now: " + (table.GetLinkTableRecord(sWeb) == null ? "none" : "still there"));

			table.Save();
			LinkTable loaded = new LinkTable(args[0]);
			Console.WriteLine("Saved and loaded back " + loaded.Count() + " links:");
			for (int i = 0; i < loaded.NewIndex(); i++)
			{
				LinkTableRecord r = loaded.GetLinkTableRecord(i.ToString());
				if (r != null)
					Console.WriteLine("  " + r.sKey + ": " + r.sText + " -> " + r.sFileName + " (" + r.linkType + ")");
			}
			return 0;
		}

		static LinkTableRecord NewRecord(string sText, string sFileName, LinkType type)
		{
			LinkTableRecord r = new LinkTableRecord();
			r.sText = sText;
			r.sFileName = sFileName;
			r.linkType = type;
			return r;
		}
	}
}
