// Stand-in for the game engine's Resources and TextAsset: assets are read from plain files under EnginePlayer.ResourcesPath; missing art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Loads "&lt;ResourcesPath&gt;/&lt;path&gt;.&lt;ext&gt;": a .json prefab (see Prefab) gives its
        /// template GameObject, a text file (.txt .xml .bytes .json …) a TextAsset, an image (.png .jpg) a Texture2D, a sound (.wav .ogg .mp3) an
        /// AudioClip, a .json whose "$type" names a ScriptableObject type that object with the
        /// JSON's fields; with no such file the result is a blank placeholder prefab GameObject
        /// named after the last path segment (Instantiate makes live copies of it).
        /// </summary>
        public static Object Load(string path)
        {
            // With no file this gives a placeholder GameObject rather than null, unlike Unity,
            // whose Resources.Load returns null for an asset it cannot find.
            return Load(path, typeof(Object));
        }

        /// <summary>Like Load(path), asking for one type: see AssetLoader.Load for what each type gives.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // For most types a missing file gives a blank object here; in Unity any asset that is
            // not found gives null.
            return AssetLoader.Load(AssetLoader.ResourcesSource(), path, systemTypeInstance, null);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unloads nothing and returns a fresh AsyncOperation. Unity frees assets that nothing
            // references, but here the loader's cache keeps every loaded object.
            return new AsyncOperation();
        }
    }

    public class TextAsset : Object
    {
        internal byte[] m_bytes = new byte[0];

        internal TextAsset()
        {
        }

        /// <summary>The file's bytes decoded as UTF-8 (a leading byte-order mark is dropped).</summary>
        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(m_bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public byte[] bytes
        {
            get { return m_bytes; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>Somewhere asset files are read from: a folder or a zip archive.</summary>
    internal abstract class AssetSource
    {
        internal abstract string Id { get; }

        /// <summary>The bytes of "&lt;path&gt;&lt;ext&gt;" for the first extension that exists (matching case-insensitively), or null.</summary>
        internal abstract byte[] Read(string path, string[] extensions);

        internal abstract bool Contains(string name);

        internal virtual void Close()
        {
        }

        internal static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }

        internal static bool HasExtension(string file, string[] extensions)
        {
            string ext = Path.GetExtension(file);
            foreach (string e in extensions)
            {
                if (string.Equals(ext, e, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
    }

    internal sealed class FolderSource : AssetSource
    {
        readonly string m_root;
        readonly bool m_byName;
        Dictionary<string, List<string>> m_nameIndex;

        /// <param name="byName">also find an asset by its bare file name anywhere below the root (for bundles)</param>
        internal FolderSource(string root, bool byName)
        {
            m_root = root;
            m_byName = byName;
        }

        internal override string Id { get { return "dir:" + m_root; } }

        internal override byte[] Read(string path, string[] extensions)
        {
            string file = Resolve(path, extensions);
            return file == null ? null : File.ReadAllBytes(file);
        }

        internal override bool Contains(string name)
        {
            return Resolve(name, null) != null;
        }

        string Resolve(string path, string[] extensions)
        {
            path = Normalize(path);
            if (path.Length == 0 || !Directory.Exists(m_root))
                return null;
            string file = ResolveByPath(path, extensions);
            if (file == null && m_byName)
                file = ResolveByName(Path.GetFileName(path), extensions);
            return file;
        }

        string ResolveByPath(string path, string[] extensions)
        {
            if (extensions != null)
            {
                foreach (string ext in extensions)
                {
                    string exact = Path.Combine(m_root, path + ext);
                    if (File.Exists(exact))
                        return exact;
                }
            }
            string[] parts = path.Split('/');
            string dir = m_root;
            for (int i = 0; i < parts.Length - 1; ++i)
            {
                string next = null;
                foreach (string d in Directory.GetDirectories(dir))
                {
                    if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase))
                    {
                        next = d;
                        break;
                    }
                }
                if (next == null)
                    return null;
                dir = next;
            }
            return Match(Directory.GetFiles(dir), parts[parts.Length - 1], extensions);
        }

        string ResolveByName(string name, string[] extensions)
        {
            if (m_nameIndex == null)
            {
                m_nameIndex = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
                foreach (string f in Directory.GetFiles(m_root, "*", SearchOption.AllDirectories))
                {
                    string key = Path.GetFileNameWithoutExtension(f);
                    List<string> list;
                    if (!m_nameIndex.TryGetValue(key, out list))
                        m_nameIndex[key] = list = new List<string>();
                    list.Add(f);
                }
            }
            List<string> files;
            if (m_nameIndex.TryGetValue(Path.GetFileNameWithoutExtension(name), out files) || m_nameIndex.TryGetValue(name, out files))
                return Match(files.ToArray(), name, extensions);
            return null;
        }

        /// <summary>The file named "&lt;name&gt;&lt;ext&gt;" (extensions null: "&lt;name&gt;" or "&lt;name&gt;.*").</summary>
        static string Match(string[] files, string name, string[] extensions)
        {
            Array.Sort(files, StringComparer.Ordinal);
            if (extensions != null)
            {
                foreach (string ext in extensions)
                {
                    foreach (string f in files)
                    {
                        if (string.Equals(Path.GetFileName(f), name + ext, StringComparison.OrdinalIgnoreCase))
                            return f;
                    }
                }
                return null;
            }
            foreach (string f in files)
            {
                string fileName = Path.GetFileName(f);
                if (string.Equals(fileName, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                    return f;
            }
            return null;
        }
    }

    internal sealed class ZipSource : AssetSource
    {
        readonly string m_id;
        readonly ZipArchive m_zip;
        readonly Dictionary<string, ZipArchiveEntry> m_byPath = new Dictionary<string, ZipArchiveEntry>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, List<ZipArchiveEntry>> m_byName = new Dictionary<string, List<ZipArchiveEntry>>(StringComparer.OrdinalIgnoreCase);

        internal ZipSource(string id, ZipArchive zip)
        {
            m_id = id;
            m_zip = zip;
            foreach (ZipArchiveEntry e in zip.Entries)
            {
                if (e.FullName.EndsWith("/", StringComparison.Ordinal))
                    continue;
                string full = Normalize(e.FullName);
                m_byPath[full] = e;
                foreach (string key in new[] { Path.GetFileName(full), Path.GetFileNameWithoutExtension(full) })
                {
                    List<ZipArchiveEntry> list;
                    if (!m_byName.TryGetValue(key, out list))
                        m_byName[key] = list = new List<ZipArchiveEntry>();
                    if (!list.Contains(e))
                        list.Add(e);
                }
            }
        }

        internal override string Id { get { return m_id; } }

        ZipArchiveEntry Find(string path, string[] extensions)
        {
            path = Normalize(path);
            ZipArchiveEntry entry;
            if (extensions == null)
            {
                if (m_byPath.TryGetValue(path, out entry))
                    return entry;
                foreach (KeyValuePair<string, ZipArchiveEntry> pair in m_byPath)
                {
                    string withoutExt = pair.Key.Substring(0, pair.Key.Length - Path.GetExtension(pair.Key).Length);
                    if (string.Equals(withoutExt, path, StringComparison.OrdinalIgnoreCase))
                        return pair.Value;
                }
            }
            else
            {
                foreach (string ext in extensions)
                {
                    if (m_byPath.TryGetValue(path + ext, out entry))
                        return entry;
                }
            }
            List<ZipArchiveEntry> list;
            if (!m_byName.TryGetValue(Path.GetFileName(path), out list))
                return null;
            if (extensions == null)
                return list[0];
            foreach (string ext in extensions)
            {
                foreach (ZipArchiveEntry e in list)
                {
                    if (string.Equals(e.Name, Path.GetFileName(path) + ext, StringComparison.OrdinalIgnoreCase))
                        return e;
                }
            }
            return null;
        }

        internal override byte[] Read(string path, string[] extensions)
        {
            ZipArchiveEntry entry = Find(path, extensions);
            if (entry == null)
                return null;
            using (Stream s = entry.Open())
            using (MemoryStream m = new MemoryStream())
            {
                s.CopyTo(m);
                return m.ToArray();
            }
        }

        internal override bool Contains(string name)
        {
            return Find(name, null) != null;
        }

        internal override void Close()
        {
            m_zip.Dispose();
        }
    }

    internal sealed class EmptySource : AssetSource
    {
        readonly string m_id;

        internal EmptySource(string id)
        {
            m_id = id;
        }

        internal override string Id { get { return m_id; } }
        internal override byte[] Read(string path, string[] extensions) { return null; }
        internal override bool Contains(string name) { return false; }
    }

    /// <summary>Turns files into engine objects; shared by Resources.Load and AssetBundle.Load.</summary>
    internal static class AssetLoader
    {
        internal static readonly string[] TextExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        internal static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };
        internal static readonly string[] AudioExtensions = { ".wav", ".ogg", ".mp3" };
        internal static readonly string[] DataExtensions = { ".json" };

        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static FolderSource s_resources;
        static string s_resourcesRoot;

        internal static AssetSource ResourcesSource()
        {
            string root = EnginePlayer.ResourcesPath;
            if (s_resources == null || s_resourcesRoot != root)
            {
                s_resources = new FolderSource(root, false);
                s_resourcesRoot = root;
            }
            return s_resources;
        }

        internal static void ClearCache()
        {
            s_cache.Clear();
        }

        internal static void Forget(AssetSource source)
        {
            List<string> keys = new List<string>();
            foreach (string key in s_cache.Keys)
            {
                if (key.StartsWith(source.Id + "|", StringComparison.Ordinal))
                    keys.Add(key);
            }
            foreach (string key in keys)
                s_cache.Remove(key);
        }

        /// <summary>
        /// What each requested type gives (type Object = any):
        /// TextAsset ← a text file; Texture2D ← an image file; AudioClip ← a sound file; AnimationClip ← a .json naming it;
        /// a ScriptableObject subtype ← its fields from "&lt;path&gt;.json", else CreateInstance;
        /// untyped ← a ScriptableObject when "&lt;path&gt;.json" names its type in "$type";
        /// with no file: GameObject/Object → a blank placeholder prefab named after the last path
        /// segment; a Component type → that component on a placeholder prefab; other engine asset
        /// types (Texture, Material, Font, AudioClip, AnimationClip, …) → a blank one; TextAsset → null.
        /// The same path and type give the same object until it is destroyed.
        /// </summary>
        internal static Object Load(AssetSource source, string path, Type type, List<Object> loaded)
        {
            if (type == null)
                type = typeof(Object);
            if (path == null)
                return null;
            string key = source.Id + "|" + AssetSource.Normalize(path).ToLowerInvariant() + "|" + type.FullName;
            Object cached;
            if (s_cache.TryGetValue(key, out cached) && !cached.m_destroyed)
                return cached;

            string name = Path.GetFileName(AssetSource.Normalize(path));
            Object result = LoadFromFile(source, path, type, name);
            if (result == null)
                result = Placeholder(type, name);
            if (result == null)
                return null;
            result.m_name = name;
            s_cache[key] = result;
            if (loaded != null)
                loaded.Add(result);
            return result;
        }

        static Object LoadFromFile(AssetSource source, string path, Type type, string name)
        {
            byte[] bytes;
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                bytes = source.Read(path, DataExtensions);
                JsonObject json = bytes == null ? null : Prefab.Parse(bytes);
                if (json != null && Prefab.IsPrefab(json))
                {
                    GameObject prefab = Prefab.Read(json, name, path);
                    return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
                }
            }
            bool wantsData = typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject) && !type.IsAbstract;
            if (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                bytes = source.Read(path, DataExtensions);
                if (bytes != null)
                {
                    ScriptableObject data = ReadData(bytes, type, path);
                    if (data != null)
                        return data;
                }
            }
            if (type == typeof(Object) || type == typeof(AnimationClip))
            {
                bytes = source.Read(path, DataExtensions);
                AnimationClip clip = bytes == null ? null : AnimationClip.Read(bytes, type == typeof(AnimationClip));
                if (clip != null)
                    return clip;
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                bytes = source.Read(path, TextExtensions);
                if (bytes != null)
                    return new TextAsset { m_bytes = bytes };
            }
            if (type.IsAssignableFrom(typeof(Texture2D)))
            {
                bytes = source.Read(path, ImageExtensions);
                if (bytes != null)
                    return Texture2D.FromImageBytes(bytes);
            }
            if (type.IsAssignableFrom(typeof(AudioClip)))
            {
                bytes = source.Read(path, AudioExtensions);
                if (bytes != null)
                    return new AudioClip();
            }
            if (wantsData)
                return ScriptableObject.CreateInstance(type);
            return null;
        }

        /// <summary>
        /// A ScriptableObject from JSON: its public fields and properties by name. The type is the
        /// one asked for, or the one the object's "$type" member names (a type name or full
        /// name), which an untyped Load needs. Null when no ScriptableObject type fits.
        /// </summary>
        static ScriptableObject ReadData(byte[] bytes, Type requested, string path)
        {
            JsonObject json = Prefab.Parse(bytes);
            if (json == null)
                return null;
            Type target = requested;
            JsonNode typeNode;
            if (json.TryGetPropertyValue("$type", out typeNode) && typeNode is JsonValue)
            {
                Type named = FindType(typeNode.GetValue<string>());
                if (named != null && requested.IsAssignableFrom(named))
                    target = named;
                json.Remove("$type");
            }
            if (!typeof(ScriptableObject).IsAssignableFrom(target) || target == typeof(ScriptableObject) || target.IsAbstract)
                return null;
            // No values (a blank placeholder such as {"$type": "ImageEmpty"}): a fresh instance.
            if (json.Count == 0)
                return ScriptableObject.CreateInstance(target);
            try
            {
                JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };
                ScriptableObject so = (ScriptableObject)json.Deserialize(target, options);
                if (so != null)
                    ScriptableObject.Awaken(so);
                return so;
            }
            catch (Exception e)
            {
                Debug.LogError("Resources: cannot read " + path + ".json as " + target.FullName + ": " + e.Message);
                return null;
            }
        }

        static Type FindType(string name)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = assembly.GetType(name, false);
                if (t != null)
                    return t;
            }
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == name && typeof(ScriptableObject).IsAssignableFrom(t))
                        return t;
                }
            }
            return null;
        }

        static Object Placeholder(Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(GameObject))
                return new GameObject(name, true);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract)
                    return null;
                GameObject template = new GameObject(name, true);
                return type == typeof(Transform) ? template.m_transform : template.AddComponent(type);
            }
            if (type == typeof(TextAsset) || type == typeof(AssetBundle) || typeof(ScriptableObject).IsAssignableFrom(type))
                return null;
            if (type == typeof(Texture))
                type = typeof(Texture2D);
            if (type.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(type) && !type.IsAbstract
                && type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return (Object)Activator.CreateInstance(type, true);
            return null;
        }
    }
}
