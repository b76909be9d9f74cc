/*
 * Draws the attached collider's bounds as a solid yellow box in the editor scene view, with the
 * gizmo matrix set to this object's transform.
 */
using UnityEngine;

namespace SharedEngine.Game
{
    [RequireComponent(typeof(MeshCollider))]
    [AddComponentMenu("CalsaNex/Trigger/Shape/TriggerMesh")]
    public sealed class TriggerMesh : TriggerCollision
    {
        public void OnDrawGizmos()
        {
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.color = Color.yellow;
            Bounds bounds = collider.bounds;
            Gizmos.DrawCube(bounds.center, bounds.size);
        }
    }
}
