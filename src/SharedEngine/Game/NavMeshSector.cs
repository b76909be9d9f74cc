/*
 * Sector backed by the navmesh. It registers itself with World after awake, and it picks or clamps
 * positions on the navmesh with NavMesh.Raycast using area mask 1.
 */
using System;
using SharedEngine.Game;
using UnityEngine;
namespace SharedEngine.Game
{
    [AddComponentMenu("CalsaNex/World/NavMeshSector")]
    public class NavMeshSector : Sector
    {
        override public Vector3 GetRandomPosition(Vector3 origin, float range)
        {
            // The offset is a random point inside a sphere of radius range with y zeroed, so it
            // lies at most range away horizontally.
            Vector3 randomPosition = UnityEngine.Random.insideUnitSphere * range;
            randomPosition.y = 0;

            Vector3 destPosition = origin + randomPosition;

            NavMeshHit hit;
            NavMesh.Raycast(origin, destPosition, out hit, 1);

            return hit.position;
        }

        public Vector3 GetRandomPosition(Vector3 origin, float minRange, float maxRange)
        {
            // Adds a point on a sphere of radius minRange to a point inside a sphere of radius
            // maxRange, each with y zeroed, giving a horizontal offset of at most minRange +
            // maxRange. The result is then clamped with GetValidPos.
            Vector3 randomPosition = UnityEngine.Random.onUnitSphere * minRange;
            Vector3 randomPosition2 = UnityEngine.Random.insideUnitSphere * maxRange;

            randomPosition.y = 0;
            randomPosition2.y = 0;

            Vector3 destPosition = Vector3.zero;
            destPosition = origin + randomPosition + randomPosition2;
            Vector3 validPos = GetValidPos(origin, destPosition);


            return validPos;
        }

        override public void OnPreAwake()
        {
        }

        override public void OnPostAwake()
        {
            World.Instance.AddSector(this);
        }

        override public void OnPreStart()
        {
        }

        override public void OnPostStart()
        {
        }

        public Vector3 GetValidPos(Vector3 src, Vector3 dest)
        {
            // Returns dest when the straight navmesh path from src is clear, and otherwise the
            // point where it is blocked. Raycast below does the same.
            Vector3 validPos = dest;

            NavMeshHit hit;
            if (NavMesh.Raycast(src, dest, out hit, 1))
            {
                validPos = hit.position;
            }

            return validPos;
        }

        public Vector3 Raycast(Vector3 src, Vector3 dest)
        {
            Vector3 validPos = dest;

            NavMeshHit hit;
            if (NavMesh.Raycast(src, dest, out hit, 1))
            {
                validPos = hit.position;
            }

            return validPos;
        }
    }
}
