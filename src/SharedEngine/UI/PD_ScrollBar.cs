/*
 * Scroll bar element that mirrors a PD_Scrollable's content position in a child bar image.
 * Assigning TargetScrollable captures the target UI's rectangle and places this bar along the
 * view's edge. UpdatePositionRatio and UpdateBarSize must then be called so the bar's length and
 * its content-to-bar movement scale follow the scrollable's limit rectangle. UpdateBarPosition
 * moves the bar by content deltas.
 */
using System;
using UnityEngine;
using Shared.Helper;

namespace SharedEngine.UI
{
	/// <summary>
	/// スクロールバー.
	/// </summary>
	[AddComponentMenu("")]
	[RequireComponent(typeof(PD_TouchableUI))]
	public sealed class PD_ScrollBar : PD_UIElement
	{
		#region [Member Variables]
		public PD_ImageBox m_barImage;
		public PD_ScrollDirection m_scrollDirection;

		/// <summary>
		/// Content-to-view length ratio; it stays 1.0 until UpdatePositionRatio runs, so deltas
		/// pass through unscaled.
		/// </summary>
		private float m_ratio = 1.0f;
		private UIRect m_viewClientRect;
		private PD_Scrollable m_targetScrollable;
		#endregion	
		
		#region [Properties]
		public PD_ImageBox BarImage{
			set{
				// The bar image can be set only once; later assignments are ignored while one
				// exists.
				if(null != m_barImage)
					return;
				m_barImage = value;
				AddChild(m_barImage);
			}
		}
		public PD_ScrollDirection Direction{
			get{ return m_scrollDirection; }
			set{ m_scrollDirection = value; }
		}
		
		public PD_Scrollable TargetScrollable{
			set{ 
				m_targetScrollable = value;
				m_viewClientRect = m_targetScrollable.TargetUI.Rect;
				UpdateScrollBarSize();
			}
		}
		#endregion
		#region [Methods Override]
		internal override void OnProcessMessage(PD_UIMessage message)
		{			
			switch( message.Type ){
				case PD_UIMessageType.Down:
					StateManager.SetTransition("Down");
					break;
				case PD_UIMessageType.Tap:
					// Tap and drag end are consumed here while Down is passed on unconsumed; all
					// three still reach the base handler.
					message.Consume();
					StateManager.SetTransition("Tap");
					break;
				case PD_UIMessageType.DragEnd:
					message.Consume();
					StateManager.SetTransition("Cancel");
					break;
			}
				
			base.OnProcessMessage(message);
		}
		internal override void OnPostAwake()
		{}
		internal override void OnPostStart()
		{}
		internal override void ReleaseDataBinder()
		{}
		#endregion	
		#region [Methods]		
		public void ResetBarPosition(){
			m_barImage.transform.localPosition = Vector3.zero;
		}
		
		public void UpdateBarPosition(Vector3 delta){
			Vector3 pos = m_barImage.transform.localPosition;
			
			if( PD_ScrollDirection.Vertical == m_scrollDirection ){
				// Example: a content limit 1000 tall in a 250 view gives ratio 4, so a 40 unit
				// content delta moves the bar 10.
				float weightedDeltaY =  delta.y / m_ratio;
				pos.y = pos.y + weightedDeltaY;
			} else {
				float weightedDeltaX =  delta.x / m_ratio;
				// Horizontally the bar is clamped so it cannot move below its zero origin.
				pos.x = Mathf.Max( 0.0f, pos.x + weightedDeltaX);
			}
			
			m_barImage.transform.localPosition = pos;		
			
		}
		
		public void UpdateBarSize(){
			if( PD_ScrollDirection.Horizontal == m_scrollDirection ) {	
				float scrollableXRatio = m_viewClientRect.Width / m_targetScrollable.LimitRect.Width;
				// Bar length is view × view / limit: a 250 view over 1000 of content gives a 62.5
				// bar.
				float barSizeX = m_viewClientRect.Width * scrollableXRatio;

				m_barImage.SetWidth( barSizeX );				
			}else if( PD_ScrollDirection.Vertical == m_scrollDirection ) {
				float scrollableYRatio =  m_viewClientRect.Height / m_targetScrollable.LimitRect.Height;
				float barSizeY = m_viewClientRect.Height * scrollableYRatio;
				
				m_barImage.SetHeight( barSizeY );
			}
		}
		
		public void UpdatePositionRatio(){
			/// スクロールバーの座標を更新する方式を行うため、スクロール可能範囲を求める
			if( PD_ScrollDirection.Vertical == m_scrollDirection ){
				m_ratio = m_targetScrollable.LimitRect.Height / m_viewClientRect.Height;
			}else{
				m_ratio = m_targetScrollable.LimitRect.Width / m_viewClientRect.Width;
			}
		}
		
		private void UpdateScrollBarSize(){
			UIRect viewClientRect = new UIRect();
			viewClientRect.CopyRect(m_viewClientRect);
			// The rectangle is shifted by the scrollable's local position so the bar lines up with
			// where the view is placed.
			Vector3 translatepos = m_targetScrollable.transform.localPosition;
			viewClientRect.Translate(translatepos.x, translatepos.y);
			
			if( PD_ScrollDirection.Vertical == m_scrollDirection ){
				Vector3 pos = transform.position;
				// A vertical bar sits at the view's right edge and bottom, spanning its height; a
				// horizontal one starts at the left edge and spans its width.
				pos.x = viewClientRect.XMax;
				pos.y = viewClientRect.YMin;
				transform.localPosition = pos;
				m_rect.Height = viewClientRect.Height;
			}else{//横向スクロール
				Vector3 pos = transform.position;
				pos.x = viewClientRect.XMin;
				pos.y = viewClientRect.YMin;
				transform.localPosition = pos;
				m_rect.Width = viewClientRect.Width;
			}
		}
		#endregion
	}
}
