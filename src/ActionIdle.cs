/*
 * Idle state: does nothing on entry, update or exit, and only supplies the idle animation name,
 * chosen by actor ID and weapon and cached after the first read.
 */
using SharedEngine;
using SharedEngine.Game;
using UnityEngine;

/// <summary>
/// 캐릭터상태(대기)
/// </summary>
public class ActionIdle : ActorScript, IActionScript {
  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public string[] AnimationNames {
    get {
      if (m_animationNames == null) {
        // IDs below 30000 always use the weaponless idle name, whatever the weapon.
        if(Actor.ID < 30000) {
          m_animationNames = new string[] {
            string.Format("{0}_{1}_idle_01", BoneBase, Kind)
          };
        } else if (string.IsNullOrEmpty(Weapon)) {
          // A null and an empty Weapon both end up here.
          m_animationNames = new string[] {
            string.Format("{0}_{1}_idle_01", BoneBase, Kind)
          };
        } else {
          // Example: ID 30001 with a weapon gives BoneBase_Kind_Weapon_idle_01.
          m_animationNames = new string[] {
            string.Format("{0}_{1}_{2}_idle_01", BoneBase, Kind, Weapon)
          };
        }
      }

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
