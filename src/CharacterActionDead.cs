/*
 * Death action. It builds a single animation name, such as orc_dead_01 for BoneBase "orc", and
 * caches it. Every callback is empty, so no transition starts from here.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class CharacterActionDead : CharacterScript, IActionScript {
    public Component Agent {
        set {
            SetOwner(value as MRCharacter);
        }
    }

    public string[] AnimationNames {
        get {
            if (m_animationNames == null && m_animationNames == null) {
                m_animationNames = new string[] { string.Format("{0}_dead_01", BoneBase) };
            }
            
            return m_animationNames;
        }
    }

    public void OnBegin() {
    }

    public void OnUpdate() {
    }

    public void OnEnd() {
    }

    public void OnDoneAnimation(int index) {
    }
}
