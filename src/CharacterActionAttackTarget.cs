/*
 * AI attack action with the same animation naming as the player attack. On begin it applies attack
 * speed and faces the target, then loops the animation. After each animation it goes to Idle if
 * the target is gone, to MoveTarget if it is out of range, and otherwise faces it again.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class CharacterActionAttackTarget : CharacterScript, IActionScript {
    public Component Agent {
        set {
            SetOwner(value as MRCharacter);
        }
    }

    public string[] AnimationNames {
        get {
            if (m_animationNames == null) {
                m_animationNames = new string[AtkAnimCount];
                for (int i = 0; i < m_animationNames.Length; ++i) {
                    m_animationNames[i] = string.Format("{0}_attack_{1:00}", BoneBase, i + 1);
                }
            }
            
            return m_animationNames;
        }
    }

    public void OnBegin() {
        ApplyAttackSpeed();
        LookAtTarget();
    }

    public void OnUpdate() {
        if (IsDoneAnimation()) {
            // Restarting keeps the attacks repeating until OnDoneAnimation changes the action.
            ResetAnimation();
        }
    }

    public void OnEnd() {
    }
    
    public void OnDoneAnimation(int index) {
        // Existence is checked first, so a lost target leads to Idle rather than MoveTarget.
        if (!IsExistTarget()) {
            SetAction("Idle");
            return;
        }
        
        if (!IsTargetInAttackRange()) {
            // MoveTarget switches back to AttackTarget once range is regained, so the two actions
            // alternate.
            SetAction("MoveTarget");
            return;
        }
        
        LookAtTarget();
    }
}
