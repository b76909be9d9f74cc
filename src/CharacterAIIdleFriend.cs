/*
 * Idle AI for a follower. It searches for an enemy in sight and switches to Battle once a target
 * exists. Otherwise it walks back to its owner when farther than 3.3, or waits 0.3 when close. A
 * Move notification calls ResumeAI.
 */
using System;
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class CharacterAIIdleFriend : ActorScript, IAIScript {
    public Component Agent {
        set {
            SetOwner(value as MRCharacter);
        }
    }

    public void BeginAI() {
    }

    public void OnNotifyFromActionState(string name) {
        switch (name) {
        case "Move":
            ResumeAI();
            break;
        default:
            break;
        }
    }

    public IEnumerable<CoroutinePhase> UpdateAI() {
        if (!IsExistTarget()) {
            SearchEnemySetTargetInSight(TargetSort.Distance, true);
        }

        if (IsExistTarget()) {
            SetAI("Battle");
            yield break;
        }

        if (GetDistanceFromOwner() > 3.3f) {
            SetAction("MovePos");
            // SetAction can be refused, so the action is checked before GoToOwner. When it was
            // refused the pass ends with no suspend.
            if (Action == "MovePos") {
                GoToOwner();
                // Re-checks every 0.5 while walking, so the follower turns to battle soon after an
                // enemy comes into sight.
                yield return Suspend.Do(0.5f);
            }            
        } else {
            yield return Suspend.Do(0.3f);
        }
    }

    public void EndAI() {
    }

    public bool ChangeTransitionWhenSuspend(out string transition) {
        transition = string.Empty;
        return false;
    }
}
