/*
 * Character battle AI. Each pass may use an available skill, at most once per second of real time,
 * then keeps MoveTargetAI running, suspends for one second, and starts AttackTarget when the
 * target is in range. With no target it hands over to the Idle AI. ChangeTransitionWhenSuspend
 * never asks for a transition.
 */
using System;
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class CharacterAIBattleFriend : CharacterScript, IAIScript {
    private float m_lastSkillTime;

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

        Skill skill = GetAIAvailableSkill();
        if (skill != null && Time.realtimeSinceStartup - m_lastSkillTime >= 1f) {
            if (UseSkill(skill)) {
                m_lastSkillTime = Time.realtimeSinceStartup;
                yield return Suspend.Do();
            }
        }

        // The result of SetAction is ignored, so the one-second suspend follows whether or not
        // movement started.
        if (Action != "MoveTargetAI") {
            SetAction("MoveTargetAI");
        }

        yield return Suspend.Do(1f);

        if (IsTargetInAttackRange()) {
            if (SetAction("AttackTarget")) {
                // The wait scales with attack speed. Example: AtkSpeed 0.5 gives
                // Suspend.Do(1.55f).
                yield return Suspend.Do(Actor.Status.AtkSpeed * 3.1f);
            }
        }
    }

    public void EndAI() {
    }

    public bool ChangeTransitionWhenSuspend(out string transition) {
        transition = string.Empty;
        return false;
    }
}
