/*
 * Holds monster data deserialized from XML. The Datas setter replaces a static list, so the static
 * GetProperty lookups by id or name always search the most recently assigned table. Each
 * MonsterProperty holds one Character element's attributes. HP, Atk and AtkSpeed go through crypto
 * wrappers rather than plain fields. Skill1–Skill4 map onto a fixed four-slot array.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Shared;
using Shared.UnityDebug;
using SharedEngine.Tables;

[XmlRoot("MonsterTable")]
public class MonsterTable
{
	[XmlArray("Characters"), XmlArrayItem("Character")]
	public MonsterProperty[] Datas
	{
		get
		{
			// ToArray hands out a copy, so editing the returned array leaves the table unchanged.
			return s_monsterProperty.ToArray();
		}
		set
		{
			s_monsterProperty = new List<MonsterProperty>(value);
		}
	}

	public static MonsterProperty GetProperty(int id)
	{
		// Find returns the first match, so with duplicate ids the earliest entry wins. It returns
		// null when nothing matches, and that result is passed to Log.Error together with the id.
		MonsterProperty right = s_monsterProperty.Find(rhs => rhs.id == id);
        Log.Error(null != right, string.Format("(MonsterTable.GetProperty) ID : {0}이 없어요.", id));
        return right;
    }

	public static MonsterProperty GetProperty(string name)
	{
		MonsterProperty right = s_monsterProperty.Find(rhs => rhs.name == name);
        Log.Error(null != right, string.Format("(MonsterTable.GetProperty) Name : {0}이 없어요.", name));
		return right;
	}

	private static List<MonsterProperty> s_monsterProperty = new List<MonsterProperty>();
}

public class MonsterProperty : BaseCharacterProperty
{
	[XmlAttribute("InfoScale")] public float infoScale;
	[XmlAttribute("Kind")] public string kind;
	[XmlAttribute("Sight")] public int sight;
	[XmlAttribute("AtkRange")] public float atkRange;
	[XmlAttribute("Weapon")] public string weapon = "";
	[XmlAttribute("HitEffect1")] public string hitEffect1 = "";
    [XmlAttribute("HitEffect2")] public string hitEffect2 = "";
    [XmlAttribute("TargetEffect")] public string targetEffect = "";
	[XmlAttribute("TriggerEffect")] public string triggerEffect = "";
    [XmlAttribute("HitSound")] public string hitSound = "";

    [XmlAttribute("HP")]
	public int hp
	{
		get
		{
			// The value is stored and read only through the Data of the crypto wrapper field. Atk
			// and AtkSpeed below work the same way.
			return ((CryptoDataSource<int>)m_hp).Data;
		}
		set
		{
			((CryptoDataSource<int>)m_hp).Data = value;
		}
	}

	[XmlAttribute("Atk")]
	public int atk
	{
		get
		{
			return ((CryptoDataSource<int>)m_atk).Data;
		}
		set
		{
			((CryptoDataSource<int>)m_atk).Data = value;
		}
	}

	[XmlAttribute("AtkSpeed")]
	public float atkSpeed
	{
		get
		{
			return ((CryptoDataSource<float>)m_atkSpeed).Data;
		}
		set
		{
			((CryptoDataSource<float>)m_atkSpeed).Data = value;
		}
	}

	[XmlAttribute("Skill1")]
	public int Skill1
	{
		get
		{
			// Skill1 through Skill4 read and write indexes 0–3 of skillList. Slots the XML leaves
			// unset stay 0.
			return skillList[0];
		}
		set
		{
			skillList[0] = value;
		}
	}
	[XmlAttribute("Skill2")]
	public int Skill2
	{
		get
		{
			return skillList[1];
		}
		set
		{
			skillList[1] = value;
		}
	}
	[XmlAttribute("Skill3")]
	public int Skill3
	{
		get
		{
			return skillList[2];
		}
		set
		{
			skillList[2] = value;
		}
	}
	[XmlAttribute("Skill4")]
	public int Skill4
	{
		get
		{
			return skillList[3];
		}
		set
		{
			skillList[3] = value;
		}
	}

	public int[] SkillList
	{
		get
		{
			// This returns the backing array itself, so a caller's writes show up in
			// Skill1–Skill4.
			return skillList;
		}
	}

	private CryptoInt m_hp = new CryptoInt(0);
	private CryptoInt m_atk = new CryptoInt(0);
	private Shared.Data.CryptoFloat m_atkSpeed = new Shared.Data.CryptoFloat(0.0f);
	private int[] skillList = new int[4];

	public MonsterProperty() : base("Monster")
	{
	}
}
