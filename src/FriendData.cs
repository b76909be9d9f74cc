using SharedEngine.UI;
using System;
using UnityEngine;

using MR;
using SDataDic;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;

// 친구 Data : 친구 List에 보여줄 내용이 있기 때문에 별도로 User 캐릭터 Data 및 다른 정보를 추가해서 가지고 있어야 함.
class FriendData : IData
{
	// 캐릭터 데이터
	private CharacterData m_characterData;
	// Binder : 친구의 데이터를 Binder 구조.
	private DataBinder m_dataBinder = null;

	// 친구 이름
	private DataSource<string> m_nickname = new DataSource<string>(string.Empty);
	// 친구 메시지
	private DataSource<string> m_message = new DataSource<string>(string.Empty);
	// 친구 등급
	private DataSource<int> m_grade = new DataSource<int>(0);
	// 마지막의 같이 싸운 시간.
	private DataSource<string> m_lastUseTimeString = new DataSource<string>(string.Empty);
	// 마지막 로긴 시간
	private DataSource<string> m_lastLoginTimeString = new DataSource<string>(string.Empty);
	// 마지막 소셜 포인트 보낸 시간
	private DataSource<string> m_lastSentTimeString = new DataSource<string>(string.Empty);
	// 친구 속성별 이미지.
	private DataSource<ImageCompositor> m_friendElementIamge = new DataSource<ImageCompositor>(null);

	// 마지막 로기 시간.
	private DateTime m_lastLoginTime;
	// 마지막 소셜 포인트 보낸 시간.
	private DateTime m_lastSentTime;
	// 마지막 같이 싸운 시간
	private DateTime m_lastSummonedTime;
	// 나 자신
	private DataSource<FriendData> m_self = new DataSource<FriendData>(null);

	// Messenger용 친구 생성자.
	public FriendData(FriendDetailed data, string message = "")
	{
		m_nickname.Data = data.nickName;
		m_message.Data = message;
		m_characterData = new CharacterData(data.characterID, data.characterLevel, 0, 0, -1, null);

		// 친구 등급이 표시된다..
		m_grade.Data = m_characterData.Grade;

		// 친구의 속성 이미지가 설정된다..
		m_friendElementIamge.Data = MRUtil.GetFriendElementBG(m_characterData.Element);

		// 친구 정보
		m_lastLoginTime = new DateTime(data.lastLoginTime[0], data.lastLoginTime[1], data.lastLoginTime[2], data.lastLoginTime[3], data.lastLoginTime[4], 0);
		m_lastSentTime = new DateTime(data.lastSentTime[0], data.lastSentTime[1], data.lastSentTime[2], data.lastSentTime[3], data.lastSentTime[4], 0);
		m_lastSummonedTime = new DateTime(data.lastSummonedTime[0], data.lastSummonedTime[1], data.lastSummonedTime[2], data.lastSummonedTime[3], data.lastSummonedTime[4], 0);

		m_lastLoginTime = MRUtil.AddMinutes(m_lastLoginTime, 2);
		m_lastSentTime = MRUtil.AddMinutes(m_lastSentTime, 2);
		m_lastSummonedTime = MRUtil.AddMinutes(m_lastSummonedTime, 2);

		// 특별 친구 여부
		IsSpecial = (1 == data.isSpecial ? true : false);

		// All three texts are filled at construction so they are ready before any binding reads
		// them.
		UpdateSummonedTime();
		UpdateSocialSentTime();
		UpdateLastLoginTime();
	}

	// 친구검색 초기화.
	public FriendData(FriendSimple data, string message = "")
	{
		// 이름 및 메시지 설정.
		m_nickname.Data = data.nickName;
		m_message.Data = message;

		// 캐릭터 데이터는 패킷 정보를 그대로 캐시한다.
		m_characterData = new CharacterData(data.characterID, data.characterLevel, 0, 0, -1, null);

		// 마지막 로긴시간 설정.
		m_lastLoginTime = new DateTime(data.lastLoginTime[0], data.lastLoginTime[1], data.lastLoginTime[2], data.lastLoginTime[3], data.lastLoginTime[4], 0);
		// A search entry has no summon or gift time, so those stay at the default DateTime and
		// count as long past.
		m_lastLoginTime = MRUtil.AddMinutes(m_lastLoginTime, 2);

		// 친구의 속성 이미지가 설정된다..
		m_friendElementIamge.Data = MRUtil.GetFriendElementBG(m_characterData.Element);

		// 친구 등급이 표시된다..
		m_grade.Data = m_characterData.Grade;

		// Messenger와 달리 검색의 경우에는 정보가 없다..
		IsSpecial = false;

		// 시간 정보 업데이트.
		UpdateSummonedTime();
		UpdateSocialSentTime();
		UpdateLastLoginTime();
	}

	// DataBinder 얻어오기.
	public DataBinder DataBinder
	{
		get
		{
			if (null == m_dataBinder)
			{
				// 자기자신 세팅.
				m_self.Data = this;
				// DataBinder 생성.
				m_dataBinder = new DataBinder();
				// 캐릭터 데이터 복사.
				if (CharacterData != null)
				{
					// Character bindings are copied first, so the friend keys set after them
					// replace any with the same name.
					m_dataBinder.Copy(m_characterData.DataBinder);
				}
				// 친구의 속성 이미지가 설정된다..
				m_dataBinder.SetDelegator<SharedEngine.UI.ImageCompositor>("FriendElement", m_friendElementIamge.Delegator);
				m_dataBinder.SetDelegator<string>("NicknameString", m_nickname.Delegator);
				m_dataBinder.SetDelegator<string>("MessageString", m_message.Delegator);
				m_dataBinder.SetDelegator<string>("LastUseTimeString", m_lastUseTimeString.Delegator);
				m_dataBinder.SetDelegator<string>("LastLoginTimeString", m_lastLoginTimeString.Delegator);
				m_dataBinder.SetDelegator<string>("LastSentTimeString", m_lastSentTimeString.Delegator);
				m_dataBinder.SetDelegator<int>("StarListCount", m_grade.Delegator);
				m_dataBinder.SetDelegator<FriendData>("Self", m_self.Delegator);
			}
			return m_dataBinder;
		}
	}

