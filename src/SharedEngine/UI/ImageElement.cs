/*
 * A pooled component that draws one atlas piece as a four-vertex quad on its own mesh.
 * GenerateMesh takes the piece's material, vertex rect and UV rect. SetRect, SetUV, SetColor,
 * SetAlpha and Clip change the stored rects or color, and the setters raise dirty flags and
 * re-enable the component. LateUpdate then rebuilds mesh and colors once and disables itself, so
 * several changes in a frame cost one rebuild, while ApplyMeshInfoAtOnce applies pending changes
 * right away. Clip trims the quad against a parent rect and moves the UVs by the same fraction, so
 * the texture is cut rather than squeezed.
 */
using UnityEngine;
using SharedEngine.Game;

namespace SharedEngine.UI
{
    /// <summary>
    /// 이미지를 출력할때 필요한 Mesh, Material을 갖는 출력 단위체.
    /// Material은 ImageAtlas에서 Material을 가져서 AtlasPiece를 통해 설정한다.
    /// Caching이 가능하다.
    /// </summary>
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
    [AddComponentMenu("")]
    public sealed class ImageElement : CachedResource
    {

        /// <summary>
        /// Unclipped vertex rect in local space; Clip and ClipUVRect measure every cut against it.
        /// </summary>
        private UIRect m_originalRect = new UIRect();
        
        /// <summary>
        /// clipRect에 의해 변경된 이미지의 크기 (AtlasPiece의 크기를 변형시키지 않기위해 다른 Rect를 참조한다)
        /// </summary>
        private UIRect m_clippedRect = new UIRect();
        
        /// <summary>
        /// clipRect에 의해 변경된 UVRect
        /// </summary>
        private UIRect m_clippedUVRect = new UIRect();

        private AtlasPiece m_atlasPiece = null;
        
        private MeshFilter m_meshFilter = null;

        /// <summary>
        /// Whether the last Clip found the quad fully inside the parent rect; the full rect is
        /// restored only when this flips to true, so a quad that stays inside is not rebuilt on
        /// every call.
        /// </summary>
        private bool m_previouesIsEnclosed = false;

        /// <summary>
        /// Dirty flags read by LateUpdate and ApplyMeshInfoAtOnce; each setter raises one and sets
        /// enabled so LateUpdate runs.
        /// </summary>
        private bool m_isHaveToUpdateMesh = false;
        private bool m_isHaveToUpdateColor = false;

        /// <summary>
        /// RGB and alpha are written separately by SetColor and SetAlpha; returning to the pool
        /// resets it to opaque white.
        /// </summary>
        private Color m_color = Color.white;

        /// <summary>
        /// Reused four-entry buffers, one entry per quad corner, refilled by UpdateMesh.
        /// </summary>
        private Vector3[] m_vertices = new Vector3[4];
        private Vector2[] m_uvs = new Vector2[4];

        /// <summary>
        /// 원본 사각형 크기.
        /// </summary>
        public UIRect OriginalRect
        {
            get { return m_originalRect; }
        }

        public float Advance
        {
            // Read from the current piece, so GenerateMesh must have run first.
            get { return m_atlasPiece.advance; }
        }

        internal override void OnInitialize(params object[] parameters)
        {
            // Parameters are handled in order by type: an AtlasPiece builds the mesh, a Transform
            // becomes the parent with the local transform reset; other types are ignored.
            foreach (object param in parameters)
            {
                if (param is AtlasPiece)
                {
                    GenerateMesh(param as AtlasPiece);
                }
                else if (param is Transform)
                {
                    transform.parent = param as Transform;

                    transform.localRotation = Quaternion.identity ;
                    transform.localPosition = Vector3.zero;
                    transform.localScale = Vector3.one;
                }
            }
        }

        protected override void OnUse()
        {
            renderer.enabled = true;
            enabled = true;

            gameObject.SetActive(true);
        }

