/*
 * Runs a reinforce screen where the actor in GlobalData.SelectedActorData is the target and the
 * user picks a material actor from a list box. OnEnableUI binds the canvases and the lazily built
 * DataBinder, builds the candidate list, then asks the server for the reinforce list and fills
 * price data in the reply callback. Picking an item moves it out of the list into the material
 * slot, puts any earlier material back, and sets the success rate from the grade gap. OnReinforce
 * asks for confirmation and sends a packet; its reply starts the Result coroutine, which copies
 * the server outcome onto the target, shows a success or fail frame and looks up the price again.
 */
using System;
using System.Collections.Generic;
using Shared;
using Shared.Data;
using Shared.Helper;
using MR;
using SharedEngine.UI;
using SharedEngine;
using SharedEngine.Command;
using UnityEngine;

public class UIReinforce : SharedEngine.States.StateEventScript
{
	private SharedEngine.UI.UIRoot m_uiRoot;
	private SharedEngine.UI.ListBox m_itemListBox;
	private RenderActorUpdater m_renderActorUpdater;

	/// <summary>
	/// Target actor, reassigned on every enable; its Grade and ReinforceLevel select the row that
	/// UpdateReinforceData reads.
	/// </summary>
	private ActorData m_selectedItem;
	private SharedEngine.UI.Canvas m_selectedItemCanvas;
	/// <summary>
	/// Chosen material; null means none, and OnReinforce then returns without doing anything.
	/// </summary>
	private ActorData m_materialItem;
	private SharedEngine.UI.Canvas m_materialItemCanvas;

	private Shared.Data.DataBinderList m_itemDatas;
	private Shared.Data.DataBinder m_dataBinder;

	/// <summary>
	/// List index the current material was removed from, so OnSelectedItem can reinsert it there
	/// when another material is picked; -1 before the first pick.
	/// </summary>
	private int m_prevIdx = -1;

	/// <summary>
	/// Each of these four sources reaches the UI through the DataBinder property under its own key.
	/// </summary>
	private DataSource<int> m_reinroecePoint = new DataSource<int>(0);
	private DataSource<int> m_successRate = new DataSource<int>(0);
	private DataSource<int> m_bonusSuccessRate = new DataSource<int>(0);
	private DataSource<int> m_price = new DataSource<int>(0);

	/// <summary>
	/// Undiscounted table price, sent as consumptionGold, while m_price holds the VIP-discounted
	/// value used for the affordability check.
	/// </summary>
	private int m_originalPrice;
	private BuyType m_reinforceBuyType;

	private CoroutineCommand m_resultCommand;

    private SharedEngine.UI.Button m_filterButton;
    private SharedEngine.UI.TextBox m_collectionGradeTextBox;

	/// <summary>
	/// Text id shown on the grade filter button, published under the key ButtonText.
	/// </summary>
	private DataSource<int> m_collectionGradeText = new DataSource<int>(0, "ButtonText");

	/// <summary>
	/// Built on first access and kept, so later enables reuse the same binder and delegators.
	/// </summary>
	private Shared.Data.DataBinder DataBinder
	{
		get
		{
			if (null == m_dataBinder)
			{
				m_dataBinder = new Shared.Data.DataBinder();
				m_dataBinder.SetDelegator<int>($"PriceNumber", m_price.Delegator);
				m_dataBinder.SetDelegator<int>($"ReinforcePointNumber", m_reinroecePoint.Delegator);
				m_dataBinder.SetDelegator<int>($"SuccessRateNumber", m_successRate.Delegator);
				m_dataBinder.SetDelegator<int>($"BonusSuccessRateNumber", m_bonusSuccessRate.Delegator);
			}

			return m_dataBinder;
		}
	}

