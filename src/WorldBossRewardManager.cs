/*
 * Singleton that holds world boss ranking rewards. SetDatas clears the list, keeps only the
 * ranking and party-ranking entries from the given array, and calls Notify once after all
 * additions.
 */
using Shared;
using Shared.Helper;
using Network;
using MR;
using SharedEngine.UI;
using UnityEngine;
using SharedEngine.Network;

public class WorldBossRewardManager : SingleTon<WorldBossRewardManager>
{
    private WorldBossReward m_rewards = new WorldBossReward("Rewards");
    public WorldBossReward RankingReward
    {
        get { return m_rewards; }
    }

    private WorldBossRewardManager()
    {
    }

    public void SetDatas(MR.WorldBossReward[] datas)
    {
        m_rewards.Clear(false);
        foreach (MR.WorldBossReward data in datas)
        {
            switch (data.rewardType)
            {
                case MR.WorldBossRewardType.TYPE_RANKING:
                case MR.WorldBossRewardType.TYPE_RANKING_PARTY:
                    break;
                default:
                    // Any other reward type is skipped, so an array with neither ranking type
                    // leaves the list empty but still notifies.
                    continue;
            }

            m_rewards.AddData(data, false);
        }
        m_rewards.Notify();
    }
}
