/*
 * Holds item set definitions read from XML: each set names up to three characters and six
 * cardmons, plus a buff and two parameters. Sets are looked up by ID or by member ID, tested
 * against lists of IDs, and exposed to the UI through a binder that lists the members' properties.
 * The rows live in a static list filled by the serializer's setter, so the table must be
 * deserialized before any static lookup.
 */
using UnityEngine;
using System.Collections.Generic;

using Shared.Data;

using SharedEngine.Tables;
using System.Xml.Serialization;

public class ItemSetProperty {
	[XmlAttribute("ID")]   public int id;
	[XmlAttribute("NameID")]  public int nameID;
	[XmlAttribute("DescID")]  public int descID;

	[XmlAttribute("Character01")]  public int character01;
	[XmlAttribute("Character02")]  public int character02;
	[XmlAttribute("Character03")]  public int character03;

	[XmlAttribute("Cardmon01")]  public int cardmon01;
	[XmlAttribute("Cardmon02")]  public int cardmon02;
	[XmlAttribute("Cardmon03")]  public int cardmon03;
	[XmlAttribute("Cardmon04")]  public int cardmon04;
	[XmlAttribute("Cardmon05")]  public int cardmon05;
	[XmlAttribute("Cardmon06")]  public int cardmon06;

	[XmlAttribute("Buff")]  public string buff;
	[XmlAttribute("Parameter1")]  public int parameter1;
	[XmlAttribute("Parameter2")]  public int parameter2;

	private DataBinder m_dataBinder;

	private List<int> m_characters;
	/// <summary>
	/// Zero slots count as empty and are skipped. The list is built once, but each read returns a
	/// new array, so slots 5, 0, 7 give {5, 7}.
	/// </summary>
	public  int[]     Characters
	{
		get
		{
			if(null == m_characters)
			{
				m_characters = new List<int>();

				if(character01 != 0)m_characters.Add(character01);
				if(character02 != 0)m_characters.Add(character02);
				if(character03 != 0)m_characters.Add(character03);
			}

			return m_characters.ToArray();
		}
	}
	
	private List<int> m_cardmons;
	public  int[]     Cardmons
	{
		get
		{
			if(null == m_cardmons)
			{
				m_cardmons = new List<int>();

				if(cardmon01 != 0)m_cardmons.Add(cardmon01);
				if(cardmon02 != 0)m_cardmons.Add(cardmon02);
				if(cardmon03 != 0)m_cardmons.Add(cardmon03);
				if(cardmon04 != 0)m_cardmons.Add(cardmon04);
				if(cardmon05 != 0)m_cardmons.Add(cardmon05);
				if(cardmon06 != 0)m_cardmons.Add(cardmon06);
			}

			return m_cardmons.ToArray();
		}
	}

	/// <summary>
	/// Each read clears Items and refills it from the current character and cardmon properties,
	/// while the binder and its NameID and DescID are set up only on the first read. The buff's
	/// string parameters are registered on every read.
	/// </summary>
	public DataBinder DataBinder
	{
		get
		{
			SharedEngine.Tables.BuffProperty buffProperty = SharedEngine.Tables.BuffTable.GetProperty(buff);
			buffProperty.RegisterStringParmeter();

			m_dataBinderList.Clear(false);

			if(null == m_dataBinder)
			{
				m_nameID.Data = nameID;
				m_descID.Data = descID;

				m_dataBinder = new DataBinder();

				m_dataBinder.SetDelegator<int>            ("NameID", m_nameID.Delegator);
				m_dataBinder.SetDelegator<int>            ("DescID", m_descID.Delegator);
				m_dataBinder.SetDelegator<List<DataBinder>>("Items", m_dataBinderList.Delegator);
			}

			foreach(int characterID in Characters)
			{
				CharacterProperty  property   = CharacterTable.GetProperty(characterID);
				m_dataBinderList.AddData(property.DataBinder, false);
			}

			foreach(int cardmonID in Cardmons)
			{	
				CardmonProperty property = CardmonTable.GetProperty(cardmonID);
				m_dataBinderList.AddData(property.DataBinder, false);
			}

			return m_dataBinder;
		}
	}

	private DataSource<int>    m_nameID    = new DataSource<int>(0);
	private DataSource<int>    m_descID    = new DataSource<int>(0);
	private DataBinderList     m_dataBinderList = new DataBinderList("ItemSets");

	/// <summary>
	/// DescID is set to 0 and then back to descID, so the value changes even when descID itself is
	/// unchanged.
	/// </summary>
	public void UpdateDescID()
	{
		SharedEngine.Tables.BuffProperty buffProperty = SharedEngine.Tables.BuffTable.GetProperty(buff);
		buffProperty.RegisterStringParmeter();

		m_descID.Data = 0;
		m_descID.Data = descID;
	}

	/// <summary>
	/// True when every non-zero member appears in the matching list, for example set {3, 4} against
	/// {4, 3, 9}. A set with no members returns true.
	/// </summary>
	public bool IsSatisfied(List<int> characterIDs, List <int> cardmonIDs)
	{
		foreach(int characterID in Characters)
		{
			if(false == characterIDs.Contains(characterID)) return false;
		}

		foreach(int cardmonID in Cardmons)
		{
			if(false == cardmonIDs.Contains(cardmonID)) return false;
		}

		return true;
	}
}

[XmlRoot("ItemSetTable")]
public class ItemSetTable {
	static private List<ItemSetProperty> s_datas;

	[XmlArray("ItemSets"), XmlArrayItem("ItemSet")]
	public ItemSetProperty[] Datas
	{
		// The setter copies into the static list, so the last table deserialized replaces any
		// earlier one.
		set{ s_datas = new List<ItemSetProperty>(value);}
		get{ return s_datas.ToArray(); }
	}

	static public ItemSetProperty GetProperty(int id)
	{
		return s_datas.Find((rhs) => rhs.id == id);
	}

	/// <summary>
	/// Any actor type other than Character searches the cardmon slots with the same ID.
	/// </summary>
	static public List<ItemSetProperty> GetItemSetProperties(ActorType actorType, int characterID)
	{
		if(ActorType.Character == actorType)
		{
			return s_datas.FindAll((rhs1) => 
			{
				return System.Array.Exists(rhs1.Characters, (rhs2) =>
				{
					return rhs2 == characterID;
				});
			});
		}
		else
		{
			return s_datas.FindAll((rhs1) => 
			{
				return System.Array.Exists(rhs1.Cardmons, (rhs2) =>
				{
					return rhs2 == characterID;
				});
			});
		}
	}

	/// <summary>
	/// Appends matches to the caller's list and skips sets already in it, so repeated calls for
	/// several members add each set once.
	/// </summary>
	static public void GetItemSetProperties(ActorType actorType, int characterID, ref List<ItemSetProperty> itemSetList)
	{
		List<ItemSetProperty> itemSets = GetItemSetProperties(actorType, characterID);

		foreach(ItemSetProperty itemSet in itemSets)
		{
			if(false == itemSetList.Contains(itemSet))
			{
				itemSetList.Add(itemSet);
			}
		}
	}
}
