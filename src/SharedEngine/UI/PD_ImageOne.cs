/*
 * Image that draws a single atlas piece, the first entry of m_atlasPieceNames. Initialize resolves
 * that piece once at runtime and again on every call in the editor. GetRenderInfo hands the quads
 * the piece list, or null when the name equals Empty. SetRect sizes quad 0, and DrawPreview draws
 * the piece with IMGUI.
 */
using System.Collections.Generic;
using UnityEngine;
using Shared;
using SharedEngine.Tables;

namespace SharedEngine.UI
{
    public sealed class PD_ImageOne : PD_ImageBase
    {
        public override void Initialize(params object[] parameters)
        {
            if (null == m_atlasPieces)
            {
                m_atlasPieces = new List<AtlasPiece>();

                // At least one name is required; only index 0 is ever used.
                AtlasPiece atlasPiece = m_imageAtlas.RetrieveAtlasPiece(m_atlasPieceNames[0]);
                m_atlasPieces.Add(atlasPiece);
            }


            // In the editor the list is rebuilt on every call, even right after the first build
            // above, so changes to the atlas show up.
            if (Application.isEditor)
            {
                m_atlasPieces.Clear();

                AtlasPiece atlasPiece = m_imageAtlas.RetrieveAtlasPiece(m_atlasPieceNames[0]);
                m_atlasPieces.Add(atlasPiece);
            }
        }

        public override void GetRenderInfo(PD_ImageQuads imageQuads, PD_UIElement uiElement)
        {
            // A name equal to Empty renders nothing by passing null pieces.
            if (Empty == name)
            {
                imageQuads.SetAtlasPieces(null);
                return;
            }

            imageQuads.SetAtlasPieces(m_atlasPieces);
        }

        public override void SetRect(UIRect rect, PD_ImageQuads imageQuads, PD_UIElement uiElement)
        {
            // The single quad, index 0, takes the whole rect.
            imageQuads.SetRect(0, rect.x, rect.y, rect.width, rect.height);
        }

        public void DrawPreview(Rect rect)
        {
            string abbreviation = AtlasPieceNames[0];

            PD_ImageAtlas imageAtlas = ImageAtlas;
            AtlasPiece atlasPiece = imageAtlas.RetrieveAtlasPiece(abbreviation);
            // The destination starts at the rect's corner but takes its size from the piece's
            // vertRect, not from the rect.
            GUI.DrawTextureWithTexCoords(
                new Rect(
                rect.xMin,
                rect.yMin,
                atlasPiece.vertRect.Width,
                atlasPiece.vertRect.Height),
                atlasPiece.material.mainTexture,
                new Rect(
                atlasPiece.uvRect.XMin,
                atlasPiece.uvRect.YMin,
                atlasPiece.uvRect.Width,
                atlasPiece.uvRect.Height));
        }
    }
}
