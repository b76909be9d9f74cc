/*
 * Image source whose single atlas piece refers to a URL and is filled by an HTTP loader.
 * Initialize copies a template piece into a new atlas keyed by the URL and queues this object with
 * PD_ImageHTTPLoader unless it is already loaded. GetRenderInfo records the elements that ask for
 * rendering until loading finishes.
 */
using Shared;
using System.Collections.Generic;

namespace SharedEngine.UI
{
    public sealed class PD_ImageHTTP : PD_ImageBase
    {
        private string m_url = "";
        private bool m_isLoaded = false;
        private List<PD_UIElement> m_uiElements = new List<PD_UIElement>();

        public string URL { get { return m_url; } set { m_url = value; } }
        public bool IsLoaded { get { return m_isLoaded; } set { m_isLoaded = value; } }
        public List<PD_UIElement> UIElements { get { return m_uiElements; } }

        public override void Initialize(params object[] parameters)
        {
            // Expects a PD_ImageOne as the first parameter and uses its first piece. URL must be
            // set before this call, because the new piece is keyed by it.
            PD_ImageOne imageOne = parameters[0] as PD_ImageOne;
            string atlasPieceName = imageOne.AtlasPieceNames[0];
            AtlasPiece atlasPieceOne = imageOne.ImageAtlas.RetrieveAtlasPiece(atlasPieceName);
            
            m_imageAtlas = UnityEngine.ScriptableObject.CreateInstance<PD_ImageAtlas>();

            AtlasPiece httpAtlasPiece = new AtlasPiece(m_url, atlasPieceOne);
            m_imageAtlas.AddAtlasPiece(httpAtlasPiece);

            LoadImage();

            m_atlasPieces = new List<AtlasPiece>();
            m_atlasPieces.Add(httpAtlasPiece);
        }

        private void LoadImage()
        {
            if(m_isLoaded) return;
            PD_ImageHTTPLoader.PushImageCompositiorToLoader(this);
        }

        public override void GetRenderInfo(PD_ImageQuads imageQuads, PD_UIElement uiElement = null)
        {
            Shared.UnityDebug.Log.Error(null != uiElement, "UIRenderer가 Null값 이어선 아니아니 아니되오.");
            AtlasPiece atlasPiece = m_imageAtlas.RetrieveAtlasPiece(m_url);
            // The same element is added again on every call made before loading finishes.
            if(!m_isLoaded) m_uiElements.Add(uiElement);
            imageQuads.SetAtlasPieces(m_atlasPieces);
        }

        public override void SetRect(UIRect rect, PD_ImageQuads imageQuads, PD_UIElement uiElement = null)
        {
            // Only quad 0 is sized, matching the single piece.
            imageQuads.SetRect(0, rect.x, rect.y, rect.width, rect.height);
        }
    }
}
