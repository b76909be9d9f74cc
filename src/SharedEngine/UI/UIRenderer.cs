/*
 * Draws a UI element through a swappable ImageCompositor that builds ImageElement meshes under a
 * child node. The candidate compositors are named in m_imageCompositorNames and resolved through
 * AssetManager. Generate and ChangeImageCompositor build the elements, then push the rect, alpha
 * and color to them. SetRect, Clip, SetAlpha and SetColor later update the stored values and
 * forward them to every element. Awake records the starting color and local position, and
 * Initialize restores them and selects the first listed compositor.
 */
using System.Collections.Generic;
using SharedEngine.Game;
using UnityEngine;
using UnityDebug = Shared.UnityDebug;

namespace SharedEngine.UI
{
    [AddComponentMenu("")]
    public sealed class UIRenderer : MonoBehaviour
    {
        private const string ImageElementNodeName = "ImageElementNode";

        public UIRect m_rect = new UIRect();

        // Origin Rect와 Clipped Rect가 다를 수 있기때문에 따로 갖고 있는다.
        public UIRect m_clippedRect = new UIRect();

        public Color m_color = Color.white;

        /// <summary>
        /// Index 0 is the default compositor used whenever no other one is selected.
        /// </summary>
        public List<string> m_imageCompositorNames = new List<string>();

        public List<string> ImageCompositorNames
        {
            get { return m_imageCompositorNames; }
        }

        private List<ImageCompositor> m_imageCompositors = new List<ImageCompositor>();

        public Transform m_imageElementNode;

        private List<ImageElement> m_imageElements = new List<ImageElement>();

        private ImageCompositor m_currentImageCompositor;

        public ImageCompositor CurrentImageCompositor
        {
            get { return m_currentImageCompositor; }
            internal set { m_currentImageCompositor = value; }
        }

        /// <summary>
        /// Index into m_imageCompositorNames that the int overload of ChangeImageCompositor
        /// compares against. The object overload does not update it.
        /// </summary>
        private int m_currentImageIndex = 0;

        public UIRect OriginalRect
        {
            get { return m_rect; }
        }

        public UIRect ClippedRect
        {
            get { return m_clippedRect; }
        }

        public UIRect ClientRect
        {
            get { return m_rect; }
        }

        public Color Color
        {
            get { return m_color; }
        }

        public List<ImageElement> ImageElements
        {
            get { return m_imageElements; }
        }

        /// <summary>
        /// When false, color changes are still stored in m_color but not pushed to the elements.
        /// </summary>
        private bool m_isColorChangable = true;

        private Vector3 m_originPos        = Vector3.zero;
        private Color   m_originColor      = Color.white;
        private bool    m_isAwaken         = false;

        public bool IsColorChangeable
        {
            set { m_isColorChangable = value; }
        }

        /// <summary>
        /// 초기화 합니다.
        /// </summary>
        internal void Initialize()
        {
            // Before Awake the origin fields hold defaults, so restoring them would overwrite the
            // inspector values. SetColor only copies RGB, so alpha is not restored here.
            if( m_isAwaken == true ) // Awake가 다 수행된 이후에만 가능
            {
                this.SetColor( m_originColor );
                this.transform.localPosition = m_originPos;
            }
            
            m_currentImageIndex = 0;
            if( m_currentImageIndex < m_imageCompositorNames.Count )
            {
                // This only selects the compositor. The elements are built later by Generate or
                // ChangeImageCompositor.
                m_currentImageCompositor = AssetManager.ImageCompositor.Retrieve( m_imageCompositorNames[0] );
            }
        }

        /// <summary>
        /// 인덱스를 통해 이미지 엘리먼트를 얻습니다.
        /// </summary>
        internal ImageElement GetImageElement( int index )
        {
            if( index >= m_imageElements.Count )
                return null;
            return m_imageElements[index] as ImageElement;
        }

