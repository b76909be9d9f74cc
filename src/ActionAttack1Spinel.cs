/*
 * Close-range knockdown attack. OnUpdate sums frame time from OnBegin, and once 1.5 seconds have
 * passed it hits every enemy within 15 for 100, with a single guarded pass per activation. Each
 * hit enemy gets a 0.5 down time and the Down transition, is turned toward the attacker and gets a
 * move event. The action returns to Idle when its animation finishes.
 */
using SharedEngine.Game;
using UnityEngine;

public class ActionAttack1Spinel : ActorScript, IActionScript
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
                // Built once and cached in the inherited field; with BoneBase "b" and Kind "k" the
                // name is "b_k_attack_01".
                m_animationNames = new[]
                    {
                        string.Format("{0}_{1}_attack_01", BoneBase, Kind)
                    };
            }
            return m_animationNames;
        }
    }

    public void OnBegin()
    {
        // Resetting both lets each activation run its own 1.5-second count; a true m_isAttack left
        // over would skip the hit entirely.
        m_deltaTime = 0f;
        m_isAttack = false;
    }

    public void OnUpdate()
    {
        if (m_isAttack == false)
        {
            m_deltaTime += Time.deltaTime;
            // At a steady 60 frames per second the hit lands on about the 90th update after
            // OnBegin.
            if (m_deltaTime >= 1.5f)
            {
                var enemies = base.FindEnemies(15f, TargetSort.Distance, false);
                foreach (var enemy in enemies)
                {
                    base.HitTarget(enemy, 100, HitReason.Normal);

                    enemy.DownTime = 0.5f;
                    enemy.ActionStateManager.SetTransition("Down");
                    enemy.transform.forward = base.Actor.transform.position - enemy.transform.position;

                    base.CreateMoveEvent(enemy.gameObject, new Vector3(0f, 0f, -1f), 5f, 0.3f);
                }

                m_isAttack = true;
            }
        }

        // This is checked every frame apart from the hit, so an animation shorter than 1.5 seconds
        // returns to Idle without hitting anyone.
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
