/*
 * The skill-using character battle AI. It fires available skills at most once per real second, and
 * after a defensive skill it calls SetFriendsEmptyTarget. It then keeps MoveTargetAI running,
 * suspends, attacks in range, and suspends again while the action is MoveTouchAuto. SkillConst
 * holds a one-second global cool time.
 */
using System;
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class SkillConst {
    /// <summary>
    /// Same one-second value as the literal gap UpdateAI compares against.
    /// </summary>
    public const float GlobalCoolTime = 1f;
}

public class CharacterAIBattleSkill : CharacterScript, IAIScript {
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
                // Only defensive skills trigger SetFriendsEmptyTarget here. Any other skill type
                // goes straight to the suspend.
                if (skill.Property.skillType == SkillType.Defensive) {
                    SetFriendsEmptyTarget();
                }
                yield return Suspend.Do();
            }
        }

        if (Action != "MoveTargetAI") {
            SetAction("MoveTargetAI");
        }

        yield return Suspend.Do(1f);

        // Extra suspend when MoveTouchAuto has taken over. Its notification calls ResumeAI.
        if (Action == "MoveTouchAuto") {
            yield return Suspend.Do();
        }

        if (IsTargetInAttackRange()) {
            // This runs before SetAction, so it happens even if AttackTarget is refused.
            SetFriendsEmptyTarget();
            if (SetAction("AttackTarget")) {
                // Example: AtkSpeed 1 gives a wait argument of 3.1.
                yield return Suspend.Do(Actor.Status.AtkSpeed * 3.1f);
            }
        }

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
