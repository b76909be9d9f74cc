/*
 * Keeps the items of one inventory type and mirrors each one's DataBinder in a DataBinderList, so
 * the UI sees the same set. Adding and removing update the item list and the binder list together,
 * and callers choose whether to notify. Lookups by UID or item ID scan the list in order. Sorting
 * reorders only the binder list, so ItemDatas keeps its insertion order.
 */
using System.Collections.Generic;

using Shared;
using Shared.Helper;
using Shared.Data;
using UnityDebug = Shared.UnityDebug;

internal class Inventory<T> where T : ItemData 
{
    const string Items = "Items";

    InventoryType m_invenType = InventoryType.Invalid;
    List<T> m_items = new List<T>( );
    DataBinderList m_dataBinderList = new DataBinderList(Items);

    public Inventory(InventoryType invenType)
    {
        m_invenType = invenType;        
    }
    
    public DataBinder DataBinder 
    { 
        get
        {
            return m_dataBinderList.SelfDataBinder;
        }
    }

    public int ItemCount { get { return m_items.Count; } }
    public List<T> ItemDatas { get { return m_items; } }
    
    public void AddItem( T item, bool isNotify = false )
    {
        // A duplicate is logged, but it is still added to both lists.
        UnityDebug.Log.Error( false == m_items.Contains(item), "Inv : {0} UID : {1}은 이미 있는 아이템이라구..", m_invenType, item.UID );
        m_items.Add( item );
        
        m_dataBinderList.AddData( item.DataBinder, isNotify );
    }

    public void RemoveItem( long uid, bool isNotify = false )
    {   
        T item = m_items.Find
        (
            ( rhs ) => 
            {
                return rhs.UID == uid;
            }
        ); 

        UnityDebug.Log.Error( null != item, "Inv : {0} UID {1} : 없는 아이템을 지우려고 했어요..", m_invenType, uid );
        
        m_items.Remove(item);
        m_dataBinderList.RemoveData(item.DataBinder, isNotify);
    }

    /// <summary>
    /// Each UID is removed without notifying, and a single notification is sent at the end if
    /// isNotify is set.
    /// </summary>
    public void RemoveItem(long[] uids, bool isNotify = false)
    {
        foreach (var uid in uids)
        {
            RemoveItem(uid);
        }

        if (isNotify)
        {
            m_dataBinderList.Notify();
        }
    }
    
    public T GetItem( long uid )
    {
        T item = m_items.Find
        (
            ( rhs ) => 
            {
                return rhs.UID == uid;
            }
        ); 
        // A missing UID is logged and null is returned, so HasItem(long) also logs whenever the
        // item is absent.
        UnityDebug.Log.Error( null != item, string.Format("Inv : {0} 없는 아이템을 Get하려고 함. ID : {1}", m_invenType, uid));

        return item;
    }

    /// <summary>
    /// The caller's list is cleared and refilled with the same item references; it must not be
    /// null.
    /// </summary>
    public void GetItems( ref List<T> gemList )
    {
        gemList.Clear();
        foreach (T item in m_items)
        {
            gemList.Add(item);
        }
    }
    
    public bool HasItem( long uid )
    {
        return null != GetItem( uid );
    }

    /// <summary>
    /// Matches on the table item ID rather than the UID, so it is true if any copy of that item is
    /// held.
    /// </summary>
    public bool HasItem(int itemID)
    {
        T item = m_items.Find
        (
            (rhs) =>
            {
                return rhs.ItemID == itemID;
            }
        );
        return null != item;
    }

    public void ClearItem()
    {
        m_items.Clear();
        // Both lists are emptied without sending a notification.
        m_dataBinderList.Clear( false );       
    }

    public void Notify()
    {
        m_dataBinderList.Notify();
    }

    /// <summary>
    /// Returns a new binder list with all items except the given exceptions; null entries among the
    /// exceptions are skipped.
    /// </summary>
    public DataBinderList CopyItemDataBinder( params ItemData[] exceptions )
    {
        DataBinderList dataBinderList = new DataBinderList( Items );
        m_dataBinderList.CopyDataBinder( dataBinderList, true );

        foreach( ItemData item in exceptions )
        {
            if( null != item )
            {
               dataBinderList.RemoveData( item.DataBinder, false ); 
            }
        }

        return dataBinderList;
    }

    public void Sort( MRSort.SortType actorSortType )
    {
        // Sort types that have no case here leave the order unchanged.
        switch (actorSortType)
        {
            case MRSort.SortType.Grade:
                m_dataBinderList.Sort(MRSort.Grade, true);
                break;

            case MRSort.SortType.Element:
                m_dataBinderList.Sort(MRSort.Element, true);
                break;

            case MRSort.SortType.UID:
                m_dataBinderList.Sort(MRSort.UID, true);
                break;

            case MRSort.SortType.Level:
                m_dataBinderList.Sort(MRSort.Level, true);
                break;
        }
    }

    public void Sort(MRSort.GemSortType gemSortType)
    {
        switch (gemSortType)
        {
            case MRSort.GemSortType.Grade:
                m_dataBinderList.Sort(MRSort.GemGrade, true);
                break;

            case MRSort.GemSortType.UID:
                m_dataBinderList.Sort(MRSort.GemUID, true);
                break;

            case MRSort.GemSortType.GemType:
                m_dataBinderList.Sort(MRSort.GemType, true);
                break;
        }
    }
}
