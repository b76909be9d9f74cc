/*
 * Lays out a nine-slice frame: four bar sizes split a rectangle into a centre, four edges and four
 * corners, and one image element per atlas piece is sized to the matching slice.
 * CreateImageElements makes the element list match m_atlasPieceNames by reusing, replacing or
 * releasing elements. SetRect then recomputes the slices into the shared m_rects buffer and
 * applies them by index. DrawPreview uses the same buffer to draw the pieces with immediate-mode
 * GUI, so piece i must be listed in the slice order that CalculateRectSize writes.
 */
using Shared.UnityDebug;
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.UI
{
    public sealed class ImageFrame : ImageCompositor
    {
        /// <summary>
        /// Nine slice rectangles reused on every layout, which SetRect and DrawPreview both
        /// overwrite. The index order is centre first, then around from bottom-left to
        /// bottom-centre, and it must match the order of the atlas piece names.
        /// </summary>
        private UIRect[] m_rects = new UIRect[] { new UIRect(), new UIRect(), new UIRect(), new UIRect(), new UIRect(), new UIRect(), new UIRect(), new UIRect(), new UIRect() };

        public float topBarHeight;
        public float bottomBarHeight;
        public float leftBarWidth;
        public float rightBarWidth;

        public override void Initialize(params object[] parameters)
        {
        }

        public override void CreateImageElements(ref Transform parent, ref List<ImageElement> imageElements, UIRenderer uiRenderer = null)
        {
            // Walks the piece names so element i shows piece i. A missing element is appended, a
            // null slot is logged and refilled, and an existing element gets the new piece's mesh.
            for (int i = 0; i < m_atlasPieceNames.Length; ++i)
            {
                AtlasPiece atlasPiece = m_imageAtlas.RetrieveAtlasPiece(m_atlasPieceNames[i]);

                if (i >= imageElements.Count)
                {
                    ImageElement imageElement = Game.AssetManager.ImageElement.Retrieve(atlasPiece, parent);
                    imageElements.Add(imageElement);
                }
                else if (null == imageElements[i])
                {
                    Log.Error(string.Format("ImageElement is NULL, Index : {0}", i));

                    ImageElement imageElement = Game.AssetManager.ImageElement.Retrieve(atlasPiece, parent);
                    imageElements[i] = imageElement;
                }
                else
                {
                    ImageElement imageElement = imageElements[i];
                    imageElement.GenerateMesh(atlasPiece);
                }


            }

            // Elements beyond the piece count are restored and nulled first, then removed in one
            // pass, so indices stay valid while this loop runs.
            for (int i = m_atlasPieceNames.Length; i < imageElements.Count; ++i)
            {
                imageElements[i].Restore();
                imageElements[i] = null;
            }
            imageElements.RemoveAll((rhs) => { return null == rhs; });
        }

        public override void SetRect(ref UIRect rect, ref List<ImageElement> imageElements, UIRenderer uiRenderer = null)
        {
            UpdateImageElementsSize(rect, imageElements);
        }

        /// <summary>
        /// Rounds the rectangle, then truncates each edge to int. With X 0, width 100, leftBarWidth
        /// 10 and rightBarWidth 20, the columns split at 0, 10, 80 and 100. Bottom bars start at Y
        /// and top bars end at YMax.
        /// </summary>
        private void CalculateRectSize(UIRect rect)
        {
            rect.RoundRect();

            int startX = (int)rect.X;
            int startXWithLeft = (int)(rect.X + leftBarWidth);
            int endXWithRight = (int)(rect.XMax - rightBarWidth);
            int endX = (int)rect.XMax;
            int startY = (int)rect.Y;
            int startYWithBottom = (int)(rect.Y + bottomBarHeight);
            int endYWithTop = (int)(rect.YMax - topBarHeight);
            int endY = (int)rect.YMax;

            // 중앙
            m_rects[0].SetRect(startXWithLeft, startYWithBottom, endXWithRight, endYWithTop);
            // 하단 좌측
            m_rects[1].SetRect(startX, startY, startXWithLeft, startYWithBottom);
            // 좌측
            m_rects[2].SetRect(startX, startYWithBottom, startXWithLeft, endYWithTop);
            // 상단 좌측
            m_rects[3].SetRect(startX, endYWithTop, startXWithLeft, endY);
            // 상단 중앙
            m_rects[4].SetRect(startXWithLeft, endYWithTop, endXWithRight, endY);
            // 상단 우측
            m_rects[5].SetRect(endXWithRight, endYWithTop, endX, endY);
            // 우측
            m_rects[6].SetRect(endXWithRight, startYWithBottom, endX, endYWithTop);
            // 하단 우측
            m_rects[7].SetRect(endXWithRight, startY, endX, startYWithBottom);
            // 하단 중앙
            m_rects[8].SetRect(startXWithLeft, startY, endXWithRight, startYWithBottom);
        }

        private void UpdateImageElementsSize(UIRect rect, List<ImageElement> imageElements)
        {
            CalculateRectSize(rect);

            // Expects no more than nine elements, because each index reads m_rects.
            for (int i = 0; i < imageElements.Count; ++i)
            {
                imageElements[i].SetRect(m_rects[i]);
            }
        }

        /// <summary>
        /// Calls GUI.DrawTextureWithTexCoords, so it only works while Unity is processing OnGUI. A
        /// piece that cannot be found is skipped but keeps its slice index.
        /// </summary>
        public void DrawPreview(UIRect rect)
        {
            CalculateRectSize(rect);

            for (int i = 0; i < m_atlasPieceNames.Length; ++i)
            {
                string pieceName = m_atlasPieceNames[i];
                AtlasPiece atlasPiece = m_imageAtlas.RetrieveAtlasPiece(pieceName);
                if (null == atlasPiece)
                    continue;

                var calculatedRect = m_rects[i];
                GUI.DrawTextureWithTexCoords(new Rect(calculatedRect.XMin, calculatedRect.YMin, calculatedRect.Width, calculatedRect.Height)
                    , atlasPiece.material.mainTexture
                    , new Rect(atlasPiece.uvRect.XMin, atlasPiece.uvRect.YMin, atlasPiece.uvRect.Width, atlasPiece.uvRect.Height));
            }
        }

    }
}
