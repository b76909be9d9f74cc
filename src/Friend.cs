/*
 * Keeps five observable friend lists: friends, all friends, sent requests, received requests and
 * candidates. Each Set method clears its list, fills it with isNotify false, and calls Notify once
 * at the end, so bound views refresh a single time per batch. All lookups compare nicknames
 * without regard to case, and the Add and Remove methods pass their isNotify flag straight through
 * to the lists.
 */
using System.Collections.Generic;
using MR;
using Shared;
using Shared.Data;
using UnityEngine;


/// <summary>
/// Friend lists keyed by nickname, compared without regard to case. m_allFriend also holds special
/// friends, while m_friend leaves them out.
/// </summary>
class Friend
{
	/// <summary>
	/// Non-special friends are put into this list and m_friend as the same FriendData object, which
	/// lets RemoveFriend take that one object out of both lists.
	/// </summary>
	DataSources<FriendData> m_allFriend = new DataSources<FriendData>("Friends");
	DataSources<FriendData> m_friend = new DataSources<FriendData>("Friends");
	DataSources<FriendData> m_inviteFriend = new DataSources<FriendData>("SentRequestList");
	DataSources<FriendData> m_invitedFriend = new DataSources<FriendData>("RecvRequestList");
	DataSources<FriendData> m_candidateFriend = new DataSources<FriendData>("ReqPossibleList");

	/// <summary>
	/// Counts only m_friend, so special friends are left out of this number.
	/// </summary>
	internal int FriendCount { get { return m_friend.Count; } }

	internal DataBinder FriendDataBinder { get { return m_friend.DataBinder; } }
	internal DataBinder CandidateFriendDataBinder { get { return m_candidateFriend.DataBinder; } }
	internal DataBinder InviteDataBinder { get { return m_inviteFriend.DataBinder; } }
	internal DataBinder InvitedDataBinder { get { return m_invitedFriend.DataBinder; } }
	internal int InvitedCount { get { return m_invitedFriend.Count; } }

	internal void SetFriendDatas(FriendDetailed[] datas)
	{
		// Rebuilds both friend lists. Any non-special friend who is still in the sent-request list
		// has that request removed, because it has now been accepted.
		m_friend.Clear(false);
		m_allFriend.Clear(false);

		foreach (FriendDetailed element in datas)
		{
			// isNotify is false here, so the two Notify calls after the loop are the only
			// refreshes.
			AddFriend(element, false);
			if (1 != element.isSpecial)
			{
				// The comparison ignores case, so a sent request to "kim" is matched by a friend
				// named "Kim".
				FriendData findData = m_inviteFriend.Find(rhs => 0 == string.Compare(rhs.Nickname, element.nickName, true));
				// The check comes first because RemoveInviteFriend logs an error when it cannot
				// find the nickname.
				if (null != findData)
					RemoveInviteFriend(element.nickName, true);
			}
		}

		m_friend.Notify();
		m_allFriend.Notify();
	}

	internal void SetInviteFriends(FriendSimple[] datas)
	{
		m_inviteFriend.Clear(false);

		string format = string.Empty;
		// String 404 is used as the format, with the nickname as argument {0}.
		StringTable.GetProperty(404, ref format);

		foreach (FriendSimple data in datas)
		{
			string inviteMsg = string.Format(format, data.nickName);
			FriendData friendData = new FriendData(data, inviteMsg);
			// Adds through the UserData instance rather than this object. These are the same lists
			// only when this Friend is UserData.Instance.Friend.
			UserData.Instance.Friend.AddInviteFriend(friendData, false);
		}

		m_inviteFriend.Notify();
	}

	internal void SetInvitedList(FriendSimple[] datas)
	{
		m_invitedFriend.Clear(false);

		string format = string.Empty;
		StringTable.GetProperty(88, ref format);

		foreach( FriendSimple data in datas)
		{
			// The formatted text, not the bare nickname, becomes FriendData's second argument, as
			// with the invite message in SetInviteFriends.
			string nickName = string.Format(format, data.nickName);
			FriendData friendData = new FriendData(data, nickName);

			m_invitedFriend.Add(friendData, false);
		}

		m_invitedFriend.Notify();
	}

	internal void SetCandidateFriends(FriendSimple[] datas)
	{
		m_candidateFriend.Clear(false);

		foreach(FriendSimple data in datas)
		{
			// Candidates get an empty second argument, so they carry no message text.
			FriendData friendData = new FriendData(data, "");

			m_candidateFriend.Add(friendData, false);
		}

		m_candidateFriend.Notify();
	}

