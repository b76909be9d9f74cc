using System.Collections.Generic;

using UnityEngine;
using Shared.UnityDebug;

namespace SharedEngine.UI {
	/// <summary>
	/// 한개의 오브젝트가 n개의 쿼드로 구성될 경우
	/// 그것을 위한 Mesh 정보를 유지한다.
	/// </summary>
	public sealed class PD_ImageQuads {
		/// <summary>
		/// Each quad uses 4 vertices and 6 triangle indices (two triangles), so buffers are sized
		/// quadCount*4 and quadCount*6; e.g. 3 quads need 12 vertices and 18 indices.
		/// </summary>
		public const int QuadVertexCnt	= 4;
		public const int TriangleCnt	= 6;

		/// <summary>
		/// 四肢クアッドのためのVertex情報を維持する.
		/// </summary>
		private Vector3[]	m_vertices; 
		private Vector2[]	m_uvs;
		private Color[]		m_colors;
		private int[]		m_triangles;
		private Material	m_material;

		/// <summary>
		/// Kept only to compare by reference in SetAtlasPieces; a different list with the same
		/// contents still rebuilds everything.
		/// </summary>
		private List<AtlasPiece> m_atlasPiece;
		private List<QuadInfo> m_quadInfos = new List<QuadInfo>();
		
		/// <summary>
		/// Starts true so the first UpdateRenderInfo pushes material and every buffer before any
		/// partial update can run.
		/// </summary>
		private bool m_isHaveToClearMesh = true;


		/// <summary>
		/// クアッドの個数を返す.
		/// </summary>
		public int QuadCount { get { return m_quadInfos.Count; } }

		public int VertexCount { get { if (null != m_vertices) return m_vertices.Length; return 0; } }

		/// <summary>
		/// Cached delegates so the per-update ForEach calls do not allocate a new closure each
		/// time.
		/// </summary>
		private static System.Action<QuadInfo> s_syncVertices = delegate(QuadInfo rhs) {
				rhs.SyncVertices();
		};

		private static System.Action<QuadInfo> s_syncUVs = delegate(QuadInfo rhs) {
				rhs.SyncUVs();
		};

		private static System.Action<QuadInfo> s_syncColors = delegate(QuadInfo rhs) {
				rhs.SyncColors();
		};

		public void Clear() {
			m_vertices = null;
			m_uvs = null;
			m_colors = null;
			m_triangles = null;
			m_material = null;
			m_isHaveToClearMesh = true;
			m_atlasPiece = null;
			
			m_quadInfos.Clear();
		}

		/// <summary>
		/// Atlas Piece を設定することによりメッシュ情報を作る。
		/// </summary>
		/// <param name="atlasPieces">Atlas piece.</param>
		public void SetAtlasPieces(List<AtlasPiece> atlasPieces) {
			// 指定したAtlasPieceと同じ場合は生成を抑える。
			if (atlasPieces == m_atlasPiece) return;

			// An empty or null list drops all mesh data and leaves m_material null, which makes
			// UpdateRenderInfo clear the mesh.
			m_atlasPiece = atlasPieces;
			if (null == atlasPieces || 0 == atlasPieces.Count) {
				m_isHaveToClearMesh = true;

				m_vertices = null;
				m_uvs = null;
				m_colors = null;
				m_triangles = null;
				m_material = null;
				m_atlasPiece = null;

				m_quadInfos.Clear();
				return;
			}
			// The whole mesh uses the first piece's material; pieces from another material would
			// still draw with this one.
			if (m_material != atlasPieces[0].material) {
				m_isHaveToClearMesh = true;
			}
			m_material = atlasPieces[0].material;
						
			int quadCnt = atlasPieces.Count;
			int vertCnt = quadCnt * PD_ImageQuads.QuadVertexCnt;
			int trisCnt = quadCnt * PD_ImageQuads.TriangleCnt;
			// Buffers are reallocated only when the quad count changes; reused arrays keep their
			// old contents until each quad syncs over them.
			if (null == m_vertices || m_vertices.Length != vertCnt) {
				m_isHaveToClearMesh = true;

				m_vertices = new Vector3[vertCnt];
				m_uvs = new Vector2[vertCnt];
				m_colors = new Color[vertCnt];
				m_triangles = new int[trisCnt];
			}

			// Extra QuadInfo objects beyond the new count are dropped, and existing ones are
			// reused and re-initialized below.
			if (m_quadInfos.Count > quadCnt) {
				m_quadInfos.RemoveRange(quadCnt, m_quadInfos.Count - quadCnt);
			}
			for (int i = 0; i < quadCnt; ++i) {
				AtlasPiece atlasPiece = atlasPieces[i];

				while (m_quadInfos.Count <= i) {
					m_quadInfos.Add(new QuadInfo());
				}
				// Every QuadInfo shares the same arrays and writes only its own 4-vertex slice, so
				// the arrays must not be replaced without re-initializing all quads.
				m_quadInfos[i].Initialize(i, atlasPiece, m_vertices, m_uvs, m_colors);

				// Trianglesの座標制作
				for (int j = 0; j < PD_ImageQuads.TriangleCnt; ++j) {
					int idx = 0;
					foreach (int idxTris in AtlasPiece.s_triangles) {
						int src = i * PD_ImageQuads.TriangleCnt + idx;
						int trg = idxTris + i * PD_ImageQuads.QuadVertexCnt;

						m_triangles[src] = trg;
						idx++;
					}
				}
			}
		}
		
