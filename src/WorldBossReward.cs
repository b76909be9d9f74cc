/*
 * A singleton holding the world boss reward list for UI binding. SetDatas clears the list and
 * keeps only Gold and Gem rewards, each wrapped in a WorldBossRewardInfo. It calls Notify once
 * after every entry is added, including when none are kept.
 */
using Shared;
using Shared.Data;
using Shared.Helper;

using MR;

public class WorldBossReward : SingleTon<WorldBossReward>
{
    private WorldBossReward()
    {
    }

    public DataBinder DataBinder
    {
        get
        {
            return m_rewardDataBinders.SelfDataBinder;
        }
    }

    public void SetDatas(MR.WorldBossReward[] datas)
    {
        m_rewardDataBinders.Clear(false);

        foreach (var rhs in datas)
        {
            var reward = rhs.itemType;
            if (ItemType.Gold != reward &&
                ItemType.Gem != reward)
            {
                continue;
            }
            var info = new WorldBossRewardInfo(rhs);
            m_rewardDataBinders.AddData(info.DataBinder, false);
        }
        m_rewardDataBinders.Notify();
    }

    private DataBinderList m_rewardDataBinders = new DataBinderList("Rewards");
}
