/*
 * Receives animation events on a character's GameObject and spawns the named target trigger asset
 * from this object toward the character's current target. It does nothing while there is no
 * target.
 */
using UnityEngine;
using Shared;
using SharedEngine.Game;
using MR;

public class MRAnimationEventReceiver : MonoBehaviour
{
	MRCharacter m_character;

	public void Start()
	{
		m_character = GetComponent<MRCharacter>();
	}

	public void TargetTrigger(string targetTrigger)
	{
        MRCharacter targetCharacter = m_character.TargetCharacter;
        if (null == targetCharacter)
        {
            return;
        }

        // 몬스터와 몬스터 카드의 Bone 생성점이 다를 수 있다.
        if (m_character is Cardmon && name.Contains("mt_"))
        {
            // The suffixed name selects a separate trigger asset for these objects.
            targetTrigger += "_cardmon";
        }

		AssetManager.TargetTrigger.Retrieve(targetTrigger, gameObject, targetCharacter.gameObject, null);
	}
}
