using UnityEngine;

namespace SharedEngine.UI
{
	[System.Serializable]
	public class PD_UITransform
	{
		public Vector3		position = new Vector3();
		public Vector3		offset = new Vector3();
		public Vector3		scale;
		public Vector3		rotation = new Vector3();
		public Color		color = new Color();
		public UIRect		rect;

		public void
		Clone(PD_UITransform src)
		{
			position = src.position;
			offset = src.offset;		
			scale = src.scale;		
			rotation = src.rotation;
			color = src.color;
			// Rect is copied into a new object, while the other fields are value types, so the
			// clone shares no state with the source.
			rect = new UIRect( src.rect );			
		}
	}
}
