using Shared;
using Shared.Data;
using Shared.UnityDebug;
using SharedEngine.Cameras;
using SharedEngine.Game;
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PlayData
{
	//=================== variables ========================
	private static List<int> s_stageOnceReward = new List<int>();

	private static Deck s_enemyDeck = null;
	private static FriendData s_friendData = null;
	private static CryptoInt s_score = new CryptoInt(0);
	private static DataSource<string> s_scoreString = new DataSource<string>("0");
	private static CryptoFloat s_clearTime = new CryptoFloat(0.0f);
	private static DataSource<string> s_clearTimeString = new DataSource<string>("");
	private static CryptoFloat s_battleTime = new CryptoFloat(MRSettingTable.WorldBossTime);
	private static DataSource<string> s_battleTimeString = new DataSource<string>("");
	private static CryptoInt s_acquireGold = new CryptoInt(0);

	private static DataBinder s_dataBinder = null;
	private static List<MRCharacter> s_spawnMonsters = new List<MRCharacter>();
	private static List<short> s_acquiredItem = new List<short>();
	//=================== variables ========================

	//=================== properties =======================
	public static PlayMode PlayMode
	{
		get;
		set;
	}

	public static MRCameraScroll CameraScroll
	{
		get;
		set;
	}

	public static Vector3[] WayPoints // 적이 이동하는 경로
	{
		get;
		set;
	}

	public static NavMeshSector Sector
	{
		get;
		set;
	}

	public static Stage SelectedStage
	{
		get;
		set;
	}

	public static MR.Element StageEelement
	{
		get;
		set;
	}

	public static List<int> StageOnceReward
	{
		get
		{
			return s_stageOnceReward;
		}
	}

	public static long StageKey
	{
		get;
		set;
	}

	public static int WorldBossID
	{
		get;
		set;
	}

	public static int GuildDefenseID
	{
		get;
		set;
	}

	public static int GuildDefenseWave
	{
		get;
		set;
	}

	public static int SrcRewardGold
	{
		get;
		set;
	}

	public static Queue<short> SrcRewardQueue
	{
		get;
		set;
	}

	public static short[] SrcRewards
	{
		get;
		set;
	}

	public static string FriendNickName
	{
		get;
		set;
	}

	public static bool IsClear
	{
		get;
		set;
	}

	public static bool IsPlaying
	{
		get;
		set;
	}

	public static Team MyTeam
	{
		get;
		set;
	}

	public static Team EnemyTeam
	{
		get;
		set;
	}

	public static MR.Difficulty LastStageDifficulty
	{
		get;
		set;
	}

	public static int DungeonStartingItem
	{
		get;
		set;
	}

	public static int RaidStartingItem
	{
		get;
		set;
	}

	public static int WorldBossStartingItem
	{
		get;
		set;
	}

	public static int GuildDefenseStartingItem
	{
		get;
		set;
	}

	public static DataBinder DataBinder
	{
		get
		{
			if (null == s_dataBinder)
			{
				s_dataBinder = new DataBinder();
				s_dataBinder.SetDelegator("AcquireGoldNumber", s_acquireGold.Delegator);
				s_dataBinder.SetDelegator("ScoreString", s_scoreString.Delegator);
				s_dataBinder.SetDelegator("ClearTimeString", s_clearTimeString.Delegator);
				s_dataBinder.SetDelegator("BattleTimeString", s_battleTimeString.Delegator);
			}

			return s_dataBinder;
		}
	}

	public static Deck EnemyDeck
	{
		get
		{
#if UNITY_EDITOR
			if (true == Application.isEditor && null == GlobalData.PreviousGameState)
			{
				return (null != s_enemyDeck) ? s_enemyDeck : MRUtil.GetSampleDeck("Global/character_enemy", "Global/cardmon_enemy");
			}
#endif // UNITY_EDITOR
			return s_enemyDeck;
		}
		set
		{
			s_enemyDeck = value;
		}
	}

	public static bool IsPVPWin
	{
		get;
		set;
	}

	public static List<MRCharacter> SpawnMonsters
	{
		get
		{
			return s_spawnMonsters;
		}
	}

	public static FriendData FriendData
	{
		get
		{
#if UNITY_EDITOR
			if (true == Application.isEditor && null == GlobalData.PreviousGameState)
			{
				return (null != s_friendData) ? s_friendData : MRUtil.GetSampleFriend();
			}
#endif // UNITY_EDITOR
			return s_friendData;
		}
		set
		{
			s_friendData = value;
		}
	}

	public static List<short> AcquireItem
	{
		get
		{
			return s_acquiredItem;
		}
	}

	public static float BattleTime
	{
		get
		{
			return s_battleTime.Data;
		}
	}

	public static int AcqureGold
	{
		get
		{
			return s_acquireGold.Data;
		}
	}

	public static float ClearTime
	{
		get
		{
			return s_clearTime.Data;
		}
	}

	public static string ClearTimeText
	{
		get
		{
			return s_clearTimeString.Data;
		}
	}

	public static int Score
	{
		get
		{
			return s_score.Data;
		}
	}

	public static int WorldBossTotalScore
	{
		get;
		set;
	}

	public static int WorldBossBattleCount
	{
		get;
		set;
	}

	public static string ScoreText
	{
		get
		{
			return s_scoreString.Data;
		}
	}

	public static MR.Element StageElement
	{
		get
		{
			if (null == SelectedStage)
				return MR.Element.NoElement;

			return SelectedStage.Property.element;
		}
	}

	public static bool IsWorldBossTimeOver
	{
		get
		{
			return 0.0f >= s_battleTime.Data ? true : false;
		}
	}
	//=================== properties =======================

	//=================== funcs ============================
	// stage관련
	public static void AddGold(int gold)
	{
		s_acquireGold.Data += gold;
	}

	// 보스전 관련
	public static void AddScore(int score)
	{
		s_score.Data += score;
		s_scoreString.Data = string.Format("{0}", s_score.Data);
	}

	public static void AddClearTime(float deltaTime)
	{
		s_clearTime.Data += deltaTime;
		s_clearTimeString.Data = SharedEngine.Util.GetTimeStringBySec((int)s_clearTime.Data);
	}

	public static void ProgressBattleTime(float deltaTime)
	{
		s_battleTime.Data -= deltaTime;
		s_battleTime.Data = Mathf.Clamp(s_battleTime.Data, 0.0f, MRSettingTable.WorldBossTime);
		int minute = ((int)s_battleTime.Data / 60);
		int second = ((int)s_battleTime.Data) % 60;
		s_battleTimeString.Data = string.Format("{0:00}:{1:00}", minute, second);
	}

	public static void ResetPlayData()
	{
		s_clearTime.Data = 0.0f;
		s_battleTime.Data = MRSettingTable.WorldBossTime;
		s_score.Data = 0;
		s_scoreString.Data = string.Format("{0}", s_score.Data);

		MyTeam = null;
		EnemyTeam = null;
		IsClear = false;
		IsPlaying = true;
		PlayMode = PlayMode.Invalid;
		StageEelement = MR.Element.NoElement;

		Sector = null;
		CameraScroll = null;
		SpawnMonsters.Clear();
	}

	public static void PrepareDropInfo()
	{
		if (null == SelectedStage)
		{
			return;
		}

		MRCharacter mRCharacter = s_spawnMonsters.Find((MRCharacter rhs) => { return rhs.DynamicProperty["boss"] == 1; });
		List<MRCharacter> list = s_spawnMonsters.FindAll((MRCharacter rhs) => { return (null == rhs.DropInfo); });

		s_acquireGold.Data = 0;
		s_acquiredItem.Clear();

		while (0 < SrcRewardQueue.Count)
		{
			if (null != mRCharacter)
			{
				mRCharacter.DropInfo = new DropInfo { id = SrcRewardQueue.Dequeue() };
				list.Remove(mRCharacter);
				mRCharacter = null;
				continue;
			}
			else
			{
				Log.Error(0 != list.Count, "드랍아이템 분배중.. 아이템이 남앗는데 몬스터가 없데..");

				if (0 == list.Count)
					break;

				int random = UnityEngine.Random.Range(0, list.Count);
				list[random].DropInfo = new DropInfo { id = SrcRewardQueue.Dequeue() };
				list.RemoveAt(random);
				continue;
			}
		}

		if (0 == list.Count)
		{
			return;
		}
		else if (1 == list.Count)
		{
			list[0].DropInfo = new DropInfo { gold = SrcRewardGold };
		}
		else
		{
			int goldCount = Mathf.FloorToInt(list.Count / 2.0f);
			int goldCur = Mathf.FloorToInt((1.0f * SrcRewardGold) / (goldCount));

			System.Collections.Generic.Queue<int> goldQueueForClone = new System.Collections.Generic.Queue<int>();
			for (int i = 0; i < goldCount; ++i)
			{
				goldQueueForClone.Enqueue(goldCur);
			}

			while (0 != goldQueueForClone.Count)
			{
				int random = UnityEngine.Random.Range(0, list.Count);
				int gold = goldQueueForClone.Dequeue();

				if (0 != gold)
				{
					list[random].DropInfo = new DropInfo { gold = gold };
					list.RemoveAt(random);
				}
			}
		}
	}

	public static void AcquireDropItem(short id)
	{
		s_acquiredItem.Add(id);
	}

	public static short[] NewCardmon25
	{
		get;
		set;
	}

	public static short[] NewCardmon40
	{
		get;
		set;
	}

	public static short[] NewCharacter25
	{
		get;
		set;
	}

	public static short[] NewCharacter40
	{
		get;
		set;
	}
	//=================== funcs ============================
}
