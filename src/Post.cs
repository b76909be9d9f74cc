/*
 * Keeps mail items in one master list while splitting their binders between two UI lists: coupons
 * for gamble items and posts for the rest. Adding and removing do not notify by default, so
 * callers finish with Notify. UpdateRemainingTime drops expired items and then notifies once.
 */
using System.Collections.Generic ;
using MR ;
using Shared.Data ;
using Shared.Helper ;
using Shared.UnityDebug ;

public class Post
{
	//! UI는 이 PostDataBinder를 보고 갱신됨.
	public DataBinder PostDataBinder
	{
		get	{ return m_dataBinders.SelfDataBinder; }
	}
	//! 쿠폰을 가지고있는지 안가지고있는지 판단하려면 이 CouponDataBinder를 봐야함.
	public DataBinder CouponDataBinder
	{
		get { return m_couponDatas.SelfDataBinder;  }
	}


	public int PostCount 
	{
		get{ return m_dataBinders.Count; }
	}

	public int CouponCount
	{
		get { return m_couponDatas.Count; }
	}

	//! 데이터를 추가함.
	public void AddDatas(MR.Post[] datas)
	{
		foreach(var data in datas)
		{
			Log.Error(null == m_postDatas.Find(rhs => rhs.UID == data.key), "이미 있는 우편을 또 추가 하려고해!! Key : " + data.key);

			var item = new PostData(data);
			m_postDatas.Add(item);
			// Each item lands in exactly one binder list, so PostCount plus CouponCount equals
			// Count.
			if( data.itemType == MR.ItemType.Gamble )
			{
				m_couponDatas.AddData(item.DataBinder, false);
			}
			else
			{
				m_dataBinders.AddData(item.DataBinder, false);	
			}
		}
	}

	//! 데이터를 제거함.
	public void RemoveData(long uid, bool isNotify = false)
	{
		var data = m_postDatas.Find(rhs => rhs.UID == uid);
		
		Log.Error(null != data, "없는 우편을 지우려고 해!!!");
		
		//! 파일 리스트 데이터에서 제거함.
		m_postDatas.Remove(data);
		// Removal is attempted on both lists because the list an item went into is not recorded.
		m_couponDatas.RemoveData(data.DataBinder, isNotify);
		m_dataBinders.RemoveData(data.DataBinder, isNotify);
	}
	
	public void Clear(bool isNotify = false) 
	{
		m_postDatas.Clear();
		m_dataBinders.Clear(isNotify);
		m_couponDatas.Clear(isNotify);
	}

	//! 남은시간 갱신
	public void UpdateRemainingTime() 
	{
		// Expired items are collected first so the master list is not changed while it is being
		// searched.
		var temp = m_postDatas.FindAll(rhs => rhs.IsExpire);
		if (temp.Count == 0)
			return;

		foreach (var rhs in temp)
		{
			this.RemoveData(rhs.UID);
		}
		Notify();
	}

	//! 이벤트 전파
	public void Notify()
	{
		m_dataBinders.Notify();
		m_couponDatas.Notify();
	}

	//! 우편 데이터
	private List <PostData> m_postDatas = new List <PostData>();

	//UI에 보일 쿠폰 데이터바인더로 시작.
	private DataBinderList m_couponDatas = new DataBinderList("CouponList");

	//! UI에 바인딩해서 보여주려면 이제 이 DataBinderList로부터 가져와야함.
	private DataBinderList m_dataBinders = new DataBinderList("PostList");

	public List<PostData> Datas
	{
		get { return m_postDatas; }
	}

	/// <summary>
	/// Counts coupons and posts together.
	/// </summary>
	public int Count { get { return m_postDatas.Count; } }
}