	/// <summary>
	/// Child elements are looked up by name once here; OnEnableUI relies on all of them being
	/// found.
	/// </summary>
	public void Awake()
	{
		m_uiRoot = GetComponent<SharedEngine.UI.UIRoot>();
		m_itemListBox = m_uiRoot.FindChild<SharedEngine.UI.ListBox>("Items");
		m_selectedItemCanvas = m_uiRoot.FindChild<SharedEngine.UI.Canvas>("SelectedItem");
		m_materialItemCanvas = m_uiRoot.FindChild<SharedEngine.UI.Canvas>("MaterialItem");

        m_filterButton = m_uiRoot.FindChild<SharedEngine.UI.Button>("SelectRank");
        m_collectionGradeTextBox = m_uiRoot.FindChild<SharedEngine.UI.TextBox>("ButtonText");

        m_filterButton.ButtonCallback = new SharedEngine.UI.ButtonCallback(OnFilterItems);
	}

	/// <summary>
	/// m_selectedItem must be set before GetItemDatas, which branches on its ActorType, and before
	/// the server reply runs UpdateReinforceData.
	/// </summary>
	public override void OnEnableUI()
	{
		m_renderActorUpdater = new RenderActorUpdater(m_itemListBox);

		m_materialItem = null;
		m_materialItemCanvas.DataBinder = null;

		m_selectedItem = GlobalData.SelectedActorData;
		m_selectedItemCanvas.DataBinder = m_selectedItem.DataBinder;

		m_collectionGradeTextBox.DataBinder = m_collectionGradeText.SelfDataBinder;
		m_collectionGradeText.Data = 733;

		m_uiRoot.DataBinder = DataBinder;

		m_itemDatas = GetItemDatas(0);

		m_itemListBox.DataBinder = m_itemDatas.SelfDataBinder;
		m_itemListBox.SelectedCallback = OnSelectedItem;

		ResetDatas();
        
		// Price, buy type and point stay at their last values until the server answers this
		// request and the callback runs UpdateReinforceData.
		MRNetwork.GameServer.Enqueue( new PKT_MR_CS_REINFORCE_LIST(), () =>
		{
			UpdateReinforceData();
		});
	}

	public override void OnDisableUI()
	{
	}

	public override void OnFocus()
	{
		// Read again each time focus returns, so the bound bonus rate follows the current VIP
		// data.
		m_bonusSuccessRate.Data = SingleTon<VIPDatas>.Instance.GetReinforceRate();
	}

	public override void OnLostFocus()
	{
	}

	public void CloseSelf()
	{
		// With the updater cleared, Update returns early from here on.
		m_renderActorUpdater = null;

		UIManager.Instance.Close(name);
	}

	public void Update()
	{
		if (null == m_renderActorUpdater) {
			return;
		}

		m_renderActorUpdater.Update(null == m_materialItem ? m_selectedItem : m_selectedItem, m_materialItem);
	}

	/// <summary>
	/// Opens the grade picker as a new layer and routes each button found under the name "00" to
	/// OnSelectGrade.
	/// </summary>
	private void OnFilterItems(SharedEngine.UI.UIElement button, Shared.Data.DataBinder dataBinder)
	{
		var gradeSelectionRoot = UIManager.Instance.Open("SelectGradeFrame02", null, true);

		var buttons = new List<SharedEngine.UI.Button>();
		gradeSelectionRoot.FindChildren<SharedEngine.UI.Button>("00", ref buttons);

		buttons.ForEach(rhs =>
		{
			rhs.ButtonCallback = OnSelectGrade;
		});
	}

	private void OnSelectGrade(SharedEngine.UI.UIElement button, Shared.Data.DataBinder dataBinder)
	{
		UIManager.Instance.CloseLastLayer();

		// The button's name is parsed as the grade, so each picker button must be named with an
		// integer or int.Parse throws.
		var grade = int.Parse(button.name);

		if (0 == grade) { // 0 is a show ALL option in features
			m_collectionGradeText.Data = 733;
		} else {
			m_collectionGradeText.Data = MRUtil.GetGradeTextID(grade);
		}

		// The chosen material and success rate are cleared before the list is rebuilt for the new
		// grade.
		ResetDatas();

		var itemDatas = GetItemDatas(grade);

		// m_itemDatas stays the instance bound to the list box; Notify signals the list box once
		// the new data has been copied.
		itemDatas.CopyDataBinder(m_itemDatas);
		m_itemDatas.Delegator.Notify();
	}

