/*
 * Drives a password change popup whose edit boxes are bound by name to four string sources. The
 * binder is built on first use and attached to the root each time the UI is enabled.
 * PasswordChange checks the entered passwords and, when they pass, leaves for the login screen.
 */
using Shared;
using Shared.Data;
using SharedEngine;
using SharedEngine.States;
using SharedEngine.UI;

public class UIPasswordChange : StateEventScript
{
    private UIRoot m_uiRoot;
    private DataSource<string> m_eMail = new DataSource<string>("");
    private DataSource<string> m_prevPassword = new DataSource<string>("");
    private DataSource<string> m_newPassword = new DataSource<string>("");
    private DataSource<string> m_reInputPassword = new DataSource<string>("");

    private DataBinder m_dataBinder;

    private EditBox m_eMailEditBox;
    private EditBox m_prevPasswordEditBox;
    private EditBox m_newPasswordEditBox;
    private EditBox m_reInputPasswordEditBox;

    public void Awake()
    {
        // Each edit box is found by child name; a missing child, or one of another type, leaves
        // its field null because of the as cast.
        m_uiRoot = GetComponent<UIRoot>();
        m_eMailEditBox = m_uiRoot.FindChild("EMailEditBox") as EditBox;
        m_prevPasswordEditBox = m_uiRoot.FindChild("PrevPasswordEditBox") as EditBox;
        m_newPasswordEditBox = m_uiRoot.FindChild("NewPasswordEditBox") as EditBox;
        m_reInputPasswordEditBox = m_uiRoot.FindChild("ReInputEditBox") as EditBox;
    }

    public override void OnEnableUI()
    {
        m_uiRoot.DataBinder = DataBinder;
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

    /// <summary>
    /// Built once and reused, so text entered into the bound sources stays when the popup is
    /// enabled again on this object.
    /// </summary>
    private DataBinder DataBinder
    {
        get
        {
            if (null != m_dataBinder)
            {
                return m_dataBinder;
            }
            m_dataBinder = new DataBinder();
            m_dataBinder.SetDelegator("EmailEditBox", m_eMail.Delegator);
            m_dataBinder.SetDelegator("NewPasswordEditBox", m_newPassword.Delegator);
            m_dataBinder.SetDelegator("PrevPasswordEditBox", m_prevPassword.Delegator);
            m_dataBinder.SetDelegator("ReInputEditBox", m_reInputPassword.Delegator);
            return m_dataBinder;
        }
    }

    public void PasswordChange()
    {
        // An empty field, or new and re-entered passwords that differ, returns early with the
        // popup still open.
        if (m_prevPassword.Data.Length == 0)
        {
            return;
        }
        if (m_newPassword.Data.Length == 0 ||
            m_reInputPassword.Data.Length == 0)
        {
            return;
        }
        if (m_newPassword.Data != m_reInputPassword.Data)
        {
            return;
        }
        // Passing every check closes this popup and opens Login through Cancel.
        Cancel();
    }

    public void Cancel()
    {
        UIManager.Instance.Close("PasswordChange");
        UIManager.Instance.Open("Login", null, false);
    }
}
