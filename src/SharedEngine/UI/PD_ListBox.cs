/*
 * A scrollable list that keeps one child element per item, takes its items from the bound
 * DataBinder, lays the children out in rows or columns and tracks a single selected child with an
 * optional overlay image. Binding looks up two delegators named after the element. The first is a
 * list of DataBinders, which makes the list reuse, reorder and activate children to match it. The
 * second is an item count, which activates or creates that many children; each change re-sorts the
 * layout. Touch messages select a child on Down or Tap according to m_invokeType. A double tap on
 * the already selected child fires the double-tap transitions and callback.
 * PD_ListBoxChildrenSorter orders elements by where their binder sits in a data list.
 */
using System.Collections.Generic;
using UnityEngine;
using Shared;
using Shared.Data;
using SharedEngine.UI;
using System;

namespace SharedEngine.UI
{
    /// <summary>
    /// Compares two elements by the index of their DataBinder in the given list; an element whose
    /// binder is absent gets -1, so it sorts before every listed one.
    /// </summary>
    public sealed class PD_ListBoxChildrenSorter : IComparer<PD_UIElement>
    {
        List<DataBinder>        m_datas;
        
        public PD_ListBoxChildrenSorter( List<DataBinder> datas )
        {
            m_datas = datas;
        }
        
        public int Compare(PD_UIElement rhs, PD_UIElement lhs)
        {
            int rhsIdx = m_datas.IndexOf(rhs.DataBinder);
            int lhsIdx = m_datas.IndexOf(lhs.DataBinder);
            
            // Example: indices 2 and 5 give -1, indices 5 and 2 give 1, and two absent binders (-1
            // and -1) compare equal.
            if(rhsIdx == lhsIdx)
            {
                return 0;
            }
            
            if(rhsIdx >= lhsIdx)
            {
                return 1;
            }
            
            return -1;
        }
    }
    
