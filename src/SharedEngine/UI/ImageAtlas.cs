/*
 * Holds a list of named atlas pieces and the materials they draw with, so compositors can fetch
 * pieces by name. AddAtlasPiece keeps names unique and registers each piece's material once.
 * RetrieveAtlasPiece rebinds the material shaders by name on its first call, then looks the piece
 * up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.UI
{
    /// <summary>
    /// AtlasPiece들을 갖는 ScriptableObject
    /// </summary>
    public sealed class ImageAtlas : ScriptableObject
    {
        public List<AtlasPiece> m_atlasPieceList = new List<AtlasPiece>();
        public List<Material> m_includedMaterials = new List<Material>();
        
        /// <summary>
        /// Set after the first LoadShader pass so later lookups skip the shader rebinding; Clear
        /// leaves this flag and the material list untouched.
        /// </summary>
        private bool m_isLoadedShader = false;

        /// <summary>
        /// ImageAtlas 관련 객체를 리셋하여 초기화한다. ScriptableObject 스태틱 인스턴스의 경우 유니티 엔진의 플레이> 중지 이벤트 후에도 내용이 파기되지 않으므로 지원한다.
        /// </summary>
        public void Clear()
        {
            m_atlasPieceList.Clear();
        }

        public void LoadShader()
        {
            if (m_isLoadedShader) return;

            foreach (Material material in m_includedMaterials)
            {
                // Replaces each material's shader with the one Shader.Find returns for the same
                // shader name.
                material.shader = Shader.Find(material.shader.name);
            }

            m_isLoadedShader = true;
        }

        public void AddAtlasPiece(AtlasPiece atlasPiece)
        {
            // Drops null or destroyed material entries before the Contains check below.
            m_includedMaterials.RemoveAll(rhs => null == rhs);

            // A piece with the same name is removed first, so adding "Error" twice leaves one
            // entry, the latest.
            AtlasPiece original_atlas_piece = m_atlasPieceList.Find(rhs => rhs.name == atlasPiece.name);
            if (original_atlas_piece != null)
            {
                m_atlasPieceList.Remove(original_atlas_piece);
            }

            if (false == m_includedMaterials.Contains(atlasPiece.material))
            {
                m_includedMaterials.Add(atlasPiece.material);
            }
            
            m_atlasPieceList.Add(atlasPiece);
        }

        public AtlasPiece RetrieveAtlasPiece(string atlasPieceName)
        {
            LoadShader();

            // Returns the first piece whose name matches exactly, or null when none does.
            AtlasPiece atlasPiece = m_atlasPieceList.Find(rhs => rhs.name == atlasPieceName);
            
            Shared.UnityDebug.Log.Error(null != atlasPiece, string.Format("(ImageAtlas.RetrieveAtlasPiece) Name : {0}에 해당하는 AtlasPiece를 찾을 수 없습니다.", atlasPieceName));

            return atlasPiece;
        }

        internal void RetrieveFrameAtlasPiece(out List<AtlasPiece> frameAtlasPiece)
        {
            // Case-sensitive substring match: "frame_top" is included, "Frame" is not.
            frameAtlasPiece = m_atlasPieceList.FindAll(rhs => rhs.name.Contains("frame"));
        }
    }
}
