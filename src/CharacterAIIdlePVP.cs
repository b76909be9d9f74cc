/*
 * PVP idle AI. It searches for the nearest enemy within 5000, far wider than the 20 the standard
 * idle AI uses, and switches to Battle once a target exists. Otherwise it waits 0.5 and retries on
 * the next pass.
 */
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared;
using UnityEngine;

public class CharacterAIIdlePVP : CharacterScript, IAIScript {
    public Component Agent {
        set {
            SetOwner(value as MRCharacter);
        }
    }

    public void OnNotifyFromActionState(string name) {
    }

    public void BeginAI() {
    }

    public IEnumerable<CoroutinePhase> UpdateAI() {
        if (!IsExistTarget()) {
            SearchEnemySetTarget(5000f, TargetSort.Distance, true);
        }

        if (IsExistTarget()) {
            SetAI("Battle");
            yield break;
        }
        
        yield return Suspend.Do(0.5f);
    }

    public void EndAI() {
    }

    public bool ChangeTransitionWhenSuspend(out string transition) {
        transition = string.Empty;
        return false;
    }
}
