/*
 * Maintains a chat-server connection: it logs in by nickname, keeps the channel the server
 * assigns, and sends and receives general chat plus gamble and conversion announcements. Incoming
 * messages are inserted newest-first into bound message lists. Gamble, conversion and admin
 * messages are also queued for pop-up boxes, which LateUpdate shows one at a time at five-second
 * intervals. Outgoing messages pass a flood check that blocks sending locally for 30 seconds after
 * five sends within ten seconds. A disconnect turns m_isAvailable off and schedules a reconnect,
 * and m_isAvailable turns back on only when the server answers the login.
 */
using UnityEngine;

using Shared;
using Shared.Helper;
using Shared.UnityDebug;
using Shared.Data;

using Network;

using SharedEngine;
using SharedEngine.Network;
using SharedEngine.NativeBinder;
using SharedEngine.UI;
using SharedEngine.Command;
using SharedEngine.Timer;


using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using MR;


public sealed class MRChatServer : NetworkComponent
{	
	/// <summary>
	/// Rows kept in the main chat list; the battle list keeps three.
	/// </summary>
	private const int MessageListSize		= 100;
	private const int BattleMessageListSize		= 3;
	/// <summary>
	/// Minimum number of seconds between pop-up messages shown by LateUpdate.
	/// </summary>
	private const float GamblePopUpTime		= 5.0f;
	/// <summary>
	/// Flood rule: if SilentMsgCount sends fall within MsgLimitTime seconds, sending is blocked for
	/// SilentTime seconds.
	/// </summary>
	private const int SilentMsgCount		= 5;
	private const int MsgLimitTime			= 10;
	private const int SilentTime			= 30;
	/// <summary>
	/// Gamble and conversion results are announced only for items of this grade or higher.
	/// </summary>
	private const int BroadcastingGrade		= 5;
	
	private UserConnectedCallback			m_callbackConnected;	
	
	private bool							m_isAvailable;			// 채팅서버가 사용가능한 상태인가
	private bool							m_isInitialize;			// 한번 접속을 시도했는가
	private short							m_channel;				// 현재 소속된 채널 ID
	private short							m_channelCount;			// 현재 서버의 채널 수
	
	private float							m_elapsedTime;
		
	private DataBinderList					m_chatMessages							= new DataBinderList("ChatMessages");
	private DataBinderList					m_battleChatMessages						= new DataBinderList("BattleChatMessages");

	private DataSource<string>				m_lastMessage							= new DataSource<string>("","LastMessageString");
	
	private DataSource<string>				m_battleChatMessage						= new DataSource<string>("","BattleChatMessage");
	
	private Queue<string>					m_messageQueue							= new Queue<string>();
	
	
	/// <summary>
	/// Holds the most recent sends, at most SilentMsgCount of them with the oldest at the head, for
	/// the flood check in SendMsg.
	/// </summary>
	private Queue<MsgLog>					m_messageLog							= new Queue<MsgLog>();
	
	private string							m_silentMsg								= "";
	/// <summary>
	/// Defaults to DateTime.MinValue, so sending is allowed until the flood check sets a later
	/// time.
	/// </summary>
	private DateTime						m_silentTime;
	

	
	public DataBinder						ChatMessages	{ get { return m_chatMessages.SelfDataBinder; } }
 	public DataBinder						BattleChatMessages	{ get { return m_battleChatMessages.SelfDataBinder; } }

	public DataBinder						LastMessage { get { return m_lastMessage.SelfDataBinder; } }
	
	/// <summary>
	/// Runs only once; later calls return without connecting again. The silence notice is loaded
	/// once, and SendMsg shows it locally while sending is blocked.
	/// </summary>
	public void Initialize()
	{		
		if (true == m_isInitialize)
		{
			return;
		}
		
		m_isInitialize = true;
		
		Connect(OnConnected);

		if(0 == m_silentMsg.Length)
		{
			StringTable.GetProperty(732, out m_silentMsg);
		}
		
	}
	
