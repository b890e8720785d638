using System;
using System.IO;
using CoreUtilities;
using Oblazo;

namespace OblazoExample
{
	/// <summary>
	/// What a host does with Oblazo: makes pages, saves and loads them with General, and builds a
	/// character from the sample rules (RulesTables and Equip in the working folder).
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			string sFolder = Path.Combine(Path.GetTempPath(), "OblazoExample");
			System.IO.Directory.CreateDirectory(sFolder);

			classPageMiddle note = new classPageMiddle();
			note.Page = "First note";
			note.RichText = @"{\rtf1 Hello}";
			string sNoteFile = Path.Combine(sFolder, "note.xml");
			General.Serialize(note, sNoteFile);
			classPageMiddle noteBack = (classPageMiddle)General.DeSerialize(sNoteFile, typeof(classPageMiddle));
			Console.WriteLine("Note: {0} [{1}] status {2}, {3}", noteBack.Page, noteBack.RichText, noteBack.StatusType, noteBack.GUID == note.GUID ? "same GUID" : "new GUID");

			classPagePeople person = new classPagePeople(noteBack);
			person.Page = "Ada";
			person.DateOfBirth = DateTime.Today.AddYears(-36).AddDays(-30);
			person.Archetype = ClassSubtypes.LoadUserInfo("archetypes").Subtypes[0];
			string sPersonFile = Path.Combine(sFolder, "person.xml");
			General.Serialize(person, sPersonFile);
			classPagePeople personBack = (classPagePeople)General.DeSerialize(sPersonFile, typeof(classPagePeople));
			Console.WriteLine("People: {0}, {1}, age {2}, archetype {3}", personBack.Page, personBack.Description(), personBack.Age, personBack.Archetype);

			classPageModern hero = new classPageModern(".");
			hero.Page = "Hero";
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
			Console.WriteLine("Character: points {0}, Str {1}, Defense {2}, Attack {3}, Fort {4} Ref {5} Will {6}, Init {7}, Health {8}",
				hero.TotalPoints, hero.StrengthCalculated, hero.Defense, hero.AttackRating, hero.Fortitude, hero.Reflex, hero.Will, hero.Initiative, hero.Health);
			Console.WriteLine("Classes:{0}; level {1}", hero.ClassSummary, hero.TotalLevel);
			Console.WriteLine("Attack 1: {0}", hero.AttackOneDetails);
			Console.WriteLine("Attack 2: {0}", hero.AttackTwoDetails);

			string sHeroFile = Path.Combine(sFolder, "hero.xml");
			General.Serialize(hero, sHeroFile);
			classPageModern heroBack = (classPageModern)General.DeSerialize(sHeroFile, typeof(classPageModern));
			Console.WriteLine("Loaded: {0}, {1}, Defense {2}, Health {3}", heroBack.Page, heroBack.ClassSummary, heroBack.Defense, heroBack.Health);
		}
	}
}
