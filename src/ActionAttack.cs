/*
 * Attack action state: on entry it faces the target and applies attack speed, and each time the
 * attack animation finishes it either faces the target again for the next swing or drops to "Idle"
 * once the target is out of range.
 */
using SharedEngine;
using SharedEngine.Game;
using UnityEngine;

/// <summary>
/// 캐릭터상태(공격)
/// </summary>
public class ActionAttack : ActorScript, IActionScript {
  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public string[] AnimationNames {
    get {
      if (m_animationNames == null) {
        // Built on first read and cached; an empty Weapon leaves out the weapon segment.
        if (Weapon.Length == 0) {
          m_animationNames = new string[] {
            string.Format("{0}_{1}_attack_01", BoneBase, Kind)
          };
        } else {
          m_animationNames = new string[] {
            string.Format("{0}_{1}_{2}_attack_01", BoneBase, Kind, Weapon)
          };
        }
      }

      return m_animationNames;
    }
  }

  public void OnBegin() {
    // 타겟을 바라본다
    LookAtTarget();

    // 공격 속도 적용
    ApplyAttackSpeed();
  }

  public void OnUpdate() {
  }

  public void OnEnd() {
  }

  public void OnDoneAnimation(int index) {
    // 타겟을 공격할 수 있는 거리가 아니라면 대기 상태로 전환
    if (!IsTargetInAttackRange()) {
      SetAction("Idle");
    } else {
      // 타겟을 바라본다
      LookAtTarget();
    }
  }
}
