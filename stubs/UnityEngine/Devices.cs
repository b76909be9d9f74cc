// Stand-in for the game engine's device and native-code bridges: the Java bridge hands its calls to the phone's Java side stand-in (stubs/Android, AndroidStandIn.JavaSide); the host types into the on-screen keyboard.
using System;
using AndroidStandIn;

namespace UnityEngine
{
    /// <summary>A Java object: its calls go to the Java side stand-in by its Java class name and the method name.</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_className;

        internal AndroidJavaObject(string className)
        {
            m_className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            JavaSide.Call(m_className, methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(JavaSide.Call(m_className, methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            JavaSide.CallStatic(m_className, methodName, args);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Convert<FieldType>(JavaSide.GetStatic(m_className, fieldName));
        }

        static T Convert<T>(object value)
        {
            if (value == null)
                return default(T);
            if (value is T)
                return (T)value;
            return (T)System.Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>A Java class, by its full name (static fields and methods).</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }

    /// <summary>What the Java bridge throws for a class, field or method the Java side does not have.</summary>
    public sealed class AndroidJavaException : Exception
    {
        internal AndroidJavaException(string message)
            : base(message)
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
