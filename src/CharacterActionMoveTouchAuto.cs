/*
 * Auto-move state after a touch: entry clears the current target; when the destination is no
 * longer being moved to, it searches for the nearest enemy within 2 units and switches to
 * "AttackTarget" if one was found or "Idle" otherwise, and exit stops the auto move.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;

/// <summary>
/// 캐릭터 움직이기(터치, 자동)
/// </summary>
public class CharacterActionMoveTouchAuto : CharacterScript, IActionScript {
  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public string[] AnimationNames {
    get {
      if (m_animationNames == null)
        m_animationNames = new string[] {
          string.Format("{0}_walk_01", BoneBase)
        };

      return m_animationNames;
    }
  }

  public void OnBegin() {
    ResetTarget();
  }

  public void OnUpdate() {
    if (!IsMoveTargetPos()) {
      SearchEnemySetTarget(Const.FindEnemyRange, TargetSort.Distance);

      if (IsExistTarget()) SetAction("AttackTarget");
      else SetAction("Idle");
    }
  }

  public void OnEnd() {
    StopMoveAuto();
  }

  public void OnDoneAnimation(int index) {
  }

  private class Const {
    public const float FindEnemyRange = 2f; // 검색 거리(터치 자동)
  }
}
