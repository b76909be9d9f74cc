/*
 * Runs the village hub screen: it finds its child widgets by name once, binds user data when
 * shown, and opens other frames from button handlers, some only after a guest-permission,
 * tutorial, web-view or chat check. OnFocus calls RequestGameInfo, which queues a batch of server
 * info requests and finishes in ActiveIcon. ActiveIcon sets the badges and button particle effects
 * from the refreshed singletons. GlobalData.IsUpdateGameInfo is set true in OnEnableUI and cleared
 * in ActiveIcon, and it decides whether a later focus fetches again or only redraws. Update
 * handles the Escape key and refreshes the EP/BP timers every half second.
 */
using System;
using UnityEngine;

using Shared;
using Shared.Data;
using Shared.Helper;

using SharedEngine.UI;
using SharedEngine.States;
using SharedEngine.Game;
using SharedEngine.NativeBinder;

public class UIVillageHUD : StateEventScript {

	/// <summary>
	/// Seconds between EP/BP timer refreshes in Update.
	/// </summary>
	private const float EPBPUpdateDelayTime = 0.5f;

	private UIRoot m_uiRoot; 
	
	private SharedEngine.UI.Button m_googleButton;
	private SharedEngine.UI.Button m_exploreButton;
	private SharedEngine.UI.Button m_pvpButton;
	private SharedEngine.UI.Button m_albumButton;
	private SharedEngine.UI.Button m_invenButton;
	private SharedEngine.UI.Button m_deckButton;
	private SharedEngine.UI.Button m_worldbossButton;
	private SharedEngine.UI.Button m_colosseumButton;
	private SharedEngine.UI.Button m_firstPurchaseButton;
	private SharedEngine.UI.Button m_timeEventButton;
	
	private UnityTextBox		m_lastChatMessage;
	private ImageBox					m_cubicImageBox;
	private ImageBox					m_goldImageBox;
	private ImageBox					m_epImageBox;
	private ImageBox					m_socialImageBox;
	private ImageBox					m_newPost;
	private ImageBox					m_newPartTime;
	private ImageBox					m_newMission;
	private ImageBox					m_eventGamble;
	private ImageBox					m_newFriend;
	private DynamicTextBox				m_colosseumLeftTime;
	
	/// <summary>
	/// Countdown for the EP/BP refresh. It starts at the float default of 0, so the first Update
	/// already runs a refresh.
	/// </summary>
	private float						m_deltaTime;
	
	/// <summary>
	/// These three effects are created by ActiveIcon and kept so the next ActiveIcon can restore
	/// them before playing new ones, which stops effects stacking on the same button.
	/// </summary>
	private Effect									m_worldBossEffect;
	private Effect									m_colosseumEffect;
	private Effect									m_timeEventEffect;
	/// <summary>
	/// The six slots match the six effects EnableUIEffect plays, at fixed indexes 0 to 5.
	/// </summary>
	private Effect[]								m_uiEffects = new Effect[6];
	
