/*
 * Draws the sphere collider as a red wire sphere in the Scene view, using the object's
 * local-to-world matrix so position, rotation and scale match the collider.
 */
using UnityEngine;

namespace SharedEngine.Game
{
	[AddComponentMenu("CalsaNex/Trigger/Shape/TriggerSphere")]
	[RequireComponent(typeof(SphereCollider))]
	public sealed class TriggerSphere : TriggerCollision
	{
		public void OnDrawGizmos()
		{
			SphereCollider collider = base.collider as SphereCollider;
			
			Gizmos.matrix = transform.localToWorldMatrix;
			Gizmos.color = Color.red;
			
			Gizmos.DrawWireSphere(collider.center, collider.radius);
		}
	}
}
