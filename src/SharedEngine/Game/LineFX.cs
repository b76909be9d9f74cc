/*
 * Draws a flat ribbon mesh through an ordered list of transforms, one quad per consecutive pair,
 * for beam effects such as lasers. AddPoints replaces the list and sizes the color, UV, vertex and
 * index arrays; Update then rebuilds vertex positions from the current transform positions every
 * frame, so the beam follows moving endpoints. The mesh comes from the object's MeshFilter in
 * OnPreAwake, and Stop clears it once a nonzero lifetime has elapsed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.Game
{
    /// <summary>
    /// LineFX.
    /// 두개 이상의 Transform 간의 메쉬를 잇는 FX.
    /// 레이저 등의 이펙트.
    /// </summary>
    [AddComponentMenu( "Effect/LineFX" )]
    public sealed class LineFX : Effect
    {
        public float m_width = 1.0f; ///< 레이저 두께.
        /// <summary>
        /// Any nonzero value flattens both ends of every segment to this world height; zero keeps
        /// each transform's own height.
        /// </summary>
        public float m_fixedY = 0.0f; ///< 레이저 높이

        private List<Transform> m_pointList = new List<Transform>();
        private Mesh m_mesh;

        private Color[] m_colors;
        private Vector2[] m_uvs;
        private Vector3[] m_vertices;
        private int[] m_triangles;

        /// <summary>
        /// 버텍스 정보 생성.
        /// </summary>
        private void BuildVertexInfo()
        {
            Shared.UnityDebug.Log.Error( 1 < m_pointList.Count, "LineFX는 점이 두개 이상 있어야되요.." );

            // The segment count is one less than the point count. With three points there are two
            // segments, so 8 vertices and 12 triangle indices are allocated below. An empty or
            // single-point list gives zero or less and leaves the arrays as they were.
            int count = m_pointList.Count - 1;
            if( 0 >= count )
                return;

            int arraySize = 4 * count;
            m_colors = new Color[ arraySize ];
            m_uvs = new Vector2[ arraySize ];
            m_vertices = new Vector3[ arraySize ];
            m_triangles = new int[ 6 * count ];

            for( int i = 0; i < m_colors.Length; ++i )
                m_colors[ i ] = Color.white;

            // UVs depend only on the vertex order within each quad, so they are set once here. u
            // runs from the start point (0) to the end point (1), and v from the plus-normal edge
            // (0) to the minus-normal edge (1), so the texture repeats once per segment.
            for( int i = 1; i < m_pointList.Count; ++i )
            {
                int j = i - 1;

                // 버텍스 정보
                int offset = 4 * j;
                m_uvs[ offset ] = new Vector2( 0.0f, 0.0f );
                m_uvs[ offset + 1 ] = new Vector2( 0.0f, 1.0f );
                m_uvs[ offset + 2 ] = new Vector2( 1.0f, 0.0f );
                m_uvs[ offset + 3 ] = new Vector2( 1.0f, 1.0f );
            }
        }

        private void BuildMesh()
        {
            int count = m_pointList.Count - 1;
            if( 0 >= count )
                return;

            Vector3 tangent = Vector3.zero;
            Vector3 normal = Vector3.zero;

            // Uses the arrays sized by BuildVertexInfo; the point list only changes through
            // AddPoints, which resizes them together.
            for( int i = 0; i < m_pointList.Count; ++i )
            {
                if( 0 == i )
                    continue;

                int j = i - 1;

                Vector3 p1 = m_pointList[ i ].transform.position;
                Vector3 p0 = m_pointList[ j ].transform.position;
                if( 0.0f != m_fixedY )
                {
                    p1.y = m_fixedY;
                    p0.y = m_fixedY;
                }

                Vector3 dir = p1 - p0;
                dir.Normalize();

                // Crossing world up with the segment direction gives a horizontal vector
                // perpendicular to the segment. Each edge is offset by half the width along it, so
                // with width 1 each edge sits 0.5 units from the center line.
                normal = Vector3.Cross( Vector3.up, dir );
                normal.Normalize();

                // 버텍스 정보
                int offset = 4 * j;
                m_vertices[ offset ] = p0 + normal * (m_width / 2.0f);
                m_vertices[ offset + 1 ] = p0 - normal * (m_width / 2.0f);
                m_vertices[ offset + 2 ] = p1 + normal * (m_width / 2.0f);
                m_vertices[ offset + 3 ] = p1 - normal * (m_width / 2.0f);

                // 폴리곤 정보
                Vector3 t0 = m_vertices[ offset + 3 ];
                Vector3 t1 = m_vertices[ offset + 2 ];

                // Each quad contributes two triangles, (p0+, p0-, p1+) and (p0-, p1-, p1+), which
                // share the diagonal between vertex 1 and vertex 2.
                int idxOffset = 6 * j;
                m_triangles[ idxOffset ] = (offset);
                m_triangles[ idxOffset + 1 ] = (offset + 1);
                m_triangles[ idxOffset + 2 ] = (offset + 2);

                m_triangles[ idxOffset + 3 ] = (offset + 1);
                m_triangles[ idxOffset + 4 ] = (offset + 3);
                m_triangles[ idxOffset + 5 ] = (offset + 2);
            }

            m_mesh.Clear();
            m_mesh.vertices = m_vertices;
            m_mesh.uv = m_uvs;
            m_mesh.colors = m_colors;
            m_mesh.triangles = m_triangles;

			m_mesh.RecalculateNormals();
        }

        protected override void OnPreAwake()
        {
            MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
            m_mesh = meshFilter.mesh;
        }

        protected override void OnPostAwake()
        {
        }

        public override void Stop()
        {
            Restore();
            m_mesh.Clear();
        }

        public override void Play()
        {
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }

        /// <summary>
        /// 레이저 발사 시작점과 레이저 종료점을 등록합니다.
        /// </summary>
        /// <param name="origin">Origin.</param>
        /// <param name="points">Points.</param>
        public void AddPoints( Transform origin, params Transform[] points )
        {
            // Each overload replaces the whole point list rather than appending; the origin
            // becomes the start of the first segment.
            m_pointList.Clear();
            m_pointList.Add( origin );
            m_pointList.AddRange( points );

            BuildVertexInfo();
        }

        public void AddPoints<T>( T origin, params T[] points ) where T : MonoBehaviour
        {
            m_pointList.Clear();
            m_pointList.Add( origin.transform );

            foreach( MonoBehaviour mono in points )
                m_pointList.Add( mono.transform );

            BuildVertexInfo();
        }

        public void AddPoints<T>( Transform origin, params T[] points ) where T : MonoBehaviour
        {
            m_pointList.Clear();
            m_pointList.Add( origin );

            foreach( MonoBehaviour mono in points )
                m_pointList.Add( mono.transform );

            BuildVertexInfo();
        }

        /// <summary>
        /// With no separate origin, the first element of the array starts the line.
        /// </summary>
        public void AddPoints<T>( T[] points ) where T : MonoBehaviour
        {
            m_pointList.Clear();

            foreach( MonoBehaviour mono in points )
                m_pointList.Add( mono.transform );

            BuildVertexInfo();
        }

        /// <summary>
        /// Update this instance.
        /// 레이저 포인트 갱신.
        /// </summary>
        public void Update()
        {
            // A lifetime of zero means the beam never expires on its own. Otherwise it stops once
            // ElapsedTime reaches m_lifeTime and skips the rebuild.
            if( 0.0f != m_lifeTime && m_lifeTime <= ElapsedTime )
            {
                Stop();
                return;
            }

            // Rebuilt every frame because the endpoint transforms can move.
            BuildMesh();
        }
    }
}
