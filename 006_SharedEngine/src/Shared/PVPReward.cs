using Shared.Security;
using System.Security.Cryptography;
using System.Collections.Generic;

using Protocol;
using Shared.Helper;
using Shared.UnityDebug;

namespace Shared
{
	// PVP 보상 구조
	public class PVPReward : SingleTon<PVPReward>
	{
		private Data.DataBinderList m_rankingReward	= new Data.DataBinderList("RankingRewards");
		private Data.DataBinderList m_battleCountReward		= new Data.DataBinderList("BattleCountRewards");

		private PVPReward() : base()
		{
		}

		// 랭킹 데이터
		public Data.DataBinder RankingDataBinder
		{
			get { return m_rankingReward.SelfDataBinder; }
		}

		// 진행한 배틀 숫자 데이터
		public Data.DataBinder BattleDataBinder
		{
			get { return m_battleCountReward.SelfDataBinder; }
		}

		/// <summary>
		/// Rebuilds both reward lists from scratch; each list notifies its bindings once, after all
		/// entries are added.
		/// </summary>
		public void SetDatas(MR.PVPReward[] datas)
		{
			m_rankingReward.Clear();
			m_battleCountReward.Clear();

			// 데이터 타입별 분류
			foreach (var data in datas)
			{
				// RANKING and ALL_RANKING share one list; any other reward type is dropped without
				// notice.
				switch(data.pvpRewardType)
				{
					// 랭킹 도달
					case MR.PVPRewardType.RANKING:
					case MR.PVPRewardType.ALL_RANKING:
					{
						PVPRewardInfo pvpInfo = new PVPRewardInfo(data);
						m_rankingReward.AddData(pvpInfo.DataBinder);
						break;
					}
					// 배틀 카운팅
					case MR.PVPRewardType.BATTLECOUNT:
					{
						PVPRewardInfo pvpInfo = new PVPRewardInfo(data);
						m_battleCountReward.AddData(pvpInfo.DataBinder);
						break;
					}
				}
			}

			// 알려준다..
			m_rankingReward.Notify();
			m_battleCountReward.Notify();
		}

		private class PVPRewardInfo
		{
			private Data.DataSource<string> m_title = new Data.DataSource<string>(string.Empty);
			private Data.DataSource<int> m_needCount = new Data.DataSource<int>(0);
			private Data.DataSource<List<Data.DataBinder>> m_rewards = new Data.DataSource<List<Data.DataBinder>>(null);
			private Data.DataSource<PVPRewardInfo> m_self = new Data.DataSource<PVPRewardInfo>(null);
			private Data.DataBinder m_dataBinder = null;

			public PVPRewardInfo(MR.PVPReward data)
			{
				// The title format is filled with needCount only when the string table has the
				// key; otherwise the title stays empty.
				if (true == Data.StringTable.GetProperty((int)data.titleID, ref m_title.Data))
				{
					m_title.Data = string.Format(m_title.Data, data.needCount);
				}

				// 목표값
				m_needCount.Data = data.needCount;

				foreach (var reward in data.rewards)
				{
					RewardData rewardData = new Shared.RewardData((int)reward.goodsID, reward.value);
					// The reward list is created lazily, so an entry with no rewards keeps a null
					// "Rewards" value rather than an empty list.
					if (null == m_rewards.Data) m_rewards.Data = new List<Data.DataBinder>();
					m_rewards.Data.Add(rewardData.DataBinder);
				}

				// 자신
				m_self.Data = this;
			}

			// 데이터 바인더
			public Data.DataBinder DataBinder
			{
				get
				{
					// The binder is built once and cached, so every caller shares the same
					// delegators.
					if (null == m_dataBinder)
					{
						m_dataBinder = new Data.DataBinder();
						m_dataBinder.SetDelegator<string>("ConditionString", m_title.Delegator);
						m_dataBinder.SetDelegator<int>("BattleCountNumber", m_needCount.Delegator);
						m_dataBinder.SetDelegator<List<Data.DataBinder>>("Rewards", m_rewards.Delegator);
						m_dataBinder.SetDelegator<PVPRewardInfo>("Self", m_self.Delegator);
					}
					return m_dataBinder;
				}
			}
		}
	}
}
