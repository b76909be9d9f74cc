/*
 * Keeps a refresh interval for each InfoType, with a record of when that info was last refreshed.
 * Callers index by InfoType, ask IsOverTime to decide whether to request fresh data, and call
 * UpdateLastTime after refreshing.
 */
using UnityEngine;
using Shared.Helper;
using MR;

public class MRUpdateTime : SingleTon<MRUpdateTime>
{
	public class UpdateTime
	{
		private InfoType type;
		private float lastTime;
		private float updateTime;

		public UpdateTime(InfoType _type, float _updateTime)
		{
			this.type = _type;
			this.updateTime = _updateTime;
			// 0 is on the same scale as realtimeSinceStartup, the process start.
			this.lastTime = 0;
		}

		public bool IsOverTime()
		{
			return MRUtil.IsTimeOver(lastTime, updateTime);
		}

        public void UpdateLastTime()
        {
            // realtimeSinceStartup ignores timeScale and pauses.
            this.lastTime = Time.realtimeSinceStartup;
        }
	}

	/// <summary>
	/// The indexer casts InfoType to int, so this order must match the enum values: StageInfo at 0,
	/// UpdateEPBP at 1, and so on.
	/// </summary>
	UpdateTime[] m_updateTimes = new UpdateTime[] {
        
        new UpdateTime(InfoType.StageInfo,120f),
        new UpdateTime(InfoType.UpdateEPBP,60f),
        new UpdateTime(InfoType.NormalPvp, 120f),
        new UpdateTime(InfoType.CubicPrice,60f),
        new UpdateTime(InfoType.ShopList,60f),
        new UpdateTime(InfoType.GambleList,60f),
        new UpdateTime(InfoType.AllFriend,90f),
        new UpdateTime(InfoType.InvitedFriend,90f),
        new UpdateTime(InfoType.PvpNormalRanking,120f),
        new UpdateTime(InfoType.PvpNormalReward,120f),
        new UpdateTime(InfoType.MissionInfo, 60f),
        new UpdateTime(InfoType.GuildRefresh, 3f),
        new UpdateTime(InfoType.ColosseumRanking, 90f),
        new UpdateTime(InfoType.ColosseumLeftTime, 1f),
        new UpdateTime(InfoType.Notice, 120f),
        new UpdateTime(InfoType.GuildDefenseOldRecord, 90f)

    }; 

	private MRUpdateTime() {}

    public UpdateTime this[InfoType type]
    {
        get
        {
            // An InfoType whose value lies beyond these 16 entries throws
            // IndexOutOfRangeException.
            return m_updateTimes[(int)type];
        }
    }
}
