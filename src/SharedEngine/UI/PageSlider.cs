/*
 * A paged container lays its child elements out in a grid and moves them together through
 * m_childNode. Down and Pressed messages drag that node along the pile axis. Up compares the total
 * drag with m_slideEventDistance to pick the previous, same or next page. SetPage clamps the page
 * against m_maxPage and starts an eased slide, which Update advances with CalsaNexTimer and
 * m_animationCurve. m_maxPage comes from the child count in OnPostAwake and AddCompoentUI, so it
 * must be current before SetPage clamps against it.
 */
using System;

using UnityEngine;

using SharedEngine;
using SharedEngine.Input;
using SharedEngine.Timer;
using SharedEngine.States;

namespace SharedEngine.UI
{
    [AddComponentMenu("")]
    public sealed class PageSlider : UIElement
    {
        /// <summary>
        /// Start and target local positions of m_childNode for the running slide, both captured in
        /// SetPage.
        /// </summary>
        private Vector3 m_from = Vector3.zero;
        private Vector3 m_to = Vector3.zero;

        public float m_slideTime = 0.3f;
        public float m_slideEventDistance = 20.0f;
        public ScrollType m_pileDirection;
        public UIElement m_componentUI;
        public AnimationCurve m_animationCurve;
        /// <summary>
        /// The Inspector value is applied and clamped in OnPostStart, and afterwards it holds the
        /// page being shown or slid to.
        /// </summary>
        public int m_currentPage;

        /// <summary>
        /// m_isMoving gates Update, and m_accumulateTime counts seconds since the current slide
        /// began.
        /// </summary>
        private bool m_isMoving = false;
        private int m_maxPage;
        private float m_weight = 0.0f;
        private float m_accumulateTime = 0.0f;

        internal override void OnNotifyState(ObserveStateInfo observedStateInfo)
        {
        }

        internal override void ReleaseDataBinder()
        {
            m_dataBinder = null;
        }

        internal override void OnPostAwake()
        {
            m_maxPage = m_children.Count;
        }

        internal override void OnPostStart()
        {
            // Slides from wherever the node sits to the clamped starting page.
            SetPage(m_currentPage);
        }

        internal override void OnLateUpdate()
        {
            ExecuteClip();
        }

        internal override void OnProcessMessage(Message message)
        {
            switch( message.Type )
            {
                case MessageType.Down:
                    {
                        // Down and Pressed both move the content by this frame's touch delta.
                        Scroll(message.TouchInfo);
                        message.Consume();
                        break;
                    }
                case MessageType.Pressed:
                    {
                        Scroll(message.TouchInfo);
                        message.Consume();
                        break;
                    }
                // DragEnd and Tap are consumed without action, so only Up decides the page.
                case MessageType.DragEnd:
                    {
                        message.Consume();
                        break;
                    }
                case MessageType.Tap:
                    {
                        message.Consume();
                        break;
                    }
                case MessageType.Up:
                    {
                        // This is the total drag since the touch began, as begin minus current.
                        Vector3 touchDistance = message.TouchInfo.BeginPos - message.TouchInfo.CurrentPos;
                        UpdatePage(touchDistance);
                        message.Consume();
                        break;
                    }
            }
            
            // The base handler runs after every message type, including the ones consumed above.
            base.OnProcessMessage(message);
        }

        /// <summary>
        /// Returns null when there is no template; otherwise it clones the template, registers the
        /// clone as a child, sizes it and refreshes the page count.
        /// </summary>
        public UIElement AddCompoentUI(bool isSort = true)
        {
            if( null == m_componentUI )
            {
                return null;
            }

            GameObject go = UnityEngine.Object.Instantiate( m_componentUI.gameObject ) as GameObject;
            UIElement child = go.GetComponent<UIElement>();
            child.Generate();
            AddChild(child);

            UIRect rect = new UIRect();
            rect.Width = this.UIRenderer.ClientRect.Width;
            rect.Height = this.UIRenderer.ClientRect.Height;
            // Each child gets the full client width and height, so one child fills exactly one
            // page, matching the offsets SetPage computes.
            child.SetRect( rect );
            if (isSort)
            {
                // With isSort false, the new child keeps the instantiated position until a later
                // Sort, for example from SetRect.
                Sort();
            }
            RequestClip();
            m_maxPage = m_children.Count;
            return child;
        }

        internal override void SetRect(UIRect rect)
        {
            this.UIRenderer.SetRect(rect);
            Sort();
            RequestClip();
        }

        private void Scroll( TouchInfo touchInfo )
        {
            // Movement is limited to the pile axis and stops following the finger once the total
            // drag on that axis reaches 80% of a page; with a width of 400, horizontal drags of
            // 320 or more no longer move the content.
            Vector3 touchDistance = touchInfo.BeginPos - touchInfo.CurrentPos;
            Vector3 deltaMove = touchInfo.DeltaPos;
            switch( m_pileDirection )
            {
                case ScrollType.Vertical:
                    {
                        touchDistance.x = 0;
                        if( this.UIRenderer.ClientRect.Height * 0.8f <= touchDistance.magnitude )
                        {
                            return;
                        }
                        deltaMove.x = 0;
                        break;
                    }
                case ScrollType.Horizontal:
                    {
                        touchDistance.y = 0;
                        if( this.UIRenderer.ClientRect.Width * 0.8f <= touchDistance.magnitude )
                        {
                            return;
                        }
                        deltaMove.y = 0;
                        break;
                    }
            }
            // Only the shared child node moves; the children keep their grid positions inside it.
            Vector3 pos = m_childNode.transform.localPosition;
            pos += deltaMove;
            m_childNode.transform.localPosition = pos;
            RequestClip();
        }

