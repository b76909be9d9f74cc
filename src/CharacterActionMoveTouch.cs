/*
 * Touch-directed walk. On begin it clears the timer and the target. At the destination it searches
 * within 2 and attacks or idles. While still walking, once 0.5 s have passed, it searches on every
 * update and switches to AttackTarget when an enemy is found.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class CharacterActionMoveTouch : CharacterScript, IActionScript {
    private float m_delayTime;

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
        m_delayTime = 0;
        // The previous target is dropped, so only the searches below decide whether to attack.
        ResetTarget();
    }

    public void OnUpdate() {
        // Never reset during the action, so once past 0.5 it searches on every later update.
        m_delayTime += UnityEngine.Time.deltaTime;
        if (!IsMoveTargetPos()) {
            SearchEnemySetTarget(Const.FindEnemyRange, TargetSort.Distance, false, new MRCharacter[0]);
            if (IsExistTarget())
                SetAction("AttackTarget");
            else
                SetAction("Idle");
        } else {
            // Example: at 0.3 s nothing is searched. From 0.5 s on, finding an enemy within 2 ends
            // the walk early.
            if(m_delayTime >= Const.DelayTime) {
                SearchEnemySetTarget(Const.FindEnemyRange, TargetSort.Distance, false, new MRCharacter[0]);
                if (IsExistTarget())
                    SetAction("AttackTarget");
            }
        }
    }

    public void OnEnd() {
        StopMoveAuto();
    }

    public void OnDoneAnimation(int index) {
    }
    /// <summary>
    /// A 0.5 s grace period and a search radius of 2 for this action.
    /// </summary>
    private class Const {
        public const float DelayTime = 0.5f;
        public const float FindEnemyRange = 2.0f;
    }
}
