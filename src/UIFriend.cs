/*
 * Drives the friends screen: it binds four friend list boxes to binders owned by the shared
 * UserData friend data, refreshes that data from the game server when a tab is picked and the
 * cached lists are stale, and wires each row's buttons after every refresh. Row actions (request,
 * accept, refuse, cancel, delete, send social point, view deck) queue packets to the game server,
 * often storing the target nickname in MRResult first. The Facebook tab links the account if
 * needed, fetches the invited id list, then shows Facebook friends in pages of 20 copied into a
 * local data source. Prev, next and search work on that page, and m_currentPage and m_maxPage are
 * shared by paging and reset on enable and after each fetch.
 */
using System;
using System.Text.RegularExpressions;
using Shared.Data;
using Shared.Helper;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.NativeBinder;
using SharedEngine.States;
using SharedEngine.UI;
using UnityEngine;

/// <summary>
/// 친구 UI 관련
/// </summary>
public class UIFriend : StateEventScript
{
	/// <summary>
	/// Page size of the Facebook friend list; it sets both the copy range (start page * 20, 20
	/// items) and the m_maxPage computation.
	/// </summary>
	const int CountPerPage = 20;
	// String table ID of the Facebook invite count format; argument 0 is the invite count.
	const int FBInviteCountStringID = 782;
	UIRoot m_uiRoot;
	DataBinder m_dataBinder;
	/// <summary>
	/// Text bound under the key "SearchEdit"; OnSearchFriend reads it as the nickname to look for.
	/// </summary>
	Shared.Data.DataSource<string> m_id = new Shared.Data.DataSource<string>("");
	ListBox m_friendListBox;  //현재 친구 리스트
	ListBox m_reqPossibleListBox; //추가가능 친구 리스트 ('추천'탭)
	ListBox m_recvInvitedListBox; //받은 친구 요청 리스트
	ListBox m_sentReqListBox;  //보낸 친구 요청 리스트 ('요청'탭)
	ImageBox m_friendCntFrame; //현재 친구수 텍스트박스
	Shared.Data.DataSource<string> m_friendCount = new Shared.Data.DataSource<string>(""); //현재 친구수 텍스트
	/// <summary>
	/// Row data of the last clicked row button, overwritten by every row handler; the Yes callback
	/// of OnDeleteFriendCheck and the reply callback of OnSendSocial read it when they run, so they
	/// see whichever row was clicked last.
	/// </summary>
	FriendData m_friendData;

	ListBox m_fbFriendListBox;  //facebook 친구 리스트
	Button m_fbConnectButton;	//facebook 연결버튼
	Button m_inviteRewardButton;	//facebook 리워드 버튼

	//검색을 위한 페이스북 친구 ID
	Shared.Data.DataSource<string> m_searchFacebookID = new Shared.Data.DataSource<string>("");

	//기존페이스북 친구 목록
	Shared.Data.DataSources<FBFriendData> m_fbFriendData = new Shared.Data.DataSources<FBFriendData>("FBFriendList");

	//현재 페이지
	int m_currentPage = 0;
	/// <summary>
	/// Highest zero-based page index, so paging keeps m_currentPage within 0..m_maxPage.
	/// </summary>
	int m_maxPage = 0;
	/// <summary>
	/// Bound under "InviteCountString"; cleared on enable and on every tab switch, and filled only
	/// by UpdateFBInviteCount.
	/// </summary>
	Shared.Data.DataSource<string> m_countString = new Shared.Data.DataSource<string>("");

	/// <summary>
	/// Built on first use and then reused; the keys are the names the UI elements use to read and
	/// write the four string data sources, and OnEnableUI installs this same instance on the root
	/// every time.
	/// </summary>
	DataBinder DataBinder
	{
		get
		{
			if (m_dataBinder == null)
			{
				m_dataBinder = new DataBinder();
				m_dataBinder.SetDelegator("SearchEdit", m_id.Delegator);
				m_dataBinder.SetDelegator("FriendCountString", m_friendCount.Delegator);
				m_dataBinder.SetDelegator("InviteCountString", m_countString.Delegator);
				m_dataBinder.SetDelegator("FBSearchEdit", m_searchFacebookID.Delegator);
			}
			return m_dataBinder;
		}
	}

