// Stand-in for the game engine's WWW and WWWForm: really fetches file:// paths (System.IO) and http(s):// URLs (HttpClient, in the background).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient s_http = new HttpClient();

        readonly string m_url;
        readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        volatile bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;
        AssetBundle m_assetBundle;
        Texture2D m_texture;
        string m_localPath;

        /// <summary>
        /// Starts fetching the URL: "file://" paths are read at once, "http://" and "https://"
        /// are fetched on a background task (isDone turns true when it ends). Anything else
        /// ends at once with an error.
        /// </summary>
        public WWW(string url)
        {
            m_url = url ?? "";
            if (m_url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                ReadFile();
            else if (m_url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || m_url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                Task.Run(Fetch);
            else
                Fail("Unsupported URL: " + m_url);
        }

        void Fail(string error)
        {
            m_error = error;
            m_done = true;
        }

        void ReadFile()
        {
            string path = Uri.UnescapeDataString(m_url.Substring("file://".Length));
            // "file:///C:/x" on Windows names "C:/x".
            if (path.Length >= 3 && path[0] == '/' && path[2] == ':')
                path = path.Substring(1);
            m_localPath = path;
            try
            {
                m_bytes = File.ReadAllBytes(path);
                m_done = true;
            }
            catch (Exception e)
            {
                Fail("Couldn't open file " + path + ": " + e.Message);
            }
        }

        async Task Fetch()
        {
            try
            {
                using (HttpResponseMessage response = await s_http.GetAsync(m_url, m_cancel.Token).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync(m_cancel.Token).ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    m_bytes = body;
                }
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
            m_done = true;
        }

        public string url
        {
            get { return m_url; }
        }

        public bool isDone
        {
            get { return m_done; }
        }

        /// <summary>0 while fetching, 1 when done.</summary>
        public float progress
        {
            get { return m_done ? 1f : 0f; }
        }

        /// <summary>Null on success; otherwise what went wrong (an HTTP status, an exception message).</summary>
        public string error
        {
            get { return m_done ? m_error : null; }
        }

        /// <summary>The fetched bytes (empty until done).</summary>
        public byte[] bytes
        {
            get { return m_done ? m_bytes : new byte[0]; }
        }

        /// <summary>The fetched bytes as UTF-8 text (a leading byte-order mark is dropped).</summary>
        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        /// <summary>A Texture2D of the fetched image's size (no pixels are decoded).</summary>
        public Texture2D texture
        {
            get
            {
                if (m_texture == null)
                {
                    m_texture = Texture2D.FromImageBytes(bytes);
                    m_texture.name = Path.GetFileNameWithoutExtension(m_url);
                }
                return m_texture;
            }
        }

        /// <summary>
        /// For a file:// URL, AssetBundle.CreateFromFile of that path (a folder or zip archive);
        /// otherwise a bundle over the fetched bytes read as a zip archive. Null when not done or
        /// failed.
        /// </summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (!m_done || m_error != null)
                    return null;
                if (m_assetBundle == null)
                {
                    m_assetBundle = m_localPath != null
                        ? AssetBundle.CreateFromFile(m_localPath)
                        : AssetBundle.FromBytes("www:" + m_url, m_bytes);
                }
                return m_assetBundle;
            }
        }

        public void Dispose()
        {
            m_cancel.Cancel();
        }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        readonly List<KeyValuePair<string, byte[]>> m_files = new List<KeyValuePair<string, byte[]>>();

        public WWWForm()
        {
        }

        public void AddField(string fieldName, string value)
        {
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            m_files.Add(new KeyValuePair<string, byte[]>(fieldName, contents));
        }
    }
}
