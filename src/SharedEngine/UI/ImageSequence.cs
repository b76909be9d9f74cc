/*
 * Image compositor that draws only one atlas piece, the first named one, into a single image
 * element, reusing an existing element when it can and releasing any extra ones.
 */
using System;
using UnityEngine;
using Shared;
using System.Collections.Generic;

namespace SharedEngine.UI
{
	[Serializable]
	public sealed class ImageSequence : ImageCompositor
	{	
		public int m_tileX;
		public int m_tileY;

		//**	Overridden Methods	**//	

		public override void Initialize(params object[] parameters)
		{
		}
		
		public override void CreateImageElements(ref Transform parent, ref List<ImageElement> imageElements, UIRenderer uiRenderer = null)
		{
            // Only the first entry of m_atlasPieceNames is looked up, so any later names have no
            // effect here.
            AtlasPiece tAtlasPiece = m_imageAtlas.RetrieveAtlasPiece(m_atlasPieceNames[0]);

			// An empty list gets a newly retrieved element, while an existing first element is
			// kept and has its mesh rebuilt from the piece.
			if (imageElements.Count == 0) {
				ImageElement tImageElement = Game.AssetManager.ImageElement.Retrieve(tAtlasPiece, parent);
				imageElements.Add(tImageElement);
			} else {
				ImageElement tImageElement = imageElements[0];
				tImageElement.GenerateMesh(tAtlasPiece);
			}

			// Extras are nulled rather than removed inside the loop so indices don't shift, and
			// RemoveAll compacts afterwards; with three elements, indices 1 and 2 are restored and
			// one element remains.
			for (int i = 1; i < imageElements.Count; ++i)
			{
				imageElements[i].Restore();
                imageElements[i] = null;
			}

			// Nuke null references.
			imageElements.RemoveAll(rhs => rhs == null);
		}

		public override void SetRect(ref UIRect rect, ref List<ImageElement> imageElements, UIRenderer uiRenderer = null)
		{
		}
	}
}