	public void Awake()
	{
		// Entering the hub clears every render actor and forces a garbage collection before the
		// widgets are looked up.
		SingleTon<RenderActorManager>.Instance.DestroyAll();
		GC.Collect();
		
		this.m_uiRoot = GetComponent<UIRoot>();
		
		// Each lookup is by child name, so these strings must match the object names in this UI
		// hierarchy; the later methods use these fields without null checks.
		this.m_googleButton				= this.m_uiRoot.FindChild<SharedEngine.UI.Button>("GoogleMenuButton");
		this.m_exploreButton			= this.m_uiRoot.FindChild<SharedEngine.UI.Button>("ExploreButton");
		this.m_pvpButton				= this.m_uiRoot.FindChild<SharedEngine.UI.Button>("PvPButton");
		this.m_albumButton				= this.m_uiRoot.FindChild<SharedEngine.UI.Button>("AlbumButton");
		this.m_invenButton				= this.m_uiRoot.FindChild<SharedEngine.UI.Button>("InvenButton");
		this.m_deckButton				= this.m_uiRoot.FindChild<SharedEngine.UI.Button>("DeckButton");
		this.m_worldbossButton			= this.m_uiRoot.FindChild<SharedEngine.UI.Button>("WorldBossButton");
		this.m_colosseumButton			= this.m_uiRoot.FindChild<SharedEngine.UI.Button>("ColosseumButton");
		this.m_firstPurchaseButton		= this.m_uiRoot.FindChild<SharedEngine.UI.Button>("CubicEvent");
		this.m_timeEventButton			= this.m_uiRoot.FindChild<SharedEngine.UI.Button>("TimeEventButton");
		
		this.m_cubicImageBox			= this.m_uiRoot.FindChild<ImageBox>("CubicIcon");
		this.m_goldImageBox				= this.m_uiRoot.FindChild<ImageBox>("GoldIcon");
		this.m_epImageBox				= this.m_uiRoot.FindChild<ImageBox>("EPIcon");
		this.m_socialImageBox			= this.m_uiRoot.FindChild<ImageBox>("SocialIcon");
		
		this.m_newPost					= this.m_uiRoot.FindChild<ImageBox>("NewPost");
		this.m_newPartTime				= this.m_uiRoot.FindChild<ImageBox>("NewPartTime");
		this.m_newMission				= this.m_uiRoot.FindChild<ImageBox>("NewMission");
		this.m_eventGamble				= this.m_uiRoot.FindChild<ImageBox>("EventGamble");
		this.m_newFriend				= this.m_uiRoot.FindChild<ImageBox>("NewFriendAdd");
		
		this.m_lastChatMessage			= this.m_uiRoot.FindChild<UnityTextBox>("LastMessage");
		this.m_colosseumLeftTime		= this.m_uiRoot.FindChild<DynamicTextBox>("ColosseumLeftTime");
	}
	
	public override void OnEnableUI()
	{
		// Marks cached game info as stale, so the RequestGameInfo that follows from OnFocus
		// fetches from the server instead of only redrawing icons.
		GlobalData.IsUpdateGameInfo				= true;
		this.m_uiRoot.DataBinder				= SingleTon<UserData>.Instance.DataBinder;
		this.m_lastChatMessage.DataBinder		= MRNetwork.ChatServer.LastMessage;
		
		this.EnableUIEffect();
		
		// The Google menu button shows only when the saved login mode is GooglePlus and the market
		// is GooglePlay; in every other case it is hidden.
		if(	LoginMode.GooglePlus == LocalSaveData.Instance.loginMode
			&&	MarketType.GooglePlay == CommonNativeBinder.Instance.MarketType
		)
		{
			this.m_googleButton.IsActive		= true;
		}
		else
		{
			this.m_googleButton.IsActive		= false;
		}
		
		// Update re-evaluates this flag every EPBPUpdateDelayTime, so the button can appear or
		// vanish while the HUD stays open.
		this.m_firstPurchaseButton.IsActive		= SingleTon<UserData>.Instance.IsValidFirstPurchaseEvent;
	}
	public override void OnDisableUI()
	{}
	
	public override void OnFocus()
	{
		// Hides all render actors whenever the HUD gets focus. During the tutorial no server
		// refresh runs, so badges keep their last state.
		SingleTon<RenderActorManager>.Instance.SetAllInvisible();
		
		if (!GlobalData.IsTutorial)
		{
			RequestGameInfo();
		}
	}
	public override void OnLostFocus()
	{}
	
	public void OpenChatting()
	{
		UIManager.Instance.Open("ChatFrame", null, true);
	}
	public void OpenMenu()
	{
		UIManager.Instance.Open("GameMenuFrame", null, true);
	}
	
	public void OpenShop()
	{
		UIManager.Instance.Open("ShopFrame", null, true);
	}
	
	public void OpenInven()
	{
		UIManager.Instance.Open("InventoryFrame", null, true);
	}
	
