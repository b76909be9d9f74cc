/*
 * Shows the player's PVP score and rank next to a ranking list whose rows come from the shared
 * PVPRanking binder. Selecting another player's row queues a card info request for that player to
 * the game server. Opening the screen asks the server for fresh ranking data only when the cached
 * update time has run out. The screen's own two values reach the layout through a binder built on
 * first use.
 */
using UnityEngine;
using Shared.Data;
using SharedEngine.UI;
using SharedEngine.States;
using Shared.Helper;

public class UIPVPRanking : StateEventScript
{
    UIRoot m_uiRoot;
    ListBox m_rankingListBox;
    DataBinder m_dataBinder;
    DataSource<string> m_ranking = new DataSource<string>("");
    DataSource<int> m_point = new DataSource<int>(0);

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_rankingListBox = m_uiRoot.FindChild<ListBox>("RankingList");
    }

    public override void OnEnableUI()
    {
        m_uiRoot.DataBinder = DataBinder;
        m_rankingListBox.DataBinder = SingleTon<PVPRanking>.Instance.DataBinder;
        // Rows with no nickname, or with the player's own nickname, are ignored. For any other
        // row, the nickname is stored in MRResult.SelectedNickname before the request is queued.
        m_rankingListBox.SelectedCallback = (selectedUI) =>
            {
                string nickName = selectedUI.DataBinder.Get<string>("NicknameString");
                if(string.IsNullOrEmpty(nickName) || nickName == SingleTon<UserData>.Instance.Nickname)
                {
                    return;
                }

                PKT_MR_CS_FRIEND_CARD_INFO info = new PKT_MR_CS_FRIEND_CARD_INFO();
                info.friendNickName = nickName;
                MRResult.SelectedNickname = nickName;
                MRNetwork.GameServer.Enqueue(info);
            };

        m_point.Data = SingleTon<UserData>.Instance.PVPInfo.score;
        m_ranking.Data = RankingPointToString(SingleTon<UserData>.Instance.PVPInfo.ranking);

        // The ranking request is sent only once the PvpNormalRanking timer reports it is over
        // time; otherwise the list shows whatever the PVPRanking binder already holds.
        if (SingleTon<MRUpdateTime>.Instance[InfoType.PvpNormalRanking].IsOverTime())
        {
            PKT_MR_CS_PVP_NORMAL_RANKING info = new PKT_MR_CS_PVP_NORMAL_RANKING();
            info.rankUID = 1;
            MRNetwork.GameServer.Enqueue(info);
        }
    }

    public override void OnDisableUI()
    {
    }

    public override void OnFocus()
    {
    }

    public override void OnLostFocus()
    {
    }

    /// <summary>
    /// Built once; the keys RankingString and PVPPointNumber tie m_ranking and m_point to the
    /// layout's fields.
    /// </summary>
    DataBinder DataBinder
    {
        get
        {
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator<string>("RankingString", m_ranking.Delegator);
                m_dataBinder.SetDelegator<int>("PVPPointNumber", m_point.Delegator);
            }

            return m_dataBinder;
        }
    }

    public void CloseSelf()
    {
        UIManager.Instance.Close(m_uiRoot.name);
    }

    /// <summary>
    /// A positive ranking is shown as its number, e.g. 12 becomes "12"; zero or a negative value
    /// shows string table entry 280 instead.
    /// </summary>
    string RankingPointToString(int value)
    {
        if(0 < value)
        {
            return value.ToString();
        }
        else
        {
            string ret = "";
            StringTable.GetProperty(280, ref ret);
            return ret;
        }
    }
}
