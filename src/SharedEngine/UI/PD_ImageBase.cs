/*
 * Base for UI images that name pieces of a PD_ImageAtlas: subclasses turn those pieces into quads
 * in GetRenderInfo and lay them out in SetRect. Two static fallback images, Error and EmptyImage,
 * are built on first access and cached in static fields for later calls. Each fallback is a 16x16
 * runtime texture filled with one color, wrapped in a one-piece atlas and handed to a new
 * PD_ImageOne. Error is solid blue and EmptyImage is fully transparent. The indexer maps a
 * position in the piece-name array to a piece by asking the atlas for that name.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

namespace SharedEngine.UI
{
    public abstract class PD_ImageBase : CalsaNexScriptableObject
    {
        /// <summary>
        /// Built by the Error getter on first read and then shared by every caller, so changes to
        /// it are seen everywhere.
        /// </summary>
        private static PD_ImageBase s_errorImage = null;
        private static PD_ImageBase s_empty = null;

        public PD_ImageAtlas m_imageAtlas;
        /// <summary>
        /// Used as both the atlas piece name and the asset name of EmptyImage.
        /// </summary>
        public const string Empty = "empty";

        /// <summary>
        /// Order matters: the indexer resolves index n through the nth name, so image[0] is the
        /// first listed piece.
        /// </summary>
        public string[] m_atlasPieceNames;

        protected List<AtlasPiece> m_atlasPieces;

        public abstract void GetRenderInfo(PD_ImageQuads imageQuads, PD_UIElement uiElement);
        public abstract void SetRect(UIRect rect, PD_ImageQuads imageQuads, PD_UIElement uiElement);

        public static PD_ImageBase Error
        {
            get
            {
                // The texture, material and atlas are created only on this first read; later reads
                // return the cached instance.
                if (null == s_errorImage)
                {
                    const string k_shaderName = "CalsaNex/PD/GUIAlphaBlending";

                    PD_ImageAtlas imageAtlas = ScriptableObject.CreateInstance(typeof(PD_ImageAtlas)) as PD_ImageAtlas;

                    AtlasPiece atlasPiece = new AtlasPiece("Error");
                    Shader shader = Shader.Find(k_shaderName);
                    Material material = new Material(shader);
                    Texture2D texture = new Texture2D(16, 16);

                    // SetPixel only changes the CPU copy; the Apply call below uploads the blue
                    // fill so the material samples it.
                    for (int x = 0; x < texture.width; ++x)
                    {
                        for (int y = 0; y < texture.height; ++y)
                        {
                            texture.SetPixel(x, y, Color.blue);
                        }
                    }

                    texture.Apply();
                    material.mainTexture = texture;

                    // The UV rect is built from (1, 1) and the vertex rect from (128, 128), so the
                    // one piece maps the whole texture onto a 128-unit quad.
                    atlasPiece.uvRect = new UIRect(1.0f, 1.0f);
                    atlasPiece.vertRect = new UIRect(128, 128);
                    atlasPiece.material = material;

                    imageAtlas.AddAtlasPiece(atlasPiece);

                    // The atlas and piece names are assigned before Initialize(null), so
                    // initialization sees the single "Error" piece.
                    s_errorImage = ScriptableObject.CreateInstance(typeof(PD_ImageOne)) as PD_ImageOne;
                    s_errorImage.ImageAtlas = imageAtlas;
                    s_errorImage.AtlasPieceNames = new string[] { "Error" };
                    s_errorImage.Initialize(null);
                }

                return s_errorImage;
            }
        }

        public static PD_ImageBase EmptyImage
        {
            get
            {
                if (null == s_empty)
                {
                    const string k_shaderName = "CalsaNex/PD/GUIAlphaBlending";
                    PD_ImageAtlas imageAtlas = ScriptableObject.CreateInstance(typeof(PD_ImageAtlas)) as PD_ImageAtlas;

                    AtlasPiece atlasPiece = new AtlasPiece(Empty);
                    Shader shader = Shader.Find(k_shaderName);
                    Material material = new Material(shader);
                    Texture2D texture = new Texture2D(16, 16);

                    for (int x = 0; x < texture.width; ++x)
                    {
                        for (int y = 0; y < texture.height; ++y)
                        {
                            // All four channels are zero, so every pixel is transparent and the
                            // image draws nothing visible.
                            texture.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
                        }
                    }

                    texture.Apply();
                    material.mainTexture = texture;

                    atlasPiece.uvRect = new UIRect(1.0f, 1.0f);
                    atlasPiece.vertRect = new UIRect(128, 128);
                    atlasPiece.material = material;

                    imageAtlas.AddAtlasPiece(atlasPiece);

                    s_empty = ScriptableObject.CreateInstance(typeof(PD_ImageOne)) as PD_ImageOne;
                    s_empty.ImageAtlas = imageAtlas;
                    s_empty.AtlasPieceNames = new string[] { Empty };
                    s_empty.Initialize(null);
                    // Only the empty fallback gets an asset name; the error fallback keeps the
                    // default one.
                    s_empty.name = Empty;
                }

                return s_empty;
            }
        }

        public PD_ImageAtlas ImageAtlas
        {
            get
            {
                return m_imageAtlas;
            }

            set
            {
                m_imageAtlas = value;
            }
        }

        public string[] AtlasPieceNames
        {
            get
            {
                return m_atlasPieceNames;
            }

            set
            {
                m_atlasPieceNames = value;
            }
        }

        /// <summary>
        /// The index must be below the number of piece names; the check is reported through
        /// Shared.UnityDebug.Log.Error before the lookup.
        /// </summary>
        public AtlasPiece this[int index]
        {
            get
            {
                Shared.UnityDebug.Log.Error(index < m_atlasPieceNames.Length, string.Format("this[int index] index {0} 값이 유효하지 않습니다.", index));
                // The lookup goes by name, so the result is whatever piece the atlas currently
                // holds under that name.
                return m_imageAtlas.RetrieveAtlasPiece(m_atlasPieceNames[index]);
            }
        }
    }
}
