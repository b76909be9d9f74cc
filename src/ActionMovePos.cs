/*
 * Move-to-position action state: it plays the walk animation, plays one of three move sounds on
 * entry, switches to "Idle" once the destination is no longer being moved toward, and stops
 * movement on exit.
 */
using SharedEngine;
using SharedEngine.Game;
using UnityEngine;

/// <summary>
/// 캐릭터상태(목적 위치로 움직임)
/// </summary>
public class ActionMovePos : ActorScript, IActionScript {
  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public string[] AnimationNames {
    get {
      if (m_animationNames == null)
        m_animationNames = new string[] { 
          string.Format("{0}_{1}_walk_01", BoneBase, Kind) 
        };

      return m_animationNames;
    }
  }

  public void OnBegin() {
    PlaySound(15, new string[]{"sfx_cm_movetalk_01", "sfx_cm_movetalk_02", "sfx_cm_movetalk_03" });
  }

  public void OnUpdate() {
    // 목적 위치에 도달했으면 대기상태로 전환
    if (!IsMoveTargetPos()) {
      SetAction("Idle");
    }
  }

  public void OnEnd() {
    // Stops movement whenever this state ends.
    StopMove();
  }

  public void OnDoneAnimation(int index) {
  }
}
