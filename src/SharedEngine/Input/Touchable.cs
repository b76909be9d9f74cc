/*
 * Keeps a static registry of enabled touch receivers whose type is one of the collectable types,
 * with a dirty flag so sorting runs only after an addition. Subclasses implement hit testing and
 * per-event handlers that return a bool. A global flag switches touch handling on or off.
 */
using System.Collections.Generic;
using UnityEngine;
using SharedEngine.Input;

namespace SharedEngine.Input
{
    [AddComponentMenu("")]
    public abstract class Touchable : MonoBehaviour
    {
        public TouchableType    m_type;
        public bool m_isEnable = true; //기본값은 true로
        private static List<Touchable>      s_touchableList       = new List<Touchable>();
        /// <summary>
        /// Only components of these types join the registry in OnEnable; other types never appear
        /// in Touchables.
        /// </summary>
        private static TouchableType[]      s_collectableTypes    = new TouchableType[]       // 현재 등록이 허용된 타입들을 정의
        {
            TouchableType.RootUI,
            TouchableType.Object
        };

        /// <summary>
        /// Starts true so the first SortTouchables call sorts, and is set again on each addition.
        /// </summary>
        private static bool                 s_isHaveToSort          = true;
        private static bool                 s_globalTouchEnable     = true;         // 모든 터치 이벤트가 유효 한지를 나타낸다.

        public static List<Touchable> Touchables { get { return s_touchableList; } }
        internal static bool IsEnableTouch { get { return s_globalTouchEnable; } }

        // 터치를 가능하게 하거나 불가능하게 한다.
        internal static void EnableTouch()       { s_globalTouchEnable = true; }  
        internal static void DisableTouchUI()    { s_globalTouchEnable = false; }


        public bool IsEnable
        {
            get { return m_isEnable; }
            set { m_isEnable = value; }
        }

        public TouchableType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <summary>
        /// 주어진 콜렉션 리스트를 소팅한다.
        /// </summary>
        public static void SortTouchables(Camera objectCamera)
        {
            // Sorting runs only when an addition has happened since the last sort. Removals keep
            // the relative order of the rest, so they do not require a new sort. The camera is
            // handed to TouchableSorter for the comparison.
            if (s_isHaveToSort == false)
                return;

            TouchableSorter sorter = new TouchableSorter(objectCamera);
            s_touchableList.Sort(sorter.Compare);

            s_isHaveToSort = false;
        }

        public void OnEnable()
        {
            foreach (TouchableType iter in s_collectableTypes)
            {
                // The Contains check keeps a component that is enabled again from being listed
                // twice.
                if( iter == Type && s_touchableList.Contains(this) == false )
                {
                    s_touchableList.Add(this);
                    s_isHaveToSort = true;
                    break;
                }
            }
        }

        public void OnDisable()
        {
            if (!s_touchableList.Contains(this))
                return;

            s_touchableList.Remove(this);
        }

        /// <summary>
        /// hit test를 통과하면 true가, 아니면 false가 반환될 것이다.
        /// true이면 콜백이 호출될 것이며 false이면 콜백이 호출되지 않는다.
        /// </summary>
        /// <returns>true면 하위 터치구조를 체크하지 않는다.</returns>
        public abstract bool HitTest    ( TouchInfo touchInfo, ButtonState state );
        public abstract bool Down       ( TouchInfo touchInfo );
        public abstract bool Tap        ( TouchInfo touchInfo );
        public abstract bool DragStart  ( TouchInfo touchInfo );
        public abstract bool DragEnd    ( TouchInfo touchInfo );
        public abstract bool DragIn     ( TouchInfo touchInfo );
        public abstract bool Pressed    ( TouchInfo touchInfo );
        public abstract bool Up         ( TouchInfo touchInfo );
        public abstract bool DoubleTap  ( TouchInfo touchInfo );
    }
}
