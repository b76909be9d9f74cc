using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.Game;
using SharedEngine.Command;
using Table = SharedEngine.Tables;

/// <summary>
/// 몬스터의 대기 AI.
/// 
/// 대상을 찾아 배틀상태로 전환하는 기능을 담당한다.
/// </summary>
public class AIIdleBoss : ActorScript, IAIScript {

    #region IAIScript implementation
    public Component Agent { set { SetOwner(value as MRCharacter); } }

    public void BeginAI() { }

    public IEnumerable<CoroutinePhase> UpdateAI() {
        // 타겟을 찾아 최단 거리의 타겟으로 설정함.
        if (!IsExistTarget()) {
            SearchEnemySetTargetInSight(TargetSort.Distance);
        }

        // 찾아온 타겟이 있다면
        if (IsExistTarget()) {

            // Once a target exists, control passes to the Battle AI and this pass ends. Otherwise
            // the search is retried every 0.3 seconds.
            SetAI("Battle");

            yield break;
        }

        // 또는 0.3초 기다림
        yield return Suspend.Do(0.3f);
    }

    public void EndAI() { }
    #endregion

    public void OnNotifyFromActionState(string name) { }

    public bool ChangeTransitionWhenSuspend(out string transition) {
        transition = string.Empty;
        return false;
    }
}
