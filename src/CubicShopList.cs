/*
 * Loads the cubic shop's prices and package items, then the current cubic event info, over one
 * game-server connection, and fills CubicTable from the replies. Request stores the callback,
 * opens the activity indicator and connects. The connect handler sends the price-list request, the
 * price-list reply sends the event request, and the event reply closes the session and calls back.
 */
using UnityEngine;

using SharedEngine.Network;
using SharedEngine.UI;

internal static class CubicShopList
{
    private static PacketCallback s_doneCallback = null;

    public static void Request(PacketCallback doneCallback)
    {
        s_doneCallback = doneCallback;

        UIManager.Instance.OpenActivityIndicator();

        MRNetwork.GameServer.Connect(OnReqShopCubicList);
    }

    private static void OnReqShopCubicList(uint session)
    {
         // Both reply handlers are registered here, before any request goes out, so the event
         // reply triggered later from OnRecvShopCubicList already has a handler.
         MRNetwork.GameServer.RegisterPacketProcessor<PKT_MR_SC_CUBIC_PRICE_LIST>(OnRecvShopCubicList);
         MRNetwork.GameServer.RegisterPacketProcessor<PKT_MR_SC_CUBIC_EVENT_INFO>(OnRecvCubicEvent);

         PKT_MR_CS_CUBIC_PRICE_LIST packet = new PKT_MR_CS_CUBIC_PRICE_LIST();         
         MRNetwork.GameServer.Send(packet);
    }
    
    private static void OnRecvShopCubicList(PKT_MR_SC_CUBIC_PRICE_LIST packet)
    {
        // Clearing first leaves the table holding only this reply's prices and package items.
        CubicTable.Clear();
        CubicTable.AddCubicProperties(packet.cubicPriceList);
        CubicTable.AddCubicPackageItem(packet.packageItemList);

        PKT_MR_CS_CUBIC_EVENT_INFO event_packet = new PKT_MR_CS_CUBIC_EVENT_INFO();
        MRNetwork.GameServer.Send(event_packet);
    }

    private static void OnRecvCubicEvent(PKT_MR_SC_CUBIC_EVENT_INFO packet)
    {
        UIManager.Instance.CloseActivityIndicator();
        MRNetwork.GameServer.Disconnect();

        if(packet.existsCubicEvent == true)
        {
            CubicTable.SetCubicRate(packet.addCubicRate);
        }
        
        // The callback is cleared after use, so each Request must supply its own.
        s_doneCallback();
        s_doneCallback = null;
    }
}