    [RequireComponent(typeof(PD_Scrollable))]
    [AddComponentMenu("")] public sealed class PD_ListBox : PD_UIElement 
    {
        /// <summary>
        /// Template cloned for every new child; when it is null, CreateComponentUI returns null.
        /// </summary>
        public PD_UIElement                     m_componentUI;
        /// <summary>
        /// Overlay prefab; when it is null, selection changes skip all overlay handling.
        /// </summary>
        public PD_ImageBox                      m_overlayImage;
        /// <summary>
        /// Gap between neighbouring children, applied both along a row or column and between rows
        /// or columns.
        /// </summary>
        public float                            m_interval;
		/// <summary>
		/// When set, a vertical list stacks rows upward from the bottom instead of downward from
		/// the top.
		/// </summary>
		public bool 							m_isDownUp = false;
		
        public PD_UIElement                     SelectedItem 
        {
            get { return m_selectedUI; }
        }
        
        public PD_ItemCallback                  ChangedCallback
        {
            set { m_changedCallback = value; }
        }
        
        public PD_ItemCallback                  SelectedCallback
        {
            set { m_selectedCallback = value; }
        }
        
        public PD_ItemCallback                  DoubleTapCallback
        {
            set { m_doubleTapCallback = value; }
        }
        
        /// <summary>
        /// The single overlay cloned from m_overlayImage on the first selection and then moved from
        /// one selected child to the next.
        /// </summary>
        PD_ImageBox                             m_overlayInstance; // Overlay

        PD_UIElement                            m_selectedUI;
        PD_ItemCallback                         m_changedCallback;
        PD_ItemCallback                         m_selectedCallback;
        PD_ItemCallback                         m_doubleTapCallback;

        DataDelegator<List<DataBinder>>         m_itemDataList = null;
        DataDelegator<int>                      m_itemCount = null;
        /// <summary>
        /// Chooses whether Down or Tap selects a child; the double-tap handling does not depend on
        /// it.
        /// </summary>
        public PD_InvokeType					m_invokeType = PD_InvokeType.Down;

        internal override void OnPostAwake()
        {
            
        }
        
        internal override void OnPostStart()
        {            
        }
        
        internal override void OnEnableUI()
        {
            base.OnEnableUI();
            
            // Children are laid out again each time the list is enabled.
            Sort();            
        }
        
        internal override void OnProcessMessage(PD_UIMessage message)
        {            
    		switch(message.Type)
    		{
    		case PD_UIMessageType.Down:
    			{
    				if(PD_InvokeType.Down==m_invokeType) SetSelect(message.CausedUI);
    			}
    			break;
    			
    		case PD_UIMessageType.Tap:
    		{
				// A tap selects only if the touch moved at most 10 units from its begin position,
				// so a drag that ends on an item does not select it; the tap is consumed either
				// way.
				float dist = ( message.TouchInfo.BeginPos - message.TouchInfo.CurrentPos ).magnitude;
				
				if( 10f >= dist && m_invokeType==PD_InvokeType.Tap)
				{
					SetSelect(message.CausedUI);
				}
				message.Consume();
    		}
    			break;
    			
    		case PD_UIMessageType.DoubleTap:
    			DoubleSelectItem(message.CausedUI);
				message.Consume();
    		    break;
    		
    		case PD_UIMessageType.DragStart:
    		    break;
    		    
    		case PD_UIMessageType.DragEnd:
    		    break;
    		    
    		case PD_UIMessageType.DragIn:
    		    break;
    		    
    		case PD_UIMessageType.Pressed:
    		    break;
    		    
    		case PD_UIMessageType.Up:
    		    break;
    		}
    		
			// Every message reaches the base handler after the switch, including the consumed
			// ones.
			base.OnProcessMessage(message);
        }

        internal override void ReleaseDataBinder()
        {
            // Unbinding sets the count to zero, which deactivates every child but keeps it for
            // reuse; when both delegators were bound, this runs twice.
            if(null != m_itemDataList)
            {
                m_itemDataList.RemoveObserver( SetItemDataList );
                m_itemDataList = null;
                SetItemCount(0);
            }        
            
            if(null != m_itemCount)
            {
                m_itemCount.RemoveObserver( SetItemCount );
                m_itemCount = null;            
                SetItemCount(0);
            }
            m_dataBinder = null;
        }
        
        internal override void Sort()
        {
            // With no children there is nothing to place, and the limit rect is not recalculated.
            if(0 == m_children.Count) return;
            
            ResetChildPos();
            
            switch(m_scrollType)
            {
            case PD_ScrollType.Vertical:
				if( m_isDownUp )
				{
	                SortDownUp();
				}
				else
				{
					SortUpDown();
				}
                break;
            
            case PD_ScrollType.Horizontal:                    
                
                SortLeftRight();
                break;
            }
            
            // Limits are recalculated only after every child has its new position.
            CalcLimitRect();
        }

        public override DataBinder DataBinder 
        {
            set
            {
                if(m_dataBinder == value) return;            
                ReleaseDataBinder();
                
                if(null == value) return;
                
                m_dataBinder = value;
                
                // The item list is keyed by the element name and the count by that name plus
                // "Count"; either can be missing, and only the ones found are observed.
                m_itemDataList = m_dataBinder.GetDelegator<List<DataBinder>>(this.name);
                if(null != m_itemDataList)
                {
                    m_itemDataList.AddObserver( SetItemDataList, true );
                }         
                
                m_itemCount = m_dataBinder.GetDelegator<int>(this.name + "Count");
                if(null != m_itemCount)
                {
                    m_itemCount.AddObserver( SetItemCount, true );
                }
            }
        }
        
        //-------------------------------------------------------
        // Public functions
        //-------------------------------------------------------
        public int GetItemIndex( PD_UIElement uiElement )
        {
            // Returns -1 when the element is not a child of this list.
            return m_children.FindIndex(rhs => rhs == uiElement);
        }
        
        public PD_UIElement GetItem( int index )
        {
            // Any index at or past the child count gives null.
            if( index >= m_children.Count) return null;
            
            return m_children[index];
        }
        
        public int SelectedIndex
        {
            get
            {
                if(null == m_selectedUI)
                {
                    return -1;                
                }
                
                // Also -1 when the selected element is no longer among the children.
                return m_children.IndexOf(m_selectedUI);
            }
        }
        
        /// <summary>
        /// Clears the selection without firing any callback or transition, and parks the overlay at
        /// x = -1000 instead of destroying it.
        /// </summary>
        public void ResetSelectItem()
        {
            PD_UIElement prevSelectedUI = m_selectedUI;
            m_selectedUI = null;
            
            if(null != m_overlayImage)
            {
                if(null != prevSelectedUI)
                {
                    prevSelectedUI.RemoveChild(m_overlayInstance);
                }
                
                Vector3 pos = new Vector3(-1000f, 0f, 0f );
                
                if(null != m_overlayInstance)
                {
                    m_overlayInstance.transform.localPosition = pos;
                }
            }
        }
        
        public void SelectItem( int index )
        {
            if(index >= m_children.Count)
            {
                return;
            }
            
            PD_UIElement child = m_children[index];            
            SetSelect(child);
        }
        
        public void SelectItem( string name )
        {
            PD_UIElement child = m_children.Find(rhs => rhs.name == name);
            
            if(null == child) return;
            
            SetSelect(child);      
        }
        
        public void SelectItem( PD_UIElement uiElement )
        {
            // NOTE: prevents crash
            PD_UIElement child = m_children.Find(rhs => rhs == uiElement);
            
            // Only elements that are children of this list are selected.
            if(null == child) return;
            
            SetSelect(child);                  
        }
        
        public int GetFirstVisibleIdx()
        {
            // The first child that is active and has a non-zero clipped width; -1 when there is
            // none.
            PD_UIElement child = m_children.Find(rhs => rhs.IsActive && 0!=rhs.ClippedRect.width);
            
            if( null == child )
            {
                // NOTE: error
                return -1;
            }
            
            return m_children.IndexOf(child);
        }
        
        public int GetLastVisibleIdx()
        {
            // Same test as GetFirstVisibleIdx, searched from the end.
            PD_UIElement child = m_children.FindLast(rhs => rhs.IsActive && 0!=rhs.ClippedRect.width);
            
            if( null == child )
            {
                // NOTE: error
                return -1;
            }
            
            return m_children.IndexOf(child);        
        }
        
        internal PD_UIElement AddCompoentUI(bool isSort = true)
        {
            PD_UIElement child = CreateComponentUI();
            AddChild(child);
            
            // Passing false lets a caller add several children and sort only once; SetItemCount
            // does this.
            if(true == isSort)
            {
                Sort();           
            }
            child.RequestClip();
            
            return child;
        }
        
        //-------------------------------------------------------
        // Private functions
        //-------------------------------------------------------
        bool SetItemDataList(List<DataBinder> itemDataList)
        {
            //1.deactivate all uncorresponding children
			foreach(PD_UIElement child in m_children)
			{
			    // Step one deactivates each child whose binder is missing from the new list and
			    // keeps it for reuse.
			    DataBinder i = itemDataList.Find( rhs => rhs == child.DataBinder );

                if(null == i)
                {
				    child.IsActive = false;
                }
			}
			
            //2.assign data
			for(int i =0; i < itemDataList.Count; ++i)
			{
			    // An item with no child of its own takes the first inactive child, or a new clone,
			    // which is inserted at position i and bound to the item.
			    if(-1 == m_children.FindIndex(rhs => rhs.DataBinder == itemDataList[i] ))
			    {                    
                    PD_UIElement child = m_children.Find(rhs => false == rhs.IsActive);
                    
				    if(null == child)
					{
					    child = CreateComponentUI();
					}
					InsertChild(i, child);
					
					child.DataBinder = itemDataList[i];
					child.IsActive = true;
				}
			    else
			    {
				    // An item that already has a child swaps it into slot i, so the children
				    // follow the list order. Example: list [B, A] with children [A, B] swaps slots
				    // 0 and 1 to give [B, A].
				    PD_UIElement element = m_children[i];
				    int idx = m_children.FindIndex(rhs => rhs.DataBinder == itemDataList[i]);
				    m_children[i] = m_children[idx];
				    m_children[idx] = element;
				    
				    m_children[i].IsActive = true;
				}
			}
			
			// Children past the end of the list are deactivated.
			for(int i = itemDataList.Count; i < m_children.Count; ++i)
			{
				m_children[i].IsActive = false;
			}

                        
            Sort();
            RequestClip();
            
            // Always returns true, the value handed back to the observer mechanism.
            return true;
        }
        
        bool SetItemCount( int count )
        {
            // Activates the first count children, adding missing ones without sorting, then
            // deactivates the rest and sorts once. Example: count 5 with 3 children activates
            // those 3 and adds 2.
            for(int i = 0; i < count; ++i)
            {
                if(i >= m_children.Count)
                {
                    AddCompoentUI(false);
                }
                else
                {
                    m_children[i].IsActive = true;
                }
            }
            
            for(int i = count; i < m_children.Count; ++i)
            {
                m_children[i].IsActive = false;
            }
            
            Sort();
            
            // If the GameObject itself is inactive, IsActive is set to false to match it.
            if(false == base.gameObject.activeSelf)
            {
                IsActive = base.gameObject.activeSelf;
            }
             
            
            return true;
        }
        
        private void SetSelect(PD_UIElement selected)
        {            
            // The list itself is never selected. The selected callback fires on every call, even
            // for a child that is already selected.
            if(selected == this) return;

            if(null != m_selectedCallback)
            {
                m_selectedCallback( selected );
            }
            
            // Everything past this point, including the changed callback, the overlay move and the
            // transition, happens only when the selection really changes.
            if(m_selectedUI == selected) return;
            
            PD_UIElement prevSeletedUI = m_selectedUI;            
            m_selectedUI = selected;

            if(null != m_changedCallback)
            {
                m_changedCallback( m_selectedUI );
            }
            
            if(null != m_overlayImage)
            {
                if(null == m_overlayInstance)
                {
                    // The overlay is cloned once and sized to the rect of the first child
                    // selected; later selections only reparent it.
                    m_overlayInstance = GameObject.Instantiate( m_overlayImage ) as PD_ImageBox;
                    m_overlayInstance.Generate(true);
                    m_overlayInstance.SetRect( selected.Rect );
                }
                
                if(null != prevSeletedUI)
                {
                    prevSeletedUI.RemoveChild(m_overlayInstance);
                }
    			m_selectedUI.AddChild(m_overlayInstance);
    			// The overlay is placed at its new parent's origin.
    			m_overlayInstance.transform.localPosition = Vector3.zero;
                
			    RequestClip();
            }
            
			StateManager.SetTransition( "SelectedChange" );
        }

        private void DoubleSelectItem(PD_UIElement item)
        {
            // Acts only on a child that is already selected; a double tap on an unselected child
            // does nothing unless the preceding Down or Tap selected it.
            if(null == item)
            {
                return;
            }

            if(false == m_children.Contains(item))
            {
                return;
            }

            if(m_selectedUI == item)
            {
            	StateManager.SetTransition( "DoubleTap" );
            	m_selectedUI.StateManager.SetTransition( "DoubleTap" );

                if(null != m_doubleTapCallback)
                {
                    m_doubleTapCallback( m_selectedUI );
                }
            }
        }

        /// <summary>
        /// Fills columns from the top-left downward and starts a new column when the next y falls
        /// below YMin. Example: YMax 100, YMin 0, height 30, gap 5 place children at y 70, 35 and
        /// 0; the next y, -35, starts column two at 70.
        /// </summary>
        private void SortLeftRight()
        {
            Vector3 pos = Vector3.zero;
            pos.x = m_rect.XMin ;
            pos.y = m_rect.YMax - m_children[0].Rect.Height ;
            pos.z = LayerUnit;
            
            foreach(PD_UIElement child in m_children)
            {
                child.ResetOffset();
                child.SetPos(pos);
                
            	pos.y -= child.Rect.Height + m_interval;
            	if(m_rect.YMin > pos.y )
            	{
					pos.x += child.Rect.Width + m_interval;
					pos.y = m_rect.YMax - child.Rect.Height ;
            	}
            }        
        }

        /// <summary>
        /// Fills rows from the top-left rightward and skips the overlay. The wrap test adds one
        /// more width to the already advanced x, so the row breaks when the following child would
        /// pass XMax. Example: XMin 0, XMax 100, width 30, gap 5 place children at x 0, 35 and 70;
        /// then 105 + 30 &gt; 100 wraps to a new row 35 lower.
        /// </summary>
        private void SortUpDown()
        {
            Vector3 pos = Vector3.zero;
            pos.x = m_rect.XMin ;
            pos.y = m_rect.YMax - m_children[0].Rect.Height  ;
            pos.z = LayerUnit;
            
            foreach(PD_UIElement child in m_children)
            {  
            	if(child != m_overlayInstance)
            	{
	                child.ResetOffset();
	                child.SetPos( pos );  
                
	            	pos.x += child.Rect.Width + m_interval;
	            
		            float boundRight = pos.x + child.Rect.Width;
	            	if(m_rect.XMax < boundRight)
	            	{
	            		pos.x = m_rect.XMin ;
	            		pos.y -= child.Rect.Height + m_interval;
	            	}
				}
            }            
        }

        /// <summary>
        /// Uses the same row filling, but starts at y = -YMin of the first child and moves each new
        /// row up by its height minus the gap.
        /// </summary>
        private void SortDownUp()
        {        
			if(0 == m_children.Count) return;
			
            Vector3 pos = Vector3.zero;
            pos.x = m_rect.XMin ;
            pos.y = -m_children[0].Rect.YMin;
            pos.z = LayerUnit;
            
            foreach(PD_UIElement child in m_children)
            {  
            	if(child != m_overlayInstance)
            	{
	                child.ResetOffset();
	                child.SetPos( pos );  
                
	            	pos.x += child.Rect.Width + m_interval;
	            
		            float boundRight = pos.x + child.Rect.Width;
	            	if(m_rect.XMax < boundRight)
	            	{
	            		pos.x = m_rect.XMin ;
	            		pos.y +=( child.Rect.Height - m_interval);

	            	}
				}
            }    
        }
        
        /// <summary>
        /// Clones the template GameObject, takes its PD_UIElement and resets that element's state
        /// before returning it.
        /// </summary>
        private PD_UIElement CreateComponentUI()
        {
            if(null==m_componentUI)
            {
               return null;
            }
                
            GameObject gameObject = GameObject.Instantiate( m_componentUI.gameObject ) as GameObject;
            PD_UIElement uiElement = gameObject.GetComponent<PD_UIElement>();
            uiElement.ResetState();
            
            return uiElement;
        }
    }
}
