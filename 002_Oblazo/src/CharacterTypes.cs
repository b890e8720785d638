using System.ComponentModel;
using System.Xml.Serialization;

namespace Oblazo
{
	/// <summary>
	/// One attack of a character: the weapon file it uses and the stats worked out from it.
	/// </summary>
	public struct attack
	{
		private string mType;
		private string mWeapon;
		private itemDetails.enum_itemType mItemType;
		[XmlIgnore]
		public weapon_stats mWeaponStats;

		/// <summary>
		/// What a user sets; the item type and stats come from the weapon file when the character
		/// is built.
		/// </summary>
		public attack(string sType, string sWeapon) : this()
		{
			mType = sType;
			mWeapon = sWeapon;
		}

		public string Type
		{
			get { return mType; }
			set { mType = value; }
		}

		/// <summary>
		/// The name of the weapon file, &lt;DataPath&gt;\Equip\&lt;Weapon&gt;.xml.
		/// </summary>
		public string Weapon
		{
			get { return mWeapon; }
			set { mWeapon = value; }
		}

		public itemDetails.enum_itemType ItemType
		{
			get { return mItemType; }
			set { mItemType = value; }
		}

		[TypeConverter(typeof(WeaponStructConverter))]
		public weapon_stats WeaponStats
		{
			get { return mWeaponStats; }
			set { mWeaponStats = value; }
		}
	}//end of struct..

	/// <summary>
	/// The stats of a weapon. Unset texts read as "", so an attack without a weapon still gives
	/// a detail line.
	/// </summary>
	public struct weapon_stats
	{
		private string mCritical, mFeatsRequired, mNotes, mPurchase, mWeight, mSize, mMagazine;
		private string mRateOfFire, mRange, mType, mLight, mRestriction, mDamage, mAttack;

		public weapon_stats(string sType)
		{
			mCritical = mFeatsRequired = mNotes = mPurchase = mWeight = mSize = mMagazine = null;
			mRateOfFire = mRange = mLight = mRestriction = mDamage = mAttack = null;
			mType = sType;
		}

		public string Critical { get { return mCritical ?? ""; } set { mCritical = value; } }
		public string FeatsRequired { get { return mFeatsRequired ?? ""; } set { mFeatsRequired = value; } }
		public string Notes { get { return mNotes ?? ""; } set { mNotes = value; } }
		public string Purchase { get { return mPurchase ?? ""; } set { mPurchase = value; } }
		public string Weight { get { return mWeight ?? ""; } set { mWeight = value; } }
		public string Size { get { return mSize ?? ""; } set { mSize = value; } }
		public string Magazine { get { return mMagazine ?? ""; } set { mMagazine = value; } }
		public string RateOfFire { get { return mRateOfFire ?? ""; } set { mRateOfFire = value; } }
		public string Range { get { return mRange ?? ""; } set { mRange = value; } }
		public string Type { get { return mType ?? ""; } set { mType = value; } }
		public string Light { get { return mLight ?? ""; } set { mLight = value; } }
		public string Restriction { get { return mRestriction ?? ""; } set { mRestriction = value; } }
		public string Damage { get { return mDamage ?? ""; } set { mDamage = value; } }

		/// <summary>
		/// The attack bonus; in a weapon file it must be a whole number.
		/// </summary>
		public string Attack { get { return mAttack ?? ""; } set { mAttack = value; } }
	}//end of struct..

	/// <summary>
	/// The stats of an armor. EquipmentBonus stays null until an armor file is read.
	/// </summary>
	public struct armor_stats
	{
		private string mEquipmentBonus;

		public string EquipmentBonus
		{
			get { return mEquipmentBonus; }
			set { mEquipmentBonus = value; }
		}
	}//end of struct..

	/// <summary>
	/// The armor file, Equip\&lt;armor&gt;.xml.
	/// </summary>
	[XmlRoot("armorStats", Namespace = "", IsNullable = false)]
	public class armorStats
	{
		public armor_stats stats;
	}//end of class..

	/// <summary>
	/// What one level of a race or class adds, one entry of classDetails.Levels.
	/// </summary>
	public class level
	{
		public int BaseAttackBonus;
		public int DefenseBonus;
		public int FortitudeSaveBonus;
		public int ReflexSaveBonus;
		public int WillSaveBonus;
		public int StrengthBonus;
		public int DexterityBonus;
		public int ConstitutionBonus;
		public int WisdomBonus;
		public int IntelligenceBonus;
		public int CharismaBonus;
		public int HitDieBonus;
	}//end of class..
}//end of namespace..
