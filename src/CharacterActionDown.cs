/*
 * Knockdown action with two animations. OnBegin stops automatic movement and zeroes a timer. Each
 * update adds Time.deltaTime and switches to EndDown once the timer reaches Actor.DownTime.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class CharacterActionDown : CharacterScript, IActionScript {
    /// <summary>
    /// Reset on every begin, so each knockdown waits the full DownTime again.
    /// </summary>
    private float elapsedTime;
    
    public Component Agent {
        set {
            SetOwner(value as MRCharacter);
        }
    }

    public string[] AnimationNames {
        get {
            if (m_animationNames == null) {
                m_animationNames = new string[] {
                    string.Format("{0}_knockdown_01", BoneBase),
                    string.Format("{0}_knockdown_02", BoneBase),
                };
            }
            
            return m_animationNames;
        }
    }

    public void OnBegin() {
        StopMoveAuto();
        elapsedTime = 0f;
    }

    public void OnUpdate() {
        elapsedTime += Time.deltaTime;
        // Example: DownTime 1.5 ends on the first update where the sum is at least 1.5. A DownTime
        // of 0 or less ends on the first update.
        if (elapsedTime >= Actor.DownTime) {
            SetAction("EndDown");
        }
    }

    public void OnEnd() {
    }

    public void OnDoneAnimation(int index) {
    }
}
