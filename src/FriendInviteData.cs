/*
 * Holds a keyed DataBinderList of friend entries and forwards clearing, adding, inserting,
 * finding, removing and notifying to it, passing each isNotify flag through unchanged.
 */
using Shared;
using Shared.Data;
using SharedEngine;
using SharedEngine.Tables;

class FriendInviteData
{
	DataBinderList datas;

	public FriendInviteData(string key)
	{
		datas = new DataBinderList(key);
	}

	public DataBinder SelfDelegator { get { return datas.SelfDataBinder; } }

	public void Clear(bool isNotify = false)
	{
		datas.Clear(isNotify);
	}

	public void AddData(DataBinder dataBinder, bool isNotify = false)
	{
		datas.AddData(dataBinder, isNotify);
	}

	public void RemoveData(DataBinder dataBinder, bool isNotify = false)
	{
		datas.RemoveData(dataBinder, isNotify);
	}

	/// <summary>
	/// Removal by property looks the binder up with FindData and hands whatever it returns to
	/// RemoveData.
	/// </summary>
	public void RemoveData<T>(string key, T source, bool isNotify = false)
	{
		var data = FindData(key, source);
		RemoveData(data, isNotify);
	}

	/// <summary>
	/// Scans in list order, reads the FriendData stored under "Self" in each binder, and removes
	/// only the first one whose Nickname equals the argument.
	/// </summary>
	public void RemoveData(string nickname, bool isNotify = false)
	{
		DataBinder data = null;
		foreach (DataBinder dataBinder in datas.DataBinders)
		{
			FriendData friendData = dataBinder.Get<FriendData>("Self");
			if (friendData.Nickname == nickname)
			{
				data = dataBinder;
				break;
			}
		}
		RemoveData(data, isNotify);
	}

	public DataBinder FindData<T>(string propertyName, T value)
	{
		return datas.FindData(propertyName, value);
	}

	public void InsertData(int index, DataBinder data, bool isNotify = false)
	{
		datas.InsertData(index, data, isNotify);
	}

	public void Notify()
	{
		datas.Notify();
	}
}
