/*
 * Runs each texture sequence animation on this object's renderer. Awake sizes the tiles of every
 * entry once, and Update advances every entry each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Shared.UnityDebug;

namespace SharedEngine.UI
{
	[RequireComponent(typeof(UIRenderer))]
	[AddComponentMenu("UI/SequenceAnimator ")]
	public class SequenceAnimator : MonoBehaviour
	{
		public bool m_isApplyAtRunTime;

		public List<TextureSequenceAnimation> m_textureSequenceAnimation = new List<TextureSequenceAnimation>();

		public void Awake()
		{
			Log.Error( null != renderer, "(TextureSequenceAnimator.Awake) TextureSequenceAnimators 컴포넌트는 Renderer 컴포넌트를 갖고 있어야 작동하는 컴퍼넌트입니다." );

			m_textureSequenceAnimation.ForEach( delegate( TextureSequenceAnimation rhs ) 
			{
				rhs.ApplyTile();
			});
		}

		public void Update()
		{
			// Only in the editor, and only when m_isApplyAtRunTime is set, the tiles are sized
			// again every frame before advancing.
			if (Application.isEditor && m_isApplyAtRunTime)
			{
				m_textureSequenceAnimation.ForEach(delegate(TextureSequenceAnimation rhs)
				{
					rhs.ApplyTile();
				});
			}

			m_textureSequenceAnimation.ForEach( delegate( TextureSequenceAnimation rhs ) 
			{
				rhs.Update( renderer );
			});
		}
	}
}
