/*
 * Stun action state with no logic of its own: it only supplies a single stun animation name built
 * from BoneBase and Kind, cached after the first read, and never changes state itself.
 */
using SharedEngine;
using SharedEngine.Game;
using UnityEngine;

/// <summary>
/// 캐릭터상태(스턴)
/// </summary>
public class ActionStun : ActorScript, IActionScript {
  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public string[] AnimationNames {
    get {
      if (m_animationNames == null)
        m_animationNames = new string[] {
          string.Format("{0}_{1}_stun_01", BoneBase, Kind)
        };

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
