/*
 * Keeps the player's account state in one singleton: currencies, regenerating EP/BP/RP, the
 * character, cardmon and gem inventories, the deck, VIP grade and collection rewards. Currencies,
 * the nickname, the countdown strings and the VIP image reach the UI through a lazily built
 * DataBinder, so assigning a property updates whatever is bound to that key. For EP, BP and RP, a
 * SetNext*Time method stores the next refill time and an Update*Time method credits overdue points
 * up to the table cap and rewrites the countdown text. Add* methods wrap server records into
 * inventory items, record them in Collection and re-sort once per call. The static checks let
 * callers test costs and caps before changing anything.
 */
using System.Collections.Generic;
using Shared.Helper;
using SharedEngine.Game;
using Shared.Data;
using Shared;
using SharedEngine.UI;


/// <summary>
/// Lives for the whole session through SingleTon, and the private constructor keeps it to one
/// instance, so the UserData.Instance calls inside its own methods reach this same object.
/// </summary>
class UserData : SingleTon<UserData>
{
	private DataBinder		m_dataBinder			= null;
	private bool			m_isExistPVPReward		= false;
	/// <summary>
	/// Next refill moments for EP, BP and RP, compared against the local clock by the Update*Time
	/// methods.
	/// </summary>
	private System.DateTime	m_nextEPTime;
	private System.DateTime	m_nextBPTime;
	private System.DateTime	m_nextRPTime;
	private System.DateTime	m_firstPurchaseEventTime;

	private Inventory<CharacterData> m_characterInv = new Inventory<CharacterData>(InventoryType.Character);
	private Inventory<CardmonData>	m_cardmonInv	= new Inventory<CardmonData>(InventoryType.Cardmon);
	private Inventory<GemData>		m_gemInv		= new Inventory<GemData>(InventoryType.Gem);

	private CryptoInt		m_gold					= new CryptoInt( 0 );
	private CryptoInt		m_cubic					= new CryptoInt( 0 );
	private CryptoInt		m_socialPoint			= new CryptoInt( 0 );
	private CryptoInt		m_ep					= new CryptoInt( 0 );
	private CryptoInt		m_bp					= new CryptoInt( 0 );
	private CryptoInt		m_rp					= new CryptoInt( 0 );
	private CryptoInt		m_vipGrade				= new CryptoInt( 0 );
	private CryptoInt		m_vipPoint				= new CryptoInt( 0 );
	private CryptoInt		m_attendanceCount		= new CryptoInt( 0 );
	private CryptoInt     	m_highScore				= new CryptoInt( 0 );
	private CryptoInt		m_remainChallengeCount	= new CryptoInt( 0 );

	/// <summary>
	/// Collection ids, filled by AddCollectionReward and cleared by ClearRewardList; duplicates are
	/// kept.
	/// </summary>
	private List<short>		m_collectionRewardList	= new List<short>();

	private DataSource<string> m_nickName			= new DataSource<string>( "" );
	private DataSource<string> m_joinSentGuildName	= new DataSource<string>( "" );
	private DataSource<string> m_epLeftTimeString	= new DataSource<string>( "" );
	private DataSource<string> m_bpLeftTimeString	= new DataSource<string>( "" );
	private DataSource<string> m_rpLeftTimeString	= new DataSource<string>( "" );

	private DataSource<ImageCompositor> m_vipGradeImage = new DataSource<ImageCompositor>( null );

	private Deck			m_deck					= new Deck();
	private Friend			m_friend				= new Friend();
	private Post			m_post					= new Post();
	private Note			m_note					= new Note();


	private UserData()	{}

	/// <summary>
	/// Built on first access and then reused, so every caller shares one binder. The vip point,
	/// attendance, high score, challenge count and guild-name values are not bound to it.
	/// </summary>
	public DataBinder DataBinder
	{
		get
		{
			if ( null == m_dataBinder ) 
			{
				m_dataBinder = new DataBinder();
				m_dataBinder.SetDelegator( "GoldNumber",		m_gold.Delegator );
				m_dataBinder.SetDelegator( "CubicNumber",		m_cubic.Delegator );
				m_dataBinder.SetDelegator( "SocialNumber",		m_socialPoint.Delegator );
				m_dataBinder.SetDelegator( "EPNumber",			m_ep.Delegator );
				m_dataBinder.SetDelegator( "BPNumber",			m_bp.Delegator );
				m_dataBinder.SetDelegator( "RPNumber",			m_rp.Delegator );
				m_dataBinder.SetDelegator( "NicknameString",	m_nickName.Delegator );
				m_dataBinder.SetDelegator( "BPLeftTimeString",	m_bpLeftTimeString.Delegator );
				m_dataBinder.SetDelegator( "EPLeftTimeString",	m_epLeftTimeString.Delegator );
				m_dataBinder.SetDelegator( "RPLeftTimeString",	m_rpLeftTimeString.Delegator );
				m_dataBinder.SetDelegator( "VIPGradeImage",		m_vipGradeImage.Delegator );
			}
			return m_dataBinder;
		}
	}

