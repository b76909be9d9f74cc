/*
 * Idle action playing the idle_01 animation. Each update checks for a pending move command and
 * switches to MoveCommand, which itself returns to Idle when commands stop.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class CharacterActionIdle : CharacterScript, IActionScript {
    public Component Agent {
        set {
            SetOwner(value as MRCharacter);
        }
    }

    public string[] AnimationNames {
        get {
            if (m_animationNames == null) {
                m_animationNames = new string[] { string.Format("{0}_idle_01", BoneBase) };
            }
            
            return m_animationNames;
        }
    }

    public void OnBegin() {
    }

    public void OnUpdate() {
        // Move commands are the only exit checked here. Other transitions come from SetAction
        // calls elsewhere.
        if (IsExistMoveCommand()) {
            SetAction("MoveCommand");
        }
    }

    public void OnEnd() {
    }

    public void OnDoneAnimation(int index) {
    }
}
