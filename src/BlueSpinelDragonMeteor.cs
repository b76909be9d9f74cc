/*
 * Meteor barrage attack. On the first Begin it caches sixteen scene objects named MeteorPos1 to
 * MeteorPos16. The coroutine picks fifteen different positions at random and spawns the skill's
 * configured trigger at each one, 0.2 seconds apart, then plays the apply sound. Coroutine indexes
 * the list that Begin fills, so Begin must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using SharedEngine.Command;
using SharedEngine.Game;

public class BlueSpinelDragonMeteor : ActorScript, ISkillScript
{
    /// <summary>
    /// Sets both how many MeteorPos objects are searched for and the size of the random pool.
    /// </summary>
    private const int MeteorDummyCount = 16;

    public enum Index
    {
        DamageRatio,
    };

    /// <summary>
    /// Filled once and reused across casts; entry k-1 holds MeteorPos k.
    /// </summary>
    private List<GameObject> m_meteorPosList = new List<GameObject>();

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
        if(0 == m_meteorPosList.Count)
        {
            for(int ii=0; ii < MeteorDummyCount; ++ii)
            {
                GameObject posObject = GameObject.Find(string.Format("MeteorPos{0}",ii + 1));
                m_meteorPosList.Add(posObject);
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
        // Takes 15 of the 16 positions, so one spot is left free each cast.
        List<int> temp = GetPosList(15);

        foreach (int num in temp)
        {
            // num is 1-based, so num - 1 is the list index.
            CreateTrigger(Property.trigger, m_meteorPosList[num - 1].transform.position, Property.parameters);
            // Staggers the spawns: 15 triggers at 0.2 seconds each take about 3 seconds in total.
            yield return Suspend.Do(0.2f);
        }

        PlaySound(Property.applySFX);

        yield break;
    }

    /// <summary>
    /// Returns count different numbers in 1..MeteorDummyCount, each entered with weight 1. Removing
    /// each chosen result keeps later draws from repeating it.
    /// </summary>
    private List<int> GetPosList(int count)
    {
        Probability prob = new Probability(); 

        for(int ii=0; ii < MeteorDummyCount; ++ii)
        {
            prob.Add(ii + 1, 1);
        }

        List<int> resultList = new List<int>();

        for (int ii = 0; ii < count; ++ii)
        {
            int result = prob.ThrowDice<int>();
            resultList.Add(result);
            prob.ThrowDice<int>();
            prob.Remove(result);
        }

        return resultList;
    }
}
