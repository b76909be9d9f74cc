// Stand-in for the game engine's device and native-code bridges: no phone or Java runtime is present, so calls do nothing and return defaults; the host types into the on-screen keyboard.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return default(ReturnType);
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return default(FieldType);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
        }
    }

    public enum TouchScreenKeyboardType
    {
        Default,
        ASCIICapable,
        NumberPad,
    }

    /// <summary>The on-screen keyboard: it keeps its text until the host types into the open one (EnginePlayer.Type), which makes it done.</summary>
    public sealed class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard s_open;
        string m_text;
        bool m_done;

        TouchScreenKeyboard(string text)
        {
            m_text = text ?? "";
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
        {
            return s_open = new TouchScreenKeyboard(text);
        }

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public bool done
        {
            get { return m_done; }
        }

        internal static bool Type(string text)
        {
            if (s_open == null || s_open.m_done)
                return false;
            s_open.m_text = text ?? "";
            s_open.m_done = true;
            return true;
        }
    }
}
