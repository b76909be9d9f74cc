/*
 * Shows a scrolling list of UI elements cloned from a template. Items come from a bound
 * DataBinder, either as a list of per-item binders or as a bare count of children to show. A list
 * is matched to children by binder so existing children are reused. Surplus children are hidden,
 * not destroyed. After a change, Sort lays the children out in a grid by scroll type, scroll
 * limits are recomputed and a clip is requested. OnLateUpdate runs that clip and then disables the
 * component. Touch messages select items, move one shared overlay image onto the selection, and
 * fire callbacks and state transitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Shared.Data;
using Shared.UnityDebug;
using UnityEngine;


namespace SharedEngine.UI
{
	[RequireComponent(typeof(Scrollable))]
	[AddComponentMenu("")]
	public sealed class ListBox : UIElement
	{
		public UIElement m_componentUI;
		public ImageBox m_overlayImage;
		public float m_interval = 0.0f;
		public InvokeType m_invokeType = InvokeType.Down;
		/// <summary>
		/// Only read for vertical scrolling: true builds rows upward from the bottom through
		/// SortDownUp instead of downward from the top.
		/// </summary>
		public bool m_isDownUp = false;

		private ImageBox m_overlayInstance = null;
		private UIElement m_selectedUI = null;
		private ItemCallback m_changedCallback = null;
		private ItemCallback m_selectedCallback = null;
		private ItemCallback m_doubleTapCallback = null;

		private DataDelegator<List<DataBinder>> m_itemDataList = null;
		private DataDelegator<int> m_itemCount = null;


		internal override void OnNotifyState(SharedEngine.States.ObserveStateInfo observedStateInfo)
		{
		}

		internal override void OnPostAwake()
		{

		}

		internal override void OnPostStart()
		{
		}

		internal override void OnLateUpdate()
		{
			ExecuteClip();
			// Each request is clipped once; disabling stops further LateUpdate calls until the
			// component is enabled again.
			enabled = false;
		}

		internal override void OnEnableUI()
		{
			base.OnEnableUI();
			Sort();
		}

		internal override void OnProcessMessage(Message message)
		{
			switch (message.Type)
			{
				case MessageType.Down:					
					if (InvokeType.Down == m_invokeType)
						SetSelect(message.CausedUI);
					break;
				case MessageType.Tap:
					// Selects only in Tap mode and only if the finger moved at most 10 units from
					// where it began, so a drag that ends over an item does not select it; the tap
					// is consumed either way.
					if ((message.TouchInfo.BeginPos - message.TouchInfo.CurrentPos).magnitude <= 10 && m_invokeType == InvokeType.Tap)
						SetSelect(message.CausedUI);
					message.Consume();
					break;

				case MessageType.DoubleTap:
					DoubleSelectItem(message.CausedUI);
					message.Consume();
					break;

				case MessageType.DragStart:
					break;

				case MessageType.DragEnd:
					break;

				case MessageType.DragIn:
					break;

				case MessageType.Pressed:
					break;

				case MessageType.Up:
					break;
			}

			base.OnProcessMessage(message);
		}

		internal override void ReleaseDataBinder()
		{
			if (null != m_itemDataList)
			{
				m_itemDataList.RemoveObserver(SetItemDataList);
				m_itemDataList = null;
				// Observers are removed before the delegators are dropped, so old data can no
				// longer drive this list, and a zero count hides every child.
				SetItemCount(0);
			}

			if (null != m_itemCount)
			{
				m_itemCount.RemoveObserver(SetItemCount);
				m_itemCount = null;
				SetItemCount(0);
			}

			m_dataBinder = null;
			ChildNode.localPosition = new Vector3(0, 0, -1);
		}

		bool SetItemDataList(List<DataBinder> itemDataList)
		{
			{
				// 더이상 사용될수없는 자식들
				foreach (var child in m_children)
				{
					// Pass one hides any child whose binder, compared by reference, is not in the
					// new list.
					var findIndex = itemDataList.Find(rhs => rhs == child.DataBinder);
					if (null == findIndex)
						child.IsActive = false;
				}

				// 새로 갱신됐거나 활성화된 자식들
				for (int i = 0; i < itemDataList.Count; ++i)
				{
					// Pass two walks the new list and brings the child for item i into slot i.
					// Example: children [A,B] and new list [B,A]: at i=0, B is found at 1 and
					// swapped to 0, giving [B,A]; at i=1, A is found at 1 and stays.
					var findIndex = m_children.FindIndex(rhs => rhs.DataBinder == itemDataList[i]);
					if (-1 == findIndex)
					{
						// For an item with no child, a hidden child or a fresh clone is inserted
						// at i and bound to it.
						var empty = GetEmpty();
						InsertChild(i, empty);
						empty.DataBinder = itemDataList[i];
						empty.IsActive = true;
					}
					else
					{
						var temp = m_children[i];
						m_children[i] = m_children[findIndex];
						m_children[findIndex] = temp;
						m_children[i].IsActive = true;
					}
				}

				// 데이터 수보다 큰 것은 비활성화
				for (int i = itemDataList.Count; i < m_children.Count; ++i)
					m_children[i].IsActive = false;

				Sort();

				if (null != m_scrollable)
					m_scrollable.CalculateLimitRect();

				RequestClip();
				return true;
			}
		}

		UIElement GetEmpty()
		{
			// The first hidden child is reused before a new clone is made; it takes the owner's
			// alpha when alpha is applied recursively.
			var empty = m_children.Find(rhs => !rhs.IsActive);
			if (null == empty)
				empty = CreateComponentUI();

			if (null != m_owner && m_isAlphaRecursive)
				empty.SetAlpha(m_owner.UIRenderer.Color.a);

			return empty;
		}

		bool SetItemCount(int count)
		{
			for (int i = 0; i < count; ++i)
			{
				// Missing children are cloned without sorting, and one Sort follows the loop.
				// Example: count 5 with 3 children shows slots 0 to 2 and adds two clones.
				if (i >= m_children.Count)
					AddCompoentUI(false);
				else
					m_children[i].IsActive = true;
			}

			// 데이터 수보다 큰 것은 비활성화
			for (int i = count; i < m_children.Count; ++i)
				m_children[i].IsActive = false;

			Sort();

			if (!gameObject.activeSelf)
				IsActive = gameObject.activeSelf;

			return true;
		}

		void SetSelect(UIElement element)
		{
			if (element == this)
				return;

			// The selected callback fires on every selection, even a repeat; the changed callback,
			// overlay move and "SelectedChange" transition only run when the selection actually
			// changes.
			if (null != m_selectedCallback)
				m_selectedCallback(element);

			if (m_selectedUI == element)
				return;

			UIElement prevSelect = m_selectedUI;
			m_selectedUI = element;

			if (null != m_changedCallback)
				m_changedCallback(m_selectedUI);

			if (null != m_overlayImage)
			{
				if (null == m_overlayInstance)
				{
					// The overlay is made once, sized to the first selected item, then moved as a
					// child onto each new selection at its origin.
					m_overlayInstance = Instantiate(m_overlayImage) as ImageBox;
					m_overlayInstance.Initialize();
					m_overlayInstance.Generate();
					m_overlayInstance.SetRect(element.UIRenderer.OriginalRect);
				}

				if (null != prevSelect)
					prevSelect.RemoveChild(m_overlayInstance);

				m_selectedUI.AddChild(m_overlayInstance);
				m_overlayInstance.transform.localPosition = Vector3.zero;
				RequestClip();
			}

			StateManager.SetTransition("SelectedChange");
		}

		void DoubleSelectItem(UIElement item)
		{
			if (null == item)
				return;

			if (!m_children.Contains(item))
				return;

			// Acts only on the item that is already selected.
			if (m_selectedUI == item)
			{
				StateManager.SetTransition("DoubleTap");
				m_selectedUI.StateManager.SetTransition("DoubleTap");

				if (null != m_doubleTapCallback)
					m_doubleTapCallback(m_selectedUI);
			}
		}

		void SortLeftRight()
		{
			// Fills columns top to bottom and starts a new column to the right when the next
			// position falls below the client bottom. Example: YMax 100, YMin 0, height 40,
			// interval 10: y is 60, then 10, then -40 falls below 0, so the third item opens a new
			// column at y 60. Sort's empty check covers the read of the first child.
			UIRect clientRect = UIRenderer.ClientRect;
			Vector2 childPos = Vector2.zero;

			childPos.x = clientRect.XMin;
			childPos.y = clientRect.YMax - m_children[0].UIRenderer.OriginalRect.Height;
			foreach (var child in m_children)
			{
				child.transform.localPosition = childPos;

				childPos.y -= (child.UIRenderer.OriginalRect.Height + m_interval);

				if (clientRect.YMin > childPos.y)
				{
					childPos.x += child.UIRenderer.OriginalRect.Width + m_interval;
					childPos.y = clientRect.YMax - child.UIRenderer.OriginalRect.Height;
				}
			}
		}

		void SortUpDown()
		{
			if (m_children.Count == 0)
				return;

			UIRect clientRect = UIRenderer.ClientRect;
			Vector2 childPos = Vector2.zero;

			childPos.x = clientRect.XMin;
			childPos.y = clientRect.YMax - m_children[0].UIRenderer.OriginalRect.Height;
			foreach (var child in m_children)
			{
				if (child == m_overlayInstance)
					continue;

				child.transform.localPosition = childPos;

				// Wraps when an item the width of this one would pass the right edge at the next
				// position. Example: XMin 0, XMax 100, width 30, interval 10: x is 0, then 40,
				// then 80 gives a right edge of 110, so the next row starts.
				childPos.x += child.UIRenderer.OriginalRect.Width + m_interval;
				float childXRight = childPos.x + child.UIRenderer.OriginalRect.Width;

				if (clientRect.XMax < childXRight)
				{
					childPos.x = clientRect.XMin;
					childPos.y -= child.UIRenderer.OriginalRect.Height + m_interval;
				}
			}
		}

		void SortDownUp()
		{
			if (m_children.Count == 0)
				return;

			UIRect clientRect = UIRenderer.ClientRect;
			Vector2 childPos = Vector2.zero;

			childPos.x = clientRect.XMin;
			// The first row is placed so a child's rect bottom sits at y 0, and each wrapped row
			// moves up by height plus interval.
			childPos.y = -m_children[0].UIRenderer.OriginalRect.YMin;
			foreach (var child in m_children)
			{
				if (child == m_overlayInstance)
					continue;

				child.transform.localPosition = childPos;

				childPos.x += (child.UIRenderer.OriginalRect.Width + m_interval);
				float childXRight = childPos.x + child.UIRenderer.OriginalRect.Width;

				if (clientRect.XMax < childXRight)
				{
					childPos.x = clientRect.XMin;
					childPos.y +=child.UIRenderer.OriginalRect.Height + m_interval;
				}
			}
		}

		void Sort()
		{
			if (m_children.Count == 0)
				return;

			// Other scroll types leave positions untouched.
			switch (m_scrollType)
			{
				case ScrollType.Vertical:
					if (m_isDownUp)
						SortDownUp();
					else
						SortUpDown();
					break;

				case ScrollType.Horizontal:
					SortLeftRight();
					break;
			}
		}

		UIElement CreateComponentUI()
		{
			if (null == m_componentUI)
				return null;

			GameObject uiInstance = Instantiate(m_componentUI.gameObject) as GameObject;
			UIElement uiElement = uiInstance.GetComponent<UIElement>();
			uiElement.Initialize();
			uiElement.Generate();
			uiElement.ResetState();
			return uiElement;
		}

		internal UIElement AddCompoentUI(bool isSort = true)
		{
			UIElement uiElement = CreateComponentUI();

			AddChild(uiElement);

			if (isSort)
				Sort();

			if (null != m_scrollable)
				m_scrollable.CalculateLimitRect();

			RequestClip();
			return uiElement;
		}

		internal override void SetRect(UIRect rect)
		{
			UIRenderer.SetRect(rect);
			Sort();
			RequestClip();
		}

		public override DataBinder DataBinder
		{
			set
			{
				// Setting the same binder does nothing; a new binder first releases the old
				// observers, and null leaves the list released and empty.
				if (m_dataBinder == value)
					return;

				ReleaseDataBinder();

				if (null == value)
					return;

				m_dataBinder = value;

				// The item list is looked up under this object's name and the count under that
				// name plus "Count"; a binder may supply either or both.
				m_itemDataList = m_dataBinder.GetDelegator<List<DataBinder>>(name);
				if (null != m_itemDataList)
					m_itemDataList.AddObserver(SetItemDataList, true);

				m_itemCount = m_dataBinder.GetDelegator<int>(name + "Count");
				if (null != m_itemCount)
					m_itemCount.AddObserver(SetItemCount, true);
			} // set
		}

		// Public 함수
		public UIElement SelectedItem { get { return m_selectedUI; } }
		public ItemCallback ChangedCallback { set { m_changedCallback = value; } }
		public ItemCallback SelectedCallback { set { m_selectedCallback = value; } }
		public ItemCallback DoubleTapCallback { set { m_doubleTapCallback = value; } }

		public int GetItemIndex(UIElement uiElement)
		{
			return m_children.FindIndex(rhs => rhs == uiElement);
		}

		public UIElement GetItem(int index)
		{
			// Indexes count hidden children too; past the end gives null.
			if (index >= m_children.Count)
				return null;

			return m_children[index];
		}

		public int SelectedIndex
		{
			get
			{
				if (null == m_selectedUI)
					return -1;

				return m_children.IndexOf(m_selectedUI);
			}
		}

		public void ResetSelectItem()
		{
			UIElement element = m_selectedUI;
			m_selectedUI = null;

			if (null != m_overlayImage && null != m_overlayInstance)
			{
				if (null != element)				
					element.RemoveChild(m_overlayInstance);

				// The overlay is parked far to the left, not destroyed, so the next selection
				// reuses it.
				Vector3 pos = new Vector3(-1000, 0, 0);
				m_overlayInstance.transform.localPosition = pos;
			}
		}

		public void SelectItem(int index)
		{
			if (index >= m_children.Count)
				return;

			UIElement item = m_children[index];
			SetSelect(item);
		}

		public void SelectItem(string name)
		{
			// Matches by object name and takes the first match.
			UIElement item = m_children.Find(rhs => rhs.name == name);
			if (null == item)
				return;

			SetSelect(item);
		}

		public void SelectItem(UIElement uiElement)
		{
			UIElement item = m_children.Find(rhs => rhs == uiElement);
			if (null == item)
				return;

			SetSelect(item);
		}

		public int GetFirstVisibleIdx()
		{
			// Visible means active with a clipped rect of nonzero width as of the last clip; -1
			// when none.
			UIElement item = m_children.Find(rhs => rhs.IsActive && rhs.UIRenderer.ClippedRect.width != 0);
			if (null == item)
				return -1;

			return m_children.IndexOf(item);
		}

		public int GetLastVisibleIdx()
		{
			UIElement item = m_children.FindLast(rhs => rhs.IsActive && rhs.UIRenderer.ClippedRect.width != 0);
			if (null == item)
				return -1;

			return m_children.IndexOf(item);
		}

		public void CalculateLimitRect()
		{
			// Does nothing without a Scrollable.
			if (null != m_scrollable)
			{
				Sort();
				m_scrollable.CalculateLimitRect();
				RequestClip();
			}
		}
	}
}
