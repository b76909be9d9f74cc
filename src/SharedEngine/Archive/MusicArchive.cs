/*
 * Holds the name and URL of a compressed bundle. OnCompleteDownload takes the AssetBundle from a
 * finished WWW, and Dispose unloads it.
 */
using System.Security.Cryptography;
using UnityEngine;

namespace SharedEngine.Archive
{
    public class MusicArchive : IArchive
    {
        private string m_name;
        private string m_url;
        private int m_size;
        private AssetBundle m_assetBundle;

        public string Name { get { return m_name; } }
        public string Url { get { return m_url; } }

        public int Size { get { return m_size; } }
        public bool IsCompressed { get { return true; } }
        public AssetBundle AssetBundle { get { return m_assetBundle; } }

        public MusicArchive(string name, string url)
        {
            m_name = name;
            m_url = url;
        }

        public void Dispose()
        {
            // With no bundle held, Dispose returns early, so repeated calls do nothing.
            if (null == m_assetBundle)
                return;

            // Passing true also unloads the objects already loaded from the bundle.
            m_assetBundle.Unload(true);
            m_assetBundle = null;
        }

        public void OnCompleteDownload(WWW www)
        {
            m_assetBundle = www.assetBundle;
        }
    }
}
