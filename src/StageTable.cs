/*
 * Loads stage definitions from XML and answers lookups by stage ID or chapter ID. StageProperty
 * holds one stage row, with each field mapped to an XML attribute. StageTable's Properties
 * property is what XmlSerializer reads and writes. Its setter replaces the single static list that
 * every static lookup searches, so deserializing any StageTable instance swaps the data for all
 * callers. Lookups only see stages after that load has happened.
 */
using Shared;
using Shared.UnityDebug;
using System.Xml.Serialization;
using System.Collections.Generic;

using UnityEngine;
using MR;

public class StageProperty
{
	[XmlAttribute("ID")]              public int       id             = 0;
	[XmlAttribute("Unlock")]          public int       unlock         = 0;
	[XmlAttribute("ChapterID")]       public int       chapterID      = 0;
	[XmlAttribute("Stage")]           public int       stageID        = 0;
	[XmlAttribute("Difficulty")]      public Difficulty difficulty;
	[XmlAttribute("ChapterNameID")]   public int       chapterNameID  = 0;
	[XmlAttribute("ChapterNameImage")]public string    chapterNameImage;
	[XmlAttribute("GroupID")]         public int       groupID	     = 0;
	[XmlAttribute("StageNameID")]     public int       stageNameID    = 0;
	[XmlAttribute("Element")]         public Element   element;
	[XmlAttribute("Icon")]            public string    icon;
	[XmlAttribute("BGM")]             public string    bgm            = "";
	[XmlAttribute("Scene")]           public string    scene          = "";
	[XmlAttribute("Spawn")]           public string    spawn          = "";
	[XmlAttribute("Exp")]             public int       exp            = 0;
	[XmlAttribute("MinGold")]	      public int       minGold		 = 0;
	[XmlAttribute("MaxGold")]		  public int       maxGold        = 0;
	[XmlAttribute("RewardType")]      public int       rewardType     = 0;
	[XmlAttribute("RewardCount")]     public int       rewardCount    = 0;
	[XmlAttribute("ItemType")]        public ItemType  rewardItemType;
	[XmlAttribute("ItemID")]          public int       rewardItemID   = 0;
	[XmlAttribute("ItemCount")]       public int       rewardItemCount= 0;
}

public class StageTable
{
	[XmlArray("Stages"), XmlArrayItem("Stage")]
	public StageProperty[] Properties
	{
		// Serialization reads a fresh array copy of the shared static list.
		get { return s_table.ToArray(); }
		// The incoming array is copied into a new list, so a later change to the deserialized
		// array does not alter the table.
		set { s_table = new List<StageProperty>(value); }
	}

	public static StageProperty GetProperty(int id)
	{
		// This is a linear search that returns the first stage with this id, or null when none
		// matches.
		StageProperty property = s_table.Find(rhs => rhs.id == id);
		Log.Error(null != property, "StageID {0}에 대한 Property를 찾을 수 없습니다. ", id);
		return property;
	}
	
	public static StageProperty[] GetProperties()
	{
		// This returns a copy, so callers cannot add or remove stages in the shared list.
		return s_table.ToArray();
	}
	
	public static int GetChapterNameID(int chapterID)
	{
		// Only the first stage in table order for this chapter is consulted, and its chapterNameID
		// is returned.
		StageProperty property = s_table.Find(rhs => rhs.chapterID == chapterID);
		Log.Error(null != property, "Chapter {0}에 대한 Property를 찾을 수 없습니다. ", chapterID);
		return property.chapterNameID;
	}
	
	private static List<StageProperty> s_table = new List<StageProperty>();
}
