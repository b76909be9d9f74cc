/*
 * Shows the colosseum ranking list bound to shared colosseum data and, when a row other than the
 * player's own is tapped, asks the game server for that player's card info.
 */
using UnityEngine;

using SharedEngine.UI;
using SharedEngine.States;

using Shared.Helper;


public class UIColosseumRanking : StateEventScript {
	private UIRoot   m_uiRoot         = null;
	private ListBox  m_rankingListBox = null;

	public void Awake()
	{
		m_uiRoot         = GetComponent<UIRoot>();
		m_rankingListBox = m_uiRoot.FindChild<ListBox>("RankingList");
	}

	public override void OnEnableUI()
	{
		m_uiRoot.DataBinder       = ColosseumData.Instance.DataBinder;
		m_rankingListBox.DataBinder = ColosseumData.Instance.RankingDataBinder;

		// Assigning with = replaces any callback set on an earlier enable. Empty nicknames and the
		// player's own row send nothing.
		m_rankingListBox.SelectedCallback = (selectedUI) =>
		{
			string selectedNickname = selectedUI.DataBinder.Get<string>("NicknameString");

			if(string.IsNullOrEmpty(selectedNickname) || selectedNickname == UserData.Instance.Nickname) return;

			PKT_MR_CS_FRIEND_CARD_INFO pktReq = new PKT_MR_CS_FRIEND_CARD_INFO();
			
			pktReq.friendNickName = selectedNickname;
			MRResult.SelectedNickname = selectedNickname;

			MRNetwork.GameServer.Enqueue(pktReq);
		};
	}

	public override void OnDisableUI()
	{}

	public override void OnFocus()
	{}

	public override void OnLostFocus()
	{}

	public void CloseSelf()
	{
		UIManager.Instance.CloseLastLayer();
	}
}