	public Inventory<CharacterData> CharacterInven	{ get { return m_characterInv; } }
	public Inventory<CardmonData>	CardmonInven	{ get { return m_cardmonInv; } }
	public Inventory<GemData>		GemInven		{ get { return m_gemInv; } }
	
	public string ID { get; set; }
	public string Password { get; set; }

	public int EP																		{ get { return m_ep.Data; }					set { m_ep.Data = value; } }
	public int BP																		{ get { return m_bp.Data; }					set { m_bp.Data = value; } }
	public int RP																		{ get { return m_rp.Data; }					set { m_rp.Data = value; } }
	public int Gold																		{ get { return m_gold.Data; }				set { m_gold.Data = value; } }
	public int Cubic																	{ get { return m_cubic.Data; }				set { m_cubic.Data = value; } }
	public int Social																	{ get { return m_socialPoint.Data; }		set { m_socialPoint.Data = value; } }
	public int HighScore																{ get { return m_highScore.Data; }			set { m_highScore.Data = value; } }
	public int RemainChallengeCount														{ get { return m_remainChallengeCount.Data; } set { m_remainChallengeCount.Data = value; } }
	public string GetRemainChallengeCountText											{ get { return m_remainChallengeCount.Data.ToString(); } }
	public bool IsPostExists															{ get; set; }
	public bool IsReview																{ get; set; }
	public string Nickname																{ get { return m_nickName.Data; }			set { m_nickName.Data = value; } }
	public string JoinSentGuildName														{ get { return m_joinSentGuildName.Data; }	set { m_joinSentGuildName.Data = value; } }
	/// <summary>
	/// Goes through SetVIPGrade so the bound grade image changes together with the number.
	/// </summary>
	public int VipGrade																	{ get { return m_vipGrade.Data; }			set { SetVIPGrade( value ); } }
	public int VipPoint																	{ get { return m_vipPoint.Data; }			set { m_vipPoint.Data = value; } }
	public int AttendanceCount															{ get { return m_attendanceCount.Data; }	set { m_attendanceCount.Data = value; } }

	public MR.Collection Collection { get; set; }
	public MR.Collection Collection25
	{
		get;
		set;
	}
	public MR.Collection Collection40
	{
		get;
		set;
	}

	public GuildInfo Guild { get; set; }
	
	public Deck Deck
	{
		get
		{
			// Slot 0 of character slot group 0 decides whether the player has built a deck at all.
			DeckSlot[] slots = m_deck.GetCharacterSlot(0);
			// 이전 게임상태가 없고 0번 덱슬롯이 비어있으면 샘풀덱을 내준다
			if ( slots[0].IsEmpty && null == GlobalData.PreviousGameState )
			{
				// Has a side effect despite being a getter: each read in this state resets the
				// saved deck choice to 0 and returns a deck built by MRUtil.GetSampleDeck instead
				// of m_deck.
				LocalSaveData.Instance.selectedDeckIndex = 0;
				return MRUtil.GetSampleDeck( "Global/character", "Global/cardmon" );
			}
			return m_deck;
		}
	}

	public Friend Friend
	{
		get
		{
			return m_friend;
		}
	}

	public	Post	Post
	{
		get
		{
			return m_post;
		}
	}

	public	Note	Note
	{
		get
		{
			return m_note;
		}
	}
	
	public MR.PVPInfo PVPInfo
	{
		get;
		set;
	}

	public bool IsExistPVPReward
	{
		get { return m_isExistPVPReward; }
		set { m_isExistPVPReward = value; }
	}

	public System.DateTime FirstPurchaseEventTime
	{
		get { return m_firstPurchaseEventTime; }
		set { m_firstPurchaseEventTime = value; }
	}

	public bool IsValidFirstPurchaseEvent
	{
		// True only while the event time is still ahead and no first-purchase info has been
		// recorded.
		get { return IsValidFirstPurchaseTime && !IsExistFirstPurchaseInfo; }
	}

