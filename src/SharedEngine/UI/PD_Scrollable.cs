/*
 * Scrolls the children of a PD_UIElement inside its rect while keeping the content within
 * m_limitRect, the bounding box of the active children. Scroll is the entry point: it zeroes any
 * axis whose content already fits, then either applies a position delta through Delta or starts an
 * inertial fling through Velocity. Update eases a fling to zero over one second, feeding each
 * frame's step into Delta until the speed drops to m_ignoreVelocity. CalculateLimitRect must run
 * again whenever the children change, and it also shows or hides the scroll bar.
 */
using UnityEngine;



namespace SharedEngine.UI
{
    [AddComponentMenu("CalsaNex/UI/Scrollable")]
    public sealed class PD_Scrollable : MonoBehaviour
    {
        public float        m_attenuation           = 3.0f;
        /// <summary>
        /// A fling whose eased speed is at or below this is stopped in Update.
        /// </summary>
        public float        m_ignoreVelocity        = 3.0f;
        /// <summary>
        /// Deltas with a length at or below this are dropped.
        /// </summary>
        public float        m_ignoreDelta           = 1.0f;
        /// <summary>
        /// Scales incoming velocity: an input of 2 becomes 120 per second.
        /// </summary>
        public float        m_speedMultiplier       = 60;
        public PD_ScrollBar m_scrollBar             = null;

        /// <summary>
        /// Seconds since the current fling started; this drives the easing ratio.
        /// </summary>
        float               m_elapsedTime           = 0.0f;
        Vector3             m_velocity              = Vector3.zero;
        Vector3             m_targetPos             = Vector3.zero;
        PD_UIElement        m_targetUI              = null;
        internal PD_UIElement TargetUI
        {
            get
            {
                if (null == m_targetUI)
                {
                    m_targetUI = GetComponent<PD_UIElement>();
                }
                return m_targetUI;
            }
        }

        UIRect m_limitRect = new UIRect();
        internal UIRect LimitRect
        {
            get { return m_limitRect; }
        }

        internal Vector3 Velocity
        {
            set
            {
                // Zero only disables the component and leaves m_velocity unchanged.
                if (Vector3.zero == value)
                {
                    enabled = false;
                    return;
                }
                // A new fling restarts the decay timer.
                m_elapsedTime = 0.0f;
                m_velocity = value * m_speedMultiplier;
                enabled = true;
            }
            get
            {
                return m_velocity;
            }
        }

        internal Vector3 Delta
        {
            set
            {
                // 델타 체크하여 무시
                if (value == Vector3.zero || m_ignoreDelta >= value.magnitude)
                {
                    return;
                }

                Vector3 delta = value;
                // m_limitRect is in child-local space, so it is shifted by the would-be child
                // position for the comparison and shifted back afterwards.
                Vector3 childPos = TargetUI.ChildPos + delta;
                UIRect childRect = TargetUI.Rect;
                m_limitRect.Translate(childPos.x, childPos.y);
                if (value.x != 0.0f)
                {
                    // A negative gap means the content's left edge would sit inside the viewport:
                    // viewport XMin 0 against content XMin 5 gives -5, and delta.x shrinks by 5.
                    // Reaching any edge also ends the fling.
                    float xMinGap = childRect.XMin - m_limitRect.XMin;
                    if (xMinGap < 0)
                    {
                        Velocity = Vector3.zero;
                        delta.x += xMinGap;
                    }
                    // The mirror case: the content's right edge would fall short of the viewport's
                    // right edge.
                    float xMaxGap = childRect.XMax - m_limitRect.XMax;
                    if (xMaxGap > 0)
                    {
                        Velocity = Vector3.zero;
                        delta.x += xMaxGap;

                    }
                }

                // Only axes that actually move are clamped.
                if (value.y != 0.0f)
                {
                    float yMinGap = childRect.YMin - m_limitRect.YMin;
                    if (yMinGap < 0)
                    {
                        Velocity = Vector3.zero;
                        delta.y += yMinGap;
                    }
                    float yMaxGap = childRect.YMax - m_limitRect.YMax;
                    if (yMaxGap > 0)
                    {
                        Velocity = Vector3.zero;
                        delta.y += yMaxGap;
                    }
                }
                



                if (null != m_scrollBar)
                {
                    // The scroll bar follows the clamped delta, not the requested one.
                    m_scrollBar.UpdateBarPosition(delta);
                }
                m_limitRect.Translate(-childPos.x, -childPos.y);

                TargetUI.SetChildPosDelta(delta);
                TargetUI.RequestClipSelf();
            }
        }

