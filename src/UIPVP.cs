/*
 * Drives the normal PvP lobby screen, showing the player's score, ranking and nickname beside an
 * enemy panel that starts out empty. Values reach the UI through DataSource fields, registered by
 * name in a DataBinder that is built once on first use. PlayData.EnemyDeck is the shared state
 * that sets the flow. OnEnableUI clears it, so the first SearchEnemy call checks BP and asks to
 * request a match. After a rival's deck is present, the next call opens the loading frame with the
 * "PVP" transition. OnFocus and the match callback redraw both team lists from the selected deck
 * and the enemy deck.
 */
using Shared.Data;
using Shared.Helper;
using SharedEngine.UI;
using System.Collections.Generic;

public class UIPVP : SharedEngine.States.StateEventScript
{
	private UIRoot m_uiRoot = null;
	private DataBinder m_dataBinder = null;
	private Canvas m_bpFrame = null;
	private Canvas m_enemyFrame = null;
	private Canvas m_userFrame = null;
	private ListBox m_myTeamListBox = null;
	private ListBox m_enemyListBox = null;
	/// <summary>
	/// Each DataSource below reaches the UI through its Delegator, registered under a name in the
	/// DataBinder property; writing its Data is how this class changes what the screen shows.
	/// </summary>
	private DataSource<string> m_nickname = new DataSource<string>("");
	private DataSource<string> m_enemyNickname = new DataSource<string>("");
	private DataSource<int> m_userPoint = new DataSource<int>(0);
	private DataSource<int> m_enemyPoint = new DataSource<int>(0);
	private DataSource<string> m_userRanking = new DataSource<string>("");
	private DataSource<string> m_enemyRanking = new DataSource<string>("");
	private DataSource<ImageCompositor> m_startTextImage = new DataSource<ImageCompositor>(null);

	public void Awake()
	{
		m_uiRoot = base.GetComponent<UIRoot>();
		m_userFrame = m_uiRoot.FindChild<Canvas>("UserFrame");
		m_enemyFrame = m_uiRoot.FindChild<Canvas>("EnemyFrame");
		m_bpFrame = m_uiRoot.FindChild<Canvas>("BPFrame");

		// Both list boxes share the child name "ItemList", so the parent frame searched decides
		// which team each one shows.
		m_myTeamListBox = m_userFrame.FindChild<ListBox>("ItemList");
		m_enemyListBox = m_enemyFrame.FindChild<ListBox>("ItemList");
	}

	public override void OnEnableUI()
	{
		// Reading DataBinder here builds it on the first enable, which also copies the current
		// nickname once.
		m_uiRoot.DataBinder = DataBinder;
		m_bpFrame.DataBinder = SingleTon<UserData>.Instance.DataBinder;
		// Clearing the enemy deck makes IsEnemy false, so each time the screen opens, the button
		// searches again instead of starting a battle.
		PlayData.EnemyDeck = null;
		m_startTextImage.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_text_normal_search01");
		m_enemyPoint.Data = -1;
		m_enemyRanking.Data = "";
		m_enemyNickname.Data = "";

		// When the NormalPvp update time has passed, score and ranking are filled in only after
		// the server answers PKT_MR_CS_PVP_NORMAL_INFO; otherwise the cached PVPInfo is shown at
		// once.
		if (SingleTon<MRUpdateTime>.Instance[InfoType.NormalPvp].IsOverTime())
		{
			MRNetwork.GameServer.Enqueue(new PKT_MR_CS_PVP_NORMAL_INFO(), delegate
			{
				m_userPoint.Data = SingleTon<UserData>.Instance.PVPInfo.score;
				m_userRanking.Data = RankingPointToString(SingleTon<UserData>.Instance.PVPInfo.ranking);
			});
		}
		else
		{
			m_userPoint.Data = SingleTon<UserData>.Instance.PVPInfo.score;
			m_userRanking.Data = RankingPointToString(SingleTon<UserData>.Instance.PVPInfo.ranking);
		}
	}

	public override void OnDisableUI()
	{
		
	}

	public override void OnFocus()
	{
		// The selected deck index is ensured before UpdateRenderActor reads
		// LocalSaveData.Instance.selectedDeckIndex.
		LocalSaveData.EnsureSelectedDeckIndex();
		UpdateRenderActor();
	}

	public override void OnLostFocus()
	{
		
	}

	public void SearchEnemy()
	{
		// BP is checked only before a search. With BP below 1, the yes/no box's confirm opens the
		// item shop and no match is requested.
		if (false == IsEnemy)
		{
			if (1 > SingleTon<UserData>.Instance.BP)
			{
				UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 323, 204, 14, OnOpenBPBuyShop);
				return;
			}
		}

