/*
 * Runs the mailbox screen, with lists of posts, coupons and notes bound to the Post and Note data
 * on UserData. Opening or refreshing clears the local data, asks the server again, and sets the
 * row buttons' callbacks in the response callback, after the rows exist. Refresh requests are
 * rate-limited by timestamps kept from Awake. Accepting checks item count limits first: some
 * failures stop with a message, and others ask whether to accept anyway. When an accepted post is
 * a gamble, a coroutine plays the animation and then opens a result window, which shows the item
 * and tells the chat server about it.
 */
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine.Command;
using SharedEngine.UI;
using UnityEngine;
using MR;
using Time = UnityEngine.Time;
using System.Collections.Generic;

public class UIPost : SharedEngine.States.StateEventScript
{	
	/// <summary>
	/// Seconds of summed frame time between Post.UpdateRemainingTime calls; the other two are
	/// passed with a stored timestamp to MRUtil.IsTimeOver.
	/// </summary>
	private const float UpdateInterval = 10f;
	private const int RefreshInterval = 80;
	private const int RefreshIntervalNote = 5;

	private UIRoot m_uiRoot = null;
	private ListBox m_postListBox = null;
	private ListBox m_couponListBox = null;
	private ListBox m_noteListBox = null;
	/// <summary>
	/// Set by OnAcceptPostButton and read later by AcceptPost and its server callback, so it holds
	/// whichever post's button was pressed last.
	/// </summary>
	private PostData m_acceptPostData = null;
	private NoteData m_selectedNoteData = null;
	private float m_deltaTime = 0;
	private float m_lastRefreshTime = 0f;
	private float m_lastNoteRefreshTime = 0f;
	/// <summary>
	/// Holds the Result coroutine's registration, which Result sets back to null when it finishes.
	/// </summary>
	private CoroutineCommand m_resultCommand = null;
	private string m_resultUIName = "";
	
	public void Awake()
	{		
		m_uiRoot = base.GetComponent<UIRoot>();
		m_postListBox = m_uiRoot.FindChild<ListBox>("PostList");
		m_couponListBox = m_uiRoot.FindChild<ListBox>("CouponList");
		m_noteListBox = m_uiRoot.FindChild<ListBox>("NoteList");

		// Both refresh timestamps start at Awake, so a refresh right after the screen is created
		// is held back by the same interval checks.
		m_lastRefreshTime = Time.realtimeSinceStartup;
		m_lastNoteRefreshTime = Time.realtimeSinceStartup;
	}

	public override void OnEnableUI()
	{	
		m_postListBox.DataBinder = SingleTon<UserData>.Instance.Post.PostDataBinder;
		m_couponListBox.DataBinder = SingleTon<UserData>.Instance.Post.CouponDataBinder;
		m_noteListBox.DataBinder = SingleTon<UserData>.Instance.Note.DataBinder;
		// Data is cleared after binding, and the joint NOTE_INFO and POST_INFO request refills it;
		// the callback then sets button callbacks on the rows that now exist.
		SingleTon<UserData>.Instance.Post.Clear(false);
		SingleTon<UserData>.Instance.Note.Clear(false);

		MRNetwork.GameServer.Enqueue(new PKT_MR_CS_NOTE_INFO(), new PKT_MR_CS_POST_INFO(), delegate {		
			UpdatePostListBox();
			UpdateNoteListBox();
			ActiveIcon();
		});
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
	}
	
	public void Update()
	{
		m_deltaTime += Time.deltaTime;

		if (UpdateInterval < m_deltaTime)
		{
			// The counter is reset to zero, not reduced, so any time past 10 seconds is dropped;
			// remaining time updates about every 10 seconds or a bit more.
			m_deltaTime = 0.0f;
			SingleTon<UserData>.Instance.Post.UpdateRemainingTime();
		}
	}

	public void CloseSelf()
	{
		UIManager.Instance.Close("PostFrame");
	}

