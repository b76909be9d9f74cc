/*
 * Lets the player request a password reset by e-mail. The edit field is bound to m_email through a
 * binder that is built on first use. Each enable clears m_email. SendEmail checks the address
 * format before it queues a find-password packet to the game server.
 */
using Shared.Data;
using SharedEngine.States;
using SharedEngine.UI;

public class UIPasswordFind : StateEventScript
{
	public void Awake()
	{
		m_root						= GetComponent<UIRoot>();	
	}
	
	
	public override void OnEnableUI()
	{
		m_root.DataBinder			= DataBinder;
		m_email.Data				= "";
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

	public void SendEmail()
	{
		// A malformed address only opens a message box, and no packet is queued.
		if ( false == MRUtil.IsEMailID( m_email.Data ) )
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 307); // MSG_MR_INVALID_EMAILID
			return ;
		}

		PKT_MR_CS_FIND_PASS pkt		= new PKT_MR_CS_FIND_PASS();
		pkt.email					= m_email.Data;

		MRNetwork.GameServer.Enqueue( pkt );
	}

	public void CloseSelf()
	{
		UIManager.Instance.CloseLastLayer();
	}

	private DataSource<string> m_email	= new DataSource<string>( "" );

	private UIRoot m_root;
	private DataBinder m_dataBinder;

	private DataBinder DataBinder
	{
		get
		{
			if( null == m_dataBinder )
			{
				m_dataBinder			= new DataBinder();
				m_dataBinder.SetDelegator( "EmailEdit", m_email.Delegator );
			}

			return m_dataBinder;
		}
	}	
}
