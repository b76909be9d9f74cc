using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Vibration;

public sealed class AnimationEventReceiver : MonoBehaviour 
{
    private TargetMoveController    m_targetMoveController;
    private AnimationController     m_animationController;

	public void Move( string moveEventName )
	{
        // Every moving event replaces the controller's current move event.
        m_targetMoveController.MoveEvent = AssetManager.MoveEvent.Retrieve(moveEventName);
	}		

    public void Trigger( string triggerName )
    {
        //애니메이션 weight가 1이 아닌경우 블렌딩 되므로 Trigger를 발동시키지 않는다.
        if (null != m_animationController.CurrentAnimationState && 1.0f != m_animationController.CurrentAnimationState.weight)
            return;

        SharedEngine.Game.AssetManager.Trigger.Retrieve(triggerName, gameObject);
    }
    /// <summary>
    /// EventTrackRecord에 AnimationIndex가 적용되는 Event의 보조 함수 <br/>
    /// 사운드 실제 다운로드 요구는 Load시 
    /// </summary>
    public void Sound( string audioName )
    {
        SoundPlayer.Instance.Play(audioName);
    }	

    public void Effect(string effectName)
    {   
        // The effect also plays when there is no current state; a weight below 1 means a blend is
        // in progress and the event is skipped. The Trigger event makes the same null check.
        if (null != m_animationController.CurrentAnimationState && 1.0 != m_animationController.CurrentAnimationState.weight)
        {
            return;
        }

        EffectPlayer.Play(effectName, transform);
    }

    public void ShakeCamera(string animationName)
    { 
        Camera mainCamera = Camera.main;    
        // The shaker is looked for on the main camera's parent, so a camera without a parent never
        // shakes.
        Transform cameraRoot = mainCamera.transform.parent;
        if (null == cameraRoot)
            return;
        CameraShaker cameraShake = cameraRoot.GetComponent<CameraShaker>();
        if (null == cameraShake)
            return;

        cameraShake.Shake(animationName);
    }

    public void ToTarget(MoveEvent moveEvent)
    { 
        
    }
    
    public void Vibrate()
    {
        VibrationPlayer.Instance.Vibrate();
    }

    public void Awake() {
        m_targetMoveController = GetComponent<TargetMoveController>();
        m_animationController = GetComponent<AnimationController>();
    }
}
