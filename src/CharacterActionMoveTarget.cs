/*
 * Chase action. It walks toward the target using an index fixed on entry and switches to
 * AttackTarget once in attack range. With no target it goes to Idle. AttackTarget sends the
 * character back here when the target leaves range.
 */
using System;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class CharacterActionMoveTarget : CharacterScript, IActionScript {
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
        // Drawn once per entry, from 0 to 11, so GoToTargetCharacter gets the same index for the
        // whole chase.
        m_randomIndex = UnityEngine.Random.Range(0, 12);
    }

    public void OnUpdate() {
        if (!IsExistTarget()) {
            SetAction("Idle");
            return;
        }
        
        if (IsTargetInAttackRange()) {
            // This check runs every update, so the attack starts on the first frame the target is
            // in range.
            SetAction("AttackTarget");
        } else {
            GoToTargetCharacter(m_randomIndex);
        }
    }

    public void OnEnd() {
        StopMoveAuto();
    }

    public void OnDoneAnimation(int index) {
    }
}
