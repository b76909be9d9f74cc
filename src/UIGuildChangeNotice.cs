/*
 * Edits the guild notice. The root binds to a string source that is emptied on each enable. A
 * change request is sent only for non-empty text that differs from the current guild notice, and
 * the layer closes once the server replies.
 */
using SharedEngine.States;
using SharedEngine.UI;

using Data = Shared.Data;

public class UIGuildChangeNotice : StateEventScript
{
	public void Awake()
	{
		m_root = GetComponent<UIRoot>();
	}

	public override void OnEnableUI()
	{
		m_root.DataBinder = m_notice.SelfDataBinder;
		m_notice.Data = string.Empty;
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

	public void ChangeNotice()
	{
		if (string.IsNullOrEmpty(m_notice.Data))
			return;
		
		if (m_notice.Data.Equals(UserData.Instance.Guild.Notice))
			return;
		
		PKT_MR_CS_GUILD_INFO_MODIFY packet = new PKT_MR_CS_GUILD_INFO_MODIFY();
		packet.notice = m_notice.Data;

		// The new notice goes into MRResult before the request is queued, so it is already set
		// when the reply callback runs.
		MRResult.GuildNotice = m_notice.Data;
		MRNetwork.GameServer.Enqueue(packet, 
		                   () => {
			CloseSelf();
		});
	}

	private UIRoot m_root;
	private Data.DataSource<string> m_notice = new Data.DataSource<string>(string.Empty, "NoticeEdit");
}
