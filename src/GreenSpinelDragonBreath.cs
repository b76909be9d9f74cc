/*
 * Plant-themed version of the two-wave breath attack. The first Begin caches BreathPos1 to
 * BreathPos3 from the scene. The coroutine buffs each enemy within 100 units and picks two
 * different positions. At each it logs the number, plays a warning sound and spawns a numbered
 * warning trigger. After four seconds it spawns a damage trigger at the same two positions. Begin
 * must run before Coroutine, because Coroutine indexes the cached list.
 */
using System.Collections.Generic;
using UnityEngine;
using SharedEngine.Command;
using SharedEngine.Game;

public class GreenSpinelDragonBreath : ActorScript, ISkillScript
{
    /// <summary>
    /// Sets both the number of scene positions and the size of the random pool. The names built
    /// from it are 1-based.
    /// </summary>
    private const int BreathDummyCnt = 3;

    public enum Index
    {
        DamageRatio,
    };

    /// <summary>
    /// Cached on the first Begin and reused on later casts. Index num - 1 holds BreathPos num.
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
        // Two different numbers from 1 to 3. They serve both the warning pass and the damage pass,
        // so both waves land on the same spots.
        List<int> temp = GetPosList(2);

        MRCharacter[] enemys = FindEnemies(100.0f, TargetSort.Distance, false);
        foreach (MRCharacter enemy in enemys)
        {
            AddBuff(enemy, "GreenSpinelDragon_Buff_01", Property.parameters);
        }

        foreach (int num in temp)
        {
            Debug.Log("Position : " + num);
            PlaySound("sfx_wb_warning");
            // The {0:00} format turns position 3 into "03" in the trigger name.
            CreateTrigger(string.Format("t_mt_skill_greenspneldragon_fieldmagicbuff_{0:00}", num), m_breathPosList[num - 1].transform.position, Property.parameters);
        }

        // Four-second gap between the warning triggers and the damage triggers.
        yield return Suspend.Do(4f);

        foreach (int num in temp)
        {
            CreateTrigger("t_mt_skill_greenspneldragon_fieldmagic_01", m_breathPosList[num - 1].transform.position, Property.parameters);
        }

        PlaySound(Property.applySFX);

        yield break;
    }

    /// <summary>
    /// Fills a pool with positions 1..BreathDummyCnt at equal weight 1, then throws count times,
    /// removing each result. With count 2 this yields an ordered pair with no repeats, such as [2,
    /// 3]. count must stay at or below BreathDummyCnt so the pool never runs empty.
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
