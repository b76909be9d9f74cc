/*
 * Walk action toward a position. It plays the walk animation, switches to Idle once
 * IsMoveTargetPos turns false, and stops automatic movement when it ends.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class CharacterActionMovePos : CharacterScript, IActionScript {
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
        // Movement itself is not started here. The follower idle AI calls GoToOwner after entering
        // MovePos.
        if (!IsMoveTargetPos()) {
            SetAction("Idle");
        } 
    }

    public void OnEnd() {
        StopMoveAuto();
    }

    public void OnDoneAnimation(int index) {
    }
}
