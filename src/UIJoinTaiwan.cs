/*
 * A sign-up form with account ID, password, confirm-password and email fields, each held in its
 * own DataSource string. The edit boxes are tied to those sources through a DataBinder whose keys
 * match the child names. Each box validates its input when editing completes and shows a
 * MessageBoxOK with a message ID on failure. Enabling the form clears all four values and rebinds.
 */
using UnityEngine;
using Shared;
using Shared.Helper;
using Shared.Data;
using SharedEngine.UI;
using SharedEngine.States;

public class UIJoinTaiwan : StateEventScript
{
    private DataSource<string> m_accountID = new DataSource<string>(string.Empty);
    private DataSource<string> m_email = new DataSource<string>(string.Empty);
    private DataSource<string> m_password = new DataSource<string>(string.Empty);
    private DataSource<string> m_confirmPassword = new DataSource<string>(string.Empty);

    private UIRoot m_uiRoot;
    private EditBox m_accountIDEditBox;
    private EditBox m_passwordEditBox;
    private EditBox m_confirPasswordEditBox;
    private EditBox m_emailEditBox;
    
    private DataBinder m_dataBinder;

    public static JoinType JoinType { get; set; }

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_accountIDEditBox    = m_uiRoot.FindChild<EditBox>("AccountIDEdit");
        m_passwordEditBox     = m_uiRoot.FindChild<EditBox>("PasswordEdit");
        m_confirPasswordEditBox = m_uiRoot.FindChild<EditBox>("ConfirmPasswordEdit");
        m_emailEditBox        = m_uiRoot.FindChild<EditBox>("EmailEdit");

        m_accountIDEditBox.EditBoxCallback = OnAccountIDComplete;
        m_passwordEditBox.EditBoxCallback  = OnPasswordInputComplete;
        m_confirPasswordEditBox.EditBoxCallback = OnConfirmPasswordInputComplete;
        m_emailEditBox.EditBoxCallback     = OnEmailInputComplete;
    }

    public override void OnEnableUI()
    {
        // Clearing the sources on every enable stops earlier input from showing again when the
        // form reopens.
        m_accountID.Data = "";
        m_email.Data     = "";
        m_password.Data  = "";
        m_confirmPassword.Data = "";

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
    /// Built lazily and cached, so the four delegators are registered once and every later enable
    /// reuses the same binder.
    /// </summary>
    private DataBinder DataBinder
    {
        get
        {
            if(m_dataBinder == null)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator<string>("AccountIDEdit", m_accountID.Delegator);
                m_dataBinder.SetDelegator<string>("PasswordEdit", m_password.Delegator);
                m_dataBinder.SetDelegator<string>("ConfirmPasswordEdit", m_confirmPassword.Delegator);
                m_dataBinder.SetDelegator<string>("EmailEdit", m_email.Delegator);
            }
            return m_dataBinder;
        }
    }
    
    private void OnAccountIDComplete( string accountID )
    {
        if (!MRUtil.IsValidJaguarAccountID(accountID))
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 558, 21);
    }

    private void OnPasswordInputComplete( string password )
    {
        if (!MRUtil.IsValidPassword(password))
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 308, 21);
    }

    private void OnConfirmPasswordInputComplete( string password )
    {
        // This compares the bound m_password and m_confirmPassword data, not the argument. A
        // mismatch shows message 309 and returns. So an invalid but matching confirmation gets
        // 308, and a mismatched one gets only 309.
        if(m_password.Data != m_confirmPassword.Data)
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 309, 21);
            return;
        }

        if (!MRUtil.IsValidPassword(password))
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 308, 21);
        }
    }

    private void OnEmailInputComplete( string email )
    {
        // Invalid emails, as judged by MRUtil.IsEMailID, show message 307. The message box uses
        // the same trailing argument, 21, as every other check here.
        if (!MRUtil.IsEMailID(email))
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 307, 21);
    }
}
