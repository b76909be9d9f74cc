/*
 * A Renderable whose graphic-option and post-awake hooks are both empty, so these inherited calls
 * do nothing for particles.
 */
using UnityEngine;
using SharedEngine;
using Shared.Data;
using Shared.Helper;

namespace SharedEngine
{
    public sealed class ParticleRenderable : Renderable
    {
        public override void ApplyGraphicOption()
        {
        }
        
        public override void OnPostAwake()
        {
        }
    }
}
