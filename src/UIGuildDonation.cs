/*
 * Lets the player donate gold to their guild. Every child button found under "Gold" shares one
 * handler. The handler reads the amount from the button's own name and asks for a yes/no
 * confirmation. Only after the player confirms and has enough gold does it queue the donate
 * packet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SharedEngine.States;
using SharedEngine.UI;
using Shared.Data;
using Shared.Helper;

public class UIGuildDonation : StateEventScript
{
    private UIRoot m_uiRoot;

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();

        // 기부 버튼 초기화
        List<Button> buttons = new List<Button>();
        m_uiRoot.FindChildren<Button>("Gold", ref buttons);
        buttons.ForEach(rhs =>
        {
            rhs.ButtonCallback = Donation;
        });
    }

    public override void OnEnableUI()
    {
        m_uiRoot.DataBinder = UserData.Instance.Guild.DataBinder;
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
        UIManager.Instance.CloseLastLayer();
    }

    private void Donation(UIElement button, DataBinder dataBinder)
    {
        // Trim strips any of the characters G, o, l and d from both ends, so a button named
        // "Gold500" gives 500. A name with other non-digits makes int.Parse throw.
        int donationGold = int.Parse(button.name.Trim(new[] {'G', 'o', 'l', 'd'}));
        // Registers the amount under "givegold", for use when the confirmation message (text 744)
        // is shown.
        StringMap.RegisterString("givegold", donationGold.ToString());
        UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 744, 0, 0,
            (ui, binder) =>
            {
                // The gold check runs only after Yes is pressed. With too little gold, nothing is
                // sent.
                if (!MRUtil.IsEnoughItem(MR.BuyType.Gold, donationGold)) return;

                var packet = new PKT_MR_CS_GUILD_DONATE();
                packet.donationGold = donationGold;
                MRResult.GuildDonationGold = donationGold;
                MRNetwork.GameServer.Enqueue(packet);
            });
    }
}
