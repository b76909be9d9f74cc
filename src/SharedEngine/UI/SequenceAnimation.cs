/*
 * Plays a flipbook from a grid texture. ApplyTile must run first to set the UV size of each frame;
 * Update then picks a frame from the level time.
 */
using System;
using UnityEngine;

namespace SharedEngine.UI
{
	[Serializable]
	public class SequenceAnimation
	{
		public int m_tileX = 1;
		public int m_tileY = 1;
		public int m_fps = 10;
		public string m_textureName = "";

		public void ApplyTile()
		{
			m_size = new Vector2(1.0f / m_tileX, 1.0f / m_tileY);
		}

		Vector2 m_size;

		int m_lastIndex;
		
		public void Update(Renderer renderer)
		{
			int index = (int)(Time.timeSinceLevelLoad * m_fps) % (m_tileX * m_tileY);

			if (index != m_lastIndex)
			{
				int x = index % m_tileX;
				int y = index / m_tileX;

				// With 4x2 tiles, frame 5 is column 1, row 1, giving an offset of (0.25, 0). Rows
				// count down from the top.
				Vector2 offset = new Vector2(x * m_size.x, 1.0f - m_size.y - y * m_size.y);
				renderer.material.SetTextureOffset(m_textureName, offset);
				renderer.material.SetTextureScale(m_textureName, m_size);
				m_lastIndex = index;
			}
		}
	}
}
