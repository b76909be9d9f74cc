/*
 * Walk action driven by move commands. Each update applies the current command, or returns to Idle
 * when none exists. OnEnd stops the movement whichever way the action is left.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class CharacterActionMoveCommand : CharacterScript, IActionScript {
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
    }

    public void OnUpdate() {
        if (!IsExistMoveCommand()) {
            SetAction("Idle");
        } else {
            ApplyMoveCommand();
        }
    }

    public void OnEnd() {
        // This uses StopMove, unlike the auto-walk actions, which call StopMoveAuto.
        StopMove();
    }

    public void OnDoneAnimation(int index) {
    }
}
