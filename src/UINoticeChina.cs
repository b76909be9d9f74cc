/*
 * Notice screen that binds its list to the shared notice messages on each enable, and requests
 * fresh notices only when cached notice data has expired.
 */
using UnityEngine;

using SharedEngine.UI;
using SharedEngine.NativeBinder;
using SharedEngine.States;

using Shared;
using Shared.Data;
using Shared.Helper;
using MR;

public class UINoticeChina : StateEventScript
{
    private UIRoot m_uiRoot;
    private ListBox m_noticeMessageListBox;

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_noticeMessageListBox = m_uiRoot.FindChild<ListBox>("NoticeMessages");
    }

    public override void OnEnableUI()
    {
        // The binding comes first, so cached notices show at once and the list then reflects
        // whatever the request loads.
        m_noticeMessageListBox.DataBinder = SingleTon<Notice>.Instance.NoticeMessages;

        // The request goes out only after the notice update time has passed, and it has no
        // completion callback.
        if (SingleTon<MRUpdateTime>.Instance[InfoType.Notice].IsOverTime() == true)
        {
            PKT_MR_CS_GAME_NOTICE protocol = new PKT_MR_CS_GAME_NOTICE();
            MRNetwork.GameServer.Enqueue(protocol);
        }
    }

    public override void OnDisableUI() { }

    public override void OnFocus() { }

    public override void OnLostFocus() { }

    public void CloseSelf()
    {
        UIManager.Instance.CloseLastLayer();
    }
}
