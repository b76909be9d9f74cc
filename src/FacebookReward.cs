/*
 * Holds the Facebook invitation rewards as a bindable list: SetDatas clears it, wraps each reward
 * in a FacebookInviteRewardInfo, and calls Notify once after the loop.
 */
using UnityEngine;
using Shared.Data;
using Shared.Helper;

public class FacebookReward : SingleTon<FacebookReward> {
	DataBinderList m_rewards = new DataBinderList("Rewards");

	private FacebookReward()
	{

	}

	public DataBinder DataBinder { get { return m_rewards.SelfDataBinder; } }

	public void SetDatas(MR.FacebookInvitationReward[] datas)
	{
		m_rewards.Clear(false);
		
		foreach (var data in datas)
		{
			FacebookInviteRewardInfo friendData = new FacebookInviteRewardInfo(data);
			m_rewards.AddData(friendData.DataBinder, false);
		}
		
		m_rewards.Notify();
	}
}