	/// <summary>
	/// For an item at or above BroadcastingGrade, sends an announcement whose format receives the
	/// nickname, old grade, old name, new grade and new name, in that order. Item types other than
	/// cardmon and character send nothing.
	/// </summary>
	public void SendConversionMsg(ItemType itemType, int oldItemID, int newItemID)
	{		
		switch(itemType)
		{
			case ItemType.AutoBattleCardmon	:
			{
				CardmonProperty prop	= CardmonTable.GetProperty(newItemID);
				if(BroadcastingGrade > prop.grade)
				{
					return;
				}
				
				string backupString		= "";
				string newCardString	= "";
				
				CardmonProperty oldProp	= CardmonTable.GetProperty(oldItemID);
				StringTable.GetProperty(prop.nameID, out newCardString);
				StringTable.GetProperty(oldProp.nameID, out backupString);
				
				string msg				= "";
				StringTable.GetProperty(728, out msg);
				SendMsg(MsgType.Conversion, msg, Shared.Helper.SingleTon<UserData>.Instance.Nickname, oldProp.grade, backupString, prop.grade, newCardString);
				break;
			}
			
			case ItemType.AutoBattleCharacter	:
			{
				CharacterProperty prop	= CharacterTable.GetProperty(newItemID);
				if(BroadcastingGrade > prop.grade)
				{
					return;
				}
				
				string backupString		= "";
				string newCardString	= "";
				
				CharacterProperty oldProp	= CharacterTable.GetProperty(oldItemID);
				StringTable.GetProperty(prop.nameID, out newCardString);
				StringTable.GetProperty(oldProp.nameID, out backupString);
				
				string msg				= "";
				StringTable.GetProperty(729, out msg);
				SendMsg(MsgType.Conversion, msg, Shared.Helper.SingleTon<UserData>.Instance.Nickname, oldProp.grade, backupString, prop.grade, newCardString);
				break;
			}
		}
	}
	
	/// <summary>
	/// Announces only cardmon and character draws at or above BroadcastingGrade; a grade 4 card,
	/// for example, returns without sending. The format receives the nickname, grade and item name.
	/// </summary>
	public void SendGambleMsg(ItemType itemType, int itemID)
	{		
		switch(itemType)
		{
			case ItemType.AutoBattleCardmon	:
			{
				CardmonProperty prop	= CardmonTable.GetProperty(itemID);
				if(BroadcastingGrade > prop.grade)
				{
					return;
				}
				
				string cardString		= "";
				StringTable.GetProperty(prop.nameID, out cardString);
				
				string msg				= "";
				StringTable.GetProperty(731, out msg);
				SendMsg(MsgType.Gamble, msg, Shared.Helper.SingleTon<UserData>.Instance.Nickname, prop.grade, cardString);
				break;
			}
			
			case ItemType.AutoBattleCharacter	:
			{
				CharacterProperty prop	= CharacterTable.GetProperty(itemID);
				if(BroadcastingGrade > prop.grade)
				{
					return;
				}
				
				string cardString		= "";
				StringTable.GetProperty(prop.nameID, out cardString);
				
				string msg				= "";
				StringTable.GetProperty(730, out msg);	
						
				SendMsg(MsgType.Gamble, msg, Shared.Helper.SingleTon<UserData>.Instance.Nickname, prop.grade, cardString);
				break;
			}
		}
	}
	