	public bool IsExistFirstPurchaseInfo
	{
		get;
		set;
	}

	public bool IsValidFirstPurchaseTime
	{
		get 
		{ 
			// DateTime ticks are 100 ns, so 10,000,000 ticks is one second. The event counts as
			// valid only while more than one second is left; exactly one second left, or any time
			// past, gives false.
			if( (m_firstPurchaseEventTime - Shared.Helper.SingleTon<MRTimer>.Instance.ServerTime).Ticks <= 10000000L )
				return false; 

			return true;
		}
	}

	public void SetNextBPTime( System.DateTime time, short leftTime )
	{
		// Adds 5 to the server's remaining value before storing, so the point is credited a little
		// after the server's moment; for example, leftTime 120 stores time plus 125.
		m_nextBPTime = MRUtil.AddSeconds( time, leftTime + 5 );

		UpdateBPTime();
	}

	public void SetNextEPTime( System.DateTime time, short leftTime )
	{
		m_nextEPTime = MRUtil.AddSeconds( time, leftTime + 5 );

		UpdateEPTime();
	}

	public void SetNextRPTime( System.DateTime time, short leftTime )
	{
		m_nextRPTime = MRUtil.AddSeconds(time, leftTime + 5);

		UpdateRPTime();
	}

	public void UpdateEPTime()
	{
		// A DateTime field that was never set holds MinValue. Starting from now here gives the
		// loop below a real base time, so it cannot credit points from a date far in the past.
		if( m_nextEPTime == System.DateTime.MinValue )
		{
			// 로그인을 하면 댄다.
			m_nextEPTime = System.DateTime.Now;
		}

		// Credits one point for each interval that has already passed. Each pass adds 1 EP and
		// moves the next time on by 600, so if the stored time is three intervals overdue and EP
		// is well under InitEP, three points are added. The loop also stops once EP reaches
		// InitEP, so regeneration never goes past the cap.
		while( MRSettingTable.InitEP > EP && MRUtil.IsExpireTime( m_nextEPTime ) )
		{
			++EP;
			m_nextEPTime = MRUtil.AddSeconds( m_nextEPTime, 600 );
		}

		if( EP < MRSettingTable.InitEP )
		{
			System.TimeSpan leftTime = (m_nextEPTime - System.DateTime.Now);
			// Only the Minutes and Seconds parts are shown, so any hours in the span are left out
			// of the text.
			m_epLeftTimeString.Data	= string.Format( "{0:00}:{1:00}", leftTime.Minutes, leftTime.Seconds );
		}
		else
		{
			// At or above the cap there is no countdown; the bound text shows Constant.MaxString
			// instead.
			m_epLeftTimeString.Data = Constant.MaxString;
		}
	}

	public void UpdateBPTime()
	{
		// Same catch-up rule as EP, but each point takes 1200. Unlike EP, there is no MinValue
		// guard here before the loop.
		while( MRSettingTable.InitBP > BP && MRUtil.IsExpireTime( m_nextBPTime ) )
		{
			++BP;
			m_nextBPTime = MRUtil.AddSeconds( m_nextBPTime, 1200 );
		}

		if( BP < MRSettingTable.InitBP )
		{
			System.TimeSpan leftTime = (m_nextBPTime - System.DateTime.Now);
			m_bpLeftTimeString.Data	= string.Format( "{0:00}:{1:00}", leftTime.Minutes, leftTime.Seconds );
		}
		else
		{
			m_bpLeftTimeString.Data = Constant.MaxString;
		}
	}
	
	public void UpdateRPTime()
	{
		// RP follows the BP rule: one point per passed 1200 interval until InitRP is reached.
		while( MRSettingTable.InitRP > RP && MRUtil.IsExpireTime( m_nextRPTime ) )
		{
			++RP;
			m_nextRPTime = MRUtil.AddSeconds(m_nextRPTime, 1200);
		}

		if( RP < MRSettingTable.InitRP )
		{
			
			System.TimeSpan leftTime = ( m_nextRPTime - System.DateTime.Now );
			m_rpLeftTimeString.Data = string.Format("{0:00}:{1:00}", leftTime.Minutes, leftTime.Seconds);
		}
		else
		{
			m_rpLeftTimeString.Data = Constant.MaxString;
		}
	}