		/// <summary>
		/// Quad の MeshRenderer と MeshFilter の情報を更新する.
		/// </summary>
		/// <param name="renderer"> The MeshRenderer. </param>
		/// <param name="meshFilter"> The MeshFilter. </param>
		public void UpdateRenderInfo(PD_UpdateRequest request, MeshRenderer renderer, MeshFilter meshFilter) {
			// No material means nothing to draw; this assumes meshFilter.sharedMesh is not null.
			if (null == m_material) {
				renderer.sharedMaterial = null;
				meshFilter.sharedMesh.Clear();
				return;
			}

			// A full rebuild syncs every quad and assigns all buffers regardless of the request
			// flags, then skips the partial path.
			if (m_isHaveToClearMesh) {
				// sharedMaterial と sharedMesh を設定するのは、直接Editerで貼ったオブジェクトを反映させるため
				// そのようにしていないとPlayボタン押した時にp objectが消えてしまう(エラーを出して)
				m_isHaveToClearMesh = false;
				renderer.sharedMaterial = m_material;
				renderer.material = m_material;
				meshFilter.sharedMesh.Clear();
				
				foreach(QuadInfo quad in m_quadInfos) {
					quad.SyncVertices();
					quad.SyncColors();
					quad.SyncUVs();
				}

				meshFilter.sharedMesh.vertices = m_vertices;
				meshFilter.sharedMesh.colors = m_colors;
				meshFilter.sharedMesh.uv = m_uvs;
				meshFilter.sharedMesh.triangles = m_triangles;
				// Vertices are assigned before triangles so the indices never refer past the new
				// vertex count.
				meshFilter.sharedMesh.RecalculateNormals();
				return;
			}

			// Partial updates only touch the parts named in the request flags; changes in other
			// parts stay unsynced until requested.
			if (0 != ((int)request & (int)PD_UpdateRequest.Mesh)) {
				UpdateMesh(meshFilter);
			}
			if (0 != ((int)request & (int)PD_UpdateRequest.UV)) {
				UpdateUV(meshFilter);
			}
			if (0 != ((int)request & (int)PD_UpdateRequest.Color)) {
				UpdateColor(meshFilter);
			}
		}

		/// <summary>
		/// Pos情報 と Nomal情報を更新する。
		/// </summary>
		/// <param name="meshFilter"></param>
		private void UpdateMesh(MeshFilter meshFilter) {
			m_quadInfos.ForEach(s_syncVertices);
			meshFilter.sharedMesh.vertices = m_vertices;
			meshFilter.sharedMesh.RecalculateNormals();
		}

