/*
 * Sector component that registers itself with the World singleton once its post-awake hook runs;
 * its other lifecycle hooks do nothing.
 */
using UnityEngine;

namespace SharedEngine.Game
{
    [AddComponentMenu("CalsaNex/World/OneSector")]
    public class OneSector : Sector
    {
        public override void OnPreAwake()
        {

        }

        public override void OnPostAwake()
        {
            // Registration waits until after awake, so World.Instance is reached only at that
            // point.
            World.Instance.AddSector(this);
        }

        public override void OnPreStart()
        {

        }

        public override void OnPostStart()
        {
            
        }
    }
}
