/*
 * Lists the user's characters and cardmons that are not registered to a part-time slot, and lets
 * the player pick one for the selected part-time deck slot. On enable it rebuilds the list,
 * applies the last sort type from GlobalData, and binds the sort label and the list. After that it
 * creates a RenderActorUpdater that Update ticks until the frame closes. Sorting goes through a
 * popup whose four buttons share one Sort callback, which picks the sort by button name.
 */
using System;
using System.Collections.Generic;

using Shared.Data;
using SharedEngine.States;
using SharedEngine.UI;

public class UIPartTimeDeckInven : StateEventScript
{
	// Inventory 전체의 UIRoot
	private UIRoot m_uiRoot;
	// 아이템 List
	private ListBox m_itemListBox;
	/// <summary>
	/// Created at the end of OnEnableUI and dropped on close or disable. Update does nothing while
	/// it is null.
	/// </summary>
	private RenderActorUpdater m_renderActorUpdater;

	// Item의 목록
	private DataBinderList m_itemDatas = new DataBinderList("Items");
	// 현재 정렬의 종류
	private DataSource<int> m_sortText = new DataSource<int>(0, "SortText");

	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot>();

		m_itemListBox = m_uiRoot.FindChild<ListBox>("Items");

		SharedEngine.UI.Button sortButton = m_uiRoot.FindChild<SharedEngine.UI.Button>("SortButton");
		sortButton.ButtonCallback = OpenSortPopUp;
	}

	public override void OnEnableUI()
	{
		m_itemListBox.SelectedCallback = SelectItem;

		enabled = true;

		// The list is cleared and filled without notifying, so a single Notify at the end updates
		// the list once.
		m_itemDatas.Clear(false);
		foreach (CharacterData character in Shared.Helper.SingleTon<UserData>.Instance.CharacterInven.ItemDatas)
		{
			// -1 marks an actor that is not registered to any part-time slot. Only those actors
			// are listed.
			if (-1 == character.RegisteredPartTimeIndex)
				m_itemDatas.AddData(character.DataBinder, false);
		}

		foreach (CardmonData cardmon in Shared.Helper.SingleTon<UserData>.Instance.CardmonInven.ItemDatas)
		{
			if (-1 == cardmon.RegisteredPartTimeIndex)
				m_itemDatas.AddData(cardmon.DataBinder, false);
		}

		m_itemDatas.Notify();
		// SetSort runs before the updater exists, so its Reset is skipped on this call.
		SetSort(GlobalData.InvenSortType);

		m_uiRoot.DataBinder = m_sortText.SelfDataBinder;
		m_itemListBox.DataBinder = m_itemDatas.SelfDataBinder;

		m_renderActorUpdater = new RenderActorUpdater(m_itemListBox);
	}

	public override void OnDisableUI()
	{
		if (null != m_renderActorUpdater)
		{
			m_renderActorUpdater = null;
		}
	}

	public override void OnFocus()
	{

	}

	public override void OnLostFocus()
	{

	}

	public void Update()
	{
		if (null == m_renderActorUpdater)
			return;

		m_renderActorUpdater.Update();
	}

	/// <summary>
	/// 간트나 카드몬 선택
	/// </summary>
	private void SelectItem(UIElement uiElement)
	{
		// If the slot is occupied, the choice is stored and the compare frame decides. If the slot
		// is empty, it takes the item's binder at once.
		if (false == GlobalData.SelectedPartTimeDeckSlot.IsEmpty)
		{
			GlobalData.SelectedActorData = uiElement.DataBinder.Get<ActorData>("Self");
			UIManager.Instance.Open("PartTimeItemCompareFrame");
			CloseUI();
		}
		else
		{
			GlobalData.SelectedPartTimeDeckSlot.ActorDataBinder = uiElement.DataBinder;
			CloseUI();
		}
	}

	public void CloseUI()
	{
		m_renderActorUpdater = null;
		SharedEngine.UI.UIManager.Instance.Close(name);
	}

	void OpenSortPopUp(UIElement uiButton, DataBinder dataBinder)
	{
		UIRoot uiRoot = SharedEngine.UI.UIManager.Instance.Open("SortPopUpFrame");
		SharedEngine.UI.Button closeButton = uiRoot.GetComponent<SharedEngine.UI.Button>();
		closeButton.ButtonCallback = CloseSort;

		SharedEngine.UI.Button gradeButton = uiRoot.FindChild<SharedEngine.UI.Button>("Grade");
		gradeButton.ButtonCallback = Sort;

		SharedEngine.UI.Button elementButton = uiRoot.FindChild<SharedEngine.UI.Button>("Element");
		elementButton.ButtonCallback = Sort;

		SharedEngine.UI.Button uidButton = uiRoot.FindChild<SharedEngine.UI.Button>("UID");
		uidButton.ButtonCallback = Sort;

		SharedEngine.UI.Button levelButton = uiRoot.FindChild<SharedEngine.UI.Button>("Level");
		levelButton.ButtonCallback = Sort;
	}

	void CloseSort(UIElement button, DataBinder dataBinder = null)
	{
		SharedEngine.UI.UIManager.Instance.Close("SortPopUpFrame");
	}

	void Sort(UIElement button, DataBinder dataBinder = null)
	{
		// An unknown button name leaves the sort unchanged but still closes the popup.
		switch (button.name)
		{
		case "Grade":
			SetSort(MRSort.SortType.Grade);
			break;
		case "Element":
			SetSort(MRSort.SortType.Element);
			break;
		case "UID":
			SetSort(MRSort.SortType.UID);
			break;
		case "Level":
			SetSort(MRSort.SortType.Level);
			break;
		}

		CloseSort(null, null);
	}

	void SetSort(MRSort.SortType sortType)
	{
		GlobalData.InvenSortType = sortType;

		switch (sortType)
		{
		case MRSort.SortType.Grade: m_itemDatas.Sort(MRSort.Grade); break;
		case MRSort.SortType.Element: m_itemDatas.Sort(MRSort.Element); break;
		case MRSort.SortType.UID: m_itemDatas.Sort(MRSort.UID); break;
		case MRSort.SortType.Level: m_itemDatas.Sort(MRSort.Level); break;
		}

		// The two source inventories are sorted by the same type as the list.
		Shared.Helper.SingleTon<UserData>.Instance.CharacterInven.Sort(GlobalData.InvenSortType);
		Shared.Helper.SingleTon<UserData>.Instance.CardmonInven.Sort(GlobalData.InvenSortType);

		m_sortText.Data = MRUtil.GetSortTypeTextID(sortType);

		// Reset runs only once the updater exists, so sorts made after enable refresh it.
		if (null != m_renderActorUpdater)
			m_renderActorUpdater.Reset();
	}
}