	/// <summary>
	/// Caches the named children once and attaches the fixed callbacks; the per-row button
	/// callbacks are attached later by the Update*ListBox methods, which run after the row data
	/// changes.
	/// </summary>
	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot>();
		m_friendCntFrame = m_uiRoot.FindChild<ImageBox>("FriendCntFrame");
		m_friendListBox = m_uiRoot.FindChild<ListBox>("Friends");
		m_reqPossibleListBox = m_uiRoot.FindChild<ListBox>("ReqPossibleList");
		m_recvInvitedListBox = m_uiRoot.FindChild<ListBox>("RecvRequestList");
		m_sentReqListBox = m_uiRoot.FindChild<ListBox>("SentRequestList");

		var tab = m_uiRoot.FindChild<Tab>("RecommendTab");
		// The tab control found as "RecommendTab" reports every selection here; OnFriendTab
		// dispatches on the selected tab's name.
		tab.SelectedTabCallback = OnFriendTab;

		var searchButton = m_uiRoot.FindChild<Button>("SearchButton");
        searchButton.ButtonCallback = OnSearchFriend;

        m_fbFriendListBox = m_uiRoot.FindChild<ListBox>("FBFriendList");
        m_fbConnectButton = m_uiRoot.FindChild<Button>("FacebookConnectButton");
        m_inviteRewardButton = m_uiRoot.FindChild<Button>("InviteRewardButton");
        m_inviteRewardButton.ButtonCallback = OnInviteReward;

        var searchFBFriendButton = m_uiRoot.FindChild<Button>("FBSearchButton");
        searchFBFriendButton.ButtonCallback = OnFBFriendSearch;

        var prevFBFriendButton = m_uiRoot.FindChild<Button>("PrevButton");
        prevFBFriendButton.ButtonCallback = OnPrevFBFriend;

