/*
 * Exposes the Character, job and attack animation count behind this script's actor.
 */
using UnityEngine;
using MR;

public class CharacterScript : ActorScript
{
    public Character Character
    {
        get { return Actor as Character; }
    }

    public Job Job
    {
        get { return Character.Property.job; }
    }

    public int AtkAnimCount
    {
        get { return Character.Property.atkAnimCnt; }
    }
}
