/*
 * Draws one atlas piece, the first name in m_atlasPieceNames, with at most one ImageElement.
 * CreateImageElements reuses or creates element 0 and returns any extra elements, and SetRect then
 * sizes that single element.
 */
using System;
using System.Collections.Generic;
using SharedEngine.Game;
using UnityEngine;
using Shared.UnityDebug;

namespace SharedEngine.UI
{
    public sealed class ImageOne : ImageCompositor
    {
        public override void Initialize(params object[] parameters)
        {

        }

        public override void CreateImageElements(ref Transform parent, ref List<ImageElement> imageElements, UIRenderer uiRenderer = null)
        {
            // Only the first piece name is used, because this compositor draws a single image.
            AtlasPiece atlasPiece = m_imageAtlas.RetrieveAtlasPiece(m_atlasPieceNames[0]);

            // An empty list gets a newly retrieved element. A null first slot is logged and
            // replaced. An existing element just rebuilds its mesh for the piece.
            if (0 == imageElements.Count)
            {
                // NOTE : imageElements의 Count가 0이므로 새로 설정해준다.
                ImageElement imageElement = AssetManager.ImageElement.Retrieve(atlasPiece, parent);
                imageElements.Add(imageElement);
            }
            else if (null == imageElements[0])
            {
                Log.Error(string.Format("ImageElement is NULL, Index : {0}",0));
                ImageElement imageElement = AssetManager.ImageElement.Retrieve(atlasPiece, parent);
                imageElements[0] = imageElement;
            }
            else
            {
                ImageElement imageElement = imageElements[0];
                imageElement.GenerateMesh(atlasPiece);
            }

            // NOTE : ImageOne에서는 Count가 1보다 클 수 없지만, 혹시 모르니까.
            for (int i = 1; i < imageElements.Count; ++i)
            {
                // Extra elements are returned and nulled rather than removed inside the loop,
                // which keeps the indices stable.
                imageElements[i].Restore();
                imageElements[i] = null;
            }

            // Compacts the list. For example, three elements become one: indices 1 and 2 are
            // restored and nulled, leaving a count of 1.
            imageElements.RemoveAll(delegate(ImageElement rhs)
            {
                return null == rhs;
            });
        }

        public override void SetRect(ref UIRect rect, ref List<ImageElement> imageElements, UIRenderer uiRenderer = null)
        {
            // With no element there is nothing to size, so this logs and returns.
            if (0 == imageElements.Count)
            {
                Log.Info("(ImageCompositorOne) ImageElement Count가 0입니다.");
                return;
            }

            imageElements[0].SetRect(rect);
        }
    }
}
