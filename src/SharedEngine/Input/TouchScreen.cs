using UnityEngine;

namespace SharedEngine.Input
{
    /// <summary>
    /// The phone's touch screen: each finger the engine reports is one touch, hit-tested like the
    /// mouse's. Mouse turns itself off on phones, where this device takes the input.
    /// </summary>
    [AddComponentMenu("CalsaNex/Input/TouchScreen")]
    public sealed class TouchScreen : ScreenDevice
    {
        private static bool s_isMultiTouch = false;

        /// <summary>
        /// Whether more than one finger is followed at a time; screens with a virtual pad turn it
        /// on and the others turn it off again.
        /// </summary>
        public static bool IsMultiTouch
        {
            get { return s_isMultiTouch; }
            set { s_isMultiTouch = value; }
        }

        public TouchScreen() : base(InputDeviceType.TouchScreen) { }

        protected override void UpdateDevice()
        {
            int count = UnityEngine.Input.touchCount;
            if (0 == count)
            {
                return;
            }

            Touchable.SortTouchables(s_orthCamera);

            // Without multi-touch only the first finger is followed.
            if (!s_isMultiTouch)
            {
                count = 1;
            }

            for (int i = 0; i < count; ++i)
            {
                Touch touch = UnityEngine.Input.GetTouch(i);
                TouchInfo touchInfo = m_touchInfos.Find(rhs => rhs.FingerID == touch.fingerId);
                if (null == touchInfo)
                {
                    if (TouchPhase.Began != touch.phase)
                    {
                        continue;
                    }
                    touchInfo = new TouchInfo();
                    touchInfo.FingerID = touch.fingerId;
                    m_touchInfos.Add(touchInfo);
                }

                touchInfo.CurrentPos = ScreenPosTo2DWorldPoint(touch.position);

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        if (!OnTouchDown(touchInfo) && null != s_projCamera)
                        {
                            TouchGround(touch.position);
                        }
                        break;
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                        OnTouchPressed(touchInfo);
                        break;
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        OnTouchUp(touchInfo);
                        m_touchInfos.Remove(touchInfo);
                        break;
                }

                touchInfo.PreviousPos = touchInfo.CurrentPos;
            }
        }
    }
}
