/*
 * Runs the friend deck screen: it shows the selected deck's actors, refreshes friend lists from
 * the server when their update timer has expired, and offers a friend request for
 * MRResult.SelectedNickname. OnEnableUI and OnFocus need GlobalData.SelectedDeck to be set.
 * OnDisableUI clears it, so whoever opens the screen must set it again each time. Touching a slot
 * opens FriendInfoFrame for that slot's actor.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using Shared;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine.Game;
using SharedEngine.UI;
using SharedEngine.States;
using MR;

public class UIFriendDeck : StateEventScript {
	private UIRoot m_uiRoot;
	private Button m_addFriendButton;

	public void Awake() {
		m_uiRoot = GetComponent<UIRoot>();

		List<Button> buttons = new List<Button>();
		// Every child button matched by "Slot0" gets the same handler, and the slot is told apart
		// later through its DataBinder.
		m_uiRoot.FindChildren<Button>("Slot0", ref buttons);
		buttons.ForEach(delegate(Button rhs) {
			rhs.ButtonCallback = OnTouchSlot;
		});

		m_addFriendButton = m_uiRoot.FindChild<Button>("Add");
	}

	public override void OnEnableUI() {
		m_uiRoot.DataBinder = GlobalData.SelectedDeck.DataBinder;

		// 캐릭터 뷰
		List<ActorData> actorDatas = GlobalData.SelectedDeck.GetActorDatas();
		SingleTon<RenderActorManager>.Instance.SetVisible(actorDatas);

		if(SingleTon<MRUpdateTime>.Instance[InfoType.AllFriend].IsOverTime()) {
			MRNetwork.GameServer.Enqueue(
				new PKT_MR_CS_FRIEND_LIST(),
				new PKT_MR_CS_FRIEND_LIST_RECOMMENDED(),
				new PKT_MR_CS_FRIEND_LIST_REQUEST_SENT(),
				delegate {
					if(SingleTon<MRUpdateTime>.Instance[InfoType.InvitedFriend].IsOverTime()) {
						SingleTon<MRUpdateTime>.Instance[InfoType.InvitedFriend].UpdateLastTime();
						MRNetwork.GameServer.Enqueue(
							new PKT_MR_CS_FRIEND_LIST_REQUEST_RECEIVED()
						);
					}
					SingleTon<MRUpdateTime>.Instance[InfoType.AllFriend].UpdateLastTime();
				}
			);
		}

		if(IsPossibleReqFriend()) {
			m_addFriendButton.IsActive = true;
			m_addFriendButton.ButtonCallback = OnReqFrined;
		}
		else {
			m_addFriendButton.IsActive = false;
		}
	}

	public override void OnDisableUI() {
		SingleTon<RenderActorManager>.Instance.SetAllInvisible();
		GlobalData.SelectedDeck = null;
	}

	public override void OnFocus() {
		List<ActorData> actorDatas = GlobalData.SelectedDeck.GetActorDatas();
		SingleTon<RenderActorManager>.Instance.SetVisible(actorDatas);
	}

	public override void OnLostFocus() {
	}

	public void CloseSelf() {
		UIManager.Instance.Close(m_uiRoot.name);
	}

	void OnReqFrined(UIElement button, DataBinder dataBinder) {
		if(!IsPossibleReqFriend())
			return;

		PKT_MR_CS_FRIEND_REQUEST packet = new PKT_MR_CS_FRIEND_REQUEST();
		packet.friendNickName = MRResult.SelectedNickname;
		MRResult.LastRequestFriendNickname = MRResult.SelectedNickname;
		// If the nickname now appears in the invite list, the button is hidden so the same name
		// can't be requested twice.
		MRNetwork.GameServer.Enqueue(packet, delegate {
			var invitedFriend = SingleTon<UserData>.Instance.Friend.FindInviteFriend(MRResult.SelectedNickname);
			if(invitedFriend != null) {
				m_addFriendButton.IsActive = false;
			}
		});
	}

	void OnTouchSlot(UIElement button, DataBinder dataBinder) {
		DeckSlot deckSlot = dataBinder.Get<DeckSlot>("Self");
		// Empty slots do nothing. Otherwise the actor is stored in GlobalData.SelectedActorData
		// before FriendInfoFrame opens.
		if(!deckSlot.IsEmpty) {
			GlobalData.SelectedActorData = deckSlot.ActorData;
			UIManager.Instance.Open("FriendInfoFrame", null, true);
		}
	}

	/// <summary>
	/// This is true only when a nickname is selected and it is in none of the friend, invite or
	/// invited lists. For example, an existing friend's name returns false at the first lookup.
	/// </summary>
	bool IsPossibleReqFriend() {
		if(string.IsNullOrEmpty(MRResult.SelectedNickname))
			return false;

		var friend = SingleTon<UserData>.Instance.Friend.FindFriend(MRResult.SelectedNickname);
		if(friend != null)
			return false;

		var inviteFriend = SingleTon<UserData>.Instance.Friend.FindInviteFriend(MRResult.SelectedNickname);
		if(inviteFriend != null)
			return false;

		var invitedFriend = SingleTon<UserData>.Instance.Friend.FindInvitedFriend(MRResult.SelectedNickname);
		if(invitedFriend != null)
			return false;

		return true;
	}
}
