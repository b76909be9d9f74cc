/*
 * Login screen that binds two string sources to the IDEdit and PasswordEdit boxes through a
 * DataBinder, which is assigned to the root on each enable. On focus, the saved id and password
 * fill those sources unless the saved login mode is Guest.
 */
using UnityEngine;

using Shared.Data;
using Shared.Helper;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.UI;
using SharedEngine.States;

public class UILogin : StateEventScript
{
	private UIRoot m_uiRoot;
	private DataBinder m_dataBinder;

	private DataSource<string> m_id = new DataSource<string>("");
	private DataSource<string> m_password = new DataSource<string>("");
    EditBox m_idEditBox;
    EditBox m_passwordEditBox;

	private bool m_isFocus;

	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot>();
        m_idEditBox = m_uiRoot.FindChild<EditBox>("IDEdit");
        m_passwordEditBox = m_uiRoot.FindChild<EditBox>("PasswordEdit");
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
		m_isFocus = true;
		// In Guest mode the sources keep whatever values they already hold.
		if (LoginMode.Guest == LocalSaveData.Instance.loginMode)
			return;

		m_id.Data = LocalSaveData.Instance.id;
		m_password.Data = LocalSaveData.Instance.password;
	}

	public override void OnLostFocus()
	{
		m_isFocus = false;
	}

	private DataBinder DataBinder
	{
		get
		{
			// Built on first use and then reused, so every enable rebinds the same two sources.
			if (null == m_dataBinder)
			{
				m_dataBinder = new DataBinder();
				m_dataBinder.SetDelegator("IDEdit", m_id.Delegator);
				m_dataBinder.SetDelegator("PasswordEdit", m_password.Delegator);
			}

			return m_dataBinder;
		}
	}

}
