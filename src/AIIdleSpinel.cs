/*
 * Idle AI that waits for an enemy. While the character is dead, each pass suspends for one second
 * and stops. Otherwise, if no target is held, it takes the nearest enemy within 30. Once a target
 * exists it shows an exclamation effect and switches to the "Battle" AI. Without a target it waits
 * 0.2 seconds.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;

public class AIIdleSpinel : ActorScript, IAIScript
{
    public Component Agent
    {
        set
        {
            SetOwner(value as MRCharacter);
        }
    }

    public void OnNotifyFromActionState(string name)
    {
    }

    public void BeginAI()
    {
        GenerateCoolTime();
    }

    public System.Collections.Generic.IEnumerable<CoroutinePhase> UpdateAI()
    {
        if (IsDead())
        {
            yield return Suspend.Do(1f);
            yield break;
        }

        if (!IsExistTarget())
        {
            var enemy = FindEnemy(30f, TargetSort.Distance, false);
            Actor.TargetCharacter = enemy;
        }

        // This is checked again after the search, so a target found in this same pass switches to
        // Battle at once.
        if (IsExistTarget())
        {
            PlayEffectOnce("fx_ui_exclamation_01");
            SetAI("Battle");
            yield break;
        }

        yield return Suspend.Do(0.2f);
    }


    public void EndAI()
    {
    }

    public bool ChangeTransitionWhenSuspend(out string transition)
    {
        transition = string.Empty;
        return false;
    }
}
