/*
 * Keeps a list of friend entries built from FacebookFriendInfo records and marks which of them
 * have been invited. SetFBFriends rebuilds the whole list and calls Notify once at the end.
 * SetInvitesList then flags entries whose MD5 string matches a given hash, so it only has an
 * effect after the list is filled. It sends no notification of its own, so NotifyFBFriend has to
 * be called for views to see the flags. Callers read ranges through CopyFBFriend or search by
 * nickname.
 */
using System.Collections.Generic;
using Shared.UnityDebug;
using Shared.Helper;

using SharedEngine.UI;

using Shared;
using Shared.Data;

public class FBFriends : SingleTon<FBFriends>
{
    #region protected
    protected int m_inviteCount = 0;

    protected DataSources<FBFriendData> m_fbFriend = new DataSources<FBFriendData>("FBFriendList");
    #endregion

    #region public
    public int FBFriendsCount
    {
        get
        {
            return m_fbFriend.Count;
        }
    }

    public int InviteCount
    {
        get
        {
            return m_inviteCount;
        }

        set
        {
            m_inviteCount = value;
        }
    }
    #endregion

    #region Function
    private FBFriends() : base()
    {
    }

    internal void SetFBFriends(List<FacebookFriendInfo> friendInfoList)
    {
        // Clear and each Add pass false, and a single Notify follows the loop.
        m_fbFriend.Clear(false);

        foreach(var fbInfo in friendInfoList)
        {
            FBFriendData data = new FBFriendData(fbInfo, false);
            m_fbFriend.Add(data, false);
        }

        m_fbFriend.Notify();
    }    

    internal void SetInvitesList(List<byte[]> invitesList)
    {
        foreach(var md5 in invitesList)
        {
            string md5String = Shared.Security.MD5Encode.MD5String(md5);
            // A hash that matches no friend is ignored.
            FBFriendData data = m_fbFriend.Find(delegate(FBFriendData rhs) { return (rhs.MD5String == md5String); });

            // Flags are only set here and never cleared.
            if(null != data)
                data.IsInvited = true;
        }
    }

    internal void CopyFBFriend(DataSources<FBFriendData> dest, int startIdx, int count)
    {
        m_fbFriend.Copy(dest, startIdx, count);
        // The notification goes to the destination list, not to the friend list.
        dest.Notify();
    }

    internal List<FBFriendData> FindAll(string nickname)
    {
        return m_fbFriend.FindAll(delegate(FBFriendData rhs) { return (rhs.Nickname == nickname); });
    }

    internal void NotifyFBFriend()
    {
        m_fbFriend.Notify();
    }
    #endregion
}
