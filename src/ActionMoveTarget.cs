using SharedEngine;
using SharedEngine.Game;
using UnityEngine;

/// <summary>
/// 캐릭터상태(타겟 추적으로 움직임)
/// </summary>
public class ActionMoveTarget : ActorScript, IActionScript {
  private int m_randomIndex; // 타겟 주변 위치를 돌면서 찾을 때 사용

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
    // 타겟 주변 위치를 돌면서 찾을 때 사용
    m_randomIndex = UnityEngine.Random.Range(0, 12);
  }

  public void OnUpdate() {
    // 타겟이 없거나 타겟의 공격범위 안이면 대기상태로 전환
    if (!IsExistTarget() || IsTargetInAttackRange()) {
      SetAction("Idle");
    } else {
      // 타겟 따라가기
      GoToTargetCharacter(m_randomIndex);
    }
  }

  public void OnEnd() {
    StopMove();
  }

  public void OnDoneAnimation(int index) {
  }
}