	public void SendMsg(MsgType msgType, string format, params object[] msg)
	{		
		// The silence check comes before the availability check, so a silenced user sees the
		// notice even while disconnected.
		if (DateTime.Now < m_silentTime)
		{
			InsertMessage(m_silentMsg);
			return;
		}
				
		if (false == m_isAvailable)
		{
			return;
		}
				

		
		string str = "";
		// General messages expect exactly the nickname and the raw text in msg; only the text goes
		// through the word filter before formatting.
		if(MsgType.General == msgType)
		{
			string nick	= (string)msg[0];
			string text = FilteringWordTable.Filtering((string)msg[1]);
			str			= string.Format(format, nick, text);
		}
		else
		{
			str			= string.Format(format, msg);
		}		
		
		if (true == string.IsNullOrEmpty(str))
		{
			return;
		}
	
		PKT_CHAT_CS_CHAT_MSG packet = new PKT_CHAT_CS_CHAT_MSG();
		packet.channel				= m_channel;
		packet.msgType				= (short)msgType;
		packet.msg					= str;
		Send(packet);
		
		// Only messages actually sent are logged, so blocked or empty ones do not count toward the
		// flood rule.
		MsgLog log = new MsgLog(str);
		m_messageLog.Enqueue(log);
		
		if (SilentMsgCount < m_messageLog.Count)
		{
			m_messageLog.Dequeue();
		}
		
		// With five sends logged, compares the newest with the oldest. Sends at 0, 2, 4, 6 and 8
		// seconds span 8 seconds, which is within 10, so sending stops for 30 seconds from now.
		if (SilentMsgCount == m_messageLog.Count)
		{
			MsgLog peekLog	= m_messageLog.Peek();
			if ((log.sendTime - peekLog.sendTime).Ticks <= MsgLimitTime * TimeSpan.TicksPerSecond)
			{
				m_silentTime	= MRUtil.AddSeconds(DateTime.Now, SilentTime);				
			}
		}
		
		
	}
	
	class MsgLog 
	{
		public string msg;
		public DateTime sendTime;
		
		public MsgLog(string _msg)
		{
			msg = _msg;
			sendTime = DateTime.Now;
		}
	}
		
	
	/// <summary>
	/// Connection settings use a 5-second timeout and 3 retries.
	/// </summary>
	public void SetServerInfo(string ip, ushort port)
	{
		ServerInfo serverInfo	= new ServerInfo();
		serverInfo.ip			= ip;
		serverInfo.port			= port;
		serverInfo.timeOut		= 5.0f;
		serverInfo.retryCount	= 3;
				
		m_serverInfo			= serverInfo;
	}
		
	
	// messagebox popup interval
	public void LateUpdate()
	{
		// Time keeps accumulating while the queue is empty and resets only when a message is
		// shown. After an idle spell, the first queued message appears on the next frame and later
		// ones wait 5 seconds each.
		m_elapsedTime			+= Time.deltaTime;
		
		if (GamblePopUpTime <= m_elapsedTime)
		{
			if (0 < m_messageQueue.Count)
			{
				m_elapsedTime			= 0.0f;
				
				string msg		= m_messageQueue.Dequeue();
				
				UIManager.Instance.OpenInstantMessageBox(msg, 1);				
			}
		}
	}
	
	private void Send(CalsaNexProtocol protocol)
	{
		SendInternal(protocol);
	}
	
	
	
	private void Connect(UserConnectedCallback callbackConnected)
	{	
		m_callbackConnected = callbackConnected;
		
		// Log.Error receives the condition that the callback is not null, with a message naming
		// the server.
		Log.Error(null != callbackConnected, string.Format(
			"(NetworkServer.Connect) {0}의 callbackConnected는 null일 수 없습니다.", m_serverInfo.name));
	
		ConnectInternal(callbackConnected, OnUserDisconnected);
	}
	

	// 채팅서버로 부터 받는 패킷들과 그 처리기를 연결한다. 
	protected override void OnRegisterPacketStructure()
	{
		RegisterPacket(40002, typeof(PKT_CHAT_SC_USER_LOGIN));
		RegisterPacket(40006, typeof(PKT_CHAT_SC_CHAT_MSG));
	
		RegisterPacketProcessor<PKT_CHAT_SC_USER_LOGIN>(OnLogined);
		RegisterPacketProcessor<PKT_CHAT_SC_CHAT_MSG>(OnRecvChat);
	}

	// 채팅서버로 부터 패킷 수신시 만약 처리기가 없으면, 이 함수가 호출된다.
	protected override void OnReceivePacket(ushort id)
	{
	}
	
	/// <summary>
	/// Blocks sending until the next login reply, posts a local notice, and schedules Reconnect to
	/// run after 0.5 seconds.
	/// </summary>
	private void OnUserDisconnected(uint session, string from, SystemException e)
	{
		m_isAvailable								= false;
		
		InsertMessage(LocalString.DisconnectedChatServer[(int)CommonNativeBinder.Instance.Locale]);
		
		DefaultDelegator d							= Reconnect;
		TimeCommandManager.Instance.RegisterCommand(d, 0.5f, false, TimerType.CalsaNex);
		
	}
	
