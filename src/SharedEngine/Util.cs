using UnityEngine;

namespace SharedEngine
{
    /// <summary>
    /// Engine helpers for bones, layers, file paths and time text. SetLayerRecursively and
    /// EnsureHasComponent can also be called as GameObject extension methods.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Depth-first search by exact name, the root itself included. Returns null for an empty
        /// name or when nothing matches.
        /// </summary>
        public static Transform FindBone(Transform root, string boneName)
        {
            if (null == root || string.IsNullOrEmpty(boneName))
                return null;

            if (root.name == boneName)
                return root;

            for (int i = 0; i < root.childCount; ++i)
            {
                Transform bone = FindBone(root.GetChild(i), boneName);
                if (null != bone)
                    return bone;
            }

            return null;
        }

        /// <summary>
        /// The sub node is an ancestor of the main node that tells apart bones of the same name:
        /// the main node is looked for under it. Without a sub node this is FindBone(root, main).
        /// </summary>
        public static Transform FindBone(Transform root, string mainNodeName, string subNodeName)
        {
            if (string.IsNullOrEmpty(subNodeName))
                return FindBone(root, mainNodeName);

            Transform subNode = FindBone(root, subNodeName);
            if (null == subNode)
                return null;

            return FindBone(subNode, mainNodeName);
        }

        /// <summary>
        /// Full path of a file or folder in the application's writable data folder. A folder name
        /// keeps its trailing '/', so file names can be appended to the result.
        /// </summary>
        public static string GetDataPath(string path)
        {
            return Application.persistentDataPath + "/" + path;
        }

        /// <summary>
        /// Hours, minutes and seconds with two digits each; for example 3725 gives "01:02:05".
        /// </summary>
        public static string GetTimeStringBySec(int sec)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", sec / 3600, sec / 60 % 60, sec % 60);
        }

        public static void SetLayerRecursively(this GameObject gameObject, int layer)
        {
            gameObject.layer = layer;

            Transform transform = gameObject.transform;
            for (int i = 0; i < transform.childCount; ++i)
            {
                SetLayerRecursively(transform.GetChild(i).gameObject, layer);
            }
        }

        /// <summary>
        /// Returns the component already on the object, or adds one.
        /// </summary>
        public static T EnsureHasComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            if (null == component)
                component = gameObject.AddComponent<T>();

            return component;
        }
    }
}
