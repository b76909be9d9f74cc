// Stand-in for the game engine's script messages: finds methods such as Awake or Update on a script's own type by reflection and calls them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Assembly s_engine = typeof(Object).Assembly;
        static readonly Dictionary<(Type, string, int, bool), MethodInfo> s_cache = new Dictionary<(Type, string, int, bool), MethodInfo>();

        /// <summary>
        /// Finds an instance method (any visibility) named <paramref name="name"/> declared by the
        /// type or one of its bases outside the engine. With fallback, a method of another arity
        /// (zero or one parameter) is accepted when none has exactly argCount parameters.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount, bool fallback = false)
        {
            var key = (type, name, argCount, fallback);
            MethodInfo found;
            if (s_cache.TryGetValue(key, out found))
                return found;

            MethodInfo candidate = null;
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != s_engine; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    int count = m.GetParameters().Length;
                    if (count == argCount)
                    {
                        found = m;
                        break;
                    }
                    if (fallback && candidate == null && count <= 1)
                        candidate = m;
                }
                if (found != null)
                    break;
            }
            if (found == null)
                found = candidate;
            s_cache[key] = found;
            return found;
        }

        internal static bool Has(Object target, string name)
        {
            return FindMethod(target.GetType(), name, 0) != null;
        }

        /// <summary>Calls the engine message on the target if its type has it; exceptions are reported, not thrown.</summary>
        internal static object Call(Object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 0);
            if (m == null)
                return null;
            return Invoke(m, target, null);
        }

        internal static object Call(Object target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 1, true);
            if (m == null)
                return null;
            return Invoke(m, target, Arguments(m, arg));
        }

        static object[] Arguments(MethodInfo m, object arg)
        {
            ParameterInfo[] parameters = m.GetParameters();
            if (parameters.Length == 0)
                return null;
            Type pt = parameters[0].ParameterType;
            if (arg == null && pt.IsValueType)
                arg = Activator.CreateInstance(pt);
            return new[] { arg };
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                EnginePlayer.ReportException(e.InnerException ?? e);
                return null;
            }
            catch (ArgumentException e)
            {
                EnginePlayer.ReportException(e);
                return null;
            }
        }

        /// <summary>SendMessage: calls the method on every script of the object (public or private).</summary>
        internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            if (Object.IsNullLike(go))
                return;
            bool received = false;
            foreach (Component c in go.m_components.ToArray())
            {
                if (c.m_destroyed || !(c is MonoBehaviour))
                    continue;
                MethodInfo m = FindMethod(c.GetType(), methodName, hasValue ? 1 : 0, true);
                if (m == null)
                    continue;
                received = true;
                Invoke(m, c, Arguments(m, value));
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
