/*
 * Forwards animation events to effects, spawned at this transform, or to sounds, both by name.
 */
using UnityEngine;

public class AniEventReceiver : MonoBehaviour 
{
    public void Effect(string name)
    {
        EffectPlayer.Play(name, transform);
    }

    public void Sound(string name)
    {
        SoundPlayer.Instance.Play(name);
    }
}
