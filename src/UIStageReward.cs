/*
 * Stage result screen. Awake caches the stage canvas, the actor list and every reward slot
 * element. Each enable clears those slots, binds the selected stage, shows render actors for the
 * saved deck and lists their binders in ItemList; disable hides all render actors. The three
 * navigation methods release StageSuccess, close the top layer and pass DungeonRewardNext the next
 * event, flagged as raid when a raid is selected. NextStage shows a message instead when the
 * once-reward list holds 1 or 4.
 */
using UnityEngine;
using System.Collections.Generic;

using Shared.Data;
using Shared.Helper;
using SharedEngine.Game;
using SharedEngine.UI;
using SharedEngine.States;

public class UIStageReward : StateEventScript
{
	private UIRoot m_uiRoot;
	private Canvas m_stageCanvas;
	private ListBox m_actorListBox;

	/// <summary>
	/// Filled once in Awake with every matching child and then reused on each enable.
	/// </summary>
	private List<Canvas> m_rewardActorInfos = new List<Canvas>();
	private List<UnityTextBox> m_rewardItemCounts = new List<UnityTextBox>();
	private List<ImageBox> m_rewardItemImages = new List<ImageBox>();

	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot>();

		m_stageCanvas = m_uiRoot.FindChild<Canvas>("Stage");
		m_actorListBox = m_uiRoot.FindChild<ListBox>("ItemList");

		m_uiRoot.FindChildren("ActorItemInfo", ref m_rewardActorInfos);
		m_uiRoot.FindChildren("ItemCount", ref m_rewardItemCounts);
		m_uiRoot.FindChildren("RewardItem", ref m_rewardItemImages);
	}

	public override void OnEnableUI()
	{
		// Cleared before rebinding, so slots from a previous result show no stale data.
		m_rewardActorInfos.ForEach(rhs => rhs.DataBinder = null);
		m_rewardItemCounts.ForEach(rhs => rhs.Text = "");
		m_rewardItemImages.ForEach(rhs => rhs.UIRenderer.ChangeImageCompositor(null));

		m_stageCanvas.DataBinder = PlayData.SelectedStage.DataBinder;


		// The deck shown is the one at the locally saved selected index; the same list drives both
		// the visible render actors and the list rows.
		List<ActorData> actorDatas = SingleTon<UserData>.Instance.Deck.GetActorDatas(LocalSaveData.Instance.selectedDeckIndex);
		SingleTon<RenderActorManager>.Instance.SetVisible(actorDatas);

		DataBinderList actorDataBinderList = new DataBinderList("ItemList");
		actorDatas.ForEach(rhs => actorDataBinderList.AddData(rhs.DataBinder));

		m_actorListBox.DataBinder = actorDataBinderList.SelfDataBinder;
	}

	public override void OnDisableUI()
	{
		SingleTon<RenderActorManager>.Instance.SetAllInvisible();
	}

	public override void OnFocus()
	{
	}

	public override void OnLostFocus()
	{
		// Gathered again here instead of reusing m_rewardItemImages, and every match is set to
		// Deactive.
		List<ImageBox> rewardItemImages = new List<ImageBox>();
		m_uiRoot.FindChildren("RewardItem", ref rewardItemImages);
		rewardItemImages.ForEach(rhs => rhs.SetTransition("Deactive"));
	}

	public void NextStage()
	{
		// 최초 보상 체크
		if (PlayData.StageOnceReward.Contains(1) || 
            PlayData.StageOnceReward.Contains(4) )
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 492);
		}
		else
		{
			// Release comes before the layer closes and the next event is sent; RetryStage and
			// GoToVillage keep the same order.
			StageSuccess.Release();
			UIManager.Instance.CloseLastLayer();
            DungeonRewardNext.Do( GlobalData.SelectedRaidData != null, DungeonRewardNext.NextEvent.NextDungeon);
		}
	}

	public void RetryStage()
	{
		StageSuccess.Release();
		UIManager.Instance.CloseLastLayer();
		DungeonRewardNext.Do(GlobalData.SelectedRaidData != null, DungeonRewardNext.NextEvent.Retry);
	}

	public void GoToVillage()
	{
		StageSuccess.Release();
		UIManager.Instance.CloseLastLayer();
		DungeonRewardNext.Do(GlobalData.SelectedRaidData != null, DungeonRewardNext.NextEvent.GoToVillage);
	}
}
