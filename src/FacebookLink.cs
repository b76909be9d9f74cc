/*
 * Links a Facebook account or refreshes the Facebook friend list, and reports a single bool to the
 * caller's callback. Do sends unlinked players through Link, which logs in and continues into Sync
 * only when login succeeds. Linked players go straight to Sync. Sync fetches friends, stores the
 * NotInstalledFriends list in the FBFriends singleton and caches success in a static flag.
 */
using MR;
using SharedEngine.UI;
using Shared;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine.Game;
using SharedEngine.NativeBinder;
using SharedEngine.States;
using System;
using UnityEngine;

/// <summary>
/// 페이스북 로그인 혹은 동기화.
/// </summary>
internal static class FacebookLink
{
    /// <summary>
    /// Once true, Sync answers true at once without fetching. A failed fetch leaves it false, so
    /// the next call tries again.
    /// </summary>
    private static bool s_isSynced;

    //......................................................................................................
    public static void Do(bool isLinked, Action<bool> callback)
    {
        if (false == isLinked)
        {
            Link(callback);
        }
        else
        {
            Sync(callback);
        }
    }

    //......................................................................................................
    private static void Link(Action<bool> callback)
    {
        // This only logs when the saved data already says the account is linked; the login goes
        // ahead anyway.
        Log.Error(false == LocalSaveData.Instance.isFacebookLinked, "이미 연동됫는데 왜 또 연동해..!");

        // 로그인 먼저 하고
        CalsaNexFacebook.Login((isLogin) =>
        {
            if (false == isLogin)
            {
                callback(isLogin);
                return;
            }

            Sync(callback);
        });
    }

    //......................................................................................................
    private static void Sync(Action<bool> callback)
    {
        if (true == s_isSynced)
        {
            callback(true);
            return;
        }

        CalsaNexFacebook.GetFBFriends((getResult) =>
        {
            if (false == getResult)
            {
                callback(getResult);
                return;
            }

            SingleTon<FBFriends>.Instance.SetFBFriends(CalsaNexFacebook.NotInstalledFriends());
            s_isSynced = true;
            callback(getResult);
        });
    }
}
