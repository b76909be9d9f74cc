/*
 * Feeds the left mouse button into the shared touch handling as a single touch, turning press,
 * hold and release into touch down, pressed and up calls. The component disables itself on Android
 * and iOS.
 */
using Shared;
using UnityEngine;

namespace SharedEngine.Input
{
    [AddComponentMenu("CalsaNex/Input/Mouse")]
    public sealed class Mouse : ScreenDevice
    {
        public Mouse() : base(InputDeviceType.Mouse) { }

        protected override void UpdateDevice()
        {
            var mouseDown = UnityEngine.Input.GetMouseButtonDown(0);
            var mouseUp = UnityEngine.Input.GetMouseButtonUp(0);
            var mousePressed = UnityEngine.Input.GetMouseButton(0);

            // With no left-button state in a frame nothing is updated, so PreviousPos keeps the
            // last position seen while the button was in use.
            if (!mouseDown && !mouseUp && !mousePressed)
            {
                return;
            }

            if (m_touchInfos.Count == 0)
            {
                m_touchInfos.Add(new TouchInfo());
            }

            TouchInfo mouseInfo = m_touchInfos[0];
            Touchable.SortTouchables(s_orthCamera);

            var currentPos = ScreenPosTo2DWorldPoint(UnityEngine.Input.mousePosition);
            mouseInfo.CurrentPos = currentPos;

            // A frame that has both a down and an up reports only the down.
            if (mouseDown)
            {
                bool touchingUI = OnTouchDown(mouseInfo);

                // NGUI 처럼 없는 땅은 클릭 못하게 해야 함.
                if (!touchingUI && null != s_projCamera)
                {
                    // The ground is touched only when no UI took the press and a projection camera
                    // exists.
                    TouchGround(UnityEngine.Input.mousePosition);
                }
            }
            else if (mouseUp)
            {
                OnTouchUp(mouseInfo);
            }
            else if (mousePressed)
            {
                OnTouchPressed(mouseInfo);
            }

            mouseInfo.PreviousPos = mouseInfo.CurrentPos;
        }

        public void Start()
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                enabled = false;
            }
        }
    }
}
