/*
 * Holds the settings for a single move event as public fields on a scriptable object; Initialize
 * accepts parameters but does nothing with them.
 */
using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// 이동 이벤트
	/// </summary>
	public sealed class MoveEvent : CalsaNexScriptableObject 
	{
		public override void Initialize (params object [] parameters)
		{

		}

		public bool isRotateDirection;

		public AnimationCurve moveCurve;
		public GameObject target;
		public float distance;
		public Vector3 direction;
		public float lifeTime;
		public bool isAutoDestroy;
		public float weight;
	}
}
