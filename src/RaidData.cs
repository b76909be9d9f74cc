using SDataDic;
using SharedEngine.Game;
using SharedEngine.UI;
using System;
using System.Collections.Generic;

using MR;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;

// World Raid 데이터
public class RaidData
{
	// 레이드 바인딩용.
	private Shared.Data.DataBinder m_dataBinder = null;

	// 발견자
	private DataSource<string> m_discoverer = new DataSource<string>(string.Empty);
	// 남은 시간
	private DataSource<string> m_leftTime = new DataSource<string>(string.Empty);
	// 몬스터 이름
	private DataSource<int> m_monsterNameID = new DataSource<int>(0);
	// 현재 HP
	private DataSource<int> m_currentHP = new DataSource<int>(0);
	// MaxHP
	private DataSource<int> m_maxHP = new DataSource<int>(0);
	// 몬스터 HP
	private DataSource<int> m_monsterHP = new DataSource<int>(0);
	// 보스몬스터 속성
	private DataSource<ImageCompositor> m_elementIcon = new DataSource<ImageCompositor>(null);
	// 보스몬스터 이미지
	private DataSource<ImageCompositor> m_portrait = new DataSource<ImageCompositor>(null);
	// 보스몬스터 속성_BG
	private DataSource<ImageCompositor> m_elementBGIcon = new DataSource<ImageCompositor>(null);
	// 추천 속성
	private DataSource<ImageCompositor> m_recommendElement = new DataSource<ImageCompositor>(null);
	// 레이드 보스 타입 처치 이미지
	private DataSource<ImageCompositor> m_raidBossTypeImage = new DataSource<ImageCompositor>(null);

	// 나 자신
	private DataSource<RaidData> m_self = new DataSource<RaidData>(null);

	/*
	  개인 레이드 결과 관련
	 */
	// 공격한 데미지
	private DataSource<int> m_attackDamage = new DataSource<int>(0);
	// 공격횟수
	private DataSource<int> m_attackCount = new DataSource<int>(0);
	// 랭킹
	private DataSource<int> m_ranking = new DataSource<int>(0);

	// 레이드 기록
	private List<RaidRecordData> m_recordDatas = new List<RaidRecordData>();
	private DataBinderList m_recordDataBinder = new DataBinderList("RecordList");

	// 레이드 보상 List
	private DataBinderList m_rewardDataBinder = new DataBinderList("Rewards");

	/*
	  데이터 정보..
	 */
	private int m_bossID;						// 보스 몬스터 ID
	private int m_bossUID;						// 보스 몬스터 UID
	private Element m_bossElement;              // 보스 몬스터 속성
	private DateTime m_expireTime;				// 만료시간

	/// <summary>
	/// Every constructor goes through SetDatas, which also adds a default record for the local
	/// player.
	/// </summary>
	public RaidData(MR.WorldRaidBoss data)
	{
		SetDatas(data);
	}

	public RaidData(string discoverer, 
		int bossUID, 
		short bossID, 
		int maxHP, 
		int HP,
		short[] expireTime, 
		Element element, 
		MR.WorldRaidBossType worldRaidBossType)
	{
		MR.WorldRaidBoss data = new MR.WorldRaidBoss();

		data.openerNickName = discoverer;
		data.bossUID = bossUID;
		data.bossID = bossID;
		data.bossCurrentHP = HP;
		data.bossMaxHP = maxHP;
		// The expire time array is read as year, month, day, hour, minute, second, so it needs at
		// least six elements.
		data.bossExpireTime = expireTime;
		data.bossElement = element;
		data.type = worldRaidBossType;

		SetDatas(data);
	}

	// 레이드 결과에서 보여줄 때..
	public string Discoverer { get { return m_discoverer.Data; } }

