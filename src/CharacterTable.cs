/*
 * Holds character definitions in one static list that is filled when an XML table is deserialized
 * through the Characters setter. It then answers lookups by ID, name or collection ID and gathers
 * data binders by grade. Bulk icon-color and level-reward updates are forwarded to every loaded
 * character.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using SharedEngine.Game;
using Shared.UnityDebug;
using Shared.Data;

[XmlRoot("CharacterTable")]
public class CharacterTable
{
	public static int Count
	{
		get { return s_characterProperties.Count; }
	}

	[XmlArray("Characters")]
	[XmlArrayItem("Character")]
	public CharacterProperty[] Characters
	{
		get { return s_characterProperties.ToArray(); }
		// Copies the array into a fresh list and replaces the whole static table; every instance
		// shares this list, so deserializing any instance reloads it for all callers.
		set { s_characterProperties = new List<CharacterProperty>(value); }
	}

	static private List<CharacterProperty> s_characterProperties = new List<CharacterProperty>();

	static public CharacterProperty GetProperty(int id)
	{
		// Find returns the first match in load order, or null when nothing matches, so callers get
		// null for an unknown ID.
		CharacterProperty characterProperty = s_characterProperties.Find((CharacterProperty rhs) => { return rhs.id.Equals(id); });
		Log.Error(null != characterProperty, string.Format("(CharacterTable.GetProperty) ID : {0}이 없어요.", id));
		return characterProperty;
	}

	static public CharacterProperty GetProperty(string name)
	{
		CharacterProperty characterProperty = s_characterProperties.Find((CharacterProperty rhs) => { return rhs.name == name; });
		Log.Error(null != characterProperty, string.Format("(CharacterTable.GetProperty) Name : {0}이 없어요.", name));
		return characterProperty;
	}

	static public CharacterProperty GetPropertyByCollectionID(int collectionID)
	{
		CharacterProperty characterProperty = s_characterProperties.Find((CharacterProperty rhs) => { return rhs.collectionID.Equals(collectionID); });
		Log.Error(null != characterProperty, string.Format("(CharacterTable.GetPropertyByCollectionID) ID : {0}이 없어요.", collectionID));
		return characterProperty;
	}

	/// <summary>
	/// Appends without clearing, so the caller's list keeps any earlier entries; characters with a
	/// different grade are skipped, and matches are added in table order.
	/// </summary>
	static public void GetAllDataBinder(ref DataBinderList dataBinderList, int grade)
	{
		foreach (var characterProperty in s_characterProperties)
		{
			if (characterProperty.grade.Equals(grade))
				dataBinderList.AddData(characterProperty.DataBinder);
		}
	}

	static public int GetNameID(int characterID)
	{
		var characterProperty = CharacterTable.GetProperty(characterID);
		return characterProperty.nameID;
	}

	static public SharedEngine.UI.ImageCompositor GetPortrait(int id)
	{
		var characterProperty = GetProperty(id);
		return characterProperty.Portrait;
	}

	static public void UpdateIconColor(ItemDataMode dataMode)
	{
		s_characterProperties.ForEach((CharacterProperty rhs) => 
		{
			rhs.UpdateIconColor(dataMode);
		});
	}

	static public void UpdateLevelReward()
	{
		s_characterProperties.ForEach((CharacterProperty rhs) => 
		{
			rhs.UpdateLevelReward();
		});
	}
}
