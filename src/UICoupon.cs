/*
 * Handles a coupon entry screen. It binds an edit field to a string source and sends the typed
 * code to the game server when the code is 16 characters long.
 */
using Shared.Data;
using SharedEngine;
using SharedEngine.NativeBinder;
using SharedEngine.States;
using SharedEngine.UI;
using UnityEngine;

public class UICoupon : StateEventScript
{
	private DataSource<string>		m_coupon = new DataSource<string>("");
	private UIRoot					m_root;
	private DataBinder				m_dataBinder;

	public void Awake()
	{
		m_root = GetComponent<UIRoot>();
	}

	// DataBinder
	private DataBinder DataBinder
	{
		get
		{
			// Built once on first use and then reused on every enable.
			if (null == m_dataBinder)
			{
				m_dataBinder = new DataBinder();
				m_dataBinder.SetDelegator<string>("CouponnameEdit", m_coupon.Delegator);				
			}
			
			return m_dataBinder;
		}
	}


	public override void OnEnableUI()
	{	
        m_root.DataBinder = DataBinder;
        // Cleared on each enable so the field always starts empty.
        m_coupon.Data = "";
    }

	public override void OnDisableUI() { }
	public override void OnFocus() { }
	public override void OnLostFocus() { }

	public void SendCoupon()
	{
		// Any other length shows a message box and sends nothing.
		if (m_coupon.Data.Length != 16)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 151, 21);
			return;
		}
		
		PKT_MR_CS_CHECK_COUPON packet = new PKT_MR_CS_CHECK_COUPON();
		packet.couponid = 1;
		packet.couponSerial = m_coupon.Data;
		MRNetwork.GameServer.Enqueue(packet);
		
    }

	public void CloseSelf()
	{
		UIManager.Instance.CloseLastLayer();
	}
}