	public Shared.Data.DataBinder DataBinder
	{
		get
		{
			if (null == m_dataBinder)
			{
				m_dataBinder = new Shared.Data.DataBinder();
				// 보스 몬스터
				m_dataBinder.SetDelegator<string>("DiscovererString", m_discoverer.Delegator);
				m_dataBinder.SetDelegator<string>("LeftTimeString", m_leftTime.Delegator);
				m_dataBinder.SetDelegator<int>("HPCurrent", m_currentHP.Delegator);
				m_dataBinder.SetDelegator<int>("HPMax", m_maxHP.Delegator);
				m_dataBinder.SetDelegator<int>("MonsterHPNumber", m_monsterHP.Delegator);
				// HPCurrent and RaidHPNumber are bound to the same HP source and always show the
				// same value.
				m_dataBinder.SetDelegator<int>("RaidHPNumber", m_currentHP.Delegator);

				m_dataBinder.SetDelegator<int>("NameID", m_monsterNameID.Delegator);
				m_dataBinder.SetDelegator<int>("DamageNumber", m_attackDamage.Delegator);
				m_dataBinder.SetDelegator<int>("AttackCountNumber", m_attackCount.Delegator);
				m_dataBinder.SetDelegator<int>("RankingNumber", m_ranking.Delegator);
				m_dataBinder.SetDelegator<ImageCompositor>("Element", m_elementIcon.Delegator);
				m_dataBinder.SetDelegator<ImageCompositor>("ElementBG", m_elementBGIcon.Delegator);
				m_dataBinder.SetDelegator<ImageCompositor>("RecommendElement", m_recommendElement.Delegator);
				m_dataBinder.SetDelegator<ImageCompositor>("Portrait", m_portrait.Delegator);
				m_dataBinder.SetDelegator<ImageCompositor>("NewMark", m_raidBossTypeImage.Delegator);
				m_dataBinder.SetDelegator<RaidData>("Self", m_self.Delegator);
			}

			return m_dataBinder;
		}
	}
	public Shared.Data.DataBinder RecordDataBinder { get { return m_recordDataBinder.SelfDataBinder; } }
	public Shared.Data.DataBinder RewardDataBinder { get { return m_rewardDataBinder.SelfDataBinder; } }

	// 레이드 보스 몬스터 ID
	public int MonsterID { get { return m_bossID; } }
	// 레이드 보스 몬스터 UID
	public int UID { get { return m_bossUID; } }
	// 몬스터 속성
	public Element Element { get { return m_bossElement; } }
	// 몬스터 HP
	public int MaxHP { get { return m_maxHP.Data; } }

	// 타임 아웃인지 여부
	public bool IsExpireTime
	{
		get
		{
			var elapsedTimes = m_expireTime - MRTimer.Instance.ServerTime;
			// Counts as expired while one second or less remains, so a raid never shows zero time
			// left before closing.
			if (elapsedTimes.Ticks <= TimeSpan.TicksPerSecond) return true;
			return false;
		}
	}

	// HP값 연산
	public int CurrentHP
	{
		get { return m_currentHP.Data; }
		set
		{
			m_currentHP.Data = value;
			m_monsterHP.Data = value;
			// Damage is always derived from max HP; with max 1000 and current 250 it becomes 750.
			m_attackDamage.Data = m_maxHP.Data - m_currentHP.Data;
		}
	}

	private void SetDatas(MR.WorldRaidBoss data)
	{
		// Throws when the array holds fewer than six values or a date that does not exist.
		m_expireTime = new DateTime(data.bossExpireTime[0], data.bossExpireTime[1], data.bossExpireTime[2], data.bossExpireTime[3], data.bossExpireTime[4], data.bossExpireTime[5]);
		m_discoverer.Data = data.openerNickName;
		m_bossUID = data.bossUID;
		m_bossID = data.bossID;
		m_currentHP.Data = data.bossCurrentHP;
		m_maxHP.Data = data.bossMaxHP;
		m_monsterHP.Data = data.bossCurrentHP;
		m_attackDamage.Data = m_maxHP.Data - m_currentHP.Data;
		m_elementIcon.Data = MRUtil.GetElementIcon(data.bossElement);
		m_elementBGIcon.Data = MRUtil.GetElementBGIcon(data.bossElement);
		m_recommendElement.Data = MRUtil.GetRecommendElementIcon(data.bossElement);
		m_bossElement = data.bossElement;
		// 몬스터 정보 세팅	
		MonsterProperty monsterProperty = MonsterTable.GetProperty(m_bossID);
		m_monsterNameID.Data = monsterProperty.nameID;
		// 몬스터 초상화
		m_portrait.Data = AssetManager.ImageCompositor.Retrieve(monsterProperty.icon);
		// 몬스터 레이드 타입
		m_raidBossTypeImage.Data = AssetManager.ImageCompositor.Retrieve(data.type == MR.WorldRaidBossType.Involved ? "empty" : "mp_ui_new");
		m_self.Data = this;

		// 레이드 고갈까지 남은 시간정보..
		UpdateLeftTime();

		// 기본적으로 나 자신의 데이터를 세팅한다...
		CreateRecordData(0, 0);
	}

	public void SetRewardDatas(MR.WorldRaidReward[] rewardList)
	{
		//기존 데이터가 존재하면 모두 지워준다.
		m_rewardDataBinder.Clear();

		foreach (var rewardData in rewardList)
		{
			RaidReward reward = new RaidReward(rewardData);
			m_rewardDataBinder.AddData(reward.DataBinder);
		}

		m_rewardDataBinder.Notify();
	}