		StartDeckPvP();
	}
	
	private bool IsEnemy
	{
		get
		{
			if (null == PlayData.EnemyDeck)
			{
				return false;
			}

			return true;
		}
	}

	public void CloseSelf()
	{
		UIManager.Instance.CloseLastLayer();
	}

	public void OnOpenPVPReward()
	{
		UIManager.Instance.Open("PVPRewardFrame");
	}

	public void OpenDeckSetting()
	{
		UIManager.Instance.Open("DeckSettingFrame");
	}

	public void OnOpenPVPRanking()
	{
		UIManager.Instance.Open("PVPRankingFrame");
	}

	private DataBinder DataBinder
	{
		get
		{
			// Built once; later reads return the same binder, so the nickname is not copied from
			// UserData again.
			if( m_dataBinder == null )
			{
				m_dataBinder = new DataBinder();
				m_dataBinder.SetDelegator<int>("PointNumber", m_userPoint.Delegator);
				m_dataBinder.SetDelegator<int>("EnemyPointNumber", m_enemyPoint.Delegator);
				m_dataBinder.SetDelegator<string>("RankingString", m_userRanking.Delegator);
				m_dataBinder.SetDelegator<string>("EnemyRankingString", m_enemyRanking.Delegator);
				m_dataBinder.SetDelegator<string>("NicknameString", m_nickname.Delegator);
				m_dataBinder.SetDelegator<string>("EnemyNicknameString", m_enemyNickname.Delegator);
				m_dataBinder.SetDelegator<ImageCompositor>("StartTextImage", m_startTextImage.Delegator);
				m_nickname.Data = SingleTon<UserData>.Instance.Nickname;
			}

			return m_dataBinder;
		}
	}

	private void StartDeckPvP()
	{	
		// Any setting other than Allow shows a message box whose callback is MRUtil.RequestJoin,
		// and nothing else happens.
		if (GuestLeadMode.Allow != MRSettingTable.IsAllow(AllowContents.DeckPvP))
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 340, 0, MRUtil.RequestJoin);
			return;
		}

		if (false == IsEnemy)
		{
			// Without a rival, the player confirms, then the start packet is sent. Its callback
			// fills the enemy fields from MRResult, swaps the start image and redraws the actors.
			UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 420, 21, 14, delegate
			{
				MRNetwork.GameServer.Enqueue(new PKT_MR_CS_PVP_NORMAL_START(), delegate
				{
					m_enemyNickname.Data = MRResult.PvpRivalNickname;
					m_enemyPoint.Data = MRResult.PvpRivalScore;					
					m_enemyRanking.Data = RankingPointToString(MRResult.PvpRivalRanking);
					m_startTextImage.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_text_normal_battle01");
					UpdateRenderActor();
				});

			});

			return;
		}

		// With a rival already present, the next press sets the loading transition name and opens
		// the loading frame.
		UILoading.NextTransition = "PVP";

		UIManager.Instance.OpenLoadingFrame();
	}

	private void OnOpenBPBuyShop(UIElement uiElement, DataBinder dataBInder)
	{		
		UIManager.Instance.Open("ItemShopFrame");
	}

	private string RankingPointToString(int value)
	{
		// Positive rankings print as digits, so 15 gives "15"; zero or negative ones use
		// string-table entry 280 instead.
		if (0 < value)
		{
			return value.ToString();
		}

		string temp = "";
		StringTable.GetProperty(280, ref temp);

		return temp;
	}

	void UpdateRenderActor()
	{
		// Rows are built from the selected deck's actors and shown through a new DataBinderList;
		// the enemy side uses deck index 0 and is drawn with SetVisibleAdditional, leaving the
		// player's actors visible.
		List<ActorData> actorDatas = SingleTon<UserData>.Instance.Deck.GetActorDatas(LocalSaveData.Instance.selectedDeckIndex);
		DataBinderList itemDatas = new DataBinderList("ItemList");

		actorDatas.ForEach((rhs) =>
		{
			itemDatas.AddData(rhs.DataBinder);
		});

		m_myTeamListBox.DataBinder = itemDatas.SelfDataBinder;
		SingleTon<RenderActorManager>.Instance.SetVisible(actorDatas.ToArray());

		if (null != PlayData.EnemyDeck)
		{
			List<ActorData> enemyActorDatas = PlayData.EnemyDeck.GetActorDatas(0);
			DataBinderList enemyItemDatas = new DataBinderList("ItemList");

			enemyActorDatas.ForEach((rhs) =>
			{
				enemyItemDatas.AddData(rhs.DataBinder);
			});

			m_enemyListBox.DataBinder = enemyItemDatas.SelfDataBinder;
			SingleTon<RenderActorManager>.Instance.SetVisibleAdditional(enemyActorDatas.ToArray());		
		}
	}
}
