/*
 * Drives the PVP reward frame. Awake finds the two reward lists, two text boxes and the reward
 * button, and hooks the button to OnReqReward. Each time the UI is enabled, the lists are bound to
 * the PVPReward singleton's data binders. The button is shown Active or Deactive depending on
 * whether UserData holds a reward. A fresh reward list is requested only when its update timer has
 * expired.
 */
using Shared;
using Shared.Data;
using Shared.Helper;
using SharedEngine;
using SharedEngine.UI;
using SharedEngine.States;

public class UIPVPReward : StateEventScript
{
	private UIRoot m_uiRoot;
	private ListBox m_rankListBox;
	private ListBox m_battleCountListBox;
    private TextBox m_rankTextBox;
    private TextBox m_battleCountTextBox;
    private Button m_rewardButton;
    
	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot>();
		m_rankListBox = m_uiRoot.FindChild<ListBox>("RankingRewards");
		m_battleCountListBox = m_uiRoot.FindChild<ListBox>("BattleCountRewards");
        m_rankTextBox = m_uiRoot.FindChild<TextBox>("RankingRewardText");
        m_battleCountTextBox = m_uiRoot.FindChild<TextBox>("BattleCountRewardText");
        m_rewardButton = m_uiRoot.FindChild<Button>("RewardButton");
        
        m_rewardButton.ButtonCallback = OnReqReward;
    }

    public override void OnEnableUI()
    {
        m_battleCountListBox.DataBinder = SingleTon<PVPReward>.Instance.BattleDataBinder;
        m_rankListBox.DataBinder = SingleTon<PVPReward>.Instance.RankingDataBinder;
        m_rewardButton.SetTransition(SingleTon<UserData>.Instance.IsExistPVPReward ? "Active" : "Deactive");

        // Skips the request while the PvpNormalReward timer has not expired, so reopening the
        // frame soon after does not send it again.
        if (SingleTon<MRUpdateTime>.Instance[InfoType.PvpNormalReward].IsOverTime())
            MRNetwork.GameServer.Enqueue(new PKT_MR_CS_PVP_REWARD_LIST());
    }

    public override void OnDisableUI() { }

    public override void OnFocus() { }

    public override void OnLostFocus() { }

    public void CloseSelf()
    {
        UIManager.Instance.Close("PVPRewardFrame");
    }


    private void OnReqReward(UIElement uiElement, DataBinder dataBinder)
    {
        // Does nothing when UserData reports no pending reward, whatever state the button is shown
        // in.
        if (false == SingleTon<UserData>.Instance.IsExistPVPReward)
            return;

        // The button turns Deactive only when the request's callback runs, and IsExistPVPReward is
        // not changed here.
        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_PVP_NORMAL_REWARD(), ()=> { m_rewardButton.SetTransition("Deactive"); });
    }
}