        var nextFBFriendButton = m_uiRoot.FindChild<Button>("NextButton");
        nextFBFriendButton.ButtonCallback = OnNextFBFriend;
    }

	public override void OnEnableUI()
	{
		m_uiRoot.DataBinder = DataBinder;
		// The friend list boxes use binders owned by the UserData singleton, so list contents
		// follow that shared data and this screen only adds row callbacks on top.
		m_friendListBox.DataBinder = SingleTon<UserData>.Instance.Friend.FriendDataBinder;
		m_reqPossibleListBox.DataBinder = SingleTon<UserData>.Instance.Friend.CandidateFriendDataBinder;
		m_recvInvitedListBox.DataBinder = SingleTon<UserData>.Instance.Friend.InvitedDataBinder;
		m_sentReqListBox.DataBinder = SingleTon<UserData>.Instance.Friend.InviteDataBinder;
		m_fbFriendListBox.DataBinder = m_fbFriendData.DataBinder;
        m_currentPage = 0;
        // Example: 0 friends gives 0; 20 gives 19 / 20 = 0; 21 gives 1; 45 gives 44 / 20 = 2, so
        // pages 0, 1 and 2 hold 20, 20 and 5 friends.
        m_maxPage = SingleTon<FBFriends>.Instance.FBFriendsCount == 0 ? 0 : (SingleTon<FBFriends>.Instance.FBFriendsCount - 1) / CountPerPage;
        m_fbConnectButton.IsActive = false;
        m_countString.Data = "";

        // On the iPhone player the Facebook invite tab is hidden.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            var tap = m_uiRoot.FindChild<Tab>("FBInviteListTab");
            tap.IsActive = false;
            m_fbConnectButton.IsActive = false;
        }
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

	//close Layer
	public void CloseSelf()
	{
		UIManager.Instance.CloseLastLayer();
	}

	//친구탭 갱신
	void UpdateFriendTab(Action action)
	{
		// Runs action once, after the lists have been refreshed if they are stale. When the
		// AllFriend timer has expired it queues three list requests, and in their callback it also
		// fetches received requests if the InvitedFriend timer has expired. Otherwise it calls
		// action at once. Received requests are therefore refreshed only when the full list is
		// stale as well.
		if (SingleTon<MRUpdateTime>.Instance[InfoType.AllFriend].IsOverTime() == true)
		{
			MRNetwork.GameServer.Enqueue(
			     new PKT_MR_CS_FRIEND_LIST(),
			     new PKT_MR_CS_FRIEND_LIST_RECOMMENDED(),
				 new PKT_MR_CS_FRIEND_LIST_REQUEST_SENT(),
			     () =>
				{
					if (SingleTon<MRUpdateTime>.Instance[InfoType.InvitedFriend].IsOverTime() == true)
					{
						// The InvitedFriend timestamp is set before its request is queued, while
						// the AllFriend one below is set inside the first batch's callback.
						SingleTon<MRUpdateTime>.Instance[InfoType.InvitedFriend].UpdateLastTime();

						MRNetwork.GameServer.Enqueue(
						 new PKT_MR_CS_FRIEND_LIST_REQUEST_RECEIVED(),
						() =>
						   {
							   action();
						   });
					}
					else
					{
						action();
					}
					SingleTon<MRUpdateTime>.Instance[InfoType.AllFriend].UpdateLastTime();
				});
		}
		else
		{
			action();
		}
	}

	//친구탭 눌린 경우
	void OnFriendTab(Tab tab, string name)
	{
		// Resets the shared widgets for every tab; the Facebook case then hides the count frame
		// and may show the connect or reward button.
		m_friendCntFrame.IsActive = true;
		m_inviteRewardButton.IsActive = false;
		m_fbConnectButton.IsActive = false;
		m_countString.Data = "";

		switch (name)
		{
			case "FriendListTab":
				{
					//친구 리스트
					UpdateFriendTab(() => UpdateFriendListBox());
					break;
				}
			case "RecommendTab":
				{
					//추천 친구 리스트
					UpdateFriendTab(() => UpdateCandidateFriendListBox());
					break;
				}
			case "RecvListTab":
				{
					//받은 초대 리스트
					UpdateFriendTab(() => UpdateRecvInviteListBox());
					break;
				}
			case "SentListTab":
				{
					//보낸 초대 리스트
					UpdateFriendTab(() => UpdateSentInviteListBox());
					break;
				}
			case "FBInviteListTab":
				{
                    m_friendCntFrame.IsActive = false;

                    // When not linked, nothing is fetched yet: the connect button is shown, and
                    // its callback links the account, saves the flag, then runs the same fetch as
                    // the linked branch.
                    if (!LocalSaveData.Instance.isFacebookLinked)
                    {
                        m_fbConnectButton.IsActive = true;
                        m_fbConnectButton.ButtonCallback = (button, dataBinder) =>
                        {
                            UIManager.Instance.OpenIndicator();
                            FacebookLink.Do(LocalSaveData.Instance.isFacebookLinked, delegate (bool isResult)
                            {
                                UIManager.Instance.CloseIndicator();

                                if (!isResult)
                                    return;

                                LocalSaveData.Instance.isFacebookLinked = true;
                                // The flag is saved as soon as the link succeeds, so the
                                // isFacebookLinked checks in search and paging pass from then on.
                                LocalSaveData.Save();

                                MRNetwork.GameServer.Enqueue(new PKT_MR_CS_FACEBOOK_FRIEND_INVITED_FBID_LIST(), () =>
                                {
                                    m_currentPage = 0;

                                    // Paging is reset and recomputed here because the Facebook
                                    // friend count may have changed with the fetch.
                                    m_maxPage = SingleTon<FBFriends>.Instance.FBFriendsCount == 0 ? 0 : (SingleTon<FBFriends>.Instance.FBFriendsCount - 1) / CountPerPage;
                                    m_inviteRewardButton.IsActive = true;
                                    m_fbConnectButton.IsActive = false;

                                    // Copies the first page (start 0, up to 20 items) into
                                    // m_fbFriendData before the rows are rewired and the invite
                                    // count text is set.
                                    SingleTon<FBFriends>.Instance.CopyFBFriend(m_fbFriendData, m_currentPage * CountPerPage, CountPerPage);

                                    UpdateFBFriendListBox();
                                    UpdateFBInviteCount();
                                });
                            });
                        };
                    }
                    else
                    {
                        UIManager.Instance.OpenIndicator();
                        // Passes true for the already-linked flag; on failure the indicator closes
                        // and nothing is fetched.
                        FacebookLink.Do(true, delegate (bool isResult)
                        {
                            UIManager.Instance.CloseIndicator();

                            if (!isResult)
                                return;

                            MRNetwork.GameServer.Enqueue(new PKT_MR_CS_FACEBOOK_FRIEND_INVITED_FBID_LIST(), () =>
                            {
                                m_currentPage = 0;
                                                               
                                m_maxPage = SingleTon<FBFriends>.Instance.FBFriendsCount == 0 ? 0 : (SingleTon<FBFriends>.Instance.FBFriendsCount - 1) / CountPerPage;
                                m_inviteRewardButton.IsActive = true;

                                SingleTon<FBFriends>.Instance.CopyFBFriend(m_fbFriendData, m_currentPage * CountPerPage, CountPerPage);

                                UpdateFBFriendListBox();
                                UpdateFBInviteCount();
                            });
                        });
                    }
					break;
				}
		}
	}


	//친구 검색
	void OnSearchFriend(UIElement button, DataBinder dataBinder = null)
	{
		// Empty text and the player's own nickname (compared ignoring case) are dropped without
		// any message.
		if (string.IsNullOrEmpty(m_id.Data) || string.Compare(SingleTon<UserData>.Instance.Nickname, m_id.Data, true) == 0)
			return;

		int length = (int)m_id.Data.Length;
		// Accepts 3 to 18 characters made only of CJK ideographs in the two listed ranges, ASCII
		// letters and digits, and not containing a filtered word; for example "ab" is too short
		// and "abc_1" fails on the underscore. Every rejection shows the same message box.
		if (length < 3 || 18 < length
		   || Regex.IsMatch(m_id.Data, @"^[\u4e00-\u9fa5\uf900-\ufa2da-zA-Z0-9]*$") == false
		   || FilteringWordTable.IsContains(m_id.Data))
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, 311, 21, null, null, null);
			return;
		}

		// Already a friend, so no search is sent.
		if (SingleTon<UserData>.Instance.Friend.FindFriend(m_id.Data) != null)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 397, 21, null, null, null);
			return;
		}

		//추천목록에 이미 있다면, 추천목록 최상위로 LRU 갱신
		if(SingleTon<UserData>.Instance.Friend.FindCandidateFriend(m_id.Data) is FriendData findFriendData)
		{
			Shared.UnityDebug.Log.Always($"이미 추천목록에 있습니다. : {m_id.Data}");

			SingleTon<UserData>.Instance.Friend.RemoveCandidatedFriend(m_id.Data, false);
			SingleTon<UserData>.Instance.Friend.InsertCandidateFriend(0, findFriendData, true);

			return;
		}

		Shared.UnityDebug.Log.Always($"추천목록에 없습니다. : {m_id.Data}");

		// Otherwise the server is asked, and the reply callback rewires the candidate rows so any
		// new row gets its buttons.
		MRNetwork.GameServer.Enqueue(
		  new PKT_MR_CS_FRIEND_SEARCH() { nickName = m_id.Data },
		  () =>
		  {
			  UpdateCandidateFriendListBox();
		  });
	}

	//친구 요청
	void OnReqAddFriend(UIElement button, DataBinder dataBinder = null)
	{
		// Each row's binder exposes its FriendData under the key "Self".
		m_friendData = dataBinder.Get<FriendData>("Self");

		//오픈한 추천 목록에 친구가 있는 경우 리스트에서 바로 지움
		if (SingleTon<UserData>.Instance.Friend.FindFriend(m_friendData.Nickname) != null)
		{
			SingleTon<UserData>.Instance.Friend.RemoveCandidatedFriend(m_friendData.Nickname, true);
            SingleTon<UserData>.Instance.Friend.RemoveCandidatedFriend(MRResult.LastRequestFriendNickname, true);
            return;
		}
		else if (SingleTon<UserData>.Instance.Friend.FindInviteFriend(m_friendData.Nickname) != null)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 399, 21, null, null, null);
			return;
		}
		else if(SingleTon<UserData>.Instance.Friend.FindInvitedFriend(m_friendData.Nickname) != null)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 400, 21, null, null, null);
			return;
		}

		var packet = new PKT_MR_CS_FRIEND_REQUEST();
        packet.friendNickName = m_friendData.Nickname;
        // The nickname is stored in MRResult.LastRequestFriendNickname before sending; the
        // already-friend branch above also removes that stored name from the candidates.
        MRResult.LastRequestFriendNickname = m_friendData.Nickname;

        MRNetwork.GameServer.Enqueue(packet,
		   () =>
		   {
			   // The reply callback rewires the sent-request rows, where the new request appears.
			   UpdateSentInviteListBox();
		   });
	}

	//덱 보기
	void OnViewFriendDeck(UIElement button, DataBinder dataBinder = null)
	{
		m_friendData = dataBinder.Get<FriendData>("Self");

		var packet = new PKT_MR_CS_FRIEND_CARD_INFO();
        // Only stores the nickname in MRResult.SelectedNickname and queues the request; nothing on
        // this screen reacts to the reply.
        MRResult.SelectedNickname = m_friendData.Nickname;
		packet.friendNickName = m_friendData.Nickname;

		MRNetwork.GameServer.Enqueue(packet);
	}

	//요청 거절
	void OnRefusal(UIElement button, DataBinder dataBinder = null)
	{
		m_friendData = dataBinder.Get<FriendData>("Self");

		var packet = new PKT_MR_CS_FRIEND_REQUEST_REFUSAL();
		packet.friendNickName = m_friendData.Nickname;

		MRNetwork.GameServer.Enqueue(packet);
	}

	//요청 수락
	void OnAccept(UIElement button, DataBinder dataBinder = null)
	{
		// Accepting is blocked once the friend count reaches 30; the same 30 is the denominator of
		// the count text in UpdateFriendListBox.
		if (SingleTon<UserData>.Instance.Friend.FriendCount >= 30)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 398, 21, null, null, null);
			return;
		}

		m_friendData = dataBinder.Get<FriendData>("Self");

		var packet = new PKT_MR_CS_FRIEND_ACCEPT();
        MRResult.LastAcceptFriendNickname = m_friendData.Nickname;
		packet.friendNickName = m_friendData.Nickname;

		// After the reply, the friend rows are rewired and the friend count text is refreshed.
		MRNetwork.GameServer.Enqueue(
				packet,
				() =>
				{
					UpdateFriendListBox();
				});
	}

	//요청 삭제
	void OnInviteCancel(UIElement button, DataBinder dataBinder = null)
	{
		m_friendData = dataBinder.Get<FriendData>("Self");

		var packet = new PKT_MR_CS_FRIEND_REQUEST_CANCEL();
		packet.friendNickName = m_friendData.Nickname;

		MRResult.LastCancelFriendNickname = m_friendData.Nickname;

		MRNetwork.GameServer.Enqueue(packet);
	}

	//친구 삭제 확인
	void OnDeleteFriendCheck(UIElement button, DataBinder dataBinder)
	{
		m_friendData = (FriendData)dataBinder.Get<FriendData>("Self");
		// Nothing is sent until Yes is chosen; the Yes callback reads m_friendData at that moment.
		UIManager.Instance.OpenMessageBoxYesNo(
												"MessageBoxYesNo", 0, 426, 21, 14, (okButton, okDataBinder) =>
												{
													var packet = new PKT_MR_CS_FRIEND_DELETE();
                                                    MRResult.LastDeleteFriendNickname = m_friendData.Nickname;
                                                    packet.friendNickName = m_friendData.Nickname;

													MRNetwork.GameServer.Enqueue(packet,
														() =>
														{
															UpdateFriendListBox();
														});
												}, null, null
											);
	}

	//소셜 포인트 요청
	void OnSendSocial(UIElement button, DataBinder dataBinder)
	{
		m_friendData = (FriendData)dataBinder.Get<FriendData>("Self");

		//소셜 선물 가능여부 체크
		if (m_friendData.isAbleToSocial == false)
			return;

		var packet = new PKT_MR_CS_SEND_SOCIAL_POINT();
		packet.friendNickName = m_friendData.Nickname;

		MRNetwork.GameServer.Enqueue(
				packet,
				() =>
				{
					//버튼 비활성화
					if (m_friendData.isAbleToSocial == false)
					{
						button.UIRenderer.ChangeImageCompositor(AssetManager.ImageCompositor.Retrieve("mp_ui_button_difficulty03"));
					}
				});
	}

	//친구 갱신
	void UpdateFriendListBox()
	{
		// Rows with no binder are skipped; every other row gets its three button callbacks, and
		// the send button's image follows that row's isAbleToSocial.
		foreach (UIElement element in m_friendListBox.Children)
		{
			if (element.DataBinder != null)
			{
				//덱보기 버튼
				Button btn = element.FindChild<Button>("DackViewButton");
				btn.ButtonCallback = OnViewFriendDeck;

				//친구삭제버튼
				btn = element.FindChild<Button>("DeleteButton");
				btn.ButtonCallback = OnDeleteFriendCheck;

				//소셜 요청버튼
				btn = element.FindChild<Button>("SendButton");
				btn.ButtonCallback = OnSendSocial;

				if (btn.DataBinder.Get<FriendData>("Self").isAbleToSocial == false)
				{
					//버튼 비활성화
					btn.UIRenderer.ChangeImageCompositor(AssetManager.ImageCompositor.Retrieve("mp_ui_button_difficulty03"));
				}
				else
				{
					btn.UIRenderer.ChangeImageCompositor(AssetManager.ImageCompositor.Retrieve("mr_ui_button_send01"));
				}
			}
		}

		//친구수 표시
		m_friendCount.Data = string.Format("{0}/{1}", SingleTon<UserData>.Instance.Friend.FriendCount, 30);
	}

	//request 요청 리스트
	void UpdateSentInviteListBox()
	{
		foreach (UIElement element in m_sentReqListBox.Children)
		{
			if (element.DataBinder != null)
			{
				//친구요청 취소 버튼
				var btn = element.FindChild<Button>("CancelButton");
				btn.ButtonCallback = OnInviteCancel;
			}
		}
	}

	//받은 친구 요청 리스트
	void UpdateRecvInviteListBox()
	{
		foreach (UIElement element in m_recvInvitedListBox.Children)
		{
			if (element.DataBinder != null)
			{
				//거절버튼
				var btn = element.FindChild<Button>("NoButton");
				btn.ButtonCallback = OnRefusal;

				//수락버튼
				btn = element.FindChild<Button>("OKButton");
				btn.ButtonCallback = OnAccept;
			}
		}
	}

	//친구 추천 리스트
	void UpdateCandidateFriendListBox()
	{
		foreach (UIElement element in m_reqPossibleListBox.Children)
		{
			if (element.DataBinder != null)
			{
				//덱보기 버튼
				var btn = element.FindChild<Button>("DeckViewButton");
				btn.ButtonCallback = OnViewFriendDeck;

				//친구요청버튼
				btn = element.FindChild<Button>("Add");
				btn.ButtonCallback = OnReqAddFriend;
			}
		}
	}

	//리워드 버튼
	void OnInviteReward(UIElement button, DataBinder dataBinder = null)
	{
		UIManager.Instance.Open("FBFriendRewardFrame");
	}

	//페이스북 친구 찾기
	void OnFBFriendSearch(UIElement button, DataBinder dataBinder = null)
	{
        // Search works only while linked and on non-empty text.
        if (!LocalSaveData.Instance.isFacebookLinked)
            return;
        if (string.IsNullOrEmpty(m_searchFacebookID.Data))
			return;

        var result = SingleTon<FBFriends>.Instance.FindAll(m_searchFacebookID.Data);
        if (result == null || result.Count == 0)
			return;

        // Each match moves to the front of the current page's data source without notifying, so
        // the last match ends on top. Example: page [A, B, C] with matches [C, D]: C is found,
        // removed and reinserted, giving [C, A, B]; D is new and inserted, giving [D, C, A, B].
        foreach (var fbFriendData in result)
        {
            var findFriendData = m_fbFriendData.Find(rhs => rhs.Nickname == fbFriendData.Nickname);
            if(findFriendData == null)
            {
                m_fbFriendData.Insert(0, fbFriendData, false);
            }
            else
            {
                m_fbFriendData.Remove(fbFriendData, false);
                m_fbFriendData.Insert(0, fbFriendData, false);
            }
        }

        // One notify after all the moves, instead of one per insert or remove.
        m_fbFriendData.Notify();

        UpdateFBFriendListBox();
    }

	//이전 친구 목록 
	void OnPrevFBFriend(UIElement button, DataBinder dataBinder = null)
	{
        if (!LocalSaveData.Instance.isFacebookLinked)
            return;

        // Clamped at 0, and the next button below is clamped at m_maxPage. Example with 45
        // friends: next from page 2 stays on page 2, which copies from start 40.
        m_currentPage = Mathf.Max(0, m_currentPage-1);

        SingleTon<FBFriends>.Instance.CopyFBFriend(m_fbFriendData, m_currentPage * CountPerPage, CountPerPage);

        UpdateFBFriendListBox();
    }

	//다음 친구 목록
	void OnNextFBFriend(UIElement button, DataBinder dataBinder = null)
	{
        if (!LocalSaveData.Instance.isFacebookLinked)
            return;

        m_currentPage = Mathf.Min(m_maxPage, m_currentPage+ 1);

        SingleTon<FBFriends>.Instance.CopyFBFriend(m_fbFriendData, m_currentPage * CountPerPage, CountPerPage);

        UpdateFBFriendListBox();
    }

	//facebook 친구 초대하기
	void OnInviteFBFriend(UIElement button, DataBinder dataBinder = null)
	{
		// At 100 or more invites, no further invites are sent and an instant message is shown.
		if(100 <= SingleTon<FBFriends>.Instance.InviteCount)
		{
			UIManager.Instance.OpenInstantMessageBox(783);
			return;
		}

        var fbFriendData = dataBinder.Get<FBFriendData>("Self");
        // A row already marked invited does nothing.
        if (fbFriendData.IsInvited)
            return;

        Debug.Log("m_friendData.FBUserID : " + fbFriendData.UserID);
        UIManager.Instance.OpenIndicator();
        // The indicator stays open until the platform invite returns. On success the invite packet
        // carries the friend's MD5String, and only if MRResult.IsFBInviteSuccess is set after the
        // reply is the row marked invited, its images swapped and the count text updated. A
        // failure at either step leaves the row unchanged.
        CalsaNexFacebook.InviteApp("我的怪物派對", "Play 我的怪物派對 Together..!!", fbFriendData.UserID, (bool isSuccess) =>
		{
            UIManager.Instance.CloseIndicator();
            if (!isSuccess)
                return;
            var packet = new PKT_MR_CS_FACEBOOK_FRIEND_INVITE();
			packet.facebookTokenMD5 = fbFriendData.MD5String;
			MRNetwork.GameServer.Enqueue(packet, () =>
			{
				//버튼 비활성화
                if (MRResult.IsFBInviteSuccess == false)
                    return;

                button.UIRenderer.ChangeImageCompositor(AssetManager.ImageCompositor.Retrieve("mp_ui_button_normal03"));

				ImageBox imageButton = button.FindChild<ImageBox>("TextImage");
				imageButton.UIRenderer.ChangeImageCompositor(AssetManager.ImageCompositor.Retrieve("mp_ui_text_small_invitecomplete01"));
                fbFriendData.IsInvited = true;
                UpdateFBInviteCount();
            });
        });
	}

	//FBFriendList 갱신
	void UpdateFBFriendListBox()
	{
		// Notify runs before the loop, so the rows are walked after the data source has announced
		// its current contents.
		m_fbFriendData.Notify();
		foreach (UIElement element in m_fbFriendListBox.Children)
		{
			if (element.DataBinder != null)
			{
				//친구요청버튼
				var btn = element.FindChild<Button>("Add");
				btn.ButtonCallback = OnInviteFBFriend;

                var friendData = element.DataBinder.Get<FBFriendData>("Self");
                Shared.UnityDebug.Log.Error((null != friendData), "UpdateFBFriendListBox Error!! FriendData가 존재하지 않음");
                string path = string.Empty;
				string textPath = string.Empty;

                // The images follow IsInvited and match the ones OnInviteFBFriend sets after a
                // successful invite, so a page reloaded later keeps the invited look.
                if(friendData.IsInvited)
				{
					path = "mp_ui_button_normal03";
					textPath = "mp_ui_text_small_invitecomplete01";
				}
				else
				{
                    path = "mp_ui_button_normal01";
                    textPath = "mp_ui_text_small_invite01";
                }

                var imageComp = AssetManager.ImageCompositor.Retrieve(path);
				btn.UIRenderer.ChangeImageCompositor(imageComp);

				var imageButton = btn.FindChild<ImageBox>("TextImage");
				imageComp = AssetManager.ImageCompositor.Retrieve(textPath);
				imageButton.ChangeImage(imageComp);
			}
		}
	}

	void UpdateFBInviteCount()
	{
        string result = "";
        // The string table entry is the format text, and InviteCount fills its argument 0.
        StringTable.GetProperty(FBInviteCountStringID, ref result);
        m_countString.Data = string.Format(result, SingleTon<FBFriends>.Instance.InviteCount);
    }
}
