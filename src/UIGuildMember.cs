/*
 * Runs the guild member screen. Awake wires the fixed buttons and the tab callback, and OnEnableUI
 * binds the guild data, shows tabs by the local player's guild position and asks the server for
 * received join requests. OnMemberList fills whichever tab is selected and wires each row's
 * buttons. Row actions build a packet, record the target nickname or skill ID in the static
 * MRResult, and enqueue it, and response callbacks read MRResult or UserData to decide what to
 * update on screen. Position checks run inside handlers as well as when tabs and buttons are set
 * up.
 */
using UnityEngine;
using System.Xml.Serialization;
using Shared;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine.Game;
using SharedEngine.UI;
using SharedEngine.States;
using MR;

public class UIGuildMember : StateEventScript {
	private UIRoot m_uiRoot;
	private ListBox m_memberListBox;
	private ListBox m_buffSkillListBox;
	private ListBox m_memberAddListBox;
	private ListBox m_memberAdminListBox;

	// Guild
	public void Awake() {
		m_uiRoot = GetComponent<UIRoot>();
		m_memberListBox = m_uiRoot.FindChild<ListBox>("MemberList");
		m_buffSkillListBox = m_uiRoot.FindChild<ListBox>("BuffList");
		m_memberAddListBox = m_uiRoot.FindChild<ListBox>("MemberAddList");
		m_memberAdminListBox = m_uiRoot.FindChild<ListBox>("MemberAdminList");

		Button markButton = m_uiRoot.FindChild<Button>("ChangeMarkButton");
		markButton.ButtonCallback = ChangeMark;

		Button noticeButton = m_uiRoot.FindChild<Button>("ChangeNoticeButton");
		noticeButton.ButtonCallback = ChangeNotice;

		Button donationButton = m_uiRoot.FindChild<Button>("GiveButton");
		donationButton.ButtonCallback = Donation;

		Button withdrawButton = m_uiRoot.FindChild<Button>("DropButton");
		withdrawButton.ButtonCallback = WithdrawGuild;

		Button joinGuildDefense = m_uiRoot.FindChild<Button>("StartDefense");
		// Opens the defense frame with no position check.
		joinGuildDefense.ButtonCallback = (button, dataBinder) => {
			UIManager.Instance.Open("GuildDefenseFrame", null);
		};

		Tab tab = m_uiRoot.FindChild<Tab>("GuildMember");
		// OnMemberList receives the selected tab's name and switches on it to fill the matching
		// list.
		tab.SelectedTabCallback = OnMemberList;
	}

	public override void OnEnableUI() {
		m_uiRoot.DataBinder = SingleTon<UserData>.Instance.Guild.DataBinder;

		Tab adminTab = m_uiRoot.FindChild<Tab>("GuildMemberManager");
		Tab addTab = m_uiRoot.FindChild<Tab>("GuildMemberAdd");

		ImageBox changeMarkTextImage = m_uiRoot.FindChild<ImageBox>("ChangeMarkTextImage");

		// The player's own position, looked up by nickname, decides visibility: the admin tab
		// shows for Master only, and the add tab and mark-change label show for any position other
		// than Normal.
		GuildPosition myPosition = SingleTon<UserData>.Instance.Guild.GetMemberPosition(SingleTon<UserData>.Instance.Nickname);
		adminTab.IsActive = GuildPosition.Master == myPosition;
		bool activeState = GuildPosition.Normal != myPosition;
		addTab.IsActive = activeState;
		changeMarkTextImage.IsActive = activeState;

		// Received join requests are requested each time the screen is enabled, with no update
		// timer.
		MRNetwork.GameServer.Enqueue(
			new PKT_MR_CS_GUILD_JOIN_REQUEST_RECEIVED()
			);
	}

	public override void OnDisableUI() {
	}

	public override void OnFocus() {
	}

	public override void OnLostFocus() {
	}

	public void CloseSelf() {
		UIManager.Instance.Close(m_uiRoot.name);
	}

	void ChangeMark(UIElement button, DataBinder dataBinder = null) {
		// The mark button itself stays active for Normal members, so this position check is what
		// turns them away.
		GuildPosition myPosition = SingleTon<UserData>.Instance.Guild.GetMemberPosition(SingleTon<UserData>.Instance.Nickname);
		if(GuildPosition.Normal == myPosition)
			return;
		UIManager.Instance.Open("MarkChangeFrame", null);
	}

	void ChangeNotice(UIElement button, DataBinder dataBinder = null) {
		GuildPosition myPosition = SingleTon<UserData>.Instance.Guild.GetMemberPosition(SingleTon<UserData>.Instance.Nickname);
		if(GuildPosition.Normal == myPosition)
			return;
		UIManager.Instance.Open("GuildNoticeChangeFrame", null);
	}