	public void OpenFirstPurchaseEvent()
	{
		// When guest access to the content is anything but Allow, a join prompt opens with
		// MRUtil.RequestJoin as its callback and the frame stays closed. OpenPartTime, OpenRaid,
		// OpenColosseum, OpenFriend and OpenWorldBoss use the same gate.
		if( GuestLeadMode.Allow != MRSettingTable.IsAllow( AllowContents.CubicShop ) )
		{
			SharedEngine.UI.UIManager.Instance.OpenMessageBoxOK( "MessageBoxOK_01", 0, 340, 0, MRUtil.RequestJoin, null, null );
			return;
		}
		UIManager.Instance.Open("CubicShopFrame", null, true);
	}
	
	public void OpenPartTime()
	{
		if( GuestLeadMode.Allow != MRSettingTable.IsAllow( AllowContents.Alba ) )
		{
			SharedEngine.UI.UIManager.Instance.OpenMessageBoxOK( "MessageBoxOK_01", 0, 340, 0, MRUtil.RequestJoin, null, null );
			return;
		}
		// The part-time frame opens only when every bit of TutorialMode.Alba is set in the saved
		// tutorial mask. For example, with Alba as 4 and a mask of 6, 6 & 4 is 4 and the frame
		// opens; with a mask of 2 the result is 0, so the tutorial opens instead.
		if( (int)TutorialMode.Alba == (LocalSaveData.Instance.tutorialMode & (int)TutorialMode.Alba ) )
		{
			UIManager.Instance.Open("PartTimeFrame", null, true);
			return;
		}
		MRUtil.OpenTutorial( TutorialMode.Alba, null );
	}
	
	public void OpenGoogleMenu()
	{
		UIManager.Instance.Open("GoogleFrame", null, true);
	}
	
	public void OpenGamble()
	{
		UIManager.Instance.Open("GambleFrame", null, true);
	}
	
	public void OpenAlbum()
	{
		UIManager.Instance.Open("AlbumFrame", null, true);
	}
	
	public void OpenCubicShop()
	{
		// Requests are ignored while a native web view or the chat frame is open. The gold and
		// item shop handlers apply the same two checks.
		if (CommonNativeBinder.Instance.IsOpenWebView)
		{
			return;
		}

		if (UIManager.Instance.IsOpen("ChatFrame"))
		{
			return;
		}
		
		UIManager.Instance.Open("CubicShopFrame", null, true);
	}
	
	public void OpenGoldShop()
	{
		if (CommonNativeBinder.Instance.IsOpenWebView)
		{
			return;
		}
		
		if (UIManager.Instance.IsOpen("ChatFrame"))
		{
			return;
		}
		
		UIManager.Instance.Open("GoldShopFrame", null, true);
	}
	
	public void OpenItemShop()
	{	
		if (CommonNativeBinder.Instance.IsOpenWebView)
		{
			return;
		}
		
		if (UIManager.Instance.IsOpen("ChatFrame"))
		{
			return;
		}
		
		UIManager.Instance.Open("ItemShopFrame", null, true);
	}
	
	public void OpenRaid()
	{
		if( GuestLeadMode.Allow != MRSettingTable.IsAllow( AllowContents.Raid ) )
		{
			SharedEngine.UI.UIManager.Instance.OpenMessageBoxOK( "MessageBoxOK_01", 0, 340, 0, MRUtil.RequestJoin, null, null );
			return;
		}
		UIManager.Instance.Open("RaidFrame", null, true);
	}
	
	public void OpenGuild()
	{	
		// The frame is picked inside the response callback, so Guild reflects the fresh guild
		// info: null opens GuildFrame, and anything else opens the member frame.
		MRNetwork.GameServer.Enqueue(new PKT_MR_CS_GUILD_INFO(),()=>{
			string FrameName = SingleTon<UserData>.Instance.Guild == null ? "GuildFrame" : "GuildMemberFrame_new";
			UIManager.Instance.Open(FrameName, null, true);
		});
	}
	
