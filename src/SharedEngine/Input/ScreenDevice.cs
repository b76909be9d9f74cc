/*
 * Routes screen touches to UI touchables and turns them into down, up, tap, double-tap, drag and
 * pressed events, and converts screen positions between a 3D projection camera and a 2D
 * orthographic camera. Subclasses poll their hardware through UpdateDevice, which Update calls
 * each frame, and drive the protected OnTouchDown, OnTouchPressed and OnTouchUp handlers with a
 * TouchInfo per touch. Each handler first hit-tests Touchable.Touchables and then reads
 * touchInfo.CurrentTouchable. Tap timing and the last tapped touchable are kept per device, so
 * double taps are matched across separate touches. A touch that hits no touchable can be sent to
 * TouchGround, which raycasts into the scene and reports to the static none callback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.Input
{
    /// <summary>
    /// An empty menu path keeps this abstract component out of Unity's Add Component menu.
    /// </summary>
    [AddComponentMenu( "" )]
    public abstract class ScreenDevice : InputDevice
    {
        protected abstract void UpdateDevice();

        /// <summary>
        /// The 2D conversion methods read this camera, but this class never assigns it; until it is
        /// set they log an error and return zero.
        /// </summary>
        public static Camera s_orthCamera = null;
        public static Camera s_projCamera = null;

        /// <summary>
        /// Seconds allowed between two taps on the same touchable for the second one to count as a
        /// double tap.
        /// </summary>
        private const float DoubleTapTime = 0.3f;
        public static NoneCallback s_noneCallback = null;

        /// <summary>
        /// Time and touchable of the last single tap. Both are cleared after a double tap, so a
        /// third quick tap starts a new pair.
        /// </summary>
        private float m_lastTapTime = 0;
        private Touchable m_lastTapTouchable = null;

        public delegate void NonTouchableDelegate( TouchInfo touchInfo );

        /// <summary>
        /// Touches in progress. Every path through OnTouchUp removes the released touch from this
        /// list.
        /// </summary>
        protected List< TouchInfo > m_touchInfos = new List< TouchInfo >();

        /// <summary>
        /// Object hit by the last TouchGround raycast, or null when the ray hit nothing.
        /// </summary>
        public static GameObject lastTouchedObject = null;

        public ScreenDevice( InputDeviceType deviceType ) : base( deviceType ) { }


        /// <summary>
        /// Returns false when no touchable accepts the down hit test. Otherwise it records where
        /// and on what the touch began and returns the result of that touchable's Down.
        /// </summary>
        protected bool OnTouchDown( TouchInfo touchInfo )
        {
            Touchable tempTouchable = Touchable.Touchables.Find(
                  delegate( Touchable rhs )
                  {
                      return rhs.HitTest( touchInfo, ButtonState.Down );
                  } );


            if ( null == tempTouchable )
            {
                return false;
            }

            // Begin values are copied from the current ones after the hit test has run. Later
            // Pressed and Up handling compares against them.
            touchInfo.BeginPos = touchInfo.CurrentPos;
            touchInfo.BeginTouchable = touchInfo.CurrentTouchable;

            return touchInfo.BeginTouchable.Down( touchInfo );
        }

        /// <summary>
        /// Ends a touch. A touch that never got a BeginTouchable is only dropped. Otherwise Up
        /// always fires first, and then the up hit test decides between drag end, tap, double tap
        /// or nothing.
        /// </summary>
        protected void OnTouchUp( TouchInfo touchInfo )
        {
            // begin touchable이 없음. 무시한다.
            if ( null == touchInfo.BeginTouchable )
            {
                m_touchInfos.Remove( touchInfo );
                return;
            }

            // Up fires before the release hit test, so the touchable that began the touch gets it
            // even when the release is over empty space.
            touchInfo.BeginTouchable.Up( touchInfo );

            Touchable tempTouchable = Touchable.Touchables.Find(
                delegate( Touchable rhs )
                {
                    return rhs.HitTest( touchInfo, ButtonState.Up );
                } );


            // Released over no touchable: the touch is dropped with no Reset and no tap or
            // drag-end event.
            if ( null == tempTouchable )
            {
                m_touchInfos.Remove( touchInfo );
                return;
            }

            touchInfo.EndTouchable = touchInfo.CurrentTouchable;

            // For a drag, the touchable under the release gets DragIn and the one where the drag
            // began gets DragEnd, in that order.
            if ( touchInfo.IsDragStart )
            {
                // Drag가 발생한 상황이므로 EndTouchable을 DragIn 처리해준다.
                if ( null != touchInfo.EndTouchable )
                {
                    touchInfo.EndTouchable.DragIn( touchInfo );
                }

                touchInfo.BeginTouchable.DragEnd( touchInfo );
            }
            else if ( touchInfo.BeginTouchable == touchInfo.EndTouchable )
            {
                // 시작점과 끝점이 같다.
                // 더블탭에 해당하는지 체크한다.
                if ( ElapsedTapTime <= DoubleTapTime && m_lastTapTouchable == touchInfo.BeginTouchable )
                {
                    touchInfo.BeginTouchable.DoubleTap( touchInfo );
                    m_lastTapTime = 0;
                    m_lastTapTouchable = null;
                }
                else
                {
                    touchInfo.BeginTouchable.Tap( touchInfo );
                    m_lastTapTime = Time.realtimeSinceStartup;
                    m_lastTapTouchable = touchInfo.BeginTouchable;
                }
            }

            // Reset runs before removal, so the TouchInfo leaves the list in its cleared state.
            touchInfo.Reset();
            m_touchInfos.Remove( touchInfo );
        }

        /// <summary>
        /// Handles a held touch. Frames with no movement are skipped, and so are touches that never
        /// began on a touchable.
        /// </summary>
        protected void OnTouchPressed( TouchInfo touchInfo )
        {
            // Touch
            if ( touchInfo.CurrentPos == touchInfo.PreviousPos )
            {
                return;
            }

            // begin touchable이 없음. 무시한다.
            if ( null == touchInfo.BeginTouchable )
            {
                return;
            }

            // hit 테스트 한다.
            Touchable tempTouchable = Touchable.Touchables.Find(
                  delegate( Touchable rhs )
                  {
                      return rhs.HitTest( touchInfo, ButtonState.Pressed );
                  } );

            // Drag state toggles on the touchable under the finger. Moving off the begin touchable
            // starts a drag. Coming back over it clears IsDragStart and sends DragEnd, so leaving
            // again starts a new drag.
            if ( false == touchInfo.IsDragStart )
            {
                // 드래그가 진행중이지 않음.
                // 시작 Touchable과 현재 Touchable을 체크해서 드래그 시작 체크
                if ( touchInfo.CurrentTouchable != touchInfo.BeginTouchable )
                {
                    touchInfo.IsDragStart = true;
                    touchInfo.BeginTouchable.DragStart( touchInfo );
                }
            }
            else
            {
                // 드래그가 진행 중임.
                // 현재 Touchable과 끝 Touchable을 체크해서 원래 터치 위치로 돌아왔는지 체크
                if ( touchInfo.CurrentTouchable == touchInfo.BeginTouchable )
                {
                    touchInfo.IsDragStart = false;
                    touchInfo.BeginTouchable.DragEnd( touchInfo );
                }
            }

            if ( touchInfo.DeltaPos.sqrMagnitude >= 0 )
            {
                // Pressed reaches the begin touchable on every frame the touch moves, during a
                // drag as well as outside one.
                touchInfo.BeginTouchable.Pressed( touchInfo );
            }
        }

        /// <summary>
        /// A touch that no UI took goes to the ground or object under it: the none callback gets
        /// the ray, the point hit and the object.
        /// </summary>
        protected static void TouchGround(Vector3 screenPos)
        {
            var ray = ScreenPosToRay(screenPos);

            // The ray ignores the "Trigger" and "NoneCollision" layers, because the inverted mask
            // is passed to the raycast.
            var layerMask = 1 << LayerMask.NameToLayer("Trigger");
            layerMask |= 1 << LayerMask.NameToLayer("NoneCollision");

            RaycastHit hitInfo;

            // Only hits within 5000 world units count. A miss clears lastTouchedObject and does
            // not call the none callback.
            if (Physics.Raycast(ray, out hitInfo, 5000.0f, ~layerMask))
            {
                lastTouchedObject = hitInfo.collider.gameObject;

                if (null != s_noneCallback)
                {
                    s_noneCallback(ray, hitInfo.point, lastTouchedObject);
                }
            }
            else
            {
                lastTouchedObject = null;
            }
        }

        /// <summary>
        /// Unity per-frame message; all device polling is delegated to the subclass.
        /// </summary>
        public void Update()
        {
            UpdateDevice();
        }

        /// <summary>
        /// Awake and OnLevelWasLoaded both take Camera.main as the projection camera, so the ray
        /// and 3D-to-UI conversions follow the main camera of each newly loaded level.
        /// </summary>
        public void Awake()
        {
            s_projCamera = Camera.main;
        }

        public void OnLevelWasLoaded()
        {
            s_projCamera = Camera.main;
        }

        /// <summary>
        /// Maps a screen point into GUI-scaled 2D coordinates. Example: viewport (0.5, 0.25) with
        /// ScreenWidth 1280 and ScreenHeight 720 gives (640, 180), and z is dropped by the Vector2
        /// conversion.
        /// </summary>
        public static Vector2 ScreenPosTo2DWorldPoint( Vector3 position )
        {
            if ( null == s_orthCamera )
            {
                Shared.UnityDebug.Log.Error( "2D Camera isn't exist..!" );
                return Vector2.zero;
            }

            Vector3 postion = s_orthCamera.ScreenToViewportPoint( position );
            postion.x = postion.x * Shared.Helper.SingleTon< GUIScale >.Instance.ScreenWidth;
            postion.y = postion.y * Shared.Helper.SingleTon< GUIScale >.Instance.ScreenHeight;

            return postion;
        }

        public static Vector3 ScreenPosToWorldPos(Vector3 position)
        {
           if (null == s_orthCamera)
            {
                Shared.UnityDebug.Log.Error("2D Camera isn't exist..!");
                return Vector3.zero;
            }

            return s_orthCamera.ScreenToWorldPoint(position);
        }

        public static Ray ScreenPosToRay(Vector3 position)
        {
            return s_projCamera.ScreenPointToRay(position);
        }

        /// <summary>
        /// Projects a 3D world point to viewport space with the projection camera, then back out
        /// through the orthographic camera, so UI can be placed over scene objects.
        /// </summary>
        public static Vector3 World3DPosToUIPos( Vector3 position )
        {
            if ( null == s_orthCamera )
            {
                Shared.UnityDebug.Log.Error( "2D Camera isn't exist..!" );
                return Vector3.zero;
            }

            Vector3 postion = s_projCamera.WorldToViewportPoint( position );
            postion = s_orthCamera.ViewportToWorldPoint( postion );

            return postion;
        }


        /// <summary>
        /// Seconds since the last single tap. Since m_lastTapTime starts at 0, this is time since
        /// startup until the first tap.
        /// </summary>
        private float ElapsedTapTime
        {
            get { return Time.realtimeSinceStartup - m_lastTapTime; }
        }
    }
}
