using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Shared.UnityDebug;

namespace SharedEngine.UI
{
    /// <summary>
    /// ImageElement를 만들어서 최종 UI 이미지가 출력되는 데에 도와주는 Compositor 클래스.
    /// (Strategy Pattern 적용)
    /// 용도에 따라 원하는 로직대로 ImageCompositor(Strategy interface)를 상속받아서 확장할 수 있다.
    /// </summary>
    public abstract class ImageCompositor : CalsaNexScriptableObject
    {
        /// <summary>
        /// 에러 statment 의 ImageCompositor
        /// </summary>
        public static ImageCompositor s_errorImageCompositor = null;

        /// <summary>
        /// Compositor가 출력하는 이미지의 atlas
        /// </summary>
        public ImageAtlas m_imageAtlas = null;

        /// <summary>
        /// Compositor가 만드는 ImageElement를 만드는 데 사용되는 AtlasPiece의 이름들
        /// </summary>
        public string[] m_atlasPieceNames = null;

        /// <summary>
        /// ImageElement가 사용할 transform을 갖는 gameObject가 있어야 한다.
        /// </summary>        
        public abstract void CreateImageElements(ref Transform parent, ref List<ImageElement> imageElements, UIRenderer uiRenderer = null);

        /// <summary>
        /// 해당 Compostior가 생성하는 이미지의 크기를 설정한다.
        /// </summary>        
        public abstract void SetRect(ref UIRect rect, ref List<ImageElement> imageElements, UIRenderer uiRenderer = null);

        /// <summary>
        /// 이미지가 없을 때에 설정하는 Image Compositor이다.
        /// Asset이 null인 경우 설정된다.
        /// </summary>
        public static ImageCompositor Error
        {
            get
            {
                // Built lazily once and kept in a static, so every missing asset shares the same
                // solid blue placeholder.
                if (null == s_errorImageCompositor)
                {        
                    ImageAtlas error_atlas = ScriptableObject.CreateInstance(typeof(ImageAtlas)) as ImageAtlas;

                    AtlasPiece err_atlas_piece = new AtlasPiece("Error");
                    Shader err_shader = Shader.Find("CalsaNex/GUI2DAlphaBlending");
                    Material err_material = new Material(err_shader);
                    Texture2D err_texture = new Texture2D(32, 32);

                    for (int i = 0; i < err_texture.width; ++i)
                    {
                        for (int j = 0; j < err_texture.height; ++j)
                        {
                            err_texture.SetPixel(i, j, Color.blue);
                        }
                    }
                    err_texture.Apply();

                    err_material.mainTexture = err_texture;                    
                    // UV rect 1 by 1 covers the whole 32 by 32 texture, stretched over a 128 by
                    // 128 quad.
                    err_atlas_piece.uvRect = new UIRect(1, 1);                    
                    err_atlas_piece.vertRect = new UIRect(128, 128);
                    err_atlas_piece.material = err_material;

                    error_atlas.AddAtlasPiece(err_atlas_piece);

                    s_errorImageCompositor = ScriptableObject.CreateInstance(typeof(ImageOne)) as ImageOne;
                    // The piece name must match the name given to the AtlasPiece above, or
                    // retrieval from the atlas fails.
                    s_errorImageCompositor.AtlasPieceNames = new string[] { "Error" };
                    s_errorImageCompositor.ImageAtlas = error_atlas;                    
                }

                return s_errorImageCompositor;
            }
        }

        /// <summary>
        /// The image compositor asset of this name, loaded once through the asset manager; null
        /// when there is none.
        /// </summary>
        public static ImageCompositor Retrieve(string name)
        {
            return Game.AssetManager.ImageCompositor.Retrieve(name);
        }

        public ImageAtlas ImageAtlas
        {
            get { return m_imageAtlas; }
            set { m_imageAtlas = value; }
        }

        public string[] AtlasPieceNames
        {
            get { return m_atlasPieceNames; }
            set { m_atlasPieceNames = value; }
        }

        /// <summary>
        /// ImageAtlas 내부의 이미지 조각들 중 index에 해당하는 AtltasPiece를 반환한다.
        /// </summary>
        public AtlasPiece this[int index]
        {
            get
            {
                // The check only logs; an index past the end still throws on the array access
                // below.
                Shared.UnityDebug.Log.Error(index < m_atlasPieceNames.Length, string.Format("this[int index] index {0} 값이 유효하지 않습니다.", index));

                return m_imageAtlas.RetrieveAtlasPiece(m_atlasPieceNames[index]);                
            }
        }

        /// <summary>
        /// 이 이하의 코드는 CreatImageElements 함수에서 공통으로 쓰이는 로직을 추려서 정리함
        /// CreateImageElements 내에서 사용되는 코드를 메소드로 그대로 추출하였으므로 각각 CreateImageElements의 어떤 부분에 들어가는 코드인지 참고하자
        /// </summary>
        protected void CheckImageElements(List<ImageElement> imageElements)
        {
            // Logs only; an empty or null list does not stop the caller.
            if (null == imageElements || 0 == imageElements.Count)
            {
                Shared.UnityDebug.Log.Info("Invalid : " + name);   
            }
        }
    }
}