        private void UpdatePage(Vector3 distance)
        {
            // A drag shorter than m_slideEventDistance keeps the current page, so SetPage animates
            // back; with the default 20, a 15-unit drag snaps back.
            int newPage = m_currentPage;
            switch( m_pileDirection )
            {
                case ScrollType.Vertical:
                    {
                        distance.x = 0;
                        if( m_slideEventDistance <= distance.magnitude )
                        {
                            // distance is begin minus current, so a positive y means the
                            // finger moved down, which goes to the previous page.
                            if( 0 < distance.y )
                            {
                                newPage = m_currentPage - 1;
                            }
                            else
                            {
                                newPage = m_currentPage + 1;
                            }
                        }
                        break;
                    }
                case ScrollType.Horizontal:
                    {
                        distance.y = 0;
                        if( m_slideEventDistance <= distance.magnitude )
                        {
                            // distance is begin minus current, so a negative x means the finger
                            // moved right, which goes to the previous page.
                            if( 0 > distance.x )
                            {
                                newPage = m_currentPage - 1;
                            }
                            else
                            {
                                newPage = m_currentPage + 1;
                            }
                        }
                        break;
                    }
            }

            // SetPage clamps the result, so dragging past the first or last page settles on that
            // edge page.
            SetPage(newPage);
        }

        /// <summary>
        /// Fills columns from the top-left of the client rect, starting a new column to the right
        /// when the next y drops below YMin; with YMax 200, YMin -200 and 400-high children, each
        /// child lands one width further right.
        /// </summary>
        private void SortLeftRight()
        {
            UIRect parentRect = this.UIRenderer.ClientRect;
            Vector2 distance = Vector2.zero;
            distance.x = parentRect.XMin;
            distance.y = parentRect.YMax - m_children[0].UIRenderer.OriginalRect.Height;
            foreach (UIElement child in m_children)
            {
                Vector3 childPos = child.transform.localPosition;
                // The whole position is replaced by the 2D cursor, so z becomes 0.
                childPos = distance;
                child.transform.localPosition = childPos;

                distance.y = distance.y - child.UIRenderer.OriginalRect.Height;
                if (parentRect.YMin > distance.y)
                {
                    distance.x = distance.x + child.UIRenderer.OriginalRect.Width;
                    distance.y = parentRect.YMax - child.UIRenderer.OriginalRect.Height;
                }
            }
        }

        /// <summary>
        /// Fills rows left to right, wrapping to a row below when another child of this width would
        /// pass XMax; with XMin -200, XMax 200 and 400-wide children, each child sits one height
        /// lower.
        /// </summary>
        private void SortUpDown()
        {
            UIRect parentRect = this.UIRenderer.ClientRect;
            Vector2 distance = Vector2.zero;
            distance.x = parentRect.XMin;
            distance.y = parentRect.YMax - m_children[0].UIRenderer.OriginalRect.Height;
            foreach (UIElement child in m_children)
            {
                child.transform.localPosition = distance;

                distance.x = distance.x + child.UIRenderer.OriginalRect.Width;

                float nextXIndex = distance.x + child.UIRenderer.OriginalRect.Width;
                if (parentRect.XMax < nextXIndex)
                {
                    distance.x = parentRect.XMin;
                    distance.y = distance.y - child.UIRenderer.OriginalRect.Height;
                }
            }
        }

        private void Sort()
        {
            // Returning here on an empty list also keeps both layouts from indexing m_children[0].
            if (0 == m_children.Count)
            {
                return;
            }

            switch (m_pileDirection)
            {
                case ScrollType.Vertical:
                    {
                        this.SortUpDown();
                        break;
                    }

                case ScrollType.Horizontal:
                    {
                        this.SortLeftRight();
                        break;
                    }
            }
        }

        private void SetPage(int page)
        {
            // With m_maxPage 3, page 5 becomes 2 and -1 becomes 0; with no children, the page ends
            // at 0.
            if (m_maxPage <= page)
            {
                page = m_maxPage - 1;
            }
            if (0 > page)
            {
                page = 0;
            }

            m_currentPage = page;

            // The slide starts from the current, possibly dragged, position rather than from the
            // old page offset.
            m_from = m_childNode.transform.localPosition;
            m_to = m_from;

            switch( m_pileDirection )
            {
                case ScrollType.Horizontal:
                    {
                        // Horizontal pages lie to the right, so the content shifts left; page 2
                        // with width 400 targets x = -800. Vertical pages lie below, so the
                        // content shifts up.
                        m_to.x = -m_currentPage * this.UIRenderer.ClientRect.Width;
                        break;
                    }
                case ScrollType.Vertical:
                    {
                        m_to.y = m_currentPage * this.UIRenderer.ClientRect.Height;
                        break;
                    }
            }
            m_accumulateTime = 0.0f;
            m_weight = 0.0f;
            m_isMoving = true;
            // The "Sliding" transition is requested on every slide, including snap-backs.
            StateManager.SetTransition("Sliding");

        }

        public void Update()
        {
            if( !m_isMoving )
            {
                return;
            }

            m_accumulateTime += CalsaNexTimer.DeltaTime;
            // The curve is sampled at normalized time; with m_slideTime 0.3, after 0.15 seconds it
            // is sampled at 0.5.
            float time = m_accumulateTime / m_slideTime;
            m_weight = m_animationCurve.Evaluate(time);
            Vector3 distance = Vector3.Lerp(m_from, m_to, m_weight);

            m_childNode.transform.localPosition = distance;
            // Sliding stops only when the curve returns exactly 1.0.
            if( 1.0f == m_weight )
            {
                m_isMoving = false;
            }
            // A clip is requested on every animated frame so clipping follows the moving node.
            RequestClip();
        }

    }
}
