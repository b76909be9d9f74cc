/*
 * Runs the end-of-match PVP sequence. Do points the camera at the own team's leader, turns off the
 * back button, records the outcome in PlayData, and registers the win or lose coroutine on the
 * Unity timer. Both coroutines wait 1 second, play two effects at (0.5, 0.5) and a non-looping
 * track, wait 1.5 seconds more, and then open the same PVPResultFrame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SharedEngine.Timer;
using SharedEngine.UI;
using SharedEngine.Command;
using SharedEngine.Tables;
using Shared;
using Shared.Helper;
using SharedEngine.Game;

using SharedEngine.Cameras;

public class PVPResult
{
    static public void Do(bool isWin)
    {
        PlayData.CameraScroll.Target = PlayData.MyTeam.Leader.transform;
        
        GlobalData.IsAbleBackButton = false;

        PlayData.IsPVPWin = isWin;
        // Only the chosen iterator is created and registered. It runs under CoroutineManager, so
        // Do returns before any effect plays.
        SingleTon<CoroutineManager>.Instance.Register(isWin ? Win() : Lose(), TimerType.Unity);

    }
    static IEnumerator<CoroutinePhase> Lose()
    {
        yield return Suspend.Do(1f);
        EffectPlayer.Play("fx_ui_stagelose_01", new Vector2(0.5f, 0.5f));
        EffectPlayer.Play("fx_stagefail_01", new Vector2(0.5f, 0.5f));
        
        MusicPlayer.Instance.Play("bgm_stagefail", false);
        yield return Suspend.Do(1.5f);
        UIManager.Instance.Open("PVPResultFrame", null);
    }

    static IEnumerator<CoroutinePhase> Win()
    {
        yield return Suspend.Do(1f);

        EffectPlayer.Play("fx_ui_stagewin_01", new Vector2(0.5f, 0.5f));
        EffectPlayer.Play("fx_stagesuccess_01", new Vector2(0.5f, 0.5f));
        MusicPlayer.Instance.Play("bgm_result", false);

        yield return Suspend.Do(1.5f);

        UIManager.Instance.Open("PVPResultFrame", null);

    } 


}
