/*
 * Keeps named atlas pieces and the materials they use. Adding a piece replaces any piece with the
 * same name. Lookups first re-resolve each material's shader by name, once per in-memory instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.UI
{
    ///@cond

    public sealed class PD_ImageAtlas : ScriptableObject
    {
        private bool m_isLoadedShader = false;

        public List<AtlasPiece> m_atlasPieceList = new List<AtlasPiece>();
        public List<Material> m_includedMaterials = new List<Material>();

        public void Clear()
        {
            m_atlasPieceList.Clear();
        }

        public void LoadShader()
        {
            // The flag is private and not serialized, so it starts false again whenever the asset
            // is loaded.
            if( true == m_isLoadedShader )
                return;

            foreach( Material material in m_includedMaterials )
                material.shader = Shader.Find( material.shader.name );

            m_isLoadedShader = true;
        }

        /// <summary>
        /// Destroyed objects compare equal to null in Unity, so materials from unloaded bundles are
        /// pruned before the new piece is recorded.
        /// </summary>
        public void AddAtlasPiece( AtlasPiece atlasPiece )
        {
            // AssetBundle을 내릴때 약간의 delay가 있으므로,
            // 기존 Material은 필요없음.
            m_includedMaterials.RemoveAll( rhs => null == rhs );

            // 같은 이름을 갖는 AtlasPiece 제거
            AtlasPiece findObject = m_atlasPieceList.Find( rhs => rhs.name == atlasPiece.name );
            if( null != findObject )
                m_atlasPieceList.Remove( findObject );

            // Each material is listed once, even when several pieces share it.
            if( false == m_includedMaterials.Contains( atlasPiece.material ) )
                m_includedMaterials.Add( atlasPiece.material );

            m_atlasPieceList.Add( atlasPiece );
        }

        public AtlasPiece RetrieveAtlasPiece( string atlasPieceName )
        {
            LoadShader();

            AtlasPiece atlasPiece = m_atlasPieceList.Find( rhs => rhs.name == atlasPieceName );
            // A missing name logs an error and returns null.
            Shared.UnityDebug.Log.Error( null != atlasPiece, string.Format( "(ImageAtlas.RetrieveAtlasPiece) Name : {0}에 해당하는 AtlasPiece를 찾을 수 없습니다.", atlasPieceName ) );

            return atlasPiece;
        }

        /// 프레임 이미지를 검색합니다.
        /// 프레임 이미지는 이름에 'frame'을 포함합니다.
        internal List<AtlasPiece> RetrieveFrameAtlasPiece()
        {
            // The match is case-sensitive on the substring "frame".
            return m_atlasPieceList.FindAll( rhs => rhs.name.Contains( "frame" ) );
        }
    }
    ///@endcond
}
