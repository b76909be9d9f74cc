/*
 * Holds the notice lines shown by the UI as one bindable list, built from line data received from
 * the server.
 */
using MR ;
using Shared.Data ;
using Shared.Helper ;

public class Notice : SingleTon<Notice>
{
	//! ctor
	private Notice()
	{

	}

	//! 초기화
	public void Clear()
	{
		m_dataBinderList.Clear(false);
	}

	//! UI에서 쓰는 프로퍼티
	public DataBinder NoticeMessages
	{
		get { return m_dataBinderList.SelfDataBinder; }
	}
	
	//! 서버한테 받아서 구축해주는 함수.
	public void SetNoticeMessage(LineInfo[] lineInfos)
	{
		// Missing or empty input still notifies, so bound UI refreshes anyway.
		if (lineInfos == null || lineInfos.Length == 0)
		{
			m_dataBinderList.Notify ();
			return ;
		}

		// The last entry must carry the highest lineIndex, and every index from 0 up to it gets a
		// message. Missing indices become blank lines: indices 0 and 2 yield three messages, with
		// index 1 empty at size 0. Lines are appended, so Clear replaces them.
		int maxIndex = lineInfos[lineInfos.Length-1].lineIndex;
		for (int i = 0; i <= maxIndex; ++i)
		{
			var info = System.Array.Find(lineInfos, rhs => rhs.lineIndex == i);
			
			var message = new NoticeMessage(info);
			m_dataBinderList.AddData(message.DataBinder, false);
		}
		
		m_dataBinderList.Notify();
	} 

	//! NoticeMessage 안에는 사용하기 위해 자신의 DataBinder를 가져와주는데 없었다면 생성 해줘야합니다.
	public class NoticeMessage
	{
		//! 폰트사이즈
		public DataSource <int> size = new DataSource<int>(0);
		
		//! 라인
		public DataSource <string> msg = new DataSource<string>(string.Empty);
		
		
		//! DataBinder 구축해주는 부분
		DataBinder dataBinder = null;
		
		public DataBinder DataBinder
		{
			get
			{
				// The binder is created on first access and then reused, so every caller binds to
				// the same delegators.
				if (dataBinder == null)
				{
					dataBinder = new DataBinder();
					this.dataBinder.SetDelegator<string>("NoticeMessage", msg.Delegator);
					this.dataBinder.SetDelegator<int>("NoticeMessageSize", size.Delegator);
				}
				
				return this.dataBinder;
			}
		}
		
		public NoticeMessage(LineInfo lineInfo)
		{
			if (lineInfo == null)
				return;
			
			this.msg.Data = lineInfo.line;
			this.size.Data = (int)lineInfo.fontSize;
		}
	};

	DataBinderList m_dataBinderList = new DataBinderList("NoticeMessages");

}; // class Notice