        protected override void OnRestore()
        {
            enabled = false;
            renderer.enabled = false;
            m_color = Color.white;

            gameObject.SetActive(false);

            transform.localRotation = Quaternion.identity;
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;

            // 유니티 엔진이 3D Object를 Destroy하면 전역 오브젝트로 자기 마음대로 옮겨버리기
            // 때문에 원위치 시킨다.
            if (Application.isPlaying)
            {
                transform.parent = ResourceNode;
            }
            else
            {
                // Outside play mode the object is destroyed instead of being kept for reuse.
                DestroyImmediate(gameObject, true);
            }
        }

        //------------------------------------------------------------------
        /// <summary>
        /// ImageAtlas에 잡혀있는 Texture 영역이 사각형이라고 가정하고 Mesh를 만든다.
        /// </summary>
        /// <remarks>
        /// AtlasPiece를 넘겨주는것은 서로다른 atlas간의 호환을 보장하지 못하는 문제가 있어서..
        /// 이런식으로 수정되었다.. Meh
        /// </remarks>
        public void GenerateMesh(AtlasPiece atlasPiece)
        {
            renderer.receiveShadows = false;
            renderer.castShadows = false;

            m_atlasPiece = atlasPiece;
            
            // The filter and mesh are fetched or created only once; later calls reuse the same
            // mesh object.
            if (null == m_meshFilter)
            {
                m_meshFilter = GetComponent<MeshFilter>();
            }

            if (null == m_meshFilter.sharedMesh)
            {
                Mesh mesh = new Mesh();
                m_meshFilter.sharedMesh = mesh;
            }

            renderer.material = m_atlasPiece.material;
            renderer.enabled = true;

            m_originalRect.CopyRect(m_atlasPiece.vertRect);
            // A new piece starts unclipped: the clipped rect and UVs equal the piece's full rects
            // until the next Clip.
            m_clippedRect.CopyRect(m_originalRect);

            m_clippedUVRect.CopyRect(m_atlasPiece.uvRect);

            m_isHaveToUpdateColor = true;
            m_isHaveToUpdateMesh = true;
            // Enabling the component lets LateUpdate build the mesh and colors at the end of the
            // frame.
            enabled = true;
        }

        public void RegenerateMesh()
        {
            if (null == m_meshFilter)
            {
                m_meshFilter = GetComponent<MeshFilter>();
            }

            if (null == m_meshFilter.sharedMesh)
            {
                Mesh mesh = new Mesh();
                m_meshFilter.sharedMesh = mesh;
            }

            // Only the mesh is marked dirty; the color stays as last applied.
            m_isHaveToUpdateMesh = true;
            enabled = true;
        }

        /// <summary>
        /// Subtracts the element's world position from the rect's origin into result, keeping the
        /// size.
        /// </summary>
        private void TranslateRectWorldToLocal(UIRect rect, UIRect result)
        {
            Vector3 cur_pos = transform.position;

            result.X = rect.X - cur_pos.x;
            result.Y = rect.Y - cur_pos.y;
            result.Width = rect.Width;
            result.Height = rect.Height;
        }
        
        //------------------------------------------------------------------
        public void Clip(UIRect parentRect)
        {
            Vector3 curLocalPos = transform.localPosition;
            // The parent rect is shifted into this element's local space for the test and shifted
            // back at the end, so the caller's rect returns to where it was.
            parentRect.Translate(-curLocalPos.x, -curLocalPos.y);
            
            bool is_enclosed = m_originalRect.IsEnclosed(parentRect);
            // Becoming fully inside restores the unclipped rect and UVs once; staying inside does
            // nothing.
            if (is_enclosed && is_enclosed != m_previouesIsEnclosed)
            {
                renderer.enabled = true;
                m_clippedRect.CopyRect(m_originalRect);
                m_clippedUVRect.CopyRect(m_atlasPiece.uvRect);
                UpdateMesh();
            }
            else if (false == is_enclosed)
            {
                m_originalRect.Clip(parentRect, m_clippedRect);
                // A quad clipped to zero width or height is hidden instead of being drawn
                // degenerate, for example a 100-wide quad entirely left of the parent rect.
                if (0.0f == m_clippedRect.Width || 0.0f == m_clippedRect.Height)
                {
                    renderer.enabled = false;                    
                }
                else
                {
                    renderer.enabled = true;
                    ClipUVRect();
                    UpdateMesh();
                }
            }

            m_previouesIsEnclosed = is_enclosed;            
            parentRect.Translate(curLocalPos.x, curLocalPos.y);
        }

