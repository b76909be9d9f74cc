/*
 * Runs a boss area attack in two waves. On the first Begin it finds three scene objects named
 * BreathPos1 to BreathPos3 and caches them. The coroutine then buffs every enemy within 100 units
 * and picks two different positions at random. It spawns a numbered warning trigger at each of
 * those positions, waits four seconds, and spawns a damage trigger at the same two spots.
 * Coroutine indexes the list that Begin fills, so Begin must run first; an empty list makes the
 * index throw.
 */
using System.Collections.Generic;
using UnityEngine;
using SharedEngine.Command;
using SharedEngine.Game;

public class BlueSpinelDragonBreath : ActorScript, ISkillScript
{
    /// <summary>
    /// Sets both how many objects are searched for and the size of the random pool. Names are built
    /// 1-based, so 3 gives BreathPos1, BreathPos2 and BreathPos3.
    /// </summary>
    private const int BreathDummyCnt = 3;

    public enum Index
    {
        DamageRatio,
    };

    /// <summary>
    /// Filled once and kept across casts. Entry k-1 holds BreathPos k, and a name GameObject.Find
    /// cannot resolve is stored as null.
    /// </summary>
    private List<GameObject> m_breathPosList = new List<GameObject>();

    public Skill.Condition GetCondition()
    {
        return Skill.Condition.Available;
    }

    public Skill.Condition GetAICondition()
    {
        return GetCondition();
    }

    public SkillProperty Property
    {
        get; set;
    }

    public MRCharacter Caster
    {
        set { SetOwner(value); }
    }

    public int AnimationCount
    {
        get { return 1; }
    }

    public string AnimationName
    {
        get { return Property.animation; }
    }

    public float Duration
    {
        get { return 0f; }
    }

    public void Begin()
    {
        // The search runs only while the list is empty, so later casts reuse the cached objects.
        if (0 == m_breathPosList.Count)
        {
            for (int ii = 0; ii < BreathDummyCnt; ++ii)
            {
                GameObject posObject = GameObject.Find(string.Format("BreathPos{0}", ii + 1));
                m_breathPosList.Add(posObject);
            }
        }
    }

    public void Update()
    {
    }

    public void End()
    {
        StopEffect();
    }

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        // Two different position numbers from 1 to 3, for example [3, 1].
        List<int> temp = GetPosList(2);

        MRCharacter[] enemys = FindEnemies(100.0f, TargetSort.Distance, false);
        foreach (MRCharacter enemy in enemys)
        {
            AddBuff(enemy, "BlueSpinelDragon_Buff_01", Property.parameters);
        }

        foreach (int num in temp)
        {
            PlaySound("sfx_wb_warning");
            // num is 1-based, hence num - 1 for the list index. The {0:00} format pads it, so 2
            // becomes "02" in the trigger name.
            CreateTrigger(string.Format("t_mt_skill_icespneldragon_fieldmagicbuff_{0:00}", num), m_breathPosList[num - 1].transform.position, Property.parameters);
        }

        // Separates the warning triggers from the damage triggers, which reuse the same positions.
        yield return Suspend.Do(4f);

        foreach (int num in temp)
        {
            CreateTrigger("t_mt_skill_icespneldragon_fieldmagic_01", m_breathPosList[num - 1].transform.position, Property.parameters);
        }

        PlaySound(Property.applySFX);

        yield break;
    }

    /// <summary>
    /// Draws count numbers with no repeats. Positions 1..BreathDummyCnt each get weight 1, and each
    /// result is removed before the next throw. With count 2 and three positions, the first throw
    /// picks one of three and the second picks one of the remaining two. Callers keep count at or
    /// below BreathDummyCnt so every throw has an entry left.
    /// </summary>
    private List<int> GetPosList(int count)
    {
        Probability prob = new Probability();

        for (int ii = 0; ii < BreathDummyCnt; ++ii)
        {
            prob.Add(ii + 1, 1);
        }

        List<int> resultList = new List<int>();

        for (int ii = 0; ii < count; ++ii)
        {
            int result = prob.ThrowDice<int>();
            resultList.Add(result);
            prob.Remove(result);
        }

        return resultList;
    }
}
