/*
 * Sends a login packet and, after a normal login, saves the active mode's account identifier and
 * queues the follow-up data requests. Do sends Normal logins with OnLoginNormal as the completion
 * callback. For Again it swaps the last queued packet, and it ignores any other reason.
 * OnLoginNormal branches on the nickname: without one it requests only tutorial info. With one it
 * requests shop, collection, actor, event and guild data. It then moves to the Village loading
 * frame, on Google Play only after the inventory has been cleaned.
 */
using UnityEngine;

using Shared.Helper;
using Shared.Data;
using MR;

using SharedEngine.Command;
using SharedEngine.NativeBinder;
using SharedEngine.UI;

public class Login
{
    public static void Do(LoginReason reason, MRProtocol packet)
    {
        if (LoginReason.Normal == reason)
        {
            MRNetwork.GameServer.Enqueue(packet, OnLoginNormal);
        }
        else if(LoginReason.Again == reason)
        {
            // Replaces the last queued packet instead of adding one and registers no callback, so
            // OnLoginNormal does not run for this path.
            MRNetwork.GameServer.ReplaceLast(packet);
        }
    }

    static void OnLoginNormal()
    {
        Debug.Log("OnLoginNormal..!");

        // Each mode saves a different identifier, and only Weldato also stores the password. A
        // mode with no case saves nothing.
        switch (LocalSaveData.Instance.loginMode)
        {
            case LoginMode.Weldato:
                LocalSaveData.Instance.id = UserData.Instance.ID;
                LocalSaveData.Instance.password = UserData.Instance.Password;
                LocalSaveData.Save();
                break;

            case LoginMode.GooglePlus:
                LocalSaveData.Instance.id = GooglePlus.Instance.AccountID;
                LocalSaveData.Save();
                break;

            case LoginMode.Facebook:
                LocalSaveData.Instance.id = FB.UserId;
                LocalSaveData.Save();
                break;

            case LoginMode.Guest:
                LocalSaveData.Instance.id = SystemInfo.deviceUniqueIdentifier;
                LocalSaveData.Save();
                break;
            case LoginMode.Jaguar:
                LocalSaveData.Instance.jaguarSID = UserData.Instance.ID;
                LocalSaveData.Save();
                break;
        }

        // With an empty nickname only the tutorial info request is queued; no loading transition
        // starts from here.
        if (string.IsNullOrEmpty(UserData.Instance.Nickname))
        {
            MRNetwork.GameServer.Enqueue(new PKT_MR_CS_TUTORIAL_INFO());
        }
        else
        {
            // The action is passed after all the packets in one call, in the same position where
            // single-packet calls pass their completion callback.
            MRNetwork.GameServer.Enqueue
            (
                new PKT_MR_CS_CUBIC_PRICE_LIST(),
                new PKT_MR_CS_CUBIC_EVENT_INFO(),
                new PKT_MR_CS_GAMBLE_LIST(),

                new PKT_MR_CS_COLLECTION_INFO(),
                new PKT_MR_CS_COLLECTION_REWARD_LIST(),

                new PKT_MR_CS_CHARACTER_INFO(),
                new PKT_MR_CS_CARDMON_INFO(),
                new PKT_MR_CS_GEM_INFO(),
                new PKT_MR_CS_ENCHANTED_GEM_INFO(),
                new PKT_MR_CS_ATTENDANCE_CALENDAR(),
                new PKT_MR_CS_VIP_INFO(),
                new PKT_MR_CS_GUILD_INFO(),
                new PKT_MR_CS_FIRST_PURCHASE_EVENT_INFO(),
                new PKT_MR_CS_TIME_EVENT_INFO(),
                new PKT_MR_CS_MiSSION_TYPE_INFO(),

                new System.Action( () => 
                {
                    // On Google Play the transition waits for CleanInventory's callback, whatever
                    // its isSuccess value. Other markets transition at once.
                    if (MarketType.GooglePlay == CommonNativeBinder.Instance.MarketType)
                    {
                        InAppGooglePlay.CleanInventory((bool isSuccess) =>
                        {
                            // NextTransition is set before the loading frame opens, so the frame
                            // finds "Village" already in place.
                            UILoading.NextTransition = "Village";
                            UIManager.Instance.OpenLoadingFrame();
                        });
                    }
                    else
                    {
                        UILoading.NextTransition = "Village";
                        UIManager.Instance.OpenLoadingFrame();
                    }
                })
            );
        }
    }
}
