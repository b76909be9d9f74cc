/*
 * Knockdown state: halts movement on entry, offers two knockdown animation names, and adds up
 * frame time until it hands over to EndDown.
 */
using SharedEngine;
using SharedEngine.Game;
using UnityEngine;

/// <summary>
/// 캐릭터상태(다운)
/// </summary>
public class ActionDown : ActorScript, IActionScript {
  private float elapsedTime;

  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public string[] AnimationNames {
    get {
      if (m_animationNames == null)
        m_animationNames = new string[] {
          string.Format("{0}_{1}_knockdown_01", BoneBase, Kind),
          string.Format("{0}_{1}_knockdown_02", BoneBase, Kind)
        };

      return m_animationNames;
    }
  }

  public void OnBegin() {
    // 이동 중지
    StopMoveAuto();

    // Reset on each entry, so a second knockdown waits the full DownTime again rather than only
    // what was left.
    elapsedTime = 0f;
  }

  /// <summary>
  /// The down pose lasts Actor.DownTime seconds, then EndDown takes over.
  /// </summary>
  public void OnUpdate() {
    // Example: with DownTime 1.5 at 60 fps, the switch comes after about 90 frames.
    elapsedTime += Time.deltaTime;
    if (elapsedTime >= Actor.DownTime) {
      SetAction("EndDown");
    }
  }

  public void OnEnd() {
  }

  public void OnDoneAnimation(int index) {
  }
}
