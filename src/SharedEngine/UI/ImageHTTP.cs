/*
 * Shows an image fetched over HTTP in place of an existing atlas image. Initialize copies the
 * first atlas piece of an ImageOne into a new private atlas under the URL as its key, then queues
 * this compositor with ImageHTTPLoader unless it is already loaded. CreateImageElements keeps
 * exactly one image element built from that piece. While loading is pending, it also records each
 * requesting renderer in UIRendererList.
 */
using Shared.Helper;
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.UI
{
    public sealed class ImageHTTP : ImageCompositor
    {
        private string m_url = "";
        private List< UIRenderer > m_uiRendererLIst = new List< UIRenderer >();
        private bool m_isLoaded = false;

        public string URL
        {
            get
            {
                return m_url;
            }

            set
            {
                m_url = value;
            }
        }

        public bool IsLoaded
        {
            get
            {
                return m_isLoaded;
            }

            set
            {
                m_isLoaded = value;
            }
        }

        public List< UIRenderer > UIRendererList
        {
            get
            {
                return m_uiRendererLIst;
            }
        }

        public override void Initialize( params object[] parameters )
        {
            // parameters[0] must be an ImageOne with at least one atlas piece name; only the first
            // piece is used.
            ImageOne imageOne = parameters[ 0 ] as ImageOne;

            //imageOne의 AtlasPiece 하나를 가로챔.
            string atlasPieceName = imageOne.AtlasPieceNames[ 0 ];
            AtlasPiece atlasPiece = imageOne.ImageAtlas.RetrieveAtlasPiece( atlasPieceName );

            // The copied piece takes m_url as its name, so URL must be set before Initialize for
            // the later lookups by m_url to find it.
            AtlasPiece interceptAtlasPiece = new AtlasPiece( m_url, atlasPiece );

            // 우리꺼
            m_imageAtlas = ScriptableObject.CreateInstance< ImageAtlas >();
            m_imageAtlas.AddAtlasPiece( interceptAtlasPiece );

            LoadImage();
        }

        /// <summary>
        /// Queues this compositor with the loader only while IsLoaded is false; once it is true,
        /// the call does nothing.
        /// </summary>
        private void LoadImage()
        {
            if ( m_isLoaded )
            {
                return;
            }

            ImageHTTPLoader.PushImageCompositiorToLoader( this );
        }

        public override void CreateImageElements( ref Transform parent, ref List< ImageElement > imageElements, UIRenderer uiRenderer )
        {
            Shared.UnityDebug.Log.Error( null != uiRenderer, "UIRenderer가 Null값 이어선 아니아니 아니되오." );

            AtlasPiece atlasPiece = m_imageAtlas.RetrieveAtlasPiece( m_url );

            // Element 0 is created when the list is empty, replaced when it is null, and otherwise
            // has its mesh rebuilt from the piece.
            if ( 0 == imageElements.Count )
            {
                ImageElement imageElement = Game.AssetManager.ImageElement.Retrieve( atlasPiece, parent );
                imageElements.Add( imageElement );
            }
            else if ( null == imageElements[ 0 ] )
            {
                Shared.UnityDebug.Log.Error( string.Format( "ImageElement is NULL, Index : {0}", 0 ) );
                ImageElement imageElement = Game.AssetManager.ImageElement.Retrieve( atlasPiece, parent );
                imageElements[ 0 ] = imageElement;
            }
            else
            {
                ImageElement imageElement = imageElements[ 0 ];
                imageElement.GenerateMesh( atlasPiece );
            }

            // Example: three elements come in; element 0 is rebuilt, and elements 1 and 2 are
            // restored, nulled and then removed by RemoveAll, so one element remains.
            for ( int index = 1; index < imageElements.Count; ++index )
            {
                imageElements[ index ].Restore();
                imageElements[ index ] = null;
            }

            imageElements.RemoveAll( rhs => null == rhs );

            // Renderers are recorded only before loading completes; a renderer that calls more
            // than once is added more than once.
            if ( false == m_isLoaded )
            {
                m_uiRendererLIst.Add( uiRenderer );
            }
        }

        /**
        @fn         SetRect()
        @brief      UI의 Rectangle을 설정합니다.
        @param      rect
        @param      imageElements
        */
        public override void SetRect( ref UIRect rect, ref List< ImageElement > imageElements, UIRenderer uiRenderer = null )
        {
            // Only element 0 gets the rectangle; with no elements, it logs at info level and
            // returns.
            if ( 0 == imageElements.Count )
            {
                Shared.UnityDebug.Log.Info( "(ImageCompositorOne) ImageElement Count가 0입니다.");
                return;
            }

            imageElements[ 0 ].SetRect( rect );
        }
    }
}
