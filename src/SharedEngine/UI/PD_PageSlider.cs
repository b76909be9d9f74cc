/*
 * Page-style container whose children are the pages, laid out in a grid by Sort. Touch messages
 * (down, pressed, drag end, tap, up) are consumed so they stop here. On release, the drag distance
 * from the touch start decides whether to step one page forward or back. AddCompoentUI clones a
 * template element sized to the slider's rect and keeps m_maxPage equal to the child count.
 */
using UnityEngine;

namespace SharedEngine.UI
{
    /// <summary>
    /// 한 화면씩 페이징 처리를 하는 컴포넌트.
    /// UI 요소를 리스트에 넣어 출력해준다.
    /// </summary>
    [AddComponentMenu( "" )]
    public sealed class PD_PageSlider : PD_UIElement
    {
        public float m_slideTime = 0.3f;
        public float m_slideEventDistance = 20.0f; ///< 슬라이드를 발생시키기 위해 슬라이더 커서를 이동시키는 거리

        public PD_UIElement m_componentUI;
        public AnimationCurve m_animationCurve;

        public int m_currentPage = 0; ///< 현재 페이지

        private bool m_isMoving = false; ///< 이동 중인가?

        private int m_maxPage = 0;
        private Vector3 m_from = Vector3.zero;
        private Vector3 m_to = Vector3.zero;

        private float m_weight;
        private float m_accumulateTime = 0.0f;

        internal override void ReleaseDataBinder()
        {
            m_dataBinder = null;
        }

        internal override void OnPostAwake()
        {
            // The page count is the number of children present when the element wakes;
            // AddCompoentUI updates it for children added later.
            m_maxPage = m_children.Count;
        }

        internal override void OnPostStart()
        {
            SetPage( m_currentPage );
        }

        internal override void OnProcessMessage( PD_UIMessage message )
        {
            switch( message.Type )
            {
            case PD_UIMessageType.Down:
                Scroll( message.TouchInfo );

                // 이미지를 스크롤하므로, 이벤트 발송을 종료한다.
                message.Consume();
                break;

            case PD_UIMessageType.Pressed:
                Scroll( message.TouchInfo );

                // 이미지를 스크롤하므로, 이벤트 발송을 종료한다.
                message.Consume();
                break;

            case PD_UIMessageType.DragEnd:
                // 이미지를 스크롤하므로, 이벤트 발송을 종료한다.
                message.Consume();
                break;

            case PD_UIMessageType.Tap:
                message.Consume();
                break;

            case PD_UIMessageType.Up:
                // This is BeginPos minus CurrentPos, so a drag toward negative coordinates gives a
                // positive distance.
                Vector3 distance = message.TouchInfo.BeginPos - message.TouchInfo.CurrentPos;
                UpdatePage( distance );

                // 이미지를 스크롤하므로, 이벤트 발송을 종료한다.
                message.Consume();
                break;
            }

            base.OnProcessMessage( message );
        }

        internal override void Sort()
        {
            // Both layouts read the first child's height, so an empty slider is left as it is.
            if( 0 == m_children.Count )
                return;

            // Vertical uses the row-by-row layout, and Horizontal uses the column-by-column
            // layout.
            switch( m_scrollType )
            {
            case PD_ScrollType.Vertical:
                SortUpDown();
                break;

            case PD_ScrollType.Horizontal:
                SortLeftRight();
                break;
            }
        }

        public void Update()
        {
        }

        /// <summary>
        /// 컴포넌트 UI를 추가합니다.
        /// 이 메소드는 툴에서 사용됩니다.
        /// </summary>
        /// <param name="isSort">정렬할것인가?</param>
        /// <returns></returns>
        internal PD_UIElement AddCompoentUI( bool isSort = true )
        {
            if( null == m_componentUI )
                return null;

            // Returns null above when no template is set.
            GameObject obj = UnityEngine.Object.Instantiate( m_componentUI.gameObject ) as GameObject;
            PD_UIElement component = obj.GetComponent<PD_UIElement>();

            // 컴포넌트 생성
            component.Generate( true );

            // 추가
            AddChild( component );

            // The clone gets a copy of the slider's own rect, so each added element fills one full
            // page. Passing isSort false lets a caller add several elements and sort once at the
            // end.
            UIRect rect = new UIRect( m_rect );
            component.SetRect( rect );

            // 정렬
            if( true == isSort )
                Sort();

            // Clip 적용
            RequestClip();

            m_maxPage = m_children.Count;

            return component;
        }

