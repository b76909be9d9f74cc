/*
 * Walk action for a reserved skill. It needs ReserveSkill and finds a target within the skill's
 * range or by waypoint. It fires the skill once the skill is available, and otherwise walks toward
 * the target. A missing skill or target returns it to Idle.
 */
using System;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class CharacterActionMoveSkillTarget : CharacterScript, IActionScript {
    /// <summary>
    /// Index from 0 to 11, chosen once per entry and passed to GoToTargetCharacter on every update.
    /// </summary>
    private int m_randomIndex;

    public Component Agent {
        set {
            SetOwner(value as MRCharacter);
        }
    }

    public string[] AnimationNames {
        get {
            if (m_animationNames == null) {
                m_animationNames = new string[] { string.Format("{0}_walk_01", BoneBase) };
            }
            
            return m_animationNames;
        }
    }

    public void OnBegin() {
        // The upper bound of the int overload is exclusive, so the result is 0 to 11.
        m_randomIndex = UnityEngine.Random.Range(0, 12);
    }

    public void OnUpdate() {
        if (ReserveSkill == null) {
            SetAction("Idle");
            return;
        }
        
        if (!IsExistTarget()) {
            // The search radius is the reserved skill's own range.
            SearchEnemySetTarget(ReserveSkill.Property.range, TargetSort.Distance, true, new MRCharacter[0]);
        }
        if (!IsExistTarget()) {
            SearchEnemySetTargetAtWayPoint();
        }
        
        if (IsExistTarget()) {
            if (ReserveSkill.GetCondition() == Skill.Condition.Available) {
                // The result of UseSkill is ignored. If the action is still this one, the next
                // update checks again.
                UseSkill(ReserveSkill);
            } else {
                GoToTargetCharacter(m_randomIndex);
            }
        } else {
            SetAction("Idle");
        }
    }

    public void OnEnd() {
        StopMoveAuto();
    }

    public void OnDoneAnimation(int index) {
    }
}
