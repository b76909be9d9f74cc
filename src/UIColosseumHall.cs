/*
 * Drives the colosseum hall screen. On enable it requests last season's information from the game
 * server. The callback passed with that request binds ColosseumData to the root, fills the ranking
 * list with one row per last-season entry, and shows the player's nickname. Selecting another
 * player's row stores that nickname in MRResult.SelectedNickname and requests their card. The
 * close and reward buttons delegate to UIManager.
 */
using Shared;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Network;
using SharedEngine.States;
using SharedEngine.Timer;
using SharedEngine.UI;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;

using UnityEngine;

public class UIColosseumHall : StateEventScript
{
	private UIRoot m_uiRoot;
	private ListBox m_lastRankingListBox;
	private UnityTextBox m_nicknameTextBox;
	
	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot>();
		
		m_lastRankingListBox		= m_uiRoot.FindChild<ListBox>("RankingList");
		
		m_nicknameTextBox			= m_uiRoot.FindChild<UnityTextBox>("LastNickname");
	}
	
	public override void OnEnableUI()
	{
		PKT_MR_CS_PVP_EVENT_LAST_SEASON_INFO pkt = new PKT_MR_CS_PVP_EVENT_LAST_SEASON_INFO();
		
		// The list and nickname are filled inside the callback given with the request, not right
		// after Enqueue returns.
		MRNetwork.GameServer.Enqueue(pkt, () =>
		{
			m_uiRoot.DataBinder = SingleTon<ColosseumData>.Instance.DataBinder;
			// A new list is built on every enable, so rows from an earlier visit are not kept.
			DataBinderList list = new DataBinderList(m_lastRankingListBox.name);
				
			foreach (ColosseumRanking data in SingleTon<ColosseumData>.Instance.LastSeasonRankingInfo)
				list.AddData(data.DataBinder, false);
				
			m_lastRankingListBox.DataBinder = list.SelfDataBinder;
			m_nicknameTextBox.Text = SingleTon<UserData>.Instance.Nickname;
		});
		// The handler is assigned with "=", so re-enabling replaces the previous selection handler
		// instead of stacking handlers.
		m_lastRankingListBox.SelectedCallback = delegate(UIElement selectedUI)
		{
			string nickname = selectedUI.DataBinder.Get<string>("NicknameString");
			
			// Rows with an empty nickname and the player's own row do nothing when selected.
			if ((true == string.IsNullOrEmpty(nickname))
			    || (nickname == SingleTon<UserData>.Instance.Nickname))
			    return;
			
			PKT_MR_CS_FRIEND_CARD_INFO cardPkt = new PKT_MR_CS_FRIEND_CARD_INFO();
			
			cardPkt.friendNickName = nickname;
			
			// The selected nickname is stored in MRResult.SelectedNickname before the card request
			// is queued.
			MRResult.SelectedNickname = nickname;
			
			MRNetwork.GameServer.Enqueue(cardPkt);
		};
	}
	
	public override void OnDisableUI()
	{
		
	}
	
	public override void OnFocus()
	{
	}
	
	public override void OnLostFocus()
	{
	}
	
	public void CloseSelf()
	{
		UIManager.Instance.CloseLastLayer();
	}
	
	public void ViewReward()
	{
		UIManager.Instance.Open("ColosseumRewardFrame", null, true);
	}
}
