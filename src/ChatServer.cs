/*
 * Client side of the chat connection: it connects, logs in with the player's nickname, turns
 * incoming packets into chat messages and publishes them to bindable lists for the UI. Connect,
 * OnUserConnected and OnUserLogin form the login path, and the action given to Connect runs once
 * the server's USER_LOGIN reply arrives, or at once if already logged in. OnReceive reads the
 * packet ID, DerializeProtocol builds the packet, and OnChatMsg filters and formats it before
 * InsertMessage adds it, newest first, to the lists. SendMsg defers each send into the Connect
 * callback and mutes the player for 30 seconds after five messages within 15 seconds. Conversion,
 * gamble and admin messages are also queued and shown by LateUpdate as pop-ups, at least five
 * seconds apart.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;
using Shared;
using Shared.Data;
using Shared.Helper;
using SharedEngine.Network;
using SharedEngine.NativeBinder;
using UnityDebug = Shared.UnityDebug;


public sealed class ChatServer : NetworkComponent
{
    /// <summary>
    /// One sent message with the local time it was created; SendMsg keeps the last few to measure
    /// how fast the player is sending.
    /// </summary>
    private class MsgLog
    {
        public MsgLog(string _msg)
        {
            msg = _msg;
            sendTime = DateTime.Now;
        }

        public string msg;
        public DateTime sendTime;
    }

    const int MessageListSize = 100;
    const int BattleMessageListSize = 3;
    const float GamblePopUpTime = 5.0f;
    /// <summary>
    /// SendMsg mutes the player when SilentMsgCount sent messages fall within MsgLimitTime seconds,
    /// and the mute lasts SilentTime seconds.
    /// </summary>
    const int SilentMsgCount = 5;
    const int MsgLimitTime = 15; //도배방지 제한 시간 15초
    const int SilentTime = 30;	 //치팅방지 도배 금지시간	30초
    const int BroadcastingGrade = 5;

    /// <summary>
    /// Preview of the latest general or guild message, cut by OnChatMsg to 48 characters plus
    /// "...".
    /// </summary>
    DataSource<string> m_lastMessage = new DataSource<string>("", "LastMessageString");
    /// <summary>
    /// Pop-up texts filled by OnChatMsg and drained one at a time by LateUpdate.
    /// </summary>
    Queue<string> m_messageQueue = new Queue<string>();

    /// <summary>
    /// Holds at most SilentMsgCount entries, oldest at the head.
    /// </summary>
    private Queue<MsgLog> m_messageLog = new Queue<MsgLog>();
    DataBinderList m_allMessages = new DataBinderList("ChatMessages");
    DataBinderList m_guildMessages = new DataBinderList("ChatMessages");
    DataBinderList m_generalMessages = new DataBinderList("ChatMessages");
    public DataBinder LastMessage { get { return m_lastMessage.SelfDataBinder; } }
    public DataBinder AllMessages { get { return m_allMessages.SelfDataBinder; } }
    public DataBinder GuildMessages { get { return m_guildMessages.SelfDataBinder; } }
    public DataBinder GeneralMessages { get { return m_generalMessages.SelfDataBinder; } }

    /// <summary>
    /// Both come from the login reply; m_channel is written into every outgoing chat packet.
    /// </summary>
    short m_channel;
    short m_channelCount;

    float m_elapsedTime;
    /// <summary>
    /// SendMsg refuses to send until this time; the default DateTime.MinValue lets sending start at
    /// once.
    /// </summary>
    DateTime m_silentTime;

    string m_silentMsg = "";

    /// <summary>
    /// Set only by the login reply and cleared on disconnect or timeout; Connect checks it to
    /// decide whether the action can run now.
    /// </summary>
    bool m_isLogined = false;
    Action m_completeAction;
    /// <summary>
    /// If connected and logged in, the action runs at once; if connected but not logged in, it
    /// replaces the stored action and waits for OnUserLogin; otherwise a new connection is started
    /// whose OnUserConnected sends the login request.
    /// </summary>
    public void Connect(Action completeAction)
    {
        if (ConnectState.Connected == ConnectState)
        {
            if (m_isLogined && null != completeAction)
                completeAction();
			else
			{
				m_completeAction = completeAction;
			}

            return;
        } 
        

        try
        {
            // Only a fresh (NotConnected) connection starts a new connect. A connect already in progress
            // is left alone, and this caller's action is dropped.
            if (ConnectState.NotConnected != ConnectState)
                return;

            m_completeAction = completeAction;

            Connect(OnUserConnected, OnUserDisconnected);
        }
        catch (System.Exception e)
        {
            UnityDebug.Log.Info("(PDChatServer.Connect) Connect Exception. : " + e.Message);
        }
    }

	#region Callback

	
	protected override void OnPostStart()
	{

	}

	/// <summary>
	/// Plain packets are parsed from the raw stream using the size in its first two bytes;
	/// encrypted ones from br, which OnReceive has already moved past the packet ID.
	/// </summary>
	T DerializeProtocol<T>(UInt16 packetID, byte[] stream, BinaryReader br) where T : CalsaNexProtocol, new()
	{
		UInt16 packetSize = BitConverter.ToUInt16(stream, 0);
		T packet = new T();
		if (!m_serverInfo.isCrypto)
			packet.Derialize(stream, packetSize);
		else
			packet.DerializeCrypto(packetID, br);
		return packet;
	}

	void OnChatMsg(PKT_CHAT_SC_CHAT_MSG packet)
	{
		ChatMsgType msgType = (ChatMsgType)packet.msgType;
		switch (msgType)
        {
            case ChatMsgType.General:
                // Escaped newlines are removed, and tags such as #ff0000# (six or more hex digits
                // between # signs) are stripped only to measure length, so "#ff0000#Hello" counts
                // as 5 characters.
                var trimmingStr = packet.msg.Replace("\\n", "");
                var removedStr = System.Text.RegularExpressions.Regex.Replace(trimmingStr, @"#([a-fA-F0-9]){6,}#", "");
                // Remove(48) cannot fail here, because a tag-free text longer than 48 means the
                // full text is longer too; a 60-character plain message becomes its first 48
                // characters plus "...". The list entry keeps packet.msg unchanged.
                if (removedStr.Length <= 48)
                    m_lastMessage.Data = trimmingStr;
                else
                    m_lastMessage.Data = string.Format("{0}...", trimmingStr.Remove(48));

                InsertMessage(msgType, packet.nickname, packet.msg);

                break;
            case ChatMsgType.Conversion:
            case ChatMsgType.Gamble:
                m_messageQueue.Enqueue(packet.msg);
				InsertMessage(msgType, string.Empty, packet.msg);
				break;
            case ChatMsgType.Admin:
                m_messageQueue.Enqueue(packet.msg);
				InsertMessage(msgType, string.Empty, packet.msg);
				break;
			case ChatMsgType.Guild:

                // The sender's guild name is carried inside the text; messages without one, or for
                // a guild other than the player's, are dropped before the preview and the lists,
                // and the name is removed before display.
                var guildTrimmingStr = packet.msg.Replace("\\n", "");
                var guildName = LocalString.GetGuildName(guildTrimmingStr);
                if (string.IsNullOrEmpty(guildName) || UserData.Instance.Guild == null || UserData.Instance.Guild.Name != guildName)
                    return;
                guildTrimmingStr = LocalString.RemoveGuildName(guildTrimmingStr);
                removedStr = System.Text.RegularExpressions.Regex.Replace(guildTrimmingStr, @"#([a-fA-F0-9]){6,}#", "");
                if (removedStr.Length <= 48)
                    m_lastMessage.Data = guildTrimmingStr;
                else
                    m_lastMessage.Data = string.Format("{0}...", guildTrimmingStr.Remove(48));

                InsertMessage(msgType, packet.nickname, guildTrimmingStr);
				break;
			case ChatMsgType.Reserved:
				InsertMessage(msgType, string.Empty, packet.msg);
				break;
		}
	}

    /// <summary>
    /// Each message is inserted at index 0 and each list is resized to MessageListSize. Every type
    /// goes to the all-messages list; General reaches only the general list and Guild only the
    /// guild list, while the other types named in both switches reach both.
    /// </summary>
    private void InsertMessage(ChatMsgType msgType, string nickName, string msg)
    {
        ChatMsg chatMessage = new ChatMsg(msgType, nickName, msg);

        m_allMessages.InsertData(0, chatMessage.DataBinder, false);
        m_allMessages.Resize(MessageListSize);
        m_allMessages.Notify();

        switch(msgType)
        {
            case ChatMsgType.Admin:
            case ChatMsgType.Reserved:
            case ChatMsgType.General:
            case ChatMsgType.Gamble:
            case ChatMsgType.Conversion:
            case ChatMsgType.Composite:
            case ChatMsgType.System:
                m_generalMessages.InsertData(0, chatMessage.DataBinder, false);
                m_generalMessages.Resize(MessageListSize);
                m_generalMessages.Notify();
                break;
        }

        switch(msgType)
        {
            case ChatMsgType.Guild:
            case ChatMsgType.Reserved:
            case ChatMsgType.Gamble:
            case ChatMsgType.Conversion:
            case ChatMsgType.Composite:
            case ChatMsgType.Admin:
            case ChatMsgType.System:
                m_guildMessages.InsertData(0, chatMessage.DataBinder, false);
                m_guildMessages.Resize(MessageListSize);
                m_guildMessages.Notify();
                break;
        }
    }

	/// <summary>
	/// In plain mode the packet ID is the UInt16 at byte offset 2, after the size; in crypto mode
	/// it is the first UInt16 read through a reader built from m_key and m_iv. Only USER_LOGIN and
	/// CHAT_MSG are handled; other IDs are ignored.
	/// </summary>
	protected override void OnReceive(byte[] stream)
	{
		//pePacketSize received option 이라서 사용하지 않습니다.
        UInt16 packetSize = BitConverter.ToUInt16(stream, 0);
		UInt16 packetSequence = 0;
		BinaryReader br = null;

		if (!m_serverInfo.isCrypto) 
		{
			packetSequence = BitConverter.ToUInt16(stream, 2);
		} 
		else 
		{
			br = Network.CalsaNexProtocol.CreateCryptoBinaryReader(stream, m_key, m_iv);
			packetSequence = br.ReadUInt16 ();
		}

		CHAT_PROTOCOL packetID = (CHAT_PROTOCOL)packetSequence;

		switch(packetID)
		{
		case CHAT_PROTOCOL.USER_LOGIN:
			{
				PKT_CHAT_SC_USER_LOGIN packet = DerializeProtocol<PKT_CHAT_SC_USER_LOGIN>(packetSequence, stream, br);
				OnUserLogin(packet);
				break;
			}

		case CHAT_PROTOCOL.CHAT_MSG:
			{
				PKT_CHAT_SC_CHAT_MSG packet = DerializeProtocol<PKT_CHAT_SC_CHAT_MSG>(packetSequence, stream, br);
				OnChatMsg(packet);
				break;
			}
		}
    }

    protected override void OnConnectTimeOut()
    {
        m_isLogined = false;
    }

	protected override void OnDisconnectWhenConnected ()
	{
		m_isLogined = false;
	}

	#endregion

	/// <summary>
	/// The login reply comes back through OnReceive to OnUserLogin.
	/// </summary>
	private void OnUserConnected()
	{
		PKT_CHAT_CS_USER_LOGIN packet = new PKT_CHAT_CS_USER_LOGIN ();
		packet.nickName = UserData.Instance.Nickname;
		Send( packet );
	}

	private void OnUserDisconnected()
	{
		UnityEngine.Debug.Log("OnUserDisconnected...!");
		// The locale's integer value indexes the localized string array.
		InsertMessage(ChatMsgType.System, string.Empty, LocalString.DisconnectedChatServer[(int)CommonNativeBinder.Instance.Locale]);
		m_isLogined = false;
	}

    /// <summary>
    /// Marks the client as logged in and runs the action saved by Connect, which for SendMsg is the
    /// actual send.
    /// </summary>
    void OnUserLogin(PKT_CHAT_SC_USER_LOGIN packet)
    {
        InsertMessage(ChatMsgType.System, string.Empty, LocalString.ConnectedChatServer[(int)CommonNativeBinder.Instance.Locale]);

        m_channel = packet.channel;
        m_channelCount = packet.channelCount;

        m_isLogined = true;
        if (null != m_completeAction)
            m_completeAction();
    }

    public void SetServerInfo(string ip, UInt16 port)
	{
        ServerInfo serverInfo = new ServerInfo();
        serverInfo.ip = ip;
        serverInfo.port = port;
        serverInfo.timeOut = 15f;
        serverInfo.retryCount = 2;
        m_serverInfo = serverInfo;
    }

	/// <summary>
	/// Only new items of grade 5 or higher are announced. The format gets, in order, the nickname,
	/// the old grade and name, then the new grade and name.
	/// </summary>
	public void SendConversionMsg(MR.ItemType itemType, int oldItemID, int newItemID)
	{
		switch(itemType)
		{
		case MR.ItemType.Cardmon:
			CardmonProperty newCardmonProp = CardmonTable.GetProperty(newItemID);

			if(5 > newCardmonProp.grade)
				return;

			string newCardmonNameString = "";
			string oldCardmonNameString = "";

			var oldCardMonProp = CardmonTable.GetProperty(oldItemID);

			StringTable.GetProperty(newCardmonProp.nameID, ref newCardmonNameString);
			StringTable.GetProperty(oldCardMonProp.nameID, ref oldCardmonNameString);

			string formatString = "";
			StringTable.GetProperty(728, ref formatString);
			SendMsg(ChatMsgType.Conversion, formatString, UserData.Instance.Nickname, oldCardMonProp.grade, oldCardmonNameString, newCardmonProp.grade, newCardmonNameString);	//conversion
			break;
		case MR.ItemType.Character:
			CharacterProperty newCharProp = CharacterTable.GetProperty(newItemID);

			if(5 > newCharProp.grade)
				return;

			newCardmonNameString = "";
			oldCardmonNameString = "";

			var oldCharProp = CharacterTable.GetProperty(oldItemID);

			StringTable.GetProperty(newCharProp.nameID, ref newCardmonNameString);
			StringTable.GetProperty(oldCharProp.nameID, ref oldCardmonNameString);

			formatString = "";
			StringTable.GetProperty(729, ref formatString);
			SendMsg(ChatMsgType.Conversion, formatString, UserData.Instance.Nickname, oldCharProp.grade, oldCardmonNameString, newCharProp.grade, newCardmonNameString);	//conversion
			break;
		}
	}

	/// <summary>
	/// Only items of grade 5 or higher are announced, with the nickname, grade and item name as
	/// format arguments.
	/// </summary>
	public void SendGambleMsg(MR.ItemType itemType, int itemID)
	{
		switch(itemType)
		{
		case MR.ItemType.Cardmon:
			CardmonProperty cardmonProp = CardmonTable.GetProperty(itemID);

			if(5 > cardmonProp.grade)
				return;

			string cardmonNameString = "";
			StringTable.GetProperty(cardmonProp.nameID, ref cardmonNameString);

			string formatString = "";
			StringTable.GetProperty(731, ref formatString);
			SendMsg(ChatMsgType.Gamble, formatString, UserData.Instance.Nickname, cardmonProp.grade, cardmonNameString);	//gamble
			break;
		case MR.ItemType.Character:
			CharacterProperty charProp = CharacterTable.GetProperty(itemID);

			if(5 > charProp.grade)
				return;

			string charNameString = "";
			StringTable.GetProperty(charProp.nameID, ref charNameString);

			formatString = "";
			StringTable.GetProperty(730, ref formatString);
			SendMsg(ChatMsgType.Gamble, formatString, UserData.Instance.Nickname, charProp.grade, charNameString);	//gamble
			break;
		}
	}

    /// <summary>
    /// While muted, only a local notice is posted. Otherwise formatting and sending run inside the
    /// Connect callback. For General, msg holds user name then content; for Guild, guild name, user
    /// name and content; only the content goes through the word filter.
    /// </summary>
    public void SendMsg(ChatMsgType msgType, string format, params object[] msg)
    {
        UnityDebug.Log.Info("ConnectState : {0}", ConnectState);
        UnityDebug.Log.Info("IsLogined : {0}", m_isLogined);

        if (DateTime.Now < m_silentTime)
        {
            StringTable.GetProperty(732, ref m_silentMsg);
            InsertMessage(ChatMsgType.System, string.Empty, m_silentMsg);
            return;
        }

		Connect(() =>	
			{
				string sendMsg = "";
				if(ChatMsgType.General == msgType)
				{
					string userName = (string)msg[0];
					string msgContent = FilteringWordTable.Filtering((string)msg[1]);
					sendMsg = string.Format(format, userName, msgContent);
				}
				else if(ChatMsgType.Guild == msgType)
                {
                    string guildName = (string)msg[0];
                    string userName = (string)msg[1];
                    string msgContent = FilteringWordTable.Filtering((string)msg[2]);
					sendMsg = string.Format(format, guildName, userName, msgContent);
				}
				else
					sendMsg = string.Format(format, msg);

				// An empty formatted text is neither sent nor logged.
				if (string.IsNullOrEmpty(sendMsg))
					return;

				PKT_CHAT_CS_CHAT_MSG packet = new PKT_CHAT_CS_CHAT_MSG();
				packet.channel = m_channel;
				packet.msgType = (Int16)msgType;
				packet.msg = sendMsg;
				Send(packet);

				// Automatic conversion and gamble announcements are logged too, so they count
				// toward the mute.
				MsgLog msgLog = new MsgLog(sendMsg);
				m_messageLog.Enqueue(msgLog);

				if(SilentMsgCount < m_messageLog.Count)
				{
					m_messageLog.Dequeue();
				}

				// Sends at 0, 3, 6, 9 and 12 seconds span 12 seconds, within 15, so sending is
				// blocked until 30 seconds after the fifth; sends at 0, 4, 8, 12 and 16 span 16
				// and pass.
				if(SilentMsgCount == m_messageLog.Count)
				{
					MsgLog tempLog = m_messageLog.Peek();

					//메세지 간격 체크.
					if((msgLog.sendTime - tempLog.sendTime).Ticks <= TimeSpan.TicksPerSecond * MsgLimitTime)
					{
						m_silentTime = MRUtil.AddSeconds(DateTime.Now, SilentTime);
					}
				}
			} );
    }

    public void OnApplicationPause(bool isPause)
    {
        if (isPause)
            Disconnect();
    }

	public void LateUpdate()
	{
		m_elapsedTime += Time.deltaTime;
		// The timer keeps growing while the queue is empty, so after a quiet spell the first
		// queued message shows on the next frame, and later ones wait five seconds each.
		if(GamblePopUpTime <= m_elapsedTime && 0 != m_messageQueue.Count)
		{
			m_elapsedTime = 0.0f;
			string msg = m_messageQueue.Dequeue();
			SharedEngine.UI.UIManager.Instance.OpenInstantMessageBox(msg, 1);
		}
	}
}
