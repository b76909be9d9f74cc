/*
 * Keeps the part-time entries from the server, with each entry in a list for lookups and its
 * binder in a named binder list for the UI. SetDatas refills both in one loop and notifies once,
 * so they stay the same size and order. The flags, GetData and the actor queries all scan the
 * stored entries.
 */
using System.Collections.Generic;

using Shared;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;

// 파트 타임
class PartTime : SingleTon<PartTime>
{
	private List<PartTimeData> m_datas = new List<PartTimeData>();
	private DataBinderList m_dataList = new DataBinderList("PartTimeList");

	// 파트타임에서 필요한 정보
	private PartTime()
	{
	}

	public DataBinder DataBinder
	{
		get { return m_dataList.SelfDataBinder; }
	}

	public int Count
	{
		get { return m_datas.Count; }
	}

	// 파트타임 보상중에 퀘스트 금화 보상 가능한게 있는가..
	public bool IsExistAcceptGold
	{
		get
		{
			// Find returns null when nothing matches, so the flag is true if any entry has it;
			// with no entries it is false.
			if (null != m_datas.Find((PartTimeData rhs) => { return rhs.IsExistAcceptGold; })) return true;
			else return false;
		}
	}

	// 파트타임 보상중에 빈 퀘스트 슬롯이 있는가.. 
	public bool IsFullGold
	{
		get
		{
			if (null != m_datas.Find((PartTimeData rhs) => { return rhs.IsFullGold; })) return true;
			else return false;
		}
	}

	// 파트타임 보상중에 Exp+Obj 퀘스트 완료된게 있는가
	public bool IsCompleteBonus
	{
		get
		{
			if (null != m_datas.Find((PartTimeData rhs) => { return rhs.IsCompleteBonus; })) return true;
			else return false;
		}
	}

	public PartTimeData GetData(int id)
	{
		// An unknown id returns null to the caller.
		PartTimeData findPartTimeData = m_datas.Find((PartTimeData rhs) => { return rhs.ID == id; });
		Log.Error(null != findPartTimeData, string.Format("PartTime data가 존재하지 않습니다. ID : {0}", id));
		return findPartTimeData;
	}

	// 데이터 설정
	public void SetDatas(MR.PartTimeInfo[] datas)
	{
		// Clearing both first makes each call a full replacement; an empty array still notifies.
		m_datas.Clear();
		m_dataList.Clear();

		// 파트타임 데이터 설정
		foreach (var data in datas) {
			PartTimeData partTimeData = new PartTimeData(data);
			m_dataList.AddData(partTimeData.DataBinder);
			m_datas.Add(partTimeData);
		}
		// 알려줘..
		m_dataList.Notify();
	}

	// 파트타임에 설정된 캐릭터들을 가져온다..
	public void GetCharacter(ref List<ActorData> actorDatas)
	{
		foreach (var data in m_datas)
		{
			// Appends to the caller's list without clearing it.
			data.Deck.GetCharacter(ref actorDatas);
		}
	}

	// 파트타임에 설정된 카드몬들을 가져온다..
	public void GetCardmon(ref List<ActorData> actorDatas)
	{
		foreach (var data in m_datas)
		{
			data.Deck.GetCardmon(ref actorDatas);
		}
	}

	// 파트타임에 설장된 actor인지 여부
	public bool Contanis(ActorType actorType, long uid)
	{
		if (actorType == ActorType.Character)
		{
			foreach (var data in m_datas)
			{
				if (data.Deck.ContainsCharacter(uid)) return true;
			}
		}
		else if (actorType == ActorType.Cardmon)
		{
			foreach (var data in m_datas)
			{
				if (data.Deck.ContainsCardmon(uid)) return true;
			}
		}
		// Actor types other than Character and Cardmon reach here without any scan.
		return false;
	}
}
