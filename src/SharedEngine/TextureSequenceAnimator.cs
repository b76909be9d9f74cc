/*
 * Plays flipbook animations: each entry treats a texture as a grid of tiles and moves the
 * material's texture offset to one tile per frame step. The component computes every entry's tile
 * size in Awake and advances all entries on its renderer each Update.
 */
using System;
using System.Collections.Generic;
using Shared.UnityDebug;
using UnityEngine;

namespace SharedEngine
{
	[Serializable]
	public class TextureSequenceAnimation
	{
		public int m_tileX = 1;

		public int m_tileY = 1;

		public int m_fps = 10;

		public string m_textureName = "";

		private Vector2 m_size = Vector2.zero;

		private int m_lastIndex = -1;

		/// <summary>
		/// Must run before Update, because m_size starts at zero. For example, a 4 by 2 grid gives
		/// a tile size of (0.25, 0.5).
		/// </summary>
		public void ApplyTile()
		{
			m_size = new Vector2(1f / (float)m_tileX, 1f / (float)m_tileY);
		}

		public void Update(Renderer renderer)
		{
			// The frame index comes from the time since level load and wraps over the tile count.
			// For example, at 10 fps in a 4 by 2 grid, 1.25 s gives 12 % 8 = 4, which is column 0,
			// row 1, offset (0, 1 - 0.5 - 0.5 = 0). Rows are counted down from the top of the
			// texture.
			int num = (int)(Time.timeSinceLevelLoad * (float)m_fps) % (m_tileX * m_tileY);
			if (num != m_lastIndex)
			{
				int num2 = num % m_tileX;
				int num3 = num / m_tileX;
				Vector2 value = new Vector2((float)num2 * m_size.x, 1f - m_size.y - (float)num3 * m_size.y);
				renderer.material.SetTextureOffset(m_textureName, value);
				renderer.material.SetTextureScale(m_textureName, m_size);
				m_lastIndex = num;
			}
		}
	}

	[AddComponentMenu("Effect/TextureSequenceAnimator")]
	public class TextureSequenceAnimator : MonoBehaviour
	{
		public List<TextureSequenceAnimation> m_textureSequenceAnimation = new List<TextureSequenceAnimation>();

		public bool m_isApplyAtRunTime;

		public void Awake()
		{
			Log.Error(null != base.renderer, "(TextureSequenceAnimator.Awake) TextureSequenceAnimators 컴포넌트는 Renderer 컴포넌트를 갖고 있어야 작동하는 컴퍼넌트입니다.");
			m_textureSequenceAnimation.ForEach(delegate(TextureSequenceAnimation rhs)
			{
				rhs.ApplyTile();
			});
		}

		public void Update()
		{
			// In the editor with this flag set, tile sizes are recomputed every frame, so
			// tile-count edits in the inspector take effect while playing.
			if (Application.isEditor && m_isApplyAtRunTime)
			{
				m_textureSequenceAnimation.ForEach(delegate(TextureSequenceAnimation rhs)
				{
					rhs.ApplyTile();
				});
			}
			m_textureSequenceAnimation.ForEach(delegate(TextureSequenceAnimation rhs)
			{
				rhs.Update(base.renderer);
			});
		}
	}
}
