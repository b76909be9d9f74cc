/*
 * Shows the colosseum reward lists. Opening the UI sends a reward-list request to the game server,
 * and the completion action binds the battle-count and ranking list boxes to binders held by
 * ColosseumData. CloseSelf closes the top UI layer.
 */
using UnityEngine;
using SharedEngine.UI;
using SharedEngine.States;
using Shared;
using Shared.Helper;

public class UIColosseumReward : StateEventScript
{
    //Anchors
    UIRoot m_uiRoot;

    ListBox m_battleRewards;
    ListBox m_rankingRewards;

    // 인스턴스화
    public void Awake()
    {
        //UI
        m_uiRoot = GetComponent<UIRoot>();

        m_battleRewards = m_uiRoot.FindChild<ListBox>("BattleCountRewards");
        m_rankingRewards = m_uiRoot.FindChild<ListBox>("RankingRewards");
    }

    // UI Open
    public override void OnEnableUI()
    {
        var packet = new PKT_MR_CS_PVP_EVENT_REWARD_LIST();

        // The list boxes are bound only once the server has answered the request.
        MRNetwork.GameServer.Enqueue(packet, () =>
        {
            m_battleRewards.DataBinder = SingleTon<ColosseumData>.Instance.BattleCntRewardDataBinder;
            m_rankingRewards.DataBinder = SingleTon<ColosseumData>.Instance.RankingRewardDataBinder;
        });
    }
    
    // UI Close
    public override void OnDisableUI()
    {

    }

    // UI Focus
    public override void OnFocus()
    {

    }
    
    // UI Lost focus
    public override void OnLostFocus()
    {
        
    }

    public void CloseSelf()
    {
        UIManager.Instance.CloseLastLayer();
    }
}
