/*
 * Turns an array of world boss ranking entries into bindable rows, each exposing the nickname,
 * total score and rank under the names a view binds to. WorldBossRankingManager rebuilds the whole
 * list in SetDatas.
 */
using System.Collections.Generic;

using Shared;
using Shared.Helper;
using Shared.Data;

using MR;

public class WorldBossRankingData
{
	private DataBinder						m_dataBinder							= new DataBinder();
	private DataSource<string>				m_nickname								= new DataSource<string>("");
	private DataSource<int>					m_score									= new DataSource<int>(0);
	private DataSource<int>					m_ranking								= new DataSource<int>(0);
	
	public WorldBossRankingData(int ranking, WorldBossRankingInfo data)
	{	
		m_dataBinder.AddDelegator<string>("NameTextString", m_nickname.Delegator);
		m_dataBinder.AddDelegator<int>("DamageTextNumber", m_score.Delegator);
		m_dataBinder.AddDelegator<int>("RankTextNumber", m_ranking.Delegator);
		
		m_nickname.Data	= data.nickName;
		m_score.Data	= data.totalScore;
		m_ranking.Data	= ranking;
	}
	
	public DataBinder		DataBinder	{	get 	{	return m_dataBinder;	}	}
}

public class WorldBossRankingManager : SingleTon<WorldBossRankingManager>
{
	private DataBinderList					m_rankingDatas							= new DataBinderList("List");
	
		
	private WorldBossRankingManager()
	{
	}
	
	public DataBinder	DataBinder				{	get {	return m_rankingDatas.SelfDataBinder;	}	}
	
	public void Clear(bool isNotify = false)
	{
		m_rankingDatas.Clear(isNotify);
	}
	
	public void SetDatas(WorldBossRankingInfo[] datas)
	{
		// Clears and adds without notifying, so views get one update per SetDatas call rather than
		// one per row.
		m_rankingDatas.Clear(false);
		
		for(int i = 0; i < datas.Length; i++)
		{
			// Rank is the 1-based array position, so the order of the array decides ranks:
			// datas[0] is shown as rank 1.
			WorldBossRankingData data			= new WorldBossRankingData(i+1, datas[i]);
			m_rankingDatas.AddData(data.DataBinder, false);
		}
		
		m_rankingDatas.Notify();		
	}
	
	public void Notify()
	{
		m_rankingDatas.Notify();
	}
}