	public void OpenColosseum()
	{
		if( GuestLeadMode.Allow != MRSettingTable.IsAllow( AllowContents.Colosseum ) )
		{
			SharedEngine.UI.UIManager.Instance.OpenMessageBoxOK( "MessageBoxOK_01", 0, 340, 0, MRUtil.RequestJoin, null, null );
			return;
		}
		// IsCollosseumOpen is read only after the PVP event info response, choosing between the
		// colosseum frame and the hall frame.
		MRNetwork.GameServer.Enqueue(new PKT_MR_CS_PVP_EVENT_INFO(),()=>{
			string frame = GlobalData.IsCollosseumOpen ? "ColosseumFrame" : "ColosseumHallFrame";
			UIManager.Instance.Open(frame, null, true);
		});
	}
	public void RequestGameInfo()
	{
		// When the data is not stale, the cached singletons are only redrawn, without any server
		// traffic.
		if( false == GlobalData.IsUpdateGameInfo )
		{
			ActiveIcon();
			return;
		}
		
		// Post and note lists are emptied before the refetch because ActiveIcon's mail badge
		// depends on their counts.
		SingleTon<UserData>.Instance.Post.Clear( false ); 
		SingleTon<UserData>.Instance.Note.Clear( false ); 

		// Seven info requests share a single completion callback, which is the only path from a
		// fetch to ActiveIcon.
		MRNetwork.GameServer.Enqueue(
				new PKT_MR_CS_MiSSION_INFO(),
				new PKT_MR_CS_PVP_EVENT_NEXT_SEASON_INFO(),
				new PKT_MR_CS_NOTE_INFO(),
				new PKT_MR_CS_PART_TIME_LIST(),
				new PKT_MR_CS_POST_INFO(),
				new PKT_MR_CS_PVP_EVENT_INFO(),
				new PKT_MR_CS_WORLDBOSS_INFO(),
				() =>{
					// The invited-friend list is fetched only when its update interval has passed.
					// The timestamp is stamped before the request is queued, and ActiveIcon then
					// runs from that request's callback. Otherwise ActiveIcon runs at once using
					// the cached InvitedCount.
					if( SingleTon<MRUpdateTime>.Instance[ InfoType.InvitedFriend ].IsOverTime() )
					{
						SingleTon<MRUpdateTime>.Instance[ InfoType.InvitedFriend ].UpdateLastTime();
						MRNetwork.GameServer.Enqueue( new PKT_MR_CS_FRIEND_LIST_REQUEST_RECEIVED(), ()=>{ ActiveIcon(); } );
						return;
					}
					ActiveIcon();
				} );
	}
	public void OpenNotice()
	{
		UIManager.Instance.Open("NoticeFrame", null, true);
	}
	
	public void OnOpenTimeEvent()
	{
		// A TimeEventID of 0 means no event. ActiveIcon uses the same test to hide the button.
		if (0 == GlobalData.TimeEventID)
		{
			return;
		}
		
		UIManager.Instance.Open("TimeEventFrame", null, true);
	}
	
	public void OpenDeck()
	{
		UIManager.Instance.Open("DeckSettingFrame", null, true);
	}
	
	public void OpenNews()
	{
		UIManager.Instance.Open("PostFrame", null, true);
	}
	
	public void OpenOption()
	{
		UIManager.Instance.Open("OptionFrame", null, true);
	}

	public void OpenMission()
	{
		UIManager.Instance.Open("MissionFrame", null, true);
	}
	
	public void OpenFriend()
	{
		if( GuestLeadMode.Allow != MRSettingTable.IsAllow( AllowContents.Friend ) )
		{
			SharedEngine.UI.UIManager.Instance.OpenMessageBoxOK( "MessageBoxOK_01", 0, 340, 0, MRUtil.RequestJoin, null, null );
			return;
		}
		UIManager.Instance.Open("FriendFrame_fb2", null, true);
	}
	
	public void OpenWorldBoss()
	{
		if( GuestLeadMode.Allow != MRSettingTable.IsAllow( AllowContents.WorldBoss ) )
		{
			SharedEngine.UI.UIManager.Instance.OpenMessageBoxOK( "MessageBoxOK_01", 0, 340, 0, MRUtil.RequestJoin, null, null );
			return;
		}
		UIManager.Instance.Open("WorldBossFrame", null, true);
	}
	
