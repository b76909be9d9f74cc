using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using MR;

public class WorldBossProperty {
	[XmlAttribute("ID")]
	public readonly int id;

	[XmlAttribute("MonsterID")]
	public readonly int monsterID;

	[XmlAttribute("Image")]
	public readonly string imageName;

	[XmlAttribute("BGM")]
	public readonly string bgmName;

	[XmlAttribute("Scene")]
	public readonly string sceneName;

	[XmlAttribute("Element")]
	public readonly Element element;

	[XmlAttribute("ScaleX")]
	public readonly float scaleX;

	[XmlAttribute("ScaleY")]
	public readonly float scaleY;

	[XmlAttribute("ScaleZ")]
	public readonly float scaleZ;

	[XmlAttribute("TextImageName")]
	public readonly string textImageName;
}

[XmlRoot("WorldBossTable")]
public class WorldBossTable {

	/// <summary>
	/// Unknown ids fall back to the first entry, so the table must hold at least one row or this
	/// throws.
	/// </summary>
	public static WorldBossProperty GetProperty(int id) {
		WorldBossProperty property = s_worldBossProperty.Find(rhs => rhs.id == id);
		if(property == null) {
			property = s_worldBossProperty[0];
		}
		return property;
	}


	[XmlArray("WorldBosses")]
	[XmlArrayItem("WorldBoss")]
	public WorldBossProperty[] Datas {
		get {
			// Each get returns a new array copy; edits to it do not reach the table.
			return s_worldBossProperty.ToArray();
		}
		set {
			s_worldBossProperty = new List<WorldBossProperty>(value);
		}
	}

	private static List<WorldBossProperty> s_worldBossProperty = new List<WorldBossProperty>();
}
