/*
 * Tests the Oblazo page classes through their public properties, copy constructors, type
 * converters and XML round trips. Each instance makes a fresh temp folder, makes it the process
 * working folder, and restores the old folder and deletes the new one in Dispose. RoundTrip writes
 * a page with General.Serialize and reads it back with General.DeSerialize. Rules writes hand-made
 * rules tables into RulesTables, so a classPageModern whose Race or Classes name such a table gets
 * exactly those bonuses. The expected numbers in the character tests all come from these tables
 * and from the scores each test sets.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CoreUtilities;
using Oblazo;
using Xunit;

namespace VisualDesk.Tests
{
	/// <summary>
	/// Oblazo jobs O1-O8 and the rules they rest on. Each test works in its own temp folder, which
	/// is also the working folder (the character reads RulesTables\ and Equip\ from it).
	/// </summary>
	public class OblazoTests : IDisposable
	{
		/// <summary>
		/// The N-format GUID makes the folder name unique, and xUnit builds a new instance for each
		/// fact, so no two tests share files.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "oblazo" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Captured before the constructor body runs. Environment.CurrentDirectory is process-wide,
		/// so Dispose must put this value back or later tests would run in a deleted folder.
		/// </summary>
		private readonly string oldDir = Environment.CurrentDirectory;

		public OblazoTests()
		{
			// CreateDirectory also creates any missing parents, so this one call makes both dir
			// and its RulesTables subfolder.
			Directory.CreateDirectory(Path.Combine(dir, "RulesTables"));
			Environment.CurrentDirectory = dir;
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = oldDir;
			// An IOException from the recursive delete is dropped, so cleanup never fails a test
			// whose asserts passed; other exception types still propagate.
			try { Directory.Delete(dir, true); } catch (IOException) { }
		}

		/// <summary>
		/// T may differ from the page's own type. O1 uses this to read a classPagePeople file back
		/// as a classPageMiddle.
		/// </summary>
		private T RoundTrip<T>(object page)
		{
			string file = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".xml");
			General.Serialize(page, file);
			return (T)General.DeSerialize(file, typeof(T));
		}

		/// <summary>
		/// The named optional arguments let a caller set just one bonus, for example L(bab: 5), and
		/// leave the other two at 0.
		/// </summary>
		private static level L(int bab = 0, int def = 0, int str = 0)
		{
			level l = new level();
			l.BaseAttackBonus = bab; l.DefenseBonus = def; l.StrengthBonus = str;
			return l;
		}

		/// <summary>
		/// The levels are written in the order given, so the first argument is level one of that
		/// table. Character_LevelsCountedPerClass relies on that order.
		/// </summary>
		private void Rules(string name, params level[] levels)
		{
			classDetails cd = new classDetails();
			cd.Levels = levels;
			General.Serialize(cd, Path.Combine(dir, "RulesTables", name + ".xml"));
		}

		/// <summary>
		/// The TypeConverter comes from TypeDescriptor, so it reflects any converter attribute on
		/// that property. An unknown property name makes the indexer return null, and reading
		/// .Converter then throws.
		/// </summary>
		private static TypeConverter Converter(object o, string property)
		{
			return TypeDescriptor.GetProperties(o)[property].Converter;
		}

		// O1
		[Fact]
		public void Pages_DefaultsCopyAndSaveLoad()
		{
			classPageNote note = new classPageNote();
			Assert.Equal(Header.pagetype.NOTE, note.PageType);
			Assert.Equal(1, note.Hits);
			Assert.Equal(Header.StatusWriting, note.StatusType);
			Assert.Equal(Header.Editor, new classPageMarket().Editor);
			Assert.Equal(Header.pagetype.IMAGE, new classPageImage().PageType);
			Assert.Equal(Header.pagetype.FAITH, new classPageFaith().PageType);
			Assert.Equal(Header.pagetype.NATION, new classPageNation().PageType);

			note.Page = "Ada";
			note.Keywords[0] = "hero";
			// The copy keeps the note's GUID and keywords but takes its own page type, PEOPLE.
			classPagePeople person = new classPagePeople(note);
			Assert.Equal(Header.pagetype.PEOPLE, person.PageType);
			Assert.Equal(note.GUID, person.GUID);
			Assert.Equal("hero", person.Keywords[0]);
			person.RichText = @"{\rtf1 text}";
			person.DateOfBirth = new DateTime(1990, 5, 1);
			person.BackgroundColor = Color.FromArgb(1, 2, 3);

			// Copies chain across kinds: People to Market to Modern, and the GUID and rich text
			// carry through every step.
			classPageMarket market = new classPageMarket(person);
			Assert.Equal(Header.pagetype.MARKET, market.PageType);
			Assert.Equal(@"{\rtf1 text}", market.RichText);
			Assert.Equal(note.GUID, new classPageModern(market).GUID);

			classPagePeople back = RoundTrip<classPagePeople>(person);
			Assert.Equal("Ada", back.Page);
			Assert.Equal(person.GUID, back.GUID);
			Assert.Equal(new DateTime(1990, 5, 1), back.DateOfBirth);
			Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), back.BackgroundColor.ToArgb());
			// A keeper link reads any page back as classPageMiddle.
			classPageMiddle middle = RoundTrip<classPageMiddle>(person);
			Assert.Equal(@"{\rtf1 text}", middle.RichText);
			Assert.Equal(person.GUID, middle.GUID);
		}

		// O2: the sample rules shipped beside the assembly.
		[Fact]
		public void Character_FromShippedRules()
		{
			// Points the working folder at the assembly folder so the shipped rules are used.
			// Dispose still restores oldDir and deletes dir.
			Environment.CurrentDirectory = Path.GetDirectoryName(typeof(classPageModern).Assembly.Location);
			classPageModern hero = new classPageModern(".");
			hero.Strength = 14;
			hero.Dexterity = 14;
			hero.Constitution = 12;
			hero.Race = "Human";
			hero.Classes = new string[] { "Fighter", "Fighter", "Fighter", "Fighter" };
			hero.Armor = "Jacket";
			attack a = new attack();
			a.Type = "ranged";
			a.Weapon = "Pistol";
			hero.Attack1 = a;
			hero.MakeCharacter(true);

			// Point-buy costs as Character_PointBuyTotal pins them: 14 costs 6 and 12 costs 4, so
			// 6 + 6 + 4 = 16.
			Assert.Equal(16, hero.TotalPoints);
			Assert.Equal(15, hero.StrengthCalculated);
			Assert.Equal("16", hero.Defense);
			Assert.Equal("4", hero.AttackRating);
			Assert.Equal(5, hero.Fortitude);
			Assert.Equal(2, hero.Reflex);
			Assert.Equal(-1, hero.Will);
			Assert.Equal(2, hero.Initiative);
			// Health is only bounded here, not pinned. The round trip below checks that whatever
			// value came out is kept.
			Assert.InRange(int.Parse(hero.Health), 5, 33);
			Assert.Equal(" Fighter (4)", hero.ClassSummary);
			Assert.Equal(4, hero.TotalLevel);
			Assert.Equal("Pistol +6 ranged (2d6) Critical (20) Range (30 ft.)", hero.AttackOneDetails);
			// No weapon file: still a line.
			Assert.Equal(" +  () Critical () Range ()", hero.AttackTwoDetails);

			// The computed values survive serialization without another MakeCharacter call.
			classPageModern back = RoundTrip<classPageModern>(hero);
			Assert.Equal("16", back.Defense);
			Assert.Equal(5, back.Fortitude);
			Assert.Equal(hero.Health, back.Health);

			// With Override set, every assigned value reads back as given, and StrengthCalculated
			// follows the new Strength of 18 directly. Initiative was not assigned and keeps its
			// earlier value of 2.
			hero.Override = true;
			hero.Fortitude = 9;
			hero.Defense = "20";
			hero.Strength = 18;
			hero.Health = "50";
			hero.AttackOneDetails = "by hand";
			Assert.Equal(9, hero.Fortitude);
			Assert.Equal("20", hero.Defense);
			Assert.Equal(18, hero.StrengthCalculated);
			Assert.Equal("50", hero.Health);
			Assert.Equal("by hand", hero.AttackOneDetails);
			Assert.Equal(2, hero.Initiative);
		}

		// O3
		[Fact]
		public void ImagePage_HotspotsLinksAndPicture()
		{
			classPageImage page = new classPageImage();
			LinkTableRecord record = new LinkTableRecord();
			record.sFileName = "target.xml";
			int key = int.Parse(page.linkTable.AddLinkTableRecord(record));
			page.AddHotspot(new Point(3, 4), "over", "label", key, Color.Red);
			Assert.Equal("label", page.FindHotspotByLinkTableKey(key).sButtonLabel);
			// SaveLinks runs before the round trip so that the serialized copy carries the link
			// record.
			page.SaveLinks();

			classPageImage back = RoundTrip<classPageImage>(page);
			Assert.Equal("target.xml", back.linkTable.GetLinkTableRecord("0").sFileName);
			Assert.Equal(new Point(3, 4), back.FindHotspotByLinkTableKey(key).point);
			Assert.Equal("Red", back.FindHotspotByLinkTableKey(key).sColor);
			// After the delete, Find still returns an entry, but its label is null.
			back.DeleteHotspot(key);
			Assert.Null(back.FindHotspotByLinkTableKey(key).sButtonLabel);

			string png = Path.Combine(dir, "pic.png");
			using (Bitmap b = new Bitmap(4, 3)) b.Save(png, System.Drawing.Imaging.ImageFormat.Png);
			page.Image = png;
			page.Stretch = true;
			using (PictureBox box = new PictureBox())
			{
				// The box starts with two child controls; after RefreshpictureBox exactly one
				// remains.
				box.Controls.Add(new Button());
				box.Controls.Add(new Label());
				page.RefreshpictureBox(box, true);
				Assert.Equal(4, box.Image.Width);
				Assert.Equal(PictureBoxSizeMode.StretchImage, box.SizeMode);
				Assert.Single(box.Controls);
				box.Image.Dispose();
				// A missing image file leaves box.Image null and does not throw.
				page.Image = Path.Combine(dir, "missing.png");
				page.RefreshpictureBox(box, false);
				Assert.Null(box.Image);
			}
		}

		[Fact]
		public void ImagePage_HundredHotspotSlots()
		{
			classPageImage page = new classPageImage();
			Assert.Equal(-1, page.FindHotspotByLinkTableKey(-1).nLinkTableKey);
			for (int i = 0; i < 100; i++)
				page.AddHotspot(Point.Empty, "", "", 5, Color.Red);
			// Full: the hotspot is returned but not kept.
			Assert.Equal(7, page.AddHotspot(Point.Empty, "", "", 7, Color.Red).nLinkTableKey);
			// A key with no slot comes back as an entry whose key is 0, not as null.
			Assert.Equal(0, page.FindHotspotByLinkTableKey(7).nLinkTableKey);
			// Deleting frees only the first slot with the key.
			page.DeleteHotspot(5);
			Assert.Equal(-1, page.Hotspots[0].nLinkTableKey);
			Assert.Equal(5, page.Hotspots[1].nLinkTableKey);
			// The slot freed by the delete is reused, so the new hotspot lands in slot 0.
			page.AddHotspot(Point.Empty, "", "", 7, Color.Red);
			Assert.Equal(7, page.Hotspots[0].nLinkTableKey);
		}

		// O4
		[Fact]
		public void LinkTable_AddGetSetSaveLoad()
		{
			string file = Path.Combine(dir, "links.xml");
			Oblazo.LinkTable table = new Oblazo.LinkTable(file);
			Assert.Equal(0, table.Count());
			for (int i = 0; i < 3; i++)
			{
				LinkTableRecord r = new LinkTableRecord();
				r.sText = "link" + i;
				r.linkType = LinkSystem.LinkType.WEB;
				// Keys run 0, 1, 2 in insertion order, and each key is also written back into the
				// record.
				Assert.Equal(i.ToString(), table.AddLinkTableRecord(r));
				Assert.Equal(i.ToString(), r.sKey);
			}
			LinkTableRecord changed = new LinkTableRecord();
			changed.sText = "changed";
			Assert.Equal(1, table.SetLinkTableRecord("1", changed));
			Assert.True(table.Save());

			Oblazo.LinkTable loaded = new Oblazo.LinkTable(file);
			Assert.Equal(3, loaded.Count());
			Assert.Equal("changed", loaded.GetLinkTableRecord("1").sText);
			Assert.Equal(LinkSystem.LinkType.WEB, loaded.GetLinkTableRecord("2").linkType);
			// The test never sets bStatus, yet the loaded record reports true.
			Assert.True(loaded.GetLinkTableRecord("2").bStatus);

			// Writing into the returned array does not reach the table, as the next assert shows.
			LinkTableRecord[] array = loaded.GetArray();
			array[0] = null;
			Assert.NotNull(loaded.GetLinkTableRecord("0"));
			// SetArrayList replaces the whole contents. Passing null empties the table rather than
			// throwing.
			loaded.SetArrayList(new LinkTableRecord[] { changed });
			Assert.Equal(1, loaded.Count());
			loaded.SetArrayList(null);
			Assert.Equal(0, loaded.Count());
		}

		[Fact]
		public void LinkTable_KeysAndErrors()
		{
			Oblazo.LinkTable table = new Oblazo.LinkTable(Path.Combine(dir, "none.xml"));
			table.AddLinkTableRecord(new LinkTableRecord());
			// Only key "0" exists after one add, so "1" and "-1" both return null.
			Assert.Null(table.GetLinkTableRecord("1"));
			Assert.Null(table.GetLinkTableRecord("-1"));
			// A non-numeric key throws, and the message carries the marker followed by the key.
			Exception e = Assert.ThrowsAny<Exception>(() => table.GetLinkTableRecord("abc"));
			Assert.Contains("***KEY***abc", e.Message);
			Assert.ThrowsAny<Exception>(() => table.GetLinkTableRecord(null));
			LinkTableRecord r = new LinkTableRecord();
			// Setting an unknown key returns -1 and adds nothing, but it still writes the key into
			// r.
			Assert.Equal(-1, table.SetLinkTableRecord("9", r));
			Assert.Equal("9", r.sKey);
			Assert.Equal(1, table.Count());
		}

		// O5
		[Fact]
		public void Submission_DaysOut()
		{
			classSubmission s = new classSubmission();
			s.DateSent = new DateTime(2020, 3, 1);
			s.DateReplied = new DateTime(2020, 3, 11);
			s.ReplyType = classSubmission.DEFAULT_ACCEPTANCE;
			// Sent on 1 March and replied on 11 March 2020 gives 10 days, both with the acceptance
			// reply type and with a null one.
			Assert.Equal(10, s.DaysOut);
			s.ReplyType = null;
			Assert.Equal(10, s.DaysOut);
			// No reply yet: counts to today.
			s.ReplyType = classSubmission.DEFAULT_REPLYTYPE;
			s.DateSent = DateTime.Today.AddDays(-12);
			// With the default reply type the count runs to today: sent 12 days ago gives 12.
			Assert.Equal(12, s.DaysOut);
			s.ReplyType = "Accepted";
			// A non-default reply measures to DateReplied, which is still 11 March 2020. Measured
			// from a recent DateSent, that is negative.
			Assert.True(s.DaysOut < 0);
		}

		// O6
		[Fact]
		public void PropertyGrid_DropDownsAndConverters()
		{
			classPageMarket market = new classPageMarket();
			Assert.Contains(Header.StatusWriting, Converter(market, "StatusType").GetStandardValues().Cast<string>());
			Assert.NotEmpty(Converter(market, "PublishType").GetStandardValues().Cast<string>());
			Assert.NotEmpty(Converter(market, "MarketType").GetStandardValues().Cast<string>());
			Assert.NotEmpty(Converter(new classPagePeople(), "Archetype").GetStandardValues().Cast<string>());
			classSubmission sub = new classSubmission();
			TypeConverter reply = Converter(sub, "ReplyType");
			Assert.Contains(classSubmission.DEFAULT_REPLYTYPE, reply.GetStandardValues().Cast<string>());
			Assert.Contains(classSubmission.DEFAULT_ACCEPTANCE, reply.GetStandardValues().Cast<string>());
			// The ReplyType list is not exclusive, so the grid also accepts typed values outside
			// the list.
			Assert.False(reply.GetStandardValuesExclusive());
			TypeConverter subType = Converter(sub, "SubmissionType");
			Assert.Contains(classSubmission.DEFAULT_SUBTYPE, subType.GetStandardValues().Cast<string>());
			Assert.Contains(classSubmission.DESTINATION_SUBTYPE, subType.GetStandardValues().Cast<string>());

			TypeConverter yesNo = Converter(market, "IsAnthology");
			// The IsAnthology converter maps booleans to "Yes" and "No" and back again.
			Assert.Equal("Yes", yesNo.ConvertToString(true));
			Assert.Equal("No", yesNo.ConvertToString(false));
			Assert.Equal(true, yesNo.ConvertFromString("Yes"));
			Assert.Equal(false, yesNo.ConvertFromString("No"));

			TypeConverter pageType = Converter(market, "PageType");
			Assert.Equal("FAITH", pageType.ConvertToString(Header.pagetype.FAITH));
			Assert.Equal(Header.pagetype.NATION, pageType.ConvertFromString("NATION"));

			classPageModern hero = new classPageModern();
			attack a = new attack();
			a.Type = "melee";
			a.WeaponStats = new weapon_stats("Slashing");
			// An attack is shown by its Type, and an attack with no Type shows as an empty string.
			Assert.Equal("melee", Converter(hero, "Attack1").ConvertToString(a));
			Assert.Equal("", Converter(hero, "Attack1").ConvertToString(new attack()));
			Assert.Equal("Slashing", Converter(a, "WeaponStats").ConvertToString(a.WeaponStats));
		}

		// O7
		[Fact]
		public void TablePages_BaseTableCopySaveLoad()
		{
			classPageFaith faith = new classPageFaith();
			// A new faith page is a table page with three columns, Header.Deity first, and a
			// single row.
			Assert.True(faith.IsTable());
			DataTable table = faith.dataSource.Tables[0];
			Assert.Equal(Header.Deity, table.Columns[0].ColumnName);
			Assert.Equal(3, table.Columns.Count);
			Assert.Equal(1, table.Rows.Count);
			table.Rows[0][0] = "Sun";

			classPageFaith copy = new classPageFaith(faith);
			Assert.Equal("Sun", copy.dataSource.Tables[0].Rows[0][0]);
			// Another kind gets a fresh table.
			classPageNation nation = new classPageNation(faith);
			Assert.Equal(Header.pagetype.NATION, nation.PageType);
			// The nation page starts from its own table, whose first row begins with "Government",
			// instead of the faith data.
			Assert.Equal("Government", nation.dataSource.Tables[0].Rows[0][0]);

			classPageFaith back = RoundTrip<classPageFaith>(faith);
			Assert.Equal("Sun", back.dataSource.Tables[0].Rows[0][Header.Deity]);
			Assert.Equal(1, back.dataSource.Tables[0].Rows.Count);
			nation.dataSource.Tables[0].Rows[1][1] = "Elvish";
			classPageNation nationBack = RoundTrip<classPageNation>(nation);
			Assert.Equal("Elvish", nationBack.dataSource.Tables[0].Rows[1]["Details"]);
			// A nation table has four rows and a column named "Details", and both survive the
			// round trip.
			Assert.Equal(4, nationBack.dataSource.Tables[0].Rows.Count);
		}

		// O8
		[Fact]
		public void People_Age()
		{
			classPagePeople p = new classPagePeople();
			Assert.Equal(0, p.Age);
			p.DateOfBirth = DateTime.Today.AddYears(-10);
			Assert.Equal(10, p.Age);
			// Ten years from birth is 3652 or 3653 days with leap days, so a death 3649 days after
			// birth still counts as age 9.
			p.DateOfDeath = p.DateOfBirth.AddDays(3649);
			Assert.Equal(9, p.Age);
			// A death date not after the birth date measures to today.
			p.DateOfDeath = p.DateOfBirth.AddDays(-1);
			Assert.Equal(10, p.Age);
			// Calendar years: ten days before the 40th birthday is still 39.
			p.DateOfBirth = new DateTime(1960, 1, 1);
			// The death date falls on 22 December 1999, ten days short of the 40th birthday.
			p.DateOfDeath = new DateTime(2000, 1, 1).AddDays(-10);
			Assert.Equal(39, p.Age);
			p.DateOfDeath = new DateTime(2000, 1, 1);
			Assert.Equal(40, p.Age);
		}

		[Fact]
		public void Character_PointBuyTotal()
		{
			classPageModern c = new classPageModern();
			Assert.Equal(0, c.TotalPoints);
			c.Strength = 14; c.Dexterity = 14; c.Constitution = 12; c.Intelligence = 12; c.Wisdom = 10;
			// The point values add up as 6 + 6 + 4 + 4 + 2 = 22, and Charisma 18 then adds 16,
			// giving 38.
			Assert.Equal(22, c.TotalPoints);
			c.Charisma = 18;
			Assert.Equal(38, c.TotalPoints);
			// Scores below 8 are ignored; above 18 they cost 1000.
			c.Charisma = 7;
			// The total stays at 38, the same as with Charisma 18.
			Assert.Equal(38, c.TotalPoints);
			c.Charisma = 19;
			// A score of 19 costs 1000, so the total is 22 + 1000 = 1022.
			Assert.Equal(1022, c.TotalPoints);
		}

		[Fact]
		public void Character_AbilityBonusAndAttackLine()
		{
			Rules("Plain", L());
			Rules("Bab5", L(bab: 5));
			Rules("Bab11", L(bab: 11));
			Rules("Bab12", L(bab: 12));
			classPageModern c = new classPageModern();
			c.Race = "Plain";
			// Each pair is a Dexterity score and its expected bonus. The "Plain" table adds
			// nothing, so Initiative and Reflex both equal that bonus.
			int[,] bonus = { { 8, -1 }, { 9, -1 }, { 10, 0 }, { 15, 2 }, { 18, 4 } };
			for (int i = 0; i < bonus.GetLength(0); i++)
			{
				c.Dexterity = bonus[i, 0];
				Assert.Equal(bonus[i, 1], c.Initiative);
				Assert.Equal(bonus[i, 1], c.Reflex);
			}
			// No race or class: the calculated score stays 0, a bonus of -5.
			c.Race = "";
			Assert.Equal(-5, c.Reflex);
			c.Race = "Bab5";
			// AttackRating is built from the table's base attack bonus: 5 gives "5", 11 gives
			// "11/6" and 12 gives "12/7/3".
			Assert.Equal("5", c.AttackRating);
			c.Race = "Bab11";
			Assert.Equal("11/6", c.AttackRating);
			c.Race = "Bab12";
			Assert.Equal("12/7/3", c.AttackRating);
			// A rules table that is missing is skipped.
			c.Race = "Nothing";
			Assert.Equal("0", c.AttackRating);
		}

		[Fact]
		public void Character_LevelsCountedPerClass()
		{
			Rules("A", L(def: 1), L(def: 10, str: 1), L(def: 1000));
			Rules("B", L(def: 100, str: 2));
			classPageModern c = new classPageModern();
			c.Strength = 14;
			c.Dexterity = 10;
			c.Classes = new string[] { "A", "B", "A" };
			// The classes A, B, A use A's first two levels and B's first level, so Defense
			// includes 1 + 10 + 100 = 111. A's third level, worth 1000, is never reached.
			Assert.Equal("121", c.Defense);
			Assert.Equal(2, c.CountClasses("A"));
			// Each class appears once, in order of first appearance, with its count and a leading
			// space.
			Assert.Equal(" A (2) B (1)", c.ClassSummary);
			// Every bonus adds once to the score: 14 + 2 + 1.
			Assert.Equal(17, c.StrengthCalculated);
			// Rebuilding does not stack the totals.
			c.MakeCharacter(false);
			// Running MakeCharacter a second time gives the same 121.
			Assert.Equal("121", c.Defense);
		}

		[Fact]
		public void Note_StarsAndPriority()
		{
			classPageNote n = new classPageNote();
			n.HighPriority = true;
			// HighPriority gives 5 stars. Setting it false afterwards leaves it true, and
			// LowPriority stays false.
			Assert.Equal(5, n.Stars);
			n.HighPriority = false;
			Assert.True(n.HighPriority);
			Assert.False(n.LowPriority);

			n = new classPageNote();
			n.LowPriority = true;
			n.HighPriority = false;
			// LowPriority gives 1 star. Setting Stars to 3 then clears both flags.
			Assert.Equal(1, n.Stars);
			n.Stars = 3;
			Assert.False(n.HighPriority);
			Assert.False(n.LowPriority);
		}

		[Fact]
		public void Note_GuidDeviceHitsDirectoryKeywords()
		{
			classPageNote n = new classPageNote();
			Assert.Equal(Header.devicetype.DEVICEA, n.DeviceType);
			n.DeviceType = Header.devicetype.DEVICEC;
			Assert.Equal(Header.devicetype.DEVICEC, n.DeviceType);

			// FixGUID returns true only on its first call. After that an empty GUID assignment is
			// ignored, and a new note's GUID has the 36 characters of a hyphenated Guid string.
			Assert.True(n.FixGUID());
			Assert.False(n.FixGUID());
			string guid = n.GUID;
			n.GUID = "";
			Assert.Equal(guid, n.GUID);
			classPageNote fresh = new classPageNote();
			Assert.Equal(36, fresh.GUID.Length);
			Assert.Equal(fresh.GUID, new classPageNote(fresh).GUID);

			n.Hits = 20000;
			n.Hits = 20001;
			// 20000 is accepted but 20001 is ignored, while a negative count is kept as set.
			Assert.Equal(20000, n.Hits);
			n.Hits = -3;
			Assert.Equal(-3, n.Hits);

			n.Directory = "\\/notes\\a";
			// Leading slashes and backslashes are removed, and an empty value stays empty.
			Assert.Equal("notes\\a", n.Directory);
			n.Directory = "";
			Assert.Equal("", n.Directory);

			n.Keywords[1] = "x";
			n.Keywords[4] = "x";
			n.Keywords[5] = "y";
			// Matching slots are blanked in place, so the array keeps its 10 entries and other
			// keywords stay where they are.
			n.DeleteKeyword("x");
			Assert.Equal(10, n.Keywords.Length);
			Assert.Equal("", n.Keywords[4]);
			Assert.Equal("y", n.Keywords[5]);
		}

		[Fact]
		public void Character_OverrideKeepsHandValues()
		{
			classPageModern c = new classPageModern();
			c.Override = true;
			c.AttackRating = "7/2";
			c.Fortitude = 9;
			c.Will = 4;
			Assert.Equal("7/2", c.AttackRating);
			classPageModern back = RoundTrip<classPageModern>(c);
			Assert.Equal(9, back.Fortitude);
			Assert.Equal(4, back.Will);
			Assert.Equal("7/2", back.AttackRating);
		}

		[Fact]
		public void Character_ArmorAndClassSummary()
		{
			Directory.CreateDirectory(Path.Combine(dir, "Equip"));
			armorStats plate = new armorStats();
			plate.stats.EquipmentBonus = "3";
			General.Serialize(plate, Path.Combine(dir, "Equip", "Plate.xml"));
			classPageModern c = new classPageModern();
			c.Armor = "Plate";
			// The armor file's bonus of 3 raises Defense from 5 to 8.
			Assert.Equal("8", c.Defense);
			c.Armor = "";
			Assert.Equal("5", c.Defense);
			c.Classes = new string[] { "AB", "B" };
			// "AB" and "B" are counted as separate classes, not by substring match.
			Assert.Equal(" AB (1) B (1)", c.ClassSummary);
		}

		[Fact]
		public void Converters_InstanceDescriptor()
		{
			attack a = new attack();
			a.Type = "melee";
			a.Weapon = "Axe";
			TypeConverter conv = Converter(new classPageModern(), "Attack1");
			// The InstanceDescriptor rebuilds an equal attack when invoked. Converting null to a
			// descriptor throws.
			attack back = (attack)((InstanceDescriptor)conv.ConvertTo(a, typeof(InstanceDescriptor))).Invoke();
			Assert.Equal("melee", back.Type);
			Assert.Equal("Axe", back.Weapon);
			Assert.ThrowsAny<Exception>(() => conv.ConvertTo(null, typeof(InstanceDescriptor)));
			InstanceDescriptor stats = (InstanceDescriptor)Converter(a, "WeaponStats").ConvertTo(new weapon_stats("Slashing"), typeof(InstanceDescriptor));
			Assert.Equal("Slashing", ((weapon_stats)stats.Invoke()).Type);
		}

		/// <summary>
		/// This subclass adds nothing, so classPageMiddle is copied from a type other than the
		/// library's own page classes.
		/// </summary>
		private class PlainNote : classPageNote { }

		[Fact]
		public void Pages_CopyKeepsTheirFields()
		{
			classPageMarket market = new classPageMarket();
			market.Editor = "Ed";
			market.City = "Rome";
			market.Payment = 0.05;
			market.Closed = true;
			market.LastUpdate = new DateTime(2020, 1, 2);
			market.MaximumWord = 900;
			classPageMarket copy = new classPageMarket(market);
			Assert.Equal("Ed", copy.Editor);
			Assert.Equal("Rome", copy.City);
			// Web was never set, and the copy reads it as an empty string, not null.
			Assert.Equal("", copy.Web);
			Assert.Equal(0.05, copy.Payment);
			Assert.True(copy.Closed);
			Assert.Equal(new DateTime(2020, 1, 2), copy.LastUpdate);
			Assert.Equal(900, copy.MaximumWord);

			classPagePeople person = new classPagePeople();
			person.City = "Oslo";
			Assert.Equal("Oslo", new classPagePeople(person).City);

			PlainNote note = new PlainNote();
			note.Page = "plain";
			Assert.Equal("plain", new classPageMiddle(note).Page);

			classPageImage image = new classPageImage();
			LinkTableRecord record = new LinkTableRecord();
			record.sFileName = "target.xml";
			string key = image.linkTable.AddLinkTableRecord(record);
			// The copy carries the link table, so the record is found under the same key.
			Assert.Equal("target.xml", new classPageImage(image).linkTable.GetLinkTableRecord(key).sFileName);
		}

		[Fact]
		public void Middle_StringColor()
		{
			classPageMiddle m = new classPageMiddle();
			m.BackgroundColor = Color.Red;
			// A named colour gives its name. Any other colour gives #RRGGBB hex, so 10, 11, 12
			// becomes "#0A0B0C", and "#102030" parses back to 16, 32, 48.
			Assert.Equal("Red", m.StringColor);
			m.BackgroundColor = Color.FromArgb(10, 11, 12);
			Assert.Equal("#0A0B0C", m.StringColor);
			m.StringColor = "#102030";
			Assert.Equal(Color.FromArgb(16, 32, 48).ToArgb(), m.BackgroundColor.ToArgb());
			m.BackgroundColor = Color.Empty;
			// Color.Empty survives the round trip as Color.Empty, not as black.
			Assert.Equal(Color.Empty, RoundTrip<classPageMiddle>(m).BackgroundColor);
		}
	}
}