	private void Reconnect()
	{
		// Reuses OnConnected, so a reconnect sends the login packet again and OnLogined restores
		// availability and the channel.
		ConnectInternal(OnConnected, OnUserDisconnected);
	}
	
	private void OnConnected(uint sessionID)
	{
		PKT_CHAT_CS_USER_LOGIN packet	= new PKT_CHAT_CS_USER_LOGIN();
		packet.nickName					= Shared.Helper.SingleTon<UserData>.Instance.Nickname;
				
		Send(packet);
	}
	
	private void OnLogined(PKT_CHAT_SC_USER_LOGIN packet)
	{				
		InsertMessage(LocalString.ConnectedChatServer[(int)CommonNativeBinder.Instance.Locale]);

		m_isAvailable								= true;
		// Outgoing chat packets are tagged with this channel in SendMsg.
		m_channel									= packet.channel;
		m_channelCount								= packet.channelCount;
	}	

	private void OnRecvChat(PKT_CHAT_SC_CHAT_MSG packet)
	{			
		MsgType type								= (MsgType)packet.msgType;
		switch(type)
		{
			case MsgType.General		:
			{	
				// The verbatim pattern removes the two characters backslash and n, not real line
				// breaks.
				string chatmsg = packet.msg.Replace(@"\n", "");
				// Length is measured without hash-delimited runs of six or more hex digits, but
				// the cut below counts them. Remove(48) keeps the first 48 characters of chatmsg,
				// including any such runs, and then adds an ellipsis.
				string msgForSize = Regex.Replace(chatmsg, @"#([a-fA-F0-9]){6,}#", "");
				if (48 >= msgForSize.Length)
				{
					m_lastMessage.Data = chatmsg;
				}
				else
				{
					m_lastMessage.Data = string.Format("{0}...", chatmsg.Remove(48) );
				}
				
				
				InsertMessage(packet.msg);
				
				m_battleChatMessage.Data = packet.msg.Replace(@"\n", "");
				InsertBattleMessage((m_battleChatMessage.Data).ToString());
				
				break;
			}	
		
			case MsgType.Gamble			:
			case MsgType.Conversion		:
			{				
				// Gamble and conversion announcements go both to the pop-up queue and to the chat
				// list.
				m_messageQueue.Enqueue(packet.msg);
				InsertMessage(packet.msg);
				break;
			}			
			
			case MsgType.Admin			:
			{				
				m_messageQueue.Enqueue(packet.msg);
				InsertMessage(packet.msg);
				break;
			}			
			
			case MsgType.Notice			:
			case MsgType.Reserved		:
			case MsgType.Composite		:
			default						: break;
		}
	}
	
	void InsertMessage(string msg)
	{
		DataSource<string> chat = new DataSource<string>(msg, "ChatMessage");
		
		// The newest message goes to index 0 and the list is resized to MessageListSize; Notify
		// runs once after both changes.
		m_chatMessages.InsertData(0, chat.SelfDataBinder, false);
		m_chatMessages.Resize(MessageListSize);
		m_chatMessages.Notify();
	}

	void InsertBattleMessage(string msg)
	{
		DataSource<string> chat = new DataSource<string>(msg, "ChatMessage");
		
		m_battleChatMessages.InsertData(0, chat.SelfDataBinder, false);
		m_battleChatMessages.Resize(BattleMessageListSize);
		m_battleChatMessages.Notify();
	}
	
	
	public void OnApplicationPause(bool isPause)
	{
		// Nothing to do before Initialize has made the first connection attempt.
		if (false == m_isInitialize)
		{
			return;
		}
		
		// On pause, a local notice is posted and the link is dropped; on resume, Connect starts a
		// fresh login through OnConnected.
		if(true == isPause)
		{
			InsertMessage(LocalString.DisconnectedChatServer[(int)CommonNativeBinder.Instance.Locale]);
			
			// be careful 
			DisconnectInternal();
		}
		else
		{
			Connect(OnConnected);
		}
	}
}
