/*
 * Drives the raid list screen. On enable it requests the raid list from the game server; when the
 * reply is handled, it binds the list box to the raid data and takes the next auto-refresh time
 * from it. Update calls UpdateRenewalTime every half second, which shows the countdown and
 * requests the list again once that time has passed. The refresh button asks for confirmation
 * before sending a manual refresh request. Selecting a raid stores it in GlobalData and opens the
 * detail frame.
 */
using UnityEngine;

using Shared.Data;
using Shared.Helper;

using SharedEngine.Network;
using SharedEngine.States;
using SharedEngine.UI;
using System;
using Shared.UnityDebug;

public class UIRaid : StateEventScript
{
    #region protected member
    protected UIRoot m_uiRoot;
    protected ListBox m_raidListBox;
    protected DataSource<string> m_nextRenewalTimeString = new DataSource<string>(string.Empty, "AutoRenewalTimeString");
    /// <summary>
    /// Starts at 0, so the first Update calls UpdateRenewalTime at once, and then again every 0.5
    /// seconds.
    /// </summary>
    protected float m_deltaTime;
    /// <summary>
    /// Starts at the server time when the object is created, so until a reply replaces it,
    /// UpdateRenewalTime finds it already in the past.
    /// </summary>
    protected DateTime m_nextAutoRenewalTime = SingleTon<MRTimer>.Instance.ServerTime;
    protected DataBinder m_dataBinder;
    #endregion protected member

    #region MonoBehaviour Events
    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_raidListBox = this.m_uiRoot.FindChild<ListBox>("Raids");

        m_raidListBox.SelectedCallback = OnSelectedRaid;
    }

    public void Update()
    {
        m_deltaTime -= Time.deltaTime;

        if(0 >= m_deltaTime)
        {
            m_deltaTime = 0.5f;
            UpdateRenewalTime();
        }
    }
    #endregion MonoBehaviour Events

    #region public member
    public override void OnEnableUI()
    {
        // The root binds to the countdown string's own binder. The list box gets its binder only
        // when the reply arrives.
        m_uiRoot.DataBinder = m_nextRenewalTimeString.SelfDataBinder;

        var listRequest = new PKT_MR_CS_WORLD_RAID_LIST();
        listRequest.manualRefresh = false;
        MRNetwork.GameServer.Enqueue(listRequest,
            delegate()
            {
                m_raidListBox.DataBinder = SingleTon<RaidDatas>.Instance.RaidDataBinder;
                this.m_nextAutoRenewalTime = SingleTon<RaidDatas>.Instance.NextAutoRefreshTime;
                UpdateRenewalTime();
                
            });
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

    private void OnSelectedRaid(UIElement uiElement)
    {
        // Reads the RaidData held under Self in the selected element's binder, for the detail
        // frame to use.
        GlobalData.SelectedRaidData = uiElement.DataBinder.Get<RaidData>("Self");

        UIManager.Instance.Open("RaidDetailInfoFrame", null, true);
    }

    public void CloseSelf()
    {
        UIManager.Instance.CloseLastLayer();
    }
    public void OnTouchRefreshButton()
    {
        //check to enough item
        if(!MRUtil.IsEnoughItem(MR.ItemType.Gold, 5000))
        {
            return;
        }

        // The request is sent only from the confirm callback, and its reply is handled the same
        // way as in OnEnableUI.
        UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 721, 21, 14, 
            delegate(UIElement okButton, DataBinder okDataBinder)
            {
                var manualRefreshReq = new PKT_MR_CS_WORLD_RAID_LIST();
                manualRefreshReq.manualRefresh = true;
                MRNetwork.GameServer.Enqueue(manualRefreshReq,
                    delegate()
                    {
                        m_raidListBox.DataBinder = SingleTon<RaidDatas>.Instance.RaidDataBinder;
                        this.m_nextAutoRenewalTime = SingleTon<RaidDatas>.Instance.NextAutoRefreshTime;
                        UpdateRenewalTime();
                    });
            }, null, null);
    }
    #endregion public member

    #region protected member
    protected void UpdateRenewalTime()
    {
        var timeSpan = this.m_nextAutoRenewalTime - SingleTon<MRTimer>.Instance.ServerTime;

        // Negative ticks mean the refresh time has passed, so the countdown text is cleared.
        if(0 > timeSpan.Ticks)
        {
            this.m_nextRenewalTimeString.Data = string.Empty;

            // No request is sent while the activity indicator is shown, so a later tick retries.
            // Moving the time an hour ahead makes later ticks count down again rather than send
            // another request, until the reply sets the server's value.
            if(false == UIManager.Instance.IsActivityIndicator)
            {
                this.m_nextAutoRenewalTime = this.m_nextAutoRenewalTime.AddHours(1);
                var listRequest = new PKT_MR_CS_WORLD_RAID_LIST();
                listRequest.manualRefresh = false;
                MRNetwork.GameServer.Enqueue(listRequest,
                    delegate()
                    {
                        m_raidListBox.DataBinder = SingleTon<RaidDatas>.Instance.RaidDataBinder;
                        this.m_nextAutoRenewalTime = SingleTon<RaidDatas>.Instance.NextAutoRefreshTime;
                        UpdateRenewalTime();
                    });
            }
        }
        else
        {
            // Whole hours are folded into the minutes field, and days are dropped: 1 h 5 min 9 s
            // shows as 65:09.
            if(0 < timeSpan.Hours)
                this.m_nextRenewalTimeString.Data = string.Format("{0:00}:{1:00}", 60 * timeSpan.Hours + timeSpan.Minutes, timeSpan.Seconds);
            else
                this.m_nextRenewalTimeString.Data = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
        }
    }
    #endregion protected member
}
