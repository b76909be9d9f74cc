/*
 * Mirrors the server's raid boss list as bindable raid entries. The whole set is replaced on each
 * receipt, and the UI is notified once after the rebuild.
 */
using System;
using System.Collections.Generic;
using Shared.Data;
using Shared.Helper;
using MR;

public class RaidDatas : Shared.Helper.SingleTon<RaidDatas>
{
	private DataBinderList m_raidDataBinders = new DataBinderList("Raids");
	private List<RaidData> m_raidDatas = new List<RaidData>();
			
	//! 다음 자동 리프레시 시간
	private DateTime m_nextAutoRefreshTime;
	
	//! ctor
	private RaidDatas()
	{
		
	}
	
	public DataBinder RaidDataBinder
	{
		get { return m_raidDataBinders.SelfDataBinder; }
	}
	
	public DateTime NextAutoRefreshTime
	{
		get { return m_nextAutoRefreshTime; }
		set { m_nextAutoRefreshTime = value; }
	}

	public int RaidCount
	{
		get { return m_raidDatas.Count; }
	}
	
	//! 수신
	public void SetRaidDatas(WorldRaidBoss[] infoList)
	{
		// Both lists are cleared and filled together so that the binder list and the data list
		// stay in step.
		m_raidDataBinders.Clear(false);
		m_raidDatas.Clear();
		
		foreach (var info in infoList)
		{
			RaidData raid = new RaidData(info);
			m_raidDataBinders.AddData(raid.DataBinder, false);
			m_raidDatas.Add(raid);
		}
		
		m_raidDataBinders.Notify();
	}
		
	//! 레이드 남은 시간 업데이트
	public void UpdateLeftTime()
	{
		// Each raid computes its own remaining time, and no notification is sent here.
		m_raidDatas.ForEach(rhs => rhs.UpdateLeftTime());
	}
	
	//! 레이드 데이터를 제거함.
	public void RemoveData(int uid)
	{
		var raid = m_raidDatas.Find(rhs => rhs.UID == uid);
		if(null == raid)
			return ;
		
		// Unlike SetRaidDatas, removal notifies immediately, and unknown uids are ignored.
		m_raidDataBinders.RemoveData(raid.DataBinder, true);
		m_raidDatas.Remove(raid);
	}
}