	void Donation(UIElement button, DataBinder dataBinder = null) {
		UIManager.Instance.Open("GuildDonationFrame", null);
	}

	void WithdrawGuild(UIElement button, DataBinder dataBinder = null) {
		GuildPosition myPosition = SingleTon<UserData>.Instance.Guild.GetMemberPosition(SingleTon<UserData>.Instance.Nickname);
		// A Master can leave only by deleting the guild, and only when no other members remain.
		// With MemberCount 3, the 1 < 3 test shows a message and stops; with 1, a confirm box
		// sends GUILD_DELETE.
		if(GuildPosition.Master == myPosition) {
			if(1 < SingleTon<UserData>.Instance.Guild.MemberCount) {
				UIManager.Instance.OpenInstantMessageBox(756);
				return;
			}

			UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 754, 0, 0,
				delegate(UIElement ui, DataBinder binder) {
					MRNetwork.GameServer.Enqueue(new PKT_MR_CS_GUILD_DELETE(),
						delegate {
							// The response counts as success only when UserData's Guild has become
							// null; otherwise the screen stays open.
							if(SingleTon<UserData>.Instance.Guild != null)
								return;

							UIManager.Instance.OpenInstantMessageBox(755);
							CloseSelf();
						});
				});
		}
		else {
			// Non-masters confirm and send GUILD_LEAVE. The screen closes under the same
			// cleared-guild check, without the deletion message.
			UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 764, 0, 0,
				delegate(UIElement ui, DataBinder binder) {
					MRNetwork.GameServer.Enqueue(new PKT_MR_CS_GUILD_LEAVE(),
						delegate {
							if(SingleTon<UserData>.Instance.Guild != null)
								return;

							CloseSelf();
						});
				});
		}
	}

	void OnMemberList(Tab tab, string name) {
		switch(name) {
		case "GuildMember":
			m_memberListBox.DataBinder = SingleTon<UserData>.Instance.Guild.GuildMemberDataBinder;

			foreach(var memberSlot in m_memberListBox.Children) {
				// Slots with no DataBinder after binding are skipped, so only filled rows get
				// handlers.
				if(memberSlot.DataBinder == null)
					continue;

				Button deckViewButton = memberSlot.FindChild<Button>("DeckViewButton");
				deckViewButton.ButtonCallback = OnDeckView;
				GuildMember guildMember = deckViewButton.DataBinder.Get<GuildMember>("Self");
				// The player's own row gets a different button image, and OnDeckView also ignores
				// presses on that row.
				if(SingleTon<UserData>.Instance.Nickname == guildMember.Name) {
					var imageCompositor = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_button_normal03");
					deckViewButton.UIRenderer.ChangeImageCompositor(imageCompositor);
				}
			}
			break;

		case "GuildBuff":
			m_buffSkillListBox.DataBinder = SingleTon<UserData>.Instance.Guild.GuildSkillDataBinder;

			GuildPosition myPosition = SingleTon<UserData>.Instance.Guild.GetMemberPosition(SingleTon<UserData>.Instance.Nickname);
			var difficultyImage = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_button_difficulty03");

			foreach(var skillSlot in m_buffSkillListBox.Children) {
				if(skillSlot.DataBinder == null)
					continue;

				Button upgradeButton = skillSlot.FindChild<Button>("UpGradeButton");
				GuildSkill skillData = upgradeButton.DataBinder.Get<GuildSkill>("Self");
				// A row that can't be upgraded loses its callback and shows the difficulty image,
				// so pressing it does nothing. See IsAbleSkillUpgrade for the conditions.
				bool isAbleSkillUpgrade = IsAbleSkillUpgrade(skillData);
				if(!isAbleSkillUpgrade) {
					upgradeButton.ButtonCallback = null;
					upgradeButton.UIRenderer.ChangeImageCompositor(difficultyImage);
				}
				else {
					upgradeButton.ButtonCallback = OnUpgradeGuildSkill;
				}
			}
			break;

		case "GuildMemberAdd":
			m_memberAddListBox.DataBinder = SingleTon<UserData>.Instance.Guild.GuildMemberAddDataBinder;
			foreach(var memberAddSlot in m_memberAddListBox.Children) {
				if(memberAddSlot.DataBinder == null)
					continue;

				// Join-request rows get deck view, accept and refuse handlers, and each handler
				// reads the request's GuildMember from the row's DataBinder.
				Button deckViewButton = memberAddSlot.FindChild<Button>("DackViewButton");
				deckViewButton.ButtonCallback = OnDeckView;

				Button okButton = memberAddSlot.FindChild<Button>("OKButton");
				okButton.ButtonCallback = OnAcceptGuildMember;

				Button cancelButton = memberAddSlot.FindChild<Button>("CancelButton");
				cancelButton.ButtonCallback = OnRefuseGuildMember;
			}
			break;

		case "GuildMemberManager":
			m_memberAdminListBox.DataBinder = SingleTon<UserData>.Instance.Guild.GuildMemberAdminDataBinder;
			var promotionImage = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_text_normal_promotion01");
			var degradeImage = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_text_normal_degrade01");
			foreach(var adminSlot in m_memberAdminListBox.Children) {
				if(adminSlot.DataBinder == null)
					continue;

				Button promotionButton = adminSlot.FindChild<Button>("ChangePositionButton");
				promotionButton.ButtonCallback = OnChangePosition;
				GuildMember memberData = promotionButton.DataBinder.Get<GuildMember>("Self");
				// The label shows the action available: promotion for a Normal member and degrade
				// for any other position. OnChangePosition swaps it after a successful change.
				var imageCompositor = GuildPosition.Normal == memberData.Position ? promotionImage : degradeImage;
				var textImage = promotionButton.FindChild<ImageBox>("TextImage");
				textImage.ChangeImage(imageCompositor);

				Button banButton = adminSlot.FindChild<Button>("BanButton");
				banButton.ButtonCallback = OnBanGuildMember;
			}
			break;
		}
	}

	void OnDeckView(UIElement button, DataBinder dataBinder) {
		// Viewing is skipped for the player's own name. The nickname is also kept in
		// MRResult.SelectedNickname, which UIFriendDeck reads for its friend request.
		GuildMember guildMember = dataBinder.Get<GuildMember>("Self");
		if(SingleTon<UserData>.Instance.Nickname == guildMember.Name)
			return;

		PKT_MR_CS_FRIEND_CARD_INFO packet = new PKT_MR_CS_FRIEND_CARD_INFO();
		packet.friendNickName = guildMember.Name;
		MRResult.SelectedNickname = guildMember.Name;

		MRNetwork.GameServer.Enqueue(packet);
	}

	void OnUpgradeGuildSkill(UIElement button, DataBinder dataBinder) {
		GuildSkill skill = button.DataBinder.Get<GuildSkill>("Self");
		Log.Error(null != skill, "길드데이터가 존재하지 않습니다.");

		GuildPosition myPosition = SingleTon<UserData>.Instance.Guild.GetMemberPosition(SingleTon<UserData>.Instance.Nickname);

		// This is rechecked at press time because gold, level or position may have changed since
		// the row was set up.
		bool isAbleSkillUpgrade = IsAbleSkillUpgrade(skill);
		if(!isAbleSkillUpgrade) {
			return;
		}

		PKT_MR_CS_GUILD_SKILL_UPGRADE packet = new PKT_MR_CS_GUILD_SKILL_UPGRADE();
		packet.skillID = (short)skill.SkillID;
		// The skill ID is narrowed to short for the packet and mirrored into
		// MRResult.GuildSkillID.
		MRResult.GuildSkillID = (short)skill.SkillID;
		MRNetwork.GameServer.Enqueue(packet,
			delegate {
				// After the response the same check runs again. If it now fails, the button takes
				// the difficulty image, but its callback stays and the press-time check above
				// blocks further sends.
				bool isAbleUpgrade = IsAbleSkillUpgrade(skill);
				if(!isAbleUpgrade) {
					var difficultyImage = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_button_difficulty03");
					button.UIRenderer.ChangeImageCompositor(difficultyImage);
				}
			}
		);
	}

	void OnAcceptGuildMember(UIElement button, DataBinder dataBinder) {
		GuildMember joinGuildMember = dataBinder.Get<GuildMember>("Self");

		PKT_MR_CS_GUILD_JOIN_REQUEST_ACCEPT packet = new PKT_MR_CS_GUILD_JOIN_REQUEST_ACCEPT();
		packet.accpetUserNickname = joinGuildMember.Name;
		// Accept and refuse both copy the nickname into MRResult before enqueuing, with no
		// confirmation box.
		MRResult.GuildJoinAcceptNickName = joinGuildMember.Name;

		MRNetwork.GameServer.Enqueue(packet);
	}

	void OnRefuseGuildMember(UIElement button, DataBinder dataBinder) {
		GuildMember guildMember = dataBinder.Get<GuildMember>("Self");

		PKT_MR_CS_GUILD_JOIN_REQUEST_REFUSAL packet = new PKT_MR_CS_GUILD_JOIN_REQUEST_REFUSAL();
		packet.refusalUserNickname = guildMember.Name;
		MRResult.GuildJoinRefusalNickName = guildMember.Name;

		MRNetwork.GameServer.Enqueue(packet);
	}

	void OnChangePosition(UIElement button, DataBinder dataBinder) {
		// 00208 길드 - 멤버 정보 - 권한부여/해제
		GuildMember data = dataBinder.Get<GuildMember>("Self");
		// One packet is created per press and captured by the dialog callback, which fills it in
		// only when that callback runs.
		var packet = new PKT_MR_CS_GUILD_SET_POSITION();
		var textImage = button.FindChild<ImageBox>("TextImage");

		// Only Normal and SubMaster are handled: Normal is promoted to SubMaster and SubMaster is
		// demoted to Normal. Any other position, such as Master, matches no case and nothing
		// opens.
		switch(data.Position) {
		case GuildPosition.Normal:
		{
			string popupMsg = string.Empty;
			StringTable.GetPropertyNoParam(750, ref popupMsg);
			popupMsg = string.Format(popupMsg, data.Name);
			// The box's message is filled in after it opens, from string 750 formatted with the
			// member's name.
			var uiRoot = UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo_01", 0, 0, 21, 14,
				delegate(UIElement noButton, DataBinder binder) {
					packet.memberNickname = data.Name;
					// The target position is written both to the packet and to MRResult, and the
					// response callback then reads MRResult.GuildSetPositionResult.
					packet.position = GuildPosition.SubMaster;
					MRResult.GuildMemberNickName = data.Name;
					MRResult.GuildPosition = GuildPosition.SubMaster;
					MRNetwork.GameServer.Enqueue(
						packet,
						delegate {
							if(MRResult.GuildSetPositionResult == PKT_MR_SC_GUILD_SET_POSITION.Result.Success) {
								// The local position and label are updated only on Success, so a
								// rejected change leaves both as they were.
								data.Position = GuildPosition.SubMaster;
								// Now that the member is a SubMaster, the row offers demotion, so
								// the label switches to the degrade image.
								var imageCompositor = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_text_normal_degrade01");

								textImage.ChangeImage(imageCompositor);
							}
						});
				});

			uiRoot.FindChild<UnityTextBox>("Message").Text = popupMsg;
			break;
		}
		case GuildPosition.SubMaster:
		{
			string popupMsg = string.Empty;
			StringTable.GetPropertyNoParam(749, ref popupMsg);
			popupMsg = string.Format(popupMsg, data.Name);
			var uiRoot = UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo_01", 0, 0, 0, 14,
				delegate(UIElement noButton, DataBinder binder) {
					packet.memberNickname = data.Name;
					packet.position = GuildPosition.Normal;
					MRResult.GuildMemberNickName = data.Name;
					MRResult.GuildPosition = GuildPosition.Normal;
					MRNetwork.GameServer.Enqueue(
						packet,
						delegate {
							if(MRResult.GuildSetPositionResult == PKT_MR_SC_GUILD_SET_POSITION.Result.Success) {
								// This mirrors the promotion branch: after success the member is
								// Normal again and the label offers promotion.
								data.Position = GuildPosition.Normal;
								var imageCompositor = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_text_normal_promotion01");

								textImage.ChangeImage(imageCompositor);
							}
						});
				});

			uiRoot.FindChild<UnityTextBox>("Message").Text = popupMsg;
			break;
		}
		}
	}

	void OnBanGuildMember(UIElement button, DataBinder dataBinder) {
		// 00218 길드 - 멤버 정보 - 권한부여 대상 추방 MB 생성
		GuildMember data = dataBinder.Get<GuildMember>("Self");
		string popupMsg = string.Empty;
		StringTable.GetPropertyNoParam(766, ref popupMsg);
		popupMsg = string.Format(popupMsg, data.Name);
		// A ban needs confirmation. The nickname goes into both the packet and
		// MRResult.GuildBanMemberNickName, and no local list is updated here.
		var uiRoot = UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo_01", 0, 0, 21, 14,
			delegate(UIElement noButton, DataBinder binder) {
				var packet = new PKT_MR_CS_GUILD_BAN_MEMBER();
				packet.memberNickname = data.Name;
				MRResult.GuildBanMemberNickName = data.Name;
				MRNetwork.GameServer.Enqueue(packet);
			});

		uiRoot.FindChild<UnityTextBox>("Message").Text = popupMsg;
	}

	bool IsAbleSkillUpgrade(GuildSkill skill) {
		GuildPosition myPosition = SingleTon<UserData>.Instance.Guild.GetMemberPosition(SingleTon<UserData>.Instance.Nickname);
		// An upgrade needs all four conditions: the player is Master, guild level and gold are at
		// least the skill's requirements, and the skill level is not 20. For example, a Master
		// with guild level 5 and gold 900, against RequiredLevel 5 and RequiredGold 1000, gets
		// false from the gold test.
		if(GuildPosition.Master != myPosition || SingleTon<UserData>.Instance.Guild.Level < skill.RequiredLevel || SingleTon<UserData>.Instance.Guild.Gold < skill.RequiredGold || 20 == skill.SkillLevel) {
			return false;
		}
		return true;
	}
}
