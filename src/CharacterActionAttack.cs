/*
 * Player attack action driven by Button1. On begin it applies attack speed and faces the current
 * target, or searches within attack range. The attack animation loops while the button is held and
 * returns to Idle when it is released. After each animation a lost or out-of-range target is
 * replaced, and three PVP battle types drop to Idle when none is found.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class CharacterActionAttack : CharacterScript, IActionScript {
    public Component Agent {
        set {
            SetOwner(value as MRCharacter);
        }
    }

    public string[] AnimationNames {
        get {
            if (m_animationNames == null) {
                // Built once and cached. Example: BoneBase "hero" with AtkAnimCount 3 gives
                // hero_attack_01, hero_attack_02 and hero_attack_03, since {1:00} pads to two
                // digits.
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
        
        // A target already in range is faced at once. Otherwise the nearest enemy within attack
        // range is searched for.
        if (!IsTargetInAttackRange()) {
            SetTarget();
        } else {
            LookAtTargetAtOnce(Actor.TargetCharacter);
        }
    }

    public void OnUpdate() {
        if (IsDoneAnimation()) {
            // Holding the button restarts the animation instead of leaving the action.
            if (IsPressAttackButton()) {
                ResetAnimation();
            } else {
                SetAction("Idle");
            }
        }
    }

    public void OnEnd() {
    }

    public void OnDoneAnimation(int index) {
        if (!IsPressAttackButton()) {
            SetAction("Idle");
            return;
        }
        
        if (!IsExistTarget() || !IsTargetInAttackRange()) {
            // The target is reset before the search, so the nearest enemy in range replaces one
            // that is gone or too far.
            ResetTarget();
            SetTarget();
        }

        switch (Actor.BattleType) {
        case MR.BattleType.PVPPowerAttackTarget:
        case MR.BattleType.PVPPowerAttackOnlyTarget:
        case MR.BattleType.PVPBasicAttackOnlyTarget:
            // In these battle types a failed search ends the attack. Other types stay in this
            // action with no target.
            if (!IsExistTarget()) {
                SetAction("Idle");
            }
            break;
        }
    }

    private void SetTarget() {
        SearchEnemySetTargetInAtkRange(TargetSort.Distance, true);
        if (IsExistTarget()) {
            LookAtTargetAtOnce(Actor.TargetCharacter);
        }
    }

    private bool IsPressAttackButton() {
        VirtualSignal buttonSignal = VirtualInput.GetSignal(SignalCode.Button1);
        // Only the Active state counts as pressed.
        return buttonSignal.CurrentState == SignalState.Active ? true : false;
    }
}
