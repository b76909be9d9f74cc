/*
 * Stun state for the player character with empty lifecycle hooks: it only supplies one stun
 * animation name from BoneBase, cached after the first read, and never changes state on its own.
 */
using SharedEngine;
using SharedEngine.Game;
using UnityEngine;

/// <summary>
/// 캐릭터상태(스턴)
/// </summary>
public class CharacterActionStun : CharacterScript, IActionScript {
  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public string[] AnimationNames {
    get {
      if (m_animationNames == null)
        m_animationNames = new string[] {
          string.Format("{0}_stun_01", BoneBase)
        };

      return m_animationNames;
    }
  }

  public void OnBegin() {
  }

  public void OnEnd() {
  }

  public void OnUpdate() {
  }

  public void OnDoneAnimation(int index) {
  }
}