		/// <summary>
		/// UV情報を更新する。
		/// </summary>
		/// <param name="meshFilter"></param>
		private void UpdateUV(MeshFilter meshFilter) {
			m_quadInfos.ForEach(s_syncUVs);
			meshFilter.sharedMesh.uv = m_uvs;
		}
		
		/// <summary>
		/// 色情報を更新する。
		/// </summary>
		/// <param name="meshFilter"></param>
		private void UpdateColor(MeshFilter meshFilter) {
			m_quadInfos.ForEach(s_syncColors);
			meshFilter.sharedMesh.colors = m_colors;
		}

		/// <summary>
		/// 指定した index の QuadInfo の advance pixel 値を返す。
		/// </summary>
		/// <param name="index"></param>
		public float GetAdvance(int index) {
			// An out-of-range index logs an error and yields 0 instead of throwing.
			try {
				return m_quadInfos[index].atlasPiece.advance;
			}
			catch {
				Log.Error(index < m_quadInfos.Count, "GetAdvance(index) Idx : {0} is over RectInfoCount : {1}", index, m_quadInfos.Count);
				return 0.0f;
			}
		}

		public float GetHeight(int index) {
			try {
				return m_quadInfos[index].originRect.Height;
			}
			catch {
				Log.Error(index < m_quadInfos.Count, "GetHeight(index) Idx : {0} is over RectInfoCount : {1}", index, m_quadInfos.Count);
				return 0.0f;
			}
		}

		/// <summary>
		/// 指定した Index の QuadInfo の Position 情報を変更する。
		/// </summary>
		/// <param name="index"></param>
		public void SetOffset(int index, float x, float y) {
			try {
				m_quadInfos[index].SetOffset(x, y);
			}
			catch {
				Log.Error(index < m_quadInfos.Count, "SetOffset(index, x, y) Idx : {0} is over RectInfoCount : {1}", index, m_quadInfos.Count);
			}
		}

		public void SetOffsetDelta(int index, float x, float y) {
			try {
				m_quadInfos[index].SetOffsetDelta(x, y);
			}
			catch {
				Log.Error(index < m_quadInfos.Count, "SetOffset(index, x, y) Idx : {0} is over RectInfoCount : {1}", index, m_quadInfos.Count);
			}
		}

		/// <summary>
		/// 指定した Index の QuadInfo の Rect 情報を変更する。
		/// </summary>
		/// <param name="index"></param>
		public void SetRect(int index, float x, float y, float width, float height) {
			// With no quads this returns silently instead of logging, unlike the other indexed
			// setters.
			if (0 >= m_quadInfos.Count) {
				return;
			}
			try {
				m_quadInfos[index].SetRect(x, y, width, height);
			}
			catch {
				Log.Error(index < m_quadInfos.Count, "SetRect(index, x, y, width, height) Idx : {0} is over RectInfoCount : {1}", index, m_quadInfos.Count);
			}
		}

		/// <summary>
		/// 指定した Index の QuadInfo の Rect 情報を変更する。
		/// </summary>
		/// <param name="index"></param>
		public void SetRectEach(int index, float xMin, float yMin, float xMax, float yMax) {
			try {
				m_quadInfos[index].SetRectEach(xMin, yMin, xMax, yMax);
			}
			catch {
				Log.Error(index < m_quadInfos.Count, "SetRectEach(index, xMin, yMin, xMax, yMax) Idx : {0} is over RectInfoCount : {1}", index, m_quadInfos.Count);
			}
		}

		/// <summary>
		/// 全ての QuadInfo の 色情報を変更する。RGB 和 A を分けて設定できる。
		/// </summary>
		/// <param name="color"> 色 </param>
		/// <param name="isAlphaOnly"> A のみ設定するかどうか </param>
		public void SetColor(Color color, bool isAlphaOnly) {
			m_quadInfos.ForEach(delegate(QuadInfo rhs) { rhs.SetColor(color, isAlphaOnly); });
		}

