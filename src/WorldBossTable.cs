/*
 * Holds world boss rows loaded from XML in one static list shared by every WorldBossTable
 * instance. Deserializing sets Datas, which replaces that list, and GetProperty looks rows up by
 * ID.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using MR;

public class WorldBossProperty {
	[XmlAttribute("ID")]
	public int id;

	[XmlAttribute("MonsterID")]
	public int monsterID;

	[XmlAttribute("Image")]
	public string imageName;

	[XmlAttribute("BGM")]
	public string bgmName;

	[XmlAttribute("Scene")]
	public string sceneName;

	[XmlAttribute("Element")]
	public Element element;

	[XmlAttribute("ScaleX")]
	public float scaleX;

	[XmlAttribute("ScaleY")]
	public float scaleY;

	[XmlAttribute("ScaleZ")]
	public float scaleZ;

	[XmlAttribute("TextImageName")]
	public string textImageName;
}

[XmlRoot("WorldBossTable")]
public class WorldBossTable {

	public static WorldBossProperty GetProperty(int id) {
		WorldBossProperty property = s_worldBossProperty.Find(rhs => rhs.id == id);
		if(property == null) {
			// An unknown ID falls back to the first row, so the list must hold at least one row or
			// this index throws.
			property = s_worldBossProperty[0];
		}
		return property;
	}


	[XmlArray("WorldBosses")]
	[XmlArrayItem("WorldBoss")]
	public WorldBossProperty[] Datas {
		get {
			// Returns a new array, so replacing its elements leaves the table unchanged.
			return s_worldBossProperty.ToArray();
		}
		set {
			s_worldBossProperty = new List<WorldBossProperty>(value);
		}
	}

	private static List<WorldBossProperty> s_worldBossProperty = new List<WorldBossProperty>();
}
