/*
 * Runs the stage-clear sequence as a coroutine that drives child coroutines. OpenScene focuses the
 * camera, changes the time scale, sends surviving cardmons to idle spots and plays the success
 * effects. It then sends a cleared stage-end packet and suspends until OnRecvStageEndPacket
 * resumes it. Next it opens the reward frame, runs ShowExp for each bound list entry together with
 * ShowPlayData, applies the changed items to user data, and runs ShowAcquired. Release, when a
 * main coroutine is registered, unregisters it and every child and applies the changed items.
 */
using MR;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Timer;
using SharedEngine.UI;
using Shared.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using Canvas = SharedEngine.UI.Canvas;

/// <summary>
/// 스테이지 클리어 결과를 보여준다.
/// </summary>
internal class StageSuccess
{
    private static CoroutineCommand s_coroutine = null;
    /// <summary>
    /// Holds the child coroutines of the current phase. OpenScene waits until every one reports
    /// IsExpired, and Release unregisters them.
    /// </summary>
    private static List<CoroutineCommand> s_expCoroutine = new List<CoroutineCommand>();
    /// <summary>
    /// A snapshot of the picked-up reward IDs, taken when the packet is built. ShowAcquired counts
    /// and looks up rewards from this list, not from PlayData.
    /// </summary>
    private static List<short> s_acquireItem = new List<short>();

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
            s_expCoroutine.ForEach(rhs => { CoroutineManager.Instance.Unregister(rhs); });
            s_expCoroutine.Clear();
            s_coroutine = null;
            // The changed items are applied here as well, so releasing in the middle of the
            // sequence still brings user data up to the stage result.
            UserData.Instance.ModifyActorData(MRResult.StageChangedItems.ToArray());
        }
    }

    private static IEnumerator<CoroutinePhase> OpenScene()
    {
        PlayData.CameraScroll.Target = PlayData.MyTeam.Leader.transform;
        PlayData.CameraScroll.Distance = 20;
        yield return Suspend.Do(0.4f);

        TimeScaleManager.Instance.PlayAnimation(0.15f, 0.1f);

        yield return Suspend.Do(0.15f);

        TimeScaleManager.Instance.PlayAnimation(0.15f, 1.0f);

        foreach (Cardmon cardmon in PlayData.MyTeam.Cardmons)
        {
            if (false == cardmon.IsDead)
            {
                // The idle point goes through the sector's Raycast from the owner's position, and
                // the returned point, not the raw idle position, becomes the move target.
                Vector3 idlePosition = PlayData.Sector.Raycast(cardmon.Owner.transform.position, cardmon.IdleTransform.position);
                cardmon.MoveController.TargetPosition = idlePosition;
            }
        }
 

        yield return Suspend.Do(2);

        EffectPlayer.Play("fx_ui_stagesuccess_01", new Vector2(0.5f, 0.5f));
        EffectPlayer.Play("fx_stagesuccess_01", new Vector2(0.5f, 0.5f));

        yield return Suspend.Do(1);

        // As in the failure path, the packet is stored globally so the callback can resend the
        // same instance.
        GlobalData.LastStageEndPacket = new PKT_MR_CS_STAGE_END();
        GlobalData.LastStageEndPacket.stageID = (short)PlayData.SelectedStage.Property.id;
        GlobalData.LastStageEndPacket.stageKey = PlayData.StageKey;
        GlobalData.LastStageEndPacket.clear = true;
        GlobalData.LastStageEndPacket.rewardGold = PlayData.AcqureGold;

        // The list is static, so it is cleared first to drop the previous stage's items.
        s_acquireItem.Clear();
        s_acquireItem.AddRange(PlayData.AcquireItem.ToArray());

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
        // Runs only after OnRecvStageEndPacket resumes the coroutine, that is after a reply
        // without the guild-lock flag.
        MusicPlayer.Instance.Play("bgm_result", true);

        UIManager.Instance.CloseAllLayer();
        bool isEventMap = false;
        if ( GlobalData.TimeEventID != 0 ) {
            TimeEventPresetProperty preset = TimeEventPresetTable.GetProperty(GlobalData.TimeEventID);
            var xxlist = preset.Stages;
            var eventInfo = Array.Find(xxlist, (rhs) => { return rhs.id == PlayData.SelectedStage.ID; });
            Debug.Log(eventInfo);
            if (eventInfo != null )
                isEventMap = true;
        }
        UIRoot rewardFrame = UIManager.Instance.Open(isEventMap ? "StageRewardFrame02" : "StageRewardFrame", isNewLayer: true);
        ListBox itemList = rewardFrame.FindChild<ListBox>("ItemList");
        // Only children with a DataBinder get an exp animation, because ShowExp reads an ActorData
        // from their "Self" entry.
        foreach (var data in itemList.Children)
        {
            if (null != data.DataBinder)
            {
                s_expCoroutine.Add(CoroutineManager.Instance.Register(ShowExp(data as Canvas), TimerType.Unity));
            }
        }

            
        s_expCoroutine.Add(CoroutineManager.Instance.Register(ShowPlayData(rewardFrame), TimerType.Unity));

        // Polls every 0.01 s until all child coroutines have expired. TrueForAll is true on an
        // empty list, but ShowPlayData is always added, so the wait is never skipped.
        while (true)
        {
            if (s_expCoroutine.TrueForAll((rhs) => { return rhs.IsExpired; } ) == true)
            {
                break;
            }

            yield return Suspend.Do(0.01f);
        }

        // ShowExp has already read each actor's level and exp by now, so its bars start from the
        // values held before this result is applied.
        UserData.Instance.ModifyActorData(MRResult.StageChangedItems.ToArray());

        s_expCoroutine.Clear();
        // ShowAcquired runs alone as the final phase and is awaited by the same polling loop.
        s_expCoroutine.Add(CoroutineManager.Instance.Register(ShowAcquired(rewardFrame), TimerType.Unity));
 
        while (true)
        {
            if (s_expCoroutine.TrueForAll((rhs) => { return rhs.IsExpired; } ) == true)
            {
                break;
            }

            yield return Suspend.Do(0.01f);
        }

        s_expCoroutine.Clear();

       
    }

    private static void OnRecvStageEndPacket()
    {
        // The lock flag causes a resend with this same callback. Otherwise the suspended main
        // coroutine is resumed.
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

    private static IEnumerator<CoroutinePhase> ShowAcquired(UIRoot rewardFrame)
    {
        List<ImageBox> rewardBoxImages = new List<ImageBox>();
        rewardFrame.FindChildren("RewardBox", ref rewardBoxImages);

        // Each acquired reward activates one RewardBox, 0.3 s apart. Boxes are matched to rewards
        // by index.
        for (int index = 0; index < s_acquireItem.Count; ++index)
        {
            rewardBoxImages[index].SetTransition("Active");
            yield return Suspend.Do(0.3f);
        }

        yield return Suspend.Do(0.2f);

        List<Canvas> rewardActorInfos = new List<SharedEngine.UI.Canvas>();
        List<UnityTextBox> rewardItemCounts = new List<SharedEngine.UI.UnityTextBox>();
        List<ImageBox> rewardItemImages = new List<SharedEngine.UI.ImageBox>();

        rewardFrame.FindChildren("ActorItemInfo", ref rewardActorInfos);
        rewardFrame.FindChildren("ItemCount", ref rewardItemCounts);
        rewardFrame.FindChildren("RewardItem", ref rewardItemImages);

        // The second pass opens each box, then fills the slot at the same index according to the
        // reward's itemType from RewardTable. Types outside the four cases leave the slot as it
        // is.
        for (int index = 0; index < s_acquireItem.Count; ++index)
        {
            rewardBoxImages[index].SetTransition("Deactive");
            EffectPlayer.Play("fx_box_open_01", rewardBoxImages[index].HotSpot);

            RewardProperty rewardProperty = RewardTable.GetProperty(s_acquireItem[index]);

            yield return Suspend.Do(0.2f);

            switch (rewardProperty.itemType)
            {
                case ItemType.Character:     
                    {
                        // A new data object for the reward's item ID supplies the slot's binder
                        // and is passed to RenderActorManager. The Cardmon case works the same
                        // way.
                        CharacterData character = new CharacterData(rewardProperty.itemID, 1, 0, 0, -1, null);
                        rewardActorInfos[index].DataBinder = character.DataBinder;
                        RenderActorManager.Instance.SetVisibleAdditional(character);
                    }                    
                    break;
                case ItemType.Cardmon:     
                    {
                        CardmonData cardmon = new CardmonData(rewardProperty.itemID, 1, 0, 0, -1, false, null);
                        rewardActorInfos[index].DataBinder = cardmon.DataBinder;
                        RenderActorManager.Instance.SetVisibleAdditional(cardmon);
                    }                    
                    break;
                case ItemType.Gold:
                    {
                        ImageCompositor gold = AssetManager.ImageCompositor.Retrieve("mp_ui_shop_gold03");
                        rewardItemImages[index].UIRenderer.ChangeImageCompositor(gold);
                        // Gold shows a fixed gold image plus the reward's count, while Gem shows
                        // only its icon.
                        rewardItemCounts[index].Text = rewardProperty.itemCount.ToString();
                    }
                    break;
                case ItemType.Gem:      
                    {
                        ImageCompositor itemIcon = MRUtil.GetItemIcon(ItemType.Gem, rewardProperty.itemID);
                        rewardItemImages[index].UIRenderer.ChangeImageCompositor(itemIcon);
                    }

                    break;
            }

            yield return Suspend.Do(0.3f);
        }
    }

    private static IEnumerator<CoroutinePhase> ShowPlayData(UIRoot rewardFrame)
    {
        UnityTextBox goldTextBox = rewardFrame.FindChild<UnityTextBox>("AcquireGold");
        UnityTextBox clearTimeTextbox = rewardFrame.FindChild<UnityTextBox>("ClearTime");

        goldTextBox.Text = "";
        clearTimeTextbox.Text = "";

        // Example: a ClearTime of 125.4 gives minute 2, hour 0 and second 5.
        int minute = (int)(PlayData.ClearTime / 60.0f);
        int hour = minute / 60;
        int second = (int)(PlayData.ClearTime % 60);

        float weight = 0;

        do
        {
            // The weight grows by twice the frame time, so the count-up takes about half a second.
            // The clamp makes it land exactly on 1, which ends the loop.
            weight = Mathf.Clamp(weight + (Time.deltaTime * 2), 0, 1);

            int currentMinute = Mathf.RoundToInt(Mathf.Lerp(0, minute, weight));
            int currentHour = Mathf.RoundToInt(Mathf.Lerp(0, hour, weight));
            int currentSecond = Mathf.RoundToInt(Mathf.Lerp(0, second, weight));
            int gold = Mathf.RoundToInt(Mathf.Lerp(0, MRResult.StageAddGold, weight));

            clearTimeTextbox.Text = string.Format("{0:00}:{1:00}:{2:00}", currentHour, currentMinute, currentSecond);
            goldTextBox.Text = string.Format("{0}G", gold);

            yield return Suspend.Do(0.01f);
        }
        while (1 != weight);

        // The final texts replace the interpolated ones with ClearTimeText and the bare gold
        // number.
        clearTimeTextbox.Text = PlayData.ClearTimeText;
        goldTextBox.Text = MRResult.StageAddGold.ToString();
    }

    private static IEnumerator<CoroutinePhase> ShowExp(Canvas actorCanvas)
    {
        
        // Actors already at max level skip the whole animation and keep their data unchanged.
        ActorData actorData = actorCanvas.DataBinder.Get<ActorData>("Self");
        if (actorData.Level != actorData.MaxLevel)
        {
            ChangedItem actorChangedItem = MRResult.StageChangedItems.Find((rhs) => { return rhs.itemUID == actorData.UID && rhs.itemType == MRUtil.GetItemTypeFromActorType(actorData.ActorType);  });
            // The gain is the server's total exp minus the actor's current total. One ratio pair
            // is built for each level from the current level up to the result level.
            int addExp = actorChangedItem.itemExp - actorData.TotalExp;
            int resultLevel = actorChangedItem.itemLevel;


            // Example: going from level 3 to level 5 gives arrays of length 3.
            float[] startRatio = new float[resultLevel - actorData.Level + 1];
            float[] endRatio = new float[resultLevel - actorData.Level + 1];
 

            int startLevel = actorData.Level;

            for (int index = 0; index < startRatio.Length; ++index)
            {
                int level = index + startLevel;
                int maxExp = CharacterLevelTable.GetProperty(actorData.Grade, level).NextExp;

                if (resultLevel == level)
                {
                    if (level == startLevel)
                    {
                        // When the level does not change, the bar runs from the current exp to
                        // current plus gain. For example, 40 plus 30 out of 100 runs from 0.4 to
                        // 0.7.
                        startRatio[index] = 1.0f * actorData.CurrentExp / maxExp;
                        endRatio[index] = 1.0f * (actorData.CurrentExp + addExp) / maxExp;
                    }
                    else
                    {
                        startRatio[index] = 0 / maxExp;
                        endRatio[index] = 1.0f * addExp / maxExp;
                    }
                }
                else
                {
                    startRatio[index] = 0;
                    endRatio[index] = 1;

                    // Each full level uses up part of the gain. Example: CurrentExp 40, NextExp
                    // 100, gain 150 leaves 90 after index 0, so the next level's bar ends at 0.9.
                    addExp = index == 0 ? addExp - (maxExp - actorData.CurrentExp) : addExp - maxExp;
                }
            }

            ProgressBar progressBar = actorCanvas.FindChild<ProgressBar>("Exp");

            float weight = 0.0f;
            for (int index = 0; index < startRatio.Length; ++index)
            {
     
                int level = index + startLevel;

                // Each level after the first raises actorData.Level, plays the level-up effect if
                // the canvas is active, and waits 0.5 s before filling that level's bar.
                if (level != startLevel)
                {
                    actorData.Level = level;
                    if (actorCanvas.IsActive)
                    {
                        Vector3 hotSpot = actorCanvas.HotSpot;
                        hotSpot.z -= 10;
                        EffectPlayer.Play("fx_ui_levelup_01", hotSpot);
                    }
                    yield return Suspend.Do(0.5f);

                    if (index == actorData.MaxLevel)
                    {
                        break;
                    }
                }
 
                do
                {
                    weight = Mathf.Clamp(weight + (Time.deltaTime * 2), 0, 1);

                    float ratio = Mathf.Lerp(startRatio[index], endRatio[index], weight);
                    progressBar.SetRatio(ratio);

                    yield return Suspend.Do(0.001f);
                }
                while (1 != weight);

                // The weight is reset so the next level's bar animates from its own start ratio.
                weight = 0.0f;
            }



            // After the animation, the server's final level and total exp are written back over
            // the stepwise Level updates.
            actorData.Level = actorChangedItem.itemLevel;
            actorData.TotalExp = actorChangedItem.itemExp;
        } 
    }
}
