/*
 * Runs the step after a dungeon reward screen: Do queues three info requests on the game server
 * and, in the callback given with them, registers the Next coroutine and keeps its command in
 * s_resultCommand. Next can first play the raid appearance sequence. It then acts on the chosen
 * NextEvent by opening the stage reselect frame, loading the village, or moving the stage
 * selection to the following group. Resume forwards to the stored command, and Next clears that
 * field when it ends.
 */
using Shared.Data;
using Shared.Helper;
using SharedEngine.UI;
using SharedEngine.Command;

using System.Collections.Generic;

using UnityEngine;

public static class DungeonRewardNext
{
  public enum NextEvent
  {
    Invalid,
    Retry,
    GoToVillage,
    NextDungeon,
  }


  /// <summary>
  /// Holds the running Next coroutine. It is null before Do's callback runs and after Next
  /// finishes, so Resume does nothing at those times.
  /// </summary>
  public static CoroutineCommand s_resultCommand;

  public static void Do(bool isRaid, NextEvent nextEvent)
  {
    MRNetwork.GameServer.Enqueue(new PKT_MR_CS_STAGE_INFO(),
                                 new PKT_MR_CS_TIME_EVENT_INFO(),
                                 new PKT_MR_CS_FRIEND_LIST(),
                                 () =>
    {
      s_resultCommand = SingleTon<CoroutineManager>.Instance.Register(
                          Next(isRaid, nextEvent),
                          SharedEngine.Timer.TimerType.Unity);
    });
  }

  public static void Resume()
  {
    if (s_resultCommand != null)
      s_resultCommand.Resume();
  }

  static IEnumerator<CoroutinePhase> Next(bool isRaid, NextEvent nextEvent)
  {
    if (isRaid)
    {
      EffectPlayer.Play("fx_ui_raidbossappear_02", new Vector2(0.5f, 0.5f));
      yield return SharedEngine.Command.Suspend.Do(0.9f);
      EffectPlayer.Play("fx_ui_raidappear_01", new Vector2(0.5f, 0.5f));
      yield return SharedEngine.Command.Suspend.Do(2.5f);
      UIManager.Instance.Open("RaidHappenFrame", isNewLayer: true);
      yield return SharedEngine.Command.Suspend.Do();
    }

    // Invalid has no case, so it falls through the switch with no action and only the field below
    // is cleared.
    switch (nextEvent)
    {
      case NextEvent.GoToVillage:
        // Chapter unlocks are updated only while the stage info is still within its refresh time;
        // the village load happens either way.
        if (false == SingleTon<MRUpdateTime>.Instance[InfoType.StageInfo].IsOverTime())
        {
          SingleTon<Chapters>.Instance.UpdateUnlock();
        }

        UILoading.NextTransition = "Village";
        UIManager.Instance.OpenLoadingFrame();
        break;
      
      case NextEvent.Retry:
        UIManager.Instance.Open("StageReselectFrame", isNewLayer: true);
        break;

      case NextEvent.NextDungeon:
        var stages = new List<StageProperty>();
        stages.AddRange(StageTable.GetProperties());

        // Picks the first stage whose groupID is one past the selected group, so group 7 looks for
        // 8. If none exists, or its group has no opened stage, the OK box sends the player to the
        // village instead.
        StageProperty nextStageProperty = stages.Find(rhs => rhs.groupID == GlobalData.SelectedStageGroup.GroupID + 1);

        if (nextStageProperty == null)
        {
          UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 459, 21, GoToVillage);
        }
        else
        {
          Chapter chapter = SingleTon<Chapters>.Instance.FindChapter(nextStageProperty.chapterID);
          StageGroup stageGroup = chapter.FindGroup(nextStageProperty.id);

          if (false == stageGroup.IsExistOpened())
          {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 459, 21, GoToVillage);
          }
          else
          {
            GlobalData.SelectedStageGroup = stageGroup;
            UIManager.Instance.Open("StageReselectFrame", isNewLayer: true);
          }
        }
        break;
    }

    s_resultCommand = null;
  }

  private static void GoToVillage(UIElement button, DataBinder dataBinder)
  {
    UILoading.NextTransition = "Village";
    UIManager.Instance.OpenLoadingFrame();
  }
}
