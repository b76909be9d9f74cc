// Stand-in for the game engine's WWW and WWWForm: really fetches file:// paths (System.IO) and http(s):// URLs (HttpClient, in the background) on this machine only: a loopback address, or a host name that EnginePlayer.MapHost sends to one, as a hosts file does.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient s_http = new HttpClient();
        static readonly Dictionary<string, string> s_hosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        static int s_open;
        static readonly Stopwatch s_frameClock = Stopwatch.StartNew();

        readonly string m_url;
        int m_isOpen;
        long m_received;
        long m_length = -1;
        readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        volatile bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;
        AssetBundle m_assetBundle;
        Texture2D m_texture;
        string m_localPath;

        /// <summary>
        /// Starts fetching the URL: "file://" paths are read at once, "http://" and "https://"
        /// are fetched on a background task (isDone turns true when it ends) when the host is a
        /// loopback address or mapped to one (EnginePlayer.MapHost); any other host ends at once
        /// with an error, and nothing is sent. Anything else ends at once with an error.
        /// </summary>
        public WWW(string url)
        {
            m_url = url ?? "";
            Uri target;
            if (m_url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                ReadFile();
            else if (!m_url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !m_url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                Fail("Unsupported URL: " + m_url);
            else if ((target = OnThisMachine(m_url)) == null)
                Fail("Couldn't resolve host: " + m_url + " is not on this machine (EnginePlayer.MapHost maps a host to it)");
            else
            {
                m_isOpen = 1;
                System.Threading.Interlocked.Increment(ref s_open);
                Task.Run(() => Fetch(target));
            }
        }

        internal static void MapHost(string host, string address)
        {
            if (!IsLoopback(address.Split(':')[0].Trim('[', ']')))
                throw new ArgumentException("EnginePlayer.MapHost: " + address + " is not an address on this machine");
            lock (s_hosts)
                s_hosts[host] = address;
        }

        internal static void ClearHosts()
        {
            lock (s_hosts)
                s_hosts.Clear();
        }

        static bool IsLoopback(string host)
        {
            IPAddress address;
            return string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                || (IPAddress.TryParse(host, out address) && IPAddress.IsLoopback(address));
        }

        /// <summary>The URL to fetch: the host's mapped address put in, a loopback URL as it is; null for any other host.</summary>
        static Uri OnThisMachine(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                return null;
            string address;
            lock (s_hosts)
            {
                if (s_hosts.TryGetValue(uri.Host, out address))
                    return new Uri(uri.Scheme + "://" + address + uri.PathAndQuery);
            }
            return IsLoopback(uri.Host.Trim('[', ']')) ? uri : null;
        }

        /// <summary>
        /// Called at the end of each frame: while an http(s) WWW is open (from its start until
        /// Dispose), the frame lasts its 1/30 s of real time, as the phone's frames do, so that a
        /// download spans frames.
        /// </summary>
        internal static void PaceFrame()
        {
            if (s_open > 0)
            {
                long wait = (long)(Time.FrameTime * 1000) - s_frameClock.ElapsedMilliseconds;
                if (wait > 0)
                    System.Threading.Thread.Sleep((int)wait);
            }
            s_frameClock.Restart();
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

        async Task Fetch(Uri target)
        {
            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, target))
                {
                    // A mapped host keeps its name, as with a hosts file.
                    request.Headers.Host = new Uri(m_url).Authority;
                    using (HttpResponseMessage response = await s_http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_cancel.Token).ConfigureAwait(false))
                    {
                        m_length = response.Content.Headers.ContentLength ?? -1;
                        MemoryStream body = new MemoryStream();
                        using (Stream stream = await response.Content.ReadAsStreamAsync(m_cancel.Token).ConfigureAwait(false))
                        {
                            byte[] buffer = new byte[16384];
                            int read;
                            while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, m_cancel.Token).ConfigureAwait(false)) > 0)
                            {
                                body.Write(buffer, 0, read);
                                m_received = body.Length;
                            }
                        }
                        if (!response.IsSuccessStatusCode)
                            m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        m_bytes = body.ToArray();
                    }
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

        /// <summary>The share of the body received (0 until its length is known), 1 when done.</summary>
        public float progress
        {
            get { return m_done ? 1f : m_length > 0 ? (float)System.Threading.Interlocked.Read(ref m_received) / m_length : 0f; }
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
            if (System.Threading.Interlocked.Exchange(ref m_isOpen, 0) == 1)
                System.Threading.Interlocked.Decrement(ref s_open);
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