        private void ClipUVRect()
        {
            // Each delta is how far a clipped edge moved, as a fraction of the original size,
            // clamped to [-1, 1]. Example: original x 0..100 clipped to 20..100 gives
            // xMinRateDelta 0.2, so with UV x 0.5..1.0 the new UV XMin is 0.5 + 0.2 * 0.5 = 0.6.
            float xMinRateDelta = Mathf.Clamp((m_clippedRect.XMin - m_originalRect.XMin) / m_originalRect.Width, -1f, 1f);
            float yMinRateDelta = Mathf.Clamp((m_clippedRect.YMin - m_originalRect.YMin) / m_originalRect.Height, -1f, 1f);

            float xMaxRateDelta = Mathf.Clamp((m_clippedRect.XMax - m_originalRect.XMax) / m_originalRect.Width, -1f, 1f);
            float yMaxRateDelta = Mathf.Clamp((m_clippedRect.YMax - m_originalRect.YMax) / m_originalRect.Height, -1f, 1f);

            UIRect uv_rect = m_atlasPiece.uvRect;

            // For XSymmetric the vertical deltas are swapped and negated, so trimming the quad's
            // top (negative yMaxRateDelta) raises the UV YMin.
            if (FlipMode.XSymmetric == m_atlasPiece.flipMode)
            {
                m_clippedUVRect.XMin = uv_rect.XMin + xMinRateDelta * uv_rect.Width;
                m_clippedUVRect.YMin = uv_rect.YMin + -yMaxRateDelta * uv_rect.Height;

                m_clippedUVRect.XMax = uv_rect.XMax + xMaxRateDelta * uv_rect.Width;
                m_clippedUVRect.YMax = uv_rect.YMax + -yMinRateDelta * uv_rect.Height;
            }
            else if (FlipMode.HalfPie == m_atlasPiece.flipMode)
            {
                // For HalfPie the axes are exchanged: vertical cuts move the U edges and
                // horizontal cuts move the V edges, with the horizontal deltas swapped and
                // negated.
                m_clippedUVRect.XMin = uv_rect.XMin + yMinRateDelta * uv_rect.Width;
                m_clippedUVRect.YMin = uv_rect.YMin + -xMaxRateDelta * uv_rect.Height;

                m_clippedUVRect.XMax = uv_rect.XMax + yMaxRateDelta * uv_rect.Width;
                m_clippedUVRect.YMax = uv_rect.YMax + -xMinRateDelta * uv_rect.Height;
            }
            else
            {   
                m_clippedUVRect.XMin = uv_rect.XMin + xMinRateDelta * uv_rect.Width;
                m_clippedUVRect.YMin = uv_rect.YMin + yMinRateDelta * uv_rect.Height;

                m_clippedUVRect.XMax = uv_rect.XMax + xMaxRateDelta * uv_rect.Width;
                m_clippedUVRect.YMax = uv_rect.YMax + yMaxRateDelta * uv_rect.Height;
            }
        }

        //------------------------------------------------------------------
        public void SetRect(UIRect rect)
        {
            // Equal rects return early so no rebuild is scheduled; a new rect discards any
            // clipping until the next Clip.
            if (m_originalRect.IsEquals(rect)) return;

            m_originalRect.CopyRect(rect);
            m_clippedRect.CopyRect(m_originalRect);
            m_clippedUVRect.CopyRect(m_atlasPiece.uvRect);

            m_isHaveToUpdateMesh = true;
            enabled = true;
        }

        //------------------------------------------------------------------
        public void SetColor(Color color)
        {
            // 알파 기능이 있는 쉐이더로만 지원한다.
            if (m_color.r == color.r && m_color.g == color.g && m_color.b == color.b) return;
            // Only RGB is stored here; alpha keeps the value last given to SetAlpha.
            m_color.r = color.r;
            m_color.g = color.g;
            m_color.b = color.b;
            
            m_isHaveToUpdateColor = true;
            enabled = true;
        }

