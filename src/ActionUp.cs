/*
 * Rise-from-knockdown state: plays the third knockdown animation and switches to Idle once
 * IsDoneAnimation reports it finished; entry, exit and animation callbacks do nothing.
 */
using SharedEngine;
using SharedEngine.Game;
using UnityEngine;

/// <summary>
/// 캐릭터상태(다운 기립)
/// </summary>
public class ActionUp : ActorScript, IActionScript {
  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public string[] AnimationNames {
    get {
      // Built on the first read, then reused.
      if (m_animationNames == null)
        m_animationNames = new string[] {
          string.Format("{0}_{1}_knockdown_03", BoneBase, Kind)
        };

      return m_animationNames;
    }
  }

  public void OnBegin() {
  }

  public void OnUpdate() {
    // Back to idle once the rise animation has played.
    if (IsDoneAnimation())
      SetAction("Idle");
  }

  public void OnEnd() {
  }

  public void OnDoneAnimation(int index) {
  }
}