	/// <summary>
	/// Overwrites the amount with the server's value. For EP, BP and RP it also re-runs the timer
	/// update, so the countdown text and cap state match the new value. Any other type only logs an
	/// error and changes nothing.
	/// </summary>
	public void SetData( MR.ItemType itemType, int value )
	{
		switch( itemType )
		{
		case MR.ItemType.Gold:		Gold = value;															break;
		case MR.ItemType.Cubic:		Cubic = value;															break;
		case MR.ItemType.SocialPoint:		Social = value;															break;
		case MR.ItemType.EP:		EP = value;		UpdateEPTime();											break;
		case MR.ItemType.BP:	BP = value;		UpdateBPTime();											break;
		case MR.ItemType.RP:	RP = value;		UpdateRPTime();											break;
		default:									Shared.UnityDebug.Log.Error("UserData SetData Error!!!");		break;
		};
	}

	/// <summary>
	/// Returns true when the player holds at least itemCount; for example, Gold 500 with a cost of
	/// 500 passes and 501 fails. messageID is filled for each known type whether or not the check
	/// passes. Unknown types give false with id 0.
	/// </summary>
	public static bool IsEnoughItem( MR.ItemType itemType, int itemCount, out int messageID )
	{
		switch( itemType )
		{
		case MR.ItemType.Cubic:
			{
				messageID = 317;
				return ( itemCount > UserData.Instance.Cubic ) ? false : true;
			} 
			
		case MR.ItemType.Gold:
			{
				messageID = 316;
				return ( itemCount > UserData.Instance.Gold ) ? false : true;
			}

		case MR.ItemType.SocialPoint:
			{
				messageID = 329;
				return ( itemCount > UserData.Instance.Social ) ? false : true;
			}

		case MR.ItemType.EP:
			{
				messageID = 346;
				return ( itemCount > UserData.Instance.EP ) ? false : true;
			}
			
		case MR.ItemType.BP:
			{
				messageID = 347;
				return ( itemCount > UserData.Instance.BP ) ? false : true;
			}

		case MR.ItemType.RP:
			{
				messageID = 465;
				return ( itemCount > UserData.Instance.RP ) ? false : true;
			}

		default:
			{
				messageID = 0;
				return false;
			}
		}
	}

	/// <summary>
	/// Adds into a long so a large addItemCount cannot overflow int before the comparison. A total
	/// equal to the cap still passes because every test is strictly greater. For example, Gold
	/// 99,999,990 plus 10 gives 100,000,000, which is above the cap and returns false with id 360.
	/// Types without a case, RP among them, always pass with id 0.
	/// </summary>
	public static bool IsValidItemCount( MR.ItemType itemType, long addItemCount, out int messageID )
	{
		// 소모성 재화에 따른 최대 갯수 검사
		switch( itemType )
		{
		case MR.ItemType.SocialPoint:
			{ 
				// 사교포인트
				long finalCount = UserData.Instance.Social + addItemCount;
				if( finalCount > MRSettingTable.MaxSocialPoint )
				{
					messageID = 358;
					return false;
				}
				break;
			}
		case MR.ItemType.Cubic:
			{
				// 캐쉬(큐빅)
				long finalCount = UserData.Instance.Cubic + addItemCount;
				if( finalCount > 99999999 )
				{
					messageID = 359;
					return false;
				}
				break;
			}
		case MR.ItemType.Gold:
			{ 
				// 골드
				long finalCount = UserData.Instance.Gold + addItemCount;
				if ( finalCount > 99999999 )
				{
					messageID = 360;
					return false;
				}
				break;
			}
		// Inventory caps count items held, not the amount in a stack: 100 cardmons, 50 characters,
		// 50 gems.
		case MR.ItemType.Cardmon:
			{
				// 카드몬
				long finalCount = UserData.Instance.CardmonInven.ItemCount + addItemCount;
				if( finalCount > 100 )
				{
					messageID = 361;
					return false;
				}
				break;
			}

		case MR.ItemType.Character:
			{
				// 캐릭터
				long finalCount = UserData.Instance.CharacterInven.ItemCount + addItemCount;
				if( finalCount > 50 )
				{
					messageID = 362;
					return false;
				}
				break;

			}

		case MR.ItemType.Gem:
			{
				// 젬
				long finalCount = UserData.Instance.GemInven.ItemCount + addItemCount;
				if( finalCount > 50 )
				{
					messageID = 363;
					return false;
				}
				break;

			}

		case MR.ItemType.EP:
			{ 
				// 에너지
				long finalCount = UserData.Instance.EP + addItemCount;
				if( finalCount > 20000 )
				{
					messageID = 364;
					return false;
				}
				break;
			}
		case MR.ItemType.BP:
			{ 
				// 배틀포인트
				long finalCount = UserData.Instance.BP + addItemCount;
				if( finalCount > 20000 )
				{
					messageID = 365;
					return false;
				}
				break;
			}

		default:
			break;
		}

		messageID = 0;
		return true;
	}

