/*
 * A login screen that binds the ID and password edit boxes to two string sources through a lazily
 * built DataBinder, and records focus in a flag.
 */
using Shared.Data;
using SharedEngine.UI;
using SharedEngine.States;

public class UILoginTaiwan : StateEventScript
{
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
    }

    public override void OnLostFocus()
	{
		m_isFocus = false;
    }

	private DataBinder DataBinder
	{
		get
		{
			// The binder is built once and reused. The delegators tie the elements IDEdit and
			// PasswordEdit to m_accountID and m_password, so the typed values persist across
			// re-enables.
			if (null == m_dataBinder)
			{
				m_dataBinder = new DataBinder();
				m_dataBinder.SetDelegator("IDEdit", m_accountID.Delegator);
				m_dataBinder.SetDelegator("PasswordEdit", m_password.Delegator);
			}
			return m_dataBinder;
		}
	}

	private UIRoot m_uiRoot;
	private DataBinder m_dataBinder;
	private EditBox m_idEditBox;
	private EditBox m_passwordEditBox;
	private DataSource<string> m_accountID = new DataSource<string>("");
	private DataSource<string> m_password = new DataSource<string>("");
	private bool m_isFocus;
}
