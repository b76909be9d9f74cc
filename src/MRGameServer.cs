/*
 * Client connection to the game server, built on NetworkComponent: it maps each server-to-client
 * packet ID to its packet class, logs traffic, and reacts when the link drops. Requests sent
 * through Send are remembered in m_lastProtocol, so that after an automatic re-login
 * SendLastProtocol reconnects and OnConnected sends that request again. OnReceivePacket stamps
 * GlobalData.LastRecvdPacketTime and raises GlobalData.IsUpdateGameInfo for game-state replies. A
 * server disconnect note closes the socket and starts the ProcessNote coroutine, which after a
 * short pause picks a message box, a re-login or a generic error from the note's protocol and note
 * codes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Shared;
using Shared.Data;
using Shared.Helper;
using SharedEngine.UI;
using SharedEngine.Network;
using SharedEngine.Command;
using SharedEngine.Tables;
using SharedEngine.Utility;

public sealed class MRGameServer : NetworkComponent
{
	/// <summary>
	/// Seconds of receive silence, scaled by TimeSpan.TicksPerSecond in ProcessNote: 600 s is ten
	/// minutes, so a note 104 arriving eleven minutes after the last received packet starts one
	/// automatic re-login, while one arriving after five minutes opens the quitting message box.
	/// </summary>
	private const int DuplicateLogin = 600;
	/// <summary>
	/// While false, OnUserDisconnected returns at once and shows nothing; it starts true and can
	/// only be changed through the write-only IsProcessDisconnected setter.
	/// </summary>
	private bool m_isProcessDisconnected = true;
	public bool IsProcessDisconnected { set { m_isProcessDisconnected = value; } }

	/// <summary>
	/// Set by Send only, never by SendLogin, so it holds the last game request; OnConnected resends
	/// it after a re-login, and the note-104 retry path requires it to be non-null.
	/// </summary>
	private MRProtocol_CS m_lastProtocol = null;
	/// <summary>
	/// Counts automatic re-logins started from ProcessNote; the note-104 path retries only while it
	/// is 0, and SendLastProtocol puts it back to 0 once the login step calls back.
	/// </summary>
	private int m_tryLoginCount = 0;
	/// <summary>
	/// Kept so Reconnect can redo the connection with the same callback the caller originally
	/// passed to Connect.
	/// </summary>
	private UserConnectedCallback m_callbackConnected;

	/// <summary>
	/// Records the request as m_lastProtocol before sending it, so a later replay resends the most
	/// recent game request rather than an older one.
	/// </summary>
	public void Send(MRProtocol_CS protocol)
	{
		// Logs the packet name together with the shared SID and user key, the same three values
		// OnReceivePacket logs for incoming packets.
		Debug.Log("Send : " + (MR_PROTOCOL)protocol.packetID);
		Debug.Log("sid : " + MRProtocol.SID);
		Debug.Log("UserKey : " + MRProtocol_CS.UserKey);
		m_lastProtocol = protocol;
		SendInternal(protocol);
	}

	/// <summary>
	/// Sends without touching m_lastProtocol, which keeps a login exchange from replacing the game
	/// request waiting to be replayed.
	/// </summary>
	public void SendLogin(MRProtocol protocol)
	{
		SendInternal(protocol);
	}

	/// <summary>
	/// Stores the callback before connecting so a retry from the message box can reuse it; failures
	/// reported by the network layer on this connection are routed to OnUserDisconnected.
	/// </summary>
	public void Connect(UserConnectedCallback callbackConnected)
	{
		m_callbackConnected = callbackConnected;

		Shared.UnityDebug.Log.Error(null != callbackConnected, string.Format("(NetworkServer.Connect) {0}의 callbackConnected는 null일 수 없습니다.", m_serverInfo.name));
		ConnectInternal(callbackConnected, OnUserDisconnected);
	}

	public void Disconnect()
	{
		DisconnectInternal();
	}

	/// <summary>
	/// Each call ties a server-to-client packet ID to the class the base component builds from its
	/// bytes; only the disconnect packet gets a processor in this class.
	/// </summary>
	protected override void OnRegisterPacketStructure()
	{
		// 로그인
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_LOGIN, typeof(PKT_MR_SC_LOGIN));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_DISCONNECT, typeof(PKT_MR_SC_DISCONNECT));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_TUTORIAL_INFO, typeof(PKT_MR_SC_TUTORIAL_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_TUTORIAL_CLEAR, typeof(PKT_MR_SC_TUTORIAL_CLEAR));

		// 카드/몬스터 정보
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_CHARACTER_INFO, typeof(PKT_MR_SC_CHARACTER_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_CARDMON_INFO, typeof(PKT_MR_SC_CARDMON_INFO));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_GEM_INFO, typeof(PKT_MR_SC_GEM_INFO));

		// 겜블/판매
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_GAMBLE_LIST, typeof(PKT_MR_SC_GAMBLE_LIST));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_GAMBLE, typeof(PKT_MR_SC_GAMBLE));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_SELL, typeof(PKT_MR_SC_SELL));
		// 강화/교배
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_REINFORCE, typeof(PKT_MR_SC_REINFORCE));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_COMPOSITION, typeof(PKT_MR_SC_COMPOSITION));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_REGISTER_CARD_DECK, typeof(PKT_MR_SC_REGISTER_CARD_DECK));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_REINFORCE_LIST, typeof(PKT_MR_SC_REINFORCE_LIST));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_REINFORCE, typeof(PKT_MR_SC_REINFORCE));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_COMPOSITION_LIST, typeof(PKT_MR_SC_COMPOSITION_LIST));

		// 싱글 플레이 스테이지
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_STAGE_INFO, typeof(PKT_MR_SC_STAGE_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_STAGE_START, typeof(PKT_MR_SC_STAGE_START));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_STAGE_END, typeof(PKT_MR_SC_STAGE_END));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_EQUIP_GEM, typeof(PKT_MR_SC_EQUIP_GEM));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_GET_GEM_SOCKET_PRICE, typeof(PKT_MR_SC_GET_GEM_SOCKET_PRICE));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_BUY_GEM_SOCKET, typeof(PKT_MR_SC_BUY_GEM_SOCKET));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FRIEND_SEARCH, typeof(PKT_MR_SC_FRIEND_SEARCH));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FRIEND_CARD_INFO, typeof(PKT_MR_SC_FRIEND_CARD_INFO));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FRIEND_LIST_RECOMMENDED, typeof(PKT_MR_SC_FRIEND_LIST_RECOMMENDED));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FRIEND_LIST_REQUEST_SENT, typeof(PKT_MR_SC_FRIEND_LIST_REQUEST_SENT));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FRIEND_LIST_REQUEST_RECEIVED, typeof(PKT_MR_SC_FRIEND_LIST_REQUEST_RECEIVED));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FRIEND_REQUEST, typeof(PKT_MR_SC_FRIEND_REQUEST));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FRIEND_ACCEPT, typeof(PKT_MR_SC_FRIEND_ACCEPT));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FRIEND_REQUEST_CANCEL, typeof(PKT_MR_SC_FRIEND_REQUEST_CANCEL));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FRIEND_REQUEST_REFUSAL, typeof(PKT_MR_SC_FRIEND_REQUEST_REFUSAL));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FRIEND_LIST, typeof(PKT_MR_SC_FRIEND_LIST));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FRIEND_DELETE, typeof(PKT_MR_SC_FRIEND_DELETE));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_POST_INFO, typeof(PKT_MR_SC_POST_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_ACCEPT_POST, typeof(PKT_MR_SC_ACCEPT_POST));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_ACCEPT_POST_ALL, typeof(PKT_MR_SC_ACCEPT_POST_ALL));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_SEND_SOCIAL_POINT, typeof(PKT_MR_SC_SEND_SOCIAL_POINT));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_UPDATE_EP_BP, typeof(PKT_MR_SC_UPDATE_EP_BP));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_REFRESH_POST, typeof(PKT_MR_SC_REFRESH_POST));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PVP_NORMAL_INFO, typeof(PKT_MR_SC_PVP_NORMAL_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PVP_NORMAL_START, typeof(PKT_MR_SC_PVP_NORMAL_START));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PVP_REWARD_LIST, typeof(PKT_MR_SC_PVP_REWARD_LIST));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_ATTENDANCE_CALENDAR, typeof(PKT_MR_SC_ATTENDANCE_CALENDAR));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_VIP_INFO, typeof(PKT_MR_SC_VIP_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_ACCEPT_VIP_REWARD, typeof(PKT_MR_SC_ACCEPT_VIP_REWARD));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_COLLECTION_INFO, typeof(PKT_MR_SC_COLLECTION_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_COLLECTION_REWARD_LIST, typeof(PKT_MR_SC_COLLECTION_REWARD_LIST));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_COLLECTION_REWARD, typeof(PKT_MR_SC_COLLECTION_REWARD));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PVP_NORMAL_END, typeof(PKT_MR_SC_PVP_NORMAL_END));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_MiSSION_TYPE_INFO, typeof(PKT_MR_SC_MiSSION_TYPE_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_MISSION_INFO, typeof(PKT_MR_SC_MISSION_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_WORLDBOSS_INFO, typeof(PKT_MR_SC_WORLDBOSS_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_WORLDBOSS_START, typeof(PKT_MR_SC_WORLDBOSS_START));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_WORLDBOSS_END, typeof(PKT_MR_SC_WORLDBOSS_END));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_WORLDBOSS_RANKING, typeof(PKT_MR_SC_WORLDBOSS_RANKING));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PVP_NORMAL_RANKING, typeof(PKT_MR_SC_PVP_NORMAL_RANKING));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PVP_NORMAL_REWARD, typeof(PKT_MR_SC_PVP_NORMAL_REWARD));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_WORLDBOSS_REWARDINFO, typeof(PKT_MR_SC_WORLDBOSS_REWARDINFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_ACCEPT_MISSION_REWARD, typeof(PKT_MR_SC_ACCEPT_MISSION_REWARD));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_ACCEPT_MISSION_REWARD_ALL, typeof(PKT_MR_SC_ACCEPT_MISSION_REWARD_ALL));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_CUBIC_PRICE_LIST, typeof(PKT_MR_SC_CUBIC_PRICE_LIST));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_SHOP_LIST, typeof(PKT_MR_SC_SHOP_LIST));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_SHOP_BUY, typeof(PKT_MR_SC_SHOP_BUY));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PART_TIME_LIST, typeof(PKT_MR_SC_PART_TIME_LIST));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PAY_GOOGLE, typeof(PKT_MR_SC_PAY_GOOGLE));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_BUY_PART_TIME_PLACE, typeof(PKT_MR_SC_BUY_PART_TIME_PLACE));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_REGISTER_PART_TIME_DECK, typeof(PKT_MR_SC_REGISTER_PART_TIME_DECK));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_ACCEPT_PART_TIME_GOLD, typeof(PKT_MR_SC_ACCEPT_PART_TIME_GOLD));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_ACCEPT_PART_TIME_GOLD_ALL, typeof(PKT_MR_SC_ACCEPT_PART_TIME_GOLD_ALL));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_ACCEPT_PART_TIME_BONUS, typeof(PKT_MR_SC_ACCEPT_PART_TIME_BONUS));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_UPDATE_PART_TIME_GOLD, typeof(PKT_MR_SC_UPDATE_PART_TIME_GOLD));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_UPDATE_RP, typeof(PKT_MR_SC_UPDATE_RP));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_SELL_ITEMS, typeof(PKT_MR_SC_SELL_ITEMS));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_REVIEW, typeof(PKT_MR_SC_REVIEW));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_REVIEW_REWARD_LIST, typeof(PKT_MR_SC_REVIEW_REWARD_LIST));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PAY_TSTORE, typeof(PKT_MR_SC_PAY_TSTORE));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_CHECK_COUPON, typeof(PKT_MR_SC_CHECK_COUPON));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_REG_PUSHID_AND, typeof(PKT_MR_SC_REG_PUSHID_AND));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_CUBIC_EVENT_INFO, typeof(PKT_MR_SC_CUBIC_EVENT_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_TIME_EVENT_INFO, typeof(PKT_MR_SC_TIME_EVENT_INFO));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PVP_EVENT_INFO, typeof(PKT_MR_SC_PVP_EVENT_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PVP_EVENT_RANKING_LIST, typeof(PKT_MR_SC_PVP_EVENT_RANKING_LIST));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PVP_EVENT_REWARD_LIST, typeof(PKT_MR_SC_PVP_EVENT_REWARD_LIST));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PVP_EVENT_BATTLE_START, typeof(PKT_MR_SC_PVP_EVENT_BATTLE_START));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PVP_EVENT_BATTLE_END, typeof(PKT_MR_SC_PVP_EVENT_BATTLE_END));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PVP_EVENT_LAST_SEASON_INFO, typeof(PKT_MR_SC_PVP_EVENT_LAST_SEASON_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PVP_EVENT_NEXT_SEASON_INFO, typeof(PKT_MR_SC_PVP_EVENT_NEXT_SEASON_INFO));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_ENCHANTED_GEM_INFO, typeof(PKT_MR_SC_ENCHANTED_GEM_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_ENCHANT_GEM_INFO, typeof(PKT_MR_SC_ENCHANT_GEM_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_ENCHANT_GEM, typeof(PKT_MR_SC_ENCHANT_GEM));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_TRANSFORM, typeof(PKT_MR_SC_TRANSFORM));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FIRST_PURCHASE_EVENT_INFO, typeof(PKT_MR_SC_FIRST_PURCHASE_EVENT_INFO));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PAY_NAVER, typeof(PKT_MR_SC_PAY_NAVER));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PAY_KT_OLLEH, typeof(PKT_MR_SC_PAY_KT_OLLEH));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_PAY_IOS, typeof(PKT_MR_SC_PAY_IOS));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_DELETE_NOTE, typeof(PKT_MR_SC_DELETE_NOTE));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_NOTE_INFO, typeof(PKT_MR_SC_NOTE_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_SEND_NOTE, typeof(PKT_MR_SC_SEND_NOTE));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_REFRESH_NOTE, typeof(PKT_MR_SC_REFRESH_NOTE));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_WORLD_RAID_LIST, typeof(PKT_MR_SC_WORLD_RAID_LIST));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_WORLD_RAID_INFO, typeof(PKT_MR_SC_WORLD_RAID_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_WORLD_RAID_BATTLE_START, typeof(PKT_MR_SC_WORLD_RAID_BATTLE_START));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_WORLD_RAID_BATTLE_UPDATE, typeof(PKT_MR_SC_WORLD_RAID_BATTLE_UPDATE));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_WORLD_RAID_BATTLE_END, typeof(PKT_MR_SC_WORLD_RAID_BATTLE_END));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FACEBOOK_FRIEND_LINK, typeof(PKT_MR_SC_FACEBOOK_FRIEND_LINK));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FACEBOOK_FRIEND_UNLINK, typeof(PKT_MR_SC_FACEBOOK_FRIEND_UNLINK));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FACEBOOK_FRIEND_INVITE, typeof(PKT_MR_SC_FACEBOOK_FRIEND_INVITE));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FACEBOOK_FRIEND_ADD, typeof(PKT_MR_SC_FACEBOOK_FRIEND_ADD));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FACEBOOK_FRIEND_DELETE, typeof(PKT_MR_SC_FACEBOOK_FRIEND_DELETE));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FACEBOOK_FRIEND_LIST, typeof(PKT_MR_SC_FACEBOOK_FRIEND_LIST));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FACEBOOK_FRIEND_WAKE_UP, typeof(PKT_MR_SC_FACEBOOK_FRIEND_WAKE_UP));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FACEBOOK_FRIEND_REWARD_INFO, typeof(PKT_MR_SC_FACEBOOK_FRIEND_REWARD_INFO));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FACEBOOK_FRIEND_FBID_LIST, typeof(PKT_MR_SC_FACEBOOK_FRIEND_FBID_LIST));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_FACEBOOK_FRIEND_INVITED_FBID_LIST, typeof(PKT_MR_SC_FACEBOOK_FRIEND_INVITED_FBID_LIST));

		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_CONVERSION, typeof(PKT_MR_SC_CONVERSION));
		RegisterPacket((ushort)MR_PROTOCOL.MR_SC_CONVERSION_LIST, typeof(PKT_MR_SC_CONVERSION_LIST));

		// Binds the disconnect packet to OnRecvDisconnectNote, the entry point of the
		// server-driven disconnect handling in ProcessNote.
		RegisterPacketProcessor<PKT_MR_SC_DISCONNECT>(OnRecvDisconnectNote);
	}

	/// <summary>
	/// Runs for every received packet ID and does bookkeeping only: a receive timestamp and a
	/// refresh flag.
	/// </summary>
	protected override void OnReceivePacket(ushort id)
	{
		// The disconnect note itself must not refresh the timestamp, because ProcessNote measures
		// the silence before that note; if it did, the gap would be about zero and the note-104
		// re-login would never run.
		if ((ushort)MR_PROTOCOL.MR_SC_DISCONNECT != id)
			GlobalData.LastRecvdPacketTime = DateTime.Now;

		Debug.Log("Recv : " + (MR_PROTOCOL)id);
		Debug.Log("sid : " + MRProtocol.SID);
		Debug.Log("UserKey : " + MRProtocol_CS.UserKey);
		// The listed game-state replies set IsUpdateGameInfo to true; any other ID leaves it as it
		// was, and nothing in this class clears it.
		switch ((MR_PROTOCOL)id)
		{
			case MR_PROTOCOL.MR_SC_CHARACTER_INFO:
			case MR_PROTOCOL.MR_SC_CARDMON_INFO:
			case MR_PROTOCOL.MR_SC_GEM_INFO:

			case MR_PROTOCOL.MR_SC_GAMBLE_LIST:
			case MR_PROTOCOL.MR_SC_GAMBLE:
			case MR_PROTOCOL.MR_SC_SELL:

			case MR_PROTOCOL.MR_SC_REINFORCE:
			case MR_PROTOCOL.MR_SC_COMPOSITION:
			case MR_PROTOCOL.MR_SC_REINFORCE_LIST:
			case MR_PROTOCOL.MR_SC_COMPOSITION_LIST:
			case MR_PROTOCOL.MR_SC_PVP_NORMAL_INFO:
			case MR_PROTOCOL.MR_SC_PVP_NORMAL_START:
			case MR_PROTOCOL.MR_SC_PVP_REWARD_LIST:
			case MR_PROTOCOL.MR_SC_ATTENDANCE_CALENDAR:
			case MR_PROTOCOL.MR_SC_VIP_INFO:
			case MR_PROTOCOL.MR_SC_ACCEPT_VIP_REWARD:
			case MR_PROTOCOL.MR_SC_COLLECTION_INFO:
			case MR_PROTOCOL.MR_SC_COLLECTION_REWARD_LIST:
			case MR_PROTOCOL.MR_SC_COLLECTION_REWARD:
			case MR_PROTOCOL.MR_SC_PVP_NORMAL_END:
			case MR_PROTOCOL.MR_SC_MiSSION_TYPE_INFO:
			case MR_PROTOCOL.MR_SC_MISSION_INFO:
			case MR_PROTOCOL.MR_SC_WORLDBOSS_INFO:
			case MR_PROTOCOL.MR_SC_WORLDBOSS_RANKING:
			case MR_PROTOCOL.MR_SC_WORLDBOSS_START:
			case MR_PROTOCOL.MR_SC_WORLDBOSS_END:
			case MR_PROTOCOL.MR_SC_PVP_NORMAL_RANKING:
			case MR_PROTOCOL.MR_SC_PVP_NORMAL_REWARD:
			case MR_PROTOCOL.MR_SC_ACCEPT_MISSION_REWARD:
			case MR_PROTOCOL.MR_SC_ACCEPT_MISSION_REWARD_ALL:
			case MR_PROTOCOL.MR_SC_CUBIC_PRICE_LIST:
			case MR_PROTOCOL.MR_SC_SHOP_LIST:
			case MR_PROTOCOL.MR_SC_SHOP_BUY:
			case MR_PROTOCOL.MR_SC_PART_TIME_LIST:
			case MR_PROTOCOL.MR_SC_BUY_PART_TIME_PLACE:
			case MR_PROTOCOL.MR_SC_REGISTER_PART_TIME_DECK:
			case MR_PROTOCOL.MR_SC_ACCEPT_PART_TIME_GOLD:
			case MR_PROTOCOL.MR_SC_ACCEPT_PART_TIME_GOLD_ALL:
			case MR_PROTOCOL.MR_SC_ACCEPT_PART_TIME_BONUS:
			case MR_PROTOCOL.MR_SC_UPDATE_PART_TIME_GOLD:
			case MR_PROTOCOL.MR_SC_SELL_ITEMS:
			case MR_PROTOCOL.MR_SC_CHECK_COUPON:
			case MR_PROTOCOL.MR_SC_WORLDBOSS_REWARDINFO:
			case MR_PROTOCOL.MR_SC_PAY_GOOGLE:
			case MR_PROTOCOL.MR_SC_PAY_IOS:
			case MR_PROTOCOL.MR_SC_PAY_TSTORE:
			case MR_PROTOCOL.MR_SC_EQUIP_GEM:
			case MR_PROTOCOL.MR_SC_GET_GEM_SOCKET_PRICE:
			case MR_PROTOCOL.MR_SC_BUY_GEM_SOCKET:
			case MR_PROTOCOL.MR_SC_UPDATE_RP:
			{
				GlobalData.IsUpdateGameInfo = true;
			} break;
		}
	}

	/// <summary>
	/// Handles failures reported by the network layer, where from names the stage that failed; the
	/// branch chosen decides whether the player can retry or only quit.
	/// </summary>
	private void OnUserDisconnected(uint session, string from, SystemException e)
	{
		if (false == m_isProcessDisconnected)
			return;

		// A failed connect closes the activity indicator and asks Yes or No: Yes runs Reconnect,
		// No quits the game.
		if ("HandleConnect" == from)
		{
			UIManager.Instance.CloseActivityIndicator();
			UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 392, 21, 0, Reconnect, QuitApplication);
		}
		else if ("HandleReadHeader" == from)
		{
			// Failures reported from header reading end here with no message box.
			return;
		}
		else
		{
			// Any other stage closes the indicator and opens an OK box whose button quits the
			// game.
			UIManager.Instance.CloseActivityIndicator();
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 392, 21, QuitApplication);
		}
	}

	//  재시도
	private void Reconnect(UIElement button, DataBinder dataBinder)
	{
		// Reopens the activity indicator that the failure closed, then repeats Connect with the
		// stored callback, so a new failure lands in OnUserDisconnected again and can be retried
		// again.
		UIManager.Instance.OpenActivityIndicator();
		Connect(m_callbackConnected);
	}

	private void QuitApplication(UIElement button, DataBinder dataBinder)
	{
		MRUtil.QuitGame(button, dataBinder);
	}

	/// <summary>
	/// Passed as the completion callback to each login Request; it clears the retry counter and
	/// reconnects with OnConnected, so the stored request is resent once the session is up.
	/// </summary>
	private void SendLastProtocol()
	{
		Debug.Log("SendLastProtocol..!");

		m_tryLoginCount = 0;

		UIManager.Instance.OpenActivityIndicator();
		ConnectInternal(OnConnected, OnUserDisconnected);
	}

	private void OnConnected(uint sessionID)
	{
		// Resends the remembered game request on the fresh session without changing
		// m_lastProtocol.
		SendInternal(m_lastProtocol);
	}

	private void OnRecvDisconnectNote(PKT_MR_SC_DISCONNECT packet)
	{
		// The socket is closed first; message boxes and re-login run later in the coroutine
		// registered with the CoroutineManager.
		DisconnectInternal();

		SingleTon<CoroutineManager>.Instance.Register(ProcessNote(packet));
	}

	private IEnumerator<CoroutinePhase> ProcessNote(PKT_MR_SC_DISCONNECT packet)
	{
		// Waits 1.2 seconds before any UI work.
		yield return Suspend.Do(1.2f);

		// Every branch below starts with the activity indicator closed.
		UIManager.Instance.CloseActivityIndicator();

		// Note 110 with protocol 0 shows a dynamic box with fixed text about the client and server
		// versions not matching; its button has no quit callback.
		if (110 == packet.note && 0 == packet.protocol)
		{
			var root = UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_Dynamic");
			var label = root.FindChild<UnityTextBox>("Message");
			label.Text = "해당 메세지는 게임 서버와, 클라이언트와 버전이 안맞아서 생기는 문제. \\n" + "유니티 클라이언트를 최신으로 유지하세요. 그래도 안되면 김철수에게 물어보세요.";
		}
		else if (104 == packet.note && null != m_lastProtocol && 0 == m_tryLoginCount)
		{
			// Retries only after more than DuplicateLogin seconds of receive silence; a note 104
			// with no stored request, or after a retry has already begun, skips this whole branch
			// and falls through to the protocol checks below.
			if ((DateTime.Now - GlobalData.LastRecvdPacketTime).Ticks > TimeSpan.TicksPerSecond * DuplicateLogin)
			{
				// Raised before the login request so a second note 104 cannot start another retry
				// until SendLastProtocol resets the count.
				m_tryLoginCount++;

				// The login flow follows the saved login mode, each given SendLastProtocol as its
				// callback; Facebook uses RequestAgain, and an unlisted mode does nothing, leaving
				// no box on screen.
				switch (LocalSaveData.Instance.loginMode)
				{
					case LoginMode.Weldato:
						WeldatoLogin.Request(SendLastProtocol);
						break;

					case LoginMode.GooglePlus:
						GooglePlusLogin.Request(SendLastProtocol);
						break;

					case LoginMode.Facebook:
						FacebookLogin.RequestAgain(SendLastProtocol);
						break;

					case LoginMode.Guest:
						GuestLogin.Request(SendLastProtocol);
						break;
					default:
						break;
				}
			}
			else
			{
				// Inside the silence window the player gets the box with 449, whose button quits
				// the game.
				UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 449, 21, MRUtil.QuitGame);
			}
		}
		else if ((int)MsgErr.PACK_VERSION == packet.protocol)
		{
			// Version errors: a client version mismatch opens the box with 300 and a resource
			// version mismatch the box with 301, neither with a quit callback; any other note gets
			// the generic error box.
			switch ((MsgErr)packet.note)
			{
				case MsgErr.PACK_CLIENT_VERSION:
					UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 300, 21);
					break;

				case MsgErr.PACK_RESOURCE_VERSION:
					UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 301, 21);
					break;

				default:
					PrintDisconnectNote(packet.protocol, packet.note);
					break;
			}
		}
		else if (103 == packet.note)
		{
			// Note 103 takes the re-login path with no silence, counter or stored-request check,
			// and still counts the attempt; modes not listed in the switch do nothing.
			m_tryLoginCount++;
			{
				switch (LocalSaveData.Instance.loginMode)
				{
					case LoginMode.Weldato:
						WeldatoLogin.Request(SendLastProtocol);
						break;

					case LoginMode.GooglePlus:
						GooglePlusLogin.Request(SendLastProtocol);
						break;

					case LoginMode.Facebook:
						FacebookLogin.RequestAgain(SendLastProtocol);
						break;

					case LoginMode.Guest:
						GuestLogin.Request(SendLastProtocol);
						break;
				}
			}
		}

		else if (ClientTag.Reconnect == (ClientTag)packet.protocol)
		{
			// For reconnect-tagged notes each known reason opens a fixed OK box without a quit
			// callback; INVALID_UNIQUE_KEY and INVALID_SID share 310, and INVALID_PORT gets the
			// generic error box.
			switch ((MsgReconnect)packet.note)
			{
				case MsgReconnect.INVALID_PORT:
					PrintDisconnectNote(packet.protocol, packet.note);
					break;

				case MsgReconnect.INVALID_UNIQUE_KEY:
					UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 310, 21);
					break;

				case MsgReconnect.HAS_NOT_UNIQUE_KEY:
					UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 308, 21);
					break;

				case MsgReconnect.INVALID_SID:
					UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 310, 21);
					break;

				case MsgReconnect.NOT_EXIST_BATTLE_SID:
					UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 307, 21);
					break;

				case MsgReconnect.INVALID_BATTLE_SID:
					UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 305, 21);
					break;

				case MsgReconnect.NOT_FINISHED_BCORE:
				{
					UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 433, 21);
				} break;

				// A MsgLogin value cast into this switch: it closes the top UI layer, opens the
				// box with 434 whose button starts a new login, and copies GlobalData's temporary
				// ID and password back into UserData before the player can press it.
				case (MsgReconnect)MsgLogin.DUPLICATE_ID: // 중복 로그인
					UIManager.Instance.CloseLastLayer();
					UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 434, 21, MRUtil.RequestLogin);
					SingleTon<UserData>.Instance.ID = GlobalData.TempID;
					SingleTon<UserData>.Instance.Password = GlobalData.TempPassword;
					break;

				default:
					PrintDisconnectNote(packet.protocol, packet.note);
					break;
			}
		}
		else if ((int)ClientTag.Login == packet.protocol)
		{
			// Login-tagged notes only map a client version mismatch to the box with 300; anything
			// else is shown as a generic error.
			switch ((MsgErr)packet.note)
			{
				case MsgErr.PACK_CLIENT_VERSION:
					UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 300, 21);
					break;

				default:
					PrintDisconnectNote(packet.protocol, packet.note);
					break;
			}
		}
		else
		{
			// All remaining notes are read as MsgGame values: FULL_GAMESERVER_CONNECTION shows
			// nothing, MASTER_DB shows a box without quitting, and the monitoring, version-limit
			// and ONLINE_MAIN boxes quit the game on OK.
			switch ((MsgGame)packet.note)
			{
				case MsgGame.FULL_GAMESERVER_CONNECTION:
					break;
				case MsgGame.GAMESERVER_MONITORING:
					UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 494, 21, MRUtil.QuitGame);
					break;
				case MsgGame.LIMIT_VERSION:
					UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 495, 21, MRUtil.QuitGame);
					break;
				case MsgGame.MASTER_DB:
					UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 489, 21);
					break;

				case MsgGame.ONLINE_MAIN:
					UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 491, 21, MRUtil.QuitGame);
					break;

				case MsgGame.VERSION_CHECK:
					// VERSION_CHECK fills a dynamic box with ResourceVersionTables.ConnectMessage
					// and quits the game on OK.
					var rootX = UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_Dynamic", 0, 0, 21, MRUtil.QuitGame);
					var labelX = rootX.FindChild<UnityTextBox>("Message");
					labelX.Text = ResourceVersionTables.ConnectMessage;
					break;

				default:
					PrintDisconnectNote(packet.protocol, packet.note);
					break;
			}
		}
	}

	/// <summary>
	/// Fallback for unmapped codes: shows "Error : protocol.note", so protocol 3 with note 7 reads
	/// "Error : 3.7", and OK quits the game.
	/// </summary>
	private void PrintDisconnectNote(int protocol, int note)
	{
		var root = UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_Dynamic", 0, 0, 21, MRUtil.QuitGame);
		var label = root.FindChild<UnityTextBox>("Message");
		label.Text = string.Format("Error : {0}.{1}", protocol, note);
	}

	/// <summary>
	/// Changes only the address and port in the inherited m_serverInfo; its name, which Connect's
	/// null-callback message prints, stays as it was.
	/// </summary>
	public void SetServerInfo(string ip, ushort port)
	{
		m_serverInfo.ip = ip;
		m_serverInfo.port = port;
	}
}
