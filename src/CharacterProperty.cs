/*
 * Holds one character type's table row as read by XmlSerializer, and feeds its display values to
 * the UI. Most stat attributes pass through properties into CryptoInt holders, attack speed into a
 * CryptoFloat, and the four skill attributes into one shared array. The DataBinder getter fills a
 * set of DataSource fields on first read and registers their delegators under string keys.
 * UpdateIconColor and UpdateLevelReward later write into two of those same sources, so values
 * reached through the binder follow those calls. The update methods do not need the binder to
 * exist first, because the sources are created with the object.
 */
using System;
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

/// <summary>
/// Static stats and presentation data for one character type, loaded from XML, plus UI bindings for
/// portrait, grade, element, ownership tint and level reward badge.
/// </summary>
[global::System.Serializable]
public class CharacterProperty : BaseCharacterProperty
{
	/// <summary>
	/// Used as the key for the user's collection checks in UpdateLevelReward and UpdateIconColor,
	/// where it is narrowed to short, so it must fit in the short range to match.
	/// </summary>
	[global::System.Xml.Serialization.XmlAttributeAttribute("CollectionID")]
	public int collectionID;

	[global::System.Xml.Serialization.XmlAttributeAttribute("CardScale")]
	public float cardScale;

	[global::System.Xml.Serialization.XmlAttributeAttribute("SmallNameID")]
	public int smallNameID;

	[global::System.Xml.Serialization.XmlAttributeAttribute("AI")]
	public string ai;

	[global::System.Xml.Serialization.XmlAttributeAttribute("PVPAI")]
	public string pvpAI;

	[global::System.Xml.Serialization.XmlAttributeAttribute("FriendAI")]
	public string friendAI;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Job")]
	public MR.Job job;

	/// <summary>
	/// Read only when the binder is first built, where it becomes part of the grade badge asset
	/// name.
	/// </summary>
	[global::System.Xml.Serialization.XmlAttributeAttribute("Grade")]
	public int grade;

	[global::System.Xml.Serialization.XmlAttributeAttribute("BattleType")]
	public MR.BattleType battleType;

	/// <summary>
	/// Passed to two MRUtil helpers when the binder is built, one for the element icon and one for
	/// the album background icon.
	/// </summary>
	[global::System.Xml.Serialization.XmlAttributeAttribute("Element")]
	public MR.Element element;

	[global::System.Xml.Serialization.XmlAttributeAttribute("SellGold")]
	public int sellGold;

	[global::System.Xml.Serialization.XmlAttributeAttribute("AtkAnimCnt")]
	public int atkAnimCnt;

	[global::System.Xml.Serialization.XmlAttributeAttribute("MaterialExp")]
	public int materialExp;

	[global::System.Xml.Serialization.XmlAttributeAttribute("GambleRate")]
	public int gambleRate;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Sight")]
	public float sight;

	[global::System.Xml.Serialization.XmlAttributeAttribute("AtkRange")]
	public float atkRange;

	[global::System.Xml.Serialization.XmlAttributeAttribute("PassiveSkill")]
	public int passiveSkill;

