using SharedEngine.Game;
using UnityEngine;

/// <summary>
/// Static helpers that forward straight to AssetManager.Trigger.Retrieve; each overload chooses
/// whether the trigger is bound to an owner, a destination position, or both.
/// </summary>
public class TriggerGenerator
{
    /// <summary>
    /// Trigger를 하나 생성한다.
    /// </summary>
    /// <param name="triggerName">Trigger Prefab 이름</param>
    /// <param name="owner">Trigger 소유자</param>
    /// <returns></returns>
    public static Trigger Generate(string triggerName, GameObject owner, params int[] parameters)
    {
        // The params values are passed through unchanged, so an empty list reaches Retrieve as a
        // zero-length array rather than null.
        Trigger trigger = AssetManager.Trigger.Retrieve(triggerName, owner, parameters);

        return trigger;
    }

    /// <summary>
    /// Trigger를 하나 생성한다.
    /// </summary>
    /// <param name="triggerName">Trigger Prefab 이름</param>
    /// <param name="position">Destination 위치</param>
    /// <returns></returns>
    public static Trigger Generate(string triggerName, Vector3 position, params int[] parameters)
    {
        // No owner is given here, so the trigger is placed only by the destination position.
        Trigger trigger = AssetManager.Trigger.Retrieve(triggerName, position, parameters);

        return trigger;
    }

    /// <summary>
    /// Trigger를 하나 생성한다.
    /// </summary>
    /// <param name="owner">Trigger 소유자</param>
    /// <param name="triggerName">Trigger Prefab 이름</param>
    /// <param name="position">Destination 위치</param>
    /// <returns></returns>
    public static Trigger Generate(string triggerName, GameObject owner, Vector3 position, params int[] parameters)
    {
        // Both owner and destination are forwarded in one call.
        Trigger trigger = AssetManager.Trigger.Retrieve(triggerName, owner, position, parameters);
        
        return trigger;
    }
}
