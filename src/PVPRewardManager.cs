/*
 * Keeps the player's PVP rewards in a singleton, split into two groups. SetDatas empties both
 * groups and then sorts each incoming entry by type: RANK and ARENA go to the ranking rewards,
 * DAILY_PVP_MATCH goes to the battle-count rewards, and any other type is dropped.
 */
using Shared.Helper;
using UnityEngine;

public class PVPRewardManager : SingleTon<PVPRewardManager>
{

    private PVPReward m_rankingReward = new PVPReward("RankingRewards");
    private PVPReward m_battleCountReward = new PVPReward("BattleCountRewards");

    private PVPRewardManager()
    {
    }

    public PVPReward RankingReward
    {
        get
        {
            return m_rankingReward;
        }
    }

    public PVPReward BattleCountReward
    {
        get
        {
            return m_battleCountReward;
        }
    }
    public void SetDatas(MR.PVPReward[] datas)
    {
        m_rankingReward.Clear();
        m_battleCountReward.Clear();
        foreach (var reward in datas)
        {
            switch (reward.pvpRewardType)
            {
                case MR.PVPRewardType.RANK:
                case MR.PVPRewardType.ARENA:
                    m_rankingReward.AddData(reward);
                    break;
                case MR.PVPRewardType.DAILY_PVP_MATCH:
                    m_battleCountReward.AddData(reward);
                    break;
                default:
                    break;
            }
        }
        // Both groups are notified only after every entry has been added, so listeners see
        // complete lists, including ones that ended up empty.
        m_rankingReward.Notify();
        m_battleCountReward.Notify();
    }
  

}