        internal void Scroll(Vector3 deltaPos, ForceType forceType)
        {
            // With no children there is nothing to scroll.
            if (TargetUI.Children.Count == 0)
            {
                return;
            }

            // Content no wider than the viewport cannot move horizontally; the same applies
            // vertically below.
            if (m_limitRect.Width <= TargetUI.Rect.Width)
            {
                deltaPos.x = 0;
            }

            if (m_limitRect.Height <= TargetUI.Rect.Height)
            {
                deltaPos.y = 0;
            }

            switch (forceType)
            {
                case ForceType.Position: Delta = deltaPos; break;
                case ForceType.Velocity: Velocity = deltaPos; break;
            }
        }

        internal void CalculateLimitRect()
        {
            if (null == TargetUI)
            {
                return;
            }

            m_limitRect.Reset();

            if (TargetUI.Children.Count == 0)
            {
                // With no children the limit equals the element's own rect.
                m_limitRect.CopyRect(TargetUI.Rect);
            }
            else
            {
                foreach (PD_UIElement ui in TargetUI.Children)
                {
                    if (ui.IsActive)
                    {
                        // Each child rect is moved to its local position to build the box in
                        // parent space, then moved back so the child is left as it was.
                        Vector3 v = ui.LocalPosition;
                        ui.Rect.Translate(v.x, v.y);
                        // A zero-size box means empty, so the first active child seeds it.
                        if (0.0f == m_limitRect.width && 0.0f == m_limitRect.height)
                        {
                            m_limitRect.CopyRect(ui.Rect);
                        }
                        else
                        {
                            m_limitRect.InflateRect(ui.Rect);
                        }
                        ui.Rect.Translate(-v.x, -v.y);
                    }
                }

            }


            if (null == m_scrollBar)
            {
                return;
            }

            // The bar is hidden when the content fits along the bar's own axis.
            if (PD_ScrollDirection.Horizontal == m_scrollBar.Direction && m_limitRect.Width <= TargetUI.Rect.Width ||
                PD_ScrollDirection.Vertical == m_scrollBar.Direction && m_limitRect.Height <= TargetUI.Rect.Height)
            {
                m_scrollBar.IsActive = false;
            }
            else
            {
                m_scrollBar.IsActive = true;
                m_scrollBar.UpdatePositionRatio();
                m_scrollBar.ResetBarPosition();

                m_scrollBar.UpdateBarSize();
            }
        }

        public void Start()
        {
            if (null != m_scrollBar)
            {
                // Links the bar back to this scrollable.
                m_scrollBar.TargetScrollable = this;
            }
        }

        public void Update()
        {
            if (m_velocity != Vector3.zero)
            {
                // Uses CalsaNexTimer's frame time rather than Time.deltaTime.
                m_elapsedTime += SharedEngine.Timer.CalsaNexTimer.DeltaTime;

                // The ratio reaches 1 after one second, so the ease from m_velocity to zero
                // completes within that second.
                float ratio = Mathf.Clamp(m_elapsedTime / 1.0f, 0, 1);
                Vector3 nextVelocity = Easing.DoVector3(new EasingFunction(Easing.InCubic), m_velocity, Vector3.zero, ratio);

                // Once slow enough the fling is dropped, and the zero velocity leaves Update idle.
                if (nextVelocity.magnitude <= m_ignoreVelocity)
                {
                    m_velocity = Vector3.zero;
                    return;
                }

                // Routed through Delta so the edge clamping and the ignore threshold still apply.
                Delta = nextVelocity * SharedEngine.Timer.CalsaNexTimer.DeltaTime;
            }
        }
    }
}
