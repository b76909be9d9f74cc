/*
 * Internal interface for showing and hiding banners, checking the primary banner, reading a code
 * and syncing a push ID.
 */
using UnityEngine;

namespace SharedEngine.NativeBinder
{
    internal interface IWeldato
    {
        void ShowPrimaryBanner();
        void ShowRollingBanner(string mode);
        void HideRollingBanner();
        bool IsShowPrimaryBanner();
        string GetWeldatoCode();
        void SyncRegisterMyPushID();
        void ShowFinishBanner();
    }
}
