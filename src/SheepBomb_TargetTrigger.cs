/*
 * Handles a trigger that travels to a character: it remembers the target at start, and when
 * movement ends it plays an explosion on that character and creates a trigger at its position with
 * the same parameters.
 */
using SharedEngine;
using SharedEngine.Game;
using UnityEngine;

public class SheepBomb_TargetTrigger : TargetTriggerScript, ITargetTriggerScript
{
    public int[] Parameters
    {
        get;
        set;
    }

    public TargetTrigger TargetTrigger
    {
        get;
        set;
    }

    public GameObject OwnerObject
    {
        set { SetOwner(value); }
    }

    public GameObject TargetObject
    {
        set { SetTarget(value); }
    }

    private MRCharacter currentTarget;

    public void OnBegin()
    {
        // The target is stored at begin, so OnDoneMove acts on the character present when the
        // trigger started.
        if (null != Target)
        {
            this.currentTarget = Target;
        }
    }

    public void OnEnd()
    {
        StopEffect();
    }

    public void OnUpdate()
    {

    }

    public void OnDoneMove()
    {
        // The position is read when movement ends, so the blast lands where the target stands at
        // that moment.
        Vector3 position = this.currentTarget.transform.position;

        PlayEffectOnce(this.currentTarget.gameObject, "fx_cm_aries_sheepbomb_explo_01");

        CreateTrigger("t_cm_skill_aries_01", position, Parameters);
    }

}