        /// <summary>
        /// 이미지 엘리먼트 노드를 보장한다. 어떠한 경우라도 ImageElementNode는 존재해야합니다.
        /// </summary>
        internal void EnsureImageElementNode()
        {
            // Looks only among direct children for the node name.
            m_imageElementNode = transform.Find( ImageElementNodeName );
            if( null == m_imageElementNode )
            {
                m_imageElementNode = new GameObject( ImageElementNodeName ).transform;
                // Parenting first lets the zero position, unit scale and identity rotation place
                // the node exactly on this object.
                m_imageElementNode.parent		= this.transform;
                m_imageElementNode.localPosition= Vector3      .zero;
                m_imageElementNode.localScale	= Vector3      .one;
                m_imageElementNode.localRotation= Quaternion   .identity;
            }
        }

        /// <summary>
        /// 이미지 엘리먼트 노드를 파괴한다.
        /// </summary>
        internal void DestroyImageElementNode()
        {
            if( null == m_imageElementNode )
                return;
            // Unity does not allow Destroy in edit mode, so DestroyImmediate is used outside play.
            if( Application.isPlaying == true )
                Destroy( m_imageElementNode.gameObject );
            else
                DestroyImmediate( m_imageElementNode.gameObject );
            m_imageElementNode = null;
        }

        public void ApplyMeshInfoAtOnce()
        {
            // ApplyMesh를 통해서 변경점을 적용한다.
            m_imageElements.ForEach( delegate( ImageElement rhs )
            {
                rhs.ApplyMeshInfoAtOnce();
            });
        }

        public void Generate()
        {
            try
            {
                // The fallback order is the current compositor, then the first listed name, then
                // ImageCompositor.Error with a log entry.
                if( null == m_currentImageCompositor && m_imageCompositorNames.Count != 0 )
                    m_currentImageCompositor = AssetManager.ImageCompositor.Retrieve( m_imageCompositorNames[0] );

                if( null == m_currentImageCompositor )
                {
                    m_currentImageCompositor = ImageCompositor.Error;
                    UnityDebug.Log.Info( string.Format( "{0}의 ImageCompositor가 지정되지 않앗습니다. ", name ) );
                }

                m_currentImageCompositor.CreateImageElements( ref m_imageElementNode, ref m_imageElements, this );
                UpdateRect();
                UpdateAlpha();
                UpdateColor();

                // Copying the rect into the clipped rect resets any earlier clipping to the full
                // rect.
                m_clippedRect.CopyRect( m_rect );   // 완료후 초기화
            }
            catch( System.Exception rhs )
            {
                Debug.Log( "Message : " + rhs.Message );
                Debug.Log( "Generate UI : " + name);
            }
        }

        public int RestoreImageElements()
        {
            int dCount = 0;
            foreach( var rhs in m_imageElements )
            {
                if( null == rhs )
                    continue;
                // Only non-null entries are counted and restored, but the list is cleared
                // entirely. For example, [a, null, b] returns 2 and leaves the list empty.
                dCount++;
                rhs.Restore();
            }
            m_imageElements.Clear();

            return dCount;
        }

        /// <summary>
        /// 전체 렉트를 설정합니다.
        /// </summary>
        /// <param name="rect">설정할 렉트 값</param>
        public void SetRect( UIRect rect )
        {
            m_rect.CopyRect( rect );
            // Both rects are set so the clipping starts again from the new size.
            m_clippedRect.CopyRect( rect );

            this.UpdateRect();
        }

        public void UpdateRect()
        {
            // With no compositor or no elements yet, this does nothing, so a rect set before
            // Generate takes effect when Generate calls it.
            if( null == m_currentImageCompositor || m_imageElements.Count == 0 )
                return;

            m_currentImageCompositor.SetRect( ref m_rect, ref m_imageElements, this );
        }

        public void Clip( UIRect rectToClip )
        {
            float width = m_clippedRect.Width;
            float height= m_clippedRect.Height;
            // The checks below read m_clippedRect's size after this call.
            m_rect.Clip( rectToClip, m_clippedRect );

            // If the clipped size was zero on an axis before and after, nothing was visible either
            // time, so the elements are not re-clipped. For example, a height of 0 staying 0
            // returns here.
            if( height == m_clippedRect.Height && 0.0f == height ) return;
            if( width  == m_clippedRect.Width  && 0.0f == width ) return;

            foreach( var rhs in m_imageElements )
                rhs.Clip( m_clippedRect );
        }

