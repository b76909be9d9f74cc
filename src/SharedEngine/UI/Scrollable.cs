/*
 * Scrolls the child node of the attached UIElement inside its renderer's client rect, either by
 * direct offsets or by a fling velocity that decays each frame. Start caches the element, links
 * the optional scroll bar and measures the content bounds into m_limitRect. Scroll chooses between
 * Delta and Velocity, and Update turns any remaining velocity into Delta calls. Delta clamps the
 * content so that no gap opens at an edge, and hitting an edge stops the fling.
 */
using UnityEngine;

namespace SharedEngine.UI
{
	[AddComponentMenu("CalsaNex/UI/Scrollable")]
	public sealed class
	Scrollable
	 : MonoBehaviour
	{	// public member fields	
		public float			m_attenuation = 3.0f;		// 감쇄
		public float			m_ignoreVelocity = 3.0f;	// 속도 무시 기준선
		public float			m_ignoreDelta = 1.0f;		// 변위 무시 기준선
		public AnimationCurve	m_curve;

		public float			m_speedMultiplier = 60.0f;		// 속도 증폭 계수

		public ScrollBar		m_scrollBar;

		// public methods
		internal UIElement
		ScrollUIElement
		{	get { return m_uiElement; }
		}

		internal UIRect
		LimitRect
		{	get { return m_limitRect; }
		}
		
		internal Vector3
		Velocity
		{	get { return m_velocity; }
			// The stored velocity is the input times m_speedMultiplier, and setting it restarts
			// the decay curve. With the default multiplier, (2,0,0) becomes (120,0,0).
			set { m_accumulateTime = 0.0f; m_velocity = value * m_speedMultiplier; }
		}
		
		internal Vector3
		Delta
		{	set
			{	// 변할 필요가 없는 상태
				if( value == Vector3.zero )
				{
					return;
				}

				if( false == enabled )
				{	// 기능이 꺼진 경우
					return;
				}					
													
				// Moves no longer than m_ignoreDelta are dropped while Update keeps decaying the
				// velocity, so a slow fling can stop moving before the velocity reaches zero.
				if( m_ignoreDelta >= value.magnitude )
				{	// 기준선 이하면 무시				
					return;
				}

				// 이동
				Transform	uiTransform = m_uiElement.ChildNode;
				Vector3		newVector = uiTransform.localPosition;
				
				newVector += value;
				
				// 이동 적용 시 표시 위치
				UIRect		tempRect = new UIRect();
				tempRect.CopyRect( m_limitRect );
				tempRect.Translate( newVector.x, newVector.y );
				
				// 허용 범위
				UIRect		clientRect = m_uiElement.UIRenderer.ClientRect;					
				
				// 경계 체크
				// 수평 우선 처리
				if( 0.0f != value.x )
				{
					// A negative left distance means the content's left edge has moved inside the
					// client area. For example, client XMin 0 and content XMin 10 give -10, which
					// shifts x back by 10 so the edges line up. The other three edges follow the
					// same rule with the signs set for their side.
					float	leftDist = clientRect.XMin - tempRect.XMin;
					if( 0.0f > leftDist )
					{	// 왼쪽이 빈다.
						Velocity = Vector3.zero;	// 가속도 0 처리
						newVector.x += leftDist;
					}

					float	rightDist = clientRect.XMax - tempRect.XMax;
					if( 0.0f < rightDist )
					{	// 오른쪽이 빈다.
						Velocity = Vector3.zero;	// 가속도 0 처리
						newVector.x += rightDist;
					}
				}
				
				// 수직 처리
				if( 0.0f != value.y )
				{
					float	topDist = clientRect.YMin - tempRect.YMin;
					if( 0.0f > topDist )
					{	// 위쪽이 빈다.
						Velocity = Vector3.zero;	// 가속도 0 처리
						newVector.y += topDist;
					}

					float	bottomDist = clientRect.YMax - tempRect.YMax;
					if( 0.0f < bottomDist )
					{	// 아래쪽이 빈다.
						Velocity = Vector3.zero;	// 가속도 0 처리
						newVector.y += bottomDist;
					}
				}	

				// The scroll bar receives the old position minus the clamped new one.
				Vector3		deltaPos = m_uiElement.ChildNode.localPosition - newVector;

				if( null != m_scrollBar )
				{					
					m_scrollBar.UpdateBarPosition( deltaPos );
				}			

				m_uiElement.SetChildLocalPos( newVector );
			}
		}

		internal void
		Scroll(Vector3 deltaPos, ScrollControl scrollType)
		{
			if( m_uiElement.Children.Count == 0 )
			{
				return;
			}
			
			// An axis on which the content fits inside the client rect cannot scroll, so its
			// component is zeroed before dispatch.
			if( m_limitRect.Width <= m_uiElement.UIRenderer.ClientRect.Width )
			{
				deltaPos.x = 0;
			}

			if( m_limitRect.Height <= m_uiElement.UIRenderer.ClientRect.Height )
			{
				deltaPos.y = 0;	
			}

			switch( scrollType )
			{
			case ScrollControl.Position:
				Delta = deltaPos;
				break;
				
			case ScrollControl.Velocity:
				Velocity = deltaPos;
				break;
			}
		}

		internal void
		CalculateLimitRect()
		{
			if( null == m_uiElement )
			{
				return;
			}				
			
			float		oldWidth = m_limitRect.width;
			float		oldHeight = m_limitRect.height;
			
			m_limitRect.Reset();
			Vector3		oldPos = m_uiElement.ChildNode.localPosition;
			// The child node is parked at (0,0,-1) while measuring, and its position is restored
			// afterwards.
			m_uiElement.ChildNode.localPosition = new Vector3( 0, 0, -1 );
			
			foreach( UIElement child in m_uiElement.Children )
			{
				if( false == child.IsActive )
				{
					continue;
				}

				Vector3		childPos = child.LocalPosition;
				// Each active child's original rect is shifted by the child's local position,
				// merged into the bounds, then shifted back so the renderer's rect ends unchanged.
				child.UIRenderer.OriginalRect.Translate( childPos.x, childPos.y );
				m_limitRect.InflateRect( child.UIRenderer.OriginalRect );
				child.UIRenderer.OriginalRect.Translate( -childPos.x, -childPos.y );
			}
			
			m_uiElement.ChildNode.localPosition = oldPos;
			
			if( m_limitRect.width != oldWidth || m_limitRect.height != oldHeight )
			{
				float		deltaWidth = oldWidth - m_limitRect.width;
				float		renderWidth;
				// When the content has narrowed, the scroll offset moves toward zero by the lost
				// width but not past it. For example, an old x of -50 with a loss of 30 gives -20,
				// and a loss of 80 gives 0.
				if( 0.0f < deltaWidth )
				{
					renderWidth = m_uiElement.UIRenderer.OriginalRect.width + Mathf.Abs( oldPos.x );
					if( renderWidth > m_limitRect.width )
					{
						Vector3		newPos = oldPos;
						newPos.x = Mathf.Min( 0, oldPos.x + deltaWidth );
						
						m_uiElement.ChildNode.localPosition = newPos;	
					}
				}

				float		deltaHeight = oldHeight - m_limitRect.height;
				if( 0.0f < deltaHeight )
				{
					float		renderHeight = m_uiElement.UIRenderer.OriginalRect.height + Mathf.Abs( oldPos.y );
					if( renderHeight > m_limitRect.height )
					{
						Vector3		newPos = oldPos;
						// Vertically, the offset becomes the content height minus the element
						// height, floored at 0.
						newPos.y = Mathf.Max( 0, m_limitRect.height - m_uiElement.UIRenderer.OriginalRect.height );
						
						m_uiElement.ChildNode.localPosition = newPos;						
					}
				}						
			}
			
			if( null == m_scrollBar )
			{
				return;
			}

			// The bar hides when the content fits along the bar's own direction. Because && binds
			// tighter than ||, each direction is paired with its own size test.
			if( ScrollDirection.Horizontal == m_scrollBar.Direction && m_limitRect.Width <= m_uiElement.UIRenderer.ClientRect.Width ||
				ScrollDirection.Vertical == m_scrollBar.Direction && m_limitRect.Height <= m_uiElement.UIRenderer.ClientRect.Height )
			{				
				m_scrollBar.IsActive = false;
			}
			else
			{				
				m_scrollBar.IsActive = true;
				m_scrollBar.UpdatePositionRatio();
				m_scrollBar.ResetBarPosition();
				m_scrollBar.UpdateBarSize();
			}
		}

		public void
		Start()
		{
			m_uiElement = GetComponent<UIElement>();
			
			if( null != m_scrollBar )
			{
				m_scrollBar.Scrollable = this;
			}

			CalculateLimitRect();
		}

		public void
		Update()
		{
			if( m_velocity != Vector3.zero )
			{
				Vector3		newVelocity = m_velocity * SharedEngine.Timer.CalsaNexTimer.DeltaTime;

				// If this move hits an edge, Delta zeroes the velocity, and the lerp below keeps
				// it at zero.
				Delta = newVelocity;
				
				m_accumulateTime += SharedEngine.Timer.CalsaNexTimer.DeltaTime;
				// The fling time divided by 1.1 is fed to m_curve, and the result sets how far
				// this frame's velocity moves toward zero. Once the magnitude drops to
				// m_ignoreVelocity or below, it snaps to zero.
				float		weight = m_curve.Evaluate( m_accumulateTime / 1.1f );
				
				m_velocity = Vector3.Lerp( m_velocity, Vector3.zero, weight );
				
				if( m_velocity.magnitude <= m_ignoreVelocity )
				{	// 기준선 이하면 무시
					m_velocity = Vector3.zero;					
				}
			}			
		}

		private Vector3		m_velocity = Vector3.zero;
		private Vector3		m_targetPos = Vector3.zero;

		private UIRect		m_limitRect = new UIRect();
		private UIElement	m_uiElement = null;
		
		private float		m_accumulateTime = 0.0f;
	}
}