	/// <summary>
	/// Swaps materials: picking the item at index 3 removes it and stores 3, and picking another
	/// then reinserts the first at index 3 before removing the new one.
	/// </summary>
	void OnSelectedItem(SharedEngine.UI.UIElement uiElement)
	{
		if (null != m_materialItem)
		{
			m_itemDatas.InsertData(m_prevIdx, m_materialItem.DataBinder);
		}

		var actorData = uiElement.DataBinder.Get<ActorData>("Self");
		m_materialItemCanvas.DataBinder = actorData.DataBinder;
		m_materialItem = actorData;

		m_prevIdx = m_itemDatas.RemoveData(actorData.DataBinder);
		// The rate depends on how far the material's grade is below the target's: target grade 5
		// and material grade 3 give GetRate(2), and a material of equal or higher grade is clamped
		// to GetRate(0).
		m_successRate.Data = ReinforceRateTable.GetRate(Mathf.Max(0, m_selectedItem.Grade - m_materialItem.Grade));

        if (null != m_renderActorUpdater) {
            m_renderActorUpdater.Reset();
        }
	}

	/// <summary>
	/// Picks the reinforce row whose grade and current level match the target, then applies the VIP
	/// gold rate as a percentage discount.
	/// </summary>
	void UpdateReinforceData()
	{
		MR.Reinforce reinforce = Array.Find(GlobalData.Reinforces, rhs => (int)rhs.grade == m_selectedItem.Grade && rhs.curReinforceLevel == m_selectedItem.ReinforceLevel);

		int reinforceRate = SingleTon<VIPDatas>.Instance.GetReinforceGoldRate();

		if (0 != reinforceRate)
		{
			// Example: buyPrice 150 and rate 15 give 22.5, which the int cast truncates to 22, so
			// the shown price is 128.
			float vipUpdatedPrice = reinforce.buyPrice / 100.0f * reinforceRate;

			m_price.Data = reinforce.buyPrice - (int)vipUpdatedPrice;
		}
		else
		{
			m_price.Data = reinforce.buyPrice;
		}

		m_reinforceBuyType = reinforce.buyType;

		m_originalPrice = reinforce.buyPrice;

		m_reinroecePoint.Data = m_selectedItem.ReinforcePoint;
	}

	void ResetDatas()
	{
		m_materialItem = null;
		m_materialItemCanvas.DataBinder = null;		

		m_successRate.Data = 0;
	}

	/// <summary>
	/// Collects the non-empty deck slots, the target if not already present, the PartTime entries
	/// appended through the ref list, and inventory items that pass the grade test, then wraps them
	/// via the matching inventory's CopyItemDataBinder; actor types other than Character and
	/// Cardmon yield null.
	/// </summary>
	DataBinderList GetItemDatas(int grade)
	{
		var list = new List<ActorData>();

		if (ActorType.Character == m_selectedItem.ActorType)
		{
			foreach (var slot in SingleTon<UserData>.Instance.Deck.CharacterSlots)
			{
				if (false == slot.IsEmpty)
				{
					list.Add(slot.ActorData);
				}
			}

			if (false == list.Contains(m_selectedItem)) {
				list.Add(m_selectedItem);
			}

			SingleTon<PartTime>.Instance.GetCharacter(ref list);

			foreach (var y in SingleTon<UserData>.Instance.CharacterInven.ItemDatas)
			{
				if (0 != grade && grade != y.Grade)
				{
					list.Add(y);
				}
			}

			return SingleTon<UserData>.Instance.CharacterInven.CopyItemDataBinder(list.ToArray());
		}
		else if (ActorType.Cardmon == m_selectedItem.ActorType)
		{
			foreach (var slot in SingleTon<UserData>.Instance.Deck.CardmonSlots)
			{
				if (false == slot.IsEmpty)
				{
					list.Add(slot.ActorData);
				}
			}

			if (false == list.Contains(m_selectedItem)) {
				list.Add(m_selectedItem);
			}

			SingleTon<PartTime>.Instance.GetCardmon(ref list);

			foreach (var y in SingleTon<UserData>.Instance.CardmonInven.ItemDatas)
			{
				if (0 != grade && grade != y.Grade)
				{
					list.Add(y);
				}
			}

			return SingleTon<UserData>.Instance.CardmonInven.CopyItemDataBinder(list.ToArray());
		}

		return null;
	}