	public void OpenPVP()
	{
		UIManager.Instance.Open("PVPFrame", null, true);
	}

	public void OpenExplore()
	{	
		UIManager.Instance.Open("ExploreFrame", null, true);
	}
	
	public void OpenVIP()
	{
		UIManager.Instance.Open("VIPFrame", null, true);
	}
	public void RequestJoin()
	{
		MRUtil.RequestJoin( null, null );
	}
	public void Update()
	{
		// Escape is handled only while the back button is allowed, and it does nothing while an
		// activity indicator shows. With exactly one layer open it offers the quit frame;
		// otherwise it closes the topmost layer.
		if (Input.GetKeyUp(KeyCode.Escape) && GlobalData.IsAbleBackButton )
		{
			if( UIManager.Instance.IsActivityIndicator )
			{
				return;
			}
			if( 1 == UIManager.Instance.LayerCount )
			{
				UIManager.Instance.Open("QuitFrame", null, true);
			}
			else
			{
				UIManager.Instance.CloseLastLayer();
			}
		}
		// Frame time counts the timer down. At about 0.016 s per frame, 32 frames take it from 0.5
		// to -0.012, which triggers a refresh and resets the timer to 0.5. The negative remainder
		// is dropped, so the real interval runs slightly longer than 0.5 s.
		m_deltaTime	-= Time.deltaTime;
		if( 0 >= m_deltaTime )
		{
			m_deltaTime	= EPBPUpdateDelayTime;
			
			SingleTon<UserData>.Instance.UpdateBPTime();
			SingleTon<UserData>.Instance.UpdateEPTime();
			
			this.m_firstPurchaseButton.IsActive		= SingleTon<UserData>.Instance.IsValidFirstPurchaseEvent;
		}
	}
	
	/// <summary>
	/// Forwards to MRUtil.QuitGame with the (UIElement, DataBinder) signature that UI callbacks
	/// use.
	/// </summary>
	private void QuitGame( UIElement button, DataBinder dataBinder )
	{
		MRUtil.QuitGame( button, dataBinder );
	}
	
	public void OnApplicationPause(bool isPause)
	{
		// Only a resume is handled. An EP/BP update is sent when no indicator shows, only one
		// layer is open and the UpdateEPBP interval has passed; this method does not stamp that
		// interval itself.
		if (isPause)
		{
			return;
		}
		if (UIManager.Instance.IsActivityIndicator)
		{
			return;
		}
		if (1 != UIManager.Instance.LayerCount)
		{
			return;
		}
		if (false == SingleTon<MRUpdateTime>.Instance[InfoType.UpdateEPBP].IsOverTime())
		{
			return;
		}
		MRNetwork.GameServer.Enqueue(new PKT_MR_CS_UPDATE_EP_BP());
	}
	
	public void OnDestroy()
	{
		// Forces a garbage collection when the HUD is destroyed, just as Awake does on load.
		GC.Collect();
	}
	
