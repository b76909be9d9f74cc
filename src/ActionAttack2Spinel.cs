/*
 * Wide-range attack. Once 3.5 seconds of frame time have summed after OnBegin, it hits every enemy
 * within 50 for 100, a single time per activation. Each hit enemy is turned toward the attacker,
 * gets a move event with arguments 10 and 0.5, and triggers a hit sound. Unlike Attack1, no Down
 * transition is set. The action goes to Idle when its animation ends.
 */
using SharedEngine.Game;
using UnityEngine;

public class ActionAttack2Spinel : ActorScript, IActionScript
{
    private float m_deltaTime = 0f;

    private bool m_isAttack = false;

    public Component Agent
    {
        set
        {
            SetOwner(value as MRCharacter);
        }
    }

    public string[] AnimationNames
    {
        get
        {
            if (null == m_animationNames)
            {
                m_animationNames = new[]
                    {
                        string.Format("{0}_{1}_attack_02", BoneBase, Kind)
                    };
            }
            return m_animationNames;
        }
    }

    public void OnBegin()
    {
        m_deltaTime = 0f;
        // The reset gives each activation a fresh 3.5-second count and a single hit.
        m_isAttack = false;
    }

    public void OnUpdate()
    {
        if (m_isAttack == false)
        {
            m_deltaTime += Time.deltaTime;
            // At 60 frames per second this is about the 210th update after OnBegin.
            if (m_deltaTime >= 3.5f)
            {
                var enemies = base.FindEnemies(50f, TargetSort.Distance, false);
                foreach (var enemy in enemies)
                {
                    base.HitTarget(enemy, 100, HitReason.Normal);

                    enemy.transform.forward = base.Actor.transform.position - enemy.transform.position;

                    base.CreateMoveEvent(enemy.gameObject, new Vector3(0f, 0f, -1f), 10f, 0.5f);

                    // The sound plays once per enemy hit, so five enemies in range give five plays
                    // in the same frame.
                    base.PlaySound("sfx_common_hit_blunt_01");
                }

                m_isAttack = true;
            }
        }

        // An animation shorter than 3.5 seconds reaches Idle here before the hit happens.
        if (base.IsDoneAnimation())
            base.SetAction("Idle");
    }

    public void OnEnd()
    {
    }

    public void OnDoneAnimation(int index)
    {
    }
}
