/*
 * A Renderable whose two hooks are empty, leaving only the base class's Awake checks.
 */
using UnityEngine;

namespace SharedEngine
{
    public sealed class TrailRenderable : Renderable
    {
        public override void ApplyGraphicOption()
        {
        }

        public override void OnPostAwake()
        {
        }
    }
}
