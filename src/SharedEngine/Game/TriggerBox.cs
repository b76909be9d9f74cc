/*
 * Draws the box collider as a red wire cube. The local-to-world gizmo matrix lets its local center
 * and size follow the object's position, rotation and scale.
 */
using UnityEngine;

namespace SharedEngine.Game
{
    [RequireComponent(typeof(BoxCollider))]
    [AddComponentMenu("CalsaNex/Trigger/Shape/TriggerBox")]
    public sealed class TriggerBox : TriggerCollision
    {
        public void OnDrawGizmos()
        {
            BoxCollider boxCollider = collider as BoxCollider;

            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(boxCollider.center, boxCollider.size);
        }
    }
}