	private void ActiveIcon()
	{
		// Clearing the flag here means every focus after a completed refresh only redraws, until
		// OnEnableUI marks the data stale again.
		GlobalData.IsUpdateGameInfo = false;

		
		if (null != m_worldBossEffect)
		{
			m_worldBossEffect.Restore();
			m_worldBossEffect = null;
		}
		
		if (null != m_colosseumEffect)
		{
			m_colosseumEffect.Restore();
			m_colosseumEffect = null;
		}
		if (null != m_timeEventEffect)
		{
			m_timeEventEffect.Restore();
			m_timeEventEffect = null;
		}
		
	//Active Icon	
		m_newPost.SetTransition("Deactive");
		// All five badges are reset to Deactive first, so each check below only ever switches one
		// on. The mail badge lights when either posts or notes are waiting.
		m_newPartTime.SetTransition("Deactive");
		m_newMission.SetTransition("Deactive");
		m_eventGamble.SetTransition("Deactive");
		m_newFriend.SetTransition("Deactive");
		
		//우편	
		if (0 < SingleTon<UserData>.Instance.Post.Count || 0 < SingleTon<UserData>.Instance.Note.Count)
		{
			m_newPost.SetTransition("Active");
		}
		//아르바이트
		if (SingleTon<PartTime>.Instance.IsFullGold || SingleTon<PartTime>.Instance.IsCompleteBonus)
		{
			m_newPartTime.SetTransition("Active");
		}
		//미션	
		if (SingleTon<Mission>.Instance.IsExistReward)
		{
			m_newMission.SetTransition("Active");
		}
		//겜블
		if (GlobalData.IsGambleEventCharacter || GlobalData.IsGambleEventCardmon || GlobalData.IsGambleEventGem)
		{
			m_eventGamble.SetTransition("Active");
		}
		
		//친구 초대
		if ( 0 < SingleTon<UserData>.Instance.Friend.InvitedCount )
		{
			m_newFriend.SetTransition("Active");
		}
		
	//Particle Icon
		//worldboss
		if ( 0 != GlobalData.WorldBossInfo.bossID )
		{
				// The world boss particle plays on the button's HotSpot only when a boss id other
				// than 0 is set.
				m_worldBossEffect = EffectPlayer.Play("fx_ui_worldboss_button", m_worldbossButton.HotSpot);;
		}
		
		//Colosseum
		if (SingleTon<ColosseumData>.Instance.IsOpen)
		{
			m_colosseumEffect = EffectPlayer.Play("fx_ui_colosseum_button", m_colosseumButton.HotSpot);
			
		}
		
		// The time event button is hidden when the id is 0; otherwise it is shown and gets its own
		// effect, which the next ActiveIcon call restores.
		if (0 == GlobalData.TimeEventID)
		{
			m_timeEventButton.IsActive	= false;
		}
		else
		{
			m_timeEventButton.IsActive	= true;
			m_timeEventEffect = EffectPlayer.Play("fx_ui_event_button", m_timeEventButton.HotSpot);
		}
		
		// Runs Deck.Sync(true) at the end of every icon refresh, including the redraw-only path.
		Deck.Sync(true);
	}
	
	/// <summary>
	/// These ambient effects are kept in m_uiEffects, so each OnEnableUI restores the previous set
	/// before playing a new one.
	/// </summary>
	private void EnableUIEffect()
	{
		// Each slot is set to null after Restore, so the same effect is never restored twice if
		// the loop runs again before new effects are played.
		for (int i = 0; i < m_uiEffects.Length; ++i)
		{
			if (null != m_uiEffects[i])
			{
				m_uiEffects[i].Restore();
				m_uiEffects[i] = null;
			}
		}
		{
			// The explore and PvP button effects are placed 10 units further along z than their
			// buttons. The four currency and social icon glows are placed 5 units lower on z. Both
			// offsets are taken from the current world positions, so the effects do not follow
			// later widget moves.
			var pos = this.m_exploreButton.gameObject.transform.position;
			pos.z  += 10f;
			m_uiEffects[0] = EffectPlayer.Play("fx_ui_dungeon_button", pos);
			
			pos = this.m_pvpButton.gameObject.transform.position;
			pos.z  += 10f;
			m_uiEffects[1] = EffectPlayer.Play("fx_ui_battle_button", pos);
			
			pos = this.m_epImageBox.gameObject.transform.position;
			pos.z  -= 5;
			m_uiEffects[2] = EffectPlayer.Play("fx_ui_glow_shoes_01", pos);
			pos = this.m_cubicImageBox.gameObject.transform.position;
			pos.z  -= 5;
			m_uiEffects[3] = EffectPlayer.Play("fx_ui_glow_cubic_01", pos);
			pos = this.m_goldImageBox.gameObject.transform.position;
			pos.z  -= 5;
			m_uiEffects[4] = EffectPlayer.Play("fx_ui_glow_coin_01", pos);
			pos = this.m_socialImageBox.gameObject.transform.position;
			pos.z  -= 5;
			m_uiEffects[5] = EffectPlayer.Play("fx_ui_glow_heart_01", pos);
		}
	}
}