	public void OnReinforce()
	{
		if (null == m_materialItem)
		{
			return;
		}

		// Affordability is checked against the discounted m_price, not the m_originalPrice sent to
		// the server.
		if (false == MRUtil.IsEnoughItem(m_reinforceBuyType, m_price.Data)) {
			return;
		}

		UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 325, 21, 14, (okButton, okDataBinder) =>
		{
			// The back button stays disabled until Result finishes and turns it back on.
			GlobalData.IsAbleBackButton = false;

		var reinforce = new PKT_MR_CS_REINFORCE();
		reinforce.itemType = MRUtil.GetItemTypeFromActorType(m_selectedItem.ActorType);
		reinforce.itemUID = m_selectedItem.UID;
		reinforce.itemID = (Int16)m_selectedItem.OriginalID;
		reinforce.materialItemUID = m_materialItem.UID;
		reinforce.materialItemID = (Int16)m_materialItem.OriginalID;
				reinforce.consumptionGold = m_originalPrice;

		MRNetwork.GameServer.Enqueue(reinforce, () =>
		{
			// The material slot is cleared as soon as the server replies, before the animation
			// opens.
			ResetDatas();

					GlobalData.AniUIType = AnimationUIType.Reinforce;
					UIManager.Instance.Open("AnimationFrame", null, true);

					m_resultCommand = SingleTon<CoroutineManager>.Instance.Register(Result(), SharedEngine.Timer.TimerType.Unity, true);
				});
			}, null, null);
	}

	/// <summary>
	/// Waits 2.5 seconds for the animation frame, opens WhiteFrame, waits 0.2 seconds more, then
	/// copies the server's level and point onto the target.
	/// </summary>
	System.Collections.Generic.IEnumerator<CoroutinePhase> Result()
	{
		yield return Suspend.Do(2.5f);

		SharedEngine.UI.UIManager.Instance.Open("WhiteFrame", null, false);

		yield return Suspend.Do(0.2f);

		m_selectedItem.ReinforceLevel = MRResult.ReinforceLevel;
		m_selectedItem.ReinforcePoint = MRResult.ReinforcePoint;

		if (MRResult.IsSuccessReinforce)
		{
			UIManager.Instance.Open("ReinforceSuccessFrame", null, true);
			SoundPlayer.Instance.Play("sfx_success");

			// A level of 5 or more closes this screen after the success frame opens.
			if (5 <= m_selectedItem.ReinforceLevel)
			{
				CloseSelf();
			}
		}
		else
		{
			var uiRoot = SharedEngine.UI.UIManager.Instance.Open("ReinforceFailFrame", null, true);
			SoundPlayer.Instance.Play("sfx_fail");

			// The fail frame is bound to the target's binder so it shows the values just copied
			// from MRResult.
			uiRoot.DataBinder = m_selectedItem.DataBinder;

			var btn = uiRoot.FindChild<Button>("CloseButton");
			btn.ButtonCallback = CloseFailUI;
		}

		// The target's level changed above, so the matching price row is looked up again.
		UpdateReinforceData();
        
		m_resultCommand = null;

		GlobalData.IsAbleBackButton = true;
	}

	void CloseFailUI(UIElement button, DataBinder dataBinder = null)
	{
		UIManager.Instance.Close("ReinforceFailFrame");
	}
}
