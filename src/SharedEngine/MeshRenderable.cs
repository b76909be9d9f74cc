/*
 * Mesh-backed Renderable that ignores graphic options and syncs renderer.enabled after awake.
 */
using UnityEngine;

namespace SharedEngine
{
	public sealed class MeshRenderable : Renderable
	{
		public override void ApplyGraphicOption()
		{
			// void
		}

		public override void OnPostAwake()
		{
			renderer.enabled = m_isRenderable;
		}
	}
}
