// Stand-in for the game engine's Input: no keyboard or joystick; the host presses the phone's keys (EnginePlayer.PressKey) and and releases one finger on the touch screen (EnginePlayer.PressMouse/ReleaseMouse), which the mouse button follows, as on a phone.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape,
        JoystickButton0,
        JoystickButton1,
        JoystickButton2,
        JoystickButton3,
        JoystickButton4,
        JoystickButton5,
        JoystickButton6,
        JoystickButton7,
        JoystickButton8,
        JoystickButton9,
        JoystickButton10,
        JoystickButton11,
        JoystickButton12,
        JoystickButton13,
        JoystickButton14,
        JoystickButton15,
        JoystickButton16,
        JoystickButton17,
        JoystickButton18,
        JoystickButton19,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Vector3 s_mousePosition;
        static bool s_held;
        static bool s_down;
        static bool s_up;
        static bool? s_pending;

        /// <summary>Applies the press or release the host asked for since the last frame.</summary>
        internal static void BeginFrame()
        {
            BeginKeyFrame();
            s_down = s_pending == true && !s_held;
            s_up = s_pending == false && s_held;
            if (s_pending.HasValue)
                s_held = s_pending.Value;
            s_pending = null;
        }

        internal static void Press(Vector3 position, bool down)
        {
            if (down)
                s_mousePosition = position;
            s_pending = down;
        }

        static KeyCode s_pendingKey;
        static KeyCode s_heldKey;
        static KeyCode s_downKey;
        static KeyCode s_upKey;

        /// <summary>The phone's key (the back key is Escape) goes down on the next frame and up on the one after.</summary>
        internal static void PressKey(KeyCode key)
        {
            s_pendingKey = key;
        }

        static void BeginKeyFrame()
        {
            s_upKey = s_heldKey;
            s_heldKey = s_downKey = s_pendingKey;
            s_pendingKey = KeyCode.None;
        }

        public static bool GetKey(KeyCode key) { return key != KeyCode.None && key == s_heldKey; }
        public static bool GetKey(string name) { return false; }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == s_downKey; }
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && key == s_upKey; }
        public static bool GetKeyUp(string name) { return false; }
        public static bool GetMouseButton(int button) { return button == 0 && s_held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }

        public static Vector3 mousePosition
        {
            get { return s_mousePosition; }
        }

        /// <summary>On a phone the host's finger is the one touch: it begins on the press frame, stays while held and ends on the release frame.</summary>
        public static int touchCount
        {
            get { return IsPhone && (s_held || s_up) ? 1 : 0; }
        }

        static bool IsPhone
        {
            get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
        }

        public static Touch GetTouch(int index)
        {
            Touch touch = new Touch();
            touch.position = new Vector2(s_mousePosition.x, s_mousePosition.y);
            touch.phase = s_down ? TouchPhase.Began : s_up ? TouchPhase.Ended : TouchPhase.Stationary;
            return touch;
        }
    }
}