	/// <summary>
	/// Takes full character records from the server. A null array yields an empty list, but the
	/// inventory is still sorted.
	/// </summary>
	public System.Collections.Generic.List<ItemData> AddCharacter( params MR.Character[] characters )
	{
		System.Collections.Generic.List<ItemData> datas = new System.Collections.Generic.List<ItemData>();

		if( null != characters )
		{
			foreach( var character in characters )
			{
				var characterData = new CharacterData( character );
				// Items are added without notification, and the inventory is sorted once after the
				// loop rather than after each add.
				UserData.Instance.CharacterInven.AddItem( characterData, false );

				// registered is 1-based, with 0 meaning not in a deck, so the deck slot index is
				// registered minus 1.
				if( 0 != character.registered )
				{
					m_deck.SetCharacter( character.registered - 1, character.uid );
				}
			
				datas.Add( characterData );

				// Collection must already be assigned; these helpers dereference it for every
				// added item.
				AddCharacterCollection( characterData );
			}
		}

		UserData.Instance.CharacterInven.Sort( GlobalData.InvenSortType );
		return datas;
	}

	/// <summary>
	/// The AddedItem overload carries no deck position, so it never changes the deck.
	/// </summary>
	public System.Collections.Generic.List<ItemData> AddCharacter( params MR.AddedItem[] characters )
	{
		System.Collections.Generic.List<ItemData> datas = new System.Collections.Generic.List<ItemData>();

		if( null != characters )
		{
			foreach( var character in characters )
			{
				var characterData = new CharacterData( character );
				UserData.Instance.CharacterInven.AddItem( characterData, false );
				datas.Add( characterData );

				AddCharacterCollection( characterData );
			}
		}

		UserData.Instance.CharacterInven.Sort( GlobalData.InvenSortType );
		return datas;
	}

	/// <summary>
	/// Builds a fresh character at level 1 from just uid and itemID. isNotify is passed to the
	/// inventory, unlike the bulk overloads, which always pass false.
	/// </summary>
	public ItemData AddCharacter( long uid, int itemID, bool isNotify = false )
	{
		CharacterData character = new CharacterData( itemID, 1, 0, 0, uid, null );
		UserData.Instance.CharacterInven.AddItem( character, isNotify );

		AddCharacterCollection( character );

		UserData.Instance.CharacterInven.Sort( GlobalData.InvenSortType );
		
		return character;
	}

	/// <summary>
	/// Same flow as the character overload: wrap, add silently, place in deck slot registered minus
	/// 1 when non-zero, record the collection, then sort once.
	/// </summary>
	public System.Collections.Generic.List<ItemData> AddCardmon( params MR.Cardmon[] cardmons )
	{
		System.Collections.Generic.List<ItemData> datas = new System.Collections.Generic.List<ItemData>();
		
		if( null != cardmons )
		{
			foreach( var cardmon in cardmons )
			{
				var cardmonData = new CardmonData( cardmon );
				UserData.Instance.CardmonInven.AddItem( cardmonData, false );

				if( 0 != cardmon.registered )
				{
					m_deck.SetCardmon( cardmon.registered - 1, cardmon.uid );
				}

				datas.Add( cardmonData ) ;

				AddCardmonCollection( cardmonData );
			}
		}

		UserData.Instance.CardmonInven.Sort( GlobalData.InvenSortType );
		return datas;
	}

	public System.Collections.Generic.List<ItemData> AddCardmon( params MR.AddedItem[] cardmons )
	{
		System.Collections.Generic.List<ItemData> datas = new System.Collections.Generic.List<ItemData>();
		
		if( null != cardmons )
		{
			foreach( var cardmon in cardmons )
			{
				var cardmonData = new CardmonData( cardmon );
				UserData.Instance.CardmonInven.AddItem( cardmonData, false );

				datas.Add( cardmonData ) ;

				AddCardmonCollection( cardmonData );
			}
		}

		UserData.Instance.CardmonInven.Sort( GlobalData.InvenSortType );
		return datas;
	}

