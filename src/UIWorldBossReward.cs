/*
 * Shows the world boss reward list from the WorldBossReward singleton. The reward info is
 * requested again only when MRUtil.IsTimeOver finds 120 seconds have passed since this screen's
 * last request.
 */
using SharedEngine.States;
using SharedEngine.UI;
using Shared.Helper;

public class UIWorldBossReward : StateEventScript
{
    private UIRoot m_uiRoot;
    private float m_lastRecvTime;
    private ListBox m_rewardListBox;

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_rewardListBox = m_uiRoot.FindChild<ListBox>("Rewards");
    }

    public override void OnEnableUI()
    {
        m_rewardListBox.DataBinder = SingleTon<WorldBossReward>.Instance.DataBinder;

        if (MRUtil.IsTimeOver(m_lastRecvTime, 120f))
        {
            // Stores the request time before the packet is enqueued.
            m_lastRecvTime = UnityEngine.Time.realtimeSinceStartup;
            MRNetwork.GameServer.Enqueue(new MRProtocol[] { new PKT_MR_CS_WORLDBOSS_REWARDINFO() });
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

    public void CloseSelf()
    {
        UIManager.Instance.Close("WorldBossRewardFrame");
    }
}
