/*
 * Idle action that only supplies its animation name. Every lifecycle hook is empty, so leaving
 * this action is always decided by other code calling SetAction.
 */
using SharedEngine.Game;
using UnityEngine;

public class ActionIdleSpinel : ActorScript, IActionScript
{
    public Component Agent
    {
        set
        {
            SetOwner(value as MRCharacter);
        }
    }

    public string[] AnimationNames
    {
        get
        {
            if (null == m_animationNames)
            {
                // Cached on first read: BoneBase "b" and Kind "k" give "b_k_idle_01".
                m_animationNames = new[]
                    {
                        string.Format("{0}_{1}_idle_01", BoneBase, Kind)
                    };
            }
            return m_animationNames;
        }
    }

    public void OnBegin()
    {
    }

    public void OnEnd()
    {
    }

    public void OnUpdate()
    {
    }

    public void OnDoneAnimation(int index)
    {
    }
}