	internal void AddFriend(FriendDetailed data, bool isNotify)
	{
		FriendData finded = m_friend.Find(rhs => 0 == string.Compare(rhs.Nickname, data.nickName, true));
		// Logs only. A duplicate is still added.
		Shared.UnityDebug.Log.Error(null == finded, "이미 친구목록에 있는애를 또 추가 하려고 함. ");

		FriendData friendData = new FriendData(data, "");
		// Only isSpecial 0 enters m_friend. SetFriendDatas tests 1 != isSpecial, so a friend with
		// isSpecial 2 stays out of m_friend but still has any matching sent request removed.
		if(data.isSpecial == 0)
			m_friend.Add(friendData, isNotify);
		m_allFriend.Add(friendData, isNotify);
	}

	internal void AddInviteFriend(FriendData friendData, bool isNotify)
	{
		var findedInviteFriend = m_inviteFriend.Find(rhs => 0 == string.Compare(rhs.Nickname, friendData.Nickname, true));
		Shared.UnityDebug.Log.Error(null == findedInviteFriend, string.Format("이미 있는 친구를 또 추가하려고해 Nickname : {0}", friendData.Nickname));

		m_inviteFriend.Add(friendData, isNotify);
	}

	internal void InsertCandidateFriend(int index, FriendData friendData, bool isNotify = false)
	{
		// No nickname check is made here, so the same candidate can appear twice.
		m_candidateFriend.Insert(index, friendData, isNotify);
	}

	internal void RemoveFriend(string nickname, bool isNotify = false)
	{
		// This searches m_friend only. A special friend is not in that list, so it is not found
		// and stays in m_allFriend.
		FriendData findData = m_friend.Find(rhs => 0 == string.Compare(rhs.Nickname, nickname, true));
		// Logs a missing nickname, then still calls Remove with null.
		Shared.UnityDebug.Log.Error(null != findData, "삭제하려고 하는 친구가. 목록에 존재하지 않아.");

		// With isNotify true, each of the two lists raises its own notification.
		m_friend.Remove(findData, isNotify);
		m_allFriend.Remove(findData, isNotify);
	}

	internal void RemoveInviteFriend(string nickname, bool isNotify = false)
	{
		FriendData findData = m_inviteFriend.Find(rhs => 0 == string.Compare(rhs.Nickname, nickname, true));
		
		Shared.UnityDebug.Log.Error(null != findData, string.Format("지우려고 하는 친구가 목록에 존재하지 않습니다. Nickname : {0}", nickname));

		m_inviteFriend.Remove(findData, isNotify);
	}

	internal void RemoveInvitedFriend(string nickname, bool isNotify = false)
	{
		FriendData findData = m_invitedFriend.Find(rhs => 0 == string.Compare(rhs.Nickname, nickname, true));
		
		Shared.UnityDebug.Log.Error(null != findData, string.Format("지우려고 하는 친구가 목록에 존재하지 않습니다. Nickname : {0}", nickname));

		m_invitedFriend.Remove(findData, isNotify);
	}

	internal void RemoveCandidatedFriend(string nickname, bool isNotify = false)
	{
		FriendData findData = m_candidateFriend.Find(rhs => 0 == string.Compare(rhs.Nickname, nickname, true));

		Shared.UnityDebug.Log.Error(null != findData, string.Format("지우려고 하는 친구가 목록에 존재하지 않습니다. Nickname : {0}", nickname));

		m_candidateFriend.Remove(findData, isNotify);
	}

	internal FriendData FindFriend(string nickname)
	{
		// Searches m_allFriend, so special friends are found too. It is also the only Find method
		// that logs a miss.
		FriendData findData = m_allFriend.Find(rhs => 0 == string.Compare(rhs.Nickname, nickname, true));
		if(findData == null)
			Shared.UnityDebug.Log.Info("찾으려고 하는 친구 Data가 존재하지 않습니다. nickName : " + nickname);

		return findData;
	}

	internal FriendData FindCandidateFriend(string nickname)
	{
		// Returns null when the nickname is absent. Unlike FindFriend, it writes no log.
		FriendData findData = m_candidateFriend.Find(rhs => 0 == string.Compare(rhs.Nickname, nickname, true));

		return findData;
	}

	internal FriendData FindInviteFriend(string nickname)
	{
		FriendData findData = m_inviteFriend.Find(rhs => 0 == string.Compare(rhs.Nickname, nickname, true));

		return findData;
	}

	internal FriendData FindInvitedFriend(string nickname)
	{
		FriendData findData = m_invitedFriend.Find(rhs => 0 == string.Compare(rhs.Nickname, nickname, true));

		return findData;
	}

	/// <summary>
	/// Copies every friend, special ones included.
	/// </summary>
	internal void CopyToUsingInDungeon(DataSources<FriendData> dest)
	{
		// The true argument is passed through to Copy on the whole list.
		m_allFriend.Copy(dest, true);
	}
}
