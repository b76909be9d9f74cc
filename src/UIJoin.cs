/*
 * Provides a sign-up form whose three edit boxes are bound to string sources. Each edit-done
 * callback checks its input and opens a message box when the check fails; nothing here submits the
 * form. OnEnableUI assigns the binder and empties all three fields each time the screen is shown.
 */
using UnityEngine;
using SharedEngine.States;
using SharedEngine.UI;
using Shared.Data;

public class UIJoin : StateEventScript {
	private UIRoot m_uiRoot;
	
	private EditBox m_idEditBox;
	private EditBox m_passwordEditBox;
	private EditBox m_confirPasswordEditBox;

	private DataSource<string> m_id = new DataSource<string>("");
	private DataSource<string> m_password = new DataSource<string>("");
	private DataSource<string> m_confirmPassword = new DataSource<string>("");
	
	private DataBinder m_dataBinder;
	

	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot>();
		m_idEditBox = m_uiRoot.FindChild<EditBox>("IDEdit");
		m_passwordEditBox = m_uiRoot.FindChild<EditBox>("PasswordEdit");
		m_confirPasswordEditBox = m_uiRoot.FindChild<EditBox>("ConfirmPasswordEdit");

		// Callbacks are wired once in Awake, so each finished edit runs its check.
		m_idEditBox.EditBoxCallback = OnIDEditDone;
		m_passwordEditBox.EditBoxCallback = OnPassEditDone;
		m_confirPasswordEditBox.EditBoxCallback = OnConfirmPassEditDone;
		
	}

	public override void OnEnableUI() 
	{
		// The binder is built on first use, so the field bindings exist before the root reads
		// them.
		m_uiRoot.DataBinder = DataBinder;
		m_id.Data = "";
		m_password.Data = "";
		m_confirmPassword.Data = "";

	}

	public override void OnDisableUI() 
	{
	}

	public override void OnFocus() {}
	public override void OnLostFocus() {}
	private DataBinder DataBinder
	{
		get
		{
			// Built lazily, so the bindings are made only once per instance.
			if (null == m_dataBinder)
			{
				m_dataBinder = new DataBinder();

				m_dataBinder.SetDelegator("IDEdit",					m_id.Delegator);
				m_dataBinder.SetDelegator("PasswordEdit",			m_password.Delegator);
				m_dataBinder.SetDelegator("ConfirmPasswordEdit",    m_confirmPassword.Delegator);
			}
			return m_dataBinder;
		}
	}

	void OnIDEditDone(string id)
	{
		if (false == MRUtil.IsEMailID(id))
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 307, 21);
		}
	}

	void OnPassEditDone(string password)
	{
		if (false == MRUtil.IsValidPassword(password))
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 308, 21);
		}
	}

	void OnConfirmPassEditDone(string password)
	{
		// The mismatch check runs first and returns, so at most one message box opens and a
		// mismatch hides the validity message.
		if (m_password.Data != m_confirmPassword.Data)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 309, 21);
			return;
		}

		if (false == MRUtil.IsValidPassword(password))
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 308, 21);
			return;
		}
	}
}
