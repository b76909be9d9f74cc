/*
 * Holds a serializable snapshot of a UI element's positions, scale, rotation angles, colour and
 * rect; Clone copies another snapshot into this one.
 */
using UnityEngine;

namespace SharedEngine.UI
{
	[System.Serializable]
	public class UITransform
	{
		public Vector3		position = new Vector3();
		public Vector3		childPosition = new Vector3();
		public Vector3		scale;
		public float		rotationX;
		public float		rotationY;
		public float		rotationZ;
		public Color		color = new Color();
		public UIRect		rect;

		public void
		Clone(UITransform src)
		{
			position = src.position;
			childPosition = src.childPosition;		
			scale = src.scale;		
			rotationX = src.rotationX;
			rotationY = src.rotationY;
			rotationZ = src.rotationZ;
			color = src.color;
			// The other fields are structs and copy by value, while the rect is rebuilt from the
			// source so the two snapshots do not share one UIRect.
			rect = new UIRect( src.rect );			
		}
	}
}