	/// <summary>
	/// Stat values are kept in CryptoInt or CryptoFloat holders and exposed as properties so
	/// XmlSerializer can still read and write them through the attribute names.
	/// </summary>
	[global::System.Xml.Serialization.XmlAttributeAttribute("HP")]
	public int hp
	{
		get { return m_hp.Data; }
		set { m_hp.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("MaxHP")]
	public int maxHP
	{
		get { return m_maxHP.Data; }
		set { m_maxHP.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("MaxTransHP")]
	public int maxTransHP
	{
		get { return m_maxTransHP.Data; }
		set { m_maxTransHP.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("Atk")]
	public int atk
	{
		get { return m_atk.Data; }
		set { m_atk.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("MaxAtk")]
	public int maxAtk
	{
		get { return m_maxAtk.Data; }
		set { m_maxAtk.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("MaxTransAtk")]
	public int maxTransAtk
	{
		get { return m_maxTransAtk.Data; }
		set { m_maxTransAtk.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("Def")]
	public int def
	{
		get { return m_def.Data; }
		set { m_def.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("MaxDef")]
	public int maxDef
	{
		get { return m_maxDef.Data; }
		set { m_maxDef.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("MaxTransDef")]
	public int maxTransDef
	{
		get { return m_maxTransDef.Data; }
		set { m_maxTransDef.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("AtkSpeed")]
	public float atkSpeed
	{
		get { return m_atkSpeed.Data; }
		set { m_atkSpeed.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("Critical")]
	public int critical
	{
		get { return m_critical.Data; }
		set { m_critical.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("MaxCritical")]
	public int maxCritical
	{
		get { return m_maxCritical.Data; }
		set { m_maxCritical.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("MaxTransCritical")]
	public int maxTransCritical
	{
		get { return m_maxTransCritical.Data; }
		set { m_maxTransCritical.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("CriticalDamage")]
	public int criticalDamage
	{
		get { return m_criticalDamage.Data; }
		set { m_criticalDamage.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("MaxCriticalDamage")]
	public int maxCriticalDamage
	{
		get { return m_maxCriticalDamage.Data; }
		set { m_maxCriticalDamage.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("MaxTransCriticalDamage")]
	public int maxTransCriticalDamage
	{
		get { return m_maxTransCriticalDamage.Data; }
		set { m_maxTransCriticalDamage.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("AddHP")]
	public int addHP
	{
		get { return m_addHP.Data; }
		set { m_addHP.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("AddAtk")]
	public int addAtk
	{
		get { return m_addAtk.Data; }
		set { m_addAtk.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("AddDef")]
	public int addDef
	{
		get { return m_addDef.Data; }
		set { m_addDef.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("AddCritical")]
	public int addCritical
	{
		get { return m_addCritical.Data; }
		set { m_addCritical.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("AddCriticalDamage")]
	public int addCriticalDamage
	{
		get { return m_addCriticalDamage.Data; }
		set { m_addCriticalDamage.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("RespawnTime")]
	public int respawnTime
	{
		get { return m_respawnTime.Data; }
		set { m_respawnTime.Data = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("HourlyPay")]
	public int hourlyPay
	{
		get { return m_hourlyPay.Data; }
		set { m_hourlyPay.Data = value; }
	}

	/// <summary>
	/// Skill1 to Skill4 map onto slots 0 to 3 of skillList; SkillList exposes that same array, so
	/// writes to it change these values too.
	/// </summary>
	[global::System.Xml.Serialization.XmlAttributeAttribute("Skill1")]
	public int Skill1
	{
		get { return skillList[0]; }
		set { skillList[0] = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("Skill2")]
	public int Skill2
	{
		get { return skillList[1]; }
		set { skillList[1] = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("Skill3")]
	public int Skill3
	{
		get { return skillList[2]; }
		set { skillList[2] = value; }
	}

	[global::System.Xml.Serialization.XmlAttributeAttribute("Skill4")]
	public int Skill4
	{
		get { return skillList[3]; }
		set { skillList[3] = value; }
	}

	/// <summary>
	/// Every holder starts at zero, and XmlSerializer does not call a setter for an attribute that
	/// is missing, so a row without an attribute reads back 0.
	/// </summary>
	private CryptoInt m_hp = new CryptoInt(0);
	private CryptoInt m_maxHP = new CryptoInt(0);
	private CryptoInt m_maxTransHP = new CryptoInt(0);
	private CryptoInt m_atk = new CryptoInt(0);
	private CryptoInt m_maxAtk = new CryptoInt(0);
	private CryptoInt m_maxTransAtk = new CryptoInt(0);
	private CryptoInt m_def = new CryptoInt(0);
	private CryptoInt m_maxDef = new CryptoInt(0);
	private CryptoInt m_maxTransDef = new CryptoInt(0);
	/// <summary>
	/// Attack speed is the only stat kept in a CryptoFloat; every other stat holder here is a
	/// CryptoInt.
	/// </summary>
	private Shared.Data.CryptoFloat m_atkSpeed = new Shared.Data.CryptoFloat(0f);
	private CryptoInt m_critical = new CryptoInt(0);
	private CryptoInt m_maxCritical = new CryptoInt(0);
	private CryptoInt m_maxTransCritical = new CryptoInt(0);
	private CryptoInt m_criticalDamage = new CryptoInt(0);
	private CryptoInt m_maxCriticalDamage = new CryptoInt(0);
	private CryptoInt m_maxTransCriticalDamage = new CryptoInt(0);
	private CryptoInt m_addHP = new CryptoInt(0);
	private CryptoInt m_addAtk = new CryptoInt(0);
	private CryptoInt m_addDef = new CryptoInt(0);
	private CryptoInt m_addCritical = new CryptoInt(0);
	private CryptoInt m_addCriticalDamage = new CryptoInt(0);
	private CryptoInt m_respawnTime = new CryptoInt(0);
	private CryptoInt m_hourlyPay = new CryptoInt(0);
	/// <summary>
	/// The array always has four slots and is never replaced, so Skill1 to Skill4 index it without
	/// bounds checks, and a skill that is not set in the row stays 0.
	/// </summary>
	private int[] skillList = new int[4];

	/// <summary>
	/// The effect and sound names start as empty strings, so a row that omits them reads back a
	/// non-null string.
	/// </summary>
	[global::System.Xml.Serialization.XmlAttributeAttribute("HitEffect1")]
	public string hitEffect1 = "";

	[global::System.Xml.Serialization.XmlAttributeAttribute("HitEffect2")]
	public string hitEffect2 = "";

	[global::System.Xml.Serialization.XmlAttributeAttribute("TargetEffect")]
	public string targetEffect = "";
	
	[global::System.Xml.Serialization.XmlAttributeAttribute("TriggerEffect")]
	public string triggerEffect = "";

	[global::System.Xml.Serialization.XmlAttributeAttribute("HitSound")]
	public string hitSound = "";

	/// <summary>
	/// There is no setter, so callers can change the slots but cannot swap the array that the Skill
	/// properties read.
	/// </summary>
	public int[] SkillList
	{
		get { return skillList; }
	}
	
	/// <summary>
	/// The base class receives the "Character" string.
	/// </summary>
	public CharacterProperty() : base("Character") {}

	/// <summary>
	/// These sources hold no useful value until the DataBinder getter fills them; the colour starts
	/// white, so PortraitColor shows undimmed until UpdateIconColor runs.
	/// </summary>
	private Shared.Data.DataSource<int> m_nameID = new Shared.Data.DataSource<int>(0);
	private Shared.Data.DataSource<SharedEngine.UI.ImageCompositor> m_grade = new Shared.Data.DataSource<SharedEngine.UI.ImageCompositor>(null);
	private Shared.Data.DataSource<SharedEngine.UI.ImageCompositor> m_portrait = new Shared.Data.DataSource<SharedEngine.UI.ImageCompositor>(null);
	private Shared.Data.DataSource<SharedEngine.UI.ImageCompositor> m_element = new Shared.Data.DataSource<SharedEngine.UI.ImageCompositor>(null);
	private Shared.Data.DataSource<SharedEngine.UI.ImageCompositor> m_albumElement = new Shared.Data.DataSource<SharedEngine.UI.ImageCompositor>(null);
	private Shared.Data.DataSource<SharedEngine.UI.ImageCompositor> m_levelReward = new Shared.Data.DataSource<SharedEngine.UI.ImageCompositor>(null);
	private Shared.Data.DataSource<Color> m_color = new Shared.Data.DataSource<Color>(Color.white);
	/// <summary>
	/// Filled with this object when the binder is built, so a bound view can reach the whole
	/// property under the "Self" key.
	/// </summary>
	private Shared.Data.DataSource<CharacterProperty> m_self = new Shared.Data.DataSource<CharacterProperty>(null);

	/// <summary>
	/// Loads the portrait on first use and caches it; the DataBinder also sets it, so both paths
	/// share one cached image.
	/// </summary>
	public SharedEngine.UI.ImageCompositor Portrait { get {
			// Only a null value triggers loading, so if Retrieve returns null for the icon the
			// lookup is repeated on every read.
			if (null == m_portrait.Data)
			{
				m_portrait.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve(icon);
			}
			return m_portrait.Data;
		} }

	/// <summary>
	/// Exposed so callers can observe the badge source; its value is only set by UpdateLevelReward.
	/// </summary>
	public Shared.Data.DataSource<SharedEngine.UI.ImageCompositor> LevelReward { get { return m_levelReward; } }

	private Shared.Data.DataBinder m_dataBinder = null;

	/// <summary>
	/// Built once and reused; later changes to nameID, grade or element are not re-read, only the
	/// sources refreshed by UpdateIconColor and UpdateLevelReward change.
	/// </summary>
	public Shared.Data.DataBinder DataBinder
	{
		get
		{
			// The first read does all the work; every later read returns the same binder with the
			// same source objects.
			if (m_dataBinder == null)
			{
				m_self.Data = this;
				m_dataBinder = new Shared.Data.DataBinder();
				// Copies nameID once, so a later change to nameID does not reach the bound
				// "NameID" value.
				m_nameID.Data = nameID;
				// Grade is formatted with two digits, so grade 3 requests mp_ui_card_class03.
				m_grade.Data = AssetManager.ImageCompositor.Retrieve(string.Format("mp_ui_card_class{0:00}", grade));
				m_element.Data = MRUtil.GetElementIcon(element);
				m_albumElement.Data = MRUtil.GetElementBGIcon(element);
				// Assigned without a null check, so an image cached earlier by Portrait is
				// replaced by a fresh Retrieve result at this point.
				m_portrait.Data = AssetManager.ImageCompositor.Retrieve(icon);
				// A bound view finds each source by its key string, so each key and its delegator
				// must stay paired as written.
				m_dataBinder.SetDelegator("NameID", m_nameID.Delegator);
				m_dataBinder.SetDelegator("Grade", m_grade.Delegator);
				m_dataBinder.SetDelegator("Element", m_element.Delegator);
				m_dataBinder.SetDelegator("AlbumElement", m_albumElement.Delegator);
				m_dataBinder.SetDelegator("Portrait", m_portrait.Delegator);
				m_dataBinder.SetDelegator("PortraitColor", m_color.Delegator);
				m_dataBinder.SetDelegator("Self", m_self.Delegator);
				// Registered even though the value stays null until UpdateLevelReward is called.
				m_dataBinder.SetDelegator("LevelReward", m_levelReward.Delegator);
			}
			
			return m_dataBinder;
		}
	}

	/// <summary>
	/// The level 40 check comes first so a character recorded in both collections shows the higher
	/// badge; with neither, the "empty" image clears the badge.
	/// </summary>
	public void UpdateLevelReward()
	{
		// The UserData singleton holds separate level 40 and level 25 collections, and both are
		// checked with collectionID narrowed to short.
		if (UserData.Instance.Collection40.HasCharacter((short)collectionID))
		{
			m_levelReward.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_cubic_40lv");
			return;
		}
		else if (UserData.Instance.Collection25.HasCharacter((short)collectionID))
		{
			m_levelReward.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_cubic_25lv");
			return;
		}

		m_levelReward.Data = AssetManager.ImageCompositor.Retrieve("empty");
	}

	/// <summary>
	/// Dims to 0.3 grey when the character is missing: in ItemSet mode by character ID in the
	/// inventory, in ItemAlbum mode by collection ID in the collection. Other modes reset to white.
	/// </summary>
	public void UpdateIconColor(ItemDataMode dataMode)
	{
		var color = Color.white;
		switch (dataMode)
		{
		case ItemDataMode.ItemSet:
			// The ItemSet check uses the base class id against the character inventory, not
			// collectionID as the album check does.
			if (false == UserData.Instance.CharacterInven.HasItem(id))
				color = new Color(0.3f, 0.3f, 0.3f);
			break;
		case ItemDataMode.ItemAlbum:
			if (false == UserData.Instance.Collection.HasCharacter((short)collectionID))
				color = new Color(0.3f, 0.3f, 0.3f);
			break;
		}
		// Written after the switch on every call, so a mode with no case still clears a grey tint
		// left by an earlier call.
		m_color.Data = color;
	}
}
