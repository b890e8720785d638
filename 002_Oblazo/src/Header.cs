/*
 * Models a character sheet for a property grid that is saved as XML. Raw ability scores, race, a
 * class list, armor and two attacks are the inputs, and MakeCharacter derives ability scores,
 * saves, attack rating, defense, initiative and health from per-level rule files. Each input
 * setter calls MakeCharacter. It zeroes the derived totals, applies the race file and then each
 * class entry in order through UpdateClassDetails, and builds the class summary. Only after that
 * does it resolve weapons and armor, because weapon attacks read the finished attack rating and
 * scores. While Override is true the rebuild is skipped and getters return stored or typed values.
 * classDetails and itemDetails are the shapes of the rule and weapon files, and
 * WeaponStructConverter presents weapon stats in the grid.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;
using CoreUtilities;

namespace Oblazo
{
	/// <summary>
	/// Holds one character: raw inputs, derived totals rebuilt by MakeCharacter, and hand-entered
	/// values used while Override is set. The XmlRoot attribute makes saved pages use the
	/// classPageNote element name rather than the class name.
	/// </summary>
	[XmlRoot("classPageNote", Namespace="", IsNullable = false)]
	public class classPageModern : classPageMiddle
	{
		/// <summary>
		/// Each warning is a distinct bit, so several can be OR-ed into Error at once, and NONE is
		/// the empty set.
		/// </summary>
		public enum errorCodes
		{
			NONE = 0x0,
			WARNING_RACEFILENOTFOUND = 0x2,
			WARNING_CLASSFILENOTFOUND = 0x4,
			WARNING_ITEMFILENOUTFOUND = 0x8
		}

		/// <summary>
		/// Length of the Levels array a new classDetails allocates. UpdateClassDetails indexes
		/// Levels by the number of earlier copies of a class, so a rule file needs an entry for
		/// every copy taken.
		/// </summary>
		public const int NUMBER_OF_CLASSES = 19;

		private const string ABILITY_SCORES = "Ability Scores";
		private const string COMBAT = "Combat";
		private const string CLASS = "Details - Class";
		private const string RACE = "Details - Race & Templates";
		private const string SAVES = "Combat - Saving Throws";
		private const string DESCRIPTION = "Descriptive";

		//these are an attempt to allow the code to calculate the character
		//we'll allow the user to override these if they want to see what it looks
		//like normally
		private string sAttackRating; //it just seems to be easier to overide here because
		//attack rating is calularated with #/#/# rule. Usually it's just a single digit

		private string mArmorFile; //link to armor xml file
		/// <summary>
		/// Armor stats reloaded on every rebuild; Defense parses their EquipmentBonus when it is
		/// not null.
		/// </summary>
		private armor_stats mArmor;


		/// <summary>
		/// Last detail texts built for the two attacks; outside Override the getters refresh them,
		/// inside Override they keep what was last built or typed.
		/// </summary>
		private string mAttack1Details;
		private string mAttack2Details;


		//raw character stats
		//these are serialized so that targets can be created, saved and opened
		private Int32 mStrength,mDexterity,mConstitution,mIntelligence,mWisdom,mCharisma = 8;
		/// <summary>
		/// Derived scores are the raw score plus class-level bonuses. During a rebuild, 0 means no
		/// level has set the score yet.
		/// </summary>
		private Int32 mStrengthCalculated,mDexterityCalculated,mConstitutionCalculated,mIntelligenceCalculated,mWisdomCalculated,mCharismaCalculated;

		//the descriptive elements
		//they are serialized so that targets can be created, saved and opened
		private string mAlignment,mAdvancement,mLevelAdjustment ,mTreasure ,mOrganization,mEnvironment,mTalents ,mFeats ,mSkills ,mSpecialAttacks,mSpecialQualities ,mSpace;

		//the calculated character stats
		private Int32 mFortitude,mReflex,mWill;
		/// <summary>
		/// Sum of BaseAttackBonus over all applied levels; AttackRating formats it and UpdateAttack
		/// adds it to weapon attacks.
		/// </summary>
		private Int32 mAttackRating;
		/// <summary>
		/// Sum of class DefenseBonus values, before Defense adds 10, the Dexterity bonus and armor.
		/// </summary>
		private Int32 mDefense;
		/// <summary>
		/// Hit points kept as text; a rolling rebuild parses it, adds a roll and writes it back.
		/// </summary>
		private string mHealth;
		private Int32 mInitiative;
		private string mSpeed ;
		private string mCR ;
		private Int32 mTotalSkillpoints;
		private Int32 mTotalActionpoints;
		private string mCategory, mName,mSize ,mType,mDescriptor;

		//for serialization
		private attack mAttack1,mAttack2;

		private string mNotes;

		/// <summary>
		/// Warning bits from errorCodes, starting at NONE.
		/// </summary>
		private errorCodes error = 0;
		/// <summary>
		/// Folder that holds the Equip folder for weapon files.
		/// </summary>
		private string mDataPath;
		private string mDefenseValueTemp;


		#region Description
		[Category("Descriptive")]
		[Description("...")]
		[DisplayName("Category")]
		public string Category
		{
			get { return mCategory;
			}
			set { mCategory = value;
			}
		}

		[Category("Descriptive")]
		[Description("...")]
		[DisplayName("Name")]
		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				mName = value;
			}
		}

		[DisplayName("Size")]
		[Category("Descriptive")]
		[Description("...")]
		public string Size
		{
			get
			{
				return mSize;
			}
			set
			{
				mSize = value;
			}
		}

		[DisplayName("Type")]
		[Description("...")]
		[Category("Descriptive")]
		public string Type
		{
			get
			{
				return mType;
			}
			set
			{
				mType = value;
			}
		}

		[Description("...")]
		[DisplayName("Descriptor")]
		[Category("Descriptive")]
		public string Descriptor
		{
			get
			{
				return mDescriptor;
			}
			set
			{
				mDescriptor = value;
			}
		}

		/// <summary>
		/// Read-only, so the grid shows the rebuilt value without letting it be edited.
		/// </summary>
		[Description("...")]
		[DisplayName("Action Points")]
		[Category("Descriptive")]
		public Int32 ActionPoints
		{
			get { return mTotalActionpoints; }
		}

		/// <summary>
		/// A typed value other than "0" survives ordinary rebuilds; only MakeCharacter(true), or a
		/// value of "0", makes the levels roll it again.
		/// </summary>
		[Category("Combat")]
		[DisplayName("Health")]
		[Description("...")]
		public string Health
		{
			get
			{
				return mHealth;
			}
			set
			{
				mHealth = value;
			}
		}


		/// <summary>
		/// Every rule file applied resets this to the Dexterity bonus, so a typed value lasts only
		/// until the next rebuild that loads a file.
		/// </summary>
		[DisplayName("Initiative")]
		[Category("Combat")]
		[Description("...")]
		public Int32 Initiative
		{
			get
			{
				return mInitiative;
			}
			set
			{
				mInitiative = value;
			}
		}

		[DisplayName("CR")]
		[Category("Descriptive")]
		[Description("...")]
		public string CR
		{
			get { return mCR; }
			set { mCR = value; }
		}
		#endregion

		/// <summary>
		/// Scores below 8 are dropped without an error, and an accepted score rebuilds the
		/// character at once. The other five raw scores follow the same rule.
		/// </summary>
		[Description("...")]
		[DisplayName("Strength")]
		[Category("Ability Scores")]
		public Int32 Strength
		{
			set
			{
				if( value >= 8)
				{
					mStrength = value;
					MakeCharacter();
				}
			}
			get { return mStrength; }

		}

		#region raw ability scores
		/// <summary>
		/// In Override the raw score stands in for the derived one, so saves, defense and attacks
		/// use the typed scores. Outside Override the next rebuild overwrites whatever the setter
		/// stored.
		/// </summary>
		[Description("...")]
		[DisplayName("Strength - Calculated")]
		[Category("Ability Scores")]
		public Int32 StrengthCalculated
		{
			set { mStrengthCalculated = value; }
			get
			{
				if (Override)
				{
					return Strength;
				}
				else
				{
					return mStrengthCalculated;
				}
			}
		}

		[Category("Ability Scores")]
		[Description("...")]
		[DisplayName("Dexterity - Calculated")]
		public Int32 DexterityCalculated
		{
			set { mDexterityCalculated = value; }
			get
			{
				if (Override)
				{
					return Dexterity;
				}
				else
				{
					return mDexterityCalculated;
				}
			}
		}

		[Description("...")]
		[Category("Ability Scores")]
		[DisplayName("Constitution - Calculated")]
		public Int32 ConstitutionCalculated
		{
			set { mConstitutionCalculated = value; }
			get
			{
				if (Override)
				{
					return Constitution;
				}
				else
				{
					return mConstitutionCalculated;
				}
			}
		}

		[Description("...")]
		[DisplayName("Wisdom- Calculated")]
		[Category("Ability Scores")]
		public Int32 WisdomCalculated
		{
			set { mWisdomCalculated = value; }
			get
			{
				if (Override)
				{
					return Wisdom;
				}
				else
				{
					return mWisdomCalculated;
				}
			}
		}

		[Description("...")]
		[DisplayName("Intelligence - Calculated")]
		[Category("Ability Scores")]
		public Int32 IntelligenceCalculated
		{
			set { mIntelligenceCalculated = value; }
			get
			{
				if (Override)
				{
					return Intelligence;
				}
				else
				{
					return mIntelligenceCalculated;
				}
			}
		}

		[DisplayName("Charisma - Calculated")]
		[Category("Ability Scores")]
		[Description("...")]
		public Int32 CharismaCalculated
		{
			set { mCharismaCalculated = value;
			}
			get
			{
				if (Override)
				{
					return Charisma;
				}
				else
				{
					return mCharismaCalculated;
				}
			}
		}

		/// <summary>
		/// Point-buy cost of the six raw scores: 8 costs 0, each step up to 14 costs 1 more, and 15
		/// to 18 cost 8, 10, 13 and 16. Any other score adds 1000, so a total of 1000 or more marks
		/// a score outside 8 to 18. For example 14, 14, 14, 8, 8, 8 gives 6+6+6 = 18, and six 8s
		/// give 0.
		/// </summary>
		[Category("Ability Scores")]
		[DisplayName("Points - Total")]
		[Description("25 is the normal number of points for an average character")]
		public Int32 TotalPoints
		{
			get
			{
				Int32 nRetVal = 0;
				// Indexes 1 to 6 pick each raw score in turn for the cost table below.
				for (Int32 i = 1; i <= 6; i++)
				{
					Int32 nScore = 0;
					switch (i)
					{
						case 1:
							nScore = mStrength;
							break;
						case 2:
							nScore = mDexterity;
							break;
						case 3:
							nScore = mConstitution;
							break;
						case 4:
							nScore = mIntelligence;
							break;
						case 5:
							nScore = mWisdom;
							break;
						case 6:
							nScore = mCharisma;
							break;
						default:
							break;
					}
					switch (nScore)
					{
						case 8:
							nRetVal += 0;
							break;
						case 9:
							nRetVal += 1;
							break;
						case 10:
							nRetVal += 2;
							break;
						case 11:
							nRetVal += 3;
							break;
						case 12:
							nRetVal += 4;
							break;
						case 13:
							nRetVal += 5;
							break;
						case 14:
							nRetVal += 6;
							break;
						case 15:
							nRetVal += 8;
							break;
						case 16:
							nRetVal += 10;
							break;
						case 17:
							nRetVal += 13;
							break;
						case 18:
							nRetVal += 16;
							break;
						default:
							nRetVal += 1000;
							break;
					}
				}
				return nRetVal;
			}
		}
		[Description("...")]
		[Category("Ability Scores")]
		[DisplayName("Dexterity")]
		public Int32 Dexterity
		{
			set
			{
				if( value >=8 )
				{
					mDexterity = value;
					MakeCharacter();
				}
			}
			get
			{
				return mDexterity;
			}
		}

		[Category("Ability Scores")]
		[Description("...")]
		[DisplayName("Constitution")]
		public Int32 Constitution
		{
			set
			{
				if( value >=8)
				{
					mConstitution = value;
					MakeCharacter();
				}

			}
			get
			{
				return mConstitution;
			}
		}
		[DisplayName("Intelligence")]
		[Category("Ability Scores")]
		[Description("...")]
		public Int32 Intelligence
		{
			set
			{
				if (value >= 8)
				{
					mIntelligence = value;
					MakeCharacter();
				}

			}
			get
			{
				return mIntelligence;
			}
		}

		[DisplayName("Wisdom")]
		[Category("Ability Scores")]
		[Description("...")]
		public Int32 Wisdom
		{
			set
			{
				if (value >= 8)
				{
					mWisdom = value;
					MakeCharacter();
				}

			}
			get
			{
				return mWisdom;
			}
		}

		[Description("...")]
		[DisplayName("Charisma")]
		[Category("Ability Scores")]
		public Int32 Charisma
		{
			set
			{
				if (value >= 8)
				{
					mCharisma = value;
					MakeCharacter();
				}

			}
			get
			{
				return mCharisma;
			}
		}

		#endregion
		#region calculation only values
		[Category("Combat")]
		[Description("...")]
		[DisplayName("Defense")]
		public string Defense
		{
			get
			{
				if (Override)
				{
					// In override mode the value typed by hand, which the setter keeps in
					// DefenseString, is shown.
					return DefenseString;
				}
				else
				{
					// Outside Override this sums class defense, the Dexterity bonus, 10 and the
					// armor bonus. For example defense 3, DexterityCalculated 14 (bonus 2) and
					// armor "4" give 3+2+10+4 = 19.
					Int32 nArmorBonus=0;

					if (mArmor.EquipmentBonus != null)
					{
						// EquipmentBonus is text, and Int32.Parse throws on anything that is not
						// an integer.
						nArmorBonus = Int32.Parse(mArmor.EquipmentBonus);
					}

					return (mDefense + AbilityScoreBonus(DexterityCalculated) + 10 + nArmorBonus).ToString();
				}
			}
			set { DefenseString = value; }
		}

		[DisplayName("Attack Rating")]
		[Description("...")]
		[Category("Combat")]
		public string AttackRating
		{
			get
			{
				// In override mode the rating typed by hand, which the setter keeps in
				// sAttackRating, is shown.
				if (Override)
				{
					return sAttackRating;
				}
				// One extra attack is added per full 6 points of rating, the first at rating minus
				// 5 and each next one 4 lower. For example 6 gives "6/1", 12 gives "12/7/3", 18
				// gives "18/13/9/5", and 5 or less gives the bare number.
				string sRetVal = mAttackRating.ToString();

				Int32 nIndex = mAttackRating / 6;//needed for covertion into 1 or 2 or 3
				Int32 nValue = mAttackRating;
				for (Int32 i = 1; i <= nIndex; i++)
				{
					if (nIndex > 0)
					{
						sRetVal = sRetVal + "/" + (nValue - 5).ToString();
						nValue = nValue - 4;
					}
				}
				return sRetVal;
			}
			set
			{
				sAttackRating = value;
			}
		}

		[Description("...")]
		[Category("Combat - Saving Throws")]
		[DisplayName("Fortitude")]
		public Int32 Fortitude
		{
			// Outside Override the stored base from class levels gets the Constitution bonus.
			// Reflex and Will below follow the same pattern with Dexterity and Wisdom.
			get
			{
				Int32 nRetVal = 0;
				if( Override)
				{
					nRetVal = mFortitude;
				}
				else
				{
					nRetVal = mFortitude + AbilityScoreBonus(ConstitutionCalculated);
				}
				return nRetVal;
			}
			set
			{
				// Stored in either mode, because a saved page sets the saves before Override. Without
				// Override the next rebuild derives the save again.
				mFortitude = value;
			}
		}

		[Category("Combat - Saving Throws")]
		[DisplayName("Reflex")]
		[Description("...")]
		public Int32 Reflex
		{
			get
			{
				Int32 nRetVal = 0;
				if (Override)
				{
					nRetVal = mReflex;
				}
				else
				{
					nRetVal = mReflex + AbilityScoreBonus(DexterityCalculated);
				}
				return nRetVal;
			}
			set
			{
				mReflex = value;
			}

		}

		[Category("Combat - Saving Throws")]
		[Description("...")]
		[DisplayName("Will")]
		public Int32 Will
		{
			get
			{
				Int32 nRetVal = 0;
				if (Override)
				{
					nRetVal = mWill;
				}
				else
				{
					nRetVal = mWill + AbilityScoreBonus(WisdomCalculated);
				}
				return nRetVal;
			}
			set
			{
				mWill = value;
			}

		}
		#endregion

		#region Description
		[Category("Descriptive")]
		[DisplayName("Space")]
		[Description("...")]
		public string Space
		{
			set { mSpace = value; }
			get { return mSpace; }
		}

		[Description("...")]
		[Category("Descriptive")]
		[DisplayName("Special Attacks")]
		public string SpecialAttacks
		{
			set
			{
				mSpecialAttacks = value;
			}
			get
			{
				return mSpecialAttacks;
			}
		}

		[DisplayName("Special Qualities")]
		[Category("Descriptive")]
		[Description("...")]
		public string SpecialQualities
		{
			set
			{
				mSpecialQualities = value;
			}
			get
			{
				return mSpecialQualities;
			}
		}

		[Category("Descriptive")]
		[Description("...")]
		[DisplayName("Skills")]
		public string Skills
		{
			set
			{
				mSkills = value;
			}
			get
			{
				return mSkills;
			}
		}

		[Category("Descriptive")]
		[DisplayName("Feats")]
		[Description("...")]
		public string Feats
		{
			set
			{
				mFeats = value;
			}
			get
			{
				return mFeats;
			}
		}

		[Category("Descriptive")]
		[DisplayName("Talents")]
		[Description("...")]
		public string Talents
		{
			set
			{
				mTalents = value;
			}
			get
			{
				return mTalents;
			}
		}

		[DisplayName("Environment")]
		[Category("Descriptive")]
		[Description("...")]
		public string Environment
		{
			set
			{
				mEnvironment = value;
			}
			get
			{
				return mEnvironment;
			}
		}

		[Description("...")]
		[DisplayName("Speed")]
		[Category("Descriptive")]
		public string Speed
		{
			set
			{
				mSpeed = value;
			}
			get
			{
				return mSpeed;
			}
		}

		[DisplayName("Organization")]
		[Category("Descriptive")]
		[Description("...")]
		public string Organization
		{
			set
			{
				mOrganization = value;
			}
			get
			{
				return mOrganization;
			}
		}

		[Description("...")]
		[Category("Descriptive")]
		[DisplayName("Alignment")]
		public string Alignment
		{
			set
			{
				mAlignment = value;
			}
			get
			{
				return mAlignment;
			}
		}

		[Description("...")]
		[DisplayName("Treasure")]
		[Category("Descriptive")]
		public string Treasure
		{
			set
			{
				mTreasure = value;
			}
			get
			{
				return mTreasure;
			}
		}
		[Category("Descriptive")]
		[DisplayName("Advancement")]
		[Description("...")]
		public string Advancement
		{
			get
			{
				return mAdvancement;
			}
			set
			{
				mAdvancement = value;
			}
		}

		[Category("Descriptive")]
		[DisplayName("Level Adjustment")]
		[Description("...")]
		public string LevelAdjustment
		{
			get
			{
				return mLevelAdjustment;
			}
			set
			{
				mLevelAdjustment = value;
			}
		}
		#endregion

		[Category("Descriptive")]
		[DisplayName("Notes")]
		[Description("...")]
		public string Notes
		{
			get { return mNotes; }
			set { mNotes = value; }
		}

		public classPageModern(classPageModern modern)
		{

		}

		/// <summary>
		/// this() runs first, so the default scores and the first rebuild happen before mDataPath
		/// is assigned.
		/// </summary>
		public classPageModern(string sDataPath) : this()
		{
			mDataPath = sDataPath;
		}

		/// <summary>
		/// Shows s in a modal message box and blocks until it is dismissed.
		/// </summary>
		void debug(string s)
		{
			MessageBox.Show(s);
		}

		/// <summary>
		/// The field initializer gives 8 to mCharisma alone, so all six raw scores are set here
		/// before the first build.
		/// </summary>
		public classPageModern()
		{
			mStrength = mDexterity = mConstitution = mIntelligence = mWisdom = mCharisma = 8;
			MakeCharacter();
		}

		/// <summary>
		/// Builds through the base constructor only; no rebuild runs here.
		/// </summary>
		public classPageModern(classPageNote p)
			: base(p)
		{
		}
		/// <summary>
		/// Rebuild used by the setters; it keeps current health instead of rolling it anew.
		/// </summary>
		private void MakeCharacter()
		{
			MakeCharacter(false);
		}
		/// <summary>
		/// Recomputes every derived value from scratch. Totals are zeroed so the levels can be
		/// summed, race and classes add their bonuses, and only then do weapons and armor load.
		/// With bRerollHealth true, health restarts at "0", so the race file, if it loads, and
		/// every class level roll and add their hit die.
		/// </summary>
		public void MakeCharacter(bool bRerollHealth)

		{
			// Nothing is recomputed in Override, so hand-entered values survive input changes.
			if (Override)
			{
				return;
			}
			if (bRerollHealth)
			{
				mHealth = "0";
			}
			mStrengthCalculated = mDexterityCalculated = mConstitutionCalculated = mCharismaCalculated =
				 mIntelligenceCalculated = mWisdomCalculated = 0;

			mReflex = mWill = mFortitude = 0;
			mAttackRating = 0;

			mDefense = 0;

			mClassSummary = "";
			mTotalActionpoints = 0;
			mTotalSkillpoints = 0;

			// The race file is applied like a first level: index 0 selects its first level entry,
			// and health is rolled only if it reads "0".
			if (race != null && race != "")
			{
				UpdateClassDetails(race, 0,false);
			}

			if (classes != null)
			{
				mClassSummary = "";
				for (int i = 0; i < classes.Length; i++)
				{
					UpdateClassDetails(classes[i], i,bRerollHealth);
				}
			}

			// Lists each distinct class once with its count, in order of first appearance, and the
			// IndexOf check skips names already listed. For example Fast, Tough, Fast gives " Fast
			// (2) Tough (1)", with a leading space.
			string sTempSummary = "";
			if (classes != null)
			{
				foreach (string s in classes)
				{
					if (sTempSummary.IndexOf(" " + s + " (") < 0)
					{
						sTempSummary = sTempSummary + " " + s + " (" + CountClasses(s).ToString() + ")";
					}
				}
			}
			mClassSummary = sTempSummary;


			// The filled attacks are stored back. These calls follow the class loop because
			// UpdateAttack reads mAttackRating and the calculated scores.
			mAttack1 = UpdateAttack( mAttack1 );
			mAttack2 = UpdateAttack( mAttack2 );


				// Armor is looked up relative to the working directory, not under DataPath.
				string equipPath = ".\\Equip\\" + mArmorFile + ".xml";

				// No armor file, no armor bonus.
				mArmor = new armor_stats();
				if (System.IO.File.Exists(equipPath))
				{
					armorStats armor = (armorStats)General.DeSerialize(equipPath, typeof(armorStats));
					mArmor = armor.stats;
				}



		}

		public string DataPath
		{
			set { mDataPath = value; }
			get { return mDataPath; }
		}

		/// <summary>
		/// Fills an attack from DataPath\Equip\&lt;Weapon&gt;.xml when Weapon is non-empty and the
		/// file exists, and otherwise returns it unchanged. Melee adds the Strength bonus to attack
		/// and appends it to damage. Ranged adds the Dexterity bonus to attack and keeps damage as
		/// listed. For example item attack "1", attack rating 3 and StrengthCalculated 14 give
		/// melee attack 1+3+2 = 6, and "2d6" becomes "2d6 + 2".
		/// </summary>
		private attack UpdateAttack( attack Attack )
		{
			if (Attack.Weapon != "")
			{
				string equipPath = DataPath + "\\Equip\\" + Attack.Weapon + ".xml";
				if (System.IO.File.Exists(equipPath))
				{
					itemDetails item = (itemDetails)General.DeSerialize(equipPath, typeof(itemDetails));

					Attack.ItemType = item.Type;
					Attack.WeaponStats = new weapon_stats();
					Attack.mWeaponStats = new weapon_stats();
					Attack.mWeaponStats.Critical = item.Stats.Critical;
					Attack.mWeaponStats.FeatsRequired = item.Stats.FeatsRequired;
					Attack.mWeaponStats.Notes = item.Stats.Notes;
					Attack.mWeaponStats.Purchase = item.Stats.Purchase;
					Attack.mWeaponStats.Weight = item.Stats.Weight;
					Attack.mWeaponStats.Size = item.Stats.Size;
					Attack.mWeaponStats.Magazine = item.Stats.Magazine;

					Attack.mWeaponStats.RateOfFire = item.Stats.RateOfFire;
					Attack.mWeaponStats.Range = item.Stats.Range;
					Attack.mWeaponStats.Type = item.Stats.Type;
					Attack.mWeaponStats.Light = item.Stats.Light;
					Attack.mWeaponStats.Restriction = item.Stats.Restriction;
					if (item.Type == itemDetails.enum_itemType.Melee)
					{
						Attack.mWeaponStats.Damage = item.Stats.Damage + " + " + this.AbilityScoreBonus(this.StrengthCalculated);
						// item.Stats.Attack must parse as an integer, or int.Parse throws out of
						// the rebuild.
						Attack.mWeaponStats.Attack = (int.Parse(item.Stats.Attack) + mAttackRating + AbilityScoreBonus(this.StrengthCalculated)).ToString();
					}
					else if (item.Type == itemDetails.enum_itemType.Ranged)
					{
						Attack.mWeaponStats.Attack = (int.Parse(item.Stats.Attack) + mAttackRating + AbilityScoreBonus(this.DexterityCalculated)).ToString();
						Attack.mWeaponStats.Damage = item.Stats.Damage;
					}
				}
			}
			return Attack;
		}

		/// <summary>
		/// Counts exact, case-sensitive matches of sClass in classes, and returns 0 when classes is
		/// null.
		/// </summary>
		public Int32 CountClasses(string sClass)
		{
			Int32 nRetVal = 0;
			if (classes != null)
			{
				foreach (string item in classes)
				{
					if (item == sClass)
					{
						nRetVal += 1;
					}
				}
			}
			return nRetVal;
		}

		// One generator for every level: new ones made in quick succession share a time seed and
		// roll alike.
		private static Random rand = new Random();

		/// <summary>
		/// Applies one level from .\RulesTables\&lt;sFile&gt;.xml and does nothing if the file is
		/// missing. The level used is the number of copies of the same name before position i, so
		/// the nth copy of a class uses its nth entry. For example, with classes Fast, Tough, Fast,
		/// position 2 gives nLevel 1 and Levels[1].
		/// </summary>
		private void UpdateClassDetails(string sFile, Int32 i, bool bRerollHealth)
		{
			// This keeps the bare name before sFile becomes a path, because the level count
			// compares against the plain class names.
			string sName = sFile;

			sFile = ".\\RulesTables\\" + sFile + ".xml";
			if (System.IO.File.Exists(sFile))
			{

				classDetails cd = (classDetails)General.DeSerialize(sFile, typeof(classDetails));

				Int32 nLevel = 0;
				for (Int32 j = 0; j < i; j++)
				{
					if (classes[j] == sName)
					{
						nLevel++;
					}
				}
				// From here i is the level within this class, not the position in classes.
				i = nLevel;

				mAttackRating += cd.Levels[i].BaseAttackBonus;
				mDefense += cd.Levels[i].DefenseBonus;
				mFortitude += cd.Levels[i].FortitudeSaveBonus;
				mReflex += cd.Levels[i].ReflexSaveBonus;
				mWill += cd.Levels[i].WillSaveBonus;

				///Questionable Routine because it is hard to determine the final score
				///which shouldn't be hard. I have to prevent adding the future bonus before it
				///is due, yet add the classes score immediately. So a zero for
				///for the Calculated score is used as an initial value to do this.
				

				mStrengthCalculated = UpdateAbilityScore(cd.Levels[i].StrengthBonus, mStrength, mStrengthCalculated);
				mDexterityCalculated = UpdateAbilityScore(cd.Levels[i].DexterityBonus,mDexterity, mDexterityCalculated);
				mConstitutionCalculated = UpdateAbilityScore(cd.Levels[i].ConstitutionBonus,mConstitution, mConstitutionCalculated);
				mWisdomCalculated = UpdateAbilityScore(cd.Levels[i].WisdomBonus,mWisdom, mWisdomCalculated);
				mIntelligenceCalculated = UpdateAbilityScore(cd.Levels[i].IntelligenceBonus,mIntelligence, mIntelligenceCalculated);
				mCharismaCalculated = UpdateAbilityScore(cd.Levels[i].CharismaBonus,mCharisma, mCharismaCalculated);

				
				// Random.Next excludes its upper bound, so the roll runs from 1 to HitDieBonus.
				// Without a reroll this runs only while health reads "0", so the first level
				// applied then sets it and later ones leave it alone.
				if(bRerollHealth||mHealth=="0")
				{
				
				Int32 nHealth = Int32.Parse(mHealth);
				nHealth += rand.Next(1, cd.Levels[i].HitDieBonus + 1);
				mHealth = nHealth.ToString();
				}

				// This is reset after every level, so the last file applied fixes it. Override is
				// off here, so the derived Dexterity is read.
				mInitiative = AbilityScoreBonus(DexterityCalculated);
				//for serveral attributes, a "bonus" value is determined. The bonus is 
				//based on the "real" stat (Strength,Dexterity,etc), but since not all 
				//items add to the "real" stat, they must implemented seperately

				cd = null;
			}
		}

		private Int32 UpdateAbilityScore(Int32 nBonus, Int32 nBase, Int32 nCalculated)
		{
			// A calculated value of 0 means no level has set this score yet. The first level with
			// no bonus seeds it from the raw score. A level with a bonus adds the bonus to what it
			// holds, or to the raw score while it is 0. For example, with calculated 0, base 14 and
			// bonus 1, the result is 15.
			Int32 nRetVal = nCalculated;
			if (nBonus != 0)
			{
				nRetVal = (nCalculated == 0 ? nBase : nRetVal) + nBonus;
			}
			else
			{
				if (nCalculated == 0)
				{
					nRetVal = nBase;
				}
			}
			return nRetVal;
		}

		/// <summary>
		/// Integer division truncates toward zero: 14 and 15 give 2, 10 gives 0, and 8 and 9 give
		/// -1.
		/// </summary>
		private Int32 AbilityScoreBonus(Int32 nAbilityScore)
		{
			return nAbilityScore / 2 - 5;
		}

		/// <summary>
		/// While true, MakeCharacter returns at once, and the calculated, save, defense, attack and
		/// detail getters return stored or typed values.
		/// </summary>
		[Category("Misc")]
		[Description("If true then class details, race details, and tempalte details will NOT be updated")]
		[DisplayName("Override")]
		public bool Override { get { return mOverride; } set { mOverride = value; } }
		private bool mOverride;
		/// <summary>
		/// Setting the race rebuilds; null or empty means no race file is applied.
		/// </summary>
		[Category("Details - Race & Templates")]
		[Description(".")]
		[DisplayName("Race")]
		[Editor(typeof(propertyFileNameEditorResource),
		typeof(UITypeEditor))]
		public string Race
		{
			set { race = value; MakeCharacter(); }
			get { return race; }
		}

		/// <summary>
		/// Each entry is one level, in the order taken, and a repeat is a further level of that
		/// class. Setting the array rebuilds, but changing its elements in place does not.
		/// </summary>
		[Description("...Debug only. For now set these only through the [...] button")]
		[Category("Details - Class")]
		[DisplayName("Classes")]
		public string[] Classes
		{
			set { classes = value; MakeCharacter(); }
			get { return classes; }
		}

		#region Error Handling
		[Category("Misc")]
		[Description("...bit-field to capture error reproting")]
		[DisplayName("Errors")]
		public errorCodes Error
		{
			set { error = value; }
			get { return error; }
		}
		#endregion

		#region mostly class stuff
		/// <summary>
		/// Any rebuild outside Override overwrites a value set here.
		/// </summary>
		[DisplayName("Class Summary")]
		[Description("...")]
		[Category("Details - Class")]
		public string ClassSummary
		{
			set
			{
				mClassSummary = value;
			}
			get
			{
				return mClassSummary;
			}
		}

		/// <summary>
		/// Names the file .\Equip\&lt;name&gt;.xml; setting it rebuilds so Defense picks up the new
		/// bonus.
		/// </summary>
		[DisplayName("Armor")]
		[Description("...link to the armor file")]
		[Category("Combat")]
		public string Armor
		{
			set
			{
				mArmorFile = value;
				MakeCharacter();
			}
			get
			{
				return mArmorFile;
			}
		}

		[Description("...")]
		[DisplayName("Skill Points")]
		[Category("Details - Class")]
		public Int32 SkillPoints
		{
			get { return mTotalSkillpoints; }
		}

		/// <summary>
		/// Setting an attack rebuilds, which runs it through UpdateAttack and stores the filled
		/// result.
		/// </summary>
		[TypeConverterAttribute(typeof(AttackStructConverter))]
		[DisplayName("Attack #1")]
		[Category("Combat")]
		[Description("...")]
		public attack Attack1
		{
			set
			{
				mAttack1 = value;
				MakeCharacter();
			}
			get
			{
				return mAttack1;
			}
		}

		/// <summary>
		/// Outside Override each get rebuilds the text and caches it, so turning Override on keeps
		/// the last built text until it is edited.
		/// </summary>
		[Category("Combat")]
		[Description("...")]
		public string AttackOneDetails
		{
			get
			{
				if (Override)
				{
					return mAttack1Details;
				}
				else
				{

					mAttack1Details = createDetailString(mAttack1);
					return mAttack1Details;
				}
			}
			set { mAttack1Details = value; }
		}

		/// <summary>
		/// Joins the weapon name, attack, type, damage, critical and range into one line: Name
		/// +Attack Type (Damage) Critical (...) Range (...).
		/// </summary>
		private string createDetailString(attack atk)
		{
			return atk.Weapon + " +" + atk.WeaponStats.Attack + " " + atk.Type + " (" + atk.WeaponStats.Damage + ") Critical (" + atk.WeaponStats.Critical + ") Range (" + atk.WeaponStats.Range + ")";
		}

		[Category("Combat")]
		[Description("...")]
		public string AttackTwoDetails
		{
			get
			{
				if (Override)
				{
					return mAttack2Details;
				}
				else
				{
					mAttack2Details = createDetailString(mAttack2);
					return mAttack2Details;
				}
			}
			set { mAttack2Details = value; }
		}

		[Category("Combat")]
		[TypeConverterAttribute(typeof(AttackStructConverter))]
		[DisplayName("Attack #2")]
		[Description("...")]
		public attack Attack2
		{
			set
			{
				mAttack2 = value;
				MakeCharacter();
			}
			get
			{
				return mAttack2;
			}
		}

		[Description("...")]
		[DisplayName("Level - Total")]
		[Category("Details - Class")]
		public Int32 TotalLevel
		{
			// Counts the class entries, giving 0 when there are none.
			get { return classes == null ? 0 : classes.Length; }
			set
			{
				mTotalLevel = value;
			}
		}



		#endregion
		/// <summary>
		/// Rule-file names, one per level, read by MakeCharacter, UpdateClassDetails and
		/// CountClasses.
		/// </summary>
		string[] classes; //this supports multi-classing
		string race; //there must only be one race at any one time
		private Int32 mTotalLevel;
		public string mClassSummary;
		public string pathToClassData;
		/// <summary>
		/// Hand-entered defense that Defense returns in Override; the Defense setter writes here in
		/// either mode.
		/// </summary>
		public string DefenseString;//this should be a string not an int
	}

	#region Class Details File Definition
	/// <summary>
	/// Contents of a rule file: level entries carrying the attack, defense, save, ability and
	/// hit-die bonuses that UpdateClassDetails reads, with the race using its first entry.
	/// </summary>
	[XmlRoot("classDetails", Namespace = "", IsNullable = false)]
	public class classDetails
	{
		private string mType; //primarily for testing of the data files
		private level[] mLevels;
		public string[] bonusTalents, bonusFeats, startingFeats;
		public classDetails()
		{
			// Starts with NUMBER_OF_CLASSES empty slots.
			mLevels = new level[classPageModern.NUMBER_OF_CLASSES];
		}
		public level[] Levels
		{
			get { return mLevels; }
			set { mLevels = value; }
		}

		public string Type
		{
			get { return mType; }
			set { mType = value; }
		}
	}
	#endregion

	/// <summary>
	/// Contents of a weapon file: its stats, plus the melee or ranged kind that picks the ability
	/// bonus in UpdateAttack.
	/// </summary>
	[XmlRoot("itemDetails", Namespace = "", IsNullable = false)]
	public class itemDetails
	{

		weapon_stats mStats;

		public enum enum_itemType
		{
			Melee,
			Ranged
		}
		enum_itemType mType;
		[TypeConverterAttribute(typeof(WeaponStructConverter))]
		public weapon_stats Stats
		{
			set { mStats = value; }
			get { return mStats; }
		}
		public enum_itemType Type
		{
			set { mType = value; }
			get { return mType; }
		}
	}

	/// <summary>
	/// Lets a property grid show weapon_stats as an expandable entry, and lets designer
	/// serialization recreate it through a constructor taking the Type string.
	/// </summary>
	class WeaponStructConverter
	: ExpandableObjectConverter
	{
		public override bool
			   CanConvertFrom(ITypeDescriptorContext context,
			   Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor) || destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(
					 ITypeDescriptorContext context,
					 CultureInfo culture,
					 object value)
		{
			// Typed text is not parsed: any string becomes a new default weapon_stats.
			if (value is string)
			{
				return new weapon_stats();
			}
			return base.ConvertFrom(context, culture, value);
		}


		public override object
				ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			try
			{

				// The InstanceDescriptor names the weapon_stats(string) constructor with Type as
				// its argument, so generated code restores only that field.
				if (destinationType == typeof(InstanceDescriptor))
				{
					ConstructorInfo ctor = typeof(weapon_stats).GetConstructor(new Type[] { typeof(string) });
					return new InstanceDescriptor(ctor, new object[] { ((weapon_stats)value).Type });
				}

				// As text, the stats show just their Type.
				if (destinationType == typeof(string) && value != null)
				{
					return ((weapon_stats)value).Type;
				}
			}
			catch (Exception)
			{
				// A failed cast or lookup yields empty text for string targets and is rethrown for
				// any other target.
				if (destinationType != typeof(string)) throw;
				return "";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}


}