	public void OnAcceptAll()
	{
		// Checks in order: no posts does nothing, no post of a stackable type shows message 419,
		// and any type whose total fails its count check asks yes/no before AcceptPostAll. Only
		// when all pass does it accept at once.
		if ( SingleTon<UserData>.Instance.Post.Count == 0 )
		{
			return;
		}
		if ( !IsExistStackItem() )
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 419, 21);
			return;
		}
		if ( false == IsValidItemCount (ItemType.EP) )
		{
			UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 415, 247, 14, AcceptPostAll );
			return;
		}
		if ( false == IsValidItemCount (ItemType.Cubic)  )
		{
			UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 415, 247, 14, AcceptPostAll );
			return;
		}
		if ( false == IsValidItemCount (ItemType.RP) )
		{
			UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 415, 247, 14, AcceptPostAll );
			return;
		}
		if ( false == IsValidItemCount (ItemType.BP) )
		{
			UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 415, 247, 14, AcceptPostAll );
			return;
		}
		if ( false == IsValidItemCount (ItemType.SocialPoint) )
		{
			UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 415, 247, 14, AcceptPostAll );
			return;
		}
		AcceptPostAll(null, null);
	}

	public void OnRefreshPost()
	{
		// Pressing again before the interval has passed since the last refresh does nothing, and
		// the timestamp is not moved.
		if( !MRUtil.IsTimeOver(m_lastRefreshTime, RefreshInterval ))
		{
			return;
		}
		m_lastRefreshTime = Time.realtimeSinceStartup;

		SingleTon<UserData>.Instance.Post.Clear(false);

		MRNetwork.GameServer.Enqueue(new PKT_MR_CS_REFRESH_POST(), new PKT_MR_CS_POST_INFO(), delegate {
			UpdatePostListBox();
			ActiveIcon();
		});
	}

	public void OnRefreshNote()
	{
		if( !MRUtil.IsTimeOver(m_lastNoteRefreshTime, RefreshIntervalNote ))
		{
			return;
		}
		m_lastNoteRefreshTime = Time.realtimeSinceStartup;
		
		SingleTon<UserData>.Instance.Note.Clear(false);
		MRNetwork.GameServer.Enqueue(new PKT_MR_CS_NOTE_INFO(), delegate {
			UpdateNoteListBox();
			ActiveIcon();
		});
	}

	public void OnSendNote()
	{
		UIManager.Instance.Open("SendNoteFrame", null, true);
	}

	private void OnDeleteNote( 
		UIElement uiElement, 
		DataBinder dataBinder = null )
	{
		// The note comes from the row's binder under "Self". The delete packet is sent only after
		// confirmation, and no callback redraws the list here.
		m_selectedNoteData = dataBinder.Get<NoteData>( "Self" );

		UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 526, 21, 14, delegate(
			UIElement okButton, 
			DataBinder okDataBinder )
		{
			PKT_MR_CS_DELETE_NOTE deleteNote = new PKT_MR_CS_DELETE_NOTE();
			deleteNote.noteKey = m_selectedNoteData.UID;
			MRNetwork.GameServer.Enqueue( deleteNote );
		}
		);
	}

	private void OnOpenNote( 
		UIElement uiElement, 
		DataBinder dataBinder = null )
	{
		m_selectedNoteData = dataBinder.Get<NoteData>( "Self" );

		// A one-off binder with only "ContentString" feeds the opened RecvNoteFrame, and its close
		// button is replaced to close that frame by name.
		DataBinder contentDataBinder = new DataBinder();
		DataSource<string> content = new DataSource<string>( "" );
		content.Data = m_selectedNoteData.Content;
		contentDataBinder.SetDelegator<string>( "ContentString", content.Delegator );
		UIRoot uiRoot = UIManager.Instance.Open( "RecvNoteFrame", contentDataBinder );
		Button closeButton = uiRoot.FindChild<Button>( "CloseButton" );
		closeButton.ButtonCallback = 
			delegate( UIElement button, DataBinder buttonDataBinder)
		{
			UIManager.Instance.Close( "RecvNoteFrame" );
		};
	}

	private void OnAcceptPostButton( 
		UIElement uiElement, 
		DataBinder dataBinder = null )
	{
		m_acceptPostData = dataBinder.Get<PostData>("Self");

		Log.Error( null != m_acceptPostData, "PostData가 존재하지 않습니다.");
		// Expired posts are ignored without a message.
		if( m_acceptPostData.IsExpire )
		{
			return;
		}
		int stringTableNumber = 0;
		switch ( m_acceptPostData.ItemType )
		{
		// Gamble posts check the limit for the item type of the gamble's data, not for the post's
		// own type.
		case ItemType.Gamble:
		{
			GambleData gambleData = SingleTon<Gamble>.Instance.FindData(m_acceptPostData.ItemID);
			bool canClear = UserData.IsValidItemCount( gambleData.ItemType, m_acceptPostData.ItemCount, out stringTableNumber );
			if ( false == canClear)
			{
				UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, stringTableNumber, 21);
				return;
			}
			break;
		}
		// For characters, cardmons and gems, failing the limit is a hard stop that shows the
		// string the check returned.
		case ItemType.Character:
		case ItemType.Cardmon:
		case ItemType.Gem:
		{
			bool canClear = UserData.IsValidItemCount( m_acceptPostData.ItemType, m_acceptPostData.ItemCount, out stringTableNumber );
			if ( false == canClear)
			{
				UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, stringTableNumber, 21);
				return;
			}
			break;
		}
		case ItemType.EP:
		case ItemType.RP:
		// Any other type that fails only warns: confirming the yes/no box still calls AcceptPost.
		default:
		{
			bool canClear = UserData.IsValidItemCount( m_acceptPostData.ItemType, m_acceptPostData.ItemCount, out stringTableNumber );
			if ( false == canClear)
			{
				UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 415, 247, 14, AcceptPost );
				return;
			}
			break;
		}
		}
		AcceptPost(null, null);		
	}

	private void AcceptPost( 
		UIElement element, 
		DataBinder dataBinder = null )
	{
		// The VIP grade is saved before the request so the callback can spot a change. On a change
		// it registers "grade" for message 472 and asks for VIP info again.
		int prevVipGrade = SingleTon<UserData>.Instance.VipGrade;
		PKT_MR_CS_ACCEPT_POST acceptPost = new PKT_MR_CS_ACCEPT_POST();
		acceptPost.postKey = m_acceptPostData.UID;
		MRNetwork.GameServer.Enqueue( acceptPost, delegate {
			ActiveIcon();
			if(prevVipGrade != SingleTon<UserData>.Instance.VipGrade)
			{
				StringMap.RegisterString("grade", SingleTon<UserData>.Instance.VipGrade.ToString());
				UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 472, 21);
				MRNetwork.GameServer.Enqueue(new PKT_MR_CS_VIP_INFO());
			}

			// Non-gamble posts end with a short message. A gamble reads MRResult.AcceptedPostItem,
			// and only a character, cardmon or gem gets the animation and result coroutine.
			if (ItemType.Gamble != m_acceptPostData.ItemType)
			{
				UIManager.Instance.OpenInstantMessageBox(332, 0);
				return;
			}

			ItemData itemData = MRResult.AcceptedPostItem;
			if (itemData is CharacterData)
			{
				GlobalData.AniUIType = AnimationUIType.Gamble;
				UIManager.Instance.Open("AnimationFrame");
				m_resultCommand = SingleTon<CoroutineManager>.Instance.Register(Result(ItemType.Character, itemData as CharacterData), SharedEngine.Timer.TimerType.Unity, true);
			}
			else if (itemData is CardmonData)
			{
				GlobalData.AniUIType = AnimationUIType.Gamble;
				UIManager.Instance.Open("AnimationFrame");
				m_resultCommand = SingleTon<CoroutineManager>.Instance.Register(Result(ItemType.Cardmon, itemData as CardmonData), SharedEngine.Timer.TimerType.Unity, true);

			}
			else if (itemData is GemData)
			{
				GlobalData.AniUIType = AnimationUIType.Gamble;
				UIManager.Instance.Open("AnimationFrame");
				m_resultCommand = SingleTon<CoroutineManager>.Instance.Register(Result(ItemType.Gem, itemData as GemData), SharedEngine.Timer.TimerType.Unity, true);
			}
		});
	}

	private void AcceptPostAll( 
		UIElement element, 
		DataBinder dataBinder = null )
	{
		int prevVipGrade = SingleTon<UserData>.Instance.VipGrade;
		PKT_MR_CS_ACCEPT_POST_ALL acceptPostAll = new PKT_MR_CS_ACCEPT_POST_ALL();
		acceptPostAll.ignoreOverflow = 1;
		// The post list is cleared before the accept-all request; the POST_INFO that follows
		// refills it before the callback rewires the buttons.
		SingleTon<UserData>.Instance.Post.Clear(false);
		MRNetwork.GameServer.Enqueue( acceptPostAll, new PKT_MR_CS_POST_INFO(), delegate {
			if(prevVipGrade != SingleTon<UserData>.Instance.VipGrade)
			{
				StringMap.RegisterString("grade", SingleTon<UserData>.Instance.VipGrade.ToString());
				UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 472, 21);
				MRNetwork.GameServer.Enqueue(new PKT_MR_CS_VIP_INFO());
			}
			UpdatePostListBox();			
			ActiveIcon();
			
		});
	}

	private void UpdateNoteListBox()
	{
		// Only rows with a binder are set up. Notes with content also pass the Content text box's
		// clipped index for 1 to ChangeLastString.
		foreach( UIElement uiElement in m_noteListBox.Children )
		{
			if( uiElement.DataBinder != null )
			{
				Button deleteButton = uiElement.FindChild<Button>( "DeleteButton" );
				deleteButton.ButtonCallback = OnDeleteNote;
				Button openButton = uiElement.FindChild<Button>( "OpenNoteButton" );
				openButton.ButtonCallback = OnOpenNote;
				
				NoteData noteData = uiElement.DataBinder.Get<NoteData>( "Self" );
				if( false == string.IsNullOrEmpty(noteData.Content) )
				{
					UnityTextBox noteTextBox = uiElement.FindChild<UnityTextBox>( "Content" );
					noteData.ChangeLastString( noteTextBox.GetClippedStringIndex(1) );
				}
			}
		}
	}

	private void UpdatePostListBox()
	{
		// Post and coupon rows both send their accept button to OnAcceptPostButton, which reads
		// the row's "Self" PostData.
		foreach( UIElement uiElement in m_postListBox.Children )
		{
			if( uiElement.DataBinder != null )
			{
				Button acceptButton = uiElement.FindChild<Button>( "AcceptButton" );
				acceptButton.ButtonCallback = OnAcceptPostButton;
			}
		}
		foreach( UIElement uiElement in m_couponListBox.Children )
		{
			if( uiElement.DataBinder != null )
			{
				Button acceptButton = uiElement.FindChild<Button>( "AcceptButton" );
				acceptButton.ButtonCallback = OnAcceptPostButton;
			}
		}
	}

	private IEnumerator<CoroutinePhase> Result(ItemType itemType, ItemData data )
	{           
		// Waits 2.5 seconds for the animation, opens the white frame, waits 0.2 seconds more, then
		// shows the result.
		yield return Suspend.Do(2.5f);
		UIManager.Instance.Open("WhiteFrame", null, false);
		yield return Suspend.Do( 0.2f );

		OpenPostGambleResultUI(itemType, data);
		m_resultCommand = null;
	}	
	
	private void OpenPostGambleResultUI( ItemType itemType, ItemData data)
	{		
		// Gems use the second result layout and bind GemFrame. Characters and cardmons share
		// CharacterFrame and are also drawn as actors.
		m_resultUIName = ItemType.Gem == itemType ? "PostGambleResult_02" : "PostGambleResult_01";
		UIRoot resultUI = UIManager.Instance.Open( m_resultUIName );
		Button button = resultUI.FindChild<Button>( "CloseButton" );
		button.ButtonCallback = OnPostGambleUIClose;

		if (ItemType.Character == itemType)
		{
			Canvas characterFrame = resultUI.FindChild<Canvas>("CharacterFrame");
			characterFrame.DataBinder = data.DataBinder;
			SingleTon<RenderActorManager>.Instance.SetVisible(data as ActorData);
		}
		else if (ItemType.Cardmon == itemType)
		{
			Canvas cardmonFrame = resultUI.FindChild<Canvas>("CharacterFrame");
			cardmonFrame.DataBinder = data.DataBinder;
			SingleTon<RenderActorManager>.Instance.SetVisible(data as ActorData);
		}
		else if (ItemType.Gem == itemType)
		{
			Canvas gemFrame = resultUI.FindChild<Canvas>("GemFrame");
			GemData gemData = data as GemData;
			gemFrame.DataBinder = gemData.DataBinder;
		}

		// The chat server gets the item type and ID for every result type shown.
		MRNetwork.ChatServer.SendGambleMsg(itemType, data.ItemID);
	}

	private void OnPostGambleUIClose( 
		UIElement button, 
		DataBinder dataBinder )
	{		
		// Hides the drawn actors before closing the top layer, the result window.
		SingleTon<RenderActorManager>.Instance.SetAllInvisible();
		UIManager.Instance.CloseLastLayer();
	}

	private bool IsExistStackItem()
	{
		// Returns true at the first post whose type is one of the six listed, and false for an
		// empty list.
		foreach ( PostData postData in SingleTon<UserData>.Instance.Post.Datas )
		{
			switch (postData.ItemType)
			{
			case ItemType.EP:
			case ItemType.Cubic:
			case ItemType.RP:
			case ItemType.BP:
			case ItemType.SocialPoint:
			case ItemType.Gold:
				return true;
			default:
				break;
			}
		}

		return false;
	}

	private bool IsValidItemCount( ItemType itemType )
	{
		// Adds up ItemCount across posts of the given type; for example, EP posts of 100 and 50
		// ask UserData.IsValidItemCount about 150. A type with no posts passes at once.
		int total = 0;
		foreach ( PostData postData in SingleTon<UserData>.Instance.Post.Datas )
		{
			if ( postData.ItemType == itemType)
			{
				total += postData.ItemCount;
			}
		}
		if (0 == total )
		{
			return true;
		}

		int stringTableNumber = 0 ;
		return UserData.IsValidItemCount( itemType , total, out stringTableNumber );
	}

	private void ActiveIcon()
	{		

	}
}
