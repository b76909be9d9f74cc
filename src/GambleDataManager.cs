/*
 * Sorts gamble entries into per-item-type lists and exposes each list through a named
 * DataBinderList so views can bind to character, cardmon and gem offers. AddData routes each
 * incoming Gamble first by buy type, then by item type. Each entry goes into both a plain
 * GambleData list, used for ID lookups, and the matching binder list, used for display, and the
 * two must stay in step. Not-for-sale entries go only into their own plain list. FindData searches
 * all four lists, and Notify pushes binder changes out after adds made with isNotify false.
 */
using System;
using System.Collections.Generic;

using Shared;
using Shared.Helper;
using Shared.UnityDebug;
using Shared.Data;



using MR;

internal class GambleDataManager : SingleTon<GambleDataManager>
{	
	/// <summary>
	/// Each DataBinderList has a twin GambleData list; AddData and ClearDatas update both, so their
	/// counts and contents match.
	/// </summary>
	private DataBinderList	m_characterList							= new DataBinderList("CharacterGambleView");
	private List<GambleData> m_characterDatas = new List<GambleData>();
	
	private DataBinderList	m_cardmonList							= new DataBinderList("CardmonGambleView");
	private List<GambleData> m_cardmonDatas = new List<GambleData>();
	
	private DataBinderList	m_gemList								= new DataBinderList("GemGambleView");
	private List<GambleData> m_gemDatas = new List<GambleData>();
	
	/// <summary>
	/// Entries with BuyType.NotForSale have no binder list, so FindData can return them by ID but
	/// they never appear in the three views.
	/// </summary>
	private List<GambleData> m_notForSaleList = new List<GambleData>();
	
	private GambleDataManager()
	{
	}
	
	public DataBinder	CharacterDataBinder					{	get 	{	return m_characterList.SelfDataBinder;	}	}
	public DataBinder	CardmonDataBinder					{	get 	{	return m_cardmonList.SelfDataBinder;	}	}
	public DataBinder	GemDataBinder						{	get 	{	return m_gemList.SelfDataBinder;		}	}
	
	public List<GambleData> CharacterDatas
	{
		get { return m_characterDatas; }
	}
	
	public List<GambleData> CardmonDatas
	{
		get { return m_cardmonDatas; }
	}
	
	/// <summary>
	/// Pass isNotify false when adding many entries and call Notify once afterwards. A for-sale
	/// entry whose item type is not one of the three auto-battle types is logged and dropped, so
	/// FindData will not find it.
	/// </summary>
	public void AddData(Gamble gamble, bool isNotify = false)
	{
		GambleData gambleData					= new GambleData (gamble);
		
		if(BuyType.NotForSale == gamble.buyType)
		{
			m_notForSaleList.Add(gambleData);
			return;
		}
		
		switch(gamble.itemType)
		{
			case ItemType.AutoBattleCharacter	:
			{
				m_characterDatas.Add(gambleData);
				m_characterList.AddData(gambleData.DataBinder, isNotify); 
				break;
			}
			case ItemType.AutoBattleCardmon	:
			{
				m_cardmonDatas.Add(gambleData);
				m_cardmonList.AddData(gambleData.DataBinder, isNotify); 
				break;
			}
			case ItemType.AutoBattleGem		:
			{
				m_gemDatas.Add(gambleData);
				m_gemList.AddData(gambleData.DataBinder, isNotify); 
				break;
			}
			
			default							:
			{
				Log.Error("GambleManager AddData Error !!!  ItemType : " + gamble.itemType);
				break;
			}
		}
	}
	
	/// <summary>
	/// Checks the character, cardmon, gem and not-for-sale lists in that order and returns the
	/// first ID match. Returns null when no list holds the ID.
	/// </summary>
	public GambleData FindData(int id)
	{
		GambleData gambleData	= m_characterDatas.Find(delegate(GambleData rhs) {
			return rhs.ID == id;
		});
		
		if(null != gambleData)
		{
			return gambleData;
		}
		
		gambleData	= m_cardmonDatas.Find(delegate(GambleData rhs) {
			return rhs.ID == id;
		});
		
		if(null != gambleData)
		{
			return gambleData;
		}
		
		gambleData	= m_gemDatas.Find(delegate(GambleData rhs) {
			return rhs.ID == id;
		});
		
		if(null != gambleData)
		{
			return gambleData;
		}
		
		gambleData	= m_notForSaleList.Find(delegate(GambleData rhs) {
			return rhs.ID == id;
		});
				
		return gambleData;
	}
	
	/// <summary>
	/// The not-for-sale list is not cleared here, so IsExistGambleData can still return true after
	/// this call.
	/// </summary>
	public void ClearDatas(bool isNotify = false)
	{		
		m_characterList.Clear(isNotify);
		m_characterDatas.Clear();
		
		m_cardmonList.Clear(isNotify);
		m_cardmonDatas.Clear();
		
		m_gemList.Clear(isNotify);	
		m_gemDatas.Clear();
	}
	
	/// <summary>
	/// Any item type other than the three handled ones refreshes all three lists. Calling with no
	/// argument therefore refreshes everything, unless default(ItemType) equals one of the three.
	/// </summary>
	public void Notify(ItemType itemType = default(ItemType))
	{
		switch(itemType)
		{
			case ItemType.AutoBattleCharacter	:
			{
				m_characterList.Notify();
				break;
			}
			case ItemType.AutoBattleCardmon	:
			{
				m_cardmonList.Notify();
				break;	
			}
			case ItemType.AutoBattleGem		:
			{
				m_gemList.Notify();
				break;	
			}	
			
			default							:
			{
				m_characterList.Notify();
				m_cardmonList.Notify();
				m_gemList.Notify();
				break;
			}
		}
	}

	public bool IsExistGambleData()
	{		
		if(0 != m_characterList.Count || 0 != m_cardmonList.Count || 0 != m_gemList.Count || 0 != m_notForSaleList.Count)
		{
			return true;
		}
		
		return false;
	}
}
