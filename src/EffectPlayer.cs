/*
 * Static helpers that fetch a named effect from AssetManager.Effect, optionally under a transform
 * or at a world or viewport position, start it and return it so the caller can stop it later.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Command;
using TimerType = SharedEngine.Timer.TimerType;
using Shared.Helper;
using ScreenDevice = SharedEngine.Input.ScreenDevice;

// 이펙트를 출력하는 유틸리티 클래스입니다.
public class EffectPlayer
{
    // 이펙트를 실행시킵니다.
    public static Effect Play(string effectName)
    {
        Effect effect = AssetManager.Effect.Retrieve(effectName);
		effect.Play();

		return effect;
    }
	
    public static Effect Play(string effectName, Transform root)
    {
		Effect effect = AssetManager.Effect.Retrieve(effectName, root);
		effect.Play();
		
		return effect;
    }
	
	public static Effect Play(string effectName, Vector3 pos)
	{
		Effect effect = AssetManager.Effect.Retrieve(effectName, pos);
		effect.Play();
		
		return effect;
	}
	
	// viewport 좌표로 effect 를 재생시킵니다.
	public static Effect Play(string effectName, Vector2 viewPort)
	{
        // Viewport coordinates run from (0,0) at the bottom-left to (1,1) at the top-right of the
        // orthographic camera's view.
        Vector3 pos = ScreenDevice.s_orthCamera.ViewportToWorldPoint(viewPort);
        	
		Effect effect = AssetManager.Effect.Retrieve(effectName, pos);
		effect.Play();
		
		return effect;
	}
	
	// 특정 초가 지난 후에 자동으로 effect 가 플레이됩니다.
    public static Effect Play(string effectName, Transform root, float reserveTime)
    {
        Effect effect = AssetManager.Effect.Retrieve(effectName, root);
        // The effect is retrieved and placed at once, but Play runs only when TimeCommandManager
        // fires this delegate after reserveTime seconds. Because it is registered as volatile,
        // RemoveVolatileCommand drops it without playing if that runs first.
        EffectPlayDelegator effectPlayDelegator = new EffectPlayDelegator(effect.Play);
        TimeCommandManager.Instance.RegisterCommand(effectPlayDelegator, reserveTime, true, TimerType.Unity);
        return effect;
    }
    
    private delegate void EffectPlayDelegator();
}