        /// <summary>
        /// 알파값을 설정합니다.
        /// </summary>
        /// <param name="alpha">0~1.0f 까지</param>
        public void SetAlpha( float alpha )
        {
            if( m_color.a == alpha )
                return;

            m_color.a = alpha;
            UpdateAlpha();
        }

        /// <summary>
        /// 컬러값을 설정합니다.
        /// </summary>
        /// <param name="color">설정할 컬러값</param>
        public void SetColor( Color color )
        {
            // Only RGB is compared and copied, so alpha stays under SetAlpha's control.
            if( m_color.r == color.r && m_color.g == color.g && m_color.b == color.b ) return;

            m_color.r = color.r;
            m_color.g = color.g;
            m_color.b = color.b;
            UpdateColor();
        }

        internal void UpdateAlpha()
        {
            m_imageElements.ForEach( delegate( ImageElement rhs )
            {
                rhs.SetAlpha( m_color.a );
            });
        }

        private void UpdateColor()
        {
            if( !m_isColorChangable ) return;

            m_imageElements.ForEach( delegate( ImageElement rhs )
            {
                rhs.SetColor( m_color );
            });
        }

        public void SetVisible( bool isVisible )
        {
            // Includes inactive children, and needs m_imageElementNode to exist, as ensured by
            // EnsureImageElementNode or Generate.
            MeshRenderer[] elementRenderer = m_imageElementNode.GetComponentsInChildren<MeshRenderer>(true);
            foreach( var rhs in elementRenderer )
                rhs.enabled = isVisible;
        }

        /// <summary>
        /// 이미지 컴퍼지터를 교체합니다.
        /// </summary>
        /// <param name="index">교체할 인덱스</param>
        public void ChangeImageCompositor( int index )
        {
            // The index starts at 0, so asking for 0 returns at once even if a different
            // compositor object was set.
            if( m_currentImageIndex == index )
                return;
            
            if( index >= m_imageCompositorNames.Count )
            {
                UnityDebug.Log.Warning( string.Format( "Invalid ImageCompositor Index {0} of {1}", index, name ) );
                return;
            }

            m_currentImageIndex = index;
            ImageCompositor imageCompositor = AssetManager.ImageCompositor.Retrieve( m_imageCompositorNames[index] );
            ChangeImageCompositor( imageCompositor );
        }

        /// <summary>
        /// 이미지 컴퍼지터를 교체합니다.
        /// </summary>
        public bool ChangeImageCompositor( ImageCompositor imageCompositor )
        {
            try
            {
                // A null argument falls back to the first listed compositor. With an empty list
                // this throws, and the method returns false.
                if( null == imageCompositor )
                    imageCompositor = AssetManager.ImageCompositor.Retrieve( m_imageCompositorNames[0] );
                UnityDebug.Log.Error( null != imageCompositor, "(UIRenderer.ChangeImageCompositor) ImageCompositor가 null값이야..." );

                m_currentImageCompositor = imageCompositor as ImageCompositor;

                m_currentImageCompositor.CreateImageElements( ref m_imageElementNode, ref m_imageElements, this );
                UpdateRect();
                UpdateColor();
                UpdateAlpha();
                // Unlike Generate, this pushes the mesh changes to the elements immediately.
                ApplyMeshInfoAtOnce();

                m_clippedRect.CopyRect( m_rect );

                // Newly created element objects take this renderer's layer so they render with it.
                m_imageElementNode.gameObject.SetLayerRecursively( gameObject.layer );

                return true;
            }
            catch
            {
                Debug.Log( "ChangeImage : " + name );
                return false;
            }
        }

        public void Awake()
        {
            // These values are what Initialize restores, and m_isAwaken allows that restore.
            m_originColor = m_color;
            m_originPos   = transform.localPosition;

            m_isAwaken    = true;
        }
    }
}