        public void SetAlpha(float alpha)
        {
            // 알파 기능이 있는 쉐이더로만 지원한다.
            if (m_color.a == alpha) return;
            m_color.a = alpha;

            m_isHaveToUpdateColor = true;
            enabled = true;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// 이미지를 출력할 때 사용할 UV좌표를 지정한다.
        /// </summary>
        /// <param name="uvRect">
        /// 이미지를 한장의 이미지 판에서 잘라서 가져올 때 사용하는 UV 좌표이다.
        /// 이미지가 UV의 x축을 따라 좌우 반전되어서 전달되면 i는 우->좌로 증가된다.
        /// 이미지가 UV의 y축을 따라 상하 반전되어서 전달되면 j는 밑->위로 증가된다.
        /// 따라서, UV의 x, y축을 반전시키는 경우는 없다는 점에 유의해야한다.
        /// </param>
        public void SetUV(UIRect uvRect)
        {
            // Replaces the clipped UVs directly; a later SetRect, GenerateMesh or Clip overwrites
            // them from the piece's UV rect.
            m_clippedUVRect.CopyRect(uvRect);

            m_isHaveToUpdateMesh = true;
            enabled = true;
        }


        //------------------------------------------------------------------
        public void UpdateMesh()
        {
            // Vertices come from the clipped rect and UVs from the clipped UV rect through the
            // piece; the index list s_triangles is then applied and bounds are recalculated so
            // culling matches the new size.
            AtlasPiece.GetVerticesByRect(m_clippedRect, m_vertices);
            m_atlasPiece.GetUVsByRect(m_clippedUVRect, ref m_uvs);

            m_meshFilter.sharedMesh.vertices = m_vertices;
            m_meshFilter.sharedMesh.uv = m_uvs; // uv 를 설정할때 material.mainTexture를 설정해놓아야 uv가 제대로 반영된다.            
            m_meshFilter.sharedMesh.triangles = AtlasPiece.s_triangles;
            m_meshFilter.sharedMesh.RecalculateBounds();
            m_meshFilter.sharedMesh.RecalculateNormals();
        }

        //------------------------------------------------------------------
        public void UpdateColor()
        {
            // sharedMesh의 정점이 없으면 아래의 mesh.colors에 color를 적용할 때 에러가 나게 된다.
            if (0 == m_meshFilter.sharedMesh.vertexCount)
            {
                // Builds the quad first so the four-entry color array below matches the vertex
                // count.
                UpdateMesh();
            }

            // One color per corner, all equal, so tint and alpha apply evenly over the quad.
            Color[] colors = new Color[4] { m_color, m_color, m_color, m_color };
            m_meshFilter.sharedMesh.colors = colors;
        }

        //------------------------------------------------------------------
        public void Start()
        {
            if (null == m_meshFilter)
            {
                m_meshFilter = GetComponent<MeshFilter>();
            }

            if (null == m_meshFilter.sharedMesh)
            {
                Mesh mesh = new Mesh();
                m_meshFilter.sharedMesh = mesh;
            }

            // Reapplies the piece's material when a piece was set before Start ran.
            if (null != m_atlasPiece)
            {
                renderer.material = m_atlasPiece.material;
            }
        }

        //------------------------------------------------------------------
        public void ApplyMeshInfoAtOnce()
        {
            // Same work as LateUpdate but leaves the component enabled; both clear each flag after
            // applying it.
            if (m_isHaveToUpdateMesh)
            {
                UpdateMesh();
                m_isHaveToUpdateMesh = false;
            }

            if (m_isHaveToUpdateColor)
            {
                UpdateColor();
                m_isHaveToUpdateColor = false;
            }
        }

        public void LateUpdate()
        {
            if (m_isHaveToUpdateMesh)
            {
                UpdateMesh();
                m_isHaveToUpdateMesh = false;
            }

            if (m_isHaveToUpdateColor)
            {
                UpdateColor();
                m_isHaveToUpdateColor = false;
            }
            
            // Disabling stops LateUpdate until the next setter or GenerateMesh re-enables the
            // component.
            enabled = false;
        }
    }
}
