/*
 * Runs the stage-failure sequence as a coroutine. Do blocks the back button and registers
 * OpenScene, which focuses the camera on the team leader, plays the failure effect between
 * two-second pauses, and sends a stage-end packet marked not cleared. The coroutine then suspends
 * until OnRecvStageEndPacket resumes it. After that it closes all layers and opens the lose frame,
 * using the event variant when the selected stage is listed in the active time-event preset.
 * Release unregisters a running coroutine.
 */
using MR;
using SharedEngine.Command;
using SharedEngine.Timer;
using SharedEngine.UI;
using SharedEngine.Game;
using System;
using System.Collections.Generic;
using Shared.Data;
using UnityEngine;

/// <summary>
/// 스테이지 실패 결과를 보여준다.
/// </summary>
internal class StageFailed
{
    /// <summary>
    /// Set by Do and read by the packet callback to resume the scene, so Do must have run before
    /// the reply arrives.
    /// </summary>
    private static CoroutineCommand s_coroutine = null;

    public static void Do()
    {
        GlobalData.IsAbleBackButton = false;
        s_coroutine = CoroutineManager.Instance.Register(OpenScene(), TimerType.Unity);
    }

    public static void Release()
    {
        if (null != s_coroutine)
        {
            CoroutineManager.Instance.Unregister(s_coroutine);
            s_coroutine = null;
        }
    }


    private static IEnumerator<CoroutinePhase> OpenScene()
    {
        PlayData.CameraScroll.Target = PlayData.MyTeam.Leader.transform;
 
        yield return Suspend.Do(2);
        
        EffectPlayer.Play("fx_ui_stagefailed_01", new Vector2(0.5f, 0.5f));

        yield return Suspend.Do(2);

        // The packet is kept in GlobalData so the callback can resend the very same packet when
        // the server asks for it.
        GlobalData.LastStageEndPacket = new PKT_MR_CS_STAGE_END();
        GlobalData.LastStageEndPacket.stageID = (short)PlayData.SelectedStage.Property.id;
        GlobalData.LastStageEndPacket.stageKey = PlayData.StageKey; 
        GlobalData.LastStageEndPacket.clear = false; 
        GlobalData.LastStageEndPacket.rewardGold = PlayData.AcqureGold;


        // Only rewards the player actually picked up are copied, each at the same index it has in
        // SrcRewards.
        for (int index = 0; index < PlayData.SrcRewards.Length; ++index)
        {
            if (PlayData.AcquireItem.Contains(PlayData.SrcRewards[index]) == true)
            {
                GlobalData.LastStageEndPacket.rewards[index] = PlayData.SrcRewards[index];
            }
        }

        MRNetwork.GameServer.Enqueue(GlobalData.LastStageEndPacket, OnRecvStageEndPacket);

        // 서버에서 향상된 UID 값 받는동안 대기
        yield return Suspend.Do();
         

        UIManager.Instance.CloseAllLayer();
        bool isEventMap = false;
        // A TimeEventID of zero skips the preset lookup, so the normal lose frame is opened.
        if ( GlobalData.TimeEventID != 0 ) {
            TimeEventPresetProperty preset = TimeEventPresetTable.GetProperty(GlobalData.TimeEventID);
            var xxlist = preset.Stages;
            var eventInfo = Array.Find(xxlist, (rhs) => { return rhs.id == PlayData.SelectedStage.ID; });
            if (eventInfo != null )
                isEventMap = true;
        }
        UIManager.Instance.Open( isEventMap ? "StageRewardLoseFrame02" : "StageRewardLoseFrame", isNewLayer: true);
    }

    private static void OnRecvStageEndPacket()
    {
        // When the lock flag is set, the packet is queued again with this same callback, and the
        // coroutine stays suspended until a reply without the flag arrives.
        if (false == MRResult.IsStageEndGuildLocked)
        {
            s_coroutine.Resume();
        }
        else
        {
            // 길드 보물 최고 기록이기 때문에 엔드 패킷을 계속 날려 달라는 요청 함
            MRNetwork.GameServer.Enqueue(GlobalData.LastStageEndPacket, OnRecvStageEndPacket);
        }
    }
}
