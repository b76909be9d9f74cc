/*
 * Getting-up state after a knockdown: it plays one cached knockdown_03 animation built from
 * BoneBase and returns to "Idle" on the first update after that animation has finished.
 */
using SharedEngine;
using SharedEngine.Game;
using UnityEngine;

/// <summary>
/// 캐릭터상태(다운 기립)
/// </summary>
public class CharacterActionUp : CharacterScript, IActionScript {
  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public string[] AnimationNames {
    get {
      if (m_animationNames == null)
        m_animationNames = new string[] {
          string.Format("{0}_knockdown_03", BoneBase)
        };

      return m_animationNames;
    }
  }

  public void OnBegin() {
  }

  public void OnUpdate() {
    if (IsDoneAnimation())
      SetAction("Idle");
  }

  public void OnEnd() {
  }

  public void OnDoneAnimation(int index) {
  }
}
