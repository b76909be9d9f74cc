/*
 * Drives the chat frame. When shown, it connects the chat server and binds the message list to one
 * of three message collections, chosen by the global chat mode. It then sends the edit box text as
 * general or guild chat. Two separate settings exist: GlobalData.ChatMode picks which messages are
 * displayed, while m_sendMsgType picks the channel for outgoing text and decides the choice button
 * image. Awake must run before OnEnableUI, because every handler uses the buttons and boxes it
 * looks up.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Network;
using SharedEngine.UI;
using SharedEngine.States;
using System;
using UnityEngine;
using Shared;
using Shared.Data;
using Shared.Helper;
using MR;

public class UIChat : StateEventScript 
{
	/// <summary>
	/// Holds the typed text. It is bound to the edit box in OnEnableUI and cleared after each send.
	/// </summary>
	DataSource<string> m_inputMessage = new DataSource<string>("", "ChatEditBox");

	ListBox m_messageListBox = null;
	EditBox m_editBox = null;
	Button m_chatAllButton = null;
	Button m_chatNormalButton = null;
	Button m_chatGuildButton = null;
	Button m_chatChoiceButton = null;

	/// <summary>
	/// Position saved when the keyboard opens, so closing it can put the frame back.
	/// </summary>
	Vector3 m_localPos = Vector3.zero;

	/// <summary>
	/// Channel for outgoing messages. It keeps its value across enables but is forced to General
	/// whenever the user has no guild.
	/// </summary>
	ChatMsgType m_sendMsgType = ChatMsgType.General;
	
	public void Awake()
	{
		var uiRoot = GetComponent<UIRoot>();

		m_messageListBox = uiRoot.FindChild<ListBox> ("ChatMessages");

		m_editBox = uiRoot.FindChild<EditBox>("ChatEditBox");
		{
			m_editBox.KeyboardCallback = OnKeyboardOpen;
			m_editBox.EditBoxCallback = OnCompleteInput;
		}

		m_chatAllButton = uiRoot.FindChild<Button> ("ChatAll");
		m_chatNormalButton = uiRoot.FindChild<Button> ("ChatNormal");
		m_chatGuildButton = uiRoot.FindChild<Button> ("ChatGuild");
		m_chatChoiceButton = uiRoot.FindChild<Button> ("ChatChoice");
	}

	public override void OnEnableUI()
	{
		MRNetwork.ChatServer.Connect(null);

		m_editBox.DataBinder = m_inputMessage.SelfDataBinder;

		UpdateChatMode ();

		// 채팅 메시지 터치 시 프로필 확인
		m_messageListBox.SelectedCallback = (selectedUI) =>
		{
			// Tapping a message asks the game server for the sender's card. Messages with no
			// nickname, the user's own messages and any type other than General or Guild are
			// ignored.
			var selectedChatMsg = selectedUI.DataBinder.Get<ChatMsg>("Self");
			if (string.IsNullOrEmpty(selectedChatMsg.nickName.Data)
				|| selectedChatMsg.nickName.Data == UserData.Instance.Nickname)
				return;

			// 온라인 채팅만 프로필 기능 활성화
			if (selectedChatMsg.msgType != ChatMsgType.General
				&& selectedChatMsg.msgType != ChatMsgType.Guild)
			{
				return;
			}

			PKT_MR_CS_FRIEND_CARD_INFO req = new PKT_MR_CS_FRIEND_CARD_INFO();
			req.friendNickName = selectedChatMsg.nickName.Data;

			MRResult.SelectedNickname = selectedChatMsg.nickName.Data;
			MRNetwork.GameServer.Enqueue(req);
		};

		// 채팅 모드에 따라 채팅창 변경 이미지
		if (UserData.Instance.Guild == null)
		{
			ImageCompositor imageCompositor = AssetManager.ImageCompositor.Retrieve("mp_ui_button_chat01");
			m_chatChoiceButton.UIRenderer.ChangeImageCompositor(imageCompositor);
			m_sendMsgType = ChatMsgType.General;
		}
		else
		{
			if(ChatMsgType.Guild == m_sendMsgType)
			{
				ImageCompositor imageCompositor = AssetManager.ImageCompositor.Retrieve("mp_ui_button_chat02");
				m_chatChoiceButton.UIRenderer.ChangeImageCompositor(imageCompositor);
			}
			else
			{
				ImageCompositor imageCompositor = AssetManager.ImageCompositor.Retrieve("mp_ui_button_chat01");
				m_chatChoiceButton.UIRenderer.ChangeImageCompositor(imageCompositor);
			}
			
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

	// 채팅 모드 하나씩 스왑
	public void ToggleChatMode()
	{
		// 길드 소속이 아닌경우 Pass
		if (UserData.Instance.Guild == null)
			return;

		// Each call flips between Guild and General and swaps the choice button image to match, so
		// the image always shows the current send channel.
		if(ChatMsgType.Guild == m_sendMsgType)
        {
			ImageCompositor imageCompositor = AssetManager.ImageCompositor.Retrieve("mp_ui_button_chat01");
			m_chatChoiceButton.UIRenderer.ChangeImageCompositor(imageCompositor);
			m_sendMsgType = ChatMsgType.General;
        }
        else
        {
			ImageCompositor imageCompositor = AssetManager.ImageCompositor.Retrieve("mp_ui_button_chat02");
			m_chatChoiceButton.UIRenderer.ChangeImageCompositor(imageCompositor);
			m_sendMsgType = ChatMsgType.Guild;
		}
	}

	public void SetAllChatMode()
	{
		// These three setters change only which messages are displayed; the send channel is not
		// touched.
		GlobalData.ChatMode = ChatMode.All;
		UpdateChatMode ();
	}

	public void SetGeneralChatMode()
	{
		GlobalData.ChatMode = ChatMode.General;
		UpdateChatMode ();
	}

	public void SetGuildChatMode()
	{
		GlobalData.ChatMode = ChatMode.Guild;
		UpdateChatMode ();
	}

	public void CloseSelf() 
	{
		UIManager.Instance.CloseLastLayer();
	}

	void UpdateChatMode ()
	{
		// All three tabs get the off image first so that exactly one ends up highlighted. Any
		// unlisted mode falls back to showing all messages.
		ImageCompositor offImageCompositor = AssetManager.ImageCompositor.Retrieve ("mp_ui_tap_01");
		ImageCompositor onImageCompositor = AssetManager.ImageCompositor.Retrieve ("mp_ui_tap_02");

		m_chatAllButton.UIRenderer.ChangeImageCompositor (offImageCompositor);
		m_chatNormalButton.UIRenderer.ChangeImageCompositor (offImageCompositor);
		m_chatGuildButton.UIRenderer.ChangeImageCompositor (offImageCompositor);

		switch (GlobalData.ChatMode)
		{
		case ChatMode.All:
			m_messageListBox.DataBinder = MRNetwork.ChatServer.AllMessages;
			m_chatAllButton.UIRenderer.ChangeImageCompositor (onImageCompositor);
			break;
		case ChatMode.Guild:
			m_messageListBox.DataBinder = MRNetwork.ChatServer.GuildMessages;
			m_chatGuildButton.UIRenderer.ChangeImageCompositor (onImageCompositor);
			break;
		case ChatMode.General:
			m_messageListBox.DataBinder = MRNetwork.ChatServer.GeneralMessages;
			m_chatNormalButton.UIRenderer.ChangeImageCompositor (onImageCompositor);
			break;
		default:
			m_messageListBox.DataBinder = MRNetwork.ChatServer.AllMessages;
			m_chatAllButton.UIRenderer.ChangeImageCompositor (onImageCompositor);
			break;
		}
	}

	private void OnKeyboardOpen(bool isOpen)
	{
		if(isOpen)
		{
			m_localPos = transform.localPosition;
			Vector3 temp = m_localPos;
			// Raises the frame 265 units on open. Closing restores the saved position rather than
			// subtracting, so any move made while the keyboard was open is undone.
			temp.y += 265f;
			transform.localPosition = temp;	
		}
		else
		{
			transform.localPosition = m_localPos;
		}
	}

	private void OnCompleteInput(string msg)
	{
		// Empty input sends nothing. The text that is sent comes from the bound data source.
		if(string.IsNullOrEmpty(m_inputMessage.Data) == true)
			return;

		msg = msg.Replace("\\n","");
		if(string.IsNullOrEmpty(m_inputMessage.Data) == true)
			return;

		// 채팅 클라이언트로 보냄
		string text = ChatMsgType.Guild == m_sendMsgType ? "#${0}#$#00FF00#{1} : {2}" : "#F2CB61#{0} : #ffffff#{1}";
		// The guild format has three placeholders (guild name, nickname, text) and the general one
		// has two (nickname, text), matching the two SendMsg argument lists below.
		if (ChatMsgType.Guild == m_sendMsgType)
        {
			MRNetwork.ChatServer.SendMsg(m_sendMsgType, text, UserData.Instance.Guild.Name, UserData.Instance.Nickname, m_inputMessage.Data);
		}
        else
        {
			MRNetwork.ChatServer.SendMsg(m_sendMsgType, text, UserData.Instance.Nickname, m_inputMessage.Data);
		}
		// Clearing the data source resets the input for the next message.
		m_inputMessage.Data = "";
	}
}
