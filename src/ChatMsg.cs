/*
 * Holds one chat line's type, sender nickname and text, and exposes the text fields and the
 * message itself to UI bindings through a binder built on first use.
 */
using Shared.Data;

public class ChatMsg
{
	public ChatMsgType msgType;
	public DataSource<string> msg = new DataSource<string>(string.Empty);
	public DataSource<string> nickName = new DataSource<string>(string.Empty);

	private Shared.Data.DataBinder dataBinder;
	public Shared.Data.DataBinder DataBinder
	{
		get
		{
			// Created on first access and reused afterwards; the "Self" entry wraps this instance,
			// so a bound view can also reach msgType.
			if (null == dataBinder)
			{
				dataBinder = new Shared.Data.DataBinder();
				dataBinder.SetDelegator<string>("ChatMessage", msg.Delegator);
				dataBinder.SetDelegator<string>("NickName", nickName.Delegator);

				DataSource<ChatMsg> dataSource = new DataSource<ChatMsg>(this);
				dataBinder.SetDelegator<ChatMsg>("Self", dataSource.Delegator);
			}
			return dataBinder;
		}
	}

	public ChatMsg(ChatMsgType _msgType, string _nickName, string _msg)
	{
		msgType = _msgType;
		msg.Data = _msg;
		nickName.Data = _nickName;
	}
}
