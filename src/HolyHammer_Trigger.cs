/*
 * Enemy-only trigger spawned by HolyHammer that lasts 0.1 seconds. Each enemy that enters takes
 * damage scaled by the owner's Def, hears the owner's hit sound, gets the paladin hit effect and
 * is put into Down with a half-second down time. All other callbacks are empty apart from a camera
 * shake on begin.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;
using Relation = SharedEngine.Game.Relation;

class HolyHammer_Trigger : ActorScript, ITriggerScript 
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
		// Integer product of the owner's Def and parameter 0; for example, Def 40 with DamageRatio
		// 3 gives 120 damage.
		int damage = Actor.Status.Def * Parameters[(int)HolyHammer.Index.DamageRatio];
	
		HitTarget(visitor, damage, HitReason.Skill, true);
		
		PlaySound(Actor.HitSound);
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
