/*
 * Death state: plays one dead animation and, on entry, disables the navigation agent and halts
 * auto movement; no update or exit code moves it onward.
 */
using SharedEngine;
using SharedEngine.Game;
using UnityEngine;

/// <summary>
/// 캐릭터상태(사망)
/// </summary>
public class ActionDead : ActorScript, IActionScript {
  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public string[] AnimationNames {
    get {
      // Built once, then reused from the cache.
      if (m_animationNames == null)
        m_animationNames = new string[] {
          string.Format("{0}_{1}_dead_01", BoneBase, Kind)
        };

      return m_animationNames;
    }
  }

  public void OnBegin() {
    // 네비게이션 에이전트 비활성화
    Actor.NavMeshAgent.enabled = false;

    // 이동 중지
    StopMoveAuto();
  }

  public void OnUpdate() {
  }

  public void OnEnd() {
  }

  public void OnDoneAnimation(int index) {
  }
}
