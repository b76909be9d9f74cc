/*
 * Gives a class T one lazily created instance through the static Instance property, with separate
 * statics for each T. CreateInstance takes a lock and checks again inside it, so concurrent first
 * calls build only one object. It throws InvalidOperationException for any T with a public
 * constructor. Otherwise it creates the instance through a non-public parameterless constructor
 * via Activator.CreateInstance.
 */
using System;
using System.Reflection;

namespace Shared.Helper
{
    public abstract class SingleTon<T> where T : class
    {
        private static object s_syncobj = new object();
        private static T s_instance = null;
        static public T Instance
        {
            get 
            {
                if (s_instance == null)
                {
                    CreateInstance();
                }

                return s_instance; 
            }
        }

        private static void CreateInstance()
        {
            lock (s_syncobj)
            {
                if (s_instance == null)
                {
                    // Target Object
                    Type instanceObjType = typeof(T);

                    // Public Constructors
                    var Constructors = instanceObjType.GetConstructors();
                    if (Constructors.Length > 0)
                        throw new InvalidOperationException(
                            string.Format("{0} has at least one accesible ctor making it impossible to enforce singleton behaviour", instanceObjType.Name));

                    // Create nonPublic's Instance
                    s_instance = Activator.CreateInstance(instanceObjType, true) as T;
                }
            }
        }
    }
}