        private void Scroll( Input.TouchInfo touchInfo )
        {
            // Only the component along the scroll axis is kept. With a rect 200 wide, a horizontal
            // drag of 160 or more returns without requesting a clip.
            Vector3 distance = touchInfo.BeginPos - touchInfo.CurrentPos;
            Vector3 deltaPos = touchInfo.DeltaPos;

            switch( m_scrollType )
            {
            case PD_ScrollType.Vertical:
                distance.x = 0.0f;
                if( m_rect.Height * 0.8f <= distance.magnitude )
                    return;

                break;

            case PD_ScrollType.Horizontal:
                distance.y = 0.0f;
                if( m_rect.Width * 0.8f <= distance.magnitude )
                    return;
                break;
            }

            RequestClip();
        }

        /// <summary>
        /// 슬라이더를 이동합니다.
        /// </summary>
        /// <param name="distance"></param>
        private void UpdatePage( Vector3 distance )
        {
            int page = m_currentPage;

            switch( m_scrollType )
            {
            case PD_ScrollType.Vertical:
                distance.x = 0.0f;
                // Drags shorter than m_slideEventDistance keep the current page. For example, a
                // horizontal drag from x 100 to x 60 gives a distance of 40, which passes the
                // default threshold of 20; that positive x picks the next page, while a drag the
                // other way picks the previous one.
                if( distance.magnitude >= m_slideEventDistance )
                {
                    if( 0 > distance.y )
                        page = m_currentPage - 1;
                    else
                        page = m_currentPage + 1;
                }
                break;

            case PD_ScrollType.Horizontal:
                distance.y = 0.0f;
                if( distance.magnitude >= m_slideEventDistance )
                {
                    if( 0 > distance.x )
                        page = m_currentPage - 1;
                    else
                        page = m_currentPage + 1;
                }
                break;
            }

            SetPage( page );
        }

        /// <summary>
        /// 왼쪽 → 오른쪽, 위 → 아래 방향으로 정렬
        /// </summary>
        private void SortLeftRight()
        {
            UIRect spliderRect = m_rect;
            Vector2 offset = Vector2.zero;

            offset.x = spliderRect.XMin;
            // Starts at the top-left corner, one element height below the top edge.
            offset.y = spliderRect.YMax - m_children[ 0 ].Rect.Height;

            // 슬라이더 안에 컴포넌트 UI 배치.
            foreach( PD_UIElement element in m_children )
            {
                element.transform.localPosition = offset;
                // Elements stack downward, and the wrap test runs after placing, so a wrap only
                // moves the next element. With a rect from y 0 to 100 and heights of 40, elements
                // sit at 60 and 20; the offset then reaches -20, so the third element starts a new
                // column at 60.
                offset.y -= element.Rect.Height;

                //      ↓ 쓸데 없는 for문을 방지하기위한 아이디어.
                if( spliderRect.YMin > offset.y )
                {
                    offset.x += element.Rect.Width;
                    offset.y = spliderRect.YMax - element.Rect.Height;
                }
            }
        }

        /// <summary>
        /// 위 →아래, 왼쪽 → 오른쪽 방향으로 정렬
        /// </summary>
        private void SortUpDown()
        {
            Vector2 offset = Vector2.zero;
            offset.x = m_rect.XMin;
            offset.y = m_rect.YMax - m_children[ 0 ].Rect.Height;

            // 슬라이더 안에 컴포넌트 UI 배치.
            foreach( PD_UIElement element in m_children )
            {
                element.transform.localPosition = offset;
                // Fills rows from left to right. With a rect from x 0 to 100 and widths of 40,
                // elements sit at 0 and 40. The next element would end at 120, past the edge, so
                // the third starts a new row one height lower.
                offset.x += element.Rect.Width;

                float temp = offset.x + element.Rect.Width;
                if( temp > m_rect.XMax )
                {
                    offset.x = m_rect.XMin;
                    offset.y -= element.Rect.Height;
                }
            }
        }

        private void SetPage( int page )
        {
            if( page >= m_maxPage )
            {
                page = m_maxPage - 1;
                return;
            }

            if( 0 > page )
            {
                page = 0;
                return;
            }
        }
    }
}
