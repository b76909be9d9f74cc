/*
 * Runs the gamble screen for characters, cardmons and gems. On enable it re-requests the gamble
 * list only when the cached copy is over time, then binds the three lists and routes every
 * GambleButton to OnSelectedGamble. A chosen gamble is checked for guest access, currency and
 * inventory room, confirmed, then sent to the server. On reply an animation plays and a coroutine
 * opens a result window for the drawn items. Update drives previews for character or cardmon
 * results until this screen regains focus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Shared;
using Shared.Helper;
using Shared.Data;


using SharedEngine.Command;
using SharedEngine.UI;
using SharedEngine.Game;
using SharedEngine.States;
using SharedEngine.NativeBinder;

public class UIGamble : StateEventScript {
	private UIRoot m_uiRoot = null;
	private ListBox m_cardmonGambleUI = null;
	private ListBox m_gemGambleUI = null;
	private ListBox m_characterGambleUI = null;

	private RenderActorUpdater m_renderActorUpdater = null;

	private MR.Gamble m_selectedGamble = null;

	private UIRoot          m_gambleResultUI = null;
	private CoroutineCommand m_resultCommand = null;

	private ImageBox m_eventMarkCharacter = null;
	private ImageBox m_eventMarkCardmon = null;
	private ImageBox m_eventMarkGem = null;

	public void Awake()
	{
		m_uiRoot            = GetComponent<UIRoot>();
		m_characterGambleUI = m_uiRoot.FindChild<ListBox>("CharacterGambleView");
		m_cardmonGambleUI 	= m_uiRoot.FindChild<ListBox>("CardmonGambleView");
		m_gemGambleUI       = m_uiRoot.FindChild<ListBox>("GemGambleView");

		m_eventMarkCharacter = m_uiRoot.FindChild<ImageBox>("EventGambleCharacter");
		m_eventMarkCardmon   = m_uiRoot.FindChild<ImageBox>("EventGambleCardmon");
		m_eventMarkGem       = m_uiRoot.FindChild<ImageBox>("EventGambleGem");

	}
		
	public override void OnEnableUI()
	{
		// Kept in a delegate so the same binding runs either at once or as the reply handler of
		// the list request.
		System.Action EnabledUICallback = () =>
		{
			m_characterGambleUI.DataBinder = Gamble.Instance.CharacterDataBinder;
			m_cardmonGambleUI.DataBinder   = Gamble.Instance.CardmonDataBinder;

			m_gemGambleUI.DataBinder       = Gamble.Instance.GemDataBinder;

			// One list gathers buttons from all three views, so a single loop gives each of them
			// the same handler.
			List<Button> buttonList = new List<Button>();

			m_characterGambleUI.FindChildren<Button>("GambleButton", ref buttonList);
			m_cardmonGambleUI.FindChildren<Button>("GambleButton", ref buttonList);
			m_gemGambleUI.FindChildren<Button>("GambleButton", ref buttonList);

			buttonList.ForEach((rhs) =>
			{
				rhs.ButtonCallback = OnSelectedGamble;
			});

			UpdateItemCount();
		};

		if(SingleTon<MRUpdateTime>.Instance[InfoType.GambleList].IsOverTime() == true)
			MRNetwork.GameServer.Enqueue(new PKT_MR_CS_GAMBLE_LIST(), EnabledUICallback);
		else
			EnabledUICallback();
	}

	public override void OnDisableUI()
	{}

	public override void OnFocus()
	{
		// Focus returning to this screen drops the preview updater, which stops Update's per-frame
		// work.
		m_renderActorUpdater = null;

		UpdateItemCount();

		// All three marks are reset to Deactive first, and only those with a running event are
		// then set Active, so a mark never keeps an old Active state.
		m_eventMarkCharacter.SetTransition("Deactive");
		m_eventMarkCardmon.SetTransition("Deactive");
		m_eventMarkGem.SetTransition("Deactive");

		if(GlobalData.IsGambleEventCharacter == true)
		{
			m_eventMarkCharacter.SetTransition("Active");
		}

		if(GlobalData.IsGambleEventCardmon == true)
		{
			m_eventMarkCardmon.SetTransition("Active");
		}

		if(GlobalData.IsGambleEventGem == true)
		{
			m_eventMarkGem.SetTransition("Active");
		}
	}

	public override void OnLostFocus()
	{}

	public void CloseSelf()
	{
		UIManager.Instance.Close(m_uiRoot.name);
	}

	public void Update()
	{
		if(m_renderActorUpdater == null) return;

		m_renderActorUpdater.Update();
	}

	private void OnSelectedGamble(UIElement button, DataBinder dataBinder)
	{
		// 손님튜토리얼 분기처리.
		if(GuestLeadMode.Allow != MRSettingTable.IsAllow(AllowContents.Gamble))
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 340, 0, MRUtil.RequestJoin);
			return;
		}

		m_selectedGamble = dataBinder.Get<MR.Gamble>("Self");

		// Stops here when the player lacks the price in the gamble's currency, but
		// m_selectedGamble already holds the new choice.
		if(MRUtil.IsEnoughItem(m_selectedGamble.buyType, m_selectedGamble.price) == false) return;

		// Filled by IsValidItemCount; when the check fails, it is passed as the third argument of
		// the OK box.
		int maxCount = 0;

		GambleData gambleData = Gamble.Instance.FindData(m_selectedGamble.id);

		if(UserData.IsValidItemCount(gambleData.ItemType, gambleData.ItemCountWithVIP, out maxCount) == true)
			UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", titleID: 0, messageID: 470, yesButtonNameID: 21, noButtonNameID: 14, okyes: OnReqGamble);
		else
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, maxCount, 21);
	}

	/// <summary>
	/// Reads m_selectedGamble, which OnSelectedGamble set before opening the confirmation box, so
	/// it depends on that order.
	/// </summary>
	private void OnReqGamble(UIElement uiElement, DataBinder dataBinder)
	{
		PKT_MR_CS_GAMBLE pktReq = new PKT_MR_CS_GAMBLE();

		pktReq.price    = m_selectedGamble.price;
		pktReq.buyType  = m_selectedGamble.buyType;
		pktReq.gambleID = m_selectedGamble.id;
		pktReq.maxGrade = m_selectedGamble.maxGrade;
		pktReq.minGrade = m_selectedGamble.minGrade;
		pktReq.itemType = m_selectedGamble.itemType;
		pktReq.count    = m_selectedGamble.count;

		System.Action responseHandler = () =>
		{
			GlobalData.AniUIType = AnimationUIType.Gamble;

			UIManager.Instance.Open("AnimationFrame", (DataBinder)null, true);

			// Touch and the back button stay disabled until Result finishes, which keeps the
			// screen from being used or left during the animation.
			m_uiRoot.IsTouchable = false;
			GlobalData.IsAbleBackButton = false;

			m_resultCommand = SingleTon<CoroutineManager>.Instance.Register(Result(), SharedEngine.Timer.TimerType.Unity, true);
		};

		MRNetwork.GameServer.Enqueue(pktReq, responseHandler);
	}
	
	private void OnSkip(UIElement button, DataBinder dataBinder)
	{
		if(m_resultCommand != null)
		{
			m_resultCommand.Resume();
		}
	}

	private IEnumerator<CoroutinePhase> Result()
	{
		// Waits 2.5 s, opens WhiteFrame, waits another 0.2 s, then shows the result, about 2.7 s
		// in all.
		yield return Suspend.Do(2.5f);

		UIManager.Instance.Open("WhiteFrame", (DataBinder)null, false);

		yield return Suspend.Do(0.2f);

		OpenResult();

		m_resultCommand = null;
		m_uiRoot.IsTouchable = true;
		GlobalData.IsAbleBackButton = true;
	}

	private void OpenResult()
	{
		// Gems use GambleResult_04 for a single item and GambleResult_03 for several; other types
		// use GambleResult_01 for one and GambleResult_02 for several.
		if(MR.ItemType.Gem == MRResult.GambleItemType)
		{
			string key = ((1 == MRResult.GambleItems.Count) ? "GambleResult_04" : "GambleResult_03");

			m_gambleResultUI = UIManager.Instance.Open(key, (DataBinder)null, true);
		}
		else
		{
			string key = ((1 == MRResult.GambleItems.Count) ? "GambleResult_01" : "GambleResult_02");

			m_gambleResultUI = UIManager.Instance.Open(key, (DataBinder)null, true);
		}

		// Each drawn item also sends one chat-server message, so a ten-item result sends ten
		// messages.
		DataBinderList itemList = new DataBinderList("ItemList");

		foreach(ItemData data in MRResult.GambleItems)
		{
			itemList.AddData(data.DataBinder, false);
			
			// 가차 성공시 메시지 전송.
			MRNetwork.ChatServer.SendGambleMsg(MRResult.GambleItemType, data.ItemID);
		}

		ListBox itemListBox    = m_gambleResultUI.FindChild<ListBox>("ItemList");
		itemListBox.DataBinder = itemList.SelfDataBinder;

		Button closeButton    = m_gambleResultUI.FindChild<Button>("CloseButton");
		closeButton.ButtonCallback = (UIElement button, DataBinder dataBinder) =>
		{
			UIManager.Instance.Close(m_gambleResultUI.name);
		};

		// Only character and cardmon results get an updater; for gems it stays null and Update
		// returns at once.
		if(MR.ItemType.Character == MRResult.GambleItemType || MR.ItemType.Cardmon == MRResult.GambleItemType)
		{
			m_renderActorUpdater = new RenderActorUpdater(itemListBox);
		}
	}

	private void UpdateItemCount()
	{
		// If the VIP hero add count is 2, AddCharacterBonusCount(10, 2) is called; a count of zero
		// skips the call. The cardmon count below works the same way.
		int addCount = SingleTon<VIPDatas>.Instance.GetHeroGambleAddCount();

		if(addCount != 0)
			Gamble.Instance.AddCharacterBonusCount(10, addCount);

		addCount = SingleTon<VIPDatas>.Instance.GetCardmonGambleAddCount();

		if(addCount != 0)
			Gamble.Instance.AddCardmonBonusCount(10, addCount);
	}
}
