using Shared.Security;
using System.Security.Cryptography;
using System.Collections.Generic;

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
				// Ranking and Percentage share one list; any other reward type is dropped without
				// notice.
				switch(data.pvpRewardType)
				{
					// 랭킹 도달
					case MR.PVPRewardType.Ranking:
					case MR.PVPRewardType.Percentage:
					{
						PVPRewardInfo pvpInfo = new PVPRewardInfo(data);
						m_rankingReward.AddData(pvpInfo.DataBinder);
						break;
					}
					// 배틀 카운팅
					case MR.PVPRewardType.BattleCount:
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
				// The record has no title id: the text is the one the reward rows use for its type
				// (rank 246 single / 256 range, percentage 255, battle count 257), filled with start
				// and end, only when the string table has the key; otherwise the title stays empty.
				int titleID = (MR.PVPRewardType.BattleCount == data.pvpRewardType) ? 257 : (MR.PVPRewardType.Percentage == data.pvpRewardType) ? 255 : (data.start == data.end) ? 246 : 256;
				string title = string.Empty;
				if (null != Data.StringTable.GetProperty(titleID, ref title))
				{
					m_title.Data = string.Format(title, data.start, data.end);
				}

				// 목표값
				m_needCount.Data = data.start;

				// One reward per record: its item icon, count and name come from the row binder.
				m_rewards.Data = new List<Data.DataBinder>();
				m_rewards.Data.Add(new global::PVPRewardInfo(data).DataBinder);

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
