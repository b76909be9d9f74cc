// Stand-in for the game engine's device and native-code bridges: no phone, Java runtime or on-screen keyboard is present, so calls do nothing and return defaults.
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

    /// <summary>An on-screen keyboard that nobody types on: it keeps its text and is never done.</summary>
    public sealed class TouchScreenKeyboard
    {
        string m_text;

        TouchScreenKeyboard(string text)
        {
            m_text = text ?? "";
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
        {
            return new TouchScreenKeyboard(text);
        }

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public bool done
        {
            get { return false; }
        }
    }
}