		/// <summary>
		/// 指定した Index の QuadInfo の 色情報を変更する。RGB 和 A を分けて設定できる。
		/// </summary>
		/// <param name="index"> インデックス </param>
		/// <param name="color"> 色 </param>
		/// <param name="isAlphaOnly"> A のみ設定するかどうか </param>
		public void SetColor(int index, Color color, bool isAlphaOnly) {
			try {
				m_quadInfos[index].SetColor(color, isAlphaOnly);
			}
			catch {
				Log.Error(index < m_quadInfos.Count, "SetColor(index, color, isAlphaOnly) Idx : {0} is over RectInfoCount : {1}", index, m_quadInfos.Count);
			}
		}

		/// <summary>
		/// 指定した Rect で Clipする。
		/// Panel で実行して子オブジェクトに反映させる時に使われている。
		/// </summary>
		/// <param name="rectToClip"></param>
		public void Clip(UIRect rectToClip) {
			m_quadInfos.ForEach(delegate(QuadInfo rhs) { rhs.Clip(rectToClip); });
		}

		/// <summary>
		/// クアッド描画用情報
		/// </summary>
		private class QuadInfo {
			public UIRect		originRect = new UIRect();
			public UIRect		clippedRect = new UIRect();
			public UIRect		clippedUVRect = new UIRect();			
			public AtlasPiece	atlasPiece;
			public Color		color = Color.white;			
			public int			index;

			private Vector3[]	vertices;
			private Vector2[]	uvs;
			private Color[]		colors;
			private Vector2		offset = Vector2.zero;

			/// <summary>
			/// 쿼드 정보를 초기화하고 공유 배열을 연결한다.
			/// </summary>
			/// <param name="_index"></param>
			/// <param name="_atlasPiece"></param>
			/// <param name="_vertices"></param>
			/// <param name="_uvs"></param>
			/// <param name="_colors"></param>
			public void Initialize(int _index, AtlasPiece _atlasPiece, Vector3[] _vertices, Vector2[] _uvs, Color[] _colors) {
				offset = Vector2.zero;
				// Stores the first vertex slot rather than the quad number, e.g. quad 3 starts at
				// vertex 12.
				index = _index * PD_ImageQuads.QuadVertexCnt;
				atlasPiece = _atlasPiece;
				vertices = _vertices;
				uvs = _uvs;
				colors = _colors;

				originRect.CopyRect(atlasPiece.vertRect);
				// The clipped rect and UV rect start unclipped, equal to the piece's full rects.
				clippedRect.CopyRect(originRect);
				clippedUVRect.CopyRect(atlasPiece.uvRect);
			}

			public void SyncVertices() {
				clippedRect.GetVertices(ref vertices, index);
			}

			public void SyncUVs() {
				clippedUVRect.GetUVs(ref uvs, index, atlasPiece.flipMode);
			}

			public void SyncColors() {
				for (int i = 0; i < PD_ImageQuads.QuadVertexCnt; i++) {
					var colorIndex = index + i;
					ref var colorTemp = ref colors[colorIndex];
					colorTemp = color;
				}
			}
			
			/// <summary>
			/// OriginRect 要素で parentRect で指定されている範囲でクリッピングする。
			/// 実行後、clippedRect にその情報が保存される。
			/// </summary>
			/// <param name="parentRect"></param>
			public void Clip(UIRect parentRect) {
				// UVs are recomputed from the clipped rect so the texture is cut rather than
				// squeezed when the quad is clipped.
				originRect.Clip(parentRect, clippedRect);

				ClipUVRect();
			}

			/// <summary>
			/// Sets the absolute position and leaves the delta offset untouched, so a later
			/// SetOffsetDelta still subtracts its previous offset.
			/// </summary>
			public void SetOffset(float x, float y) {
				originRect.X = x;
				originRect.Y = y;
				clippedRect.X = x;
				clippedRect.Y = y;
			}

			public void ResetOffset() {
				offset = Vector2.zero;
			}

