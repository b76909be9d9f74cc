using System;
using Shared;
using Shared.Data;
using UnityEngine;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine.Command;
using SharedEngine.Network;
using SharedEngine.UI;
using SharedEngine.States;
using SharedEngine.Game;
using System.Linq;

/// <summary>
/// Guild browser: paged list, search, join request or cancel, guild creation and viewing a guild's
/// details.
/// </summary>
public class UIGuild : StateEventScript 
{
    DataSource<string> m_guildName = new DataSource<string>("", "GuildSearchEdit");

    UIRoot m_uiRoot = null;
    ListBox m_guildListBox = null;
    Button m_refreshButton = null;

    int m_page = 1;
	
	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot> ();
		m_guildListBox = m_uiRoot.FindChild<ListBox>("GuildList");
		m_refreshButton = m_uiRoot.FindChild<Button> ("RefreshButton");
		// 새로고침 버튼
		m_refreshButton.ButtonCallback = (uiElement, dataBinder) =>
		{
			// Taps within the refresh cooldown are ignored, and the timer is reset only when a
			// request really goes out.
			if(MRUpdateTime.Instance[InfoType.GuildRefresh].IsOverTime() == false)
            {
				return;
            }
			MRUpdateTime.Instance[InfoType.GuildRefresh].UpdateLastTime();
			ReqGuildList();
		};

		// 길드 검색 버튼
		Button searchButton = m_uiRoot.FindChild<Button>("SearchButton");
		searchButton.ButtonCallback = new ButtonCallback(OnTouchSearchGuild);

