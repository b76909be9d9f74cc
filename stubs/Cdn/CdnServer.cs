// Stand-in for the game's CDN (the patch server): a small static file server on 127.0.0.1 that serves a folder it lays out when it starts: the locale folder's applicationconfig.xml (the server settings point at the game and chat server stand-ins) and the APK, and the version folder's version.xml and the Table, UI and Image archives, zipped from the project's resources. Nothing is fetched from outside, and no archive is kept in the repository.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace CdnStandIn
{
    /// <summary>What the CDN holds, besides the archives: the stand-in's settings, not the game's.</summary>
    public sealed class CdnSettings
    {
        /// <summary>ServerConfig.MaintenanceMessage: when not empty the game shows it and quits.</summary>
        public string MaintenanceMessage = "";

        /// <summary>MarketConfig.LatestApkVersion: above the client's version the game must update.</summary>
        public int LatestApkVersion;

        /// <summary>MarketConfig.IsFromMarket: the update comes from the market (a message box), not as an APK download.</summary>
        public bool IsFromMarket;

        /// <summary>A file name (e.g. "UI.zip", "version.xml") that answers 404 Not Found.</summary>
        public string FailingFile;

        /// <summary>Sends at most this many bytes a second (0: at once), so that a download lasts.</summary>
        public int BytesPerSecond;

        /// <summary>
        /// Reads the settings from a start's arguments: --maintenance TEXT, --apk-version N,
        /// --from-market, --fail FILE, --rate BYTES_PER_SECOND. Other arguments are left.
        /// </summary>
        public static CdnSettings Parse(List<string> args)
        {
            CdnSettings settings = new CdnSettings();
            for (int i = 0; i < args.Count; ++i)
            {
                bool hasValue = i + 1 < args.Count;
                switch (args[i])
                {
                    case "--maintenance": if (hasValue) settings.MaintenanceMessage = args[i + 1]; break;
                    case "--apk-version": if (hasValue) settings.LatestApkVersion = int.Parse(args[i + 1]); break;
                    case "--fail": if (hasValue) settings.FailingFile = args[i + 1]; break;
                    case "--rate": if (hasValue) settings.BytesPerSecond = int.Parse(args[i + 1]); break;
                    case "--from-market": settings.IsFromMarket = true; args.RemoveAt(i--); continue;
                    default: continue;
                }
                args.RemoveRange(i--, hasValue ? 2 : 1);
            }
            return settings;
        }
    }

    public sealed class CdnServer : IDisposable
    {
        /// <summary>The archives the game patches (Title.StartPatch: Table, UI, Image), each zipped from Resources/AssetBundle/&lt;name&gt;/.</summary>
        public static readonly string[] Archives = { "Table", "UI", "Image" };

        public const string ApkName = "Game.apk";

        readonly TcpListener m_listener;
        readonly string m_root;
        readonly CdnSettings m_settings;
        readonly CancellationTokenSource m_stop = new CancellationTokenSource();

        public Action<string> Log = Console.WriteLine;

        /// <summary>"127.0.0.1:port", for EnginePlayer.MapHost.</summary>
        public string Address { get { return "127.0.0.1:" + ((IPEndPoint)m_listener.LocalEndpoint).Port; } }

        /// <summary>
        /// Lays out the site in a new temporary folder and serves it on 127.0.0.1 (a free port):
        /// &lt;localePath&gt;applicationconfig.xml and the APK, &lt;basePath&gt;version.xml and
        /// &lt;basePath&gt;&lt;archive&gt;.zip (the URL paths of the game's locale and base URLs).
        /// </summary>
        public CdnServer(string resources, string localePath, string basePath, string gameServer, int gamePort, string chatServer, int chatPort, CdnSettings settings)
        {
            m_settings = settings ?? new CdnSettings();
            m_root = Path.Combine(Path.GetTempPath(), "CdnStandIn" + Guid.NewGuid().ToString("N"));
            string locale = Folder(localePath);
            string version = Folder(basePath);
            File.WriteAllText(Path.Combine(locale, "applicationconfig.xml"), ApplicationConfig(gameServer, gamePort, chatServer, chatPort));
            // Stands in for the new client: the Java side's installer installs nothing.
            File.WriteAllBytes(Path.Combine(locale, ApkName), new byte[64 * 1024]);

            StringBuilder table = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<AssetTable>\n  <Assets>\n");
            foreach (string name in Archives)
            {
                // Patch reads "<name>.zip": one entry, the bundle "<name>.unity3d", which the
                // engine stand-in's AssetBundle reads as a zip of the asset files.
                byte[] bundle = Zip(Files(Path.Combine(resources, "AssetBundle", name)));
                byte[] zip = Zip(new SortedDictionary<string, byte[]> { { name + ".unity3d", bundle } });
                File.WriteAllBytes(Path.Combine(version, name + ".zip"), zip);
                table.AppendFormat("    <Asset Type=\"{0}\" Name=\"{0}\" Size=\"{1}\" MD5=\"{2}\" Compressed=\"true\" />\n", name, zip.Length, Md5(bundle));
            }
            table.Append("  </Assets>\n</AssetTable>\n");
            File.WriteAllText(Path.Combine(version, "version.xml"), table.ToString());

            m_listener = new TcpListener(IPAddress.Loopback, 0);
            m_listener.Start();
            Task.Run(AcceptLoop);
        }

        string Folder(string urlPath)
        {
            string path = Path.Combine(m_root, urlPath.Trim('/').Replace('/', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(path);
            return path;
        }

        string ApplicationConfig(string gameServer, int gamePort, string chatServer, int chatPort)
        {
            // Versions from DevelopmentGameVersion on are development builds (the development
            // server settings, no maintenance); the client is far below it.
            string server = string.Format("ChatServerIP=\"{0}\" ChatServerPort=\"{1}\" GameServerIP=\"{2}\" GameServerPort=\"{3}\" IsKeepAlive=\"false\"",
                chatServer, chatPort, gameServer, gamePort);
            StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
            xml.Append("<ApplicationConfig LiveLogLevel=\"Info\" DevelopmentLogLevel=\"Desc\" DevelopmentGameVersion=\"10000\" IsLiveFileLog=\"false\" IsDevelopmentFileLog=\"false\">\n");
            xml.AppendFormat("  <ServerConfig MaintenanceMessage=\"{0}\" ConnectMessage=\"\" {1} />\n", SecurityElement.Escape(m_settings.MaintenanceMessage ?? ""), server);
            xml.AppendFormat("  <DevelopmentServerConfig MaintenanceMessage=\"\" ConnectMessage=\"\" {0} />\n", server);
            xml.Append("  <MarketConfigs>\n");
            foreach (string market in new[] { "GooglePlay", "TStore", "Naver", "Olleh", "iOS", "Windows" })
            {
                xml.AppendFormat("    <MarketConfig Market=\"{0}\" NoticeUrl=\"\" MarketUrl=\"market://details?id=com.company.game\" MarketMessage=\"A new version is in the store.\" IsFromMarket=\"{1}\" LatestApkVersion=\"{2}\" LatestApkName=\"{3}\" LatestApkSize=\"{4}\" />\n",
                    market, m_settings.IsFromMarket ? "true" : "false", m_settings.LatestApkVersion, ApkName, 64 * 1024);
            }
            xml.Append("  </MarketConfigs>\n</ApplicationConfig>\n");
            return xml.ToString();
        }

        static SortedDictionary<string, byte[]> Files(string folder)
        {
            SortedDictionary<string, byte[]> files = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                    files[Path.GetRelativePath(folder, file).Replace('\\', '/')] = File.ReadAllBytes(file);
            }
            return files;
        }

        /// <summary>The same files give the same bytes (fixed entry times), so the md5 holds from run to run.</summary>
        static byte[] Zip(SortedDictionary<string, byte[]> files)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    foreach (KeyValuePair<string, byte[]> file in files)
                    {
                        ZipArchiveEntry entry = zip.CreateEntry(file.Key, CompressionLevel.Optimal);
                        entry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                        using (Stream s = entry.Open())
                            s.Write(file.Value, 0, file.Value.Length);
                    }
                }
                return stream.ToArray();
            }
        }

        static string Md5(byte[] bytes)
        {
            return Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant();
        }

        async Task AcceptLoop()
        {
            while (!m_stop.IsCancellationRequested)
            {
                TcpClient client;
                try
                {
                    client = await m_listener.AcceptTcpClientAsync(m_stop.Token).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(client));
            }
        }

        /// <summary>One GET a connection: the file under the root, or 404.</summary>
        async Task Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string request = await reader.ReadLineAsync().ConfigureAwait(false);
                    string header;
                    while (!string.IsNullOrEmpty(header = await reader.ReadLineAsync().ConfigureAwait(false)))
                    {
                    }
                    string[] parts = (request ?? "").Split(' ');
                    string path = parts.Length > 1 ? Uri.UnescapeDataString(parts[1].Split('?')[0]) : "/";
                    string file = Path.GetFullPath(Path.Combine(m_root, path.TrimStart('/')));
                    bool found = parts[0] == "GET" && file.StartsWith(m_root + Path.DirectorySeparatorChar, StringComparison.Ordinal)
                        && File.Exists(file) && Path.GetFileName(file) != m_settings.FailingFile;
                    byte[] body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("Not Found");
                    string status = found ? "200 OK" : "404 Not Found";
                    Log(string.Format("[cdn] GET {0}: {1}, {2} bytes", path, status, body.Length));
                    byte[] head = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 {0}\r\nContent-Length: {1}\r\nContent-Type: application/octet-stream\r\nConnection: close\r\n\r\n", status, body.Length));
                    await stream.WriteAsync(head, 0, head.Length).ConfigureAwait(false);
                    int chunk = m_settings.BytesPerSecond > 0 ? Math.Max(1, m_settings.BytesPerSecond / 10) : body.Length;
                    for (int sent = 0; sent < body.Length; sent += chunk)
                    {
                        await stream.WriteAsync(body, sent, Math.Min(chunk, body.Length - sent)).ConfigureAwait(false);
                        if (m_settings.BytesPerSecond > 0)
                            await Task.Delay(100, m_stop.Token).ConfigureAwait(false);
                    }
                }
                catch (Exception)
                {
                    // The client went away, or the stand-in stopped.
                }
            }
        }

        public void Dispose()
        {
            m_stop.Cancel();
            m_listener.Stop();
            try
            {
                Directory.Delete(m_root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