	// 레이드 고갈까지 남은 시간 갱신
	public void UpdateLeftTime()
	{
		var elapsedTimes = m_expireTime - MRTimer.Instance.ServerTime;
		string strFormat = string.Empty;

		// 몇일 Format
		if (elapsedTimes.Days > 0 && elapsedTimes.Hours > 0)
		{
			// 만료 {0}일 {1}시간 전
			StringTable.GetProperty((int)DATAKEY.EXPIRE_DATE_HOUR, ref strFormat);
			m_leftTime.Data = string.Format(strFormat, elapsedTimes.Days, elapsedTimes.Hours);
		}
		// 몇일 Format
		else if (elapsedTimes.Days > 0)
		{
			// 만료 {0}일 전
			StringTable.GetProperty((int)DATAKEY.EXPIRE_DATE, ref strFormat);
			m_leftTime.Data = string.Format(strFormat, elapsedTimes.Days);
		}
		// 몇시간 몇분 Format
		else if (elapsedTimes.Hours > 0 && elapsedTimes.Minutes > 0)
		{
			// 만료 {0}시간 {1}분 전
			StringTable.GetProperty((int)DATAKEY.EXPIRE_HOUR_MINUTE, ref strFormat);
			m_leftTime.Data = string.Format(strFormat, elapsedTimes.Hours, elapsedTimes.Minutes);
		}
		// 몇시간 Format
		else if (elapsedTimes.Hours > 0)
		{
			// 만료 {0}시간 전
			StringTable.GetProperty((int)DATAKEY.EXPIRE_HOUR, ref strFormat);
			m_leftTime.Data = string.Format(strFormat, elapsedTimes.Hours);
		}
		// 몇분 Format
		else if (elapsedTimes.Minutes > 0)
		{
			// 만료 {0}분 전
			StringTable.GetProperty((int)DATAKEY.EXPIRE_MINUTE, ref strFormat);
			m_leftTime.Data = string.Format(strFormat, elapsedTimes.Minutes);
		}
		// 몇초 Format
		else if (elapsedTimes.Seconds > 0)
		{
			// 만료 {0}초 전
			StringTable.GetProperty((int)DATAKEY.EXPIRE_SECOND, ref strFormat);
			m_leftTime.Data = string.Format(strFormat, elapsedTimes.Seconds);
		}
		// Format 없음.
		else
		{
			// Under one second left, or already past expiry, the text is empty.
			m_leftTime.Data = string.Empty;
		}
	}

	// 기록 설정
	public void SetRecordDatas(MR.WorldRaidBattleRecord[] infoList)
	{
		// The binding list and record list are cleared and refilled together so lookups by
		// nickname match what is shown.
		m_recordDataBinder.Clear();
		m_recordDatas.Clear();

		foreach (var data in infoList)
		{
			RaidRecordData record = new RaidRecordData(data);
			m_recordDataBinder.AddData(record.DataBinder);
			m_recordDatas.Add(record);
		}
		m_recordDataBinder.Notify();
	}

	// 배틀 숫자 설정
	public void SetBattleCount(int battleCount)
	{
		// Records are matched by nickname, so the local player's record is the first one with the
		// current nickname.
		var record = m_recordDatas.Find((RaidRecordData rhs) => { return rhs.Nickname == UserData.Instance.Nickname; });

		// 배틀카운트.. Record가 생성되어 있지 않으니 새로 만들어준다..
		if (record == null)
		{
			// The battle count is cast to a byte, so values above 255 wrap.
			CreateRecordData((byte)battleCount, 0);
		}
		else
		{
			record.SetBattleCount(battleCount);
		}
	}

	// 데미지 설정
	public void SetDamage(int damage)
	{
		var record = m_recordDatas.Find((RaidRecordData rhs) => { return rhs.Nickname == UserData.Instance.Nickname; });

		// 데미지.. Record가 생성되어 있지 않으니 새로 만들어준다..
		if (record == null)
		{
			// A record created from damage starts with a battle count of 1, and the damage passed
			// here is stored as its score.
			CreateRecordData(1, damage);
		}
		else
		{
			record.Damage = damage;
		}
	}

	// 레이드 기록 만들기
	private void CreateRecordData(byte battleCount, int damage)
	{
		MR.WorldRaidBattleRecord data = new MR.WorldRaidBattleRecord();
		data.nickName = UserData.Instance.Nickname;
		// Uses the first character slot of the user's deck, so that slot must be filled.
		data.characterID = (short)UserData.Instance.Deck.CharacterSlots[0].ActorData.OriginalID;
		data.score = damage;
		data.battleCount = battleCount;

		RaidRecordData record = new RaidRecordData(data);
		m_recordDatas.Add(record);
		m_recordDataBinder.AddData(record.DataBinder, true);
	}

	// 점수 획득 정보.
	public int GetScore(string nickname)
	{
		var record = m_recordDatas.Find((RaidRecordData rhs) => { return rhs.Nickname == nickname; });
		if (null == record) return 0;
		// The score returned is the record's damage; an unknown nickname gives 0.
		return record.Damage;
	}
}
