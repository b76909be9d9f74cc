/*
 * Keeps the shop's entries as two bindable lists, one for gold items and one for all other items,
 * plus a plain list of the non-gold items. SetItemDatas rebuilds all three from server data and
 * sorts both bindable lists. GetDataBinder and Notify select a list by shop type; for any other
 * type they return null or do nothing.
 */
using System;
using System.Collections.Generic;

using Shared;
using Shared.Data;
using Shared.Helper;


public class ShopItems : SingleTon<ShopItems>
{
	private DataBinderList		m_goldDatas	= new DataBinderList( "Items" );
	private DataBinderList		m_itemDatas	= new DataBinderList( "Items" );
	private List<ShopItem>		m_items = new List<ShopItem>();

	private ShopItems()	{}

	public DataBinder GetDataBinder( MR.ShopType shopType )
	{
		switch( shopType )
		{
		case MR.ShopType.Gold:			return m_goldDatas.SelfDataBinder;
		case MR.ShopType.Item:			return m_itemDatas.SelfDataBinder;
		
		default:							break;
		};

		return null;
	}

	public void	SetItemDatas( MR.Shop[ ] datas, bool isNotify = false )
	{
		m_goldDatas.Clear( false );
		m_itemDatas.Clear( false );
		m_items.Clear();

		foreach( var data in datas )
		{
			var shopItem = new ShopItem( data );
			switch( data.itemType )
			{
			case MR.ItemType.Gold:		m_goldDatas.AddData( shopItem.DataBinder, isNotify );									break;
			default:						m_itemDatas.AddData( shopItem.DataBinder, isNotify );   m_items.Add( shopItem );		break;
			}
		}
	
		m_itemDatas.Sort( MRSort.ShopItem, true );
		m_goldDatas.Sort( MRSort.ShopItem, true );
	}

	public void Notify( MR.ShopType shopType )
	{
		switch( shopType )
		{
		case MR.ShopType.Gold:			m_goldDatas.Notify();			break;
		case MR.ShopType.Item:			m_itemDatas.Notify();			break;
		
		default:															break;
		};
	}

	public void NotifyAll()
	{
		m_goldDatas.Notify();
		m_itemDatas.Notify();
	}

	/// <summary>
	/// Applies addCount only to EP and BP items whose count is at least overCount. For example,
	/// with overCount 100, an EP item of 100 gets the bonus and one of 99 does not.
	/// </summary>
	public void UpdateVIPItemAddCount( int overCount, int addCount )
	{
		foreach( var item in m_items )
		{
			if( MR.ItemType.EP != item.ItemType && MR.ItemType.BP != item.ItemType )
				continue;
					
			if( overCount <= item.ItemCount )
				item.SetVIPItemAddCount( addCount, true );
		}
	}
}
