/*
 * Monster battle AI. Each UpdateAI pass may fire an available skill, makes sure the MoveTarget
 * action is running, suspends, then starts Attack if the target is in range.
 * OnNotifyFromActionState calls ResumeAI when an Attack, MoveTarget or Skill action reports back.
 * While suspended, ChangeTransitionWhenSuspend can retarget a chase after three seconds, or ask
 * for Idle.
 */
using System;
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class AIBattleMidBoss : ActorScript, IAIScript {
    /// <summary>
    /// Real time of the last skill that UseSkill accepted. It starts at 0, so the first skill is
    /// allowed only once realtimeSinceStartup reaches 1.
    /// </summary>
    private float m_lastSkillTime;
    /// <summary>
    /// Sums Time.deltaTime over suspended calls made during qualifying MoveTarget chases, and goes
    /// back to 0 each time it reaches 3.
    /// </summary>
    private float m_moveElapsedTime;

    public Component Agent {
        set {
            SetOwner(value as MRCharacter);
        }
    }

    public void OnNotifyFromActionState(string name) {
        switch (name) {
        case "Attack":
        case "MoveTarget":
        case "Skill":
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
        // One-second gap between skills, in unscaled real time. Example: a skill at 10.4 and a
        // check at 11.2 gives 0.8, so no skill is used this pass.
        if (skill != null && Time.realtimeSinceStartup - m_lastSkillTime >= 1f) {
            if (UseSkill(skill)) {
                m_lastSkillTime = Time.realtimeSinceStartup;
                yield return Suspend.Do();
            }
        }

        if (Action != "MoveTarget") {
            if (SetAction("MoveTarget")) {
                yield return Suspend.Do();
            }
        }

        yield return Suspend.Do(1f);

        if (IsTargetInAttackRange()) {
            if (SetAction("Attack")) {
                yield return Suspend.Do(Actor.Status.AtkSpeed);
            }
        }
    }

    public void EndAI() {
    }

    public bool ChangeTransitionWhenSuspend(out string transition) {
        if (Action == "MoveTarget") {
            if (!IsExistTarget()) {
                transition = string.Empty;
                return false;
            }
            
            // Keep chasing without counting time when the target is already targeting this actor,
            // or when it is not a monster.
            if (Actor == Actor.TargetCharacter.TargetCharacter) {
                transition = string.Empty;
                return false;
            }
            
            if (Actor.TargetCharacter.Role != Role.Monster) {
                transition = string.Empty;
                return false;
            }
            
            m_moveElapsedTime += Time.deltaTime;
            if (m_moveElapsedTime >= 3f) {
                m_moveElapsedTime = 0f;
                
                // After 3 s of such chasing, search for enemies within 20 sorted by distance,
                // passing the current target as the last argument, and switch to the result. If
                // nothing is found, return true with Idle as the transition.
                MRCharacter target = FindEnemy(20f, TargetSort.Distance, true, Actor.TargetCharacter);
                if (null != target) {
                    Actor.TargetCharacter = target;
                } else {
                    transition = "Idle";
                    return true;
                }
            }
        }
        
        transition = string.Empty;
        return false;
    }
}
