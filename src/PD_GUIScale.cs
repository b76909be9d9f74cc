/*
 * Singleton that stores the current screen size and a world-space center point, and refits a UI
 * node to a new screen shape. CalcGUIScale records the size, takes the camera's viewport center as
 * the hot spot, then stretches the node's x scale and the hot spot's x by the same ratio.
 */
using UnityEngine;
using Shared.Helper;

public sealed class PD_GUIScale : SingleTon<PD_GUIScale>
{
	private  PD_GUIScale()
	{
	}
	
	private Vector2  m_hotSpot 		= Vector2.zero;
	private float    m_screenWidth 	= 1280;
	private float    m_screenHeight = 720;


	public Vector2 HotSpot
	{
		get{ return m_hotSpot; }
	}
	public float ScreenWidth
	{
		get{ return m_screenWidth; }
	}
	public float ScreenHeight
	{
		get{ return m_screenHeight; }
	}
	
	
	
	public void CalcGUIScale (float width, float height, Transform scaledNode, Camera uiCamera)
	{
		m_screenWidth = width;
		m_screenHeight = height;

		m_hotSpot = uiCamera.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, 0.0f));
		
		float cameraAspect =  uiCamera.aspect;
		
		float newScreenAspect = width / height;
		
		Vector3 newScale2d = scaledNode.localScale;
		
		// The ratio is camera aspect over screen aspect. For example, a 16:9 camera (1.778) on a
		// 1024x768 screen (1.333) gives 1.333. Only x changes, and y and z keep their old scale.
		newScale2d.x = cameraAspect / newScreenAspect;
		m_hotSpot.x *= newScale2d.x;
		
		scaledNode.localScale = newScale2d;
	}
}
