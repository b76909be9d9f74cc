// Stand-in for the game engine's AssetBundle: a folder or zip archive of plain asset files, read like Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        AssetSource m_source;
        readonly List<Object> m_loaded = new List<Object>();

        internal AssetBundle(AssetSource source)
        {
            m_source = source;
        }

        /// <summary>
        /// A bundle over the folder at path, or over the zip archive at path; a file that is not
        /// a zip archive gives an empty bundle; null when nothing is at path.
        /// </summary>
        public static AssetBundle CreateFromFile(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            if (Directory.Exists(path))
                return Named(new AssetBundle(new FolderSource(Path.GetFullPath(path), true)), path);
            if (!File.Exists(path))
                return null;
            return Named(new AssetBundle(OpenZip("file:" + Path.GetFullPath(path), File.OpenRead(path))), path);
        }

        internal static AssetBundle FromBytes(string id, byte[] bytes)
        {
            return new AssetBundle(OpenZip(id, new MemoryStream(bytes ?? new byte[0])));
        }

        static AssetBundle Named(AssetBundle bundle, string path)
        {
            bundle.m_name = Path.GetFileName(path.TrimEnd('/', '\\'));
            return bundle;
        }

        static AssetSource OpenZip(string id, Stream stream)
        {
            try
            {
                return new ZipSource(id, new ZipArchive(stream, ZipArchiveMode.Read));
            }
            catch (InvalidDataException)
            {
                stream.Dispose();
                return new EmptySource(id);
            }
        }

        /// <summary>True when a file with that name (with or without its extension) is in the bundle.</summary>
        public bool Contains(string name)
        {
            return m_source != null && m_source.Contains(name);
        }

        /// <summary>Loads the named asset as Resources.Load does, reading from this bundle.</summary>
        public Object Load(string name, Type type)
        {
            if (m_source == null)
                return null;
            return AssetLoader.Load(m_source, name, type, m_loaded);
        }

        /// <summary>Closes the bundle; with true also destroys what was loaded from it.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_source == null)
                return;
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in m_loaded.ToArray())
                    DestroyImmediate(o);
            }
            m_loaded.Clear();
            AssetLoader.Forget(m_source);
            m_source.Close();
            m_source = null;
        }
    }
}
