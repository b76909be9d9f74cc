// Stand-in for the game engine's player loop: the live object list, the message order, Instantiate/Destroy and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Object> s_pendingDestroy = new List<Object>();
        static readonly Dictionary<string, int> s_levelIndices = new Dictionary<string, int>();

        internal static bool s_inFrame;
        internal static string s_loadedLevelName = "";
        internal static int s_loadedLevel;
        static bool s_levelLoadPending;
        static bool s_quitPending;
        static bool s_quitSent;
        static float s_fixedAccumulator;

        /// <summary>
        /// This step is fixed here. Unity's Time.fixedDeltaTime starts at 0.02 but can be changed.
        /// Example: a frame of 0.05 s runs two FixedUpdate steps and carries about 0.01 s into the
        /// next frame.
        /// </summary>
        internal const float FixedDeltaTime = 0.02f;

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        static void Compact()
        {
            s_objects.RemoveAll(g => g.m_destroyed);
        }

        // ---- lookup -----------------------------------------------------------------------

        internal static GameObject Find(string name)
        {
            if (name == null)
                return null;
            bool rootOnly = name.StartsWith("/", StringComparison.Ordinal);
            string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return null;
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed || go.name != parts[0] || !go.activeInHierarchy)
                    continue;
                if (rootOnly && go.m_transform.m_parent != null)
                    continue;
                if (parts.Length == 1)
                    return go;
                Transform t = go.m_transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.m_gameObject.activeInHierarchy)
                    return t.m_gameObject;
            }
            return null;
        }

        internal static Object[] FindObjectsOfType(Type type, bool firstOnly)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    result.Add(go);
                foreach (Component c in go.m_components)
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                        result.Add(c);
                }
                if (firstOnly && result.Count > 0)
                    break;
            }
            return result.ToArray();
        }

        static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(root, all);
            return all;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.m_transform.m_children)
                Collect(child.m_gameObject, all);
        }

        // ---- components and activation ----------------------------------------------------

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null)
                throw new ArgumentNullException("componentType");
            if (!typeof(Component).IsAssignableFrom(type))
                throw new ArgumentException("AddComponent: " + type.FullName + " is not a Component.");
            if (Object.IsNullLike(go))
                return null;
            if (type.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add the abstract type " + type.FullName + ".");
                return null;
            }
            if (type == typeof(Transform))
                return go.m_transform;

            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in require.m_types)
                {
                    if (required != null && !required.IsAbstract && go.GetComponent(required) == null)
                        AddComponent(go, required);
                }
            }

            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                throw;
            }
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (go.activeInHierarchy)
                Activate(c);
            return c;
        }

        static void Activate(Component c)
        {
            if (c.m_destroyed)
                return;
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                Messages.Call(c, "Awake");
            }
            if (c.m_destroyed || !c.m_gameObject.activeInHierarchy)
                return;
            Behaviour b = c as Behaviour;
            if (b != null && b.m_enabled && !b.m_enableSent)
            {
                b.m_enableSent = true;
                b.Enabled();
                Messages.Call(c, "OnEnable");
            }
        }

        static void Deactivate(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.m_enableSent)
            {
                b.m_enableSent = false;
                Messages.Call(c, "OnDisable");
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
                mb.StopAllCoroutines();
        }

        /// <summary>The object's activeInHierarchy became nowActive: tell its components and active children.</summary>
        static void Propagate(GameObject go, bool nowActive)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (go.activeInHierarchy != nowActive)
                    return;
                if (nowActive)
                    Activate(c);
                else
                    Deactivate(c);
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (!child.m_destroyed && child.m_gameObject.m_activeSelf)
                    Propagate(child.m_gameObject, nowActive);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_activeSelf == value || go.m_destroyed)
                return;
            bool was = go.activeInHierarchy;
            go.m_activeSelf = value;
            bool now = go.activeInHierarchy;
            if (was != now)
                Propagate(go, now);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.m_enabled == value)
                return;
            b.m_enabled = value;
            if (b.m_destroyed || b.m_gameObject == null || !b.m_gameObject.activeInHierarchy || !b.m_awoken)
                return;
            if (value && !b.m_enableSent)
            {
                b.m_enableSent = true;
                b.Enabled();
                Messages.Call(b, "OnEnable");
            }
            else if (!value && b.m_enableSent)
            {
                b.m_enableSent = false;
                Messages.Call(b, "OnDisable");
            }
        }

        internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, t.m_parent))
                return;
            for (Transform p = parent; p != null; p = p.m_parent)
            {
                if (ReferenceEquals(p, t))
                {
                    Debug.LogError("Cannot make a transform a child of itself or of its own children.");
                    return;
                }
            }
            GameObject go = t.m_gameObject;
            bool was = go.activeInHierarchy;
            Vector3 worldPosition = t.position;
            Quaternion worldRotation = t.rotation;
            Vector3 worldScale = t.lossyScale;
            t.SetParentRaw(parent);
            if (worldPositionStays)
            {
                t.rotation = worldRotation;
                t.SetLossyScale(worldScale);
                t.position = worldPosition;
            }
            bool now = go.activeInHierarchy;
            if (was != now)
                Propagate(go, now);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
                go = ((Component)target).m_gameObject;
            if (Object.IsNullLike(go))
                return;
            Transform root = go.m_transform;
            while (root.m_parent != null)
                root = root.m_parent;
            root.m_gameObject.m_dontDestroyOnLoad = true;
        }

        // ---- Instantiate ------------------------------------------------------------------

        internal static Object Instantiate(Object original)
        {
            if (original.m_destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceObject = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceObject == null && sourceComponent == null)
            {
                Object copy = original.CloneShallow();
                copy.m_name = original.name + "(Clone)";
                return copy;
            }
            if (sourceComponent != null)
                sourceObject = sourceComponent.m_gameObject;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> created = new List<GameObject>();
            GameObject root = CloneTree(sourceObject, null, map, created);
            root.m_name = sourceObject.name + "(Clone)";
            root.m_transform.m_localPosition = sourceObject.m_transform.position;
            root.m_transform.m_localRotation = sourceObject.m_transform.rotation;
            RemapFields(created, map);
            foreach (GameObject go in created)
                Register(go);
            if (root.activeInHierarchy)
                Propagate(root, true);
            return sourceComponent != null ? map[sourceComponent] : root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
        {
            GameObject copy = new GameObject();
            copy.m_name = source.m_name;
            copy.m_activeSelf = source.m_activeSelf;
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.hideFlags = source.hideFlags;
            map[source] = copy;
            created.Add(copy);
            foreach (Component c in source.m_components)
            {
                if (c.m_destroyed)
                    continue;
                Component cc = (Component)c.CloneShallow();
                cc.m_gameObject = copy;
                cc.m_awoken = false;
                cc.m_started = false;
                cc.m_enableSent = false;
                MonoBehaviour mb = cc as MonoBehaviour;
                if (mb != null)
                    mb.m_coroutines = new List<Coroutine>();
                Transform t = cc as Transform;
                if (t != null)
                {
                    t.m_children = new List<Transform>();
                    t.m_parent = null;
                    copy.m_transform = t;
                    if (parent != null)
                        t.SetParentRaw(parent);
                }
                cc.AfterClone();
                copy.m_components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.m_transform.m_children)
            {
                if (!child.m_destroyed)
                    CloneTree(child.m_gameObject, copy.m_transform, map, created);
            }
            return copy;
        }

        /// <summary>
        /// Script fields of the copies that point into the copied hierarchy are pointed at the
        /// copies; lists and arrays are copied so that copy and original do not share them, and
        /// so are the serializable objects that serialized fields hold, as the engine copies them.
        /// </summary>
        static void RemapFields(List<GameObject> created, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (GameObject go in created)
            {
                foreach (Component c in go.m_components)
                {
                    for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            RemapField(c, f, map, copies);
                    }
                }
            }
        }

        static void RemapField(object owner, FieldInfo f, Dictionary<Object, Object> map, Dictionary<object, object> copies)
        {
            object value = f.GetValue(owner);
            if (value == null || value is string || value.GetType().IsValueType)
                return;
            bool serialized = f.IsPublic && !f.IsNotSerialized;
            f.SetValue(owner, CopyValue(value, serialized, map, copies));
        }

        static object CopyValue(object value, bool serialized, Dictionary<Object, Object> map, Dictionary<object, object> copies)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            Object asObject = value as Object;
            if (asObject != null)
            {
                Object mapped;
                return map.TryGetValue(asObject, out mapped) ? mapped : asObject;
            }
            object done;
            if (copies.TryGetValue(value, out done))
                return done;
            Type ft = value.GetType();
            if (ft.IsArray && ft.GetArrayRank() == 1)
            {
                Array copy = (Array)((Array)value).Clone();
                copies[value] = copy;
                for (int i = 0; i < copy.Length; ++i)
                    copy.SetValue(CopyValue(copy.GetValue(i), serialized, map, copies), i);
                return copy;
            }
            if (ft.IsGenericType)
            {
                Type def = ft.GetGenericTypeDefinition();
                if (def == typeof(List<>))
                {
                    IList copy = (IList)Activator.CreateInstance(ft, value);
                    copies[value] = copy;
                    for (int i = 0; i < copy.Count; ++i)
                        copy[i] = CopyValue(copy[i], serialized, map, copies);
                    return copy;
                }
                if (def == typeof(Dictionary<,>) || def == typeof(HashSet<>) || def == typeof(Queue<>))
                    return Activator.CreateInstance(ft, value);
                return value;
            }
            if (!serialized || !ft.IsSerializable || typeof(Delegate).IsAssignableFrom(ft))
                return value;
            object clone = s_memberwiseClone.Invoke(value, null);
            copies[value] = clone;
            for (Type t = ft; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    RemapField(clone, f, map, copies);
            }
            return clone;
        }

        static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // ---- Destroy ----------------------------------------------------------------------

        internal static void DestroyLater(Object obj)
        {
            if (Object.IsNullLike(obj))
                return;
            foreach (Object pending in s_pendingDestroy)
            {
                if (ReferenceEquals(pending, obj))
                    return;
            }
            s_pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNullLike(obj))
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the Transform component of '" + c.name + "' is not permitted; destroy the GameObject instead.");
                    return;
                }
                if (c.m_gameObject != null && c.m_gameObject.activeInHierarchy)
                    Deactivate(c);
                else if (c is MonoBehaviour)
                    ((MonoBehaviour)c).StopAllCoroutines();
                if (c.m_awoken)
                    Messages.Call(c, "OnDestroy");
                if (c.m_gameObject != null)
                    c.m_gameObject.m_components.Remove(c);
                c.m_destroyed = true;
                return;
            }
            if (obj is ScriptableObject)
            {
                Messages.Call(obj, "OnDisable");
                Messages.Call(obj, "OnDestroy");
            }
            obj.m_destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = Subtree(go);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_components.ToArray())
                    Deactivate(c);
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    if (c.m_awoken && !c.m_destroyed)
                        Messages.Call(c, "OnDestroy");
                }
            }
            if (go.m_transform.m_parent != null)
                go.m_transform.SetParentRaw(null);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_components)
                    c.m_destroyed = true;
                g.m_destroyed = true;
            }
        }

        static void ProcessPendingDestroys()
        {
            while (s_pendingDestroy.Count > 0)
            {
                Object[] batch = s_pendingDestroy.ToArray();
                s_pendingDestroy.Clear();
                foreach (Object o in batch)
                    DestroyNow(o);
            }
            Compact();
        }

        // ---- levels and quitting ----------------------------------------------------------

        internal static void LoadLevel(string name)
        {
            name = name ?? "";
            int index;
            if (!s_levelIndices.TryGetValue(name, out index))
            {
                // Any name is accepted and numbered in the order it is first loaded (the first is
                // 0, the next 1). In Unity a level must be in the build, and its index comes from
                // the build list.
                index = s_levelIndices.Count;
                s_levelIndices[name] = index;
            }
            s_loadedLevelName = name;
            s_loadedLevel = index;
            if (s_inFrame)
                s_levelLoadPending = true;
            else
                PerformLevelLoad();
        }

        static void PerformLevelLoad()
        {
            s_levelLoadPending = false;
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_dontDestroyOnLoad)
                    DestroyNow(go);
            }
            ProcessPendingDestroys();
            Time.s_levelLoadTime = Time.s_time;
            EnginePlayer.BuildScene(s_loadedLevelName);
            foreach (MonoBehaviour mb in CollectBehaviours())
            {
                if (IsRunnable(mb))
                    Messages.Call(mb, "OnLevelWasLoaded", s_loadedLevel);
            }
        }

        internal static void RequestQuit()
        {
            EnginePlayer.QuitRequested = true;
            if (s_quitSent)
                return;
            if (s_inFrame)
                s_quitPending = true;
            else
                SendQuit();
        }

        static void SendQuit()
        {
            s_quitPending = false;
            s_quitSent = true;
            foreach (MonoBehaviour mb in CollectBehaviours())
            {
                if (IsRunnable(mb))
                    Messages.Call(mb, "OnApplicationQuit");
            }
        }

        // ---- the frame --------------------------------------------------------------------

        static List<MonoBehaviour> CollectBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            GameObject[] objects = s_objects.ToArray();
            foreach (GameObject go in objects)
            {
                if (go.m_destroyed || !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.m_components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_enabled && mb.m_awoken && !mb.m_destroyed)
                        list.Add(mb);
                }
            }
            return list;
        }

        static bool IsRunnable(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_enabled && mb.m_awoken && mb.m_gameObject != null && mb.m_gameObject.activeInHierarchy;
        }

        internal static void RunFrame()
        {
            if (s_inFrame)
                throw new InvalidOperationException("EnginePlayer.Step was called from inside a frame.");
            s_inFrame = true;
            try
            {
                Time.Advance();
                Input.BeginFrame();
                AndroidStandIn.JavaSide.DeliverPending();
                List<MonoBehaviour> behaviours = CollectBehaviours();

                foreach (MonoBehaviour mb in behaviours)
                {
                    if (mb.m_started || !IsRunnable(mb))
                        continue;
                    mb.m_started = true;
                    IEnumerator routine = Messages.Call(mb, "Start") as IEnumerator;
                    if (routine != null && IsRunnable(mb))
                        mb.StartCoroutine(routine);
                }

                s_fixedAccumulator += Time.s_deltaTime;
                if (s_fixedAccumulator >= FixedDeltaTime)
                {
                    float frameDelta = Time.s_deltaTime;
                    Time.s_deltaTime = FixedDeltaTime;
                    while (s_fixedAccumulator >= FixedDeltaTime)
                    {
                        s_fixedAccumulator -= FixedDeltaTime;
                        foreach (MonoBehaviour mb in behaviours)
                        {
                            if (mb.m_started && IsRunnable(mb))
                                Messages.Call(mb, "FixedUpdate");
                        }
                        Physics.StepTriggers();
                    }
                    Time.s_deltaTime = frameDelta;
                }

                foreach (MonoBehaviour mb in behaviours)
                {
                    if (mb.m_started && IsRunnable(mb))
                        Messages.Call(mb, "Update");
                }

                // The engine's own systems after the scripts' Update: navigation, then animation.
                NavMeshAgent.StepAll(Time.s_deltaTime);
                Animation.StepAll(Time.s_deltaTime);

                foreach (Coroutine c in s_coroutines.ToArray())
                {
                    if (!c.m_done && !c.m_waitEndOfFrame && c.m_lastFrame != Time.s_frameCount && c.IsReady())
                        c.Step();
                }

                foreach (MonoBehaviour mb in behaviours)
                {
                    if (mb.m_started && IsRunnable(mb))
                        Messages.Call(mb, "LateUpdate");
                }

                foreach (Coroutine c in s_coroutines.ToArray())
                {
                    if (!c.m_done && c.m_waitEndOfFrame)
                        c.Step();
                }

                ProcessPendingDestroys();
                if (s_levelLoadPending)
                    PerformLevelLoad();
                if (s_quitPending)
                    SendQuit();
            }
            finally
            {
                s_inFrame = false;
            }
        }

        internal static void Reset()
        {
            s_inFrame = false;
            foreach (Coroutine c in s_coroutines.ToArray())
                c.Finish();
            s_coroutines.Clear();
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && go.m_transform.m_parent == null)
                    DestroyNow(go);
            }
            s_pendingDestroy.Clear();
            s_objects.Clear();
            s_levelIndices.Clear();
            s_loadedLevelName = "";
            s_loadedLevel = 0;
            s_levelLoadPending = false;
            s_quitPending = false;
            s_quitSent = false;
            s_fixedAccumulator = 0f;
            Physics.Reset();
            AssetLoader.ClearCache();
            Time.Reset();
        }
    }
}