	public ItemData AddCardmon( long uid, int itemID, bool isNotify = false )
	{
		// A new cardmon starts at level 1; the other constructor arguments are passed as 0, 0,
		// false and null.
		CardmonData cardmon = new CardmonData( itemID, 1, 0, 0, uid, false, null );
		UserData.Instance.CardmonInven.AddItem( cardmon, isNotify );

		AddCardmonCollection( cardmon );

		UserData.Instance.CardmonInven.Sort( GlobalData.InvenSortType );

		return cardmon;
	}

	/// <summary>
	/// Records the cardmon's collection id and then refreshes the level reward on the same
	/// OriginProperty, so the reward state follows the collection change.
	/// </summary>
	private void AddCardmonCollection( CardmonData cardmonData )
	{
		Collection.AddCardmon( ( short )cardmonData.OriginProperty.collectionID );
		cardmonData.OriginProperty.UpdateLevelReward();
	}
	
	/// <summary>
	/// Same as the cardmon helper, but reads Property instead of OriginProperty.
	/// </summary>
	private void AddCharacterCollection( CharacterData characterData )
	{
		Collection.AddCharacter( ( short )characterData.Property.collectionID );
		characterData.Property.UpdateLevelReward();
	}
		
	/// <summary>
	/// Gems skip collection tracking and sort by GlobalData.GemSortType instead of InvenSortType.
	/// </summary>
	public System.Collections.Generic.List<ItemData> AddGem( params MR.Gem[] gems )
	{
		System.Collections.Generic.List<ItemData> datas = new System.Collections.Generic.List<ItemData>();
		
		if( null != gems )
		{
			foreach( var gem in gems )
			{
				var gemData = new GemData( gem );
				UserData.Instance.GemInven.AddItem( gemData, false );

				datas.Add( gemData );
			}
		}

		UserData.Instance.GemInven.Sort( GlobalData.GemSortType );
		return datas;
	}

	public System.Collections.Generic.List<ItemData> AddGem( params MR.AddedItem[] gems )
	{
		System.Collections.Generic.List<ItemData> datas = new System.Collections.Generic.List<ItemData>();
		
		if( null != gems )
		{
			foreach( var gem in gems )
			{
				var gemData = new GemData( gem );
				UserData.Instance.GemInven.AddItem( gemData, false );

				datas.Add( gemData );
			}
		}

		UserData.Instance.GemInven.Sort( GlobalData.GemSortType );
		return datas;
	}

	public ItemData AddGem( long uid, int itemID, bool isNotify = false )
	{
		GemData gem = new GemData( itemID, uid );
		UserData.Instance.GemInven.AddItem( gem, isNotify );

		UserData.Instance.GemInven.Sort( GlobalData.GemSortType );
		return gem;
	}
	
	/// <summary>
	/// Applies the server's level and experience changes to items already held, looked up by UID.
	/// Types other than Character and Cardmon are skipped.
	/// </summary>
	public void ModifyActorData( MR.ChangedItem[ ] changedItems )
	{
		if ( null == changedItems ) 
			return;
		
		for( int i = 0; i < changedItems.Length; ++i )
		{
			var changedItem = changedItems[ i ];
			switch( changedItem.itemType )
			{ 
			case MR.ItemType.Character:
				{       
					CharacterData characterData = UserData.Instance.CharacterInven.GetItem( changedItem.itemUID );
					characterData.Level			= changedItem.itemLevel;
					characterData.TotalExp		= changedItem.itemExp;
				} 
				break;
			
			case MR.ItemType.Cardmon:
				{
					CardmonData	cardmonData		= UserData.Instance.CardmonInven.GetItem( changedItem.itemUID );
					cardmonData.Level			= changedItem.itemLevel;
					cardmonData.TotalExp		= changedItem.itemExp;
					// Cardmons also refresh their transform icon after the level change.
					cardmonData.UpdateTransformIcon();
				} 
				break;
			};
		}
	}

	void SetVIPGrade( int value )
	{
		m_vipGrade.Data = value;
		m_vipGradeImage.Data = MRUtil.GetVIPGradeImage( value );
	}

	public void ClearRewardList()
	{
		m_collectionRewardList.Clear();
	}

	/// <summary>
	/// Appends every id given, even ones already in the list; ContaindCollectionReward only asks
	/// whether an id is present.
	/// </summary>
	public void AddCollectionReward( params short[] collectionIDs )
	{
		m_collectionRewardList.AddRange( collectionIDs );
	}

	public bool ContaindCollectionReward( short collectionID )
	{
		return m_collectionRewardList.Contains( collectionID );
	}
}
