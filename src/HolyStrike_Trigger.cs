/*
 * Enemy-only trigger spawned by HolyStrike that lasts 0.1 seconds. Each entering enemy takes
 * damage scaled by the owner's Def, gets the paladin hit effect and is set to Down with a
 * half-second down time. Unlike HolyHammer_Trigger, it plays no hit sound.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;
using Relation = SharedEngine.Game.Relation;

class HolyStrike_Trigger : ActorScript, ITriggerScript 
{
	public GameObject OwnerObject { set { SetOwner(value); } }
	public Trigger Trigger { get; set; }
	public int[] Parameters { get; set; }
	public bool IsAutoMove { get { return false; } }
	public bool IsDestroyAtMaxVisitor { get { return true; } }
	public float LifeTime { get { return 0.1f; } }
	public int MaxVisitorCount { get { return 0; } }
	public Relation Relation { get { return Relation.Enemy; } }
	public float RepeatTime { get { return 0; } }
	public float DelayTime { get { return 0; } }

	public void OnBegin()
	{
		MRUtil.ShakeCamera("strong");
	}

	public void OnStart()
	{
	}

	public void OnUpdate()
	{
	}

	public void OnEnd()
	{
	}

	public void OnEnter(GameObject visitor)
	{
		// Integer product of the owner's Def and parameter 0; for example, Def 30 with DamageRatio
		// 5 gives 150 damage.
		int damage = Actor.Status.Def * Parameters[(int)HolyStrike.Index.DamageRatio];
	
		HitTarget(visitor, damage, HitReason.Skill, true);
		PlayEffectOnce(visitor, "fx_pc_paladin_normal_hit_01");
		SetTargetDownTime(visitor, 0.5f);
		SetTargetAction(visitor, "Down");
	}

	public void OnLeave(GameObject visitor)
	{

	}

	public void OnRepeat(GameObject[] visitors)
	{

	}

	public void OnDestroy(GameObject[] visitors)
	{

	}
}
