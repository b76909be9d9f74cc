/*
 * Freezes the buffed character for the buff's lifetime: Begin pauses its current action animation
 * and stops its AI and NavMeshAgent position updates, and End turns all three back on.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

public class OneLight_Buff : ActorBuffScript, IBuffScript {
    public HitInfo hitInfo;
    public new int[] Parameters { get;set; }
    public new BuffProperty Property { get;set; }

    public new BaseCharacter Caster {
        set { SetCaster (value); }
    }

    public new BaseCharacter Subject {
        set { SetOwner (value as MRCharacter); }
    }

    /// <summary>
    /// Parameters[1] is in tenths of a second, so 25 gives a 2.5 s life, and Begin pauses the
    /// animation for the same span.
    /// </summary>
    public float GetLifeTime() {
        return Parameters[1] / 10f;
    }

    public float GetRepeatTime() {
        return 0.0f;
    }

    public bool IsUpdate {
        get { return false; }
    }

    public string PropertyName { 
        get { return string.Empty; }
    }

    public void Begin() {
        Actor.ActionStateManager.Current.PauseAnimation(Parameters[1]/10f);
        Actor.AIStateManager.enabled = false;
        Actor.NavMeshAgent.updatePosition = false;
    }

    public void Repeat() {
    }

    public void Update() {
    }

    public void End() {
        Actor.ActionStateManager.Current.ResumeAnimation();
        Actor.AIStateManager.enabled = true;
        Actor.NavMeshAgent.updatePosition = true;
    }

    public void Reset() {
    }
}
