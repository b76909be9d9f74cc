/*
 * Shows the PvP result screen. When enabled, it resets and binds six display values and tells the
 * game server the match ended. After the reply, it counts up the play time and then reveals the
 * points one by one through two chained coroutines. m_coroutine holds whichever phase is running,
 * so CloseSelf can stop either one. Disabling the frame opens the loading transition to the
 * village.
 */
using Shared;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Network;
using SharedEngine.UI;
using SharedEngine.States;
using System.Collections.Generic;
using UnityEngine;

public class UIPVPResult : StateEventScript 
{
    DataSource<string>              m_playTime = new DataSource<string>("");
    DataSource<string>              m_acquirePoint = new DataSource<string>("");
    DataSource<int>                 m_totalPoint = new DataSource<int>(0);
    DataSource<int>                 m_battleCount = new DataSource<int>(0);
    DataSource<int>                 m_socialPoint = new DataSource<int>(0);
    DataSource<ImageCompositor>     m_resultImage = new DataSource<ImageCompositor>(null);
    UIRoot m_uiRoot = null;
    DataBinder m_dataBinder = null;
    /// <summary>
    /// Built once on first use. Each key names a UI field fed by the matching data source.
    /// </summary>
    DataBinder DataBinder
    {
        get
        {
            if (m_dataBinder == null)
            { 
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator("ResultImage", m_resultImage.Delegator);
                m_dataBinder.SetDelegator("PlayTimeString", m_playTime.Delegator);
                m_dataBinder.SetDelegator("AcquirePointString", m_acquirePoint.Delegator);
                m_dataBinder.SetDelegator("TotalPointNumber", m_totalPoint.Delegator);
                m_dataBinder.SetDelegator("BattleCountNumber", m_battleCount.Delegator);
                m_dataBinder.SetDelegator("SocialPointNumber", m_socialPoint.Delegator);
            }

            return m_dataBinder;
        }
    }

    private CoroutineCommand m_coroutine = null;

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
    }

    public override void OnEnableUI()
    {
        ResetData();
        m_uiRoot.DataBinder = DataBinder;

        // PVP_NORMAL_END 보내기
        var request = new PKT_MR_CS_PVP_NORMAL_END();
        request.pvpKey = PlayData.StageKey;
        request.win = PlayData.IsPVPWin;
        MRNetwork.GameServer.Enqueue(request, () =>
        {
            // The play-time count starts only once the end request has completed.
            m_coroutine = CoroutineManager.Instance.Register(UpdatePlayTime());
        });

    }

	public override void OnDisableUI()
	{
        // --- 마을로 이동 ----
        GoToVillage();

    }

	public override void OnFocus()
	{
	}

	public override void OnLostFocus()
	{
	}
    // 일반적인 종료
    public void CloseSelf()
    {
        // Stops whichever phase is running. UpdateDatas clears m_coroutine itself when it
        // finishes, so a completed animation skips this step.
        if( m_coroutine != null)
        {
            CoroutineManager.Instance.Unregister(m_coroutine);
            m_coroutine = null;
        }
        // 자기자신 닫아줌
        UIManager.Instance.Close(m_uiRoot.name);
    }


    public void GoToVillage()
    {
        // 다음 스테이트는 마을
        UILoading.NextTransition = "Village";
        // 로딩 UI 오픈
        UIManager.Instance.OpenLoadingFrame();
    }

    ImageCompositor GetResultImage()
    {
        string resultImageName = PlayData.IsPVPWin == true ? "mp_ui_pvp_victory" : "mp_ui_pvp_lose";
        return AssetManager.ImageCompositor.Retrieve(resultImageName);
    }
    IEnumerator<CoroutinePhase> UpdatePlayTime()
    {
        float time = 0.0f;
        // Counts up one second per 0.01 s step, then shows the exact clear time. For ClearTime
        // 125.7, the display runs from 00:00 to 02:05 over 126 steps and ends on 02:05.
        while (time < PlayData.ClearTime)
        {
            m_playTime.Data = GetTimeToString(time);
            time += 1.0f;
            yield return Suspend.Do(0.01f);
        }

        m_playTime.Data = GetTimeToString(PlayData.ClearTime);

        yield return Suspend.Do(0.3f);
        // Reassigning m_coroutine hands the tracked handle to the second phase.
        m_coroutine = CoroutineManager.Instance.Register(UpdateDatas());
    }
    IEnumerator<CoroutinePhase> UpdateDatas()
    {
        // Each value appears 0.3 s after the previous one.
        m_acquirePoint.Data = MRResult.PvpAcquireScore.ToString();
        yield return Suspend.Do(0.3f);

        m_totalPoint.Data = UserData.Instance.PVPInfo.score;
        yield return Suspend.Do(0.3f);

        m_battleCount.Data = (int)UserData.Instance.PVPInfo.battleCount;
        yield return Suspend.Do(0.3f);

        m_socialPoint.Data = MRResult.PvpAcquireSocialPoint;
        yield return Suspend.Do(0.3f);

        m_coroutine = null;
    }
    string GetTimeToString(float time)
    {
        // The cast applies to time before dividing, so fractions are dropped: 125.7 gives 2
        // minutes and 5 seconds, shown as 02:05.
        int min = (int)time / 60;
        int sec = (int)time % 60;
        return string.Format("{0:00}:{1:00}", min, sec);
    }
    void ResetData()
    {
        // The result image is chosen from the win flag on each enable. The other values restart
        // blank or at zero before the animation.
        m_resultImage.Data = GetResultImage();
        m_playTime.Data = "";
        m_acquirePoint.Data = "0";
        m_totalPoint.Data = 0;
        m_battleCount.Data =0;
        m_socialPoint.Data = 0;
    }


}
