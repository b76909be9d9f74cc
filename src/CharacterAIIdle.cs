/*
 * Idle AI that looks for a target on each pass. It first searches enemies within 20 by distance,
 * then falls back to the waypoint search, and switches to the Battle AI once a target exists.
 * Otherwise it waits 0.5 and the next pass tries again.
 */
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class CharacterAIIdle : CharacterScript, IAIScript {
    public Component Agent {
        set {
            SetOwner(value as MRCharacter);
        }
    }

    public void OnNotifyFromActionState(string name) {
    }

    public void BeginAI() {
    }

    public IEnumerable<CoroutinePhase> UpdateAI() {
        if (!IsExistTarget()) {
            SearchEnemySetTarget(20f, TargetSort.Distance, true, new MRCharacter[0]);
        }
        if (!IsExistTarget()) {
            // Reached only when the range search found nothing.
            SearchEnemySetTargetAtWayPoint();
        }

        if (IsExistTarget()) {
            SetAI("Battle");
            yield break;
        }
        
        yield return Suspend.Do(0.5f);
    }

    public void EndAI() {
    }

    public bool ChangeTransitionWhenSuspend(out string transition) {
        transition = string.Empty;
        return false;
    }
}
