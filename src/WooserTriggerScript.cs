/*
 * Defines fixed settings for a brief trigger aimed at enemies that damages what it touches.
 * Entering visitors are hit once with 30 and a normal reason, and each repeat tick hits every
 * visitor again the same way. Both paths use the actor's second hit effect and hit sound, while
 * the other hooks do nothing.
 */
using SharedEngine.Game;

using UnityEngine;


using Shared;

class WooserTriggerScript : ActorScript, ITriggerScript
{
    public WooserTriggerScript()
    {
    }

    /// <summary>
    /// Write-only; the value is passed to SetOwner.
    /// </summary>
    public GameObject OwnerObject { set { SetOwner(value); } }
	public Trigger Trigger { get; set; }
	public int[] Parameters { get; set; }	

	public bool IsAutoMove
	{
		get
		{
			return false;
		}
	}
	
	public bool IsDestroyAtMaxVisitor
	{
		get
		{
			return false;
		}
	}
	
	public float LifeTime
	{
		get
		{
			return .3f;
		}
	}
	
	public int MaxVisitorCount
	{
		get
		{
			return 0;
		}
	}
	
	public Relation Relation
	{
		get
		{
			return Relation.Enemy;
		}
	}

	public float RepeatTime
	{
		get
		{
			return .1f;
		}
	}

	public float DelayTime
	{
		get
		{
			return 0f;
		}
	}
	
	public void OnBegin()
	{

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
        // On entry, the effect and sound play only when HitEffect2 is non-empty, but the hit still
        // lands.
        if (Actor.HitEffect2.Length > 0)
        {
            EffectPlayer.Play(Actor.HitEffect2, visitor.transform);
            this.PlaySound(Actor.HitSound);
        }
        this.HitTarget(visitor, 30, HitReason.Normal, true);
    }
	
	public void OnLeave(GameObject visitor)
	{
		
	}
	
	public void OnRepeat(GameObject[] visitors)
	{
        if (visitors.Length == 0)
            return;

        foreach (var visitor in visitors)
        {
            this.HitTarget(visitor, 30, HitReason.Normal, true);
            this.PlayEffectOnce(visitor, Actor.HitEffect2);
            this.PlaySound(Actor.HitSound);
        }
    }
	
	public void OnDestroy(GameObject[] visitors)
	{
		
	}
}
