/*
 * Wraps one Facebook friend's id, nickname, portrait and invited flag in data sources and exposes
 * them to the UI through a DataBinder keyed by name. The constructor fills all four sources from a
 * FacebookFriendInfo and also keeps an MD5 digest string of the portrait URL. Afterwards, only the
 * nickname and the invited flag can be changed, through their properties.
 */
using UnityEngine;

using Shared.Data;

using SharedEngine.UI;

using System.Security.Cryptography;
using Shared.Security;


public class FBFriendData : IData
{
    DataBinder m_dataBinder;

    /// <summary>
    /// Built on first access and reused afterwards. It holds the Delegators of the same source
    /// objects that the properties write to, so later changes to Nickname or IsInvited go through
    /// the sources the UI is bound to. The Self key gets a source wrapping this object, created
    /// only at that first access.
    /// </summary>
    public DataBinder DataBinder
    {
        get
        {
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();

                DataSource<FBFriendData> me = new DataSource<FBFriendData>(this);

                m_dataBinder.SetDelegator<string>("FBIDString", m_userID.Delegator);
                m_dataBinder.SetDelegator<string>("FBNicknameString", m_nickname.Delegator);
                m_dataBinder.SetDelegator<SharedEngine.UI.ImageCompositor>("FBPortrait", m_profileImage.Delegator);
                m_dataBinder.SetDelegator<bool>("FBInvited", m_isInvited.Delegator);
                m_dataBinder.SetDelegator<FBFriendData>("Self", me.Delegator);
            }

            return m_dataBinder;
        }
    }

    DataSource<string> m_userID = new DataSource<string>(string.Empty);
    DataSource<string> m_nickname = new DataSource<string>(string.Empty);
    DataSource<SharedEngine.UI.ImageCompositor> m_profileImage = new DataSource<SharedEngine.UI.ImageCompositor>(null);

    DataSource<bool> m_isInvited = new DataSource<bool>(false);

    string m_md5String = string.Empty;

    string m_profileImageUrl = string.Empty;

    public FBFriendData(FacebookFriendInfo fbFriendInfo, bool isInvited)
    {
        m_userID.Data = fbFriendInfo.id;
        m_nickname.Data = fbFriendInfo.nickname;
        ImageCompositor defaultIcon = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_icon_friendnumber");

        // profileImage must be non-null because its Length is read. An empty URL uses the default
        // icon directly; otherwise the HTTP compositor is asked for the URL, with the default icon
        // passed as its second argument.
        if (0 == fbFriendInfo.profileImage.Length)
        {           
            m_profileImage.Data = defaultIcon;
        }
        else
        {            
            m_profileImage.Data = (ImageCompositor)SharedEngine.Game.AssetManager.ImageCompositorHTTP.Retrieve(fbFriendInfo.profileImage, defaultIcon);
        }

        m_isInvited.Data = isInvited;

        m_profileImageUrl = fbFriendInfo.profileImage;
        // MD5String is derived once here from the URL and never recomputed, since nothing else
        // writes m_md5String.
        byte[] md5Hash = MD5Encode.GetMD5Hash(m_profileImageUrl);
        m_md5String = MD5Encode.MD5String(md5Hash);
    }

    public string UserID
    {
        get
        {
            return m_userID.Data;
        }
    }

    public string Nickname
    {
        set
        {
            m_nickname.Data = value;
        }
        get
        {
            return m_nickname.Data;
        }
    }

    public bool IsInvited
    {
        set
        {
            m_isInvited.Data = value;
        }
        get
        {
            return m_isInvited.Data;
        }
    }

    public string MD5String
    {
        get
        {
            return m_md5String;
        }
    }
}