			/// <summary>
			/// 입력받은 x와 y를 통해 rect의 x 좌표와 y좌표를 변경한다.
			/// 단, 처리의 기준이 되는 것은 현재 offset 의 값이다.
			/// </summary>
			/// <param name="x"> The x coordinate. </param>
			/// <param name="y"> The y coordinate. </param>
			public void SetOffsetDelta(float x, float y) {
				// Only the change since the last offset is applied, e.g. offset 5 then 8 moves the
				// rect by 3 more, not 8.
				originRect.X		+= x - offset.x;
				originRect.Y		+= y - offset.y;
				clippedRect.X		+= x - offset.x;
				clippedRect.Y		+= y - offset.y;

				offset.x			= x;
				offset.y			= y;
			}

			public void SetRect(float x, float y, float width, float height) {
				originRect.X		= x;
				originRect.Y		= y;
				originRect.Width	= width;
				originRect.Height	= height;

				// Setting the rect discards any earlier clipping until Clip runs again.
				clippedRect.CopyRect(originRect);
			}

			public void SetRectEach(float xMin, float yMin, float xMax, float yMax) {
				originRect.SetRect(xMin, yMin, xMax, yMax);

				clippedRect.CopyRect(originRect);
			}

			/// <summary>
			/// 설정한 색상값에 따른 결과를 보여준다.
			/// </summary>
			/// <param name="_color"> The color. </param>
			/// <param name="isAlphaOnly">		True to is alpha only. </param>
			public void SetColor(Color _color, bool isAlphaOnly) {
				if (false == isAlphaOnly) {
					color = _color;
					return;
				}
				// Alpha-only keeps the current RGB and replaces just the alpha.
				color.a = _color.a;
			}

			/// <summary>
			/// clippedRect 의 정보를 기준으로 uv 정보를 world 좌표를 참조하여 갱신한다.
			/// </summary>
			private void ClipUVRect() {
				// Each edge's clipped share of the quad, clamped to [-1,1]; e.g. 10 of 100 pixels
				// cut off the left gives left=0.1. A zero width or height divides by zero here.
				float left		= Mathf.Clamp((clippedRect.XMin - originRect.XMin) / originRect.Width, -1.0f, 1.0f);
				float bottom	= Mathf.Clamp((clippedRect.YMin - originRect.YMin) / originRect.Height, -1.0f, 1.0f);
				float right		= Mathf.Clamp((clippedRect.XMax - originRect.XMax) / originRect.Width, -1.0f, 1.0f);
				float top		= Mathf.Clamp((clippedRect.YMax - originRect.YMax) / originRect.Height, -1.0f, 1.0f);				

				var uvRect		= atlasPiece.uvRect;
				switch( atlasPiece.flipMode ) {
				// Mirrored pieces take top and bottom cuts swapped and negated so the cut lands on
				// the matching texture edge.
				case FlipMode.XSymmetric:
					clippedUVRect.XMin = uvRect.XMin + (left	* uvRect.Width);
					clippedUVRect.YMin = uvRect.YMin + (-top		* uvRect.Height);
					clippedUVRect.XMax = uvRect.XMax + (right	* uvRect.Width);
					clippedUVRect.YMax = uvRect.YMax + (-bottom	* uvRect.Height);
					break;
				// This mode maps vertical cuts onto the UV x axis and horizontal cuts onto the UV
				// y axis.
				case FlipMode.HalfPie:
					clippedUVRect.XMin = uvRect.XMin + (bottom	* uvRect.Width);
					clippedUVRect.YMin = uvRect.YMin + (-right	* uvRect.Height);
					clippedUVRect.XMax = uvRect.XMax + (top	* uvRect.Width);
					clippedUVRect.YMax = uvRect.YMax + (-left* uvRect.Height);
					break;
				default:
					clippedUVRect.XMin = uvRect.XMin + (left	* uvRect.Width);
					clippedUVRect.YMin = uvRect.YMin + (bottom	* uvRect.Height);
					clippedUVRect.XMax = uvRect.XMax + (right	* uvRect.Width);
					clippedUVRect.YMax = uvRect.YMax + (top		* uvRect.Height);
					break;
				}
			} // ClipUVRect()

		} // class QuadInfo
	} // class PD_ImageQuads
} // namespace SharedEngine.UI
