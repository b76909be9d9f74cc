/*
 * Runs the cubic shop screen. On enable it shows or hides a third-party payment button, binds the
 * cubic list, and refreshes prices from the server only when cached price data is past its update
 * time. Selecting a cubic stores it and opens a buy popup whose Buy button leads to
 * RequestBuyItem. That method saves the current VIP grade, checks the item count and sends the
 * purchase to the store for the device's market. CompleteInApp then compares the grade against the
 * saved value. The selected cubic and saved grade are the state shared across these steps.
 */
using System;

using UnityEngine;

using SharedEngine.NativeBinder;
using SharedEngine.UI;
using SharedEngine.States;

using Shared;
using Shared.Data;
using Shared.Helper;
using MR;


public class UICubicShop : StateEventScript
{
    private UIRoot m_uiRoot;
    private ListBox m_itemListBox;
    /// <summary>
    /// Set by OnSelectedCubic and read by RequestBuyItem for ProductID and ItemCount, so a
    /// selection must come before a purchase.
    /// </summary>
    private CubicProperty m_selectedCubic;
    /// <summary>
    /// Captured just before a purchase so CompleteInApp can tell whether the purchase changed the
    /// VIP grade.
    /// </summary>
    private int m_prevVipGrade;
    private Button m_3rdPartyPaymentButton;

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_itemListBox = m_uiRoot.FindChild<ListBox>("Items");
        m_itemListBox.SelectedCallback = OnSelectedCubic;
    }

    public override void OnEnableUI()
    {
        m_3rdPartyPaymentButton = m_uiRoot.FindChild<Button>("3rdPartyPayment");
        // Button visibility follows the locally saved flag and is read again on every enable.
        m_3rdPartyPaymentButton.IsActive = LocalSaveData.Instance.is3rdPayment;

        // On the first enable the list is bound to the table's binder; later enables only notify
        // that binder, so data refreshes without rebinding. The first-purchase frame opens
        // whenever the event is valid.
        Action protocolCompleteEvent = delegate()
            {
                if (m_itemListBox.DataBinder == null)
                {
                    m_itemListBox.DataBinder = CubicTable.DataBinderList.SelfDataBinder;
                }
                else
                {
                    CubicTable.DataBinderList.Notify();
                }

                if (SingleTon<UserData>.Instance.IsValidFirstPurchaseEvent == true)
                {
                    UIManager.Instance.Open("FirstPurchaseFrame");
                }
            };
        // Price list and event info are requested only when the cached price data has expired;
        // otherwise the completion runs at once on the cached table.
        if (SingleTon<MRUpdateTime>.Instance[InfoType.CubicPrice].IsOverTime() == true)
        {
            MRNetwork.GameServer.Enqueue(new PKT_MR_CS_CUBIC_PRICE_LIST(), new PKT_MR_CS_CUBIC_EVENT_INFO(), protocolCompleteEvent);
        }
        else
        {
            protocolCompleteEvent();
        }
    }

    public override void OnDisableUI() { }

    public override void OnFocus() { }

    public override void OnLostFocus() { }

    public void On3rdPartyPayment()
    {
        UIManager.Instance.OpenIndicator();
        // The indicator opened above is closed whatever the outcome, and only a false result shows
        // the failure message.
        CalsaNexJaguar.Show3rdPayment(SingleTon<UserData>.Instance.ID, delegate(bool result)
            {
                UIManager.Instance.CloseIndicator();

                if (result == false)
                {
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, messageID: 406, okButtonNameID: 21);
                }
            });
    }

    private void OnSelectedCubic(UIElement item)
    {
        // Any mode other than Allow blocks the shop and offers the join request instead of the buy
        // popup.
        if (MRSettingTable.IsAllow(AllowContents.CubicShop) != GuestLeadMode.Allow)
        {
            UIManager.Instance.OpenMessageBoxOK(name: "MessageBoxOK_01", titleID: 0, messageID: 340, okButtonNameID: 0, okyes: MRUtil.RequestJoin);
            return;
        }

        m_selectedCubic = item.DataBinder.Get<CubicProperty>("Self");
        UIRoot productRoot = UIManager.Instance.Open("ShopItemBuyPopUp");

        Canvas itemInfo = productRoot.FindChild<Canvas>("ItemInfo");
        // The info canvas and the buy button share the list item's binder, so they show and act on
        // the same cubic.
        itemInfo.DataBinder = item.DataBinder;

        Button buyButton = productRoot.FindChild<Button>("BuyButton");
        buyButton.ButtonCallback = OnBuy;
        buyButton.DataBinder = item.DataBinder;

        Button closeButton = productRoot.FindChild<Button>("CloseButton");
        // Close just removes the popup, leaving the selection in place.
        closeButton.ButtonCallback = UIManager.Instance.CloseLastLayer;
    }

    private void OnBuy(UIElement uiElement, DataBinder dataBinder = null)
    {
        RequestBuyItem();
    }

    private void RequestBuyItem()
    {
        int strCode = 0;
        m_prevVipGrade = SingleTon<UserData>.Instance.VipGrade;
        // A refused count returns before any market call, and strCode gives the string code of the
        // instant message.
        if (UserData.IsValidItemCount(ItemType.Cubic, m_selectedCubic.ItemCount, out strCode) == false)
        {
            UIManager.Instance.OpenInstantMessageBox(strCode);
            return;
        }

        CommonNativeBinder nativeBinder = CommonNativeBinder.Instance;
        // Each supported market gets its own purchase call, with CompleteInApp as the result
        // callback; other markets only log an error and close the indicator.
        switch (nativeBinder.MarketType)
        {
            case MarketType.GooglePlay:
                InAppGooglePlay.Purchase(m_selectedCubic.ProductID, new Action<bool>(CompleteInApp));
                break;
            case MarketType.TStore:
                InAppTStore.RequestBuyItem(m_selectedCubic.ProductID, new Action<bool>(CompleteInApp));
                break;
            case MarketType.Naver:
                InAppNaver.RequestBuyItem(m_selectedCubic.ProductID, new Action<bool>(CompleteInApp));
                break;
            case MarketType.Olleh:
                InAppOlleh.RequestBuyItem(m_selectedCubic.ProductID, new Action<bool>(CompleteInApp));
                break;
            default:
                Shared.UnityDebug.Log.Error("결제를 지원하지 않는 마켓 입니다.");
                UIManager.Instance.CloseIndicator();
                break;
        }
    }

    private void CompleteInApp(bool isSuccess)
    {
        // A failed purchase does nothing here, and the buy popup stays open.
        if (isSuccess)
        {
            // Closes the top layer, which is the buy popup opened by OnSelectedCubic.
            CloseSelf();
            // A grade that differs from the one saved in RequestBuyItem registers the new grade
            // under "grade" and opens the grade-change notice.
            if (m_prevVipGrade != SingleTon<UserData>.Instance.VipGrade)
            {
                StringMap.RegisterString("grade", SingleTon<UserData>.Instance.VipGrade.ToString());
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", titleID: 0, messageID: 472, okButtonNameID: 21);
            }

            SingleTon<UserData>.Instance.IsExistFirstPurchaseInfo = true;
        }
    }

    public void CloseSelf()
    {
        UIManager.Instance.CloseLastLayer();
    }
}
