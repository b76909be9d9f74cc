using System;
using Shared.Helper;
using Shared.UnityDebug;
using Shared.Data;
using UnityEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Network;
using SharedEngine.UI;
using SharedEngine.States;

/** @brief 쪽지 보내는 UI */
public class UISendNote : StateEventScript
{
	/** @brief 쪽지 보낼 닉네임 데이터소스 */
	DataSource<string> m_nickname = new DataSource<string>("");
	/** @brief 쪽지 내용 데이터소스 */
	DataSource<string> m_content = new DataSource<string>("");

	/** @brief UIRoot UI 컴포넌트 */
	UIRoot m_uiRoot = null;
	/** @brief 쪽지 보낼 닉네임 UI 컴포넌트 */
	EditBox m_nicknameEditBox = null;
	/** @brief 쪽지 내용 UI 컴포넌트 */
	EditBox m_contentEditBox = null;
	/** @brief DataBinder */
	DataBinder m_dataBinder = null;
	/// <summary>
	/// Built once on first use; every later enable rebinds this same binder, so the keys must match
	/// the edit box names in the UI layout.
	/// </summary>
	DataBinder DataBinder
	{
		get
		{
			if (m_dataBinder == null)
			{ 
				m_dataBinder = new DataBinder();
				m_dataBinder.SetDelegator("NicknameEditBox", m_nickname.Delegator);
				m_dataBinder.SetDelegator("ContentEditBox", m_content.Delegator);
			}

			return m_dataBinder;
		}
	}

	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot>();
		m_nicknameEditBox = m_uiRoot.FindChild<EditBox>("NicknameEditBox");
		m_contentEditBox = m_uiRoot.FindChild<EditBox>("ContentEditBox");
	}

	public override void OnEnableUI()
    {
		m_uiRoot.DataBinder = DataBinder;
		// Both fields are cleared on every open, so a note typed earlier and closed unsent is not
		// shown again.
		m_nickname.Data = string.Empty;
		m_content.Data = string.Empty;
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

	public void CloseSelf()
	{
		UIManager.Instance.CloseLastLayer(); 
	}

	//! UIEvent_OnClick_SendNoteButton
	public void OnSendNote()
	{
		// ID가 없는 경우
		if(m_nickname.Data.Length == 0)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 523);
			return;
		}

		// 쪽지 내용이 없는 경우
		if (m_content.Data.Length == 0)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 524);
		    return;
		}

		// 닉네임을 UTF8 바이트로 변환
		var stringBytes = System.Text.Encoding.UTF8.GetBytes(m_nickname.Data);

		// 바이트 수 (3 이상, 18 이하)
		if (stringBytes.Length < 3 || stringBytes.Length > 18)
		{
            // 닉네임 규칙위반
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 359);
			return;
		}

		// 쪽지 내용 UTF8 기준 100바이트 초과면 안됨
		var textBytes = System.Text.Encoding.UTF8.GetBytes(m_content.Data);
		// The limit is counted in UTF-8 bytes, not characters: 100 ASCII letters fit, but only 33
		// three-byte Hangul syllables do.
		if (textBytes.Length > 100)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 528);
            return;
		}

        // 자신의 닉네임 입력 시
        if (m_nickname.Data == UserData.Instance.Nickname)
        {
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 525);
            return;
        }
        // Checks run in order and each failure shows its own message and stops, so at most one
        // message box opens per tap.
        var req = new PKT_MR_CS_SEND_NOTE();

        req.recipient = m_nickname.Data;
        // '%' and the single quote are swapped for other symbols before sending; any reader of the
        // message must reverse these two mappings.
        var changeData = m_content.Data.Replace('%', '㏉');
        changeData = changeData.Replace('\'', '㏜');
        req.message = changeData;

		// 메세지 보내기(m_content.Data와 m_nickname.Data)
		MRNetwork.GameServer.Enqueue(req);
	}
}
