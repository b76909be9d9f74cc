// Stand-in for the game engine's ScriptableObject: a data object that is not attached to a GameObject.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Creates ScriptableObject instances by reflection, even through non-public constructors,
    /// rethrows a failing constructor's own exception, then sends Awake and OnEnable by name.
    /// </summary>
    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
        }

        /// <summary>Creates the object (any constructor visibility) and sends it Awake and OnEnable.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("CreateInstance: " + type.FullName + " is not a concrete ScriptableObject type.");
                return null;
            }
            ScriptableObject instance;
            try
            {
                instance = (ScriptableObject)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                throw;
            }
            Awaken(instance);
            return instance;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        internal static void Awaken(ScriptableObject instance)
        {
            Messages.Call(instance, "Awake");
            Messages.Call(instance, "OnEnable");
        }
    }
}