	// 캐릭터 데이터
	public CharacterData CharacterData { get { return m_characterData; } }

	// 캐릭터 UID
	public long UID { get { return m_characterData.UID; } }

	// 친구의 등급
	public int Grade { get { return m_grade.Data; } }
	// 친구의 이름.
	public string Nickname { get { return m_nickname.Data; } }
	// 친구의 메시지.
	public string Message { get { return m_message.Data; } set { m_message.Data = value; } }
	// 마지막으로 사용한 일자 표시.
	public string LastUseTimeString { get { return m_lastUseTimeString.Data; } }

	// 친구 레벨
	public int Level { get { return m_characterData.Level; } }

	// 특별 친구 등록 여부
	public bool IsSpecial { get; set; }

	// 친구 소환 가능 여부
	public bool IsAbleToSummon
	{
		get
		{
			// Reading this refreshes the summon text as a side effect.
			UpdateSummonedTime();

			TimeSpan elapsedTime = MRTimer.Instance.GetElapsedTime(m_lastSummonedTime);
			// Strictly greater, so exactly the cooldown length still blocks a summon.
			return (elapsedTime > Constant.UseFriendTime);
		}
	}

	// 친구 소셜 포인트 획득 가능 가능여부.
	public bool isAbleToSocial
	{
		get
		{
			UpdateSocialSentTime();

			TimeSpan elapsedTime = MRTimer.Instance.GetElapsedTime(m_lastSentTime);
			return (elapsedTime > Constant.SocialPointTime);
		}
	}

	// 마지막으로 소셜 포인트 보낸 시간.
	public DateTime LastSocialSentTime { set { m_lastSentTime = value; UpdateSocialSentTime(); } }
	// 마지막으로 소환사 보낸 시간
	public DateTime LastSummonedTime { set { m_lastSummonedTime = value; UpdateSummonedTime(); } }

	// 마지막 로긴 이후 지난 시간 설정.
	private void UpdateLastLoginTime()
	{
		TimeSpan elapsedTime = MRTimer.Instance.GetElapsedTime(m_lastLoginTime);
		string strFormat = string.Empty;

		if (elapsedTime.Days > 0)
		{
			StringTable.GetProperty((int)DATAKEY.ELAPSED_TIME_FRIEND_DAY, ref strFormat);
			m_lastLoginTimeString.Data = string.Format(strFormat, elapsedTime.Days);
		}
		else if (elapsedTime.Hours > 0)
		{
			StringTable.GetProperty((int)DATAKEY.ELAPSED_TIME_FRIEND_HOUR, ref strFormat);
			m_lastLoginTimeString.Data = string.Format(strFormat, elapsedTime.Hours, elapsedTime.Minutes);
		}
		else
		{
			StringTable.GetProperty((int)DATAKEY.ELAPSED_TIME_FRIEND_MINUTE, ref strFormat);
			// Under one minute is shown as 1 minute, never 0.
			m_lastLoginTimeString.Data = string.Format(strFormat, Mathf.Max(1, elapsedTime.Minutes));
		}
	}


	// 마지막으로 사용한 시간 세팅.
	private void UpdateSummonedTime()
	{
		TimeSpan elapsedTime = MRTimer.Instance.GetElapsedTime(m_lastSummonedTime);
		if (elapsedTime > Constant.UseFriendTime)
		{
			m_lastUseTimeString.Data = string.Empty;
			return;
		}

		string strFormat = string.Empty;
		// Shows the time left on the cooldown, not the time passed; 30 seconds left shows 0 hours
		// 1 minute.
		TimeSpan useTime = Constant.UseFriendTime - elapsedTime;
		StringTable.GetProperty((int)DATAKEY.LAST_USE_DAY_TIME, ref strFormat);
		m_lastUseTimeString.Data = string.Format(strFormat, useTime.Hours, Mathf.Max(1, useTime.Minutes));
	}

	// 마지막으로 소셜 포인트를 보낸 시간 세팅.
	private void UpdateSocialSentTime()
	{
		TimeSpan elapsedTime = MRTimer.Instance.GetElapsedTime(m_lastSentTime);
		if (elapsedTime > Constant.SocialPointTime)
		{
			m_lastSentTimeString.Data = string.Empty;
			return;
		}

		TimeSpan useTime = Constant.SocialPointTime - elapsedTime;

		string strFormat = string.Empty;
		// Under one hour, only minutes are shown, with at least 1.
		if (useTime.Hours > 0)
		{
			StringTable.GetProperty((int)DATAKEY.LAST_SEND_TIME_HOUR, ref strFormat);
			m_lastSentTimeString.Data = string.Format(strFormat, useTime.Hours, useTime.Minutes);
		}
		else
		{
			StringTable.GetProperty((int)DATAKEY.LAST_SEND_TIME_MINUTE, ref strFormat);
			int minutes = Mathf.Max(1, useTime.Minutes);
			m_lastSentTimeString.Data = string.Format(strFormat, minutes);
		}
	}
}
