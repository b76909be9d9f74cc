// Stand-in for the game engine's prefab assets: a prefab is one plain JSON file, read into a template GameObject that Instantiate copies.
//
// The file: { "name", "active", "layer", "tag", "position": [x,y,z], "scale": [x,y,z],
//             "components": [ { "$type": "TypeName", "field": value, ... } ], "children": [ ... ] }
// A field takes a number, string, bool, enum name, [x,y(,z(,w))] for vectors and colours, an array
// for a list or array, an object for a serializable class or struct. A field that holds an engine
// object takes "@path": the object at that path from the one the component sits on ("@" itself,
// "@Child/Grandchild", "@.." its parent, "@/Child" from the prefab's root), as that field's type
// (the GameObject, its Transform or its component of that type); any other string loads that asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal static class Prefab
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        sealed class Reference
        {
            internal GameObject from;
            internal string path;
            internal Type type;
            internal Action<object> assign;
        }

        /// <summary>True when the JSON object is a prefab (it has components or children and names no data type).</summary>
        internal static bool IsPrefab(JsonObject json)
        {
            return !json.ContainsKey("$type") && (json.ContainsKey("components") || json.ContainsKey("children"));
        }

        /// <summary>The file's JSON object; null when it is not one.</summary>
        internal static JsonObject Parse(byte[] bytes)
        {
            try
            {
                return JsonNode.Parse(Encoding.UTF8.GetString(bytes)) as JsonObject;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>The template GameObject the file describes, named <paramref name="name"/>.</summary>
        internal static GameObject Read(JsonObject json, string name, string path)
        {
            List<Reference> references = new List<Reference>();
            GameObject root = Build(json, null, references, path);
            root.m_name = name;
            foreach (Reference r in references)
            {
                GameObject target = Walk(root, r.from, r.path);
                if (target == null)
                {
                    Debug.LogError("Prefab " + path + ": " + r.from.name + " names @" + r.path + ", which it does not hold.");
                    continue;
                }
                if (r.type == typeof(GameObject) || r.type == typeof(Object))
                    r.assign(target);
                else if (r.type == typeof(Transform))
                    r.assign(target.m_transform);
                else
                    r.assign(target.GetComponent(r.type));
            }
            return root;
        }

        static GameObject Build(JsonObject json, Transform parent, List<Reference> references, string path)
        {
            GameObject go = new GameObject(Text(json, "name") ?? "GameObject", true);
            JsonNode node;
            if (json.TryGetPropertyValue("active", out node) && node != null)
                go.m_activeSelf = node.GetValue<bool>();
            if (json.TryGetPropertyValue("layer", out node) && node != null)
                go.layer = node.GetValue<int>();
            if (json.TryGetPropertyValue("tag", out node) && node != null)
                go.tag = node.GetValue<string>();
            if (json.TryGetPropertyValue("position", out node) && node != null)
                go.m_transform.m_localPosition = (Vector3)Convert(node, typeof(Vector3), go, references, path);
            if (json.TryGetPropertyValue("scale", out node) && node != null)
                go.m_transform.m_localScale = (Vector3)Convert(node, typeof(Vector3), go, references, path);
            if (parent != null)
                go.m_transform.SetParentRaw(parent);

            JsonArray components = json["components"] as JsonArray;
            if (components != null)
            {
                foreach (JsonNode c in components)
                {
                    JsonObject fields = (JsonObject)c;
                    string typeName = Text(fields, "$type");
                    Type type = FindComponentType(typeName);
                    if (type == null)
                    {
                        Debug.LogError("Prefab " + path + ": no component type " + typeName + ".");
                        continue;
                    }
                    Component component = go.GetComponent(type);
                    if (component == null || type == typeof(Transform) || component.GetType() != type)
                        component = go.AddComponent(type);
                    Populate(component, fields, go, references, path);
                }
            }
            JsonArray children = json["children"] as JsonArray;
            if (children != null)
            {
                foreach (JsonNode child in children)
                    Build((JsonObject)child, go.m_transform, references, path);
            }
            return go;
        }

        static string Text(JsonObject json, string key)
        {
            JsonNode node;
            return json.TryGetPropertyValue(key, out node) && node != null ? node.GetValue<string>() : null;
        }

        static GameObject Walk(GameObject root, GameObject from, string path)
        {
            GameObject at = from;
            if (path.StartsWith("/", StringComparison.Ordinal))
                at = root;
            foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (part == ".")
                    continue;
                if (part == "..")
                {
                    Transform parent = at.m_transform.m_parent;
                    if (parent == null)
                        return null;
                    at = parent.m_gameObject;
                    continue;
                }
                Transform child = null;
                foreach (Transform t in at.m_transform.m_children)
                {
                    if (t.m_gameObject.m_name == part)
                    {
                        child = t;
                        break;
                    }
                }
                if (child == null)
                    return null;
                at = child.m_gameObject;
            }
            return at;
        }

        static void Populate(object target, JsonObject fields, GameObject go, List<Reference> references, string path)
        {
            foreach (KeyValuePair<string, JsonNode> pair in fields)
            {
                if (pair.Key == "$type")
                    continue;
                FieldInfo field = FindField(target.GetType(), pair.Key);
                if (field != null)
                {
                    object o = target;
                    FieldInfo f = field;
                    object value = Convert(pair.Value, f.FieldType, go, references, path, v => f.SetValue(o, v));
                    if (!(value is Reference))
                        f.SetValue(target, value);
                    continue;
                }
                // Unity's serializer fills only fields, but here a key that names no field falls
                // back to a writable property.
                PropertyInfo property = target.GetType().GetProperty(pair.Key, Fields);
                if (property != null && property.CanWrite)
                {
                    object o = target;
                    object value = Convert(pair.Value, property.PropertyType, go, references, path, v => property.SetValue(o, v));
                    if (!(value is Reference))
                        property.SetValue(target, value);
                    continue;
                }
                Debug.LogError("Prefab " + path + ": " + target.GetType().Name + " has no field " + pair.Key + ".");
            }
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                // Any instance field matches here, public or private, with no attribute check,
                // while Unity's serializer skips private fields that lack [SerializeField].
                FieldInfo f = t.GetField(name, Fields | BindingFlags.DeclaredOnly);
                if (f != null)
                    return f;
            }
            return null;
        }

        static object Convert(JsonNode node, Type type, GameObject go, List<Reference> references, string path)
        {
            return Convert(node, type, go, references, path, null);
        }

        /// <summary>The value for a field of <paramref name="type"/>; a "@path" reference is assigned later through <paramref name="assign"/> and returns the Reference.</summary>
        static object Convert(JsonNode node, Type type, GameObject go, List<Reference> references, string path, Action<object> assign)
        {
            if (node == null)
                return null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                string text = node.GetValue<string>();
                if (text.StartsWith("@", StringComparison.Ordinal))
                {
                    Reference r = new Reference { from = go, path = text.Substring(1), type = type, assign = assign };
                    references.Add(r);
                    return r;
                }
                return Resources.Load(text, type);
            }
            if (type == typeof(string))
                return node.GetValue<string>();
            if (type.IsEnum)
            {
                JsonValue v = (JsonValue)node;
                string s;
                return v.TryGetValue(out s) ? Enum.Parse(type, s) : Enum.ToObject(type, v.GetValue<long>());
            }
            if (type.IsPrimitive || type == typeof(decimal))
                return ((JsonValue)node).Deserialize(type);
            if (node is JsonArray && (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color) || type == typeof(Quaternion)))
            {
                JsonArray a = (JsonArray)node;
                Func<int, float> at = i => i < a.Count ? a[i].GetValue<float>() : (type == typeof(Color) && i == 3 ? 1f : 0f);
                if (type == typeof(Vector2))
                    return new Vector2(at(0), at(1));
                if (type == typeof(Vector3))
                    return new Vector3(at(0), at(1), at(2));
                if (type == typeof(Color))
                    return new Color(at(0), at(1), at(2), at(3));
                return new Quaternion(at(0), at(1), at(2), at(3));
            }
            if (type.IsArray)
            {
                JsonArray a = (JsonArray)node;
                Array array = Array.CreateInstance(type.GetElementType(), a.Count);
                for (int i = 0; i < a.Count; ++i)
                {
                    int index = i;
                    object element = Convert(a[i], type.GetElementType(), go, references, path, v => array.SetValue(v, index));
                    if (!(element is Reference))
                        array.SetValue(element, i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                JsonArray a = (JsonArray)node;
                IList list = (IList)Activator.CreateInstance(type);
                Type elementType = type.GetGenericArguments()[0];
                for (int i = 0; i < a.Count; ++i)
                {
                    int index = i;
                    object element = Convert(a[i], elementType, go, references, path, v => list[index] = v);
                    list.Add(element is Reference ? null : element);
                }
                return list;
            }
            object instance = Create(type);
            Populate(instance, (JsonObject)node, go, references, path);
            return instance;
        }

        /// <summary>A new object of a serializable class: its parameterless constructor, else the one with the fewest parameters given defaults.</summary>
        static object Create(Type type)
        {
            if (type.IsValueType)
                return Activator.CreateInstance(type);
            ConstructorInfo best = null;
            foreach (ConstructorInfo c in type.GetConstructors(Fields))
            {
                if (best == null || c.GetParameters().Length < best.GetParameters().Length)
                    best = c;
            }
            if (best == null)
                return RuntimeHelpers.GetUninitializedObject(type);
            ParameterInfo[] parameters = best.GetParameters();
            object[] args = new object[parameters.Length];
            for (int i = 0; i < args.Length; ++i)
                args[i] = parameters[i].ParameterType.IsValueType ? Activator.CreateInstance(parameters[i].ParameterType) : null;
            return best.Invoke(args);
        }

        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        internal static Type FindComponentType(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            Type found;
            if (!s_types.TryGetValue(name, out found))
                s_types[name] = found = SearchComponentType(name);
            return found;
        }

        static Type SearchComponentType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = assembly.GetType(name, false);
                if (t != null && typeof(Component).IsAssignableFrom(t))
                    return t;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t))
                        return t;
                }
            }
            return null;
        }
    }
}