		// 길드 생성 버튼
		Button createButton = m_uiRoot.FindChild<Button>("GuildCreateButton");
		createButton.ButtonCallback = (button,dataBinder) =>
		{
			// 길드 생성 프레임 오픈
			if (MRUtil.IsEnoughItem(MR.BuyType.Gold, MRSettingTable.GuildCreateExpense))
            {
				UIManager.Instance.Open("GuildCreateFrame", null);
            }
			
		};
	}

    public void Start()
    {
		// 서버에 자신이 보낸 길드 가입 요청 리스트 요청
		MRNetwork.GameServer.Enqueue(new PKT_MR_CS_GUILD_JOIN_REQUEST_SENT());
	}

    public override void OnEnableUI()
	{
		m_uiRoot.DataBinder = m_guildName.SelfDataBinder;
		m_guildListBox.DataBinder = Guild.Instance.GuildListDataBinder;

		// 길드 리스트에 보여질 데이터 요청
		ReqGuildList();

	}

    public override void OnDisableUI()
    {
    }

    public override void OnFocus()
    {
		// 길드가 생성되었다면 이전 길드 프레임으로 이동
		if(UserData.Instance.Guild != null)
        {
			CloseSelf();
        }
    }

	public override void OnLostFocus()
	{
	}

	//! 일반적인 종료
	public void CloseSelf()
    {
		UIManager.Instance.Close(m_uiRoot.name);
    }

	// 길드 리스트 요청
	void ReqGuildList()
    {
		var request = new PKT_MR_CS_GUILD_LIST();
		request.page = (short)m_page;
		MRNetwork.GameServer.Enqueue(request, () =>
		{
			// The next refresh asks for a random page from 1 to the highest page the server
			// reported, not the following page.
			m_page = UnityEngine.Random.Range(1, MRResult.GuildListMaxPage + 1);
			// 리스트를 모두 날리고 보냇을경우 처리해줌
			if (string.IsNullOrEmpty(UserData.Instance.JoinSentGuildName))
			{
				UpdateGuildList();
				return;
			}

			// 파인드하고 0번째 리스트에 넣어준다
			var guildBaseInfo = Guild.Instance.Find(UserData.Instance.JoinSentGuildName);
			if(guildBaseInfo != null)
            {
				Guild.Instance.RemoveGuild(guildBaseInfo.Name, false);
				Guild.Instance.InsertGuild(0, guildBaseInfo);
				UpdateGuildList();
				return;
            }

			// 처리할 리스트가 없을 경우 가입중 신청한 리스트를 직접 요청해서 처리해줌
			// 서버에 길드 검색 요청
			var req = new PKT_MR_CS_GUILD_SEARCH();
			req.guildName = UserData.Instance.JoinSentGuildName;
			MRNetwork.GameServer.Enqueue(req, () =>
			{
				if (MRResult.GuildSearchResult == PKT_MR_SC_GUILD_SEARCH.Result.Success)
				{
					// 길드 리스트에 검색한 길드 삽입
					Guild.Instance.InsertGuild(0, Guild.Instance.SearchGuild);
					UpdateGuildList();
				}
				else
				{
					// 길드가 없음 길드 신청중인 길드명 초기화
					UserData.Instance.JoinSentGuildName = string.Empty;
				}
			});

		});
	}

	// 요청을 받은 길드 리스트를 갱신시켜줌
	void UpdateGuildList()
    {
		// Callbacks and images are set again on every row because the list box's children can
		// change to show different guilds.
		foreach(var child in m_guildListBox.Children)
        {
			if(child.DataBinder == null)
            {
				continue;
			}


			// 길드 리스트 Join 버튼
			Button joinButton = child.FindChild<Button>("Add");
			joinButton.ButtonCallback = OnReqGuildJoin;
			var baseInfo = child.DataBinder.Get<GuildBaseInfo>("Self");
			UpdateJoinButtonImage(baseInfo, joinButton);

			// 길드 리스트 홈버턴
			Button homeButton = child.FindChild<Button>("GuildHomeView");
			homeButton.ButtonCallback = OnReqGuildInfo;
		}
	}

	// 길드 Join 버튼의 Image를 갱신
	void UpdateJoinButtonImage(GuildBaseInfo guildBaseInfo, Button button)
    {
		Log.Error(null != guildBaseInfo, "길드 신청 버튼에 BaseInfo Data가 존재하지 않습니다.");

		// 자신이 가입요청한 길드일 경우 true
		bool isJoinSentGuild = !string.IsNullOrEmpty(UserData.Instance.JoinSentGuildName)
			&& guildBaseInfo.Name == UserData.Instance.JoinSentGuildName ? true : false;

		// 가입요청이 되어있는가 안되어있는가에 따라 추가로 변경될 텍스쳐
		string buttonImageName = isJoinSentGuild ? "mp_ui_button_normal02" : "mp_ui_button_normal01";
		string textimageName = isJoinSentGuild ? "mp_ui_text_normal_cancel01" : "mp_ui_text_normal_request01";

		// 텍스쳐 이미지 Get
		ImageBox textImageBox = button.FindChild<ImageBox>("TextImage");

		// 이미지 컴포지터 Get
		ImageCompositor buttonImageCompositor = AssetManager.ImageCompositor.Retrieve(buttonImageName);
		ImageCompositor textImageCompositor = AssetManager.ImageCompositor.Retrieve(textimageName);

		// 이미지 변경
		button.UIRenderer.ChangeImageCompositor(buttonImageCompositor);
		textImageBox.ChangeImage(textImageCompositor);
	}

	// 길드 리스트 조인버튼 Callback
	void OnReqGuildJoin(UIElement uiElement, DataBinder dataBinder)
	{
		if(uiElement.DataBinder == null)
        {
			return;
        }

		var guildBaseInfo = uiElement.DataBinder.Get<GuildBaseInfo>("Self");
		Log.Error(null != guildBaseInfo, "BaseInfo Data가 존재하지 않습니다.");

		// 자신이 가입요청한 길드일 경우 true
		bool isJoinSentGuild = !string.IsNullOrEmpty(UserData.Instance.JoinSentGuildName)
			&& guildBaseInfo.Name == UserData.Instance.JoinSentGuildName ? true : false;
		// 자신이 가입요청한 길드가 아니라면
		if (isJoinSentGuild == false)
		{
			// 가입 요청 또는 길드 생성은 가입요쳥 리스트를 클리어 하기 전까지 하나만 가능
			if (!string.IsNullOrEmpty(UserData.Instance.JoinSentGuildName))
			{
				UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 741);
				return;
			}

			// 길드 가입 요청
			var req = new PKT_MR_CS_GUILD_JOIN_REQUEST_SEND();
			req.guildName = guildBaseInfo.Name;
			MRResult.GuildJoinSendNickName = guildBaseInfo.Name;
			MRNetwork.GameServer.Enqueue(req, () =>
			{
				UpdateJoinButtonImage(guildBaseInfo, uiElement as Button);
			});
		}
		else
		{
			// 길드 가입 요청 취소
			MRNetwork.GameServer.Enqueue(new PKT_MR_CS_GUILD_JOIN_REQUEST_CANCEL(), () =>
			{
				// 가입 요청이 취소되었다면
				if (string.IsNullOrEmpty(UserData.Instance.JoinSentGuildName))
				{
					UpdateJoinButtonImage(guildBaseInfo, uiElement as Button); ;
				}
			});
		}
	}

	// 길드 리스트 홈버턴 Callback
	void OnReqGuildInfo(UIElement uiElement, DataBinder dataBinder)
	{
		Log.Error(null != uiElement.DataBinder, "선택한 버튼에 DataBinder가 존재하지 않습니다.");
		var guildBaseInfo = uiElement.DataBinder.Get<GuildBaseInfo>("Self");
		Log.Error(null != guildBaseInfo, "길드 상세보기 버튼에 BaseInfo Data가 존재하지 않습니다.");

		// 길드 검색 요청
		var search = new PKT_MR_CS_GUILD_SEARCH();
		search.guildName = guildBaseInfo.Name;
		MRNetwork.GameServer.Enqueue(search, () =>
		{
			// 검색 성공
			if (MRResult.GuildSearchResult == PKT_MR_SC_GUILD_SEARCH.Result.Success)
			{
				UIManager.Instance.Open("GuildViewFrame", Guild.Instance.SearchGuild.DataBinder);
			}
			else
			{
				UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 739);
			}
		});
	}

	//! 길드 TextEdit 설정
	void OnTouchSearchGuild(UIElement button, DataBinder dataBinder = null)
	{
		if (string.IsNullOrEmpty(m_guildName.Data))
        {
			return;
		}

		// 입력한 길드명의 길이가 48자 보다 큰 경우
		if (m_guildName.Data.Length > 48)
		{
			UIManager.Instance.OpenInstantMessageBox(736);
            return;
		}

		// 로컬에 저장되어 있는 길드인지 확인
		var guildInfo = Guild.Instance.Find(m_guildName.Data);
		// 길드가 있다면
		if (guildInfo != null)
		{
			Guild.Instance.RemoveGuild(m_guildName.Data, false);
			Guild.Instance.InsertGuild(0, guildInfo);
			return;
		}

		// 서버에 길드 리스트 검색 요청
		var search = new PKT_MR_CS_GUILD_SEARCH_LIST();
		search.guildName = m_guildName.Data;
		MRNetwork.GameServer.Enqueue(search, () =>
		{
			var searchList = Guild.Instance.SearchGuildList;
			// 5개 이상이면 검색 리스트 갱신
			if (5 <= searchList.Count)
            {
				Guild.Instance.ClearGulldList(false);
            }

			// Existing entries are taken out and put back, so a result appears only once and
			// results end up above the other guilds.
			foreach (var item in searchList)
			{
				// 길드 리스트에서 삭제 할 아이템
				GuildBaseInfo oRemoveInfo = Guild.Instance.Find(item.name);
				// 중복되는 길드가 있다면 길드 리스트에서 삭제
				if (oRemoveInfo != null)
                {
					Guild.Instance.RemoveGuild(oRemoveInfo, false);
                }
                else
                {
					// 길드 리스트에 없다면 새로이 생성
					oRemoveInfo = new GuildBaseInfo(item);
				}
				// 지울 데이터를 길드 리스트에 삽입
				Guild.Instance.InsertGuild(0, oRemoveInfo, false);
			}

			// 전부 삽입 후 갱신
			if (searchList.Count != 0)
			{
				Guild.Instance.Notify();
				// 길드 리스트 갱신
				this.UpdateGuildList();
			}
		});
	}

}
