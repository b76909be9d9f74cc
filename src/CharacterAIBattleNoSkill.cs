/*
 * Character battle AI that never uses skills. It keeps MoveTargetAI running and suspends for one
 * second. When the target is in range it calls SetFriendsEmptyTarget and starts AttackTarget.
 * Whenever the action has become MoveTouchAuto it suspends once more, and the MoveTouchAuto
 * notification is one of those that call ResumeAI.
 */
using System;
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class CharacterAIBattleNoSkill : CharacterScript, IAIScript {
    public Component Agent {
        set {
            SetOwner(value as MRCharacter);
        }
    }

    public void OnNotifyFromActionState(string name) {
        switch (name) {
        case "AttackTarget":
        case "MoveTargetAI":
        case "Skill":
        case "MoveTouchAuto":
            ResumeAI();
            break;
        }
    }

    public void BeginAI() {
    }

    public IEnumerable<CoroutinePhase> UpdateAI() {
        if (!IsExistTarget()) {
            SetAI("Idle");
            yield break;
        }

        if (Action != "MoveTargetAI") {
            SetAction("MoveTargetAI");
        }

        yield return Suspend.Do(1f);

        if (Action == "MoveTouchAuto") {
            yield return Suspend.Do();
        }

        if (IsTargetInAttackRange()) {
            // This is called before SetAction, so it runs even when AttackTarget is refused.
            SetFriendsEmptyTarget();
            if (SetAction("AttackTarget")) {
                // Example: AtkSpeed 0.4 gives a wait argument of 1.24.
                yield return Suspend.Do(Actor.Status.AtkSpeed * 3.1f);
            }
        }

        // Checked again after the attack step, since MoveTouchAuto can begin during the earlier
        // suspends.
        if (Action == "MoveTouchAuto") {
            yield return Suspend.Do();
        }
    }

    public void EndAI() {
    }

    public bool ChangeTransitionWhenSuspend(out string transition) {
        transition = string.Empty;
        return false;
    }
}
