/*
 * Action that runs whatever skill the base marks as casting. OnBegin takes it from CastingSkill,
 * calls the script's Begin and starts its coroutine. OnUpdate forwards Update each frame. OnEnd
 * calls End, clears both skill references and stops the coroutine. The animation names are derived
 * from m_skill, so they can only be read after OnBegin has assigned it.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;

public class ActionSkillSpinel : ActorScript, IActionScript
{
    private Skill m_skill;

    private SharedEngine.Command.CoroutineCommand m_skillCoroutine;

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
            var count = m_skill.Script.AnimationCount;
            // No animation count, or an empty or null AnimationName, returns null instead of an
            // empty array.
            if (0 == count)
                return null;

            if (null == m_skill.Script.AnimationName ||
                0 == m_skill.Script.AnimationName.Length)
            {
                return null;
            }

            // Unlike the other actions this array is rebuilt on every read, so it always follows
            // the current skill.
            m_animationNames = new string[count];

            // The {3:00} format pads the 1-based index. With name "cast", BoneBase "b", Kind "k"
            // and count 2, the names are "b_k_cast_01" and "b_k_cast_02", or "b_k_w_cast_01"
            // onward with weapon "w".
            for (var i = 0; i < count; ++i)
            {
                if (base.Weapon.Length == 0)
                {
                    m_animationNames[i] = string.Format("{0}_{1}_{2}_{3:00}", BoneBase, Kind,
                                                        m_skill.Script.AnimationName, i + 1);
                }
                else
                {
                    // With a weapon the weapon name is part of each numbered name.
                    m_animationNames[i] = string.Format("{0}_{1}_{2}_{3}_{4:00}", 
                                        BoneBase, Kind, Weapon, m_skill.Script.AnimationName, i + 1);
                }
            }

            return m_animationNames;
        }
    }

    public void OnBegin()
    {
        m_skill = base.CastingSkill;
        m_skill.Script.Begin();
        m_skillCoroutine = base.ExecuteCoroutine(m_skill.Script.Coroutine());
        // MoveNext is called once right away, so the skill coroutine's first step runs as the
        // action begins.
        m_skillCoroutine.MoveNext();
    }

    public void OnEnd()
    {
        m_skill.Script.End();
        m_skill = null;
        // CastingSkill is cleared along with m_skill, so the base no longer reports this skill
        // once the action ends.
        base.CastingSkill = null;
        base.StopCoroutine(m_skillCoroutine);
    }

    public void OnUpdate()
    {
        m_skill.Script.Update();

        // Only skills with a zero Duration end with their animation here; with any other Duration
        // this method never switches to Idle.
        if (m_skill.Script.Duration == 0f &&
            base.IsDoneAnimation())
        {
            base.SetAction("Idle");
        }
    }

    public void OnDoneAnimation(int index)
    {
    }
}
