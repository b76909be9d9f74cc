/*
 * Runs a serializable tween that moves a PD_UIElement from one PD_UITransform to another. Play
 * resets the run and picks the start pose. Update, called each frame, waits out the delay, adds
 * CalsaNexTimer.DeltaTime to the elapsed time and applies every EasingInfo through DoEasing, each
 * of which sets one property of the element. Loop and PingPong restart the cycle, and PingPong
 * also reverses direction; once IsDone is true, Update does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SharedEngine.UI
{
	[System.Serializable]
	public class PD_UIAnimation
	{
		public PD_UIElement		uiElement = null;
		public float			lifeTime = 1.0f;
		
		public float			delayTime = 0.0f;
		public LoopMode			loopMode;
		public bool				useCurrent = false;
		public int				loopCount = 0;
		
		public PD_UITransform	from = new PD_UITransform();
		public PD_UITransform	to = new PD_UITransform();

		public static void
		CopyAnimation(PD_UIAnimation src, PD_UIAnimation dest)
		{
		}
		
		/// <summary>
		/// This is the start pose DoEasing actually reads. It is either the same object as from or,
		/// when useCurrent is set, a fresh snapshot of the element.
		/// </summary>
		private PD_UITransform	fromCurrent = new PD_UITransform();	// for active animation
		/// <summary>
		/// Reused as the target of rect easing, so no rect is allocated per frame.
		/// </summary>
		private UIRect			easingRect = new UIRect();

		private int				currentLoopCount = 0;
		private float			elapsedTime = 0.0f;
		private float			currentDelayTime = 0.0f;
		private bool			isReverse = false;

		public List<EasingInfo>	animInfos = new List<EasingInfo>();
	    // 애니메이션을 구성하는데 사용된 모든 Easing 중
	    // (전체 애니메이션 재생 시간 / 애니메이션 주기)는 항상 동일해야 한다.

		public PD_UIAnimation()
		{			
		}
		
		public			PD_UIAnimation(PD_UIElement _uiElement)
		{
			uiElement = _uiElement;
			
			// for active animation
			from = new PD_UITransform();
			to = new PD_UITransform();
			
			// Both ends start as the element's present transform, so the animation changes nothing
			// until to or from is edited.
			_uiElement.GetUITransform( from );
			_uiElement.GetUITransform( to );
		}
		
		public bool
		IsDone()
		{
			if( LoopMode.Once == loopMode )
			{
				return ( elapsedTime >= lifeTime );
			}

	    	// In the repeating modes a loopCount of zero never finishes. Otherwise the count must
	    	// be exceeded, so loopCount 2 plays three full cycles before currentLoopCount reaches
	    	// 3.
	    	return ( 0 != loopCount && currentLoopCount > loopCount );
	    }
		
		public void
		Play()
		{
			currentDelayTime = delayTime;
			elapsedTime = 0.0f;
			isReverse = false;
			currentLoopCount = 0;

			// fromCurrent를 설정한다.
			fromCurrent = from;
			if( true == useCurrent )
			{
				// A separate object is needed here so that capturing the element's pose does not
				// overwrite the configured from transform.
				if( from == fromCurrent )
				{
					fromCurrent = new PD_UITransform();
				}

				uiElement.GetUITransform( fromCurrent );
			}
			
	    	if( 0 != delayTime )
			{
				// With a delay, the start pose is applied at once so the element does not show its
				// old state while waiting. isReverse was just cleared, so the weight is 0.
				animInfos.ForEach( rhs => DoEasing( rhs, ( true == isReverse ? 1.0f : 0.0f ) ) );
			}
		}
		
	    public void
	    Update()
	    {
	    	if( true == IsDone() )
			{
				return;
			}
					
			if( 0.0f < currentDelayTime )
			{
				currentDelayTime -= SharedEngine.Timer.CalsaNexTimer.DeltaTime;
				return;
			}
	    	
	    	// 시간을 증가 시키고
	    	elapsedTime += SharedEngine.Timer.CalsaNexTimer.DeltaTime;

	    	// Easing 대입
	    	float	weight = Mathf.Clamp( elapsedTime / lifeTime, 0.0f, 1.0f );
			
			// The weight is the fraction of the cycle, clamped to 0..1. With lifeTime 2 and
			// elapsed 0.5 it is 0.25, or 0.75 while running in reverse.
			animInfos.ForEach( rhs => DoEasing( rhs, ( true == isReverse ? 1.0f - weight : weight ) ) );
			
			// 루프에 따른 일련의 동작
			if( 1.0f <= weight )
			{
				// Each completed cycle counts toward loopCount. In Once mode the elapsed time
				// stays at or past lifeTime, so IsDone returns true on the next call. In the
				// repeating modes the elapsed time resets to zero, which drops any time past
				// lifeTime.
				++currentLoopCount;

				switch( loopMode )
				{
				case LoopMode.Loop:
					{
						elapsedTime = 0.0f;
						isReverse = false;
					}
					break;
				
				case LoopMode.PingPong:
					{
						elapsedTime = 0.0f;
						isReverse = !isReverse;
					}
					break;
				}
			}
	    }
	    
	    private void
	    DoEasing(EasingInfo animInfo, float weight)
	    {
			switch( animInfo.easingElementType )
			{
			case EasingElement.Pos:
				{
					Vector3		newPos = Easing.DoVector3( animInfo.Func, fromCurrent.position, to.position, weight );
					
					uiElement.SetPos( newPos );
				}
				break;
				
			case EasingElement.Offset:
				{
					Vector3		newOffset = Easing.DoVector3( animInfo.Func, fromCurrent.offset, to.offset, weight );
					
					uiElement.SetOffset( newOffset );
				}
				break;
				
			case EasingElement.Scale:
				{
					Vector3		newScale = Easing.DoVector3( animInfo.Func, fromCurrent.scale, to.scale, weight );
					
					uiElement.transform.localScale = newScale;					
				}
				break;

			case EasingElement.Rotation:
				{
					Vector3		newRot = Easing.DoVector3( animInfo.Func, fromCurrent.rotation, to.rotation, weight );
					
					uiElement.transform.localRotation = Quaternion.Euler( newRot );
				}
				break;

			case EasingElement.Alpha:
				{
					// Only the alpha channels of the two colours are interpolated.
					float	newAlpha = Easing.DoFloat( animInfo.Func, fromCurrent.color.a, to.color.a, weight );
					
					uiElement.SetAlpha( newAlpha );
				}
				break;

			case EasingElement.Color:
				{
					Color	newColor = Easing.DoColor( animInfo.Func, fromCurrent.color, to.color, weight );
					
					uiElement.SetColor( newColor );
				}
				break;

			case EasingElement.Rect:
				{
					// DoRect writes into easingRect, which is then handed to SetRect.
					Easing.DoRect( animInfo.Func, easingRect, fromCurrent.rect, to.rect, weight );
					
					uiElement.SetRect( easingRect );
				}
				break;
			}
	    }
	}
}
