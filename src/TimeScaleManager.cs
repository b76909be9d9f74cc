/*
 * Sets Unity's Time.timeScale as a singleton. Pause and Resume freeze and restore the scale,
 * PlayAnimation eases it toward a target over a duration, and CauseLack holds it at zero for a
 * while. Update must be called every frame and counts with CalsaNexTimer.DeltaTime. It does
 * nothing while disabled, which is both the starting state and the state after Pause.
 */
using UnityEngine;


using Shared.Helper;

public sealed class TimeScaleManager : SingleTon<TimeScaleManager>
{
	private				TimeScaleManager() {}

	public void			Pause()
	{
		// The scale in force before pausing is saved; a repeated Pause keeps the first saved scale.
		if( false == m_isPaused )
		{
			m_currentScale = Time.timeScale;
			m_isPaused = true;
		}
		
		Time.timeScale = 0.0f;
		m_isEnable = false;
	}
	
	public void			Resume()
	{
		// Without an earlier Pause, this restores the initial 1.0.
		Time.timeScale = m_currentScale;
		m_isPaused = false;
		m_isEnable = true;
	}
	
	public void			PlayAnimation(float animationTime, float scale)
	{
		m_isEnable = true;
		
		// Any pending freeze is cancelled and the scale reset to GlobalInitializer.TimeScale
		// before the tween starts.
		if( 0.0f != m_lackTime )
		{
			m_lackTime = 0.0f;
			Time.timeScale = SharedEngine.Game.GlobalInitializer.TimeScale;
		}
		
		// Only a new tween takes its start from the present scale. If a tween is already running,
		// its start scale is kept and only the target, duration and progress change.
		if( 0 == m_animationTime )
		{
			m_fromScale = Time.timeScale;
		}
		
		m_toScale = scale;
		
		m_accumuTime = 0;
		m_animationTime = animationTime;
	}
	
	public void			CauseLack(float lackTime)
	{
		// A freeze is refused while a tween is running.
		if( 0 < m_animationTime )
		{
			return;
		}
		
		m_lackTime = lackTime;
		Time.timeScale = 0;
	}
	
	public void
	Update()
	{
		if( false == m_isEnable )
		{
			return;
		}
		
		if( 0.0f < m_lackTime )
		{
			m_lackTime -= SharedEngine.Timer.CalsaNexTimer.DeltaTime;
			if( 0.0f >= m_lackTime )
			{
				m_lackTime = 0.0f;
				Time.timeScale = SharedEngine.Game.GlobalInitializer.TimeScale;
			}			
		}
		
		if( 0.0f < m_animationTime )
		{
			m_accumuTime += SharedEngine.Timer.CalsaNexTimer.DeltaTime;
			// Progress runs through an ease-in-out curve. Tweening from 1 to 0.2 over 0.5 s gives
			// 0.6 at 0.25 s, where the curve is 0.5.
			float	t = m_curve.Evaluate( m_accumuTime / m_animationTime );
			float	newTimeScale = Mathf.Lerp( m_fromScale, m_toScale, t );
			Time.timeScale = newTimeScale;
			
			if( m_accumuTime >= m_animationTime )
			{
				// A zero duration marks the tween as finished and lets the next PlayAnimation take
				// a fresh start scale.
				m_animationTime = 0;
			}
		}			
	}
	
	private float					m_accumuTime = 0.0f;
	private float					m_animationTime = 0.0f;
	private float					m_fromScale = 0.0f;
	private float					m_toScale = 0.0f;
	
	private float					m_lackTime = 0.0f;
	
	private bool					m_isEnable = false;
	
	private AnimationCurve			m_curve = AnimationCurve.EaseInOut( 0.0f, 0.0f, 1.0f, 1.0f );
	private float					m_currentScale = 1.0f;	
	private bool					m_isPaused = false;
}
